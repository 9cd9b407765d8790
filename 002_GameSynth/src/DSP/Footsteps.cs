/*
 * Turns footstep settings into a voice that is ready to play. The caller first sets FootSize and
 * PitchInCents, which store derived values in private fields, and fills the public fields. Build
 * then works out a heel-to-toe delay in samples and a speed scale. It packs these with the other
 * settings into a FootstepsBuilderData, creates the FootstepsVoice subclass for the chosen
 * surface, and calls its Init with that data and the shared Random.
 */
using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// Parameter structure for footsteps builder.
    /// </summary>
    public class FootstepsBuilderData
    {
        /// <summary>
        /// Movement starts as Downstairs. Every other field keeps its type's default until Build
        /// fills it.
        /// </summary>
        public FootstepsVoice.Movement Movement = FootstepsVoice.Movement.Downstairs;
        public float SampleRate;
        public int ToeDelaySample;
        public float SpeedScale;
        public float Pitch;
        public float Scuff;
        public float Mass;
        public FootstepsVoice.Shoes Shoes;
        public FootstepsVoice.ProcessingMode ProcessingMode;
    }

    /// <summary>
    /// Builder class for footsteps sound.
    /// </summary>
    internal class FootstepsBuilder
    {
        private const float FOOTSIZE_COEFF = (float)(Math.PI / 6);
        private float m_toeToGroundDiameter;
        private float m_internalDetune;
        public float Speed;
        public float Scuff;
        public FootstepsVoice.Movement Movement;
        public FootstepsVoice.Surfaces Surfaces;
        public FootstepsVoice.Shoes Shoes;
        public FootstepsVoice.ProcessingMode ProcessingMode;
        public float Mass;
        public Random Random;
        public float SampleRate;

        /// <summary>
        /// Calculate the internal detune.
        /// </summary>
        /// <param name="value">value in cent to set.</param>
        /// <returns>the pitch correction</returns>
        public float PitchInCents
        {
            // Stores 2^(value/2400): 0 gives 1, 1200 gives about 1.414, and -2400 gives 0.5. Build
            // copies this into FootstepsBuilderData.Pitch, so set it before Build or Pitch stays
            // 0.
            set { m_internalDetune = (float)Math.Pow(2, value / 2400.0f); }
        }

        /// <summary>
        /// Calculate the area of the foot.
        /// </summary>
        /// <param name="value">the radius of the foot,</param>
        /// <returns>in diameter = (PI / 6) * surface</returns>
        public float FootSize
        {
            // Stores value times PI/6 (about 0.5236), so 30 gives about 15.708.
            // GetHeelToToeInterval reads the result, so set it before Build.
            set { m_toeToGroundDiameter = value * FOOTSIZE_COEFF; }
        }

        #region Methods

        /// <summary>
        /// Build a footstep sequence.
        /// </summary>
        /// <returns>new footstep instance</returns>
        public FootstepsVoice Build()
        {
            // The force rises with Speed but levels off toward 150: Speed 1 gives 15 and Speed 9
            // gives 75.
            var porcelainCoef = Speed / (Speed + 9) * 150;
            // Worked case: diameter 15.708, force 15 and Mass 70 give sqrt(31.416/1050), about
            // 0.173 s, which at 44100 Hz rounds to 7628 samples. Speed and Mass must be above
            // zero, because a zero divisor gives infinity and Convert.ToInt32 then throws
            // OverflowException.
            var toeDelaySmpl = Convert.ToInt32(GetHeelToToeInterval(porcelainCoef) * SampleRate);

            // Shifts Speed by 3.5 and squashes it with s/(|s|+5), which stays inside (-1, 1).
            // After adding 1 and applying the 0.8 floor, the scale lies in [0.8, 2): Speed 1 gives
            // 0.8 and Speed 8.5 gives 1.5.
            var speed = Speed - 3.5f;
            speed /= Math.Abs(speed) + 5;
            speed = Math.Max(speed + 1, 0.8f);

            var data = new FootstepsBuilderData
                           {
                               ToeDelaySample = toeDelaySmpl, 
                               Pitch = m_internalDetune, 
                               SampleRate = SampleRate,
                               Scuff = Scuff, 
                               SpeedScale = speed, 
                               Shoes = Shoes, 
                               Mass = Mass,
                               Movement = Movement,
                               ProcessingMode = ProcessingMode
                           };

            // The voice must exist before Init is called. GetFootsteps returns null for any
            // surface other than the ten it checks.
            var fsteps = GetFootsteps(Surfaces);
            fsteps.Init(Random, data);

            return fsteps;
        }

        /// <summary>
        /// Each call allocates a new voice, so two builds never share one.
        /// </summary>
        private FootstepsVoice GetFootsteps(FootstepsVoice.Surfaces material)
        {
            if (material == FootstepsVoice.Surfaces.Concrete)
            {
                return new FootstepsConcrete();
            }
            if (material == FootstepsVoice.Surfaces.Wood)
            {
                return new FootstepsWood();
            }
            if (material == FootstepsVoice.Surfaces.Gravel)
            {
                return new FootstepsGravel();
            }
            if (material == FootstepsVoice.Surfaces.Grass)
            {
                return new FootstepsGrass();
            }
            if (material == FootstepsVoice.Surfaces.Snow)
            {
                return new FootstepsSnow();
            }
            if (material == FootstepsVoice.Surfaces.Mud)
            {
                return new FootstepsMud();
            }
            if (material == FootstepsVoice.Surfaces.Metal)
            {
                return new FootstepsMetal();
            }
            if (material == FootstepsVoice.Surfaces.Leaves)
            {
                return new FootstepsLeaves();
            }
            if (material == FootstepsVoice.Surfaces.Carpet)
            {
                return new FootstepsCarpet();
            }
            if (material == FootstepsVoice.Surfaces.Sand)
            {
                return new FootstepsSand();
            }

            return null;
        }

        private float GetHeelToToeInterval(float force)
        {
            return (float)Math.Sqrt(2 * m_toeToGroundDiameter / (force * Mass));
        }

        #endregion
    }
}
