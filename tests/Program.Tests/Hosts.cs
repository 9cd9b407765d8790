using System;
using System.IO;
using System.Threading;

namespace Program.Tests
{
	/// <summary>
	/// Runs a job with the host stand-ins of stubs/hosts (xdg-open, explorer.exe, audio-editor)
	/// first on PATH, as the start command puts them, and returns what they were asked to open.
	/// </summary>
	internal static class Hosts
	{
		public static readonly string Folder = FindFolder();

		private static string FindFolder()
		{
			string folder = Path.GetDirectoryName(typeof(Hosts).Assembly.Location);
			while (!Directory.Exists(Path.Combine(folder, "stubs", "hosts")))
				folder = Path.GetDirectoryName(folder);
			return Path.Combine(folder, "stubs", "hosts");
		}

		public static string Run(Action job)
		{
			string log = Path.Combine(Path.GetTempPath(), "hosts-" + Guid.NewGuid().ToString("N") + ".log");
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", Folder + Path.PathSeparator + path);
			Environment.SetEnvironmentVariable("GAMESYNTH_HOST_LOG", log);
			try
			{
				job();
				for (int i = 0; i < 50 && !File.Exists(log); i++)
					Thread.Sleep(100);
				return File.Exists(log) ? File.ReadAllText(log) : "";
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
				File.Delete(log);
			}
		}
	}
}
