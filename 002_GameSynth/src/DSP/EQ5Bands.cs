/*
 * A five-band equalizer that runs a signal through a list of MultiTypesEQFilter objects in list
 * order. In the per-sample path, a linear input gain is applied before the chain and an output
 * gain after it. The default constructor builds the list from the first preset curve, and
 * UseCurvePreset swaps in fresh filters built from another curve. The Update methods edit one
 * filter by index and then call Refresh, or ChangeType for a type change, on it. WriteBinary saves
 * the two gains and the coefficients of enabled filters only, so the saved data depends on the
 * Enable flags at the moment of the call.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using GameSynth.Export;

namespace GameSynth.DSP
{
    /// <summary>
    /// Indices passed to the per-filter methods are positions in Filters. The List indexer throws
    /// ArgumentOutOfRangeException for an index outside 0 to Count-1, so with the default five
    /// filters the valid indices are 0 to 4.
    /// </summary>
    public class EQ5Bands : AbstractEQ
    {
        /// <summary>
        /// Five preset curves, each a list of five filter definitions in the same band order: a low
        /// shelf at 100, bells at 500, 1000 and 5000, and a high shelf at 10000. UseCurvePreset
        /// picks a curve by the integer value of the preset enum, so the order of these lists must
        /// match that enum's order. The curves differ only in the shelves' Gain and Q.
        /// </summary>
        private static readonly List<List<MultiTypesEQFilterBuilder>> m_presetCurves = new List<List<MultiTypesEQFilterBuilder>>()
        {
            /*Selective*/
            new List<MultiTypesEQFilterBuilder>()
            {
                new MultiTypesEQFilterBuilder()
                {
                    // The first curve sets every band's Gain to 0 and Q to 1, and it is the curve
                    // the default constructor loads.
                    Enable = true,
                    Frequency = 100,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.LowShelf,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 500,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 1000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 5000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 10000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.HighShelf,
                }
            },
            /*Muffled*/
            new List<MultiTypesEQFilterBuilder>()
            {
                new MultiTypesEQFilterBuilder()
                {
                    // Muffled cuts the low shelf with Gain -10 and Q 0.707 and leaves every other
                    // band at Gain 0.
                    Enable = true,
                  Frequency = 100,
                    Gain = -10,
                    Q = 0.707f,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.LowShelf,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 500,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 1000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 5000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 10000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.HighShelf,
                }
            },
            /*Bassy*/
            new List<MultiTypesEQFilterBuilder>()
            {
                new MultiTypesEQFilterBuilder()
                {
                    // Bassy differs from Muffled only in the sign of the low shelf gain: +10
                    // instead of -10.
                    Enable = true,
                    Frequency = 100,
                    Gain = 10,
                    Q = 0.707f,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.LowShelf,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 500,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 1000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 5000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 10000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.HighShelf,
                }
            },
            /*Trebly*/
            new List<MultiTypesEQFilterBuilder>()
            {
                new MultiTypesEQFilterBuilder()
                {
                    // Here the low shelf is flat, and the change sits on the high shelf at the end
                    // of this list, with Gain -10 and Q 0.707.
                    Enable = true,
                    Frequency = 100,
                    Gain = 0,
                    Q = 0.707f,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.LowShelf,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 500,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 1000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 5000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 10000,
                    Gain = -10,
                    Q = 0.707f,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.HighShelf,
                }
            },
            /*Tinny*/
            new List<MultiTypesEQFilterBuilder>()
            {
                new MultiTypesEQFilterBuilder()
                {
                    // This mirrors the previous curve: the high shelf at the end of this list gets
                    // Gain +10 instead of -10.
                    Enable = true,
                    Frequency = 100,
                    Gain = 0,
                    Q = 0.707f,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.LowShelf,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 500,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 1000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 5000,
                    Gain = 0,
                    Q = 1,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.Bell,
                },
                new MultiTypesEQFilterBuilder()
                {
                    Enable = true,
                    Frequency = 10000,
                    Gain = 10,
                    Q = 0.707f,
                    Type = GameSynth.DSP.MultiTypesEQFilter.FilterType.HighShelf,
                }
            }
        };

        /// <summary>
        /// The Filters setter stores the given list itself, so later edits made through the Update
        /// methods act on the caller's list.
        /// </summary>
        private List<MultiTypesEQFilter> m_filters;
        /// <summary>
        /// Linear multiplier that Tick applies after the last enabled filter.
        /// </summary>
        private float m_outputGain;
        /// <summary>
        /// Linear multiplier that Tick applies before the first enabled filter.
        /// </summary>
        private float m_inputGain;

        public override List<MultiTypesEQFilter> Filters
        {
            get { return m_filters; }
            set { m_filters = value; }
        }

        public override float InputGain
        {
            get { return m_inputGain; }
            set { m_inputGain = value; }
        }

        public override float OutputGain
        {
            get { return m_outputGain; }
            set { m_outputGain = value; }
        }

        /// <summary>
        /// Copy constructor that rebuilds each filter through the MultiTypesEQFilter copy
        /// constructor, so the new equalizer holds new filter objects instead of sharing the
        /// other's list.
        /// </summary>
        public EQ5Bands(EQ5Bands other)
        {
            if (!other.Equals(this))
            {
                this.m_inputGain = other.InputGain;
                this.m_outputGain = other.OutputGain;

                this.m_filters = new List<MultiTypesEQFilter>(5);

                // Disabled filters are copied too, which keeps the same count and order as the
                // source.
                foreach (var filter in other.Filters)
                {
                    m_filters.Add(new MultiTypesEQFilter(filter));
                }
            }
        }

        /// <summary>
        /// Loads preset curve 0 and sets both gains to 1, so Tick starts as the chain of that
        /// curve's filters with no extra scaling.
        /// </summary>
        public EQ5Bands()
        {
            this.m_filters = new List<MultiTypesEQFilter>(5);
            {
                foreach (var filterDef in m_presetCurves[0])
                {
                    m_filters.Add(new MultiTypesEQFilter(filterDef));
                }
                InputGain = 1f;
                OutputGain = 1f;
            }
        }

        /// <summary>
        /// Each enabled filter takes the previous one's output, in list order, and disabled filters
        /// are skipped. Example: an input of 0.5 with InputGain 2 enters the chain as 1.0; if no
        /// filter is enabled and OutputGain is 0.5, the result is 0.5.
        /// </summary>
        public override float Tick(float input)
        {
            float returnVal = input * m_inputGain;
            foreach (var filter in m_filters)
            {
                if (filter.Enable)
                {
                    returnVal = filter.Process(returnVal);
                }
            }
            return returnVal * m_outputGain;
        }

        /// <summary>
        /// Filters audioData in place through each enabled filter in turn, passing inputLength,
        /// channel and a2kRate straight to MultiTypesEQFilter.Process. Unlike Tick, this path does
        /// not multiply by InputGain or OutputGain.
        /// </summary>
        public override void Process(float[] audioData, int inputLength, int channel, int a2kRate)
        {
            foreach (var filter in m_filters)
            {
                if (filter.Enable)
                {
                    filter.Process(audioData, inputLength, channel, a2kRate);
                }
            }
        }

        /// <summary>
        /// Replaces every filter with a new one built from the chosen curve, so earlier edits and
        /// Enable flags are discarded. The loop runs to m_filters.Count and reads the curve with
        /// the same index, so the list must not hold more filters than the curve's five entries.
        /// </summary>
        public override void UseCurvePreset(AbstractEQ.CurvePreset preset)
        {
            int curveIndex = (int)preset;
            for (int i = 0; i < m_filters.Count; i++)
            {
                m_filters[i] = new MultiTypesEQFilter(m_presetCurves[curveIndex][i]);
            }
        }

        /// <summary>
        /// The property is written first and Refresh is called after it, so Refresh runs with the
        /// new frequency. The same order holds in the other Update methods.
        /// </summary>
        public override void UpdateFrequency(int index, float frequency)
        {
            m_filters[index].Frequency = frequency;
            m_filters[index].Refresh();
        }

        public override void UpdateGain(int index, float gain)
        {
            m_filters[index].Gain = gain;
            m_filters[index].Refresh();
        }

        /// <summary>
        /// Sets gain and frequency together before a single Refresh call, instead of the two calls
        /// that UpdateGain followed by UpdateFrequency would make.
        /// </summary>
        public override void UpdateFilter(int index, float gain, float frequency)
        {
            m_filters[index].Gain = gain;
            m_filters[index].Frequency = frequency;
            m_filters[index].Refresh();
        }

        public override void UpdateFilter(int index, float gain, float frequency, float Q)
        {
            m_filters[index].Gain = gain;
            m_filters[index].Frequency = frequency;
            m_filters[index].Q = Q;
            m_filters[index].Refresh();
        }

        public override void UpdateQ(int index, float Q)
        {
            m_filters[index].Q = Q;
            m_filters[index].Refresh();
        }

        /// <summary>
        /// A type change goes through ChangeType rather than Refresh.
        /// </summary>
        public override void UpdateType(int index, MultiTypesEQFilter.FilterType type)
        {
            m_filters[index].Type = type;
            m_filters[index].ChangeType();
        }

        /// <summary>
        /// Only the flag changes here, and no Refresh is called. Tick, Process and WriteBinary read
        /// the flag on each call, so the change takes effect from their next call.
        /// </summary>
        public override void EnableFilter(int index, bool isEnabled)
        {
            m_filters[index].Enable = isEnabled;
        }

        public override float GetGain(int index)
        {
            return m_filters[index].Gain;
        }

        public override float GetFrequency(int index)
        {
            return m_filters[index].Frequency;
        }

        public override float GetQ(int index)
        {
            return m_filters[index].Q;
        }

        public override MultiTypesEQFilter.FilterType GetFilterType(int index)
        {
            return m_filters[index].Type;
        }

        public override bool IsEnableFilter(int index)
        {
            return m_filters[index].Enable;
        }

        /// <summary>
        /// Writes, in order, the input gain, the output gain, the count of enabled filters as a
        /// uint, each enabled filter's FilterCoefficients in list order, and then padding to
        /// context.Alignment. Example: with filters 1 and 3 disabled, the count is 3 and only three
        /// coefficient sets follow.
        /// </summary>
        public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            writer.Write(m_inputGain);
            writer.Write(m_outputGain);
            // The count is found in a first pass so that it can be written before the coefficient
            // data, which a reader must size by it.
            uint filtersCount = 0;
            foreach (var filter in m_filters)
            {
                if (filter.Enable)
                    filtersCount++;
            }
            writer.Write(filtersCount);
            foreach (var filter in m_filters)
            {
                if (filter.Enable)
                {
                    foreach (var coeff in filter.FilterCoefficients)
                    {
                        writer.Write(coeff);
                    }
                }
            }           
            writer.AlignToWord(context.Alignment);
        }
    }
}
