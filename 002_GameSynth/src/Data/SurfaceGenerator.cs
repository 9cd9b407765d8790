/*
 * Produces surface-texture samples from one of two generators, bumps or band-limited noise, as
 * chosen by Type. Settings are stored in fields first. Initialize then builds the chosen generator
 * from them, and Tick pulls one sample per call. Setters forward later changes to a generator that
 * already exists, so tweaks apply while it runs. A display flag set in Initialize changes Tick's
 * output: for noise, display mode returns raw values, while audio mode normalizes and clamps them.
 */
using GameSynth.DSP;

using System;
using System.Drawing;

namespace GameSynth.Data
{
    public class SurfaceGenerator
    {
        public enum SurfaceType
        {
            None,
            Bumps,
            BandLimitedNoise
        }

        /// <summary>
        /// Replaced by the constructor's sampleRate argument.
        /// </summary>
        float m_sampleRate = Globals.Settings.SampleRate;

        SurfaceType  m_surfaceType;
        // params
        uint m_bumpsDensity     = 10;
        /// <summary>
        /// These settings exist before any generator does. Initialize passes them to the
        /// generator's constructor.
        /// </summary>
        uint m_bumpsWidth       = 1;
        bool m_bumpsHeightLinkedToWidth;
        float m_blnLowFrequency  = 100.0f;
        float m_blnHighFrequency = 140.0f;
        ///////

        Bumps m_bumps = null;
        BandLimitedNoise m_bandLimitedNoise = null;

        public SurfaceType Type { get => m_surfaceType; set => m_surfaceType = value; }

        /// <summary>
        /// This setter, like the other generator settings below, always stores the value. Once
        /// Initialize has built the matching generator, it also pushes the value to that generator
        /// so the change is heard at once.
        /// </summary>
        public float BandLimitedNoiseLowFreq
        {
            get => m_blnLowFrequency;
            set
            {
                m_blnLowFrequency = value;
                if ( m_bandLimitedNoise != null )
                {
                    m_bandLimitedNoise.LowFreq = m_blnLowFrequency;
                }
            }
        }

        public float BandLimitedNoiseHighFreq
        {
            get => m_blnHighFrequency;
            set
            {
                m_blnHighFrequency = value;
                if ( m_bandLimitedNoise != null )
                {
                    m_bandLimitedNoise.HighFreq = m_blnHighFrequency;
                }
            }
        }

        public uint BumpsDensity
        {
            get => m_bumpsDensity;
            set
            {
                m_bumpsDensity = value;
                if ( m_bumps != null ) { m_bumps.Density = m_bumpsDensity; }
            }
        }

        public uint BumpsWidth
        {
            get => m_bumpsWidth;
            set
            {
                m_bumpsWidth = value;
                if ( m_bumps != null ) { m_bumps.Width = m_bumpsWidth; }
            }
        }

        public bool BumpsHeightLinkToWidth
        {
            get => m_bumpsHeightLinkedToWidth;
            set
            {
                m_bumpsHeightLinkedToWidth = value;
                if ( m_bumps != null ) { m_bumps.HeightLinkedToWidth = m_bumpsHeightLinkedToWidth; }
            }
        }

        EnvelopeModel m_envModel;

        public EnvelopeModel Envelope { get => m_envModel; set => m_envModel = value; }
        float m_envDuration = 1.0f;
        public float EnvDuration { get => m_envDuration; set => m_envDuration = value; }

        Lowpass m_lowpass = new Lowpass( 10.0f );

        string m_recPath   = "";
        public string RecordingPath { get => m_recPath; set => m_recPath = value; }

        PointF[] m_drawnPoints;
        public PointF[] DrawnPoints { get => m_drawnPoints; set => m_drawnPoints = value; }
        float m_drawnDuration       = 100.0f;
        public float DrawnDuration { get => m_drawnDuration; set => m_drawnDuration = value; }

        EnvelopeModel m_envHandDrawn;

        bool m_bForDisplay = false;

        /// <summary>
        /// Only records the type and rate; no generator exists until Initialize is called.
        /// </summary>
        public SurfaceGenerator( SurfaceType type, float sampleRate )
        {
            m_surfaceType = type;
            m_sampleRate = sampleRate;
        }

        /// <summary>
        /// Builds a fresh generator for the current Type, replacing any earlier one of that kind
        /// along with its state. None builds nothing. If Type changes after this call, call
        /// Initialize again before Tick.
        /// </summary>
        public void Initialize( bool bForDisplay )
        {
            switch ( m_surfaceType )
            {
                case SurfaceType.Bumps:
                {
                    m_bumps = new Bumps( m_bumpsDensity, m_bumpsWidth, m_bumpsHeightLinkedToWidth, m_sampleRate );
                }break;

                case SurfaceType.BandLimitedNoise:
                {
                    m_bandLimitedNoise = new BandLimitedNoise( m_blnLowFrequency, m_blnHighFrequency, m_sampleRate );
                }break;
            }

            m_bForDisplay = bForDisplay;
        }

        /// <summary>
        /// Returns one sample per call. None yields 0. Bumps and BandLimitedNoise need Initialize
        /// to have built their generator first, or this throws NullReferenceException.
        /// </summary>
        public float Tick()
        {
            float sample = 0.0f;
            switch ( m_surfaceType )
            {
                case SurfaceType.Bumps:
                {
                    sample = m_bumps.Tick( m_bForDisplay );
                }break;

                case SurfaceType.BandLimitedNoise:
                {
                    sample = m_bandLimitedNoise.Tick();
                    // Display mode keeps the raw noise; audio output is scaled down and clamped.
                    if ( !m_bForDisplay )
                    {
                        // Divides by ten times the noise Scaler. For example, with Scaler 2 a raw
                        // 30 becomes 1.5, and the clamp below cuts it to 1.
                        sample /= ( ( m_bandLimitedNoise.Scaler ) * 10.0f );
                        // make sure we clamp since there's some overshoots
                        sample = MathUtils.Clamp( sample, -1.0f, 1.0f );
                    }
                }break;
            }
            return sample;
        }
    }
}
