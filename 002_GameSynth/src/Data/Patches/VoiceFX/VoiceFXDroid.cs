/*
 * Feeds each block through a Droid processor whose settings are fixed at Initialize, except
 * Tuning, which is read again with modulation every block. Initialize scales Variation and
 * Smoothness from percent and casts the Voice Type choice to Droid.VoiceType. It takes a random
 * seed from the patch's input rack before building the processor at the global sample rate.
 * Process passes the processor the tuning buffer and control rate, and Terminate calls the
 * processor's own Terminate before dropping it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
    [VoiceFXEffect(EffectTypes.AudioProcessor)]
    public class VoiceFXDroid : VoiceFXEffect
    {
        bool m_isProcessing;
        Droid m_droid;

        Dictionary<string, GeneralParameterInfo> m_parameterMap;

        /// <summary>
        /// Control-rate tuning values in cents, refilled every block.
        /// </summary>
        float[] m_tunningBuffer;


        public override Image Icon { get { return Properties.Resources.GS_VoiceFX_LB_Icon_Droid; } }
        public override bool IsProcessing { get { return m_isProcessing; } }

        public VoiceFXDroid()
            : base()
        {
            m_name = "Droid";
            
            m_parameters.Add("Variation", new VoiceFXNumberParameter("Variation",
                                                                     "Variation of the droid's speech",
                                                                     "%", 50.0f, 0.0f, 100.0f,
                                                                     NumberParameter.NumberType.Integer,
                                                                     NumberParameter.Scale.Linear,
                                                                     VoiceFXParameter.ModulationFlags.None,
                                                                     VoiceFXParameter.NoFlags));
            m_parameters.Add("Smoothness", new VoiceFXNumberParameter("Smoothness",
                                                                      "Smoothness of the droid's speech",
                                                                      "%", 50.0f, 0.0f, 100.0f,
                                                                      NumberParameter.NumberType.Integer,
                                                                      NumberParameter.Scale.Linear,
                                                                      VoiceFXParameter.ModulationFlags.None,
                                                                      VoiceFXParameter.NoFlags));
            m_parameters.Add("Tuning", new VoiceFXNumberParameter("Tuning",
                                                                      "The tuning",
                                                                      "cents", 0.0f, -2400.0f, 2400.0f,
                                                                      NumberParameter.NumberType.Integer,
                                                                      NumberParameter.Scale.Linear,
                                                                      VoiceFXParameter.ModulationFlags.Modulable,
                                                                      VoiceFXParameter.AllFlags));

            // The choice index is cast directly to Droid.VoiceType, so this list must follow the
            // enum's order; the default is the index of VoiceType.Any.
            m_parameters.Add("Voice Type", new EnumParameter("Voice Type", "The type of the input vocie", "",
                                                             (int)GameSynth.DSP.Droid.VoiceType.Any, new string[] { "Male", "Female", "Any", "Children" },
                                                             VoiceFXParameter.NoFlags));

        }

        public override bool Initialize(Patch patch)
        {
            m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

            GameSynth.DSP.Droid.VoiceType voiceType
                = (GameSynth.DSP.Droid.VoiceType)patch.GetEnumParameterValueFromInfo(m_parameterMap["Voice Type"]);

            // Variation : 15 -> 100 %
            float variation = m_parameterMap["Variation"].CurrentValue * 0.0085f + 0.15f;

            // Smoothness
            float smoothness = m_parameterMap["Smoothness"].CurrentValue * 0.01f;


            // Random seed
            int randomSeed = (patch as VoiceFXPatch).GetSeedFromInputRack();

            // Example: Variation 50 gives 50 * 0.0085 + 0.15 = 0.575 and Smoothness 50 gives 0.5.
            // A patch that is not a VoiceFXPatch makes the seed call above throw. The unmodulated
            // Tuning value is given here, and Process also supplies per-block tuning values.
            m_droid = new Droid(voiceType,
                                m_parameterMap["Tuning"].CurrentValue,
                                variation,
                                smoothness,
                                randomSeed,
                                Globals.Settings.SampleRate);

           

            // Sized by the patch to hold one value per control-rate step of a block.
            m_tunningBuffer = patch.MakeControlRateBuffer();

            return true;
        }

        public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
        {
            // Empty input leaves the processor idle and reports zero frames; no tail is generated.
            m_isProcessing = inputLength > 0;

            if (m_isProcessing)
            {
                VoiceFXPatch vfxPatch = patch as VoiceFXPatch;

                // Retrieve tunning array
                GeneralParameterInfo paramInfo = m_parameterMap["Tuning"];
                vfxPatch.GetParameterValuesFromInfo(paramInfo, m_tunningBuffer);
                vfxPatch.GetModulationValues(paramInfo, m_tunningBuffer);

                // Receives the input length, the channel count and the modulated tuning buffer,
                // together with a2kRate.
                m_droid.Process(audioData, inputLength, channel, m_tunningBuffer, a2kRate);
            }

            processedLength = inputLength;
        }

        public override bool Terminate()
        {
            // The null check lets Terminate run even if Initialize never created a processor.
            if (m_droid != null)
            {
                m_droid.Terminate();
            }

            m_droid = null;
            m_tunningBuffer = null;
            m_parameterMap = null;
            return true;
        }
    }
}
