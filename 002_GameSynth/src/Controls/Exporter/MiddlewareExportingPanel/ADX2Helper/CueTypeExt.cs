/*
 * Translates ADX2Options.CueType values to display labels and back, using one set of seven
 * constants for both directions, so a label made by ToFriendlyString converts back to the value it
 * came from. Both methods are extension methods, called as value.ToFriendlyString() and
 * text.ToCueTypeValue().
 */
using System;
using tsugiAudioExporter;

namespace GameSynth.Controls.Exporter.MiddlewareExportingPanel.ADX2Helper
{
    internal static class CueTypeExt
    {
        /// <summary>
        /// Each constant is the label for one cue type, so changing one changes both the text
        /// produced and the text accepted back.
        /// </summary>
        const string STR_SYNTH_POLYPHONIC = "Polyphonic";
        const string STR_SYNTH_SEQUENTIAL = "Sequential";
        const string STR_SYNTH_SHUFFLE = "Shuffle";
        const string STR_SYNTH_RANDOM = "Random";
        const string STR_SYNTH_RANDOM_NO_REPEAT = "Random No Repeat";
        const string STR_SYNTH_SWITCH = "Switch";
        const string STR_COMBO_SEQUENTIAL = "Combo Sequential";

        internal static string ToFriendlyString(this ADX2Options.CueType value)
        {
            // Stays empty for any value without a case below, and ToCueTypeValue throws on that
            // empty string, so such values do not round-trip.
            var str = string.Empty;

            switch (value)
            {
                case ADX2Options.CueType.ComboSequential:
                    str = STR_COMBO_SEQUENTIAL;
                    break;
                // The label drops the ContinuousRepetition part, and "Polyphonic" maps back to
                // ContinuousRepetitionPolyphonic.
                case ADX2Options.CueType.ContinuousRepetitionPolyphonic:
                    str = STR_SYNTH_POLYPHONIC;
                    break;
                case ADX2Options.CueType.Random:
                    str = STR_SYNTH_RANDOM;
                    break;
                case ADX2Options.CueType.RandomNoRepeat:
                    str = STR_SYNTH_RANDOM_NO_REPEAT;
                    break;
                case ADX2Options.CueType.Sequential:
                    str = STR_SYNTH_SEQUENTIAL;
                    break;
                case ADX2Options.CueType.Shuffle:
                    str = STR_SYNTH_SHUFFLE;
                    break;
                case ADX2Options.CueType.Switch:
                    str = STR_SYNTH_SWITCH;
                    break;
            }
            return str;
        }

        internal static ADX2Options.CueType ToCueTypeValue(this string str)
        {
            // Matching is exact and case-sensitive, so "random" or " Random" fail while "Random No
            // Repeat" yields RandomNoRepeat.
            switch (str)
            {
                case STR_COMBO_SEQUENTIAL:
                    return ADX2Options.CueType.ComboSequential;
                case STR_SYNTH_POLYPHONIC:
                    return ADX2Options.CueType.ContinuousRepetitionPolyphonic;
                case STR_SYNTH_RANDOM:
                    return ADX2Options.CueType.Random;
                case STR_SYNTH_RANDOM_NO_REPEAT:
                    return ADX2Options.CueType.RandomNoRepeat;
                case STR_SYNTH_SEQUENTIAL:
                    return ADX2Options.CueType.Sequential;
                case STR_SYNTH_SHUFFLE:
                    return ADX2Options.CueType.Shuffle;
                case STR_SYNTH_SWITCH:
                    return ADX2Options.CueType.Switch;
                // Null and unrecognised strings both end here.
                default:
                    throw new ArgumentException();
            }
        }
    }
}
