using System;
using System.IO;

namespace GameSynth.Data
{
    /// <summary>
    /// A patch file listed in the bank editor, with the patch read from it (null when the file
    /// could not be read), its cost, and the file's write time when it was read.
    /// </summary>
    public class PatchData
    {
        private readonly string m_fileLocation;
        private readonly Patch m_patch;
        private readonly PatchCost m_patchCost;
        private readonly DateTime m_lastModifiedTime;

        public PatchData(string fileLocation, Patch patch, PatchCost cost)
        {
            m_fileLocation = fileLocation;
            m_patch = patch;
            m_patchCost = cost;
            m_lastModifiedTime = File.GetLastWriteTimeUtc(fileLocation);
        }

        public string FileLocation
        {
            get { return m_fileLocation; }
        }

        public Patch Patch
        {
            get { return m_patch; }
        }

        public PatchCost PatchCost
        {
            get { return m_patchCost; }
        }

        public DateTime LastModifiedTime
        {
            get { return m_lastModifiedTime; }
        }
    }
}
