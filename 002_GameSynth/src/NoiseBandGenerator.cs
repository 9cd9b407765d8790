/*
 * Holds fixed noise-band presets and turns them into the two list forms the rest of the program
 * uses. Each preset method builds and returns a new array of band descriptions, each with an
 * amplitude, a frequency and a bandwidth. Every shown preset uses amplitude 1.0 and frequencies
 * between 0.1 and 0.9. Either converter walks such an array in order and makes one DSP.NoiseBand
 * or one PeakData per entry, so each list keeps the array's order and length.
 */
using System.Collections.Generic;

namespace GameSynth
{
    public static class NoiseBandGenerator
    {
        /// <summary>
        /// Plain value type describing one band; because it is a struct, taking an element out of a
        /// preset array copies all three fields.
        /// </summary>
        public struct NoiseBandData
        {
            public float Amplitude;

            public float Frequency;
		
            public float BandWidth;
        }

        /// <summary>
        /// Each preset method allocates its array on every call, so a caller may edit the returned
        /// entries without changing what later calls return; here both bands have zero bandwidth.
        /// </summary>
        public static NoiseBandGenerator.NoiseBandData[] Flexible()
        {
            return new NoiseBandGenerator.NoiseBandData[] {
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.0f,
                        Frequency = 0.1f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.0f,
                        Frequency = 0.9f,
                    }
                   };
        }
		
        /// <summary>
        /// Three narrow bands of equal width 0.01, placed between 0.5 and 0.8.
        /// </summary>
        public static NoiseBandGenerator.NoiseBandData[] Thin()
        {
            return new NoiseBandGenerator.NoiseBandData[] {
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.01f,
                        Frequency = 0.5f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.01f,
                        Frequency = 0.7f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.01f,
                        Frequency = 0.8f,
                    }
                   };
        }
		
        /// <summary>
        /// Two bands of unequal width: the lower band at 0.3 is three times as wide as the one at
        /// 0.5.
        /// </summary>
        public static NoiseBandGenerator.NoiseBandData[] Strong()
        {
            return new NoiseBandGenerator.NoiseBandData[] {
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.3f,
                        Frequency = 0.3f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.1f,
                        Frequency = 0.5f,
                    }
                   };
        }
		
        /// <summary>
        /// Uses the same frequencies as Thin, but every band is far wider, and the highest band is
        /// the widest at 0.5.
        /// </summary>
        public static NoiseBandGenerator.NoiseBandData[] Stronger()
        {
            return new NoiseBandGenerator.NoiseBandData[] {
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.3f,
                        Frequency = 0.5f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.3f,
                        Frequency = 0.7f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.5f,
                        Frequency = 0.8f,
                    }
                   };
        }
		
        /// <summary>
        /// Three broad bands spread from 0.2 to 0.8, with the middle one widest at 0.6.
        /// </summary>
        public static NoiseBandGenerator.NoiseBandData[] Powerful()
        {
            return new NoiseBandGenerator.NoiseBandData[] {
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.5f,
                        Frequency = 0.2f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.6f,
                        Frequency = 0.5f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.5f,
                        Frequency = 0.8f,
                    }
                   };
        }
		
        /// <summary>
        /// Two bands; the first has bandwidth 1.0, the largest value in any preset here.
        /// </summary>
        public static NoiseBandGenerator.NoiseBandData[] Invincible()
        {
            return new NoiseBandGenerator.NoiseBandData[] {
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 1.0f,
                        Frequency = 0.3f,
                    },
                    new NoiseBandGenerator.NoiseBandData()
                    {
                        Amplitude = 1.0f,
                        BandWidth = 0.6f,
                        Frequency = 0.6f,
                    }
                   };
        }
		

        /// <summary>
        /// Converts preset rows to DSP bands in array order; an empty array gives an empty list,
        /// and a null array throws when the foreach starts.
        /// </summary>
        public static List<DSP.NoiseBand> GetNoiseBandList(NoiseBandGenerator.NoiseBandData[] rowData)
        {
            List<DSP.NoiseBand> noiseBandsList = new List<DSP.NoiseBand>();
            foreach (NoiseBandGenerator.NoiseBandData d in rowData)
            {
                // The constructor takes frequency, then bandwidth, then amplitude, which is not
                // the order the struct declares its fields.
                noiseBandsList.Add(new DSP.NoiseBand(d.Frequency, d.BandWidth, d.Amplitude));
            }

            return noiseBandsList;
        }

        /// <summary>
        /// Converts the same rows into peaks with frequency on X, amplitude on Y and bandwidth as
        /// the width; for example, Thin's first row becomes Position (0.5, 1.0) with Width 0.01.
        /// </summary>
        public static List<PeakData> GetPeakDataList(NoiseBandGenerator.NoiseBandData[] rowData)
        {
            List<PeakData> peakList = new List<PeakData>();
            foreach (NoiseBandGenerator.NoiseBandData d in rowData)
            {
                peakList.Add(new PeakData() { Position = new System.Drawing.PointF(d.Frequency, d.Amplitude), Width = d.BandWidth });
            }

            return peakList;
        }
    }
}
