using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// Starts a program's exe under Mono as the start command does, lets the test act while it
	/// runs, and checks that it then ends by its own path with no exception.
	/// </summary>
	internal static class ProgramStart
	{
		public static void Run(string exe, Action<Process> whileRunning = null)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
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
	}
}
