/*
 * Models a resonant body as three pairs of delay lines (width, height, length) meeting at one
 * scattering junction. Each Tick reads the oldest sample of every line and writes the input minus
 * the forward return into the backward lines. It writes the junction value minus each backward
 * return, passed through an allpass and a lowpass and scaled by the feedback gain, into the
 * forward lines. The returned sample blends the dry input with the width line's output by the
 * wet/dry amount. GetHailResonator builds preset instances, and the Set methods retune a live one.
 */
using System;

namespace GameSynth.DSP
{
    internal class MaterialResonator
    {
        /// <summary>
        /// Listed in the same order as the Material members, so (int)material indexes the matching
        /// name.
        /// </summary>
        public static readonly string[] MaterialsNames = new string[]
            {
                "Concrete",
                "Glass",
                "Grass",
                "Lake", 
                "Metal",
                "Plastic",
                "Umbrella",
                "Wood",
            };

        public enum Material
        {
            Concrete,
            Glass,
            Grass,
            Lake,
            Metal,
            Plastic,
            Umbrella,
            Wood,
        }

        /// <summary>
        /// Each index walks its own buffer and wraps at that buffer's length. Because each backward
        /// buffer is one sample longer than its forward buffer, every loop's total delay is forward
        /// plus backward length.
        /// </summary>
        private int m_widthForwardIdx;
        private int m_widthBackwardIdx;
        private int m_heightForwardIdx;
        private int m_heightBackwardIdx;
        private int m_lengthForwardIdx;
        private int m_lengthBackwardIdx;
        private float[] m_widthForwardBuffer;
        private float[] m_widthBackwardBuffer;
        private float[] m_heightForwardBuffer;
        private float[] m_heightBackwardBuffer;
        private float[] m_lengthForwardBuffer;
        private float[] m_lengthBackwardBuffer;
        private float m_amp;
        private float m_feedback;
        private Biquad m_widthLowpass;
        private Biquad m_heightLowpass;
        private Biquad m_lengthLowpass;
        private float m_wetDry;
        private float m_fs;
        private const float SPEED_SOUND_CM_PER_SECOND = 34029.0f;

        /// <summary>
        /// Only Glass, Metal, Plastic and Wood get an instance, while Concrete, Grass, Lake and
        /// Umbrella return null, so callers must check before ticking. The four presets share
        /// dimensions and dispersion and differ in damping, lowpass cutoff and wet/dry.
        /// </summary>
        public static MaterialResonator GetHailResonator(Material material, float sampleRate)
        {
            MaterialResonator resonator = null;
            switch (material)
            {
                case MaterialResonator.Material.Concrete:
                    return null;
                case MaterialResonator.Material.Glass:
                    resonator = new MaterialResonator(77.7f, 44.2f, 17.40f, 0.37f, 0.30f, 2943.83f, sampleRate, 1.0f, 0.56f);
                    break;
                case MaterialResonator.Material.Grass:
                    return null;
                case MaterialResonator.Material.Lake:
                    return null;
                case MaterialResonator.Material.Metal:
                    resonator = new MaterialResonator(77.7f, 44.2f, 17.40f, 0.37f, 0.10f, 3943.83f, sampleRate, 1.0f, 0.72f);
                    break;
                case MaterialResonator.Material.Plastic:
                    resonator = new MaterialResonator(77.7f, 44.2f, 17.40f, 0.37f, 0.290f, 2143.83f, sampleRate, 1.0f, 0.52f);
                    break;
                case MaterialResonator.Material.Umbrella:
                    return null;
                case MaterialResonator.Material.Wood:
                    resonator = new MaterialResonator(77.7f, 44.2f, 17.40f, 0.37f, 0.10f, 1243.83f, sampleRate, 1.0f, 0.52f);
                    break;
            }
            return resonator;
        }

        public void SetLowpass(float Hz)
        {
            float norm = Hz / m_fs;
            m_widthLowpass.Fc = norm;
            m_heightLowpass.Fc = norm;
            m_lengthLowpass.Fc = norm;
        }

        /// <summary>
        /// Stores its argument directly as the feedback gain, whereas the constructor stores 1 -
        /// damping, so a constructor damping of 0.30 matches SetDamping(0.70).
        /// </summary>
        public void SetDamping(float damping)
        {
            m_feedback = damping;
        }

        /// <summary>
        /// Maps 0..1 to an allpass coefficient of -1..1, so the presets' 0.37 gives -0.26.
        /// </summary>
        public void SetDispersion(float dispersion)
        {
            float val = (dispersion) * 2.0f - 1.0f;
            m_widthAllpass.Coeff = val;
            m_heightAllpass.Coeff = val;
            m_lengthAllpass.Coeff = val;
        }

        private OnePoleAllpass m_widthAllpass = new OnePoleAllpass();
        private OnePoleAllpass m_heightAllpass = new OnePoleAllpass();
        private OnePoleAllpass m_lengthAllpass = new OnePoleAllpass();

        /// <summary>
        /// Delay lengths come from the dimensions in cm: at 44100 Hz, height 77.7 gives 101
        /// samples, width 44.2 gives 57 and length 17.4 gives 23 for the forward buffers. Each
        /// backward buffer is one sample longer.
        /// </summary>
        public MaterialResonator(float height, float width, float length, float dispersion, float damping, float lp, float sampleRate, float amplitude, float wetDry)
        {
            m_fs = sampleRate;

            m_feedback = 1.0f - damping;
            m_amp = amplitude;
            m_wetDry = wetDry;

            int temp = CMToSamples(width, sampleRate);
            m_widthForwardBuffer = new float[temp];
            m_widthBackwardBuffer = new float[temp + 1];

            temp = CMToSamples(height, sampleRate);
            m_heightForwardBuffer = new float[temp];
            m_heightBackwardBuffer = new float[temp + 1];

            temp = CMToSamples(length, sampleRate);
            m_lengthForwardBuffer = new float[temp];
            m_lengthBackwardBuffer = new float[temp + 1];

            m_widthAllpass.Reset();
            m_heightAllpass.Reset();
            m_lengthAllpass.Reset();
            SetDispersion(dispersion);
            m_widthLowpass = new Biquad(Biquad.Type.Lowpass, lp / sampleRate, 0.707f, 0.0);
            m_heightLowpass = new Biquad(Biquad.Type.Lowpass, lp / sampleRate, 0.707f, 0.0);
            m_lengthLowpass = new Biquad(Biquad.Type.Lowpass, lp / sampleRate, 0.707f, 0.0);

            m_widthForwardIdx = 0;
            m_widthBackwardIdx = 0;
            m_heightForwardIdx = 0;
            m_heightBackwardIdx = 0;
            m_lengthForwardIdx = 0;
            m_lengthBackwardIdx = 0;
        }

        /// <summary>
        /// Clears the stored signal and filter states and rewinds the indices, without changing
        /// buffer sizes or parameters.
        /// </summary>
        public void Reset()
        {
            MathUtils.FillArray(m_widthForwardBuffer, 0.0f);
            MathUtils.FillArray(m_widthBackwardBuffer, 0.0f);
            MathUtils.FillArray(m_heightBackwardBuffer, 0.0f);
            MathUtils.FillArray(m_heightForwardBuffer, 0.0f);
            MathUtils.FillArray(m_lengthBackwardBuffer, 0.0f);
            MathUtils.FillArray(m_lengthForwardBuffer, 0.0f);

            m_widthLowpass.Reset();
            m_heightLowpass.Reset();
            m_lengthLowpass.Reset();
            m_widthAllpass.Reset();
            m_heightAllpass.Reset();
            m_lengthAllpass.Reset();

            m_widthForwardIdx = 0;
            m_widthBackwardIdx = 0;
            m_heightForwardIdx = 0;
            m_heightBackwardIdx = 0;
            m_lengthForwardIdx = 0;
            m_lengthBackwardIdx = 0;
        }

        /// <summary>
        /// Variant with separate excitations: top feeds the height line, side the width line and
        /// front the length line, and side is the dry part of the returned blend.
        /// </summary>
        public float Tick(float top, float side, float front)
        {
            // The value read here was written one full buffer length earlier, so it must be read
            // before the slot is overwritten below.
            float width = m_widthForwardBuffer[m_widthForwardIdx];
            float wd = m_widthBackwardBuffer[m_widthBackwardIdx];
            m_widthBackwardBuffer[m_widthBackwardIdx] = side - width;
            float height = m_heightForwardBuffer[m_heightForwardIdx];
            float hd = m_heightBackwardBuffer[m_heightBackwardIdx];
            m_heightBackwardBuffer[m_heightBackwardIdx] = top - height;
            float length = m_lengthForwardBuffer[m_lengthForwardIdx];
            float ld = m_lengthBackwardBuffer[m_lengthBackwardIdx];
            m_lengthBackwardBuffer[m_lengthBackwardIdx] = front - length;
            // Dividing the sum of the three backward returns by 1.5 gives two thirds of it, the
            // junction value for three equal branches. Each forward line then carries that value
            // minus its own incoming wave.
            float avX = (wd + ld + hd) / 1.5f;
            // Feedback below 1 makes each loop decay: glass damping 0.30 leaves a gain of 0.70 per
            // pass, in addition to the lowpass loss.
            m_widthForwardBuffer[m_widthForwardIdx] = m_widthLowpass.Process(m_widthAllpass.Tick(avX - wd)) * m_feedback;
            m_heightForwardBuffer[m_heightForwardIdx] = m_heightLowpass.Process(m_heightAllpass.Tick(avX - hd)) * m_feedback;
            m_lengthForwardBuffer[m_lengthForwardIdx] = m_lengthLowpass.Process(m_lengthAllpass.Tick(avX - ld)) * m_feedback;
            ++m_widthForwardIdx;
            ++m_widthBackwardIdx;
            ++m_heightForwardIdx;
            ++m_heightBackwardIdx;
            ++m_lengthForwardIdx;
            ++m_lengthBackwardIdx;
            if (m_widthForwardIdx == m_widthForwardBuffer.Length)
                m_widthForwardIdx = 0;
            if (m_widthBackwardIdx == m_widthBackwardBuffer.Length)
                m_widthBackwardIdx = 0;
            if (m_heightForwardIdx == m_heightForwardBuffer.Length)
                m_heightForwardIdx = 0;
            if (m_heightBackwardIdx == m_heightBackwardBuffer.Length)
                m_heightBackwardIdx = 0;
            if (m_lengthForwardIdx == m_lengthForwardBuffer.Length)
                m_lengthForwardIdx = 0;
            if (m_lengthBackwardIdx == m_lengthBackwardBuffer.Length)
                m_lengthBackwardIdx = 0;

            // Only the width line's output is heard, and height and length affect it solely
            // through the shared junction.
            return Interpolation.Linear(side, width * m_amp, m_wetDry);
        }

        /// <summary>
        /// Single-input form: the same x excites all three lines and is the dry part of the
        /// returned blend.
        /// </summary>
        public float Tick(float x)
        {
            float width = m_widthForwardBuffer[m_widthForwardIdx];
            float wd = m_widthBackwardBuffer[m_widthBackwardIdx];
            m_widthBackwardBuffer[m_widthBackwardIdx] = x - width;
            float height = m_heightForwardBuffer[m_heightForwardIdx];
            float hd = m_heightBackwardBuffer[m_heightBackwardIdx];
            m_heightBackwardBuffer[m_heightBackwardIdx] = x - height;
            float length = m_lengthForwardBuffer[m_lengthForwardIdx];
            float ld = m_lengthBackwardBuffer[m_lengthBackwardIdx];
            m_lengthBackwardBuffer[m_lengthBackwardIdx] = x - length;
            float avX = (wd + ld + hd) / 1.5f;
            m_widthForwardBuffer[m_widthForwardIdx] = m_widthLowpass.Process(m_widthAllpass.Tick(avX - wd)) * m_feedback;
            m_heightForwardBuffer[m_heightForwardIdx] = m_heightLowpass.Process(m_heightAllpass.Tick(avX - hd)) * m_feedback;
            m_lengthForwardBuffer[m_lengthForwardIdx] = m_lengthLowpass.Process(m_lengthAllpass.Tick(avX - ld)) * m_feedback;
            ++m_widthForwardIdx;
            ++m_widthBackwardIdx;
            ++m_heightForwardIdx;
            ++m_heightBackwardIdx;
            ++m_lengthForwardIdx;
            ++m_lengthBackwardIdx;
            if (m_widthForwardIdx == m_widthForwardBuffer.Length)
                m_widthForwardIdx = 0;
            if (m_widthBackwardIdx == m_widthBackwardBuffer.Length)
                m_widthBackwardIdx = 0;
            if (m_heightForwardIdx == m_heightForwardBuffer.Length)
                m_heightForwardIdx = 0;
            if (m_heightBackwardIdx == m_heightBackwardBuffer.Length)
                m_heightBackwardIdx = 0;
            if (m_lengthForwardIdx == m_lengthForwardBuffer.Length)
                m_lengthForwardIdx = 0;
            if (m_lengthBackwardIdx == m_lengthBackwardBuffer.Length)
                m_lengthBackwardIdx = 0;

            return Interpolation.Linear(x, width * m_amp, m_wetDry);
        }

        private int CMToSamples(float cm, float fs)
        {
            // Rounds to the nearest sample: 44.2 cm at 44100 Hz is 57.28 samples, giving 57.
            return (int)(cm / SPEED_SOUND_CM_PER_SECOND * fs + 0.5f);
        }
    }
}
