using System;
using System.IO;

namespace DSP_Motion
{
	/// <summary>
	/// Interface for logging errors, info or warning messages
	/// </summary>
	public class Logger
	{
		/// <summary>
		/// Allowable level types.
		/// </summary>
		public enum Level
		{
			Info,
			Warning,
			Error
		}
		private uint m_indent = 0;


		/// <summary>
		/// The number of spaces of each indentation level.
		/// This is initialized to 2.
		/// </summary>
		public uint TabSize
		{
			get
			{
				return m_tabSize;
			}
			set
			{
				m_tabSize = value;
			}
		}
		private uint m_tabSize = 2;


		/// <summary>
		/// Accesses the file that the log information will be saved to.
		/// </summary>
		public string File
		{
			get
			{
				return m_logFileName;
			}
			set
			{
				m_logFileName = value;
			}
		}
		private string m_logFileName = "";


		/// <summary>
		/// Provides an event handler that will be notified when
		/// a log event writes.
		/// </summary>
		public LogEventHandler Callback
		{
			get
			{
				return m_callback;
			}
			set
			{
				m_callback = value;
			}
		}
		private LogEventHandler m_callback = null;


		private StreamWriter m_writer = null;


		/// <summary>
		/// Constructor that sets the tab size to the default 2.
		/// </summary>
		public Logger()
		{
		}

		/// <summary>
		/// Constructor that sets the tab size to the given value.
		/// </summary>
		public Logger( uint tabSize )
		{
			m_tabSize = tabSize;
		}


		/// <summary>
		/// Initializes the logger. Must be called before writing strings.
		/// </summary>
		/// <returns></returns>
		public bool StartLogging()
		{
			try
			{
				// This overwrites any existing file at this path rather than appending to it.
				m_writer = new StreamWriter( m_logFileName );
			}
			catch ( Exception )
			{
				// Any failure to open the file, including an empty or invalid path, is reported
				// only through the false return, and the logger stays inactive.
				return false;
			}

			// Globals.DSPMotion_Version must be set before this call, because ToString is called
			// on it directly.
			Write( Level.Info, "Starting DSP Motion version " + Globals.DSPMotion_Version.ToString() );

			return true;
		}


		/// <summary>
		/// Shuts down the logger. Must not write any more.
		/// </summary>
		public void StopLogging()
		{
			if ( m_writer != null )
			{
				// This closing line is written while the writer is still open, so it reaches both
				// the file and the listener.
				Write( Level.Info, "Exiting DSP Motion." );

				m_writer.Flush();
				m_writer.Close();
				// Clearing the writer makes repeated calls to StopLogging do nothing and turns
				// later writes into no-ops.
				m_writer = null;
			}
		}


		/// <summary>
		/// Adds another level of indentation.
		/// </summary>
		public void Indent()
		{
			m_indent++;
		}


		/// <summary>
		/// Decreases the indentation by the given level.
		/// The indentation will not go below zero.
		/// </summary>
		public void Unindent()
		{
			// Unsigned, so without this check a decrement at zero would wrap to a huge indent.
			if ( m_indent > 0 )
			{
				m_indent--;
			}
		}


		/// <summary>
		/// Writes a string to the log file with the given level
		/// at the current indentation. The time and level will be preceded
		/// to the string before writing.
		/// </summary>
		public void Write( Level level, string text )
		{
			// Writes before StartLogging succeeds, or after StopLogging, are dropped silently, and
			// the listener is not called either.
			if ( m_writer == null )
			{
				return;
			}

			// The timestamp and level are added before the indentation, so the indent appears
			// ahead of the date in the file line.
			text = DateTime.Now.ToString() + " [" + level.ToString() + "] " + text;

			// PadLeft to the text length plus m_indent * m_tabSize adds exactly that many leading
			// spaces, e.g. indent 3 with tab size 2 on a 40 character line gives width 46, so 6
			// spaces.
			string indented = text.PadLeft( (int)( text.Length + ( m_indent * m_tabSize ) ) );

			m_writer.WriteLine( indented );

			if ( m_callback != null )
			{
				// The listener receives the timestamped text without the indentation spaces.
				LogEventArgs ea = new LogEventArgs( text );
				m_callback( this, ea );
			}
		}


		/// <summary>
		/// Delegate to call a function when a logging event occurs.
		/// </summary>
		public delegate void LogEventHandler( object sender, LogEventArgs e );
	}

	public class LogEventArgs : EventArgs
	{

		/// <summary>
		/// The text that was used in the logging event.
		/// Time/date and log level will be pre-appended to it.
		/// </summary>
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
			}
		}


		/// <summary>
		/// Provides a flag to cancel the log event if checked.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return m_bCancel;
			}
			set
			{
				m_bCancel = value;
			}
		}
		private bool m_bCancel = false;

		private string m_text = "";


		/// <summary>
		/// The constructor that takes an arbitrary string.
		/// </summary>
		public LogEventArgs( string text )
		{
			m_text = text;
		}


	}

}
