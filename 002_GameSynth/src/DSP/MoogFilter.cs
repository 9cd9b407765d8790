/*
 * Runs a four-stage nonlinear ladder lowpass followed by a DC blocker. Tick and each Process
 * overload step the same state equations and share the ladder state and the blocker's previous
 * input and output, so mixing calls continues one signal. Tick and the one-argument Process use
 * the stored Cutoff and Resonance. The other Process overloads overwrite both from control arrays
 * before each sample, so the last control values remain after the call. The multichannel overload
 * filters only the first channel of each frame and copies the result to every channel.
 */
using System;

namespace GameSynth.DSP
{
    public class MoogFilter
    {
        private float m_freq;

        public float Cutoff
        {
            get { return m_freq; }
            set { m_freq = value; }
        }

        private float m_res;

        public float Resonance
        {
            get { return m_res; }
            set { m_res = value; }
        }

        /// <summary>
        /// Last ladder output fed to the DC blocker, its x[n-1].
        /// </summary>
        private float lowPassX1;

        /// <summary>
        /// Last DC-blocker output, its y[n-1].
        /// </summary>
        private float lowPassY1;

        double v = 2; // if 2, soft distortion, if Very large, no distortion
        /// <summary>
        /// Previous stage outputs (y) and their tanh-shaped values (w) from the last sample; all
        /// start at zero, so a new filter starts from rest.
        /// </summary>
        double ya1 = 0, wa1 = 0, yb1 = 0, wb1 = 0, yc1 = 0, wc1 = 0, yd1 = 0;

        /// <summary>
        /// Initializes a new instance of the MoogFilter class.
        /// </summary>
        public MoogFilter()
        {

        }

        public float Tick(float input)
        {
            double inputSample = input;

            // Cutoff maps to the stage gain through 1 - e^(-2π·Cutoff). For example, Cutoff 0.1
            // gives g about 0.466, while 0 gives g = 0 and freezes every stage.
            double g = 1f - Math.Exp(-2 * Math.PI * m_freq);
            // The input is reduced by 4·Resonance times the last fourth-stage output, which closes
            // the feedback loop. Each stage then adds v·g times the difference of tanh-shaped
            // values.
            double y1 = ya1 + (+v * g * Math.Tanh((inputSample - 4 * m_res * yd1) / v - wa1));
            // Each w is narrowed to float precision before it is stored as state.
            double w1 = (float)Math.Tanh(y1 / v);
            double y2 = yb1 + v * g * (w1 - wb1);
            double w2 = (float)Math.Tanh(y2 / v);
            double y3 = yc1 + v * g * (w2 - wc1);
            double w3 = (float)Math.Tanh(y3 / v);
            // The fourth stage uses tanh of its own previous output instead of a stored w.
            double y4 = yd1 + v * g * (w3 - Math.Tanh(yd1 / v));

            float imprime = (float)y4;

            // Update state 
            ya1 = y1; wa1 = w1; yb1 = y2; wb1 = w2; yc1 = y3; wc1 = w3; yd1 = y4;

            // DC blocker y[n] = x[n] - x[n-1] + 0.9995*y[n-1] removes offset the ladder builds up.
            // The x[n-1] term is subtracted and the y[n-1] term is added, as in the formula above.
            float finalOutput = imprime - lowPassX1 + 0.9995f * lowPassY1;
            lowPassY1 = finalOutput;

            lowPassX1 = imprime;

            return finalOutput;
        }

        public void Process(float[] buffer)
        {
            // Compute cut off coefficient
            for (int nSample = 0; nSample < buffer.Length; ++nSample)
            {
                double inputSample = buffer[nSample]; // Get next input sample

                double g = 1f - Math.Exp(-2 * Math.PI * m_freq);

                // Run state equations
                double y1 = ya1 + (+v * g * Math.Tanh((inputSample - 4 * m_res * yd1) / v - wa1));
                double w1 = (float)Math.Tanh(y1 / v);

                double y2 = yb1 + v * g * (w1 - wb1);
                double w2 = (float)Math.Tanh(y2 / v);


                double y3 = yc1 + v * g * (w2 - wc1);
                double w3 = (float)Math.Tanh(y3 / v);

                double y4 = yd1 + v * g * (w3 - Math.Tanh(yd1 / v));
                float imprime = (float)y4;

                // Update state 
                ya1 = y1; wa1 = w1; yb1 = y2; wb1 = w2; yc1 = y3; wc1 = w3; yd1 = y4;

                float finalOutput = imprime - lowPassX1 + 0.9995f * lowPassY1;
                lowPassY1 = finalOutput;
                buffer[nSample] = finalOutput;
                lowPassX1 = imprime;

            }



        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="cutOffFreq"></param>
        /// <param name="res"></param>
        public void Process(float[] buffer, float[] cutOffFreq, float[] res, int a2kRate = 1)
        {
            // Compute cut off coefficient
            for (int nSample = 0; nSample < buffer.Length; ++nSample)
            {
                // Control values change once every a2kRate samples. With a2kRate 4, samples 0 to 3
                // read index 0 and sample 4 reads index 1, so res and cutOffFreq need at least
                // ceil(buffer.Length / a2kRate) entries, and a2kRate must be positive.
                int control = nSample / a2kRate;
                this.m_res = res[control];
                m_freq = cutOffFreq[control];

                double inputSample = buffer[nSample]; // Get next input sample

                double g = 1f - Math.Exp(-2 * Math.PI * m_freq);

                // Run state equations
                double y1 = ya1 + (+v * g * Math.Tanh((inputSample - 4 * m_res * yd1) / v - wa1));
                double w1 = (float)Math.Tanh(y1 / v);

                double y2 = yb1 + v * g * (w1 - wb1);
                double w2 = (float)Math.Tanh(y2 / v);


                double y3 = yc1 + v * g * (w2 - wc1);
                double w3 = (float)Math.Tanh(y3 / v);

                double y4 = yd1 + v * g * (w3 - Math.Tanh(yd1 / v));
                float imprime = (float)y4;

                // Update state 
                ya1 = y1; wa1 = w1; yb1 = y2; wb1 = w2; yc1 = y3; wc1 = w3; yd1 = y4;

                float finalOutput = imprime - lowPassX1 + 0.9995f * lowPassY1;
                lowPassY1 = finalOutput;
                buffer[nSample] = finalOutput;
                lowPassX1 = imprime;


            }


        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="cutOffFreq"></param>
        /// <param name="res"></param>
        /// <param name="channel"></param>
        public void Process(float[] buffer, float[] cutOffFreq, float[] res, int a2kRate, int channel)
        {
            // buffer is interleaved with channel samples per frame. length counts whole frames, so
            // a trailing partial frame is left untouched.
            int length = buffer.Length / channel;
            // Compute cut off coefficient
            for (int i = 0; i < length; ++i)
            {
                // The control index follows the frame number, not the sample position.
                int control = i / a2kRate;
                this.m_res = res[control];
                m_freq = cutOffFreq[control];
                // Only the first channel of each frame is read.
                int nSample = i * channel;
                double inputSample = buffer[nSample];// Get next input sample

                double g = 1f - Math.Exp(-2 * Math.PI * m_freq);

                // Run state equations
                double y1 = ya1 + (+v * g * Math.Tanh((inputSample - 4 * m_res * yd1) / v - wa1));
                double w1 = (float)Math.Tanh(y1 / v);

                double y2 = yb1 + v * g * (w1 - wb1);
                double w2 = (float)Math.Tanh(y2 / v);


                double y3 = yc1 + v * g * (w2 - wc1);
                double w3 = (float)Math.Tanh(y3 / v);

                double y4 = yd1 + v * g * (w3 - Math.Tanh(yd1 / v));
                float imprime = (float)y4;

                // Update state 
                ya1 = y1; wa1 = w1; yb1 = y2; wb1 = w2; yc1 = y3; wc1 = w3; yd1 = y4;


                float finalOutput = imprime - lowPassX1 + 0.9995f * lowPassY1;
                lowPassY1 = finalOutput;

                lowPassX1 = imprime;

                // The mono result overwrites every channel of the frame.
                for (int c = 0; c < channel; c++)
                {
                    buffer[nSample + c] = finalOutput;
                }
            }


        }
    }
}
