using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// Provides an implementation of a common biquad (2nd order iir filter).
    /// The filter is defined by a number of handy settings including the type (lopass, hipass, bandpass, notch, peak, etc),
    /// the center frequency as a fraction of the sample rate, the Q value, and the peak gain. The class provides several methods
    /// to adjust these parameters, the overloaded Process method, and an Evaluate method which can be used to generate plot data.
    /// </summary>
    public class Biquad
    {
        /// <summary>
        /// Holds the settings from which the coefficients are derived. Every setter and Reset
        /// overload recomputes the coefficients, so these fields and the coefficients stay in step.
        /// </summary>
        private Type m_type;
        /// <summary>
        /// a0..a2 are the feed-forward (numerator) terms and b1, b2 the feedback (denominator)
        /// terms, with the leading denominator term normalized to 1. This is the reverse of the a/b
        /// naming used by EQBiquad.
        /// </summary>
        private double m_a0, m_a1, m_a2, m_b1, m_b2;
        private double m_Fc, m_Q, m_peakGain;
        /// <summary>
        /// Two-element state of the transposed direct form II structure used by every Process
        /// overload. Only the constructors and the Reset overloads clear it.
        /// </summary>
        private double m_z1, m_z2;

        /// <summary>Gets or sets the type of the filter</summary>
        public Type BiquadType
        {
            get { return m_type; }
            set
            {
                // Skips the recompute when the value is unchanged. PeakGain below always
                // recomputes.
                if (m_type != value)
                {
                    m_type = value;
                    UpdateBiquadCoefficients();
                }
            }
        }

        /// <summary>
        /// Gets or sets the q.
        /// The quality factor of the filter.
        /// </summary>
        /// <value>The q.</value>
        public double Q
        {
            get { return m_Q; }
            set
            {
                if (m_Q != value)
                {
                    m_Q = value;
                    UpdateBiquadCoefficients();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fraction of the sample rate at which the filtering occurs. That is, if you are running a
        /// filter at 1000Hz and you want it to be low-pass filtered at 100 Hz, Fc should be .1…
        /// Fc should only be set between 0 and .5.
        /// </summary>
        /// <value>The fc.</value>
        public double Fc
        {
            get { return m_Fc; }
            set
            {
                if (m_Fc != value)
                {
                    m_Fc = value;
                    UpdateBiquadCoefficients();
                }
            }
        }

        /// <summary>Gets or sets the peak. Only used for peaking and shelving filters.</summary>
        public double PeakGain
        {
            get { return m_peakGain; }
            set
            {
                m_peakGain = value;
                UpdateBiquadCoefficients();
            }
        }

        /// <summary>Returns the filter coefficients as a float array of the biquad.
        /// The array is in the form: {a0, a1, a2, b1, b2}. A new array is
        /// created on each call.
        /// </summary>
        public float[] FilterCoeff
        {
            // The order matches the a0..b2 parameters of Evaluate. Values are narrowed from double
            // to float, so they can differ slightly from what Process uses.
            get { return new float[] { (float)m_a0, (float)m_a1, (float)m_a2, (float)m_b1, (float)m_b2 }; }
        }

        /// <summary>Create a biquad filter object. Default it creates a 2nd order butterworth
        /// low-pass filter at a center frequency of .5
        /// </summary> 
        public Biquad()
        {
            m_type = Type.Lowpass;

            // Pass-through coefficients (output equals input). The recompute at the end of the
            // constructor overwrites them.
            m_a0 = 1.0;
            m_a1 = m_a2 = m_b1 = m_b2 = 0.0;

            // With Fc at 0.5, tan(pi * Fc) is very large rather than infinite, because Math.PI / 2
            // is not exactly pi/2.
            m_Fc = 0.5;
            m_Q = 0.707;
            m_peakGain = 0.0;
            m_z1 = m_z2 = 0.0;

            UpdateBiquadCoefficients();
        }

        /// <summary>Create a biquad filter object of the supplied settings.
        /// </summary>
        /// <param name="type">Type of the filter. Different types include: LowPass, Hipass, Bandpass, Notch, Peak, Lowshelf, and highshelf.</param>
        /// <param name="Fc">Center frequency of the filter. Typically must be between 0 and .5. Value of .5 produces a one sample delay.</param>
        /// <param name="Q">Quality factor.</param>
        /// <param name="peakGain">The peak gain.</param>
        public Biquad(Type type, double Fc, double Q, double peakGain = 0)
        {
            m_type = type;
            m_Q = Q;
            m_Fc = Fc;
            m_peakGain = peakGain;
            UpdateBiquadCoefficients();

            // Clearing the state after the recompute is fine, because UpdateBiquadCoefficients
            // never reads or writes m_z1 and m_z2.
            m_z1 = m_z2 = 0.0;
        }


        /// <summary>Resets the filter to the supplied settings.
        /// </summary>
        /// <param name="type">Type of the filter. Different types include: LowPass, Hipass, Bandpass, Notch, Peak, Lowshelf, and highshelf.</param>
        /// <param name="Fc">Center frequency of the filter. Typically must be between 0 and .5. Value of .5 produces a one sample delay.</param>
        /// <param name="Q">Quality factor.</param>
        /// <param name="peakGain">The peak gain.</param>
        public void Reset(Type type, float Fc, float Q, float peakGain)
        {
            m_type = type;
            // Every Reset overload with parameters clears the history as well as changing the
            // settings. Use Update to change settings while keeping the history.
            m_z1 = m_z2 = 0.0;

            m_peakGain = peakGain;
            m_Q = Q;
            m_Fc = Fc;
            UpdateBiquadCoefficients();
        }

        /// <summary>Resets the filter Fc and Q supplied .
        /// </summary>
        /// <param name="type">Type of the filter. Different types include: LowPass, Hipass, Bandpass, Notch, Peak, Lowshelf, and highshelf.</param>
        /// <param name="Fc">Center frequency of the filter. Typically must be between 0 and .5. Value of .5 produces a one sample delay.</param>
        /// <param name="Q">Quality factor.</param>
        public void Reset(Type type, float Fc, float Q)
        {
            m_type = type;
            m_z1 = m_z2 = 0.0;

            m_Q = Q;
            m_Fc = Fc;
            UpdateBiquadCoefficients();
        }

        /// <summary>Resets the filter Fc and Q supplied, keeping the current filter type.
        /// </summary>
        /// <param name="Fc">Center frequency of the filter. Typically must be between 0 and .5. Value of .5 produces a one sample delay.</param>
        /// <param name="Q">Quality factor.</param>
        public void Reset(float Fc, float Q)
        {
            m_z1 = m_z2 = 0.0;

            m_Q = Q;
            m_Fc = Fc;
            UpdateBiquadCoefficients();
        }

        /// <summary>
        /// Clears the filter history.
        /// </summary>
        public void Reset()
        {
            m_z1 = m_z2 = 0.0;
        }

        /// <summary>
        /// Updates the filter's cutoff frequency and Q, if they have changed.
        /// </summary>
        /// <param name="Fc">The fc.</param>
        /// <param name="Q">The q.</param>
        public void Update(float Fc, float Q)
        {
            // Recomputes only on an actual change. It leaves m_z1 and m_z2 untouched, so the
            // signal continues across the change.
            if (m_Q != Q || Fc != m_Fc)
            {
                m_Q = Q;
                m_Fc = Fc;
                UpdateBiquadCoefficients();
            }
        }

        /// <summary>Updates the filter's cutoff frequency, Q and gain, if they have changed. This funtion is usefull if you implement an EQ
        /// </summary>
        public void Update(float Fc, float Q, float gain)
        {
            if (m_Q != Q || Fc != m_Fc || gain != m_peakGain)
            {
                m_Q = Q;
                m_Fc = Fc;
                m_peakGain = gain;
                UpdateBiquadCoefficients();
            }
        }

        /// <summary>
        /// Updates the biquad coefficients. This function should be called every time something
        /// changes with the parameters of the filter.
        /// </summary>
        private void UpdateBiquadCoefficients()
        {
            // Linear amplitude of the gain magnitude, e.g. 6 dB gives 10^0.3 ≈ 1.995. The absolute
            // value lets the cut branches below reuse the boost shape with numerator and
            // denominator swapped.
            double temp = Math.Pow(10.0, Math.Abs(m_peakGain) / 20.0);
            // Prewarped frequency for the bilinear transform, e.g. Fc 0.25 gives tan(pi/4) = 1.
            double omega = Math.Tan(Math.PI * m_Fc);
            double temp2;

            switch (m_type)
            {
                case Type.Lowpass:
                    // temp2 divides every coefficient so the leading denominator term becomes 1.
                    // Example: Fc 0.25 and Q 0.707 give omega 1 and temp2 ≈ 0.2929, so a0 = a2 ≈
                    // 0.2929, a1 ≈ 0.5858, b1 = 0 and b2 ≈ 0.1716. The gain at DC, (a0 + a1 + a2)
                    // / (1 + b1 + b2), is about 1.
                    temp2 = 1.0 / (1.0 + (omega / m_Q) + (omega * omega));
                    m_a0 = omega * omega * (temp2);
                    m_a1 = 2.0 * m_a0;
                    m_a2 = m_a0;
                    m_b1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                    m_b2 = (1.0 - (omega / m_Q) + (omega * omega)) * temp2;
                    break;
                case Type.Highpass:
                    temp2 = 1.0 / (1.0 + (omega / m_Q) + (omega * omega));
                    m_a0 = 1.0 * temp2;
                    m_a1 = -2.0 * m_a0;
                    m_a2 = m_a0;
                    m_b1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                    m_b2 = (1.0 - (omega / m_Q) + (omega * omega)) * temp2;
                    break;
                case Type.Bandpass:		// 0dB gain at center of peak
                    temp2 = 1.0 / (1.0 + (omega / m_Q) + (omega * omega));
                    m_a0 = (omega / m_Q) * temp2;
                    m_a1 = 0.0;
                    m_a2 = -m_a0;
                    m_b1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                    m_b2 = (1.0 - (omega / m_Q) + (omega * omega)) * temp2;
                    break;
                case Type.Notch:
                    temp2 = 1.0 / (1.0 + (omega / m_Q) + (omega * omega));
                    m_a0 = (1.0 + (omega * omega)) * temp2;
                    m_a1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                    m_a2 = m_a0;
                    // Numerator and denominator share the middle term, so only b2 differs from the
                    // numerator shape. That difference sets the notch width through Q.
                    m_b1 = m_a1;
                    m_b2 = (1.0 - (omega / m_Q) + (omega * omega)) * temp2;	
                    break;

                // Variables for the peak filter
                case Type.Peak:
                // A boost puts temp in the numerator and a cut puts it in the denominator, so a
                // cut of N dB is the exact inverse of a boost of N dB. At 0 dB temp is 1,
                // numerator and denominator match, and the signal passes unchanged.
                if (m_peakGain >= 0.0)
                { 
                    // regular peak
                    temp2 = 1.0 / (1.0 + (1.0 / m_Q) * omega + (omega * omega));
                    m_a0 = (1.0 + (temp / m_Q) * omega + (omega * omega)) * temp2;		
                    m_a1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                    m_a2 = (1.0 - (temp / m_Q) * omega + (omega * omega)) * temp2;
                    m_b1 = m_a1;
                    m_b2 = (1.0 - (1.0 / m_Q) * omega + (omega * omega)) * temp2;
                }
                else
                {	
                    // inverse
                    temp2 = 1.0 / (1.0 + (temp / m_Q) * omega + (omega * omega));
                    m_a0 = (1.0 + (1.0 / m_Q) * omega + (omega * omega)) * temp2;		
                    m_a1 = 2.0 * ((omega * omega) - 1.0) * temp2;	
                    m_a2 = (1.0 - (1.0 / m_Q) * omega + (omega * omega)) * temp2;
                    m_b1 = m_a1;
                    m_b2 = (1.0 - (temp / m_Q) * omega + (omega * omega)) * temp2;
                }
                break;

                // Shelves use a fixed sqrt(2) in place of 1/Q, so m_Q has no effect on them. At 0
                // dB gain temp is 1 and the boost branch reduces to pass-through.
                case Type.Lowshelf:
                    if (m_peakGain >= 0.0)
                    { 
                        // bass boost
                        temp2 = 1.0 / (1.0 + Math.Sqrt(2.0) * omega + (omega * omega));							
                        m_a0 = (1.0 + Math.Sqrt(2.0 * temp) * omega + temp
                                * (omega * omega)) * temp2;
                        m_a1 = 2.0 * (temp * (omega * omega) - 1.0) * temp2;
                        m_a2 = (1.0 - Math.Sqrt(2.0 * temp) * omega + temp
                                * (omega * omega)) * temp2;
                        m_b1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                        m_b2 = (1.0 - Math.Sqrt(2.0) * omega + (omega * omega)) * temp2;
                    }
                    else
                    {	
                        // bass cut
                        temp2 = 1.0 / (1.0 + Math.Sqrt(2.0 * temp) * omega + temp
                                * (omega * omega));
                        m_a0 = (1.0 + Math.Sqrt(2.0) * omega + (omega * omega))
                            * temp2;
                        m_a1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                        m_a2 = (1.0 - Math.Sqrt(2.0) * omega + (omega * omega))
                            * temp2;
                        m_b1 = 2.0 * (temp * (omega * omega) - 1.0) * temp2;
                        m_b2 = (1.0 - Math.Sqrt(2.0 * temp) * omega + temp
                                * (omega * omega)) * temp2;
                    }
                    break;

                // Variables for the high shelf filter
                case Type.Highshelf:
                    // As with the low shelf, Q is not used and a cut is the inverse of the
                    // matching boost.
                    if (m_peakGain >= 0.0)
                    {	
                        // treble boost
                        temp2 = 1.0 / (1.0 + Math.Sqrt(2.0) * omega + (omega * omega));
                        m_a0 = (temp + Math.Sqrt(2.0 * temp) * omega + (omega * omega))
                            * temp2;
                        m_a1 = 2.0 * ((omega * omega) - temp) * temp2;
                        m_a2 = (temp - Math.Sqrt(2.0 * temp) * omega + (omega * omega))
                            * temp2;
                        m_b1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                        m_b2 = (1.0 - Math.Sqrt(2.0) * omega + (omega * omega)) * temp2;
                    }
                    else
                    {	
                        // treble cut
                        temp2 = 1.0 / (temp + Math.Sqrt(2.0 * temp) * omega + (omega * omega));
                        m_a0 = (1.0 + Math.Sqrt(2.0) * omega + (omega * omega))	* temp2;
                        m_a1 = 2.0 * ((omega * omega) - 1.0) * temp2;
                        m_a2 = (1.0 - Math.Sqrt(2.0) * omega + (omega * omega)) * temp2;
                        m_b1 = 2.0 * ((omega * omega) - temp) * temp2;
                        m_b2 = (temp - Math.Sqrt(2.0 * temp) * omega + (omega * omega))	* temp2;
                    }
                    break;
            }
        }


        /// <summary>
        /// Process the specified input audio sample.
        /// </summary>
        /// <param name="input">The input audio sample.</param>
        /// <returns>The processed audio sample.</returns>
        public float Process(float input)
        {
            // Transposed direct form II. The output uses only the old m_z1. m_z1 must be updated
            // before m_z2, because it reads the old m_z2.
            double output;
            output = input * m_a0 + m_z1;
            m_z1 = input * m_a1 + m_z2 - m_b1 * output;
            m_z2 = input * m_a2 - m_b2 * output;
 
            return (float)output;
        }

        /// <summary>Process an number of samples.
        /// All samples are processed in-place, so your samples' values will be
        /// overwritten and replaced with the corresponding filtered output.
        /// </summary>
        /// <param name="buffer">The buffer containing your samples.</param>
        public void Process(float[] buffer)
        {
            // Same recurrence as the single-sample overload, applied in place. The state carries
            // over between calls.
            for (int i = 0; i < buffer.Length ; i++)
            {
                double input = buffer[i];
                double output = input * m_a0 + m_z1;
                m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                m_z2 = input * m_a2 - m_b2 * output;

                buffer[i] = (float)output;
            }
        }

        /// <summary>Process an number of samples with a time varying modulation
        /// All samples are processed in-place, so your samples' values will be
        /// overwritten and replaced with the corresponding filtered output.
        /// </summary>
        /// <param name="buffer">The buffer containing your samples.</param>
        /// <param name="cutOffFreq">the modulation of the cutoff frequency</param>
        /// <param name="q">the modulation of the Q</param>
		/// <param name="a2kRate">The sampling rate of the modulation</param>
        public void Process(float[] buffer, float[] cutOffFreq, float[] q, int a2kRate = 1)
        {
            // buffer must hold at least cutOffFreq.Length * a2kRate samples, and q at least
            // cutOffFreq.Length entries. Each control value covers a2kRate consecutive samples.
            // With a2kRate 0 the double division gives infinity and no samples are processed.
            double interp = 1.0 / a2kRate;
            int index = 0;

            for (int i = 0; i < cutOffFreq.Length; i++)
            {
                double currCut = m_Fc;
                double destCut = cutOffFreq[i];
                double currQ = m_Q;
                double destQ = q[i];

                // When the control value has not moved, the coefficients are computed once and
                // held for the whole block.
                if (currCut == destCut && currQ == destQ)
                {
                    m_Q = destQ;
                    m_Fc = destCut;

                    UpdateBiquadCoefficients();
                    for (int j = 0; j < a2kRate; j++)
                    {
                        double input = buffer[index];
                        double output = input * m_a0 + m_z1;
                        m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                        m_z2 = input * m_a2 - m_b2 * output;

                        buffer[index] = (float)output;
                        index++;
                    }
                }
                else
                {
                    for (int j = 0; j < a2kRate; j++)
                    {
                        // Ratios run from 1/a2kRate to 1, e.g. a2kRate 4 gives 0.25, 0.5, 0.75,
                        // 1.0. The last sample of the block lands exactly on the target, and the
                        // next block starts from it. Coefficients are recomputed on every sample
                        // of a ramp.
                        double currRatio = interp * (j + 1);
                        double currInvRatio = 1.0 - currRatio;

                        m_Q = currQ * currInvRatio + destQ * currRatio;
                        m_Fc = currCut * currInvRatio + destCut * currRatio;
                        UpdateBiquadCoefficients();

                        double input = buffer[index];
                        double output = input * m_a0 + m_z1;
                        m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                        m_z2 = input * m_a2 - m_b2 * output;

                        buffer[index] = (float)output;
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Interleaved variant. For each frame only the first channel (index * channel) is
        /// filtered, and its output is copied to every channel of that frame. buffer must hold at
        /// least cutOffFreq.Length * a2kRate * channel samples.
        /// </summary>
        public void Process(float[] buffer, float[] cutOffFreq, float[] q, int a2kRate, int channel)
        {

            double interp = 1.0 / a2kRate;
            int index = 0;

            for (int i = 0; i < cutOffFreq.Length; i++)
            {
                double currCut = m_Fc;
                double destCut = cutOffFreq[i];
                double currQ = m_Q;
                double destQ = q[i];

                if (currCut == destCut && currQ == destQ)
                {
                    m_Q = destQ;
                    m_Fc = destCut;

                    UpdateBiquadCoefficients();
                    for (int j = 0; j < a2kRate; j++)
                    {
                        int bIndex = index * channel;
                        double input = buffer[bIndex];
                        double output = input * m_a0 + m_z1;
                        m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                        m_z2 = input * m_a2 - m_b2 * output;
                        for (int k = 0; k < channel; k++)
                        {
                            buffer[bIndex + k] = (float)output;
                        }
                        index++;
                    }
                }
                else
                {
                    for (int j = 0; j < a2kRate; j++)
                    {
                        double currRatio = interp * (j + 1);
                        double currInvRatio = 1.0 - currRatio;

                        m_Q = currQ * currInvRatio + destQ * currRatio;
                        m_Fc = currCut * currInvRatio + destCut * currRatio;
                        UpdateBiquadCoefficients();

                        int bIndex = index * channel;
                        double input = buffer[bIndex];
                        double output = input * m_a0 + m_z1;
                        m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                        m_z2 = input * m_a2 - m_b2 * output;

                        for (int k = 0; k < channel; k++)
                        {
                            buffer[bIndex + k] = (float)output;
                        }

                        index++;
                    }
                }
            }
        }

        /// <summary>Evaluate the frequency response of the biquad by specifying the filter's coefficients and returning the magnitude at a given frequency.
        /// Used for plotting the frequency response of the filter. Useful for if you are creating a GUI using this filter!
        /// </summary>
        /// <param name="freq">The frequency to get the information about.</param>
        /// <param name="sampleRate">The sample rate.</param>
        /// <param name="a0">Output gain coefficients.</param>
        /// <param name="a1">a1.</param>
        /// <param name="a2">a2.</param>
        /// <param name="b1">b1.</param>
        /// <param name="b2">b2.</param>
        /// <returns>The magnitude in decibels at a given frequency.</returns>
        public double Evaluate(double freq, double sampleRate, double a0, double a1, double a2, double b1, double b2)
        {
            // Evaluates H at z = e^(j·2π·freq/sampleRate) using the same coefficient convention as
            // FilterCoeff, with the leading denominator term taken as 1. A magnitude of zero gives
            // negative infinity dB.
            double frequency = 2.0 * Math.PI * freq / sampleRate;
            double cosFreq = Math.Cos(-frequency);
            double cosDoubleFreq = Math.Cos(-2.0 * frequency);
            double sinFreq = Math.Sin(-frequency);
            double sinDoubleFreq = Math.Sin(-2.0 * frequency);

            double phi1 = a0 + a1 * cosFreq + a2 * cosDoubleFreq;
            double phi2 = a1 * sinFreq + a2 * sinDoubleFreq;
            double phi3 = 1 + b1 * cosFreq + b2 * cosDoubleFreq;
            double phi4 = b1 * sinFreq + b2 * sinDoubleFreq;
            double phi5 = phi3 * phi3 + phi4 * phi4;
            // Complex division (phi1 + j·phi2) / (phi3 + j·phi4), done by multiplying by the
            // conjugate of the denominator.
            double realFilterValue = (phi1 * phi3 + phi2 * phi4) / phi5;
            double imagFilterValue = (phi2 * phi3 - phi1 * phi4) / phi5;
            double magintudeFilter = Math.Sqrt(realFilterValue * realFilterValue + imagFilterValue * imagFilterValue);
            double phaseFilter = Math.Atan2(imagFilterValue, realFilterValue);
            double magdB = 20 * Math.Log10(magintudeFilter);

            return magdB;
        }

        /// <summary>
        /// The possible filter types for the biquad filter.
        /// </summary>
        public enum Type
        {
            Lowpass,
            Highpass,
            Bandpass,
            Notch,
            Peak,
            Lowshelf,
            Highshelf
        };

    }
}
