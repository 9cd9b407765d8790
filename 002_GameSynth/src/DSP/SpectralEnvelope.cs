/*
 * Approximates a spectrum with straight lines between selected peaks. build picks bin 0, the last
 * bin and the largest remaining values, zeroing a neighbourhood around each pick so later picks
 * spread out. It then sorts the peak bins and fills the envelope by linear interpolation between
 * neighbouring peaks. InterpolateEnvelope blends two built envelopes by interpolating their peaks
 * pair by pair, then fills this instance's envelope the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    public class SpectralEnvelope
    {
        private int[] peakBin;
        private float[] peakValue;
        private float[] envelope;

        public float[] Envelope { get { return envelope; } }

        // wide is the number of spectral bins = FFT-size / 2 + 1
        public void build(float[] buffer, int wide, int peakCount)
        {
            envelope = new float[wide];
            float[] localBuffer = new float[buffer.Length];
            Array.Copy(buffer, localBuffer, buffer.Length);

            // peakCount must be at least 2 to hold the two fixed entries, and wide must not exceed
            // buffer.Length.
            peakBin = new int[peakCount];
            // always add 0 and max
            peakBin[0] = 0;
            peakBin[1] = wide - 1;

            // do a peak search
            int localPeakCount = 2;
            // Each pick clears eliminationWide bins on either side of it. For example, wide 513
            // and peakCount 16 give (513 / 16) / 2 = 16, so 33 bins are zeroed.
            int eliminationWide = (wide / peakCount) / 2;
            while (localPeakCount < peakCount)
            {
                // Because the search starts at 0, only positive values are picked. When none
                // remain the search stops early, and the unused peakBin entries stay 0, sort to
                // the front, and form zero-length segments that add nothing.
                float maxValue = 0;
                int maxIdx = 0;

                for (int i = 0; i < wide; ++i)
                {
                    if (localBuffer[i] > maxValue)
                    {
                        maxValue = localBuffer[i];
                        maxIdx = i;
                    }
                }

                // too small so all zero
                if (maxValue == 0.0f)
                {
                    break;
                }

                peakBin[localPeakCount] = maxIdx;
                localPeakCount++;

                // now eliminate peak area in local buffer
                int left = Math.Max(maxIdx - eliminationWide, 0);
                int right = Math.Min(maxIdx + eliminationWide + 1, localBuffer.Length);
                for (int i = left; i < right; ++i)
                {
                    localBuffer[i] = 0;
                }
            }
            Array.Sort(peakBin);

            // store peak frequency and amplitude information based
            peakValue = new float[peakCount];
            for (int i = 0; i < peakCount; ++i)
            {
                peakValue[i] = buffer[peakBin[i]];
            }

            // do linear interpolation to get the envelope
            float delta = 0;
            for (int i = 1; i < peakBin.Length; i++)
            {
                int currentPeakBin = peakBin[i];
                int previousPeakBin = peakBin[i - 1];
                int distance = currentPeakBin - previousPeakBin;
                if (distance == 0)
                {
                    delta = 0.0f;
                }
                else
                {
                    delta = (float)((peakValue[i] - peakValue[i - 1]) / distance);
                }
                float currentInter = peakValue[i - 1];

                // Each segment fills from its left peak up to, but not including, its right peak,
                // so envelope[wide - 1] keeps its default 0.
                for (int j = previousPeakBin; j < currentPeakBin; ++j)
                {
                    envelope[j] = currentInter;
                    currentInter += delta;
                }
            }
        }

        private void InterpolateEnvelope(SpectralEnvelope source, SpectralEnvelope target, float amount)
        {
            int peakCount = target.peakBin.Length;
            int[] interpolatedPeakBin = new int[peakCount];
            var interpolatedPeakValue = new Dictionary<uint, float>();

            for (int i = 0 ; i < peakCount ; ++i)
            {
                // Peaks are paired by their sorted position, and the interpolated bin is truncated
                // to int. Dictionary.Add throws if two pairs land on the same bin. source needs at
                // least as many peaks as target.
                interpolatedPeakBin[i] = (int) MathUtils.Lerp(source.peakBin[i], target.peakBin[i], amount);
                interpolatedPeakValue.Add((uint)interpolatedPeakBin[i], MathUtils.Lerp(source.peakValue[i], target.peakValue[i], amount));
            }

            envelope = new float[source.envelope.Length];
            // Because the values were stored by bin, sorting the bins keeps each value matched to
            // its bin.
            Array.Sort(interpolatedPeakBin);
            float delta = 0;
            float currentInter = interpolatedPeakValue[(uint)interpolatedPeakBin[0]];
            for (int i = 1; i < peakCount; ++i)
            {
                int currentPeakBin = interpolatedPeakBin[i];
                int previousPeakBin = interpolatedPeakBin[i - 1];
                var currentValue = interpolatedPeakValue[(uint)interpolatedPeakBin[i]];
                int distance = currentPeakBin - previousPeakBin;
                if (distance == 0)
                {
                    delta = 0.0f;
                }
                else
                {
                    delta = (currentValue - currentInter) / distance;
                }
                var newCurrentInter = currentInter;
                for (int j = previousPeakBin; j < currentPeakBin; ++j)
                {
                    envelope[j] = newCurrentInter;
                    newCurrentInter += delta;
                }
                // currentInter carries the value of the last peak, so the next segment starts from
                // it.
                currentInter = currentValue;
            }
        }
    }
}
