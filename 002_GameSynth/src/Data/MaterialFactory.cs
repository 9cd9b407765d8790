/*
 * Generates randomized Material instances from five built-in templates (glass, metal1, metal2,
 * wood, grains) that the constructor registers. CreateMaterial looks up a template by name and
 * draws each noise and mode parameter uniformly between the template's min and max. It also adds
 * pitch modulation for metal1 and glass by name. Both GetRandomValue overloads use m_random, which
 * CreateMaterial replaces with a new Random before any draw.
 */
using System;
using System.Collections.Generic;

using GameSynth.DSP;

namespace GameSynth.Data
{
    public class MaterialFactory
    {
        /// <summary>
        /// Keyed by the same string passed as the template name; the default comparer is
        /// case-sensitive, and adding a name twice throws.
        /// </summary>
        private Dictionary<string, MaterialTemplate> m_materialTemplates = new Dictionary<string, MaterialTemplate>();

        private Random m_random;

        public MaterialFactory()
        {
            // Arguments follow the MaterialTemplate constructor order: the modes flag, then the
            // mode count, frequency, amplitude and damping pairs, then the noise flag, then the
            // noise duration, hard amp, soft amp, soft density, soft attenuation, frequency and
            // bandwidth pairs.
            m_materialTemplates.Add("glass",
              new MaterialTemplate("glass",
                   true, 2, 5, 2452, 3562, 0.6f, 0.9f, 0.3f, 1.0f,
                   false, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 1.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f
              ));

            m_materialTemplates.Add("metal1",
              new MaterialTemplate("metal1",
                     true, 8, 15, 100, 400, 0.7f, 0.9f, 0.7f, 1.0f,
                     false, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 1.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f
              ));

            m_materialTemplates.Add("metal2",
              new MaterialTemplate("metal2",
                   true, 10, 27, 10, 1200, 0.5f, 0.8f, 0.4f, 0.7f,
                   false, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 1.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f
              ));

            // Wood is the only template with both parts on; its hard-amp range of 0.4 to 0.7 never
            // gives 0, so it always gets one noise band and the hard envelope.
            m_materialTemplates.Add("wood",
              new MaterialTemplate("wood",
                  true, 10, 20, 232, 676, 0.5f, 1.0f, 0.8f, 1.0f,
                  true, 0.2f, 0.5f, 0.4f, 0.7f, 0.0f, 0.0f, 1.0f, 1.0f, 0.0f, 0.0f, 0.1f, 0.4f, 0.01f, 0.4f
              ));

            // Grains has modes off and a hard-amp range of 0 to 0, so it always takes the
            // half-sine envelope with no noise bands.
            m_materialTemplates.Add("grains",
              new MaterialTemplate("grains",
                   false, 0, 0, 0, 0, 0, 0, 0, 0,
                   true, 0.2f, 0.6f, 0.0f, 0.0f, 0.3f, 0.7f, 1.0f, 100.0f, 0.0f, 100.0f, 0.1f, 0.4f, 0.01f, 0.4f
              ));
        }

        public MaterialTemplate GetMaterialTemplate(string name)
        {
            // An unknown name returns null here, unlike CreateMaterial.
            if (m_materialTemplates.ContainsKey(name))
            {
                return m_materialTemplates[name];
            }

            return null;
        }

        public void CreateMaterial(string name, out Material material)
        {
            material = new Material();
            m_random = new Random();

            // The indexer throws KeyNotFoundException for a name not registered in the
            // constructor.
            MaterialTemplate template = m_materialTemplates[name];

            if (template.NoiseOn)
            {
                material.HardImpactLevel = GetRandomValue(template.NoiseMinHardAmp, template.NoiseMaxHardAmp);
                material.SoftImpactLevel = GetRandomValue(template.NoiseMinSoftAmp, template.NoiseMaxSoftAmp);
                material.SoftImpactDensity = GetRandomValue(template.NoiseMinSoftDensity, template.NoiseMaxSoftDensity);
                material.SoftImpactAttenuation = GetRandomValue(template.NoiseMinSoftAttenuation, template.NoiseMaxSoftAttenuation);
                material.NoiseDuration = GetRandomValue(template.NoiseMinDuration, template.NoiseMaxDuration);

                material.NoiseBands = new List<NoiseBand>();

                // Only a hard-amp range whose lower bound is 0 can reach the else branch; grains'
                // 0 to 0 range always does.
                if (material.HardImpactLevel != 0f)
                {
                    float amplitude = GetRandomValue(0.7f, 1.0f);
                    float bandWidth = GetRandomValue(0.1f, 0.5f);
                    float centerFrequency = GetRandomValue(0.2f, 0.7f);

                    material.NoiseBands.Add(new NoiseBand(centerFrequency, bandWidth, amplitude));

                    material.NoiseEnvelope = EnvelopeUtils.Presets.HardExponentialRelease();
                }
                else
                {
                    material.NoiseBands = new List<NoiseBand>();
                    material.NoiseEnvelope = EnvelopeUtils.Presets.HalfSineRelease();
                }
            }
            else
            {
                // The other noise fields stay at 0 and NoiseEnvelope stays null.
                material.HardImpactLevel = 0f;
                material.NoiseBands = new List<NoiseBand>();
            }

            List<Mode> modes = new List<Mode>();

            if (template.ModesOn)
            {
                if (name == "metal1")
                {
                    material.ModesModAmount = GetRandomValue(0.1f, 0.4f);
                    material.ModesModRate = GetRandomValue(0.1f, 2f);
                }

                if (name == "glass")
                {
                    if (GetRandomValue(0f, 1f) > 0.5f)
                    {
                        material.ModesModAmount = GetRandomValue(0f, 0.025f);
                        material.ModesModRate = GetRandomValue(0f, 2f);
                    }
                }

                // The upper bound is exclusive, so glass's 2 to 5 gives 2, 3 or 4 modes.
                ushort numModes = GetRandomValue(template.MinModes, template.MaxModes);

                // Make a bank of bandpass filters for playback
                for (int i = 0; i < numModes; i++)
                {
                    float frequency = GetRandomValue(template.ModesMinFreq, template.ModesMaxFreq);
                    float amplitude = GetRandomValue(template.ModesMinAmp, template.ModesMaxAmp);
                    float damping = GetRandomValue(template.ModesMinDamp, template.ModesMaxDamp);

                    Mode mode = new Mode(frequency, damping, amplitude);
                    mode.Envelope = null;

                    modes.Add(mode);
                }

                // Overall amplitude and damping are drawn again from the same ranges,
                // independently of the per-mode values.
                material.ModesAmplitude = GetRandomValue(template.ModesMinAmp, template.ModesMaxAmp);
                material.ModesDamping = GetRandomValue(template.ModesMinDamp, template.ModesMaxDamp);

                material.ModesBasePitch = template.ModesMinFreq;
                material.ModesPitchSpread = template.ModesMaxFreq - template.ModesMinFreq;
            }

            material.Modes = modes;
        }

        private ushort GetRandomValue(ushort min, ushort max)
        {
            // Random.Next(n) returns 0 to n-1, so the result lies in [min, max). Equal bounds give
            // min, and max below min makes Next throw ArgumentOutOfRangeException.
            return (ushort)(min + m_random.Next(max - min));
        }

        private float GetRandomValue(float min, float max)
        {
            // Uniform in [min, max): for 0.4 to 0.7 a NextDouble of 0.5 gives 0.55.
            return min + (float)(m_random.NextDouble() * (max - min));
        }
    }
}
