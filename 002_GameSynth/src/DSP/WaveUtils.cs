/*
 * Provides factory helpers that each return a new WaveTableOsc with its table filled with one
 * waveform. The frequency stays at the constructor's default of one table entry per sample, a
 * 256-sample period, until SetFrequency is called.
 */
namespace GameSynth.DSP
{
    public class WaveUtils
    {
        static readonly int s_waveTableSize = 256;
        static readonly int s_waveTableMask = 255;

        public static WaveTableOsc sineOsc()
        {
            WaveTableOsc osc = new WaveTableOsc();

            // Sine and cosine use gain 0.5, so their peak is 0.5. The saw and square factories
            // use 1.0.
            osc.setSineTable(0.5f);

            return osc;
        }

        public static WaveTableOsc cosineOsc()
        {
            WaveTableOsc osc = new WaveTableOsc();

            osc.setCosineTable(0.5f);
            return osc;
        }

        public static WaveTableOsc sawOsc()
        {
            WaveTableOsc osc = new WaveTableOsc();

            // Rises from -1 at entry 0 to just below 1.
            osc.setSawTooth(1.0f);
            return osc;
        }

        public static WaveTableOsc squareOsc()
        {
            WaveTableOsc osc = new WaveTableOsc();

            osc.setSquare(1.0f);
            return osc;
        }        
    }
}
