using System;

namespace GameSynth.DSP
{
    /* Build a synthesizer for 1 gesture and all of its associated parameters */
	public class ODESynthBuilder
	{
        public float Pressure{get;set;}
        /* LFO */
        public float LFOFrequency{get;set;}
        public float LFOAmplitude{get;set;}
        /* Blowing mechanism */
        public float Mass{get;set;}
        public float Damping{get;set;}
        public float Stiffness{get;set;}
        public float PreLowCut{get;set;}
        public float PreHighCut{get;set;}
        public float PostLowCut{get;set;}
        public float PostHighCut{get;set;}
        public float Volume{get;set;}
    }

    /* Ordinary Differential Equation Synthesizer
        ================================
        A virtual instrument mimicing a 2nd order ( ODE ).
        Consists of three separate sections: 
            1. A signal generator (noise source) with an attempt to replicate Foley sounds
        2. The oscillator
        3. A filter section to shape the spectrum
    */
    public class ODESynth
    {
        #region attribute properties
        /* Gesture independent control parameters */
        public float Pressure{
                        get { return m_Pressure; }
                        set { m_Pressure = MathUtils.Clamp(value,0.0001f,1f);}
        }
        /* LFO */
        public float LFOFrequency{	
                        get{ return m_LFOFrequency; }
                        set{ 
                            // The limit is Nyquist. The running LFO is only updated when it
                            // exists, so this setter also works before the constructor has built
                            // it.
                            m_LFOFrequency = MathUtils.Clamp(value, 0.0f, Globals.Settings.SampleRate / 2f);
                            if (m_LFO != null)
                                m_LFO.Frequency = m_LFOFrequency;
                        }
        }
        public float LFOAmplitude{	
                        get
                        {
                            return m_LFOAmplitude;
                        }
                        set{
                            // Set upper bound of LFOAmplitude to the stiffness value
                            m_LFOAmplitude =  MathUtils.Clamp(value, 0f, Stiffness*0.9999f);
                          
                        }
        }
        /* Blowing mechanism */
        public float Mass{		
                get{ return m_Mass;}
                set{
                    m_Mass = MathUtils.Clamp(value,0.000001f, 10000.0f);
                    }
        }
        public float Damping{	
                get{ return m_Damping;}
                set{
                        m_Damping = MathUtils.Clamp(value,0.000001f, 100.0f);
                    }
        }
        public float Stiffness{		
                    get{return m_Stiffness;}
                    set{
                        m_Stiffness = MathUtils.Clamp(value, 0.000001f, 100.0f);
                    }
        }
        public float PreLowCut{		
                    get { return m_PreLowCut; }
                    set
                    { 
                            // The cutoff range is 1 Hz to Nyquist. Low and high cuts are clamped
                            // separately, so nothing stops the low cut from going above the high
                            // cut.
                            m_PreLowCut = MathUtils.Clamp(value, 1f, Globals.Settings.SampleRate / 2f);
                            if(m_PreBandpass != null)
                                m_PreBandpass.LowRollOff = m_PreLowCut;
                    }
        }
        public float PreHighCut{		
                    get { return m_PreHighCut; }
                    set
                    { 
                            m_PreHighCut = MathUtils.Clamp(value, 1f, Globals.Settings.SampleRate / 2f);
                            if (m_PreBandpass != null)
                                m_PreBandpass.HighRollOff = m_PreHighCut;
                    }
        }
        public float PostLowCut{	
                    get
                    {
                            return m_PostLowCut;
                    }
                    set
                    { 
                            m_PostLowCut = MathUtils.Clamp(value, 1f, Globals.Settings.SampleRate / 2f);
                            if(m_PostBandpass != null)
                                m_PostBandpass.LowRollOff = m_PostLowCut;
                    }
        }
        public float PostHighCut{		
                    get { return m_PostHighCut; }
                    set { 
                            m_PostHighCut = MathUtils.Clamp(value, 1f, Globals.Settings.SampleRate / 2f);
                            if(m_PostBandpass != null)
                                m_PostBandpass.HighRollOff = m_PostHighCut;
                    }
        }
        public float Volume{	
                get{	
                    return m_Volume;
                }
                set
                { 
                    m_Volume = MathUtils.Clamp(value, 0.0f, 10.0f);
                }
        }
        #endregion

        /// <summary>
        /// These defaults only apply to the parameterless constructor; Init overwrites all of them
        /// from the builder.
        /// </summary>
        private float m_Pressure = 0.325f;
        /* LFO */
        private float m_LFOFrequency = 100f;
        private float m_LFOAmplitude = 0.05f;	

        /* Blowing mechanism */
        private float m_Mass = 200f;
        private float m_Damping = 2.565f;
        private float m_Stiffness = 1.9085952f;
        private float m_PreLowCut 	= 75f;
        private float m_PreHighCut = 150f;
        private float m_PostLowCut = 100f;
        private float m_PostHighCut = 1000f;
        private float m_Volume = 1f;

        /* LFO */
        SineOsc m_LFO;

        /* Bandpass Filter */
        ButterBandpass m_PreBandpass;
        ButterBandpass m_PostBandpass;

        // Holds the values of acceleration, velocity and displacement
        float[] m_x =  new float[3] ;
        
        // Noise generation for Blown bottle sounds.
        APUNoise m_apuRand; 

        // used to determine checks of whether engine should render
        // or step to a new gesture in the list (i.e. routine is finished)
        public bool IsReleased { get; set; }

        /* Default Constructor */
        public ODESynth()
        {
            // Initialize LFO and filters
            m_LFO = new SineOsc((float)LFOFrequency, 0f);
            m_PreBandpass = new ButterBandpass(4,PreLowCut, PreHighCut, Globals.Settings.SampleRate);
            m_PostBandpass = new ButterBandpass(4, PostLowCut, PostHighCut, Globals.Settings.SampleRate);

            for( int i = 0; i < 3; i++ )
                m_x[i] = 0f;

            // The fixed seed makes the noise sequence repeat identically on every run.
            m_apuRand = new APUNoise(123);/// Specific input for Foley Source.
        }

        /// <summary>
        /// Init needs the filters and the LFO, but not the noise source, so the noise source is
        /// created afterwards.
        /// </summary>
        public ODESynth(ODESynthBuilder builder)
        {
            Init(builder);
            m_apuRand = new APUNoise(123);/// Specific input for Foley Source.
        }

        /// <summary>
        /// Init resets the state and rebuilds the LFO and both filters, so the same object can be
        /// reused for a new gesture.
        /// </summary>
        public void Init(ODESynthBuilder builder)
        {
            IsReleased = false;
            /*    Equation Parameters
            =======================
            */
            Pressure = builder.Pressure;
            Mass = builder.Mass;//200
            Damping = builder.Damping;//2.565
            Stiffness = builder.Stiffness;//1.9085
            
            // Change Bandpass attrubute
            PreLowCut = builder.PreLowCut;
            PreHighCut = builder.PreHighCut;
            PostLowCut = builder.PostLowCut;
            PostHighCut = builder.PostHighCut;

            LFOFrequency = builder.LFOFrequency;
            LFOAmplitude = builder.LFOAmplitude;
            Volume = builder.Volume;
            // Initialize LFO and filters
            m_LFO = new SineOsc((float)LFOFrequency, 0f);
            m_PreBandpass = new ButterBandpass(4, PreLowCut, PreHighCut, Globals.Settings.SampleRate);
            m_PostBandpass = new ButterBandpass(4, PostLowCut, PostHighCut, Globals.Settings.SampleRate);
            for (int i = 0; i < 3; i++)
                m_x[i] = 0f;
        }

        // meant to write deallocations relevant onto these objects
        public void Release()
        {
            IsReleased = true;
            m_LFO = null;
            m_PostBandpass = null;
            m_PreBandpass = null;
         }
    
        public float Tick()
        {	
            // Tick a random value for the noise section
            float input = m_apuRand.NextSignedFloat();
            // The noise is scaled by Pressure before filtering; the setter keeps it at least
            // 0.0001, so the drive never falls to zero.
            input = input * m_Pressure;

            input = m_PreBandpass.Tick(input);
            // While the displacement is negative, the drive is inverted and halved, so the push is
            // one-sided, as in a reed or lip valve.
            if(m_x[2]<0)
            input *= -.5f;
            // The LFO only wobbles the stiffness. LFOAmplitude is clamped below Stiffness, so the
            // sum stays above zero.
            float stiff = Stiffness + (m_LFO.Tick() * LFOAmplitude);
            // Materials are not linear in the real world (do not tin out)
            stiff *= (1 + 100 * m_x[2] * m_x[2]) * m_x[2];
            /*  Damping
            ===========
            */
            float d = Damping * m_x[1];
            // Damping becomes important when the air mass is very fast
            d *= (1 + 150 * System.Math.Abs(m_x[2]));
            // Changes in acceleration, velocity and displacement
            m_x[0] = (input - stiff - d) / Mass;
            // This is explicit Euler integration with a time step of one sample. Acceleration
            // feeds velocity and velocity feeds displacement, so the order of these two lines
            // matters.
            m_x[1] = m_x[1] + m_x[0];
            m_x[2] = m_x[2] + m_x[1];

            // Process outbut through a bandpass filter.
            float output = m_PostBandpass.Tick(m_x[2]) * m_Volume * 10;
            return (float)output;
        }
        /// <summary>
        /// Variant of the Tick function which needs an input signal. The modulation
        /// quantity (0 = none, 1 = 100%) and some pressure scaling factor could be
        /// given as parameters.
        /// </summary>
        /// <param name="input">Audio input (other instrument).</param>
        /// <param name="dryWet">0.0 dry, 1.0 wet. So using a value of 0.8f means
        ///  20 percent input signal mixed with 80 percent white noise.</param>
        /// <param name="strength">Pressure scaler.</param>
        public float Tick(float input, float dryWet, float strength)
        {
            // Tick a random value for the noise section and apply scaling
            float i = (input * dryWet + m_apuRand.NextSignedFloat() * (1.0f - dryWet)) * strength * m_Pressure;;

            // Process input through the bandpass filter.
            i = m_PreBandpass.Tick(i);

            // The rest of this method repeats the physics of the parameterless Tick and must be
            // kept in step with it.
            if (m_x[2] < 0)
                i *= -0.5f;
            float stiff = Stiffness + (m_LFO.Tick()*LFOAmplitude);
            // Materials are not linear in the real world (do not tin out)
            stiff *= (1 + 100 * m_x[2] * m_x[2]) * m_x[2];
            /*  Damping
            ===========
            */
            float d = Damping * m_x[1];
            // Damping becomes important when the air mass is very fast
            d *= (1 + 150 * System.Math.Abs(m_x[2]));
            // Changes in acceleration, velocity and displacement
            m_x[0] = (i - stiff - d) / Mass;
            m_x[1] += m_x[0];
            m_x[2] += m_x[1];
            
            // Process outbut through a bandpass filter
            float output = m_PostBandpass.Tick(m_x[2]) * m_Volume * 10;
            return (float)output;
        }
    }
}
