/*
 * Shifts pitch by pitch-synchronous overlap-add. Each Tick appends the input to a circular history
 * buffer and pops one sample from a circular output queue. When the countdown expires, Yin
 * estimates a period from the newest winSize samples, and Resample reads a two-period grain from
 * the history at Scale speed. Hanning windows the grain, and AddToOutput overlap-adds it onto the
 * queue and makes that period the next countdown. Initialize must run before Tick, because it
 * allocates every buffer.
 */
using System;
namespace GameSynth.DSP
{
    internal class PSOLA : IPitchShift
    {
        /// <summary>
        /// SetShiftAmount sets this read speed to 2^(cents/1200), so 1200 cents reads the history
        /// twice as fast.
        /// </summary>
        public float Scale; // value to scale the resample operation by

        private float[] m_outputBuffer = null;
        private int m_outputBufferHead = 0;
        private int m_outputBufferCount = 0;
        private int m_samplesBeforeUpdate = 0;

        private float[] m_buffer = null;
        private int m_write = 0;

        private float[] m_yin = null;
        private float[] m_resampleBuffer = null;
        private int m_winSize = 0;
        private int m_timeStamp = 0;
        private int m_resampleLength = 0;

        public void Initialize(int winSize)
        {
            m_timeStamp = 0;
            m_write = 0;

            m_winSize = winSize;
            m_outputBuffer = new float[m_winSize * 4];
            m_outputBufferHead = 0;
            m_outputBufferCount = 0;
            m_samplesBeforeUpdate = 0;

            m_buffer = new float[winSize * 2];

            m_yin = new float[winSize];
            m_resampleBuffer = new float[winSize * 2];

            m_resampleLength = 0;
        }

        private void AddToOutput()
        {
            // The first overlap samples fall on output still queued and are added; the rest extend
            // the queue.
            int overlap = Math.Min(this.m_outputBufferCount, this.m_resampleLength);
            // Half the grain length, which is one estimated period, becomes the countdown to the
            // next grain.
            int halfLength = this.m_resampleLength / 2;
            int writeIndex = this.m_outputBufferHead;

            for (int i = 0; i < overlap; i++)
            {
                this.m_outputBuffer[writeIndex++] += this.m_resampleBuffer[i];
                if (writeIndex == this.m_outputBuffer.Length)
                {
                    writeIndex = 0;
                }
            }

            for (int j = overlap; j < this.m_resampleLength; j++)
            {
                this.m_outputBuffer[writeIndex++] = this.m_resampleBuffer[j];
                if (writeIndex == this.m_outputBuffer.Length)
                {
                    writeIndex = 0;
                }
            }

            // With 3 samples queued and an 8-sample grain, 3 are added onto the queued ones, 5 are
            // appended, and the count becomes 3 + 8 - 3 = 8.
            this.m_outputBufferCount = this.m_outputBufferCount + this.m_resampleLength - overlap;
            this.m_samplesBeforeUpdate = halfLength;
            this.m_resampleLength = 0;
        }

        private void Append(float sample)
        {
            this.m_buffer[this.m_write++] = sample;
            if (this.m_write == this.m_buffer.Length)
            {
                this.m_write = 0;
            }
        }

        private void Resample(int from, int size)
        {
            // With from = -size, the grain nominally begins winSize + size samples behind the
            // write position.
            int start = this.m_write - this.m_winSize + from;
            // Move the start earlier when the grain would otherwise read past the newest sample.
            int span = Math.Min((int)Math.Ceiling((size - 1) * this.Scale) + 1, this.m_buffer.Length);
            // span is the number of history samples the grain touches: size 200 at Scale 2 reads
            // 400 points across ceil(399 * 2) + 1 = 799 samples, so the start must lie at least
            // 799 behind the write position.
            start = Math.Min(start, this.m_write - span);
            
            if (start < 0)
            {
                start += this.m_buffer.Length;
            }

            for (int i = 0; i < size; i++)
            {
                // The integer part picks the sample, and positions past the buffer end are wrapped
                // by the loops below; the fractional part weights the linear interpolation toward
                // the next sample.
                float position = (float)i * this.Scale + (float)start;
                int index = (int)position;
                position -= index;
                int nextIndex = index + 1;

                while (index >= this.m_buffer.Length)
                {
                    index -= this.m_buffer.Length;
                }

                while (nextIndex >= this.m_buffer.Length)
                {
                    nextIndex -= this.m_buffer.Length;
                }

                this.m_resampleBuffer[i] = Interpolation.Linear(this.m_buffer[index], this.m_buffer[nextIndex], position);
            }
            this.m_resampleLength = size;
        }

        /// <summary>
        /// YIN algorithm.
        /// </summary>
        private int Yin()
        {
            // Copies the newest winSize samples, oldest first, into m_yin so that lags can be
            // compared without wrapping.
            int readIndex = this.m_write - this.m_winSize;
            if (readIndex < 0)
            {
                readIndex += this.m_buffer.Length;
            }

            for (int i = 0; i < this.m_winSize; i++)
            {
                this.m_yin[i] = this.m_buffer[readIndex++];
                if (readIndex >= this.m_buffer.Length) readIndex -= this.m_buffer.Length;
            }

            int size = this.m_winSize / 2;
            // minDiff starts at winSize, so if no lag scores below it, the result stays at winSize
            // / 2.
            float minDiff = this.m_winSize;

            float dt;

            // Only lags from winSize/4 up to winSize/2 - 1 are tried, which is 256 to 511 for
            // winSize 1024. Each lag's score is the mean squared difference between the window and
            // itself shifted by that lag, and the lowest score wins.
            for (int start = this.m_winSize / 4; start < this.m_winSize / 2; start++)
            {
                dt = 0f;

                int end = this.m_winSize - start;
                for (int k = 0; k < end; k++)
                {
                    float diff = this.m_yin[k] - this.m_yin[k + start];
                    dt += diff * diff;
                }

                dt /= end;

                if (dt < minDiff)
                {
                    size = start;
                    minDiff = dt;
                }
            }

            return size;
        }

        private float Pop()
        {
            float result = this.m_outputBuffer[this.m_outputBufferHead++];
            if (this.m_outputBufferHead == this.m_outputBuffer.Length)
            {
                this.m_outputBufferHead = 0;
            }

            if (this.m_outputBufferCount > 0)
            {
                this.m_outputBufferCount--;
            }

            return result;
        }

        // Apply a hanning window to the resample buffer
        private void Hanning()
        {
            float[] hanning = Window.Hanning((uint)this.m_resampleLength);

            for (int i = 0; i < this.m_resampleLength; i++)
            {
                this.m_resampleBuffer[i] *= hanning[i];
            }
        }

        public float Tick(float x)
        {
            this.Append(x);

            // Before any grain has been queued, the output is silence.
            float result = (this.m_outputBufferCount > 0) ? this.Pop() : 0f;

            // samplesBeforeUpdate and timeStamp both start at 0, so the very first Tick already
            // builds a grain. After that, a grain of period p is followed by the next grain p + 1
            // Ticks later.
            if (this.m_timeStamp == this.m_samplesBeforeUpdate)
            {
                int size = this.Yin();
                // The grain spans two estimated periods, centred on the oldest part of the
                // analysed window.
                this.Resample(-size, size * 2);
                this.Hanning();
                this.AddToOutput();
                this.m_timeStamp = 0;
                return result;
            }

            this.m_timeStamp++;
            return result;
        }

        public void SetShiftAmount(float amount)
        {
            this.Scale = (float)Math.Pow(2, amount / 1200f);
        }
    }
}
