/*
 * Maps the five named AbstractEQ curve presets to readable labels, putting a space between the
 * joined words.
 */
namespace GameSynth
{
    public static class EQ5BandCurvePresetExt
    {
        public static string GetFriendlyName(this GameSynth.DSP.AbstractEQ.CurvePreset me)
        {
            // Any value that matches no case below, such as an undefined integer cast to the enum,
            // falls through the switch and yields an empty string instead of throwing.
            string friendly = string.Empty;
            switch (me)
            {
                case GameSynth.DSP.AbstractEQ.CurvePreset.BassBoost:
                    friendly = "Bass Boost"; break;
                case GameSynth.DSP.AbstractEQ.CurvePreset.BassCut:
                    friendly = "Bass Cut"; break;
                case GameSynth.DSP.AbstractEQ.CurvePreset.Flat:
                    friendly = "Flat"; break;
                case GameSynth.DSP.AbstractEQ.CurvePreset.TrebleBoost:
                    friendly = "Treble Boost"; break;
                case GameSynth.DSP.AbstractEQ.CurvePreset.TrebleCut:
                    friendly = "Treble Cut"; break;
            }
            return friendly;
        }
    }
}
