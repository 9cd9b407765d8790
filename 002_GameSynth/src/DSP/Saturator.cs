/*
 * Shapes audio samples through one of seven waveshaping curves chosen by Type. A drive amount in
 * SaturationFactor becomes either an input gain or a curve parameter, depending on the curve. Init
 * stores the type and drive; Tick then handles one sample and Process rewrites a whole buffer,
 * both clamping results to -1..1. ProcessFirstChannel instead reads a drive per block of a2kRate
 * frames from a separate array, shapes the first channel of each interleaved frame and copies the
 * result to all its channels. It leaves m_saturationFactor at the last block's value.
 */
using GameSynth.DSP;
using System;

namespace GameSynth.DSP
{
    public class Saturator
    {
        /// <summary>
        /// Pow is the first member, so it is also the type of a Saturator whose Init has not run.
        /// </summary>
        public enum Type
        {
            Pow,
            Pow2,
            TanH,
            Cubic,
            Cos,
            ATan,
            PreAmp
        }

        private float m_saturationFactor;
        /// <summary>
        /// This property is write-only. The Pow mapping depends on m_type at the moment of
        /// assignment, so the type should be set through Init first. For Pow, drive 0 gives
        /// exponent 1 (no change) and drive 1 gives 1/11.
        /// </summary>
        public float SaturationFactor
        {
            set
            {
                // convert the increase of the saturation amount to increase linearly for user friendliness.
                if (m_type == Type.Pow)
                    m_saturationFactor = 1f / (1.0f + ((float)10.0 * value));
                else
                    m_saturationFactor = value;
            }
        }

        private Type m_type;

        /// <summary>
        /// Initialize the saturator, prepare signal processing
        /// </summary>
        public void Init(Type type, float saturation)
        {
            // Stores the new type before mapping the drive, so changing the type through Init
            // always recomputes the factor for that type.
            m_type = type;
            if (m_type == Type.Pow)
                m_saturationFactor = 1f / (1.0f + ((float)10.0 * saturation));
            else
                m_saturationFactor = saturation;
        }

        /// <summary>
        /// Calculate one sample
        /// </summary>
        public float Tick(float input)
        {
            float output = 0;
            if (m_type == Type.Pow)
            {
                // Raises the magnitude to the exponent and restores the sign, so the curve is
                // odd-symmetric. An exponent below 1 lifts small values; for example, 0.25 with
                // exponent 0.5 becomes 0.5.
                if (input > 0)
                    output = (float)Math.Pow(input, m_saturationFactor);
                else
                    output = -(float)Math.Pow(-input, m_saturationFactor);
            }
            else if (m_type == Type.Pow2)
            {
                // Pow2 treats drive as a knee. Magnitudes below it pass unchanged, and those above
                // are bent by a rational curve that reaches (drive + 1) / 2 at magnitude 1;
                // anything above 1 is held there. gainFactor scales that ceiling back to 1: drive
                // 0.5 maps 1 to 0.75, times 1/0.75, giving 1.
                float drive = m_saturationFactor;
                float abs = Math.Abs(input);
                if (abs < drive)
                    output = abs;
                if (abs > drive)
                    output = drive + (abs - drive) / (1f + (float)Math.Pow((abs - drive) / (1 - drive), 2));
                if (abs > 1f)
                    output = (drive + 1f) / 2f;
                float gainFactor = 1 / ((drive + 1) / 2f);
                output *= Math.Sign(input) * gainFactor;
            }
            else if (m_type == Type.TanH)
                output = (float)Math.Tanh(input * (1.0f + (m_saturationFactor * 10f)));
            else if (m_type == Type.ATan)
            {
                #region https://en.wikipedia.org/wiki/Arctangent_function
                MathUtils.KahanSum sum = new MathUtils.KahanSum();
                // Scales the input by 0.5 to 1.55 as drive goes from 0 to 1. It then sums x +
                // m_atan[0]x^3 + m_atan[1]x^5 + m_atan[2]x^7 with Kahan summation, multiplying the
                // running power by x squared on each pass.
                float inp = input * (0.5f + (m_saturationFactor * 1.05f));
                float pow2 = inp * inp;
                sum.Sum = inp;
                inp *= pow2;
                for (int i = 0; i < m_atan.Length; i++)
                {
                    sum.Add(inp * m_atan[i]);
                    inp *= pow2;
                }
                output = sum.Sum;
                #endregion
            }
            else if (m_type == Type.Cos)
                output = SineOsc.FastSin(input * ((m_saturationFactor * 10f) + 1f) * HALF_PI);
            else if (m_type == Type.Cubic)
            {
                // The gain runs from 1 to 10 with drive. Inside -1..1 the curve is x - x^3/3,
                // which reaches ±2/3 at the edges, so the constants outside continue the curve
                // without a jump. For example, x 0.5 gives 0.4583.
                float inp = input * (1f + (9f * m_saturationFactor));
                if (inp < -1f)
                    output = -.666666666f;
                else if (inp > 1)
                    output = 0.666666666f;
                else
                {
                    float cube = inp * inp * inp;
                    output = inp - (cube / 3f);
                }
            }
            else if (m_type == Type.PreAmp)
            {
                #region Preamp polynomial
                MathUtils.KahanSum sum = new MathUtils.KahanSum();
                // Adds a random offset in -0.0005..0.0005 before the gain of 1 to 10, so the same
                // input does not give exactly the same output twice.
                float dc = ((float)Globals.Random.NextDouble() * 0.001f) - 0.0005f;
                // input gain steps
                float inp = (input + dc) * (1f + (m_saturationFactor * 9f));
                // Evaluates m_preAmp[0] + m_preAmp[1]x + m_preAmp[2]x^2 + m_preAmp[3]x^3, so a
                // silent input still yields roughly the constant term.
                float pow = inp;
                // begin kahan sum calculation
                sum.Sum = m_preAmp[0];
                for (int i = 1; i < m_preAmp.Length; i++)
                {
                    sum.Add(pow * m_preAmp[i]);
                    pow *= inp;
                }
                output = sum.Sum;
                #endregion
            }

            // clamp the sample
            output = MathUtils.Clamp(output, -1f, 1f);
            return output;
        }

        /// <summary>
        /// Overall realtime processing
        /// </summary>
        public void Process(float[] buffer)
        {
            // Applies the same curves as Tick in place. Here the sign of a zero sample is taken as
            // -1, which has no effect because its magnitude is 0.
            if (m_type == Type.Pow)
            {
                for (int i = 0; i < buffer.Length; ++i)
                {
                    float sample = buffer[i];
                    // get sample sign
                    float signOfSample = sample > 0 ? 1 : -1;
                    // multiple by sign, raise to exponent, multiply by sign back
                    buffer[i] = signOfSample * (float)Math.Pow(sample * signOfSample, m_saturationFactor);
                }
            }
            else if (m_type == Type.Pow2)
            {
                for (int i = 0; i < buffer.Length; ++i)
                {
                    float drive = m_saturationFactor;
                    float input = buffer[i];
                    float inputSign = input > 0 ? 1 : -1;
                    float output = 0f;
                    float abs = input * inputSign;
                    if (abs < drive)
                        output = abs;
                    if (abs > drive)
                        output = drive + (abs - drive) / (1f + (float)Math.Pow((abs - drive) / (1 - drive), 2));
                    if (abs > 1f)
                        output = (drive + 1f) / 2f;
                    float gainFactor = 1 / ((drive + 1) / 2f);
                    buffer[i] = output * inputSign * gainFactor;
                }
            }
            else if (m_type == Type.TanH)
            {
                for (int i = 0; i < buffer.Length; ++i)
                    buffer[i] = (float)Math.Tanh(buffer[i] * (1.0f + (m_saturationFactor * 10f)));
            }
            else if (m_type == Type.ATan)
            {
                #region https://en.wikipedia.org/wiki/Arctangent_function
                // One accumulator serves the whole buffer, so Reset must run before each sample or
                // the previous sample's sum would carry into the next.
                MathUtils.KahanSum sum = new MathUtils.KahanSum();
                for (int i = 0; i < buffer.Length; ++i)
                {
                    sum.Reset();
                    float inp = buffer[i] * (0.5f + (m_saturationFactor * 1.05f));
                    float pow2 = inp * inp;
                    sum.Sum = inp;
                    inp *= pow2;
                    for (int j = 0; j < m_atan.Length; j++)
                    {
                        sum.Add(inp * m_atan[j]);
                        inp *= pow2;
                    }
                    buffer[i] = sum.Sum;
                }
                #endregion
            }
            else if (m_type == Type.Cos)
            {
                // Drive from 0 to 1 raises the pre-gain from 1 to 11 before the π/2 scaling.
                for (int i = 0; i < buffer.Length; ++i)
                    buffer[i] = SineOsc.FastSin(buffer[i] * ((m_saturationFactor * 10f) + 1f) * HALF_PI);
            }
            else if (m_type == Type.Cubic)
            {
                for (int i = 0; i < buffer.Length; ++i)
                {
                    float inp = buffer[i] * (1f + (9f * m_saturationFactor));
                    if (inp < -1f)
                        buffer[i] = -.666666666f;
                    else if (inp > 1)
                        buffer[i] = +.666666666f;
                    else
                    {
                        float cube = (inp * inp * inp);
                        buffer[i] = inp - (cube / 3f);
                    }
                }
            }
            else if (m_type == Type.PreAmp)
            {
                #region Preamp polynomial
                MathUtils.KahanSum sum = new MathUtils.KahanSum();
                for (int i = 0; i < buffer.Length; ++i)
                {
                    sum.Reset();
                    // A new random offset is drawn for every sample, as in Tick.
                    float dc = ((float)Globals.Random.NextDouble() * 0.001f) - 0.0005f;
                    // input gain steps
                    float inp = (buffer[i] + dc) * (1f + (m_saturationFactor * 9f));
                    float pow = inp;
                    // begin kahan sum calculation
                    sum.Sum = m_preAmp[0];
                    for (int j = 1; j < m_preAmp.Length; j++)
                    {
                        sum.Add(pow * m_preAmp[j]);
                        pow *= inp;
                    }
                    buffer[i] = sum.Sum;
                }
                #endregion
            }

            // clamp the samples
            for (int i = 0; i < buffer.Length; ++i)
                buffer[i] = Math.Max(-1f, Math.Min(buffer[i], 1f));
        }
        /// <summary>
        /// buffer holds interleaved frames of channel samples. Frame i / channel uses
        /// saturation[frame / a2kRate]; with channel 2 and a2kRate 64, index 300 (frame 150) uses
        /// saturation[2]. saturation therefore needs one entry per started block, and channel and
        /// a2kRate must be positive. inputLength should be a whole number of frames.
        /// </summary>
        public void ProcessFirstChannel(float[] buffer, int inputLength, int channel, float[] saturation, int a2kRate)
        {
            if (m_type == Type.Pow)
            {
                for (int i = 0; i < inputLength; i += channel)
                {
                    int curSample = i / channel;
                    int curA2K = curSample / a2kRate;
                    // Only the Pow branch turns the per-block value into an exponent. The other
                    // branches store it raw, matching what the SaturationFactor setter does for
                    // each type.
                    m_saturationFactor = 1f / (1.0f + ((float)10.0 * saturation[curA2K]));
                    float sample = buffer[i];
                    // get sample sign
                    float signOfSample = sample > 0 ? 1 : -1;
                    // multiple by sign, raise to exponent, multiply by sign back
                    sample = signOfSample * (float)Math.Pow(sample * signOfSample, m_saturationFactor);
                    sample = Limiter(sample);
                    
                    // Writes the shaped first-channel value over every channel of the frame, so
                    // the other channels' input is discarded.
                    for (int c = 0; c < channel; c++)
                        buffer[i+c] = sample;
                }
                // Each branch returns after its loop, so at most one curve runs per call.
                return;
            }
            if (m_type == Type.Pow2)
            {
                for (int i = 0; i < inputLength; i += channel)
                {
                    int curSample = i / channel;
                    int curA2K = curSample / a2kRate;
                    m_saturationFactor = saturation[curA2K];
                    float drive = m_saturationFactor;
                    float input = buffer[i];
                    float inputSign = input > 0 ? 1 : -1;
                    float output = 0f;
                    float abs = input * inputSign;
                    if (abs < drive)
                        output = abs;
                    if (abs > drive)
                        output = drive + (abs - drive) / (1f + (float)Math.Pow((abs - drive) / (1 - drive), 2));
                    if (abs > 1f)
                        output = (drive + 1f) / 2f;
                    float gainFactor = 1 / ((drive + 1) / 2f);
                    output = output * inputSign * gainFactor;
                    output = Limiter(output);
                    
                    for (int c = 0; c < channel; c++)
                        buffer[i + c] = output;
                }
                return;
            }
            if (m_type == Type.TanH)
            {
                for (int i = 0; i < inputLength; i += channel)
                {
                    int curSample = i / channel;
                    int curA2K = curSample / a2kRate;
                    m_saturationFactor = saturation[curA2K];
                    float sample = buffer[i];
                    sample = (float)Math.Tanh(sample * (1.0f + (m_saturationFactor * 10f)));
                    sample = Limiter(sample);
                    
                    for (int c = 0; c < channel; c++)
                        buffer[i+c] = sample;
                }
                return;
            }
            if (m_type == Type.ATan)
            {
                #region https://en.wikipedia.org/wiki/Arctangent_function
                for (int i = 0; i < inputLength; i += channel)
                {
                    int curSample = i / channel;
                    int curA2K = curSample / a2kRate;
                    m_saturationFactor = saturation[curA2K];
                    float sample = 0.0f;
                    float inp = buffer[i] * (0.5f + (m_saturationFactor * 1.05f));
                    float pow2 = inp * inp;
                    sample = inp;
                    inp *= pow2;
                    // Unlike Tick and Process, the ATan and PreAmp branches here add terms with
                    // plain float addition instead of Kahan summation.
                    for (int j = 0; j < m_atan.Length; j++)
                    {
                        sample = sample + (inp * m_atan[j]);
                        inp *= pow2;
                    }
                    inp = Limiter(sample);
                    
                    for (int c = 0; c < channel; c++)
                        buffer[i + c] = inp;
                }
                return;
                #endregion
            }
            if (m_type == Type.Cos)
            {
                for (int i = 0; i < inputLength; i += channel)
                {
                    int curSample = i / channel;
                    int curA2K = curSample / a2kRate;
                    m_saturationFactor = saturation[curA2K];

                    float sample = SineOsc.FastSin(buffer[i] * ((m_saturationFactor * 10f) + 1f) * HALF_PI);
                    sample = Limiter(sample);
                    
                    for (int c = 0; c < channel; c++)
                        buffer[i + c] = sample;
                }
                return;
            }
            if (m_type == Type.Cubic)
            {
                #region Cubic soft clipping
                for (int i = 0; i < inputLength; i += channel)
                {
                    int curSample = i / channel;
                    int curA2K = curSample / a2kRate;
                    m_saturationFactor = saturation[curA2K];
                    float inp = buffer[i] * (1f + (9f * m_saturationFactor));
                    float output = 0f;
                    if (inp < -1f)
                        output = -.666666666f;
                    else if (inp > 1)
                        output = +.666666666f;
                    else
                    {
                        float cube = (inp * inp * inp);
                        output = inp - (cube / 3f);
                    }
                    output = Limiter(output);
                    for (int c = 0; c < channel; c++)
                        buffer[i + c] = output;
                }
                #endregion
                return;
            }
            if (m_type == Type.PreAmp)
            {
                #region Preamp polynomial
                for (int i = 0; i < inputLength; i += channel)
                {
                    int curSample = i / channel;
                    int curA2K = curSample / a2kRate;
                    m_saturationFactor = saturation[curA2K];
                    float sample = 0f;
                    // Draws a fresh offset for each frame, so repeated calls on identical input do
                    // not give identical output.
                    float dc = ((float)Globals.Random.NextDouble() * 0.001f) - 0.0005f;
                    // input gain steps
                    float inp = (buffer[i] + dc) * (1f + (m_saturationFactor * 9f));
                    float pow = inp;
                    sample = m_preAmp[0];
                    for (int j = 1; j < m_preAmp.Length; j++)
                    {
                        sample += pow * m_preAmp[j];
                        pow *= inp;
                    }
                    inp = Limiter(sample);

                    for (int c = 0; c < channel; c++)
                        buffer[i + c] = inp;
                }
                return;
                #endregion
            }
        }

        /// <summary>
        /// Clamps to -1..1 for ProcessFirstChannel; Tick uses MathUtils.Clamp and Process clamps
        /// inline.
        /// </summary>
        private float Limiter(float input)
        {
            return Math.Max(Math.Min(input, 1f), -1f);
        }

        /// <summary>
        /// Coefficients for powers 0 through 3 of the driven input in the PreAmp curve.
        /// </summary>
        static readonly float[] m_preAmp = { 0.034828067f, 0.28505063f, -0.046517856f, 0.72663915f };
        /// <summary>
        /// Coefficients for the x^3, x^5 and x^7 terms of the ATan series.
        /// </summary>
        static readonly float[] m_atan = { -0.33333334f, 0.2f, -0.14285715f };
        /// <summary>
        /// Scales the Cos input so that, at drive 0, ±1 becomes ±π/2.
        /// </summary>
        private static readonly float HALF_PI = (float)(Math.PI / 2f);
    }
}
