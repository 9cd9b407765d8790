/*
 * Records only which kind of effect is applied, with no parameters; a new Effect defaults to
 * Compressor, the first enum member.
 */
using System;

namespace GameSynth.Data.Mixing
{
    public class Effect
    {
        public enum Type
        {
            Compressor,
            Chorus,
            Delay,
            Equalizer,
            Flanger,
            Reverb,
            Saturation
        };

        private Type m_effectType;

        public Effect()
        {
        }

        public Type EffectType
        {
            get { return m_effectType; }
            set { m_effectType = value; }
        }
    }
}
