/*
 * Keeps a bounded list of patch edits with a cursor, m_index, that splits it into applied commands
 * before the cursor and redoable ones from the cursor on. Each recording method drops the redoable
 * tail, appends a command holding both old and new data, advances the cursor and trims the oldest
 * entries beyond 100. Undo and Redo move the cursor and write the stored old or new data back into
 * the patch found through Globals.Categories, then call the optional section-selection delegate so
 * the editor can show the affected section.
 */
using System;
using System.Collections.Generic;
using DSPSeriesExporter = GameSynth.Export.DSPSeriesExporter;

namespace DSP_SciFi
{
    /// <summary>
    /// Undo/redo support for patch editor.
    /// </summary>
    public class UndoManager
    {
        /// <summary>
        /// Upper limit on stored commands. Once it is exceeded, the oldest commands are dropped and
        /// can no longer be undone.
        /// </summary>
        private const int MAX_COMMANDS = 100;

        /// <summary>
        /// Called after each undo or redo with the command's category, sound and section indices,
        /// so the editor can navigate to what changed.
        /// </summary>
        public delegate void SelectPatchSection(int category, int sound, int section);

        /// <summary>
        /// Types of commands that can be stored.
        /// </summary>
        public enum CommandType
        {
            SetValue = 0,
            SetRandomRange,
            FullRandomRanges,
            ClearRandomRanges,
            Reset,
            Load
        };

        /// <summary>
        /// Stored command.
        /// </summary>
        public class Command
        {
            /// <summary>
            /// Category, Sound and Section are indices into Globals.Categories, the category's
            /// Sounds and the patch's Sections. UpdatePatchParameters resolves the target through
            /// them.
            /// </summary>
            public readonly CommandType Type;
            public readonly int Category;
            public readonly int Sound;
            public readonly int Section;
            public readonly string Parameter;
            /// <summary>
            /// SetValue and SetRandomRange store a float here; the other types store a float[]
            /// covering the whole patch. UpdatePatchParameters casts according to Type.
            /// </summary>
            public readonly object NewValue;
            public readonly object OldValue;

            public Command(CommandType type, int category, int sound, int section, string parameter, object oldValue, object newValue)
            {
                Type = type;
                Category = category;
                Sound = sound;
                Section = section;
                Parameter = parameter;
                OldValue = oldValue;
                NewValue = newValue;
            }
        }

        public SelectPatchSection SelectPatchSectionMethod
        {
            get { return m_selectPatchSection; }
            set { m_selectPatchSection = value; }
        }

        /// <summary>
        /// Push a command into the undo stack.
        /// </summary>
        public void SetRandomRange(int category, int sound, int section, string parameter, float oldRange, float newRange)
        {
            DiscardUnusedCommands();
            m_commands.Add(new Command(CommandType.SetRandomRange, category, sound, section, parameter, oldRange, newRange));
            m_index++;
            DiscardOldCommands();
        }

        /// <summary>
        /// Push a command into the undo stack.
        /// </summary>
        public void SetParameterValue(int category, int sound, int section, string parameter, float oldValue, float newValue)
        {
            DiscardUnusedCommands();
            m_commands.Add(new Command(CommandType.SetValue, category, sound, section, parameter, oldValue, newValue));
            m_index++;
            DiscardOldCommands();
        }

        public void SetFullRandomRanges(int category, int sound, int section, float[] oldValue, float[] newValue)
        {
            DiscardUnusedCommands();
            // The arrays for this type hold one range per parameter, in section order;
            // UpdatePatchParameters reads them that way.
            m_commands.Add(new Command(CommandType.FullRandomRanges, category, sound, section, "", oldValue, newValue));
            m_index++;
            DiscardOldCommands();
        }

        public void ClearRandomRanges(int category, int sound, int section, float[] oldValue, float[] newValue)
        {
            DiscardUnusedCommands();
            m_commands.Add(new Command(CommandType.ClearRandomRanges, category, sound, section, "", oldValue, newValue));
            m_index++;
            DiscardOldCommands();
        }

        public void ResetSoundParameters(int category, int sound, int section, float[] oldValue, float[] newValue)
        {
            DiscardUnusedCommands();
            // Reset and Load arrays interleave value and range for each parameter, matching
            // GetPatchParameterData with both flags true, and are read back in that order.
            m_commands.Add(new Command(CommandType.Reset, category, sound, section, "", oldValue, newValue));
            m_index++;
            DiscardOldCommands();
        }

        public void LoadSoundParameters(int category, int sound, int section, float[] oldValue, float[] newValue)
        {
            DiscardUnusedCommands();
            m_commands.Add(new Command(CommandType.Load, category, sound, section, "", oldValue, newValue));
            m_index++;
            DiscardOldCommands();
        }

        /// <summary>
        /// Flattens the patch section by section and parameter by parameter, appending the value,
        /// then the range, depending on the flags. Two sections with 3 and 2 parameters give 10
        /// floats with both flags set and 5 with only bRanges set.
        /// </summary>
        public float[] GetPatchParameterData(DSPSeriesExporter.DSPPatch patch, bool bValues = true, bool bRanges = true)
        {
            List<float> data = new List<float>();

            foreach (DSPSeriesExporter.DSPSection section in patch.Sections)
            {
                foreach (DSPSeriesExporter.DSPParameter parameter in section.DSPParameters)
                {
                    if (bValues) data.Add(parameter.Value);
                    if (bRanges) data.Add(parameter.Range);
                }
            }

            return data.ToArray();
        }

        /// <summary>
        /// Reverses GetPatchParameterData: the flags must match the ones used to build data, or
        /// values and ranges land on the wrong parameters. The array must hold at least as many
        /// floats as the patch consumes.
        /// </summary>
        public void SetPatchParameterData(DSPSeriesExporter.DSPPatch patch, float[] data, bool bValues, bool bRanges)
        {
            uint index = 0;
            foreach (DSPSeriesExporter.DSPSection section in patch.Sections)
            {
                foreach (DSPSeriesExporter.DSPParameter parameter in section.DSPParameters)
                {
                    if (bValues) parameter.Value = data[index++];
                    if (bRanges) parameter.Range = data[index++];
                }
            }
        }

        /// <summary>
        /// Discard all commands.
        /// </summary>
        public void Reset()
        {
            m_commands.Clear();
            m_index = 0;
        }

        public void Undo()
        {
            // A cursor of 0 means nothing is left to undo.
            if (m_index != 0)
            {
                // The cursor is decremented before applying because UpdatePatchParameters reads
                // the command at m_index, so this targets the last applied command.
                m_index--;
                UpdatePatchParameters(m_commands[m_index].OldValue);

                if (m_selectPatchSection != null)
                {
                    m_selectPatchSection(m_commands[m_index].Category, m_commands[m_index].Sound, m_commands[m_index].Section);
                }
            }
        }

        public void Redo()
        {
            // Redo applies the command at the cursor and increments only afterwards, again because
            // UpdatePatchParameters reads m_commands[m_index].
            if (m_index < m_commands.Count)
            {
                UpdatePatchParameters(m_commands[m_index].NewValue);

                if (m_selectPatchSection != null)
                {
                    m_selectPatchSection(m_commands[m_index].Category, m_commands[m_index].Sound, m_commands[m_index].Section);
                }

                m_index++;
            }
        }

        /// <summary>
        /// Writes either a command's OldValue or its NewValue, passed in by the caller, into the
        /// patch. The command itself, taken at the current cursor, supplies the type and the
        /// target.
        /// </summary>
        private void UpdatePatchParameters(object value)
        {
            Command command = m_commands[m_index];
            Category category = Globals.Categories[command.Category];
            Sound sound = category.Sounds[command.Sound];
            DSPSeriesExporter.DSPPatch patch = sound.Patch;

            switch (m_commands[m_index].Type)
            {
                case CommandType.SetValue:
                    patch.Sections[command.Section].GetParameter(command.Parameter).Value = (float)value;
                    break;
                case CommandType.SetRandomRange:
                    patch.Sections[command.Section].GetParameter(command.Parameter).Range = (float)value;
                    break;
                case CommandType.FullRandomRanges:
                // Both range commands restore only ranges, consuming one float per parameter and
                // leaving values untouched.
                case CommandType.ClearRandomRanges:
                    {
                        float[] oldData = (float[])value;

                        int index = 0;
                        foreach (DSPSeriesExporter.DSPSection section in patch.Sections)
                        {
                            foreach (DSPSeriesExporter.DSPParameter parameter in section.DSPParameters)
                            {
                                parameter.Range = (oldData[index++]);
                            }
                        }
                        break;
                    }
                case CommandType.Reset:
                // Reset and Load restore both fields, consuming two floats per parameter: value
                // first, then range.
                case CommandType.Load:
                    {
                        float[] oldData = (float[])value;

                        int index = 0;
                        foreach (DSPSeriesExporter.DSPSection section in patch.Sections)
                        {
                            foreach (DSPSeriesExporter.DSPParameter parameter in section.DSPParameters)
                            {
                                parameter.Value = (oldData[index++]);
                                parameter.Range = (oldData[index++]);
                            }
                        }
                        break;
                    }
            }
        }


        private void DiscardUnusedCommands()
        {
            // Removes everything from the cursor to the end, which is the redo history. Nothing is
            // removed when the cursor is already at the end.
            m_commands.RemoveRange(m_index, m_commands.Count - m_index);
        }

        private void DiscardOldCommands()
        {
            // After a push the cursor equals Count, so trimming to 100 from the front also sets
            // the cursor to 100. Example: 101 commands lose the first one and the cursor becomes
            // 100.
            if (m_commands.Count > MAX_COMMANDS)
            {
                m_commands.RemoveRange(0, m_commands.Count - MAX_COMMANDS);
                m_index = MAX_COMMANDS;
            }
        }

        public void DumpUndoStack()
        {
            int index = 0;
            string dump = "--- Dump Undo Stack ---" + Environment.NewLine;

            // For each stored command, resolves its category, sound, section and parameter through
            // the indices and the Parameter name, then adds one line with their names.
            foreach (Command command in m_commands)
            {
                Category category = Globals.Categories[command.Category];
                Sound sound = category.Sounds[command.Sound];
                DSPSeriesExporter.DSPSection section = sound.Patch.Sections[command.Section];
                string paramName = section.GetParameter(command.Parameter).Name;
                dump += "(" + category.Name + "-" + sound.Name + "-" + section.Name + "-" + paramName + ")" + Environment.NewLine;

                index++;
            }
        }

        private List<Command> m_commands = new List<Command>();
        private SelectPatchSection m_selectPatchSection;
        /// <summary>
        /// m_index is the number of applied commands and always lies between 0 and
        /// m_commands.Count.
        /// </summary>
        private int m_index = 0;
    }
}
