/*
 * Wraps the DSP vocoder as an audio module with modulator and carrier audio inputs, a detune
 * control input and one audio output. Initialize reads band count, levels, detune, resonance and
 * per-band levels from the parameters and builds a new DSP vocoder from them. Process feeds one
 * modulator and one carrier sample per call, together with the current detune, and writes the
 * vocoder's sample to output 0. Terminate drops the DSP vocoder, so Initialize must run before the
 * next Process.
 */
using System;
using System.Collections.Generic;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioProcessor)]
	public class Vocoder : Module
	{
        public const uint kMinBands = 8u;
        public const uint kMaxBands = 32u;

		public Vocoder()
		{
			m_name = "Vocoder";
			m_size = DEFAULT_SIZE;
			m_bIsDurationModifier = false;
			m_inputDefs.Add("modulator", new ModulePlug("modulator", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.25f, 0f)));
			m_inputDefs.Add("carrier", new ModulePlug("carrier", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.5f, 0f)));
			m_inputDefs.Add("detune", new ModulePlug("detune", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new System.Drawing.PointF(0.75f, 0f)));
			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new System.Drawing.PointF(0.5f, 1f)));
			// Bands is an integer between kMinBands and kMaxBands, 8 to 32, with 20 as the
			// default.
			m_parameters.Add("Bands", new NumberParameter("Bands", "Number of bands of the vocoder", "", 20.0f, kMinBands, kMaxBands, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			List<float> bandlevels = new List<float>();
			// One level per possible band, all set to 1, so the list covers the largest band
			// count.
			for (uint i = 0u; i < kMaxBands; i++)
				bandlevels.Add(1f);
			m_parameters.Add("Band Levels", new NumberListParameter("Band Levels", "Levels for each band of the vocoder", bandlevels, Parameter.Flags.Random));
			m_parameters.Add("External Carrier Level", new NumberParameter("Extrernal Carrier Level", "Level of the external carrier waveform", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.None));
			m_parameters.Add("Noise Level", new NumberParameter("Noise Level", "Level of the built-in noise generator", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
			m_parameters.Add("Synth Level", new NumberParameter("Synth Level", "Level of the built-in oscillator", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.Flags.Random));
			m_parameters.Add("Synth Detune", new NumberParameter("Synth Detune", "Detune of the built-in oscillator", "", 0.0f, -1200.0f, 1200.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Resonance", new NumberParameter("Resonance", "Resonance of the bandpass filters", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp01Center, Parameter.Flags.Random));

			m_bitmap = GameSynth.Properties.Resources.GSMI_Vocoder;
			CreateParameterNameList();
		} // end of Vocoder

		private GameSynth.DSP.Vocoder m_vocoder;
		private uint m_bands;
        /// <summary>
        /// Sized for kMaxBands here, but Initialize replaces it with a copy of the Band Levels
        /// list. Its length is then whatever that list holds, not m_bands.
        /// </summary>
        private float[] m_bandLevels = new float[kMaxBands];
		private float m_extCarrierLevel;
		private float m_noiseLevel;
		private float m_synthLevel;
		private float m_synthDetune = 0f;
		private float m_minDetune = 1f; 
		private float m_maxDetune = 1f; 
		private float m_resonance = 0f;

		public override bool IsProcessing()
		{
			return m_isProcessing;
		} // end of IsProcessing()

		public override bool IsInfinite()
		{
			return false;
		} // end of IsInfinite()

		public override void Initialize()
		{
			m_bands = (uint)((NumberParameter)m_parameters["Bands"]).GetRandomValue();
			m_extCarrierLevel = ((NumberParameter)m_parameters["External Carrier Level"]).GetRandomValue();
			m_noiseLevel = ((NumberParameter)m_parameters["Noise Level"]).GetRandomValue();
			m_synthLevel = ((NumberParameter)m_parameters["Synth Level"]).GetRandomValue();
			m_synthDetune = ((NumberParameter)m_parameters["Synth Detune"]).GetRandomValue();
			m_resonance = ((NumberParameter)m_parameters["Resonance"]).GetRandomValue();
            List<float> bandLevels = ((NumberListParameter)m_parameters["Band Levels"]).List;
            m_bandLevels = bandLevels.ToArray();
			// The detune range is read from the parameter itself, -1200 to 1200 as constructed, so
			// plug values can be mapped onto it in Process.
			m_minDetune = ((NumberParameter)m_parameters["Synth Detune"]).m_minValue;
			m_maxDetune = ((NumberParameter)m_parameters["Synth Detune"]).m_maxValue;

			// A new DSP vocoder is built on every Initialize from the fixed 55 and 7040 values,
			// the drawn band count and the resonance. The levels and detune are set on it
			// afterwards.
			m_vocoder = new GameSynth.DSP.Vocoder(
				55f,
				7040f,
				m_bands,
				m_resonance);

			m_vocoder.ExtCarrierLevel = m_extCarrierLevel;
			m_vocoder.NoiseLevel = m_noiseLevel;
			m_vocoder.SynthLevel = m_synthLevel;
			m_vocoder.SynthDetune = m_synthDetune;
			m_vocoder.BandLevels = m_bandLevels;
			
			m_isProcessing = false;
		} // end of Initialize()

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			m_isProcessing = patch.IsParentProcessing(0, ref inputInstances);

			float modSample = 0f;
			GetInputPlugValue(ref patch, 0, ref inputInstances, ref modSample);

			float carrierSample = 0f;
			GetInputPlugValue(ref patch, 1, ref inputInstances, ref carrierSample);

			// When the detune plug supplies a value, it is mapped onto the parameter's detune
			// range and kept in m_synthDetune. Otherwise the last value is reused: either the one
			// drawn in Initialize or the last mapped plug value.
			if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_synthDetune))
				m_synthDetune = MapInputValue(m_synthDetune, m_minDetune, m_maxDetune);

			// Detune goes to Tick on every sample, so plug changes take effect immediately.
			float outputSample = m_vocoder.Tick(modSample, carrierSample, m_synthDetune);

			patch.InstanceOutputs[calculationIndex, 0] = outputSample;
		} // end of Process()

		public override void Terminate()
		{
			m_vocoder = null;
		} // end of Terminate()
	} // end of class Vocoder
} // end of namespace GameSynth.Data.Patches.Modular
