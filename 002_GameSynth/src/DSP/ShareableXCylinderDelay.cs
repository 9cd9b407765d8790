/*
 * Mixes several delayed copies of one input. Every sample is written once into a shared buffer,
 * each entry's crossfading reader taps that buffer at its own delay, and each tap is scaled by its
 * volume. Every 20 ms of samples, the delays are recomputed from the entries' iga values and the
 * cycle value passed to Tick, and a new random gain target is set for the ramp. Init must run,
 * directly or through the three-argument constructor, before Tick, because m_delayData is only
 * built there. CylinderType 1 and 3 alter the first tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    public class ShareableXCylinderDelay : CylinderDelayAbstract
    {
        private ShareableWritableBuffer m_buffer;
        private ShareableBufferWriter m_writer;

        private struct DelayData {
            public XShareableDelayReader reader;
            public float vol;
            public float iga;
        }

        private List<DelayData> m_delayData;

        public int CylinderType { get; set; }

        public ShareableXCylinderDelay(int bufferSize, int cylinderType)
        {
            m_buffer = new ShareableWritableBuffer();
            m_buffer.Init(new float[bufferSize]);
            m_writer = new ShareableBufferWriter(bufferSize);
            this.CylinderType = cylinderType;
        }

        public ShareableXCylinderDelay(int bufferSize, Tuple<float[], float[]> data, int cylinderType)
        {
            m_buffer = new ShareableWritableBuffer();
            m_buffer.Init(new float[bufferSize]);
            m_writer = new ShareableBufferWriter(bufferSize);
            this.CylinderType = cylinderType;
            Init(data);
        }

        public override void Init(Tuple<float[], float[]> data)
        {
            // Pairs the two arrays by index, Item1 to iga and Item2 to vol; entries beyond the
            // shorter array are ignored.
            int count = Math.Min(data.Item1.Length, data.Item2.Length);
            m_delayData = new List<DelayData>();
            
            for (int i = 0; i < count; i++)
            {
                m_delayData.Add(new DelayData() { reader = new XShareableDelayReader( ) , vol = data.Item2[i], iga = data.Item1[i] });
            }
        }

        public override void Release()
        {
            m_delayData = null;
        }

        /// <summary>
        /// Each delay is built from the previous one, so tap i trails the input by the running sum
        /// of iga gaps up to i.
        /// </summary>
        private void UpdateAllDelays(float cycleRPM) {
            int d = 0;
            for (int i = 0; i < m_delayData.Count; i++)
            {
                d = ComputeDelay(i, cycleRPM, d);
                SetDelayTime(i, d);
            }
        }

        public void SetDelayTime(int delayNum, float delayTime) {
            m_delayData[delayNum].reader.ChangeDelayTime(delayTime);
        }

        /// <summary>
        /// The value Tick receives as cycleRPM arrives here as cycle_period and is scaled by
        /// SampleRate × 0.001. For example, an iga gap of 180, a value of 20 and 48000 Hz give 180
        /// / 720 × 20 × 48 = 240 samples more than the previous tap.
        /// </summary>
        private int ComputeDelay(int cylinder_num, float cycle_period, float prev_delay) {

            if (cylinder_num > 0)
            {
                if (CylinderType == 3)
                {
                    //Dependent on cycle rpm for irregular firing
                    float noise = 1.0f - (float)(Globals.Random.NextDouble() * 0.0015);
                    return (int)(((m_delayData[cylinder_num].iga - m_delayData[cylinder_num - 1].iga) / 720f * cycle_period * Globals.Settings.SampleRate * 0.001f) * noise + prev_delay);
                }
                else
                {
                    return (int)(((m_delayData[cylinder_num].iga - m_delayData[cylinder_num - 1].iga) / 720f * cycle_period * Globals.Settings.SampleRate * 0.001f) + prev_delay);
                }
            }
            else if (cylinder_num == 0)
            {
                // The first tap's delay is measured from an iga of zero.
                return (int)(m_delayData[cylinder_num].iga / 720f * cycle_period * Globals.Settings.SampleRate * 0.001f);
            }

            // Reached only for a negative index, which gives no delay.
            return 0;
        }

        const int m_randomness = 20;
        /// <summary>
        /// Both use the same 20 ms length, so each gain ramp fits within one update period.
        /// </summary>
        private Metro m_20msUpdate = new Metro(Converter.MsToSample(20.0f));
        private LineRamp line = new LineRamp(1f, Converter.MsToSample(20.0f));

        public override float Tick(float sample, float cycleRPM) {
            if (m_20msUpdate.Tick()) {
                UpdateAllDelays(cycleRPM);
                // The target gain falls in the range 0.98 to 1.019.
                line.SetTarget(Globals.Random.Next(-m_randomness, m_randomness) * 0.001f + 1f);
            }

            // The write comes before the reads, so CurrentPosition already holds this sample and a
            // delay of 0 returns it.
            m_writer.Write(sample, m_buffer);
            float res = 0f;
            bool first = true;
            foreach (var d in m_delayData)
            {
                // d is a copy of the struct, but reader is a reference, so the Tick call advances
                // the stored reader's crossfade state.
                res += d.reader.Tick(m_buffer) * d.vol;
                // At this point res holds only the first tap, so type 1 applies the ramped gain
                // and type 3 inverts the sign only for that tap; other types leave it unchanged.
                if (first) {
                    switch(CylinderType) {
                        case 1:
                            res *= line.Tick();
                            break;
                        case 3:
                            res *= -1;
                            break;
                    }
                    first = false;
                }
            }
            return res;
        }
    }
}
