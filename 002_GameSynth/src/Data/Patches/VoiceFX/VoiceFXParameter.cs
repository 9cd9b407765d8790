using System;
using GameSynth.Export;

namespace GameSynth.Data.Patches.VoiceFX
{
    public abstract class VoiceFXParameter : Parameter
    {
        [Flags]
        public enum ModulationFlags : int
        {
            None = 0x0000,
            Modulable = 0x0001
        }

        /// <summary>
        /// The modulation source enum. This must be identical to the one defined in the DSPEngine
        /// </summary>
        public enum Modulations
        {
            Amplitude,
            Pitch,
            Noisiness,
            LFO1,
            LFO2,
            Envelope1,
            Envelope2,
            SketchPad_X,
            SketchPad_Y,
            SketchPad_Pressure,
            /// <summary>
            /// None follows SketchPad_Pressure (9), so it is also the next value in sequence.
            /// </summary>
            None = 10
        }

        protected ModulationFlags m_modulationFlags;

        /// <summary>
        /// The modulation parameter flags to indicate this parameter modulation availability
        /// </summary>
        public ModulationFlags ModulationParamFlags
        {
            get { return m_modulationFlags; }
            set { m_modulationFlags = value; }
        }

        protected Modulations m_modulationSource = Modulations.None;

        /// <summary>
        /// The modulation source Modular applied to this parameter
        /// </summary>
        public Modulations ModulationSource
        {
            get { return m_modulationSource; }
            set { m_modulationSource = value; }
        }

        protected float m_modulationAmount = 1f;

        /// <summary>
        /// The modulation amount of the ModulationSource
        /// </summary>
        public float ModulationAmount
        {
            get { return m_modulationAmount; }
            set { m_modulationAmount = value; }
        }

        /// <summary>
        /// The indicator telling if this parameter can be modulated 
        /// </summary>
        public bool IsModulable { get { return (m_modulationFlags & ModulationFlags.Modulable) != 0; } }

        /// <summary>
        /// Copies only the source and amount. The modulation flags are not copied.
        /// </summary>
        protected void SetMoudlationDataFromParameter(Parameter parameter)
        {
            VoiceFXParameter temp = parameter as VoiceFXParameter;

            if (temp != null)
            {
                this.m_modulationAmount = temp.m_modulationAmount;
                this.m_modulationSource = temp.m_modulationSource;
            }
        }
    }
}
