/*
 * Defines a stereo patch that renders silence. Tick marks the patch as playing and outputs zero on
 * both channels, and block processing reports no processed samples. Duration, release length and
 * cost are all zero. Persistence uses only the base class's shared pieces: the binary form is the
 * patch header, the common objects and the assets, written in that order. The XML form holds just
 * the general patch data, read back from either a stream or a file path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using GameSynth.Data;
using GameSynth.DSP;
using GameSynth.Export;

namespace GameSynth.DSP
{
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

        /// <summary>
        /// There is nothing to set up, so initialization succeeds whether or not it starts from the
        /// sketch pad.
        /// </summary>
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
        /// The first call switches IsPlaying on. Every call writes zero to both out samples.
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
            return new PatchCost();
        }

        /// <summary>
        /// Leaves data untouched and reports zero processed samples, which matches HasBlockProcess
        /// being false.
        /// </summary>
        public override void Process(float[] data, int channel, out int processedLength)
        {
            processedLength = 0;
        }

        public override bool IsProcessing()
        {
            return false;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        /// <summary>
        /// The setter ignores any assignment, so block processing stays off.
        /// </summary>
        public override bool HasBlockProcess { get { return false; } set { } }
        public override bool DefaultBlockProcess { get { return false; } }

        public override Image ModelPicture { get { return null; } }
        public override Image ModelIcon { get { throw new NotImplementedException(); } }

        /// <summary>
        /// Only the common objects: the placeholder has no model data of its own.
        /// </summary>
        public override byte[] GetBinaryObject(ref BinaryContext context)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                EndianBitConverter conv = null;
                // The converter picked from the context's endianness sets the byte order of every
                // value the writer emits.
                if (context.Endianness == Endianness.BigEndian)
                    conv = new BigEndianBitConverter();
                else
                    conv = new LittleEndianBitConverter();
                EndianBinaryWriter writer = new EndianBinaryWriter(conv, stream);

                // Header, common objects, then assets: this order is the layout that a reader of
                // the bytes sees.
                WriteBinaryPatchHeader(ref writer, ref context);
                WriteBinaryCommonObjects(ref writer, ref context);
                WriteBinaryAssets(ref writer, ref context);

                writer.Close();

                // MemoryStream.ToArray still returns the buffer after the writer has been closed,
                // so closing first loses no data.
                return stream.ToArray();
            }
        }

        public override bool Write(string path)
        {
            XmlTextWriter writer = null;

            // The writer is created with this type's name and format version 1.0.0.0. If creation
            // fails, nothing is written and false is returned.
            if (!XmlUtils.CreatePatchXmlWriter(path, GetType().Name, new Version(1, 0, 0, 0), out writer))
            {
                return false;
            }

            WriteGeneralPatchData(ref writer);

            XmlUtils.WriteEndPatchXmlFile(ref writer);

            return true;
        }

        public override bool Read(System.IO.Stream stream, string path, LoadingSource source = LoadingSource.GUI)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                // A non-null stream takes priority; path is used only when stream is null.
                if (stream != null)
                {
                    doc.Load(stream);
                }
                else
                {
                    doc.Load(path);
                }

                ReadGeneralPatchData(doc, path);
            }
            catch (Exception)
            {
                // Any load or parse exception is swallowed and reported as false, so callers see
                // only success or failure.
                return false;
            }

            return true;
        }

        public override List<string> GetExternalAssetsPaths()
        {
            // The patch references no external files, so the list is always empty.
            return new List<string>();
        }
        #endregion
    }
}
