/*
 * Writes a plain-text log: StartLogging opens the file, Write prefixes each line with the local
 * time and level and indents it, and StopLogging writes a closing line, flushes and closes the
 * file. Write does nothing before StartLogging succeeds or after StopLogging. An optional callback
 * receives each line without its indentation.
 */
using System;
using System.IO;

namespace GameSynth
{
    public class LogEventArgs : EventArgs
    {
        private string m_text = "";
        private bool m_bCancel = false;

        public string Text { get { return m_text; } set { m_text = value; } }
        public bool Cancel { get { return m_bCancel; } set { m_bCancel = value; } }

        public LogEventArgs(string text) { m_text = text; }
    }

	public class Logger
	{        
        public delegate void LogEventHandler(object sender, LogEventArgs e);

        public enum Level { Info, Warning, Error };

        private uint m_tabSize = 2;
        private uint m_indent = 0;
        private string m_logFileName = "";
        private StreamWriter m_writer = null;

        private LogEventHandler m_callback = null;   

        public uint TabSize { get { return m_tabSize; } set { m_tabSize = value; } }
        public string File { get { return m_logFileName; } set { m_logFileName = value; } }
        public LogEventHandler Callback { get { return m_callback; } set { m_callback = value; } }

        public Logger()
        {
        }

        public Logger(uint tabSize)
        {
            m_tabSize = tabSize;
        }

        public bool StartLogging()
        {
            try
            {
                // StreamWriter with a path creates the file or overwrites an existing one; any
                // failure, such as a missing folder, makes StartLogging return false and leaves
                // logging off.
                m_writer = new StreamWriter(m_logFileName);
            }
            catch (Exception)
            {
                return false;
            }
            // Needs Globals.GameSynthVersion set first, as Program.Main does before calling this.
            this.Write(Level.Info, "Starting GameSynth " + GameSynth.Globals.GameSynthVersion.ToString());
            return true;
        }
      
        public void StopLogging()
        {
            if (m_writer != null)
            {
                this.Write(Level.Info, "Exiting GameSynth.");
                m_writer.Flush();
                m_writer.Close();
                m_writer = null;                
            }
        }

        public void Indent()
        {
            ++m_indent;
        }

        public void Unindent()
        {
            // Unindent at zero is ignored, so unbalanced calls cannot wrap the unsigned counter.
            if (m_indent > 0)
                --m_indent;
        }

        public void Write(Level level, string text)
        {
            if (m_writer == null)
                return;            
            
            text = DateTime.Now.ToString() + " [" + level.ToString() + "] " + text;

            // Padding to the text length plus m_indent * m_tabSize adds that many leading spaces:
            // with indent 2 and tab size 2 the line gets four.
            string indentString = text.PadLeft((int)(text.Length + m_indent * m_tabSize));
            m_writer.WriteLine(indentString);

            if (m_callback != null)
            {
                LogEventArgs e = new LogEventArgs(text);
                m_callback(this, e);
            }
        }
	}
}
