/*
 * Holds a float curve taken from analysis of an audio file, and keeps a curve and an
 * analysis-settings object for each CurveAnalysisType in two dictionaries. The Curve property
 * stores its array in the base m_value. CurveType picks which dictionary entry is current, and
 * UpdateDisplayCurve copies that entry's array into Curve. Random picks a .wav file under the
 * audio assets path, picks an analysis type and asks FeatureExtraction.CalculateCurve to fill the
 * curve data. Write stores every setting and every stored curve in XML, with each curve as base64
 * of its raw float bytes, and Read rebuilds both dictionaries from that XML. WriteBinary exports
 * only Curve.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

using GameSynth.DSP;

using System.Xml;
using GameSynth.Export;
using System.Linq;
using System.IO;

namespace GameSynth.Data
{
    /// <summary>
    /// A parameter that represents a curve calculated from data in a wave file
    /// </summary>
    public class CurveParameter : Parameter
    {
        #region Public members
        /// <summary>
        /// CurveData class contain array of peak data and bool storing
        /// need to update status
        /// </summary>
        public class CurveData
        {
            /// <summary>
            /// Keeps the array reference it is given without copying it, so later changes to the
            /// caller's array show up in Data.
            /// </summary>
            public CurveData(float[] data, bool initState)
            {
                this.Data = data;
                this.NeedUpdate = initState;
            }

            /// <summary>
            /// Same as the constructor above, except that NeedUpdate always starts as true.
            /// </summary>
            public CurveData(float[] data)
            {
                this.Data = data;
                this.NeedUpdate = true;
            }

            public bool NeedUpdate { get; set; }
            public float[] Data { get; set; }
        }

        /// <summary>
        /// The getter returns the live dictionary and the setter replaces the reference, so two
        /// parameters can end up sharing one dictionary, as SetDataFromParameter makes them do.
        /// </summary>
        public Dictionary<CurveAnalysisType, IAnalysisSetting> SettingDictionary
        {
            get { return m_settingDictionary; }
            set { m_settingDictionary = value; }
        }

        public Dictionary<CurveAnalysisType, CurveData> CurveDictionary
        {
            get { return m_curveDictionary; }
            set { m_curveDictionary = value; }
        }

        /// <summary>
        /// Reads the base m_value back as a float array. If m_value holds any other non-null type,
        /// the cast throws InvalidCastException.
        /// </summary>
        public float[] Curve
        {
            get
            {
                return (float[])m_value;
            }
            set
            {
                this.m_value = value;
            }
        }

        public string AudioSourcePath
        {
            get { return this.m_audioSourcePath; }
            set{this.m_audioSourcePath=value;}
        }

        /// <summary>
        /// Selects the current entry in both dictionaries. Setting it changes neither Curve nor
        /// AnalysisSettings; call UpdateDisplayCurve to refresh Curve.
        /// </summary>
        public CurveAnalysisType CurveType
        {
            get { return this.m_curveType; }
            set { this.m_curveType = value; }
        }
        
        public IAnalysisSetting AnalysisSettings
        {
            get { return this.m_analysisSettings; }
            set { this.m_analysisSettings = value; }
        }

        // keep not serialized temporary variable
        public WaveFile SourceAudioWaveFile
        {
            get { return this.m_waveFile; }
            set { this.m_waveFile = value; }
        }
        #endregion

        #region Private members

        private string m_audioSourcePath = "";
        private IAnalysisSetting m_analysisSettings; 
        private CurveAnalysisType m_curveType = CurveAnalysisType.Amplitude;
        private Dictionary<CurveAnalysisType,CurveData> m_curveDictionary;
        private Dictionary<CurveAnalysisType, IAnalysisSetting> m_settingDictionary;
        /// <summary>
        /// Neither Write nor Read touches this field. After loading from XML it stays as it was
        /// until Random or a caller sets it.
        /// </summary>
        private WaveFile m_waveFile; // not serialized

        #endregion

        #region Public methods

        /// <summary>
        /// Starts with type None, a one-element curve holding 0 and a null default value. Both
        /// dictionaries get all four CurveAnalysisType keys, so a lookup by any type succeeds until
        /// Read or a setter replaces them.
        /// </summary>
        public CurveParameter(string name, string description, Flags flags)
            : base()
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_audioSourcePath = "";
            this.m_analysisSettings = new NoAnalysisSettings();
            this.m_curveType = CurveAnalysisType.None;
            this.m_value = new float[1];
            this.m_defValue = null;
            this.m_curveDictionary = this.MakeNewCurveDictionary();
            this.m_settingDictionary = this.MakeNewSettingDictionary();
        }

        /// <summary>
        /// Makes a random curve param
        /// </summary>
        /// <param name="random"> Seed for random algorithm </param>
        override public void Random(ref System.Random random)
        {
            // The list is filled by the first try block and read by the second. If the folder scan
            // fails, the list is empty and nothing else changes.
            List<string> audioFiles = new List<string>();

            try
            {
                // Looks in the assets folder and its immediate subfolders only, one level deep.
                // Any I/O exception, such as a missing folder, is swallowed and keeps only the
                // files found so far.
                Directory.GetFiles(Globals.Settings.AudioAssetsPath, "*.wav").ToList<string>().ForEach((file) =>
                {
                    audioFiles.Add(file);
                });
                foreach (string directory in Directory.GetDirectories(Globals.Settings.AudioAssetsPath))
                {
                    Directory.GetFiles(directory, "*.wav").ToList<string>().ForEach((file) => 
                    {
                        audioFiles.Add(file);
                    });
                }
            }
            catch { }

            // Exceptions from loading or analysis are swallowed here too. SourceAudioWaveFile may
            // then already point at the new file while the type, settings and curve are only
            // partly set.
            try
            {
                if (audioFiles != null && audioFiles.Count != 0)
                {
                    // Next(Count) returns 0 to Count-1. With 3 files, the index is 0, 1 or 2.
                    string fName = audioFiles[random.Next(audioFiles.Count)];

                    //Open wave file
                    this.SourceAudioWaveFile = new WaveFile(fName);
                    // The header read must succeed before the data is read. The && skips ReadData
                    // when ReadHeader fails.
                    if (this.SourceAudioWaveFile.ReadHeader() == WaveFile.Result.Success && this.SourceAudioWaveFile.ReadData() == WaveFile.Result.Success)
                    {
                        //Set analysis settings
                        int randomNum = random.Next(4);
                        // The value from Next(4) is 0 to 3, mapped to None, Amplitude, Pitch and
                        // Noisiness in the same order as their enum values. The type is set before
                        // CalculateCurve runs, together with the source path.
                        switch (randomNum)
                        {
                            case 0:
                                this.m_analysisSettings = new NoAnalysisSettings();
                                this.m_curveType = CurveAnalysisType.None;
                                break;
                            case 1:
                                this.m_analysisSettings = new AmplitudeAnalysisSetting();
                                this.m_curveType = CurveAnalysisType.Amplitude;
                                break;
                            case 2:
                                this.m_analysisSettings = new PitchAnalysisSetting();
                                this.m_curveType = CurveAnalysisType.Pitch;
                                break;
                            case 3:
                                this.m_analysisSettings = new NoisinessAnalysisSetting();
                                this.m_curveType = CurveAnalysisType.Noisiness;
                                break;
                            default:
                                break;
                        }

                        //Set Source Path
                        this.m_audioSourcePath = fName;
                        
                        //Calculate curve data, which is then stored in m_curveDictionary
                        FeatureExtraction.CalculateCurve(this, null, null);
                    }
                    else
                    {
                        // After a failed read the wave file is dropped, and the type, settings,
                        // path and curve keep their previous values.
                        this.SourceAudioWaveFile = null;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Write the audio data to the OutputBuffer
        /// </summary>
        override public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Writes a uint count, then each float of Curve in order, then pads to
            // context.Alignment. The per-type dictionaries are not exported.
            writer.Write((uint)Curve.Length);
            foreach (float c in Curve)
            {
                writer.Write(c);
            }
            writer.AlignToWord(context.Alignment);
        }

        /// <summary>
        /// Write the parameter to XML
        /// </summary>
        override public void Write(ref XmlTextWriter writer)
        {
            // The element gets Name, AnalysisType and AudioSourcePath attributes, then one child
            // element per setting, then a Data element holding the curves.
            writer.WriteStartElement("CurveParameter");
            writer.WriteAttributeString("Name", this.Name);

            //Write AnalysisType
            writer.WriteAttributeString("AnalysisType", this.m_curveType.ToString());

            //Write calc src name and path
            writer.WriteAttributeString("AudioSourcePath", this.m_audioSourcePath);

            //Write analysis settings
            foreach (KeyValuePair<CurveAnalysisType, IAnalysisSetting> setting in this.m_settingDictionary)
            {
                // Each setting writes its own child element. Read later finds these by element
                // name, one per analysis type.
                setting.Value.Write(ref writer);
            }

            //Write all calculated curve data
            writer.WriteStartElement("Data");
            foreach (KeyValuePair<CurveAnalysisType, CurveData> pair in this.CurveDictionary)
            {
                // BitConverter writes each float as 4 bytes in the machine's byte order. For
                // example, a 2-value curve gives 8 bytes, which become 12 base64 characters.
                byte[] bytes = new byte[pair.Value.Data.Length * sizeof(float)];
                int sizeCount = 0;
                foreach (float value in pair.Value.Data)
                {
                    BitConverter.GetBytes(value).CopyTo(bytes, sizeCount);
                    sizeCount += sizeof(float);
                }
                // The attribute name is the enum name, such as Amplitude. Read matches entries
                // back to types by these names.
                writer.WriteAttributeString(pair.Key.ToString(), Convert.ToBase64String(bytes));
            }
            writer.WriteEndElement();

            // end current section
            writer.WriteEndElement();
        }

        /// <summary>
        /// Read the parameter from XML
        /// </summary>
        override public void Read(XmlNode node)
        {
            //Read Source Name and Path
            this.m_audioSourcePath = node.Attributes["AudioSourcePath"].Value;
            // The stored path is turned into a full path. A missing AudioSourcePath or
            // AnalysisType attribute throws NullReferenceException, because the attribute indexer
            // returns null.
            this.m_audioSourcePath = GUIUtils.GetDataFileFullPath(this.m_audioSourcePath);

            //Read Analysis Type
            this.m_curveType = (CurveAnalysisType)Enum.Parse(typeof(CurveAnalysisType), node.Attributes["AnalysisType"].Value);

            //Read Analysis Settings
            this.m_settingDictionary = new Dictionary<CurveAnalysisType, IAnalysisSetting>();

            // All four settings are rebuilt whatever type is active. node["..."] returns null when
            // the child element is absent, and that null is what the setting's Read receives.
            PitchAnalysisSetting pitchSetting = new PitchAnalysisSetting();
            pitchSetting.Read(node["PitchAnalysisSettings"]);
            this.m_settingDictionary.Add(CurveAnalysisType.Pitch, pitchSetting);

            AmplitudeAnalysisSetting amplitudeSetting = new AmplitudeAnalysisSetting();
            amplitudeSetting.Read(node["AmplitudeAnalysisSettings"]);
            this.m_settingDictionary.Add(CurveAnalysisType.Amplitude, amplitudeSetting);

            NoisinessAnalysisSetting noisinessSetting = new NoisinessAnalysisSetting();
            noisinessSetting.Read(node["NoisinessAnalysisSettings"]);
            this.m_settingDictionary.Add(CurveAnalysisType.Noisiness, noisinessSetting);

            NoAnalysisSettings noneSetting = new NoAnalysisSettings();
            noneSetting.Read(node["NoAnalysisSettings"]);
            this.m_settingDictionary.Add(CurveAnalysisType.None, noneSetting);

            // AnalysisSettings becomes the same object as the dictionary entry for the current
            // type, so edits through either one affect both.
            this.m_analysisSettings = this.m_settingDictionary[this.m_curveType];

            //Read Calculated Curve Data

            XmlNode dataNode = node["Data"];
            // With no Data element, m_curveDictionary keeps its earlier contents and only Curve is
            // reset to a one-element zero array.
            if (dataNode != null)
            {
                this.m_curveDictionary = new Dictionary<CurveAnalysisType, CurveData>();

                foreach(XmlAttribute attribute in dataNode.Attributes)
                {
                    float[] value = null;

                    try
                    {
                        byte[] bytes = Convert.FromBase64String(attribute.Value);
                        // Integer division drops any trailing bytes that do not make a whole
                        // float. For example, 10 bytes give 2 floats.
                        value = new float[bytes.Length / sizeof(float)];
                        for (int i = 0; i < value.Length; i++)
                        {
                            value[i] = BitConverter.ToSingle(bytes, i * sizeof(float));
                        }
                    }
                    catch
                    {
                        // If one attribute fails to decode, that type gets a one-element zero
                        // array, and the rest of the read continues.
                        value = new float[1]; // Dummy
                    }

                    // Attributes with other names are ignored. Duplicate keys cannot occur,
                    // because XML forbids repeating an attribute on one element.
                    if (attribute.Name == CurveAnalysisType.Amplitude.ToString())
                    {
                        m_curveDictionary.Add(CurveAnalysisType.Amplitude, new CurveData(value,true));
                    }
                    else if (attribute.Name == CurveAnalysisType.Noisiness.ToString())
                    {
                        m_curveDictionary.Add(CurveAnalysisType.Noisiness, new CurveData(value,true));
                    }
                    else if (attribute.Name == CurveAnalysisType.Pitch.ToString())
                    {
                        m_curveDictionary.Add(CurveAnalysisType.Pitch, new CurveData(value,true));
                    }
                    else if (attribute.Name == CurveAnalysisType.None.ToString())
                    {
                        m_curveDictionary.Add(CurveAnalysisType.None, new CurveData(value,true));
                    }
                }

                // Types missing from Data get no entry. A later UpdateDisplayCurve or Clone that
                // looks up such a type throws KeyNotFoundException.
                if (this.m_curveDictionary.ContainsKey(this.m_curveType))
                {
                    // Curve and the dictionary entry share the same array, so edits to one show in
                    // the other.
                    this.Curve = this.m_curveDictionary[this.m_curveType].Data;
                }
                else
                {
                    this.Curve = new float[1]{0.0f};
                }
            }
            else //null point set dummy code
            { 
                this.Curve = new float[1] { 0.0f };
            }

        }

        /// <summary>
        /// Returns, in this order: name, description, Curve, flags, path, settings, type, curve
        /// dictionary and setting dictionary. The list holds the same references, not copies.
        /// </summary>
        override public object[] GetConstructorParameterArray()
        {
            List<object> results = new List<object>();

            results.Add(this.m_name);
            results.Add(this.m_description);
            results.Add(this.Curve);
            results.Add(this.m_flags);
            results.Add(this.AudioSourcePath);
            results.Add(this.AnalysisSettings);
            results.Add(this.CurveType);
            results.Add(this.CurveDictionary);
            results.Add(this.SettingDictionary);

            return results.ToArray();
        }

        /// <summary>
        /// Copies references, not contents. Afterwards both parameters share the Curve array, the
        /// settings object and both dictionaries, so editing one changes the other.
        /// SourceAudioWaveFile is not copied, and any other Parameter type is ignored.
        /// </summary>
        public override void SetDataFromParameter(Parameter parameter)
        {
            // set all data from parameter
           
            CurveParameter curveParameter = parameter as CurveParameter;
            if (curveParameter != null)
            {
                this.m_name = curveParameter.m_name;
                this.m_description = curveParameter.m_description;
                this.m_defValue = curveParameter.m_defValue;
                this.m_flags = curveParameter.m_flags;

                this.Curve = curveParameter.Curve;
               
                this.AudioSourcePath = curveParameter.AudioSourcePath;
                this.AnalysisSettings = curveParameter.AnalysisSettings;
                this.CurveType = curveParameter.CurveType;
                this.CurveDictionary = curveParameter.CurveDictionary;
                this.SettingDictionary = curveParameter.SettingDictionary;
            }
        }

        /// <summary>
        /// Resets the audio source and curve, degenerating into a curve parameter constructor in the process
        /// </summary>
        public void ResetAudioSource(string audioPath)
        {
            // Returns the parameter to its freshly constructed state, except for the new path and
            // the name, description and flags. SourceAudioWaveFile is left as it was.
            this.CurveType = CurveAnalysisType.None;
            this.AnalysisSettings = new NoAnalysisSettings();
            this.AudioSourcePath = audioPath;
            this.m_curveDictionary = MakeNewCurveDictionary();
            this.m_settingDictionary = MakeNewSettingDictionary();
            this.Curve = new float[1];
        }
        #endregion
        /// <summary>
        /// Throws KeyNotFoundException when CurveType has no entry. Curve then shares the entry's
        /// array rather than copying it.
        /// </summary>
        public void UpdateDisplayCurve()
        {
            this.Curve = this.m_curveDictionary[this.CurveType].Data;
        }

        /// <summary>
        /// Makes a deep copy: the curve arrays are copied, the wave file and every setting are
        /// cloned, and all cloned CurveData start with NeedUpdate true whatever the source flags
        /// were. AnalysisSettings is taken from the cloned dictionary, so a missing key for
        /// CurveType throws. m_defValue stays null.
        /// </summary>
        public CurveParameter Clone()
        {
            CurveParameter clone = new CurveParameter(this.Name, this.Description, this.m_flags);
            clone.AudioSourcePath = this.AudioSourcePath;
            clone.CurveType = this.CurveType;
            if (this.SourceAudioWaveFile != null)
            {
                clone.SourceAudioWaveFile = (WaveFile)this.SourceAudioWaveFile.Clone();
            }
            if (this.Curve != null)
            {
                clone.Curve = new float[this.Curve.Length];
                this.Curve.CopyTo(clone.Curve, 0);
            }
            clone.CurveDictionary = new Dictionary<CurveAnalysisType, CurveData>();
            foreach (KeyValuePair<CurveAnalysisType,CurveData> curve in this.CurveDictionary)
            {
                float[] data = new float[curve.Value.Data.Length];
                curve.Value.Data.CopyTo(data, 0);
                clone.CurveDictionary.Add(curve.Key, new CurveData(data, true));
            }
            clone.SettingDictionary = new Dictionary<CurveAnalysisType, IAnalysisSetting>();
            foreach (KeyValuePair<CurveAnalysisType, IAnalysisSetting> analysisSetting in this.SettingDictionary)
            {
                clone.SettingDictionary.Add(analysisSetting.Key, analysisSetting.Value.Clone());
            }
            clone.AnalysisSettings = clone.SettingDictionary[clone.CurveType];

            return clone;
        }
        /// <summary>
        /// Each call builds four new settings objects, one per CurveAnalysisType, so separate
        /// parameters never share defaults.
        /// </summary>
        private Dictionary<CurveAnalysisType, IAnalysisSetting> MakeNewSettingDictionary()
        {
            Dictionary<CurveAnalysisType, IAnalysisSetting> dictionary = new Dictionary<CurveAnalysisType, IAnalysisSetting>()
            {
                {CurveAnalysisType.None, new NoAnalysisSettings()},
                {CurveAnalysisType.Amplitude, new AmplitudeAnalysisSetting()},
                {CurveAnalysisType.Pitch, new PitchAnalysisSetting()},
                {CurveAnalysisType.Noisiness, new NoisinessAnalysisSetting()}
            };

            return dictionary;
        }
        /// <summary>
        /// Each call makes four fresh entries, each a one-element zero array marked NeedUpdate.
        /// </summary>
        private Dictionary<CurveAnalysisType, CurveData> MakeNewCurveDictionary()
        {
            Dictionary<CurveAnalysisType, CurveData> dictionary = new Dictionary<CurveAnalysisType, CurveData>();
            dictionary.Add(CurveAnalysisType.None, new CurveData(new float[1], true));
            dictionary.Add(CurveAnalysisType.Amplitude, new CurveData(new float[1], true));
            dictionary.Add(CurveAnalysisType.Pitch, new CurveData(new float[1], true));
            dictionary.Add(CurveAnalysisType.Noisiness, new CurveData(new float[1], true));
            return dictionary;
        }

        /// <summary>
        /// None is 0 and the others follow as 1, 2 and 3. Random's switch depends on this order.
        /// </summary>
        public enum CurveAnalysisType
        {
            None = 0,
            Amplitude,
            Pitch,
            Noisiness
        }
    }
}
