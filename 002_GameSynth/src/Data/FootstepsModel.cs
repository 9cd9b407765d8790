/*
 * Models walkers for footstep synthesis. Each Person holds body, shoe, movement and placement
 * settings. Move counts calls against a step length in samples, using a shared Random to detune
 * the interval, alternate feet and draw an amplitude scale. Setting Speed caps a pending step
 * interval, and setting CrowdRadius recomputes the position offset. NewFootstep and
 * NewFootstepEventArgs carry a step's shoe, position, speed, lifetime, level and surface to event
 * handlers.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using GameSynth.DSP;
using GameSynth.Export;

namespace GameSynth.Data
{
    public class NewFootstep
    {
        public FootstepsVoice.Shoes ShoeType;
        public float ShoeSize;
        public float PosX;
        public float PosY;
        public float Speed;
        public uint Lifetime;
        public float Level;
        public FootstepsVoice.Surfaces Surface;
    };

    public class NewFootstepEventArgs : EventArgs
    {
        private readonly NewFootstep m_footstep;

        public NewFootstep NewFootstep
        {
            get { return m_footstep; }
        }

        public NewFootstepEventArgs(NewFootstep footstep)
        {
            m_footstep = footstep;
        }
    }

    public class Person
    {
        private int m_nextFoot; // 0:left, 1:right
        private FootstepsVoice.Shoes m_shoeType;
        private float m_shoeSize;
        private float m_bodyWeight;
        private PointF m_posOffset;
        /// <summary>
        /// Fraction of a step interval used as the delay before the first step.
        /// </summary>
        private float m_timeOffset;
        private float m_timeVariation;
        private float m_speed;
        private FootstepsVoice.Movement m_movement;
        private float m_distance;
        private float m_angle;
        private float m_crowdRadius;
        private float m_crowdSize;
        private float m_shoeTypeVariation;

        public float BodyWeight
        {
            get { return m_bodyWeight; }
        }

        public float ShoeSize
        {
            get { return m_shoeSize; }
        }

        public FootstepsVoice.Shoes ShoeType
        {
            get { return m_shoeType; }
        }

        public int Foot
        {
            get { return m_nextFoot; }
        }

        public float Distance
        {
            get { return m_distance; }
        }

        public float Angle
        {
            get { return m_angle; }
        }

        public PointF PositionOffset
        {
            get { return m_posOffset; }
        }

        public float TimeOffset
        {
            get { return m_timeOffset; }
        }

        public float AmplitudeScale { get; private set; }

        public FootstepsVoice.Movement Movement
        {
            get { return m_movement; }
        }

        public float Speed
        {
            get { return m_speed; }
            set
            {
                m_speed = value; AdjustSpeed();
            }
        }

        public float CrowdRadius
        {
            get { return m_crowdRadius; }
            set
            {
                m_crowdRadius = value; UpdatePositionOffset();
            }
        }
        /// <summary>
        /// Step countdown: m_sampleInStep counts Move calls since the last step, and a step is due
        /// when it reaches m_samplesToNextStep; m_bFirstStep makes the first due interval an offset
        /// rather than a step.
        /// </summary>
        private uint m_samplesToNextStep;
        private int m_sampleInStep;
        private bool m_bFirstStep = true;

        /// <summary>
        /// AmplitudeScale starts at 1 and the position offset is computed here; the first step
        /// interval is computed on the first Move call, since the countdown starts at 0.
        /// </summary>
        public Person(float bodyWeight, float shoeSize, FootstepsVoice.Shoes shoeType, int startingFoot, float distance, float crowdRadius, float angle, float speed, FootstepsVoice.Movement movement, float timeOffset, float timeVariation, float crowdSize, float shoeTypeVariation)
        {
            m_nextFoot = startingFoot;

            m_bodyWeight = bodyWeight;

            m_shoeType = shoeType;
            m_shoeSize = shoeSize;

            m_timeOffset = timeOffset;

            m_speed = speed;
            m_movement = movement;

            m_samplesToNextStep = 0;
            m_sampleInStep = 0;

            m_distance = distance;
            m_crowdRadius = crowdRadius;

            m_angle = angle;

            m_timeVariation = timeVariation;

            UpdatePositionOffset();

            AmplitudeScale = 1.0f;

            m_crowdSize = crowdSize;

            m_shoeTypeVariation = shoeTypeVariation;
        }

        /// <summary>
        /// Per-movement step-time factors, multiplied by shoe size and divided by speed in Move;
        /// unrecognized values use the Walk factor.
        /// </summary>
        private float GetMovementCoeff(FootstepsVoice.Movement movement)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return 0.019110002f;

                case FootstepsVoice.Movement.Run:
                    return 7.910000e-003f;

                case FootstepsVoice.Movement.Jump:
                    return 3.640000e-002f;

                case FootstepsVoice.Movement.Upstairs:
                    return 2.8595000e-002f;

                case FootstepsVoice.Movement.Downstairs:
                    return 2.08950000e-002f;

                default:
                    return 0.019110002f;
            }
        }

        /// <summary>
        /// Returns true when this call starts a new step. When a step is due, the next interval is
        /// shoe size × movement factor / speed seconds, scaled by a random detune, and a new
        /// amplitude scale is drawn. The first due call only sets an offset interval and returns
        /// false; later due calls reset the count and switch feet.
        /// </summary>
        public bool Move(ref Random random)
        {
            bool bNewStep = false;

            if (m_samplesToNextStep <= m_sampleInStep)
            {
                float movementCoeff = GetMovementCoeff(m_movement);
                float timeCalc = (m_shoeSize * movementCoeff) / m_speed;

                // The detune is uniform in [1 - 0.375·v, 1 + 0.375·v) for time variation v; with v
                // = 1 it spans 0.625 to 1.375.
                float timeVariationValue1 = 0.75f * m_timeVariation;
                float timeVariationValue2 = (1.0f - timeVariationValue1 / 2.0f);
                float timeDetune = ((float)random.NextDouble()) * timeVariationValue1 + timeVariationValue2;

                // Example: at 48000 Hz with shoe size 40, the Walk factor, speed 1 and detune 1,
                // 0.7644 s × 48000 + 0.5 truncates to 36691 samples.
                m_samplesToNextStep = (uint)(((float)Globals.Settings.SampleRate * timeCalc * timeDetune) + 0.5f);

                AmplitudeScale = GetAmplitudeScale(ref random);

                if (m_bFirstStep)
                {
                    // The first interval is scaled by m_timeOffset; an offset of 0.5 halves it,
                    // and an offset of 0 makes the first real step due on the next call.
                    m_samplesToNextStep = (uint)((float)Globals.Settings.SampleRate * timeCalc * timeDetune * m_timeOffset + 0.5f);
                    m_bFirstStep = false;
                }
                else
                {
                    m_sampleInStep = 0;
                    m_nextFoot = (m_nextFoot == 0) ? 1 : 0;
                    bNewStep = true;
                }
            }

            ++m_sampleInStep;

            return bNewStep;
        }


        /// <summary>
        /// Returns 1 when the crowd size is exactly 1. Otherwise it returns DBToLinear of a dB
        /// bound times a random factor in [0, 1). The bound depends on time variation, crowd size
        /// and shoe-type variation, and differs between foot 1 and foot 0, using the foot value
        /// before Move switches it. Example: crowd 2, variation 0, foot 0 gives -4.5 × r dB.
        /// </summary>
        private float GetAmplitudeScale(ref Random random)
        {
            if (m_crowdSize == 1.0f)
            {
                return 1.0f;
            }

            float shoeTypeValue = -2.0f * m_shoeTypeVariation;
            if (m_nextFoot == 1)
            {
                return Converter.DBToLinear((m_timeVariation * (-9.0f - m_crowdSize + shoeTypeValue) - m_crowdSize - 2.0f) * ((float)random.NextDouble()));
            }
            return Converter.DBToLinear((m_timeVariation * (-7.5f - m_crowdSize + shoeTypeValue) - m_crowdSize - 2.5f) * ((float)random.NextDouble()));
        }


        /// <summary>
        /// If the pending interval exceeds SampleRate / speed samples, it is set to that length and
        /// m_sampleInStep is lowered by the excess, floored at 0, so the remaining count is
        /// unchanged unless the floor applies. Example: at 48000 Hz, speed 2 caps 48000 to 24000; a
        /// count of 30000 becomes 6000 (18000 left either way), but a count of 10000 floors to 0
        /// (24000 left instead of 38000).
        /// </summary>
        private void AdjustSpeed()
        {
            if (m_samplesToNextStep > (uint)(Globals.Settings.SampleRate / m_speed))
            {
                m_sampleInStep -= (int)(m_samplesToNextStep - (uint)(Globals.Settings.SampleRate / m_speed));

                if (m_sampleInStep < 0)
                {
                    m_sampleInStep = 0;
                }

                m_samplesToNextStep = (uint)(Globals.Settings.SampleRate / m_speed);
            }
        }


        /// <summary>
        /// The offset lies on a circle of radius crowdRadius × d/(d + 1) at m_angle in radians, so
        /// a distance of 1 with radius 10 gives a radius of 5, and larger distances approach the
        /// full radius.
        /// </summary>
        private void UpdatePositionOffset()
        {
            float normalizedDist = m_distance / (m_distance + 1);
            m_posOffset.X = normalizedDist * m_crowdRadius * (float)Math.Cos(m_angle);
            m_posOffset.Y = normalizedDist * m_crowdRadius * (float)Math.Sin(m_angle);
        }
    }
}
