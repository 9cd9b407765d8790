/*
 * Pairs a name with a patch type and an editor type; all three are fixed by the constructor.
 */
using System;

namespace GameSynth.Data
{
    public class ModelInformation
    {
        public string Name { get; private set; }
        public Type PatchType { get; private set; }
        public Type EditorType { get; private set; }

        public ModelInformation(string name, Type patchType, Type editorType)
        {
            Name = name;
            PatchType = patchType;
            EditorType = editorType;
        }
    }
}
