/*
 * Extends ShoesData with a modulation filter's Q and type and an oscillator's frequency and
 * amplitude.
 */
using System;

namespace GameSynth.DSP
{
    public class ShoesDataWithModulation : ShoesData
    {
        public float ModQ;
        public float OscFreq;
        public float OscAmp;
        public Biquad.Type ModType;
    }
}
