using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// Sets a program up as its Main does up to the licence check, then runs the jobs behind that
	/// check on a main window (THost) whose Load has run, on a UI thread of its own. TMessage is
	/// the program's message box, TDialog the form that holds its dialogs. (Main itself can't run
	/// here: its Program type reads the entry assembly; the start test runs the program as a process.)
	/// </summary>
	public abstract class ProgramFixture<THost, TMessage, TDialog> : IDisposable where THost : Form where TMessage : Control where TDialog : Form
	{
		public Exception StartupError;
		public THost Host;
		public string Folder;
		public List<string> Messages = new List<string>();
		private Type m_progress;
		private Thread m_uiThread;

		/// <summary>
		/// 'name' starts the temp folder's name; 'progress' is the program's progress panel, if any.
		/// </summary>
		protected ProgramFixture(string name, Type progress = null)
		{
			Folder = Path.Combine(Path.GetTempPath(), name + "-tests-" + Guid.NewGuid().ToString("N"));
			m_progress = progress;
			Directory.CreateDirectory(Folder);
			ManualResetEvent ready = new ManualResetEvent(false);
			m_uiThread = new Thread(() =>
			{
				try
				{
					GameSynth.Globals.Random = new Random();
					GameSynth.Globals.Settings = new GameSynth.Settings();
					GameSynth.Globals.PlatformsManager = new GameSynth.Data.PlatformsManager();
					Start();
				}
				catch (Exception e)
				{
					StartupError = e;
				}
				ready.Set();
				Application.Run();
			});
			m_uiThread.SetApartmentState(ApartmentState.STA);
			m_uiThread.IsBackground = true;
			m_uiThread.Start();
			ready.WaitOne(TimeSpan.FromSeconds(120));
		}

		/// <summary>
		/// Sets the program's own Globals up as its Main does, then makes Host and runs its Load.
		/// </summary>
		protected abstract void Start();

		/// <summary>
		/// Sets the program's settings to start the given audio editor.
		/// </summary>
		protected abstract void UseAudioEditor(string path);

		/// <summary>
		/// The control of a dialog that holds the program's message, or null when the dialog is no message.
		/// </summary>
		protected virtual Control MessageOf(Form form, List<Control> all)
		{
			return all.FirstOrDefault(c => c is TMessage);
		}

		public void Ui(Action action)
		{
			if (StartupError != null)
				throw new Exception("The program's main window did not start", StartupError);
			Host.Invoke(action);
		}

		public T Ui<T>(Func<T> func)
		{
			T result = default(T);
			Ui(() => { result = func(); });
			return result;
		}

		/// <summary>
		/// Runs a job on the UI thread and answers the dialogs that it opens: a file dialog gets the
		/// path, a message is recorded and closed, a progress panel is left to its work, and any
		/// other dialog gets its fields set by 'fill' and is closed with its OK button, or closed
		/// when it has none.
		/// </summary>
		public void AnswerDialogs(string filePath, Action job, Action<Control> fill = null)
		{
			Ui(() =>
			{
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				HashSet<Form> answered = new HashSet<Form>();
				timer.Interval = 200;
				timer.Tick += (s, e) =>
				{
					// Only the dialog on top: the ones below wait in their handlers
					Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != Host && f.Visible);
					if (form == null || !answered.Add(form))
						return;
					// A dialog still being laid out is answered on a later tick
					try
					{
						List<Control> all = AllControls(form).ToList();
						Control message = MessageOf(form, all);
						if (message != null)
						{
							Messages.Add(AllControls(message).OfType<Label>().First().Text);
							AllControls(message).OfType<Button>().Last(b => b.Visible).PerformClick();
						}
						else if (m_progress != null && (m_progress.IsInstanceOfType(form) || all.Any(c => m_progress.IsInstanceOfType(c))))
						{
						}
						else if (form is TDialog)
						{
							if (fill != null)
								fill(form);
							Button ok = all.OfType<Button>().FirstOrDefault(b => b.Name == "m_btnOk");
							if (ok != null)
								ok.PerformClick();
							else
								form.Close();
						}
						else
						{
							all.OfType<ComboBox>().First(c => !c.Text.Contains("(*.") && c.GetType() == typeof(ComboBox)).Text = filePath;
							all.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
						}
					}
					catch (Exception)
					{
						answered.Remove(form);
					}
				};
				timer.Start();
				job();
				timer.Stop();
			});
		}

		/// <summary>
		/// Runs a job on the UI thread with the host stand-ins of stubs/hosts first on PATH and
		/// returns what they were asked to open; the job shows no message.
		/// </summary>
		public string WithHosts(Action job)
		{
			UseAudioEditor(Path.Combine(Hosts.Folder, "audio-editor"));
			Messages.Clear();
			string opened = Hosts.Run(() => AnswerDialogs(null, job));
			Assert.Empty(Messages);
			return opened;
		}

		public static void AssertWave(string path)
		{
			Assert.True(File.Exists(path), path);
			Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path).Take(4).ToArray()));
		}

		public void Dispose()
		{
			GameSynth.Globals.AssetStreamRequested = null;
			try { Directory.Delete(Folder, true); } catch (Exception) { }
		}
	}
}
