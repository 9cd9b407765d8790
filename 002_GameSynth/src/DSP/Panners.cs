/*
 * Panners split one input sample into two channel values: Tick computes them from Position and
 * stores them in a two-slot buffer, and the indexer reads them back, so Tick must run before each
 * read. StereoConstantPowerPanner maps Position 0..1 to 0..90 degrees through rational sine and
 * cosine approximations. StereoCompromisedPanner takes the square root of a linear ramp times a
 * sine. MidSide pans with constant power, then rebuilds left and right from the input as mid and
 * an all-pass-filtered channel difference as side.
 */
namespace GameSynth.DSP
{
    internal abstract class Panner
    {
        #region constructors

        protected Panner() { }

        #endregion

        #region public methods

        /// <summary>
        /// call tick to update the new buffer
        /// </summary>
        public abstract float this[int channel]
        {
            get;
        }

        /// <summary>
        /// calculate new sample
        /// </summary>
        /// <param name="input"></param>
        public abstract void Tick(float input);

        public float Position
        {
            get;
            set;
        }

        #endregion
    }


    internal class StereoPanner : Panner
    {
        #region fields
        protected float[] m_buffer;

        #endregion

        #region constructors

        public StereoPanner()
        {
            m_buffer = new float[2];
        }

        #endregion

        #region public methods
        public override float this[int ch]
        {
            get
            {
                return m_buffer[ch];
            }
        }

        /// <summary>
        /// The base Tick leaves the buffer untouched, so a plain StereoPanner always reads zeros.
        /// </summary>
        public override void Tick(float input)
        { }

        #endregion
    }

    internal class StereoConstantPowerPanner : StereoPanner
    {
        #region public methods

        /// <summary>
        /// Constant power that allows playing over 360 degree
        /// </summary>
        /// <param name="input"></param>
        public override void Tick(float input)
        {
            // Position 0..1 maps to 0..90 degrees: 0 gives left 1 and right 0, and 1 gives left 0
            // and right 1.
            float degree = Position * 90.0f;

            m_buffer[0] = input * FastCos(degree);
            m_buffer[1] = input * FastSin(degree);
        }
        #endregion

        #region private methods

        private float FastSin(float degree)
        {
            float leftover = 180.0f - degree;

            // Rational sine in degrees, exact at 0, 90 and 180: at 45 it gives 24300/34425 ≈ 0.706
            // against the true 0.707.
            return 4 * degree * leftover / (40500 - degree * leftover);
        }

        private float FastCos(float degree)
        {
            // Shifting by 90 degrees reuses the sine curve as a cosine, valid while degree stays
            // within 0..90.
            degree += 90.0f;
            float leftover = 180.0f - degree;

            return 4 * degree * leftover / (40500 - degree * leftover);
        }
        #endregion
    }

    internal class StereoCompromisedPanner : StereoPanner
    {
        #region public methods

        private const float TWO_OVER_PI = 0.63661975f;

        private const float _5PISQ = 49.348026f;

        public override void Tick(float input)
        {
            // Position 0..1 maps to 0..π/2 radians.
            float radian = Position * MathUtils.HALF_PI;

            m_buffer[0] = input * LeftChannel(radian);
            m_buffer[1] = input * RightChannel(radian);
        }

        #endregion

        #region private methods

        private float LeftChannel(float radian)
        {
            float val;

            // Left gain is √(((π/2 − r)·2/π)·cos r); at Position 0 that is √(1·1) = 1.
            val = MathUtils.HALF_PI - radian;

            val *= TWO_OVER_PI;

            val *= FastSin(radian + MathUtils.HALF_PI);

            val = Sqrt(val);

            return val;
        }

        private float RightChannel(float radian)
        {
            float val;

            val = radian;

            // Right gain is √((r·2/π)·sin r); at Position 0.5 it is √(0.5·0.707) ≈ 0.595, a little
            // below the 0.707 of constant power.
            val *= TWO_OVER_PI;

            val *= FastSin(radian);

            val = Sqrt(val);

            return val;
        }

        private float Sqrt(float val)
        {
            if (val > 0)
            {
                return (float)System.Math.Sqrt(val);
            }

            // Products below zero, from positions outside 0..1, yield silence instead of NaN.
            return 0;
        }

        private float FastSin(float radian)
        {
            float leftOver;

            leftOver = (float)System.Math.PI - radian;

            // Rational sine in radians, 16x(π − x)/(5π² − 4x(π − x)); at π/2 this is 4π²/4π² = 1.
            return 16 * radian * leftOver / (_5PISQ - radian * 4.0f * leftOver);
        }
        #endregion
    }

    internal class MidSide : StereoConstantPowerPanner
    {

        private const float rad45deg = MathUtils.HALF_PI / 2f;

        private static float SIN45 = (float)System.Math.Sin(rad45deg);
        private static float COS45 = (float)System.Math.Cos(rad45deg);
        private OnePoleAllpass m_allPass;

        public MidSide()
        {
            m_allPass = new OnePoleAllpass();
            m_allPass.Coeff = 0.49998f;
        }

        public override void Tick(float input)
        {
            // Runs the constant-power pan first; only the difference between its two outputs is
            // used afterwards.
            base.Tick(input);

            //mid
            float mid = input;
            // The input is taken as mid and the all-pass-filtered channel difference as side, then
            // both are rotated 45 degrees back into left and right.
            float side = m_allPass.Tick(m_buffer[1] - m_buffer[0]);

            m_buffer[0] = mid * SIN45 - side * COS45;
            m_buffer[1] = mid * SIN45 + side * COS45;
        }
    }

}
