using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml;

using GameSynth.Export;

namespace GameSynth.Data
{
    public class Bank
    {
        private enum ObjectID
        {
            META_PARAMETER = 1,
            AUTOMATION_CURVE = 2,
            EVENT = 3
        }

        public enum PatchType
        {
            GS_PATCH_WHOOSH		    = 0x1,
            GS_PATCH_IMPACT		    = 0x2,
            GS_PATCH_MODULAR	    = 0x3,
            GS_PATCH_RETRO		    = 0x4,
            GS_PATCH_PARTICLES	    = 0x5,
            GS_PATCH_VOICEFX	    = 0x6,
            GS_PATCH_ENGINES		= 0x7,
            GS_PATCH_FOOTSTEPS		= 0x8,
            GS_PATCH_PLUGINS		= 0x10000
        };

        public enum AssetType
        {
            GS_ASSET_WAVE           = 0x0,
            GS_ASSET_PATCH          = 0x1,
            GS_ASSET_UNKNOWN        = 0xFFFF
        }

        private string m_name = "Unnamed";
        private List<Patch> m_patches = new List<Patch>();

        private string m_path = "";

        private List<string> m_patchFilePaths = new List<string>();

        public string Name { 
            get { return m_name; } 
            set { m_name = value; } 
        }

        public System.Version Version
        {
            get { return new System.Version(1, 0); }
        }


        public string Path { 
            get 
            {
                return m_path;
            }
            set
            {
                m_path = value;
            }
        }

        public List<Patch> Patches { get { return m_patches; } set { m_patches = value; } }

        public List<string> PatchFilePaths { 
            get 
            { 
                return m_patchFilePaths; 
            } 
            set 
            { 
                m_patchFilePaths = value; 
            } 
        }

        public static uint GetAssetType(string assetPath)
        {
            switch (System.IO.Path.GetExtension(assetPath).ToLower().Remove(0, 1))
            {
                case "wav":
                    return (uint)AssetType.GS_ASSET_WAVE;

                case "gspatch":
                    return (uint)AssetType.GS_ASSET_PATCH;

                default:
                    return (uint)AssetType.GS_ASSET_UNKNOWN;
            }
        }


        public uint CalculateMemoryUsage(bool calledByBankEditForm)
        {
            uint totalSize = 0;

            foreach (Patch patch in m_patches)
            {
                Patches.Modular.ModularPatch modularPatch = patch as Patches.Modular.ModularPatch;
                if (modularPatch != null)
                    modularPatch.CalledCalculateCostByBankEditForm = calledByBankEditForm;

                PatchCost cost = patch.CalculateCost();
                totalSize += cost.ModelDataSize;

                if (modularPatch != null)
                    modularPatch.CalledCalculateCostByBankEditForm = false;
            }

            return totalSize;
        }

        public bool Export(string path, string platformName, out string errorText)
        {
            // Make sure the data is sane and consistent
            if (Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Exporting bank " + path + " for platform " + platformName);
            }

            if (m_patches == null || m_patches.Count == 0)
            {
                errorText = "There is nothing to export. You must add patches to the bank first.";
                return false;
            }

            GameSynth.Data.Platform platform = Globals.PlatformsManager.GetPlatform(platformName);
            GameSynth.Export.BinaryContext context = platform.BinaryContext;

            //*** FIRST ***
            // Create the file and FILE STREAM
            FileStream fileStream = null;

            try
            {
                fileStream = new FileStream(path, FileMode.Create);
            }
            catch
            {
                errorText = "Could not open/create the bank file:\n\n" + path;
                return false;
            }

            // Chose which binary writer to use based on the platform
            GameSynth.Export.EndianBitConverter endian = null;
            if (context.Endianness == GameSynth.Export.Endianness.BigEndian)
            {
                endian = new GameSynth.Export.BigEndianBitConverter();
            }
            else
            {
                endian = new GameSynth.Export.LittleEndianBitConverter();
            }

            GameSynth.Export.EndianBinaryWriter writer = new GameSynth.Export.EndianBinaryWriter(endian, fileStream);


            //*** SECOND ***
            // Gather information on the patches to export

            // Write the header
            char[] signature = { 'G', 'S', 'B', 'K' };
            writer.Write(signature);
            writer.Write((uint)platform.ID);
            writer.Write((ushort)this.Version.Major);
            writer.Write((ushort)this.Version.Minor);
            
            // Compute an ID and a null reserved space for the user
            uint bankID = ((uint)IDUtils.StringToUInt16(path)) << 16;
            writer.Write(bankID);

            // Write all the patches to buffers temporarily
            List<byte[]> bufferList = new List<byte[]>();
            List<uint> patchTypesList = new List<uint>();

            // Clear bank asset list
            context.ExternalAssets = new List<string>();

            foreach (string patchPath in m_patchFilePaths)
            {
                // Get the type of the patch (but don't trust the user)
                Type type = XmlUtils.GetPatchType(patchPath);

                if (type == null)
                {
                    errorText = "The type of this patch was not recognized:\n\n" + patchPath;
                    writer.Close();
                    fileStream.Close();
                    return false;
                }

                // Create a new patch instance of the proper type with default constructor
                Patch patch = System.Activator.CreateInstance(type) as Patch;

                // Set loading to running game (memory structure only, not edit)
                if (patch == null ||
                    !patch.Read(null, patchPath, Patch.LoadingSource.BinaryExport))
                {
                    errorText = "Could not read the patch:\n\n" + patchPath;
                    writer.Close();
                    fileStream.Close();
                    return false;
                }

                // Store external assets paths in patch
                foreach (string assetPath in patch.GetExternalAssetsPaths())
                {
                    if (!context.ExternalAssets.Contains(assetPath))
                        context.ExternalAssets.Add(assetPath);
                }

                try
                {
                    patchTypesList.Add(ConvertPatchTypeToID(ref patch));
                    bufferList.Add(patch.GetBinaryObject(ref context));
                }
                catch
                {
                    errorText = "Could not build the binary data for the patch:\n\n" + patchPath;
                    writer.Close();
                    fileStream.Close();
                    return false; // Invalid patch
                }
            }


            //*** THIRD ***
            // Begin writing binary index

            // Total number of patches
            uint totalPatches = (uint)m_patchFilePaths.Count;
            
            // Total number of assets
            uint totalAssets = (uint)context.ExternalAssets.Count;

            writer.Write(totalPatches); // Total number of patches

            // Now compute offsets
            // We need the actual number of bytes written so far to the file, minus 16
            // this is why we read the directly from the StreamWriter
            uint headerSize = 16;
            uint offset = (uint)writer.BaseStream.Position + totalPatches * 4 - headerSize;

            // Adjust to account for additional index data
            if (totalAssets == 0)
            {
                offset += 2   * 4; // Size of the assets index
            }
            else
            {
                offset += 1   * 4; // Size of the assets index, just count

                // Extra asset id indices
                offset += 1 * 4 * totalAssets;
            }

            // --- WRITE INDICES TO CONTENT

            // TOC
            for (int i = 0; i < (int)totalPatches; i++)
            {
                writer.Write(offset);

                // Next offset
                offset += (uint)bufferList[i].Length;

                // Size of patch header
                offset += 8;
            }

            // Write the number of assets expected per patch, we don't use this any more
            writer.Write(totalAssets);

            if (totalAssets == 0)
            {
                writer.Write((uint)0); // Padding
            }

            // We need to write the index of external assets encoded into the bank
            // Start by writing asset ids, i.e. compute the offsets
            offset = 4;
            foreach (string assetPath in context.ExternalAssets)
            {
                try
                {
                    writer.Write(offset);
                    uint assetSize = 0;
                    if (!platform.GetEncodedAssetSize(assetPath, GSEncoding.GS_ENCODING_AUDIO_FLOAT, out assetSize, out errorText))
                    {
                        return false;
                    }

                    offset += assetSize;

                    if (Bank.GetAssetType(assetPath) == (uint)Bank.AssetType.GS_ASSET_WAVE)
                    {
                        // Wave asset header adds 16 bytes
                        offset += 16;
                    }

                    // Align to alignment increment
                    if(offset % context.Alignment != 0)
                        offset += context.Alignment - offset % context.Alignment;
                }
                catch // Unable to access one of the external assets
                {
                    errorText = "Could not access the file:\n\n" + assetPath;
                    return false;
                }
            }


            //*** FOURTH ***
            // Lastly write content data

            // Write all the data we computed earlier
            for (int i = 0; i < (int)totalPatches; i++)
            {
                // Write a fast access mention of the patch type
                writer.Write(patchTypesList[i]);
                
                // Write header in front of the data
                writer.Write((uint)bufferList[i].Length);
                writer.Write(bufferList[i]);
            }

            // Write actual assets
            // Write asset by writing the asset chunk
            foreach (string assetPath in context.ExternalAssets)
            {
                try
                { 
                    // First, convert to the proper encoding as a bufffer
                    byte[] buffer = null;

                    if (!platform.GetEncodedAsset(assetPath, GSEncoding.GS_ENCODING_AUDIO_FLOAT, out buffer, out errorText))
                    {
                        errorText = "Could not get encoded data from the file:\n\n" + assetPath;
                        writer.Close();
                        fileStream.Close();
                        return false;
                    }

                    writer.Write(GetAssetType(assetPath));

                    // Size of asset including any wrapping
                    writer.Write((uint)buffer.Length);

                    // Channels
                    writer.Write((uint)1);

                    // Reserved
                    writer.Write((uint)0);

                    writer.Write(buffer);

                    writer.AlignToWord(context.Alignment);
                }
                catch // Unable to access one of the external assets
                {
                    errorText = "Could not get the data from the file:\n\n" + assetPath;
                    writer.Close();
                    fileStream.Close();
                    return false;
                }
            }

            //*** FINALLY ***
            // Close everything
            writer.Close();
            fileStream.Close();

            //*** GENERATE CPP HEADER ***
            string headerFileName = System.IO.Path.ChangeExtension(path, "h");
            if (!ExportCppHeader(headerFileName, bankID, out errorText))
            {
                return false;
            }

            return true;
        }

        public bool Write(string path)
        {
            if (Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Writing bank: " + path);
            }

            // Create a low level xml writer
            XmlTextWriter xmlWriter = null;
            if (!XmlUtils.CreateBankXmlWriter(path, m_name, new System.Version(1,0,0,0), out xmlWriter))
                return false;

            // Write patches
            xmlWriter.WriteStartElement("PatchFilePaths");
            foreach (string patch in m_patchFilePaths)
            {
                XmlUtils.WriteElement("PatchFilePath", patch);
            }
            xmlWriter.WriteEndElement();

            // Write document end
            XmlUtils.WriteEndBankXmlFile(ref xmlWriter);

            return true;
        }

        public bool Read(string path)
        {
            if (Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Reading bank: " + path);
            }

            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(path);

                m_name = doc.SelectSingleNode("//Bank").Attributes["Name"].Value.ToString();

                System.Xml.XmlNodeList list = doc.SelectSingleNode("//PatchFilePaths").ChildNodes;
                foreach (System.Xml.XmlNode node in list)
                {
                    m_patchFilePaths.Add(node.Attributes["value"].Value);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool ExportCppHeader(string fileName, uint bankID, out string errorText)
        {
            errorText = "";
            // Create the file
            System.IO.TextWriter writer = null;
            try
            {
                writer = System.IO.File.CreateText(fileName);
            }
            catch
            {
                errorText = "Unable to write the header file: \n" + fileName + "\nMake sure that the file is not read-only, and that you have access rights.";
                return false;
            }

            // Preamble!
            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            writer.WriteLine("/////////////////////////////////////////////////////////////////////////////////////////////////////");
            writer.WriteLine("// Header file generated by GameSynth Tool version " + version + " - Do not edit manually!");
            writer.WriteLine("// " + DateTime.Now.ToString());
            writer.WriteLine("/////////////////////////////////////////////////////////////////////////////////////////////////////");
            writer.WriteLine("");
            writer.WriteLine("#ifndef __GAMESYNTH_IDS_H__");
            writer.WriteLine("#define __GAMESYNTH_IDS_H__");
            writer.WriteLine("");
            writer.WriteLine("#include <GsTypes.h>");
            writer.WriteLine("");
            writer.WriteLine("namespace GAMESYNTH");
            writer.WriteLine("{");

            // Bank namespace
            string namespaceName = StringUtils.GetValidBankName(System.IO.Path.GetFileNameWithoutExtension(fileName));
            writer.WriteLine("    namespace " + namespaceName);
            writer.WriteLine("    {");

            // Bank ID
            writer.WriteLine("        static const GsBankID BANK = 0x" + bankID.ToString("X8") + ";");
            writer.WriteLine("");

            // Namespace for the patch IDs
            writer.WriteLine("        namespace PATCHES");
            writer.WriteLine("        {");

            // Write out the patch ids
            for (uint i = 0; i < m_patches.Count; i++)
            {
                string patchName = System.IO.Path.GetFileNameWithoutExtension(m_patches[(int)i].Path);
                patchName = patchName.ToUpper();
                patchName = patchName.Replace(' ', '_');
                uint index = bankID + i;
                writer.WriteLine("            static const GsPatchID " + patchName + " = 0x" + index.ToString("X8") + ";");
            }

            writer.WriteLine("        } // namespace PATCHES");
            writer.WriteLine("");

            WritePatchItemIDs(ref writer, "METAPARAMETERS");
            WritePatchItemIDs(ref writer, "AUTOMATIONCURVES");
            WritePatchItemIDs(ref writer, "EVENTS");

            // Finalize
            writer.WriteLine("    } // namespace " + namespaceName);
            writer.WriteLine("");
            writer.WriteLine("} // namespace GAMESYNTH");
            writer.WriteLine("");
            writer.WriteLine("#endif // __GAMESYNTH_IDS_H__");

            writer.Close();

            return true;
        }

        // Utility function to write metaparam, automation curve IDs and events
        private void WritePatchItemIDs(ref System.IO.TextWriter writer, string nameSpace)
        {
            writer.WriteLine("        namespace " + nameSpace);
            writer.WriteLine("        {");

            uint patchIndex = 0;

            // Used for id shift
            uint objectID = 0;

            string[] objectTypes = { "", "GsMetaParamID", "GsAutomationID", "GsEventID" };

            // Write out the patch ids
            foreach (Patch patch in m_patches)
            {
                string prefix = System.IO.Path.GetFileNameWithoutExtension(patch.Path);
                List<string> paramIDs = null;

                if (nameSpace == "METAPARAMETERS") { paramIDs = patch.MetaParameter_GetNames(); objectID = (uint)ObjectID.META_PARAMETER; }
                else if (nameSpace == "AUTOMATIONCURVES") { paramIDs = patch.AutomationCurve_GetNames(); objectID = (uint)ObjectID.AUTOMATION_CURVE; }
                else if (nameSpace == "EVENTS") { paramIDs = patch.Event_GetNames(Patch.EventType.All); objectID = (uint)ObjectID.EVENT; }

                uint itemIndex = 0;
                foreach (string paramID in paramIDs)
                {
                    string paramName = prefix + "_" + paramID;
                    paramName = paramName.ToUpper();
                    paramName = paramName.Replace(' ', '_');

                    uint objectIndex = ((patchIndex) << 16) + ((objectID) << 8) + ((itemIndex));
                    writer.WriteLine("            static const " + objectTypes[objectID] + " " + paramName + " = 0x" + objectIndex.ToString("X8") + ";");

                    itemIndex += 1;
                }

                patchIndex += 1;
            }

            writer.WriteLine("        } // namespace " + nameSpace);
            writer.WriteLine("");
        }

        // Utility function for generating bank IDs
        private uint CreateIDFromPath(string path)
        {
            MD5 md5 = MD5.Create();
            byte[] hash = md5.ComputeHash(Encoding.Default.GetBytes(path));
            Guid guid = new Guid(hash);
            return IDUtils.GetIDAsUInt32(guid.ToString());
        }

        // To mitigate the extensibility issues with patch types, let's implement 
        // a function that converts from the instance type to an ID which is exported
        // to file format. If the instance is an unknown type, the ID is set to zero.
        private uint ConvertPatchTypeToID(ref Patch patch)
        {
            if (patch is WhooshPatch) return (uint)PatchType.GS_PATCH_WHOOSH;
            if (patch is ImpactPatch) return (uint)PatchType.GS_PATCH_IMPACT;
            if (patch is Patches.Modular.ModularPatch) return (uint)PatchType.GS_PATCH_MODULAR;
            if (patch is RetroPatch) return (uint)PatchType.GS_PATCH_RETRO;
            if (patch is ParticlesPatch) return (uint)PatchType.GS_PATCH_PARTICLES;
            if (patch is VoiceFXPatch) return (uint)PatchType.GS_PATCH_VOICEFX;
            if (patch is FootstepsPatch) return (uint)PatchType.GS_PATCH_FOOTSTEPS;
            return 0;
        }
    }
}
