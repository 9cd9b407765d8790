/*
 * Describes export targets. Each Platform supplies an ID, a BinaryContext used for binary writing,
 * an encoder table per asset type, and a pair of methods that report an asset's encoded size and
 * produce its encoded bytes. PC reads wave files and encodes them only as 32-bit float samples,
 * and it copies patch files byte for byte. MAC, PS4, Switch and XboxOne fail both encoding calls.
 * PlatformsManager holds one instance of each under a fixed name. Bank export asks for the size
 * first to compute offsets and then writes the bytes, so the two results must agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.Data
{
    public abstract class Platform
    {
        protected PlatformID m_platformID;

        public PlatformID ID
        { 
            get { return m_platformID;} 
        }

        protected string m_encodingToolPath = "";

        public string EncodingToolPath
        {
            get
            {
                return m_encodingToolPath;
            }

            set
            {
                m_encodingToolPath = value;
            }
        }

        protected GameSynth.Export.BinaryContext m_binaryContext;

        public GameSynth.Export.BinaryContext BinaryContext
        {
            get { return m_binaryContext; }
        }

        /// <summary>
        /// This must equal the length of the buffer GetEncodedAsset returns for the same path and
        /// encoding, because asset offsets are computed from it before the data is written.
        /// </summary>
        public abstract bool GetEncodedAssetSize(string assetFile, GSEncoding encoding, out uint size, out string errorText);

        public abstract bool GetEncodedAsset(string file, GSEncoding encoding, out byte[] buffer, out string errorText);

        protected bool m_bIsAuthorized;

        public abstract bool IsAuthorized(out string errorText);

        /// <summary>
        /// Maps asset type to a second dictionary, which maps each encoding to a readable
        /// description.
        /// </summary>
        protected Dictionary<Bank.AssetType, Dictionary<GSEncoding, string>> m_supportedEncoders;

        /// <summary>
        /// TryGetValue leaves the out value null when the asset type has no entry, so callers must
        /// check for null. m_supportedEncoders must have been set first; of the classes here, only
        /// PC sets it.
        /// </summary>
        public Dictionary<GSEncoding, string> GetSupportedEncoders(Bank.AssetType assetType)
        {
            Dictionary<GSEncoding, string> supportedEncoders = null;
            m_supportedEncoders.TryGetValue(assetType, out supportedEncoders);

            return supportedEncoders;
        }
    }

    public class PC : Platform
    {
        public PC()
        {
            this.m_platformID = PlatformID.PC;

            this.m_binaryContext = new GameSynth.Export.BinaryContext(
                4, 
                GameSynth.Export.Endianness.LittleEndian);

            this.m_bIsAuthorized = true;

            // Only wave assets get an encoder list, so a query for the patch asset type returns
            // null.
            Dictionary<GSEncoding, string> waveEncoders = new Dictionary<GSEncoding, string>();
            waveEncoders.Add(GSEncoding.GS_ENCODING_AUDIO_PCM16, "16-bit PCM data");
            waveEncoders.Add(GSEncoding.GS_ENCODING_AUDIO_FLOAT, "32-bit floating point data");
            
            this.m_supportedEncoders = new Dictionary<Bank.AssetType, Dictionary<GSEncoding, string>>();
            this.m_supportedEncoders.Add(Bank.AssetType.GS_ASSET_WAVE, waveEncoders); // Wave encoders
        }

        public override bool GetEncodedAssetSize(string assetPath, GSEncoding encoding, out uint size, out string errorText)
        {
            errorText = "";

            size = 0;
            bool success = true;

            // Dispatches on the extension-derived type. GetAssetType returns only the three cases
            // handled here.
            switch (Bank.GetAssetType(assetPath))
            {
                case (uint)Bank.AssetType.GS_ASSET_WAVE:
                    WaveFile wavFile = new WaveFile(assetPath);
                    if (wavFile.ReadAll() != WaveFile.Result.Success)
                    {
                        errorText = "Could not read the '" + assetPath + "' wave file.";
                        success = false;
                        break;
                    }

                    // Reached only after a successful read, so Data is set here.
                    if (encoding == GSEncoding.GS_ENCODING_AUDIO_FLOAT)
                    {
                        // Each element of Data counts as four bytes, so 1000 samples give 4000
                        // bytes, the same length GetEncodedAsset allocates.
                        size = (uint)(wavFile.Data.Length * sizeof(float));
                    }
                    else
                    {
                        // An unsupported encoding sets errorText and returns false with size 0.
                        errorText = " Unsupported encoding";
                        success = false;
                    }

                    break;

                case (uint)Bank.AssetType.GS_ASSET_PATCH:
                    // Patch assets are stored verbatim, so their size is the file length. It
                    // matches ReadAllBytes in GetEncodedAsset as long as the file is unchanged
                    // between the two calls.
                    try
                    { 
                        // Just read all of the bytes in the file
                        size = (uint)new System.IO.FileInfo(assetPath).Length;
                    }
                    catch // Unable to access one of the external assets
                    {
                        errorText = "Could not access the '" + assetPath + "' file.";
                        success = false;
                    }

                    break;

                // Any extension other than wav or gspatch fails here, so such files stop an export
                // at the size step.
                case (uint)Bank.AssetType.GS_ASSET_UNKNOWN:
                    success = false;
                    errorText = " Unkwnown type of asset";
                    break;
            }

            return success;
        }

        public override bool GetEncodedAsset(string assetPath, GSEncoding encoding, out byte[] buffer, out string errorText)
        {
            errorText = "";
            buffer = null;
            bool success = true;

            switch (Bank.GetAssetType(assetPath))
            {
                case (uint)Bank.AssetType.GS_ASSET_WAVE:
                    WaveFile wavFile = new WaveFile(assetPath);
                    if (wavFile.ReadAll() != WaveFile.Result.Success)
                    {
                        errorText = "Could not read the '" + assetPath + "' wave file.";
                        success = false;
                        break;
                    }
                    
                    if (encoding == GSEncoding.GS_ENCODING_AUDIO_FLOAT)
                    {
                        // Buffer.BlockCopy copies the samples' in-memory bytes in the host
                        // machine's byte order, without going through an endian converter.
                        buffer = new byte[wavFile.Data.Length * sizeof(float)];
                        Buffer.BlockCopy(wavFile.Data, 0, buffer, 0, buffer.Length);
                    }
                    else
                    {
                        // As in GetEncodedAssetSize, this returns false with a null buffer.
                        errorText = " Unsupported encoding";
                        success = false;
                    }

                    break;

                case (uint)Bank.AssetType.GS_ASSET_PATCH:
                    try
                    { 
                        // Just read all of the bytes in the file
                        buffer = System.IO.File.ReadAllBytes(assetPath);
                    }
                    catch // Unable to access one of the external assets
                    {
                        errorText = "Could not read the '" + assetPath + "' file.";
                        success = false;
                    }

                    break;

                case (uint)Bank.AssetType.GS_ASSET_UNKNOWN:
                    success = false;
                    errorText = " Unkwnown type of asset";
                    break;
            }

            return success;
        }

        public override bool IsAuthorized(out string errorText)
        {
            errorText = "";
            return false;
        }
    }

    // Not implemented this platform yet
    public class MAC : Platform
    {
        /// <summary>
        /// Builds a context and sets m_bIsAuthorized but no encoder table, and both encoding
        /// methods below return false with "Unsupported platform".
        /// </summary>
        public MAC()
        {
            this.m_platformID = PlatformID.MAC;

            this.m_binaryContext = new GameSynth.Export.BinaryContext(
                4,
                GameSynth.Export.Endianness.LittleEndian);

            this.m_bIsAuthorized = true;
        }

        public override bool GetEncodedAssetSize(string assetPath, GSEncoding encoding, out uint size, out string errorText)
        {
            size = 0;
            errorText = " Unsupported platform";
            return false;
        }

        public override bool GetEncodedAsset(string assetPath, GSEncoding encoding, out byte[] buffer, out string errorText)
        {
            buffer = null;
            errorText = " Unsupported platform";
            return false;
        }

        public override bool IsAuthorized(out string errorText)
        {
            errorText = "";
            return false;
        }
    }

    // Not implemented this platform yet
    public class PS4 : Platform
    {
        /// <summary>
        /// Same stub behaviour as MAC: no encoder table, and both encoding calls fail.
        /// </summary>
        public PS4()
        {
            this.m_platformID = PlatformID.PS4;

            this.m_binaryContext = new GameSynth.Export.BinaryContext(
                4, 
                GameSynth.Export.Endianness.LittleEndian);

            this.m_bIsAuthorized = true;
        }

        public override bool GetEncodedAssetSize(string assetPath, GSEncoding encoding, out uint size, out string errorText)
        {
            size = 0;
            errorText = " Unsupported platform";
            return false;
        }

        public override bool GetEncodedAsset(string assetPath, GSEncoding encoding, out byte[] buffer, out string errorText)
        {
            buffer = null;
            errorText = " Unsupported platform";
            return false;
        }

        public override bool IsAuthorized(out string errorText)
        {
            errorText = "";
            return false;
        }
    };

    // Not implemented this platform yet
    public class Switch : Platform
    {
        /// <summary>
        /// Same stub behaviour as MAC: no encoder table, and both encoding calls fail.
        /// </summary>
        public Switch()
        {
            this.m_platformID = PlatformID.Switch;

            this.m_binaryContext = new GameSynth.Export.BinaryContext(
                4,
                GameSynth.Export.Endianness.LittleEndian);

            this.m_bIsAuthorized = true;
        }

        public override bool GetEncodedAssetSize(string assetPath, GSEncoding encoding, out uint size, out string errorText)
        {
            size = 0;
            errorText = " Unsupported platform";
            return false;
        }

        public override bool GetEncodedAsset(string assetPath, GSEncoding encoding, out byte[] buffer, out string errorText)
        {
            buffer = null;
            errorText = " Unsupported platform";
            return false;
        }

        public override bool IsAuthorized(out string errorText)
        {
            errorText = "";
            return false;
        }
    }

    // Not implemented this platform yet
    public class XboxOne : Platform
    {
        /// <summary>
        /// Same stub behaviour as MAC: no encoder table, and both encoding calls fail.
        /// </summary>
        public XboxOne()
        {
            this.m_platformID = PlatformID.XboxOne;

            this.m_binaryContext = new GameSynth.Export.BinaryContext(
                4, 
                GameSynth.Export.Endianness.LittleEndian);

            this.m_bIsAuthorized = true;
        }

        public override bool GetEncodedAssetSize(string assetPath, GSEncoding encoding, out uint size, out string errorText)
        {
            size = 0;
            errorText = " Unsupported platform";
            return false;
        }

        public override bool GetEncodedAsset(string assetPath, GSEncoding encoding, out byte[] buffer, out string errorText)
        {
            buffer = null;
            errorText = " Unsupported platform";
            return false;
        }

        public override bool IsAuthorized(out string errorText)
        {
            errorText = "";
            return false;
        }
    }

    public class PlatformsManager
    {
        /// <summary>
        /// Keys are display names compared case-sensitively, and "Xbox One" contains a space, so
        /// lookups must match exactly.
        /// </summary>
        private Dictionary<string, Platform> m_platforms = new Dictionary<string,Platform>();

        /// <summary>
        /// Creates five platforms, one instance each; GetPlatform hands the same instance to every
        /// caller.
        /// </summary>
        public PlatformsManager()
        {
            m_platforms.Add("PC", new PC());
            m_platforms.Add("MAC", new MAC());
            m_platforms.Add("PS4", new PS4());
            m_platforms.Add("Switch", new Switch());
            m_platforms.Add("Xbox One", new XboxOne());
        }

        /// <summary>
        /// The names come from the dictionary's key enumeration, whose order Dictionary does not
        /// guarantee.
        /// </summary>
        public string[] GetPlatformNames()
        {
            return m_platforms.Keys.ToArray();
        }

        public Platform GetPlatform(string name)
        {
            // "unknown" is an alias for PC. Any other name missing from the table makes the
            // indexer throw KeyNotFoundException.
            if (name == "unknown")
            {
                name = "PC";
            }

            return m_platforms[name];
        }

        /// <summary>
        /// Resolves names the same way as GetPlatform, and discards the error text so callers see
        /// only the bool.
        /// </summary>
        public bool IsAutorized(string name)
        {
            if (name == "unknown")
            {
                name = "PC";
            }

            string errorText = "";
            return m_platforms[name].IsAuthorized(out errorText);
        }
    }
}
