/*
 * Holds analysis state for up to four signals. Each signal keeps a 256-sample buffer from which a
 * waveform view, a magnitude spectrum and a level are read.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    public class ModularAnalyzer
    {
        const uint kMaxInputs = 4;

        bool m_bActive = false;
        uint m_numInputs = kMaxInputs;
        /// <summary>
        /// The array starts with four null slots, and Input objects must be assigned before use.
        /// </summary>
        Input[] m_inputs = new Input[kMaxInputs];

        System.Drawing.Color[] m_inputColors;

        public bool IsActive { get { return m_bActive; } set { m_bActive = value; } }
        /// <summary>
        /// Values above kMaxInputs are clamped, so setting 10 gives 4.
        /// </summary>
        public uint NumInputs { get { return m_numInputs; } set { m_numInputs = Math.Min(value, kMaxInputs); } }
        public System.Drawing.Color[] InputColors { get { return m_inputColors; } set { m_inputColors = value; } }
        public Input[] Inputs { get { return m_inputs; } set { m_inputs = value; } }

        public class Input
        {
            const uint kSizeBuffer = 256;

            /// <summary>
            /// Both start as Guid.Empty and -1 until assigned.
            /// </summary>
            System.Guid m_sourceModule = System.Guid.Empty;
            int m_sourcePlug = -1;

            float[] m_buffer = new float[kSizeBuffer];
            float[] m_waveform = new float[kSizeBuffer];
            Spectrum m_spectrum;
            float m_level;
            uint m_index = 0;

            public Guid SourceModule { get { return m_sourceModule; } set { m_sourceModule = value; } }
            public int SourcePlug { get { return m_sourcePlug; } set { m_sourcePlug = value; } }

            /// <summary>
            /// m_spectrum is set only here, from the current buffer contents, so GetSpectrum needs
            /// a prior SetInput call.
            /// </summary>
            public void SetInput(float value)
            {
                // get magnitude spectrum
                m_spectrum = Fourier.MagnitudeSpectrum(m_buffer);
            }

            public float[] GetWaveform()
            {
                // Unrolls the ring buffer starting at m_index and wrapping to 0. With m_index 250
                // the result is buffer[250..255] followed by buffer[0..249]. The same m_waveform
                // array is returned on every call.
                uint index = m_index;

                for (uint i = 0; i < m_waveform.Length; ++i)
                {
                    m_waveform[i] = m_buffer[index++];
                    
                    if (index == m_buffer.Length)
                        index = 0;
                }

                return m_waveform;                
            }

            public float[] GetSpectrum()
            {
                return m_spectrum.Magnitudes;  
            }

            public float GetLevel()
            {
                return m_level;
            }
        }
    }
}
