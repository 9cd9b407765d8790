using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    // when frequency differences are detected we read the next buffer with a different frequency
    // it is read for a certain length of delay (BLACKMAN WINDOW_LENGTH)
    // and then crossfade into the original buffer
    public class XShareableDelayReader
    {
        // set up the container with oldest and current modulation state
        private Queue<ShareableDelayReader> readers;

        private static float[] blackman = null;
        private static float[] compensation_win = null;
        private const int blackmanLength = 4096;
        private const int halfBlackmanLength = blackmanLength / 2;

        private int fadeOutIndex;
        private int fadeInIndex;

        private float nextDelay;

        private bool isXFading;

        public XShareableDelayReader()
        {
            readers = new Queue<ShareableDelayReader>();
            readers.Enqueue(new ShareableDelayReader());
            // The windows are static and are built only on the first construction, then shared by
            // all instances.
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

                // The overlapping halves of the window are summed. Dividing by this sum keeps the
                // crossfade at unity gain.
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
            // The old reader uses the falling half of the window and the new reader uses the
            // rising half, each running halfBlackmanLength steps.
            fadeOutIndex = halfBlackmanLength;
            fadeInIndex = 0;
        }

        public void ChangeDelayTime(float time)
        {
            nextDelay = time;

            // During a fade, only the target is stored. It is applied once the current fade
            // finishes.
            if (!isXFading)
            {
                CloneReader();
            }
        }

        private void CloneReader()
        {
            ShareableDelayReader r = readers.First().Clone();
            r.DelaySample = nextDelay;
            readers.Enqueue(r);
            isXFading = true;        
        }

        // keep it smooth
        // we want to achieve smooth sounding playback
        // with as few states as possible
        public float Tick(ShareableWritableBuffer m_buffer)
        {
            if (readers.Count == 1)
            {
                return readers.First().Tick(m_buffer);
            }
            else
            {
                float s1 = readers.First().Tick(m_buffer);

                float win = compensation_win[fadeInIndex];
                float s2 = (s1 * blackman[fadeOutIndex++] + readers.Last().Tick(m_buffer) * blackman[fadeInIndex++]) / win;
                if (fadeOutIndex == blackmanLength)
                {
                    ResetXFadeIndex();
                    readers.Dequeue();
                    // If the target changed while fading, the next fade starts at once, so only
                    // two readers are ever kept.
                    if (readers.First().DelaySample != nextDelay)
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
