using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// Starts a program's exe under Mono as the start command does, lets the test act while it
	/// runs, and checks that it then ends by its own path with no exception.
	/// </summary>
	internal static class ProgramStart
	{
		public static void Run(string exe, Action<Process> whileRunning = null, string file = null, string home = null)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"" + (file == null ? "" : " \"" + file + "\""));
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			if (home != null) start.EnvironmentVariables["HOME"] = home;
			using (Process program = Process.Start(start))
			{
				Task<string> output = program.StandardOutput.ReadToEndAsync();
				Task<string> errors = program.StandardError.ReadToEndAsync();
				whileRunning?.Invoke(program);
				Assert.True(program.WaitForExit(90000), Path.GetFileName(exe) + " did not end after its licence check");
				Assert.DoesNotContain("Exception", errors.Result + output.Result);
				Assert.Equal(0, program.ExitCode);
			}
		}

		/// <summary>
		/// Starts the exe, and once its splash shows, starts it again with a file as a double-click
		/// on the file does; the second launch must end while the first still runs.
		/// </summary>
		public static void OpenWhileRunning(string exe, string file)
		{
			// Saved by the test runner under its own product name: the exe reads only its own
			File.WriteAllText(file, File.ReadAllText(file).Replace(Application.ProductName.Replace(" ", "") + "Data", Path.GetFileNameWithoutExtension(exe) + "Data"), Encoding.Unicode);
			Run(exe, first =>
			{
				for (int i = 0; i < 300 && X("search --onlyvisible --name SplashScreenForm") == "" && !first.HasExited; i++)
				{
					Thread.Sleep(100);
				}
				Run(exe, null, file);
				Assert.False(first.HasExited, "the second launch ran a copy of its own");
			});
		}

		/// <summary>Runs an X tool (xdotool) on the tests' display and returns its output.</summary>
		public static string X(string arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (Process tool = Process.Start(start))
			{
				string output = tool.StandardOutput.ReadToEnd();
				tool.WaitForExit();
				return output.Trim();
			}
		}
	}
}
