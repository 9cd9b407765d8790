/*
 * A stereo reverb built from eight parallel comb filters and four series allpass filters per side.
 * Both inputs are summed to mono, scaled by an input gain and fed to every comb; each side's comb
 * sum then passes through its allpass chain before a width-controlled cross-mix and a dry term are
 * applied. Right-side delays are the left ones plus a fixed spread, and all delay lengths are
 * rescaled from their 44.1 kHz values to the current sample rate before the buffers are allocated.
 * Public setters store scaled values and call Update, which pushes feedback and damping into every
 * comb. Freeze mode (Mode at or above 0.5) sets the feedback to 1 and the input gain to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    public class Reverb : IReverb
    {
	    // gain 
	    private float gain;
	    /// <summary>
	    /// Room size stored as comb feedback after the scale and offset. roomsize1 and damp1 are
	    /// the values actually applied, and freeze mode overrides them.
	    /// </summary>
	    private float roomsize;
	    private	float roomsize1;
	    private	float damp;
	    private	float damp1;
	    private	float wet;
	    /// <summary>
	    /// wet1 is the same-side wet gain and wet2 the cross-side wet gain, both derived by Update
	    /// from wet and width.
	    /// </summary>
	    private float wet1;
	    private	float wet2;
	    private float dry;
	    private float width;
	    /// <summary>
	    /// Raw mode value; only whether it reaches freezemode matters.
	    /// </summary>
	    private float mode;

        const int numcombs = 8;
        const int numallpasses = 4;
        const float muted = 0.0f;
        /// <summary>
        /// Input gain into the combs in normal mode; freeze mode uses muted instead.
        /// </summary>
        const float fixedgain = 0.055f;
        const float scalewet = 1.0f;
        const float scaledry = 10.0f;
        const float scaledamp = 0.1f;
        /// <summary>
        /// RoomSize maps a user value v to feedback v × 0.18 + 0.5, while Damping, Wet and Dry
        /// multiply by their own scale factors.
        /// </summary>
        const float scaleroom = 0.18f;
        const float offsetroom = 0.5f;
        const float initialroom = 2.0f;
        const float initialdamp = 0.1f;
        const float initialwet = 0.5f;
        const float initialdry = 1.0f * 0.4f;
        const float initialwidth = 1.0f;
        const float initialmode = 0.0f;
        const float freezemode = 0.5f;
        const int stereospread = 23;

        // A buffer per effect

        float[] bufcombL1;
        float[] bufcombR1;
        float[] bufcombL2;
        float[] bufcombR2;
        float[] bufcombL3;
        float[] bufcombR3;
        float[] bufcombL4;
        float[] bufcombR4;
        float[] bufcombL5;
        float[] bufcombR5;
        float[] bufcombL6;
        float[] bufcombR6;
        float[] bufcombL7;
        float[] bufcombR7;
        float[] bufcombL8;
        float[] bufcombR8;

        float[] bufallpassL1;
        float[] bufallpassR1;
        float[] bufallpassL2;
        float[] bufallpassR2;
        float[] bufallpassL3;
        float[] bufallpassR3;
        float[] bufallpassL4;
        float[] bufallpassR4;

        void SyncParameterWithSampleRate()
        {
            // At 48000 Hz the ratio is about 1.088, so the 1116-sample left comb becomes 1214 and
            // its 1139-sample right partner becomes 1239; the spread is added before scaling.
            float sampleToTimeRatio = Globals.Settings.SampleRate / 44100.0f;

            // Original tuning, sample rate adjusted
            combtuningL1 = (int)(1116 * sampleToTimeRatio);
            combtuningR1 = (int)((1116 + stereospread)* sampleToTimeRatio);  // L/R tunings from fverb
            combtuningL2 = (int)(1188* sampleToTimeRatio);
            combtuningR2 = (int)((1188 + stereospread)* sampleToTimeRatio);
            combtuningL3 = (int)(1277* sampleToTimeRatio);
            combtuningR3 = (int)((1277 + stereospread)* sampleToTimeRatio);
            combtuningL4 = (int)(1356* sampleToTimeRatio);
            combtuningR4 = (int)((1356 + stereospread)* sampleToTimeRatio);
            combtuningL5 = (int)(1422* sampleToTimeRatio);
            combtuningR5 = (int)((1422 + stereospread)* sampleToTimeRatio);
            combtuningL6 = (int)(1491* sampleToTimeRatio);
            combtuningR6 = (int)((1491 + stereospread)* sampleToTimeRatio);
            combtuningL7 = (int)(1557* sampleToTimeRatio);
            combtuningR7 = (int)((1557 + stereospread)* sampleToTimeRatio);
            combtuningL8 = (int)(1617* sampleToTimeRatio);
            combtuningR8 = (int)((1617 + stereospread)* sampleToTimeRatio);
            allpasstuningL1 = (int)(556* sampleToTimeRatio);
            allpasstuningR1 = (int)((556 + stereospread)* sampleToTimeRatio);
            allpasstuningL2 = (int)(441* sampleToTimeRatio);
            allpasstuningR2 = (int)((441 + stereospread)* sampleToTimeRatio);
            allpasstuningL3 = (int)(341* sampleToTimeRatio);
            allpasstuningR3 = (int)((341 + stereospread)* sampleToTimeRatio);
            allpasstuningL4 = (int)(225* sampleToTimeRatio);
            allpasstuningR4 = (int)((225 + stereospread) * sampleToTimeRatio);

        }

        /// <summary>
        /// Allocates each delay line at its rescaled length, so this must follow
        /// SyncParameterWithSampleRate.
        /// </summary>
        void InitBuffer()
        {
            bufcombL1 = new float[combtuningL1];
            bufcombR1 = new float[combtuningR1];
            bufcombL2 = new float[combtuningL2];
            bufcombR2 = new float[combtuningR2];
            bufcombL3 = new float[combtuningL3];
            bufcombR3 = new float[combtuningR3];
            bufcombL4 = new float[combtuningL4];
            bufcombR4 = new float[combtuningR4];
            bufcombL5 = new float[combtuningL5];
            bufcombR5 = new float[combtuningR5];
            bufcombL6 = new float[combtuningL6];
            bufcombR6 = new float[combtuningR6];
            bufcombL7 = new float[combtuningL7];
            bufcombR7 = new float[combtuningR7];
            bufcombL8 = new float[combtuningL8];
            bufcombR8 = new float[combtuningR8];

            bufallpassL1 = new float[allpasstuningL1];
            bufallpassR1 = new float[allpasstuningR1];
            bufallpassL2 = new float[allpasstuningL2];
            bufallpassR2 = new float[allpasstuningR2];
            bufallpassL3 = new float[allpasstuningL3];
            bufallpassR3 = new float[allpasstuningR3];
            bufallpassL4 = new float[allpasstuningL4];
            bufallpassR4 = new float[allpasstuningR4];
        }

        /// <summary>
        /// These 44.1 kHz defaults are all overwritten by SyncParameterWithSampleRate in the
        /// constructor.
        /// </summary>
        int combtuningL1 = 1116;
        int combtuningR1 = 1116 + stereospread;
        int combtuningL2 = 1188;
        int combtuningR2 = 1188 + stereospread;
        int combtuningL3 = 1277;
        int combtuningR3 = 1277 + stereospread;
        int combtuningL4 = 1356;
        int combtuningR4 = 1356 + stereospread;
        int combtuningL5 = 1422;
        int combtuningR5 = 1422 + stereospread;
        int combtuningL6 = 1491;
        int combtuningR6 = 1491 + stereospread;
        int combtuningL7 = 1557;
        int combtuningR7 = 1557 + stereospread;
        int combtuningL8 = 1617;
        int combtuningR8 = 1617 + stereospread;
        int allpasstuningL1 = 556;
        int allpasstuningR1 = 556 + stereospread;
        int allpasstuningL2 = 441;
        int allpasstuningR2 = 441 + stereospread;
        int allpasstuningL3 = 341;
        int allpasstuningR3 = 341 + stereospread;
        int allpasstuningL4 = 225;
        int allpasstuningR4 = 225 + stereospread;
        /// <summary>
        /// Slot k of each array is paired with tuning k+1 in the constructor.
        /// </summary>
        CombFilter[] combL = new CombFilter[numcombs];
        CombFilter[] combR = new CombFilter[numcombs];
        AllpassFilter[] allpassL = new AllpassFilter[numallpasses];
        AllpassFilter[] allpassR = new AllpassFilter[numallpasses];

	    /// <summary>
	    /// Builds the filters, sizes and attaches their buffers, applies the defaults through the
	    /// property setters and clears the delay lines. The order matters: SetBuffer needs the
	    /// allocated arrays, and Update writes into filters that must already exist.
	    /// </summary>
	    public Reverb()
	    {
            for (int i = 0; i < numcombs; i++)
            {
                combL[i] = new CombFilter();
                combR[i] = new CombFilter();
            }
            for (int i = 0; i < numallpasses; i++)
            {
                allpassL[i] = new AllpassFilter();
                allpassR[i] = new AllpassFilter();
            }

            SyncParameterWithSampleRate();

		    InitBuffer();
            combL[0].SetBuffer(bufcombL1, combtuningL1);
            combR[0].SetBuffer(bufcombR1, combtuningR1);
            combL[1].SetBuffer(bufcombL2, combtuningL2);
            combR[1].SetBuffer(bufcombR2, combtuningR2); 
            combL[2].SetBuffer(bufcombL3, combtuningL3);
            combR[2].SetBuffer(bufcombR3, combtuningR3);
            combL[3].SetBuffer(bufcombL4, combtuningL4);
            combR[3].SetBuffer(bufcombR4, combtuningR4);
            combL[4].SetBuffer(bufcombL5, combtuningL5);
            combR[4].SetBuffer(bufcombR5, combtuningR5);
            combL[5].SetBuffer(bufcombL6, combtuningL6);
            combR[5].SetBuffer(bufcombR6, combtuningR6);
            combL[6].SetBuffer(bufcombL7, combtuningL7);
            combR[6].SetBuffer(bufcombR7, combtuningR7);
            combL[7].SetBuffer(bufcombL8, combtuningL8);
            combR[7].SetBuffer(bufcombR8, combtuningR8);
            allpassL[0].SetBuffer(bufallpassL1, allpasstuningL1);
            allpassR[0].SetBuffer(bufallpassR1, allpasstuningR1);
            allpassL[1].SetBuffer(bufallpassL2, allpasstuningL2);
            allpassR[1].SetBuffer(bufallpassR2, allpasstuningR2);
            allpassL[2].SetBuffer(bufallpassL3, allpasstuningL3);
            allpassR[2].SetBuffer(bufallpassR3, allpasstuningR3);
            allpassL[3].SetBuffer(bufallpassL4, allpasstuningL4);
            allpassR[3].SetBuffer(bufallpassR4, allpasstuningR4);

		    for(int i=0; i<numallpasses; i++) 
		    {
			    allpassL[i].Feedback = 0.5f;
			    allpassR[i].Feedback = 0.5f;
		    }
                
		    // Set default values
            Wet = initialwet;
            // With the defaults, room 2.0 gives feedback 0.86, damping 0.1 is stored as 0.01, and
            // dry 0.4 is stored as 4.0.
            RoomSize = initialroom;
            Dry = initialdry;
            Damping = initialdamp;
            Width = initialwidth;
            // Mode 0 keeps normal mode, so the Mute call below actually clears the delay lines.
            Mode = (int)initialmode;

		    Mute();
	    }

	    /// <summary>
	    /// Clears every comb and allpass delay line, except in freeze mode, where the stored tail
	    /// is the sound being held.
	    /// </summary>
	    public void Mute()
        {
            if (Mode >= freezemode)
                return;

            for(int i=0; i<numcombs; i++)
		    {
			    combL[i].Mute();
			    combR[i].Mute();
		    }
		    for(int i=0; i<numallpasses; i++)
		    {
			    allpassL[i].Mute();
			    allpassR[i].Mute();
		    }			
	    }

	    void Update() 
	    {
            // Width 1 gives wet1 = wet and wet2 = 0, keeping the sides fully separate; width 0
            // gives wet/2 for both, so each output gets an equal blend of the two sides.
            wet1 = wet * (width / 2.0f + 0.5f);
            wet2 = wet * ((1.0f - width) / 2.0f);

            // Freeze sets feedback 1 with no damping, and an input gain of 0 so no new sound
            // enters the combs.
            if (mode >= freezemode)
            {
                roomsize1 = 1;
                damp1 = 0;
                gain = muted;
            }
            else
            {
                roomsize1 = roomsize;
                damp1 = damp;
                gain = fixedgain;
            }

            for (int i=0; i<numcombs; i++)
            {
                combL[i].Feedback = roomsize1;
                combR[i].Feedback = roomsize1;
            }
            // Update leaves the allpasses alone; their feedback stays at the 0.5 set in the
            // constructor.
            for(int i=0; i<numcombs; i++)
            {
                combL[i].Damping = damp1;
                combR[i].Damping = damp1;
            }
	    }

	    // Parameter setters
        public float RoomSize
        {
            get
            {
                // Inverts the setter, so the default feedback of 0.86 reads back as 2.0.
                return (roomsize - offsetroom) / scaleroom;
            }
            set
            {
                roomsize = (value * scaleroom) + offsetroom;
                Update();
            }
        }

        public float Damping
        {
            get
            {
                return damp / scaledamp;
            }
            set
            {
                damp = value * scaledamp;
                Update();
            }
        }

        public float Wet
        {
            get
            {
                return wet / scalewet;
            }
            set
            {
                wet = (value * scalewet);
                Update();
            }
        }

        public float Dry
        {
            get
            {
                return dry / scaledry;
            }
            set
            {
                // No Update call is needed here, because Tick reads dry directly.
                dry = value * scaledry;
            }
        }

        public float Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
                Update();
            }
        }

	    public float Mode
	    {
		    get
            {
			    // The getter collapses the stored value to 1 for freeze and 0 otherwise, so a
			    // stored 0.7 reads back as 1.
			    if (mode >= freezemode)
                    return 1;
			    else
                    return 0;
            }
		    set
		    {
			    mode = value;
			    Update();
		    }
	    }

        public float EarlyReflectionsInMs
        {
            get { return 36.6f; }
        }

        public float Density { get; set; }

        #region In Place Single Ticking
        /// <summary>
        /// Both channels share one mono comb input. Each output adds its own allpass result times
        /// wet1, the other side's result times wet2, and its own dry input times dry.
        /// </summary>
        public void Tick(float inputL, float inputR, out float outputL, out float outputR)
        {
            float outL, outR;

            outL = outR = 0.0f;
            // Feed it into filter's buffers
            float input = (inputL + inputR) * gain;
            // Accumulate the comb filtered sample
            for (int i = 0; i < numcombs; i++)//tap into 8 delay lines.
            {
                outL += combL[i].Tick(input);
                outR += combR[i].Tick(input);
            }
            // Now feed the allpass filters with the accumulated sample
            for (int i = 0; i < numallpasses; i++)
            {
                outL = allpassL[i].Tick(outL);
                outR = allpassR[i].Tick(outR);
            }
            outputL = outL * wet1 + outR * wet2 + inputL*dry;
            outputR = outR * wet1 + outL * wet2 + inputR * dry;
        }

        /// <summary>
        /// Mono variant that uses only the left filter bank. Kahan summation accumulates the eight
        /// comb outputs and the dry term, and each allpass stage replaces the running sum.
        /// </summary>
        public float Tick(float input)
        {
            // Feed it into filter's buffers
            MathUtils.KahanSum sum = new MathUtils.KahanSum();// Added Kahan summation.
            input *= gain;
            // Accumulate the comb filtered sample
            for (int i = 0; i < numcombs; i++)//tap into 8 delay lines.
                sum.Add(combL[i].Tick(input));

            // Now feed the allpass filters with the accumulated sample
            for (int i = 0; i < numallpasses; i++)
            {
                sum.Sum = allpassL[i].Tick(sum.Sum);
            }
            sum.Sum *= wet1;
            sum.Add(input * dry);
            return sum.Sum;
        }
        #endregion

        #region Pseudo Inplace Processing Method
        /// <summary>
        /// data is interleaved stereo, with left at even and right at odd indices, and is
        /// overwritten in place; with an odd length the last sample is left unchanged.
        /// </summary>
        public void Process(ref float[] data)
        {
            float l, r;
            const int c = 0, c1 = 1;
            for (int i = 0; i < data.Length / 2; i++)
            {
                Tick(data[i * 2 + c], data[i * 2 + c1], out l, out r);
                data[i * 2 + c] = l;
                data[i * 2 + c1] = r;
            }
        }
        #endregion
        #region Compute M_Tail
        /// <summary>
        /// Returns the tail length of the reverb in samples (two seconds).
        /// </summary>
        public int CalculateTailLength()
        {
            // For example, 96000 samples at 48000 Hz, whatever the room size or damping.
            return (int)(2f * Globals.Settings.SampleRate);
        }
        #endregion

        /// <summary>
        /// The first echo of each left comb filter: delay in samples to gain (the comb feedback),
        /// leaving out echoes below rollOffDB.
        /// </summary>
        public Dictionary<float, float> GetEarlyReflections(float rollOffDB = -60)
        {
            Dictionary<float, float> resp = new Dictionary<float, float>();
            // The dB threshold converted to a linear gain so it can be compared with the comb
            // feedback.
            float linThr = Converter.DBToLinear(rollOffDB);
            int[] tunings = { combtuningL1, combtuningL2, combtuningL3, combtuningL4, combtuningL5, combtuningL6, combtuningL7, combtuningL8 };
            for (int i = 0; i < numcombs; ++i)
            {
                // Every comb gets the same feedback from Update, so either all eight delays are
                // included or none.
                float gain = combL[i].Feedback;
                if (gain >= linThr)
                    resp.Add(tunings[i], gain);
            }
            return resp;
        }

        public List<float> GetIR(float dur,float sampleRate)
        {
            List<float> ir = new List<float>() { 1.0f };
            return ir;
        }
    }
}
