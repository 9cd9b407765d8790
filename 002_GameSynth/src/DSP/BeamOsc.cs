/*
 * Generates a sine tone whose pitch is swept by a slower internal ramp: phi advances at three
 * times Frequency and reshapes the sine's instantaneous frequency on every sample. Initialize must
 * run before Tick, since both phase steps divide by fs.
 */
#pragma warning disable 1591

namespace GameSynth.DSP {
    class BeamOsc {
        public float Amplitude = 1.0f;
        public float Frequency = 0.01f;
        public float Width = 0.5f;
        public float Slope;
        float phi = 0;
        float sinePhi = 0;
        float fs;

        public void Initialize(float fs) {
            phi = 0.0f;
            sinePhi = 0.0f;
            this.fs = fs;
        }

        public float Tick() {
            float W = phi + System.Math.Min(System.Math.Max(Width, 0), 1);
            if (W >= 1) {
                W -= (int)W;
            }
            W = 1 - W;

            float O = phi;

            phi += Frequency * 3.0f / fs;
            if (phi >= 1) {
                phi -= (int)phi;
            }

            // Example: Slope 0, Width 0.5 and phi 0 give W 0.5 and an offset of 0.25, so tempFreq
            // is Frequency times 2^-2.5, about 0.18 × Frequency.
            float pitchOffset = ((W * (0.5f - Slope / 4.0f)) + (O * 0.5f));
            float tempFreq = Frequency * (float)System.Math.Pow(2, (pitchOffset - 0.5f) * 10f);
            float ret = SineOsc.FastSin(sinePhi * MathUtils.PI2);
            sinePhi = sinePhi + (tempFreq / fs);
            if (sinePhi >= 1) {
                sinePhi -= (int)sinePhi;
            }
            return ret * Amplitude;
        }
    }
}
