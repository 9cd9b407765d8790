using System;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.DSP;
using GameSynth.Export;

namespace GameSynth.DSP
{
    /// <summary>
    /// Placeholder patch: it reports stereo, zero duration and no release, and every tick outputs
    /// silence.
    /// </summary>
    public class CreaturePatch : Patch
    {
        public CreaturePatch() : base()
        {
        }

        #region Patch implementation

        public override Version Version { get { return new Version(1, 0); } }
        public override String Name { get { return "Creatures"; } }
        public override String Developer { get { return "Cylerel"; } }
        public override String Description { get { return "Generates creature-like sounds."; } }

        public override bool Initialize(bool bFromSketchPad)
        {
            return true;
        }
        
        public override float GetDuration()
        {
            return 0f;
        }

        public override int GetChannelsNumber()
        {
            return 2; // stereo
        }

        public override uint GetReleaseLength()
        {
            return 0;
        }

        /// <summary>
        /// The first tick marks the patch as playing; both channels are always 0.
        /// </summary>
        public override void Tick(out float left, out float right)
        {
            if (!IsPlaying)
            {
                IsPlaying = true;
            }
            left = 0;
            right = 0;
        }
        
        public override void Terminate()
        {
        }

        public override PatchCost CalculateCost()
        {
            // Returns a default cost because the patch does no processing.
            return new PatchCost();
        }
        #endregion
    }
}
