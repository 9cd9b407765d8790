/*
 * Converts the enum parameter's stored value to a 16-bit index with Convert.ToInt16.
 */
using System;

namespace GameSynth.Data.Patches.VoiceFX
{
    public static class EnumParameterExt
    {
        public static short GetIndex(this EnumParameter me)
        {
            return Convert.ToInt16(me.Value);
        }
    }
}
