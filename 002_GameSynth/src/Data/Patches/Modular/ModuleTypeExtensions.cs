/*
 * Maps the five listed ModuleType values to display text. Any other value throws a generic
 * exception, so a new ModuleType member needs a matching case here.
 */
using System;

namespace GameSynth.Data.Patches.Modular
{
    public static class ModuleTypeExtensions
    {
        public static string ToFriendlyString(this ModuleType type)
        {
            switch (type)
            {
                case ModuleType.AudioGenerator: return "Audio Generation";
                case ModuleType.AudioProcessor: return "Audio Processing";
                case ModuleType.ControlGenerator: return "Control Signals";
                case ModuleType.EventGenerator: return "Logic";
                case ModuleType.Output: return "Output";
				default: throw new System.Exception("Friendly string missing!");
            }
        }

	}
}
