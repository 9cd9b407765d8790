/*
 * Writes timestamped, level-tagged lines to a file and passes each line to an optional callback.
 * StartLogging opens the writer, and Write does nothing before that or after StopLogging. Indent
 * and Unindent set how many TabSize-wide steps of spaces go before each line.
 */
namespace DSP_SciFi
{
	using System;

	#region LogEventArgs
	public class LogEventArgs : System.EventArgs
	{
		public LogEventArgs(string text) { m_text = text; }

		public string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public bool Cancel
		{
			get { return m_bCancel; }
			set { m_bCancel = value; }
		}

		private string m_text    = "";
		private bool   m_bCancel = false;
	}
	#endregion

	public class Logger
	{
		public uint TabSize
		{
			get { return m_tabSize; }
			set { m_tabSize = value; }
		}
		private uint m_tabSize = 2;

		public string File
		{
			get { return m_logFileName; }
			set { m_logFileName = value; }
		}
		private string m_logFileName = "";

		public enum Level
		{
			Info,
			Warning,
			Error
		}

		public Logger() { }
		public Logger(uint tabSize)
		{
			m_tabSize = tabSize;
		}


		private uint                     m_indent;
		private System.IO.StreamWriter   m_writer;

		//----------------------------------------------------
		// Calls
		public delegate void LogEventHandler(object sender, LogEventArgs e);
		private LogEventHandler m_callback;
		public LogEventHandler Callback
		{
			get { return m_callback; }
			set { m_callback = value; }
		}

		//----------------------------------------------------

		public bool StartLogging()
		{
			try
			{
				// If the file cannot be opened, StartLogging returns false and logging stays off.
				m_writer = new System.IO.StreamWriter(m_logFileName);
			}
			catch(Exception)
			{
				return false;
			}

			Write(Level.Info, "Starting DSP Sci-Fi version " + Globals.DSPSciFi_Version.ToString());
			return true;
		}

		public void StopLogging()
		{
			if(m_writer != null)
			{
				Write(Level.Info, "Exiting DSP Sci-Fi.");
				m_writer.Flush();
				m_writer.Close();
				m_writer=null;
			}
		}

		public void Indent()
		{
			m_indent++;
		}

		public void Unindent()
		{
			// Keeps the unsigned counter from wrapping to uint.MaxValue when Unindent is called
			// more often than Indent.
			if(m_indent > 0)
				m_indent--;
		}

		public void Write(Level level, string text)
		{
			if(m_writer == null)
				return;

			text = System.DateTime.Now  + " [" + level.ToString() + "] " + text;
			// With indent 2 and tab size 2, PadLeft to the length plus 4 adds exactly 4 leading
			// spaces.
			string newText = text.PadLeft((int)(text.Length + (m_indent*m_tabSize)));
			m_writer.WriteLine(newText);

			if(m_callback != null)
			{
				// The callback gets the unpadded text, so indentation shows only in the file.
				LogEventArgs args = new LogEventArgs(text);
				m_callback(this, args);
			}
		}
	}
}
