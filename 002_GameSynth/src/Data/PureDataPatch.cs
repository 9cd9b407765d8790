/*
 * Describes a stereo sound patch with fixed metadata and output that is always silent. Each Tick
 * marks the patch as playing and writes zero to both channels. Initialize succeeds without setting
 * anything up, so Tick can be called straight after construction, and Terminate has nothing to
 * undo. Duration and release length are reported as zero, and the cost is a default PatchCost.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.Export;
using System.IO;


namespace GameSynth.Data
{
    public class PureDataPatch : Patch
    {
        public override Version Version
        {
            get { return new Version(1, 0); }
        }

        public override string Name
        {
            get { return "Pure Data"; }
        }

        public override string Developer
        {
            get { return "Cylerel"; }
        }

        public override string Description
        {
            get { return "Generates sound based on PureData patches."; }
        }



        public override Image ModelIcon
        {
            get { throw new NotImplementedException(); }
        }

        public override Image ModelPicture
        {
            get { throw new NotImplementedException(); }
        }

        public override bool HasBlockProcess
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public override bool DefaultBlockProcess
        {
            get { throw new NotImplementedException(); }
        }


        public PureDataPatch()
	    {}

        /// <summary>
        /// Returns true whether or not bFromSketchPad is set, because the patch keeps no state that
        /// needs preparing.
        /// </summary>
        public override bool Initialize(bool bFromSketchPad)
        {
            return true;
        }

        /// <summary>
        /// Returns 0 on every call, independent of whether the patch is playing.
        /// </summary>
        public override float GetDuration()
        {
            return 0;
        }


        /// <summary>
        /// Two channels, matching the left and right samples that Tick writes.
        /// </summary>
        public override int GetChannelsNumber()
        {
            return 2;
        }

        public override uint GetReleaseLength()
        {
            return 0;
        }

        public override bool IsInfinite()
        {
            throw new NotImplementedException();
        }

        public override bool IsProcessing()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the first call changes IsPlaying; later calls find it already true. Both outputs
        /// are zero on every call, so mixing this patch into a signal adds nothing.
        /// </summary>
        public override void Tick(out float left, out float right)
        {
            if (!IsPlaying)
                IsPlaying = true;

            left = 0;
            right = 0;
        }

        /// <summary>
        /// The patch holds no fields or resources, so there is nothing to release.
        /// </summary>
        public override void Terminate()
        { }

        /// <summary>
        /// A freshly constructed PatchCost, carrying whatever defaults its constructor sets.
        /// </summary>
        public override PatchCost CalculateCost()
        {
            return new PatchCost();
        }

        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            throw new NotImplementedException();
        }


        public override bool Write(string path)
        {
            throw new NotImplementedException();
        }

        public override bool Read(Stream stream, string path, LoadingSource source=LoadingSource.GUI)
        {
            throw new NotImplementedException();
        }

        public override System.Collections.Generic.List<string> GetExternalAssetsPaths()
        {
            throw new NotImplementedException();
        }

        public override void Process(float[] data, int channel, out int processedLength)
        {
            throw new NotImplementedException();
        }
    }
}
