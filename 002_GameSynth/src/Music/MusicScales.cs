/*
 * Loads named scales from the embedded ScaleDatabase.txt resource into a dictionary when
 * constructed, and lists the twelve note names from C upward, written with sharps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GameSynth.Music
{
	public class MusicScales
	{
		#region Members

		private Dictionary<string, List<int>> m_scales;
		private static string[] m_keys = new string[] { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };

		#endregion

		#region Accessors

		public Dictionary<string, List<int>> Scales { get { return m_scales; } }
		public static string[] Keys { get { return m_keys; } }

		#endregion

		#region public Methods

		public MusicScales()
		{
			m_scales = new Dictionary<string, List<int>>();

			var assembly = Assembly.GetExecutingAssembly();
			var resourceName = "GameSynth.Music.ScaleDatabase.txt";

			StreamReader sr = new StreamReader(assembly.GetManifestResourceStream(resourceName));

			string line;
			// Lines starting with "//" are skipped. Any other line yields a name from between its
			// first pair of double quotes and numbers from between its first braces, cut at the
			// first entry that is exactly "0". For example, "X" {2,2,0} gives X → [2,2].
			while ((line = sr.ReadLine()) != null)
			{
				if (!line.StartsWith("//"))
				{
					// Get name
					string name = line.Split('"')[1];

					// Get values
					string[] values = line.Split('{', '}')[1].Split(',');
					List<int> intValues = new List<int>();
					foreach (string value in values)
					{
						if (value == "0")
							break;

						intValues.Add(Convert.ToInt32(value));
					}

					// A repeated scale name makes Add throw.
					m_scales.Add(name, intValues);
				}
			}

			sr.Close();
			sr.Dispose();
		}

		#endregion
	}
}
