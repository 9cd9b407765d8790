/*
 * Keeps a linear undo/redo history of edits to sound patches. Each record method drops any redo
 * tail, appends a Command holding the old and new value, advances the cursor, and trims the
 * history to 100 entries. Undo moves the cursor back and applies the command's OldValue, and Redo
 * applies its NewValue and then moves forward. UpdatePatchParameters writes that value into the
 * patch of the command's category and sound, and Undo/Redo add main-form refreshes for duration,
 * curve, sound-selection and load commands. Arrays, curves and data objects are stored by
 * reference, so callers must pass snapshots that are not modified afterwards.
 */
#region Using directives

using System;
using System.Collections.Generic;

using DSP_Motion;
using DSP_Motion.Properties;
using GameSynth.Export.DSPSeriesExporter;


#endregion

namespace DSP_Motion
{
	public class UndoManager
	{
		public enum CommandType
		{
			SetValue = 0,
			SetRandomRange,
			FullRandomRanges,
			ClearRandomRanges,
			Reset,
			Load,
			NewCurve,
			SelectSound
		}

		/// <summary>
		/// The type of OldValue/NewValue depends on Type. It is a float for SetValue and
		/// SetRandomRange, and a float[] for FullRandomRanges, ClearRandomRanges and Reset. Load
		/// holds FullPatchData, NewCurve a curve list, and SelectSound SoundChangeData. Category
		/// and Sound index Globals.Categories.
		/// </summary>
		public class Command
		{
			public readonly CommandType Type;
			public readonly int Category;
			public readonly int Sound;
			public readonly int Section;
			public readonly string Parameter;
			public readonly Object NewValue;
			public readonly Object OldValue;

			public Command(CommandType type, int category, int sound, int section, string parameter, Object oldValue, Object newValue)
			{
				this.Type = type;
				this.Category = category;
				this.Sound = sound;
				this.Section = section;
				this.Parameter = parameter;
				this.OldValue = oldValue;
				this.NewValue = newValue;
			}
		}

		/// <summary>
		/// ParamValues holds one value,range pair per parameter, section by section, which is how
		/// the Load case reads it back.
		/// </summary>
		public class FullPatchData
		{
			public readonly float[] ParamValues;
			public readonly SoundChangeData SoundChangeData;

			public FullPatchData(float[] paramValues, SoundChangeData soundChangeData)
			{
				this.ParamValues = paramValues;
				this.SoundChangeData = soundChangeData;
			}
		}

		/// <summary>
		/// On Load, Duration is the target passed to ChangeDuration.
		/// </summary>
		public class SoundChangeData
		{
			public readonly int CategoryIndex;
			public readonly int SoundIndex;
			public readonly List<DSPDrawingPad.CurvePoint> Curve;
			public readonly float Duration;

			public SoundChangeData(int categoryIndex, int soundIndex, List<DSPDrawingPad.CurvePoint> curve, float duration)
			{
				this.CategoryIndex = categoryIndex;
				this.SoundIndex = soundIndex;
				this.Curve = curve;
				this.Duration = duration;
			}
		}
		
		private const int MAX_COMMANDS = 100;
		/// <summary>
		/// Commands before m_index are applied, and those from m_index onward can be redone.
		/// </summary>
		private int m_index = 0;
		private List<Command> m_commands = new List<Command>();

		public void SetRandomRange(int category, int sound, int section, string parameter, float oldRange, float newRange)
		{
			// Duration edits are always filed under the last section. For example, with 4 sections
			// they use section 3, which also keeps UpdatePatchParameters from changing the
			// selected section.
			if (parameter == "Duration")
			{
				section = Globals.MainForm.GetDSPPatch().Sections.Count - 1;
			}

			// Drops the redo tail. With 5 commands and two undos (index 3), two are removed, the
			// new one lands at 3, and the index becomes 4.
			DiscardUnusedCommands();
			m_commands.Add(
				new Command(CommandType.SetRandomRange, category, sound, section, parameter, oldRange, newRange));
			m_index++;
			DiscardOldCommands();
		}

		public void SetParameterValue(int category, int sound, int section, string parameter, float oldValue, float newValue)
		{
			if (parameter == "Duration")
			{
				section = Globals.MainForm.GetDSPPatch().Sections.Count - 1;
			}

			DiscardUnusedCommands();
			m_commands.Add(
				new Command(CommandType.SetValue, category, sound, section, parameter, oldValue, newValue));
			m_index++;
			DiscardOldCommands();
		}

		/// <summary>
		/// The array commands below follow the same record sequence. Range-only arrays must match
		/// GetPatchParameterData(patch, false, true).
		/// </summary>
		public void SetFullRandomRanges(int category, int sound, int section, float[] oldValue, float[] newValue)
		{
			DiscardUnusedCommands();
			m_commands.Add(
				new Command(CommandType.FullRandomRanges, category, sound, section, "", oldValue, newValue));
			m_index++;
			DiscardOldCommands();
		}

		public void ClearRandomRanges(int category, int sound, int section, float[] oldValue, float[] newValue)
		{
			DiscardUnusedCommands();
			m_commands.Add(
				new Command(CommandType.ClearRandomRanges, category, sound, section, "", oldValue, newValue));
			m_index++;
			DiscardOldCommands();
		}

		/// <summary>
		/// Arrays must be value,range interleaved, as produced by GetPatchParameterData(patch,
		/// true, true).
		/// </summary>
		public void ResetSoundParameters(int category, int sound, int section, float[] oldValue, float[] newValue)
		{
			DiscardUnusedCommands();
			m_commands.Add(
				new Command(CommandType.Reset, category, sound, section, "", oldValue, newValue));
			m_index++;
			DiscardOldCommands();
		}

		public void LoadSoundParameters(int category, int sound, int section, FullPatchData oldData, FullPatchData newData)
		{
			DiscardUnusedCommands();
			m_commands.Add(
				new Command(CommandType.Load, category, sound, section, "", oldData, newData));
			m_index++;
			DiscardOldCommands();
		}

		public void NewCurve(int category, int sound, int section, 
			List<DSPDrawingPad.CurvePoint> oldValue, List<DSPDrawingPad.CurvePoint> newValue)
		{
			DiscardUnusedCommands();
			m_commands.Add(
				new Command(CommandType.NewCurve, category, sound, section, "", oldValue, newValue));
			m_index++;
			DiscardOldCommands();
		}
		
		public void SelectSound(int category, int sound, int section, SoundChangeData oldData, SoundChangeData newData)
		{
			DiscardUnusedCommands();
			m_commands.Add(
				new Command(CommandType.SelectSound, category, sound, section, "", oldData, newData));
			m_index++;
			DiscardOldCommands();
		}

		/// <summary>
		/// Flattens the patch in section, then parameter, order. With both flags set, 2 parameters
		/// give [v0, r0, v1, r1]. A patch with no parameters gives an empty array.
		/// </summary>
		public float[] GetPatchParameterData(DSPPatch patch, bool bValues, bool bRanges)
		{
			List<float> values = new List<float>();

			foreach (DSPSection section in patch.Sections)
			{
				foreach (DSPParameter param in section.DSPParameters)
				{
					if (bValues)
					{
						values.Add(param.Value);
					}
					if (bRanges)
					{
						values.Add(param.Range);
					}
					
				}
			}
			return values.ToArray();
		}

		/// <summary>
		/// Inverse of GetPatchParameterData with the same flags. The array must have exactly the
		/// matching layout, and a shorter one throws IndexOutOfRangeException.
		/// </summary>
		public void SetPatchParameterData(DSPPatch patch, float[] data, bool bValues, bool bRanges)
		{
			uint index = 0;
			foreach (DSPSection section in patch.Sections)
			{
				foreach (DSPParameter param in section.DSPParameters)
				{
					if (bValues)
					{
						param.Value = data[index++];
					}
					if (bRanges)
					{
						param.Range = data[index++];
					}
				}
			}
		}

		/// <summary>
		/// Empties the history, so neither Undo nor Redo has anything left to do.
		/// </summary>
		public void Reset()
		{
			m_commands.Clear();
			m_index = 0;
		}

		public void Undo()
		{
			// At 0 nothing has been applied, so there is nothing to undo.
			if (m_index == 0)
				return;

			m_index--;

			if (m_commands[m_index].Type == CommandType.Load)
			{
				Globals.MainForm.SelectSoundFromUndo(((FullPatchData)m_commands[m_index].OldValue).SoundChangeData);
			}

			UpdatePatchParameters(m_commands[m_index].OldValue);

			// ChangeDuration takes (from, to). Undo passes new then old, and Redo passes the
			// reverse.
			if (m_commands[m_index].Type == CommandType.SetValue && m_commands[m_index].Parameter == "Duration")
			{
				DSPPatch patch = Globals.MainForm.GetDSPPatch();
				Globals.MainForm.ChangeDuration(patch.DrawingPad, (float)m_commands[m_index].NewValue, (float)m_commands[m_index].OldValue, true);
			}
			else if (m_commands[m_index].Type == CommandType.NewCurve)
			{
				Globals.MainForm.RedrawCurve();
				DSPPatch patch = Globals.MainForm.GetDSPPatch();
				Globals.MainForm.UpdateMetaParameterValues(patch.DrawingPad);
			}
			else if (m_commands[m_index].Type == CommandType.SelectSound)
			{
				Globals.MainForm.SelectSoundFromUndo((SoundChangeData)m_commands[m_index].OldValue);
			}
		}

		public void Redo()
		{
			// Index equal to Count means every command has already been applied.
			if (m_index >= m_commands.Count)
				return;

			if (m_commands[m_index].Type == CommandType.Load)
			{
				Globals.MainForm.SelectSoundFromUndo(((FullPatchData)m_commands[m_index].NewValue).SoundChangeData);
			}
			
			UpdatePatchParameters(m_commands[m_index].NewValue);

			if (m_commands[m_index].Type == CommandType.SetValue && m_commands[m_index].Parameter == "Duration")
			{
				DSPPatch patch = Globals.MainForm.GetDSPPatch();
				Globals.MainForm.ChangeDuration(patch.DrawingPad, (float)m_commands[m_index].OldValue, (float)m_commands[m_index].NewValue, true);
			}
			else if (m_commands[m_index].Type == CommandType.NewCurve)
			{
				Globals.MainForm.RedrawCurve();
				DSPPatch patch = Globals.MainForm.GetDSPPatch();
				Globals.MainForm.UpdateMetaParameterValues(patch.DrawingPad);
			}
			else if (m_commands[m_index].Type == CommandType.SelectSound)
			{
				Globals.MainForm.SelectSoundFromUndo((SoundChangeData)m_commands[m_index].NewValue);
			}
			
			// Incremented last because UpdatePatchParameters reads the command at m_index.
			m_index++;
		}

		/// <summary>
		/// Always acts on m_commands[m_index], which is why Undo decrements before calling it and
		/// Redo increments after. value is either the command's OldValue or its NewValue.
		/// </summary>
		private void UpdatePatchParameters(Object value)
		{
			Command command = m_commands[m_index];
			Sound sound = Globals.Categories[command.Category].Sounds[command.Sound];
			DSPPatch pat = sound.Patch;

			switch(m_commands[m_index].Type)
			{
				case CommandType.SetValue:
				{
					pat.Sections[command.Section].GetParameter(command.Parameter).Value = (float)value;
					// Leaves the selected section alone when the edit is in the last section,
					// where Duration edits are filed.
					if (command.Section != sound.Patch.Sections.Count - 1)
					{
						sound.SelectedSection = command.Section;
					}
					break;
				}
				case CommandType.SetRandomRange:
				{
					pat.Sections[command.Section].GetParameter(command.Parameter).Range = (float)value;
					if (command.Section != sound.Patch.Sections.Count - 1)
					{
						sound.SelectedSection = command.Section;
					}
					break;
				}
				case CommandType.FullRandomRanges:
				case CommandType.ClearRandomRanges:
				{
					// Range-only array: one entry per parameter in patch order.
					float[] ranges = (float[])value;
					int index = 0;

					foreach (DSPSection section in pat.Sections)
					{
						foreach (DSPParameter param in section.DSPParameters)
						{
							param.Range = ranges[index++];
						}
					}
					sound.SelectedSection = command.Section;
					break;
				}
				case CommandType.Reset:
				{
					// Interleaved array: two entries per parameter, value first.
					float[] data = (float[])value;
					int index = 0;

					foreach (DSPSection section in pat.Sections)
					{
						foreach (DSPParameter param in section.DSPParameters)
						{							
							param.Value = data[index++];
							param.Range = data[index++];
						}
					}
					break;
				}
				case CommandType.NewCurve:
				{
					pat.DrawingPad.Curve = (List<DSPDrawingPad.CurvePoint>)value;
					// ReleaseTime follows the last curve point's Samples. A null or empty curve
					// leaves ReleaseTime unchanged.
					if (pat.DrawingPad.Curve != null && pat.DrawingPad.Curve.Count > 0)
					{
						pat.DrawingPad.ReleaseTime = pat.DrawingPad.Curve[pat.DrawingPad.Curve.Count - 1].Samples;
					}
					break;
				}
				case CommandType.Load:
				{
					float[] paramValues = ((FullPatchData)value).ParamValues;

					int index = 0;

					foreach (DSPSection section in pat.Sections)
					{
						foreach (DSPParameter param in section.DSPParameters)
						{							
							param.Value = paramValues[index++];
							param.Range = paramValues[index++];
						}
					}
					// The curve comes from the stored SoundChangeData. The duration is reapplied
					// (from 100 to the stored value) only when that curve has points.
					pat.DrawingPad.Curve = ((FullPatchData)value).SoundChangeData.Curve;
					if (pat.DrawingPad.Curve != null && pat.DrawingPad.Curve.Count > 0)
					{
						pat.DrawingPad.ReleaseTime = pat.DrawingPad.Curve[pat.DrawingPad.Curve.Count - 1].Samples;
						Globals.MainForm.ChangeDuration(pat.DrawingPad, 100.0f, ((FullPatchData)value).SoundChangeData.Duration, true);
					}
					break;
				}
			}	
		}

		private void DiscardUnusedCommands()
		{
			// With m_index equal to Count, this removes nothing.
			m_commands.RemoveRange(m_index, m_commands.Count - m_index);
		}

		private void DiscardOldCommands()
		{
			// Called right after an append, while m_index equals Count. At 101 commands the oldest
			// one is removed and the index set to 100, so it still equals Count.
			if (m_commands.Count > MAX_COMMANDS)
			{
				m_commands.RemoveRange(0, m_commands.Count - MAX_COMMANDS);
				m_index = MAX_COMMANDS;
			}
		}

		/// <summary>
		/// Builds a "(category-sound-section-parameter)" label for each command from its stored
		/// indices and parameter name.
		/// </summary>
		public void DumpUndoStack()
		{
			int count = 0;
			foreach (Command cmd in m_commands)
			{
				Category cat = Globals.Categories[cmd.Category];
				Sound snd = cat.Sounds[cmd.Sound];
				DSPSection sec = snd.Patch.Sections[cmd.Section];
				string param = sec.GetParameter(cmd.Parameter).Name;

				string test = "(" + cat.Name + "-" + snd.Name + "-" + sec.Name + "-" + param + ")";
				count++;
			}
		}
    }
}
