/*
 * Marks a class with one EffectTypes value, fixed at construction and readable through Type.
 */
using System;

namespace GameSynth.Data
{
    [AttributeUsage(AttributeTargets.Class)]
	public class VoiceFXEffectAttribute : Attribute
	{
        public EffectTypes Type { get; private set; }
		public VoiceFXEffectAttribute(EffectTypes type)
		{
            Type = type;
		}
	}
}
