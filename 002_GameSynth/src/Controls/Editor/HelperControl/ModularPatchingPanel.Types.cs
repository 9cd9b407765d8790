/*
 * Declares the shared types of the modular patching panel: delegate signatures for its events, a
 * readonly list of module types, enums for layout direction, alignment, editing mode, drop sources
 * and key input, and a struct pairing a module id with input and output plug names. Static
 * extension classes add helpers on ModuleInstance and Wire for copying, computing bounds, finding
 * a duration-scaled parameter and testing whether a wire touches a module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Data.Patches;
using GameSynth.Data.Patches.Modular;
using Module = GameSynth.Data.Patches.Modular.Module;
using GameSynth.Controls.Editor.HelperControl;
using GameSynth.Controls;
using System.Media;
using System.Drawing.Drawing2D;
using System.Reflection;
using GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel;

namespace GameSynth.Controls.Editor.HelperControl
{
	public partial class ModularPatchingPanel : UserControl
	{
		#region Events
		public delegate void ModularPatchingPanelEventHandler(ModularPatchingPanel sender);
		public delegate void ModularPatchingPanelPlugClickEventHandler(ModularPatchingPanel sender, ModulePlug plug);
		public delegate void ModularPatchingPanelModuleSelectedEventHandler(ModularPatchingPanel sender, List<ModuleInstance> selectedModules);
		public delegate void ModularPatchingPanelModuleDurationMatchingEventHandler(ModularPatchingPanel sender, float duration, List<ModuleInstance> matchingTargetModules);
		public delegate void ModularPatchingPanelExtraPaintEventHandler(ModularPatchingPanel sender, PaintEventArgs e);
		public delegate void ModularPatchingPanelUpdateRandomRangesEventHandler(ModularPatchingPanel sender, List<Parameter> changedParameters);

		
		#endregion

		/// <summary>
		/// Holds only GranularPlayer; readonly fixes the array reference, but its elements can
		/// still be replaced.
		/// </summary>
		public static readonly Type[] LIST_OF_EXCLUDE_DURATION_MODULES = {
			typeof(GranularPlayer),
		};

		public enum Direction
        {
			Horizontally,
			Vertically,
        }

		public enum Alignment
		{
			Left,
			Right,
			Top,
			Bottom,
		}

		public enum EditingMode
		{
			Normal,
			Wiring,
			MovingModule,
			Selecting,
		}

		private enum DropSources
		{
			CannotDrop,   
			WaveFiles, 
			MetaParameter,
			AutomationCurve,
			Event
		}

		public enum KeyInputMode
        {
			None,
			AddModule,
        }
        #region UI Settings

        /// <summary>
        /// Both constructors set NoteId to Guid.Empty, and the two-argument constructor also leaves
        /// ModuleId as Guid.Empty.
        /// </summary>
        public struct ModuleIdPlugNames
		{
			public Guid ModuleId;

			public String InputPlugName;

			public String OutputPlugName;

			public Guid NoteId;

			public ModuleIdPlugNames(Guid moduleId, String inputPlugName, String outputPlugName)
			{
				ModuleId = moduleId;
				InputPlugName = inputPlugName;
				OutputPlugName = outputPlugName;
				NoteId = Guid.Empty;
			}

            public ModuleIdPlugNames(String inputPlugName, String outputPlugName)
            {
                ModuleId = Guid.Empty;
                InputPlugName = inputPlugName;
                OutputPlugName = outputPlugName;
                NoteId = Guid.Empty;
            }
        }
        #endregion
    }

    public static class ModuleInstanceExtension
	{
		/// <summary>
		/// Only the source's runtime module type is used: a new module is built through its public
		/// parameterless constructor, so no state of the source module is passed on. Returns null
		/// if the created object is not a Module.
		/// </summary>
		public static ModuleInstance Copy(this ModuleInstance source)
		{
			Module module = Activator.CreateInstance(source.Module.GetType()) as Module;
			if (module != null)
			{
				ModuleInstance clone = new ModuleInstance(module);

				return clone;
			}
			return null;
		}

        /// <summary>
        /// For example, position (10, 20) and module size (80, 40) give a rectangle spanning x 10
        /// to 90 and y 20 to 60.
        /// </summary>
        public static RectangleF GetBounds(this ModuleInstance me)
        {
			return new RectangleF(me.Position, me.Module.Size);
        }

		/// <returns>nullable</returns>
		public static NumberParameter GetDurationScaleNumberParameter(this ModuleInstance me)
        {
            // Returns the first NumberParameter with Duration or DurationWithInfinity scale, in
            // the dictionary's enumeration order. ToList iterates over a snapshot of the values.
            foreach (Parameter param in me.Module.Parameters.Values.ToList())
            {
                if (param is NumberParameter number)
                {
                    if (number.m_scale == NumberParameter.Scale.Duration || number.m_scale == NumberParameter.Scale.DurationWithInfinity)
                    {
						return number;
                    }
                }
            }
			return null;
        }
    }

    public static class WireExtension
    {
        /// <summary>
        /// The new wire gets the same source and destination module ids and plugs.
        /// </summary>
        public static Wire Copy(this Wire source)
        {
            return new Wire(source.SourceModule, source.SourcePlug, source.DestModule, source.DestPlug);
        }

        /// <summary>
        /// True when the id is at either end of the wire.
        /// </summary>
        public static bool HasModuleId(this Wire target, Guid moduleId)
        {
            return (target.SourceModule == moduleId || target.DestModule == moduleId);
        }
    }
}
