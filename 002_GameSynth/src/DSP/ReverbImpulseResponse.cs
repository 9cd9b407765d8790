/*
 * Builds two curves for drawing a reverb, each with x scaled to 0..1: its early reflections and
 * the envelope of its tail. The reflections come from the reverb's own reflection data. The tail
 * is measured by feeding one impulse with Dry and Wet set to 1 and averaging the absolute output
 * over about 90 chunks. The original Dry and Wet are then restored and the reverb is muted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace GameSynth.DSP
{
    internal class ReverbImpulseResponse
    {
        public readonly List<PointF> ReverbTail;
        public readonly List<PointF> EarlyReflections;

        /// <summary>
        /// Averages the signed outputs over length ticks, feeding firstSample first and silence
        /// after it.
        /// </summary>
        private float GetReverbPeaks(IReverb reverb, float firstSample, int length)
        {
            float result = reverb.Tick(firstSample);

            for (int i = 1 ; i < length ; ++i)
            {
                result += reverb.Tick(0.0f);
            }
            return result / length;
        }

        private float PeaksDoubleHop(IReverb reverb, float firstSample, int size, ref float lastPeak)
        {
            // Returns the larger of this window's average and the previous window's average, and
            // stores this average for the next call.
            float Peak = GetReverbPeaks(reverb, firstSample, size);
            float ret = Math.Max(Peak, lastPeak);
            lastPeak = Peak;
            return ret;
        }

        private int GetEarlyReflectionRegion(float earlyReflectionInMS)
        {
           return (int)(earlyReflectionInMS * 0.0028f + 0.5f);
        }

        private float GetLogScale(float amp, float scale)
        {
            // Maps an amplitude through sqrt(amp) / (sqrt(amp) + scale), which starts at 0 and
            // approaches 1. For example, amp 0.16 with scale 0.16 gives 0.4 / 0.56 ≈ 0.71. A
            // negative amp makes Sqrt return NaN, which fails the > 0 test and yields 0.
            float log = (float)Math.Sqrt(amp);
            log /= log + scale;
            if (log > 0)
            {
                return log;
            }
            return 0;
        }

        public ReverbImpulseResponse(IReverb reverb, float sampleRate, float reverbThreshold = -60.0f)
        {
            var erData = reverb.GetEarlyReflections(reverbThreshold);

            EarlyReflections = new List<PointF>();
            // First throws on an empty dictionary, so the reverb must report at least one
            // reflection. The largest key sets the x scale.
            float earlyReflectionsLength = erData.Keys.First();

            foreach (var er in erData.Keys)
            {
                earlyReflectionsLength = Math.Max(earlyReflectionsLength, er);
            }
            float hopSizeInMsForDrawing = 1.0f / earlyReflectionsLength;
            EarlyReflections.Add(new PointF(
                                           0.0f,
                                           1.0f));

            foreach (var er in erData)
            {
                EarlyReflections.Add(new PointF(
                                                er.Key * hopSizeInMsForDrawing,
                                                GetLogScale(er.Value, 0.16f)));
            }

            ReverbTail = new List<PointF>();
            float dry = reverb.Dry;
            float wet = reverb.Wet;

            reverb.Dry = 1.0f;
            reverb.Wet = 1.0f;

            // The tail spans 46 times the integer part of the longest reflection key and is cut
            // into about 90 chunks. A key of 50 gives 2300 samples in chunks of 25, which makes 92
            // points.
            int reverbTailLength = (int)earlyReflectionsLength * 46;
            int size = reverbTailLength / 90;

            reverb.Tick(1.0f);

            hopSizeInMsForDrawing = 1.0f / reverbTailLength;

            for(int i = 0; i < reverbTailLength; i += size)
            {
                float peaks = 0;

                for (int j = 0; j < size; ++j)
                {
                    peaks += Math.Abs(reverb.Tick(0));
                }
                peaks /= size;
                peaks = GetLogScale(peaks * 4.0f, 0.67f);
                ReverbTail.Add(new PointF(
                                          i * hopSizeInMsForDrawing,
                                          peaks));

            }
            reverb.Dry = dry;
            reverb.Wet = wet;
            reverb.Mute();
        }

    }
}
