/*
 * Small data holders for the debris model: NewDebrisObject carries a level to event handlers
 * through NewDebrisObjectEventArgs, and DebrisObject keeps one object's remaining life, tick
 * count, index and ID.
 */
using System;
using System.Drawing.Design;
using GameSynth.DSP;
using GameSynth.Export;
using GameSynth.Controls;
using Microsoft.Ink;

namespace GameSynth.Data
{
    public class NewDebrisObject
    {
        public float Level = 0.0f;
    };

    public class NewDebrisObjectEventArgs : EventArgs
    {
        private readonly NewDebrisObject m_object;

        public NewDebrisObject NewDebrisObject
        {
            get { return m_object; }
        }

        public NewDebrisObjectEventArgs(NewDebrisObject obj)
        {
            m_object = obj;
        }
    }

    public class DebrisObject
    {
        public uint RemainingLife = 0;
        public uint Ticks = 0;
        public float Index = 0.0f;
        public uint ID = 0;
    };
}
