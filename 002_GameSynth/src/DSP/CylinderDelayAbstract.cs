/*
 * Abstract contract for a cylinder delay: Init takes a pair of float arrays, Tick processes one
 * sample at a given rate, and Release frees the configuration.
 */
using System;

namespace GameSynth.DSP
{
    public abstract class CylinderDelayAbstract
    {
        public abstract float Tick(float sample, float cycle_rpm);
        public abstract void Init(Tuple<float[], float[]> cylinderIGAVOL);
        public abstract void Release();
    }
}
