namespace GameSynth.Data
{
    public static class PatchExt
    {
        /// <summary>
        /// The parameter with this name, or null when the patch has none.
        /// </summary>
        public static Parameter Parameter_GetInfoByName(this Patch patch, string name)
        {
            return patch.Parameter_GetInfo(patch.Parameter_GetIndex(name));
        }
    }
}
