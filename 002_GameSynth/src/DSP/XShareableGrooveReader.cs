using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    // when frequency differences are detected we read the next buffer with a different frequency
    // it is read for a certain length of delay (BLACKMAN WINDOW_LENGTH)
    // and then crossfade into the original buffer
    public class XShareableGrooveReader
    {
        // set up the container with oldest and current modulation state
        private Queue<ShareableBufferReader> readers;

        private static float[] blackman = null;
        private static float[] compensation_win = null;
        private const int blackmanLength = 512;
        private const int halfBlackmanLength = blackmanLength / 2;

        private int fadeOutIndex;
        private int fadeInIndex;

        private float nextSpeed;

        private bool isXFading;

        /// <summary>
        /// The window arrays are static and are built by the first instance only.
        /// </summary>
        public XShareableGrooveReader(int maxIndex)
        {
            readers = new Queue<ShareableBufferReader>();
            readers.Enqueue(new ShareableBufferReader(maxIndex));
            if (blackman == null)
            {
                // Blackman Window
                blackman = new float[blackmanLength];
                float hd = 2 * MathUtils.PI / blackmanLength;
                for (uint i = 0; i < blackmanLength; ++i)
                {
                    float n = hd * i;
                    blackman[i] = (float)(0.42 - 0.50 * Math.Cos(n) + 0.08 * Math.Cos(n + n));
                }

                compensation_win = new float[halfBlackmanLength];
                if (compensation_win != null)
                {
                    for (int i = 0; i != halfBlackmanLength; ++i)
                    {
                        compensation_win[i] = blackman[i] + blackman[i + halfBlackmanLength];
                    }
                }
            }
            ResetXFadeIndex();
        }

        private void ResetXFadeIndex()
        {
            fadeOutIndex = halfBlackmanLength;
            fadeInIndex = 0;
        }

        /// <summary>
        /// A speed requested during a fade is kept until the fade finishes.
        /// </summary>
        public void ChangePlaybackSpeed(float speed)
        {
            nextSpeed = speed;

            if (!isXFading)
            {
                CloneReader();
            }
        }

        private void CloneReader()
        {
            ShareableBufferReader r = readers.First().Clone();
            r.PlayBackSpeed = nextSpeed;
            readers.Enqueue(r);
            isXFading = true;        
        }

        // keep it smooth
        // we want to achieve smooth sounding playback
        // with as few states as possible
        public float Tick(IShareableBuffer m_buffer)
        {
            if (readers.Count == 1)
            {
                return readers.First().Tick(m_buffer);
            }
            else
            {
                float s1 = readers.First().Tick(m_buffer);

                float win = compensation_win[fadeInIndex];
                // Dividing by the sum of the overlapping window halves keeps the mix at unity
                // gain. Example: at fadeInIndex 0 the sum is 0 + 1 = 1.
                float s2 = (s1 * blackman[fadeOutIndex++] + readers.Last().Tick(m_buffer) * blackman[fadeInIndex++]) / win;
                if (fadeOutIndex == blackmanLength)
                {
                    ResetXFadeIndex();
                    readers.Dequeue();
                    // When the target has changed, the next fade is chained immediately instead of
                    // snapping to the new speed.
                    if (readers.First().PlayBackSpeed != nextSpeed)
                    {
                        // immediately start@@ a new modulation
                        // this will prevent "pops" in playback
                        CloneReader();
                    }
                    else
                    {
                        isXFading = false;
                    }
                }
                return s2;
            }
        }
    }
}
