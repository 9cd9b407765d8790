using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// Event data of a counted event (a new LFO period, envelope segment, marker or note):
    /// its number and the time, in samples, at which it happened.
    /// </summary>
    public class CounterEventArgs : EventArgs
    {
        public CounterEventArgs(uint counter, uint time)
        {
            Counter = counter;
            Time = time;
        }

        public uint Counter { get; private set; }

        public uint Time { get; private set; }
    }
}
