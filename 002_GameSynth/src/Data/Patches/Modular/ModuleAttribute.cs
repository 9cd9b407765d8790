/*
 * Class-level tag giving a module its ModuleType; Module.WriteBinaryData reads it by reflection
 * into the upper 16 bits of the exported header.
 */
using GameSynth.Data.Patches.Modular;
using System;

namespace GameSynth.Data.Patches.Modular
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleAttribute : Attribute
    {
        private ModuleType m_type;

        public ModuleAttribute(ModuleType type)
	    {
            m_type = type;
	    }

        public ModuleType Type
        {
            get { return m_type; }
        }
    }
}
