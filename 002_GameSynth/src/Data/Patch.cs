/*
 * Base class for synthesis patches that holds a patch's parameters, algorithm parameters,
 * meta-parameters, presets, events, automation curves and input controls, each found by a linear
 * scan over its name. Most mutators set IsModified, which notifies listeners. Subclasses supply
 * the synthesis itself (Initialize, Tick or Process, Terminate), file I/O and binary export, while
 * this class adds the shared XML sections, the binary header and common objects, and offline
 * rendering through those abstract calls. For block rendering, KRate_Init sizes the control-rate
 * buffers. GetParametersInfoAndInitialize then builds a parameter map and allocates those buffers,
 * ProcessMetaParametersAndAutomationCurves fills them once per block, and
 * GetParameterValuesFromInfo copies them out per parameter. A static constructor uses reflection
 * to index RandomRangeData fields by parameter name for each direct subclass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using GameSynth.DSP;
using GameSynth.Export;
using System.Drawing;
using System.IO;
using System.Globalization;
namespace GameSynth.Data
{
	public abstract class Patch
	{
		/// <summary>
		/// Only types whose immediate base type is Patch get an entry, so a class that derives from
		/// a subclass is not indexed and InitializeRandomData does nothing for it. A field is
		/// registered only if it is a non-public instance field of type RandomRangeData carrying
		/// exactly one RandomRangeDataAttribute. Its key is the attribute's ParameterName. If two
		/// such fields in one type share a ParameterName, Dictionary.Add throws inside the static
		/// constructor, and the class cannot then be initialized.
		/// </summary>
		static Patch()
		{
			Patch.s_dicPatchRandomRangeData = new Dictionary<Type, Dictionary<string, FieldInfo>>();
			foreach (Type patchType in Assembly.GetExecutingAssembly().GetTypes())
			{
				if (patchType.BaseType == typeof(Patch))
				{
					Dictionary<string, FieldInfo> fields = new Dictionary<string, FieldInfo>();
					foreach (FieldInfo field in patchType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
					{
						if (field.FieldType == typeof(RandomRangeData))
						{
							object[] attributes = field.GetCustomAttributes(typeof(RandomRangeDataAttribute), false);
							if (attributes.Length == 1)
							{
								RandomRangeDataAttribute attribute = (RandomRangeDataAttribute)attributes[0];
								fields.Add(attribute.ParameterName, field);
							}
						}
					}
					Patch.s_dicPatchRandomRangeData.Add(patchType, fields);
				}
			}
		}

		/// <summary>
		/// Raised only by AlgoParameter_SetValue, after the stored value has actually been
		/// replaced.
		/// </summary>
		public event Patch.PatchChangeAlgoParameterValueEventHandler ChangeAlgoParameterValue;

		/// <summary>
		/// Raised from the IsModified setter on every assignment, including one that writes the
		/// same value again, unless SkipIsModifiedSetterByNewPatch suppresses it.
		/// </summary>
		public event Patch.PatchEventHandler ChangedModifiedState;

		public event Patch.PatchEventHandler ChangedPlayingState;

		public event Patch.SynthesisEventHandler SynthesisEventReceived;

		public event Patch.ReferencedPatchEventHandler ReferencedPatchLoaded;

		public string Path
		{
			get
			{
				return this.m_path;
			}
			set
			{
				this.m_path = value;
			}
		}

		public bool IsModified
		{
			get
			{
				return this.m_bModified;
			}
			set
			{
				// While this flag is true, every mutator below that sets IsModified leaves both
				// the flag and the listeners untouched, because the whole assignment is dropped.
				if (this.SkipIsModifiedSetterByNewPatch)
				{
					return;
				}
				this.m_bModified = value;
				if (this.ChangedModifiedState != null)
				{
					this.ChangedModifiedState(this);
				}
			}
		}

		public bool IsPlaying
		{
			get
			{
				return this.m_bIsPlaying;
			}
			set
			{
				// The event fires on every assignment, even when the state does not change.
				// GenerateOffline sets this to false after block rendering.
				this.m_bIsPlaying = value;
				if (this.ChangedPlayingState != null)
				{
					this.ChangedPlayingState(this);
				}
			}
		}

		public float RandomPlay
		{
			get
			{
				return this.m_randomPlay;
			}
			set
			{
				this.m_randomPlay = value;
			}
		}

		public string Author
		{
			get
			{
				return this.m_author;
			}
			set
			{
				this.m_author = value;
			}
		}

		public bool PlayFromSketchPad
		{
			get
			{
				return this.m_bFromSketchPad;
			}
		}

		public bool SkipIsModifiedSetterByNewPatch
		{
			get;
			set;
		}

		public Dictionary<string, GeneralParameterInfo> ParameterMap
		{
			get
			{
				return this.m_parameterMap;
			}
		}

		/// <summary>
		/// GenerateOffline calls this with false and returns null without rendering when it reports
		/// failure.
		/// </summary>
		public abstract bool Initialize(bool bFromSketchPad = false);

		public abstract int GetChannelsNumber();

		public abstract float GetDuration();

		public abstract uint GetReleaseLength();

		/// <summary>
		/// Produces one stereo frame. Offline rendering averages the two sides for mono output.
		/// </summary>
		public abstract void Tick(out float left, out float right);

		/// <summary>
		/// GenerateOffline treats processedLength as the number of interleaved floats written into
		/// audioBuffer, not as a frame count.
		/// </summary>
		public abstract void Process(float[] audioBuffer, int channel, out int processedLength);

		public abstract void Terminate();

		public abstract PatchCost CalculateCost();

		/// <summary>
		/// For finite patches, offline rendering keeps calling Tick or Process until this returns
		/// false.
		/// </summary>
		public abstract bool IsProcessing();

		/// <summary>
		/// Infinite patches are rendered for a fixed duration instead of until IsProcessing turns
		/// false.
		/// </summary>
		public abstract bool IsInfinite();

		public abstract bool HasBlockProcess
		{
			get;
			set;
		}

		public abstract bool DefaultBlockProcess
		{
			get;
		}

		public abstract bool Read(Stream stream, string path, Patch.LoadingSource source = Patch.LoadingSource.GUI);

		public abstract bool Write(string path);

		public abstract byte[] GetBinaryObject(ref BinaryContext context);

		public abstract List<string> GetExternalAssetsPaths();

		public abstract Version Version
		{
			get;
		}

		public abstract string Name
		{
			get;
		}

		public abstract string Developer
		{
			get;
		}

		public abstract string Description
		{
			get;
		}

		public abstract Image ModelPicture
		{
			get;
		}

		public abstract Image ModelIcon
		{
			get;
		}

		/// <summary>
		/// Every collection starts empty. The author is taken from the global settings, and
		/// m_bModified starts true through its field initializer.
		/// </summary>
		public Patch()
		{
			this.m_parameters = new List<Parameter>();
			this.m_metaParameters = new List<MetaParameter>();
			this.m_events = new List<Event>();
			this.m_presets = new List<Preset>();
			this.m_algoParameters = new List<Parameter>();
			this.m_automationCurves = new List<AutomationCurve>();
			this.m_inputControls = new List<InputControl>();
			this.m_author = Globals.Settings.AuthorName;
		}

		public int AlgoParameter_GetNumber()
		{
			return this.m_algoParameters.Count;
		}

		/// <summary>
		/// An out-of-range index yields null instead of throwing. The other index-based getters
		/// below follow the same rule.
		/// </summary>
		public Parameter AlgoParameter_GetInfo(short index)
		{
			if (index < 0 || index >= this.m_algoParameters.Count)
			{
				return null;
			}
			return this.m_algoParameters[index];
		}

		public object AlgoParameter_GetValue(short index)
		{
			if (index < 0 || index >= this.m_algoParameters.Count)
			{
				return null;
			}
			return this.m_algoParameters[index].Value;
		}

		public object AlgoParameter_GetValue(string name)
		{
			// The first parameter whose Name matches wins, and null is returned when none match.
			for (short i = 0; i < this.m_algoParameters.Count; i += 1)
			{
				if (this.m_algoParameters[i].Name == name)
				{
					return this.m_algoParameters[i].Value;
				}
			}
			return null;
		}

		/// <summary>
		/// When the value changes, the patch is marked modified and ChangeAlgoParameterValue
		/// receives the name, the index and the stored value. The method returns true for any
		/// in-range index, even if nothing changed, and false only for an index out of range.
		/// </summary>
		public bool AlgoParameter_SetValue(short index, object value)
		{
			if (index < 0 || index >= this.m_algoParameters.Count)
			{
				return false;
			}
			if (this.m_algoParameters[index].Value != value)
			{
				this.m_algoParameters[index].Value = value;
				this.IsModified = true;
				if (this.ChangeAlgoParameterValue != null)
				{
					this.ChangeAlgoParameterValue(this, this.m_algoParameters[index].Name, index, this.m_algoParameters[index].Value);
				}
			}
			return true;
		}

		public short AlgoParameter_GetIndex(string name)
		{
			for (short i = 0; i < this.m_algoParameters.Count; i += 1)
			{
				if (this.m_algoParameters[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		public void AddParameter(Parameter parameter)
		{
			if (this.m_parameters != null)
			{
				this.m_parameters.Add(parameter);
			}
		}

		/// <summary>
		/// This does not mark the patch modified. Variations that point at the instance are removed
		/// from every meta-parameter first, and then the instance's parameters are removed; both
		/// match on prefix and instance count. Removing parameters shifts the indices of later
		/// ones, so any parameter map built earlier must be rebuilt.
		/// </summary>
		public void RemoveParametersOfAnInstance(string prefix, uint instanceCount)
		{
			if (this.m_metaParameters != null)
			{
				this.m_metaParameters.ForEach(delegate(MetaParameter meta)
				{
					meta.Variations.RemoveAll((ParameterVariation variation) => variation.ParameterPrefix == prefix && variation.InstanceCount == instanceCount);
				});
			}
			if (this.m_parameters != null)
			{
				this.m_parameters.RemoveAll((Parameter p) => p.Prefix == prefix && p.InstanceCount == instanceCount);
			}
		}

		public int Parameter_GetNumber()
		{
			return this.m_parameters.Count;
		}

		public List<string> Parameter_GetNames()
		{
			List<string> names = new List<string>();
			foreach (Parameter parameter in this.m_parameters)
			{
				names.Add(parameter.Name);
			}
			return names;
		}

		public Parameter Parameter_GetInfo(short index)
		{
			if (index < 0 || index >= this.m_parameters.Count)
			{
				return null;
			}
			return this.m_parameters[index];
		}

		public object Parameter_GetValue(short index)
		{
			if (index < 0 || index >= this.m_parameters.Count)
			{
				return null;
			}
			return this.m_parameters[index].Value;
		}

		/// <summary>
		/// For an EnumParameter, value is taken as one of its display names. What gets stored is
		/// that name's position in m_valueNames, as a short; for example, names {"Sine","Square"}
		/// with value "Square" store 1. Other parameter kinds store value unchanged. The method
		/// returns true for every in-range index.
		/// </summary>
		public bool Parameter_SetValue(short index, object value)
		{
			if (index < 0 || index >= this.m_parameters.Count)
			{
				return false;
			}
			if (this.m_parameters[index].Value != value)
			{
				if (this.m_parameters[index] is EnumParameter)
				{
					string[] valueNames = ((EnumParameter)this.m_parameters[index]).m_valueNames;
					this.m_parameters[index].Value = (short)Array.IndexOf<object>(valueNames, value);
				}
				else
				{
					this.m_parameters[index].Value = value;
				}
				this.IsModified = true;
			}
			return true;
		}

		/// <summary>
		/// Unlike Parameter_SetValue, this takes the enum position directly. It returns false when
		/// the index is out of range or the parameter is not an EnumParameter.
		/// </summary>
		public bool Parameter_SetEnumIndex(short index, short value)
		{
			if (index < 0 || index >= this.m_parameters.Count)
			{
				return false;
			}
			EnumParameter enumParameter = this.m_parameters[index] as EnumParameter;
			if (enumParameter != null)
			{
				if ((short)enumParameter.Value != value)
				{
					this.IsModified = true;
					enumParameter.Value = value;
				}
				return true;
			}
			return false;
		}

		public short Parameter_GetIndex(string name)
		{
			for (short i = 0; i < this.m_parameters.Count; i += 1)
			{
				if (this.m_parameters[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Parameters created per instance can share a Name, so this overload also matches the
		/// prefix and the instance count to pick one.
		/// </summary>
		public short Parameter_GetIndex(string name, string prefix, uint instanceCount)
		{
			for (short i = 0; i < this.m_parameters.Count; i += 1)
			{
				if (this.m_parameters[i].InstanceCount == instanceCount && this.m_parameters[i].Name == name && this.m_parameters[i].Prefix == prefix)
				{
					return i;
				}
			}
			return -1;
		}

		public object Parameter_GetValue(string name)
		{
			short index = this.Parameter_GetIndex(name);
			if (index == -1)
			{
				return null;
			}
			return this.Parameter_GetValue(index);
		}

		/// <summary>
		/// Bit i is set when meta-parameter i has a variation that targets this parameter name. For
		/// example, if meta-parameters 0 and 2 target it, the result is 1 + 4 = 5. An unknown
		/// parameter yields 0. ReadGeneralPatchData keeps at most MAXIMUM_NUMBER_OF_META_AND_CURVE
		/// (16) meta-parameters, so for a loaded patch the bits fit below the curve field that
		/// Parameter_GetControlBits places above them.
		/// </summary>
		public uint Parameter_GetMetaParameters(string name)
		{
			if (this.Parameter_GetIndex(name) == -1)
			{
				return 0u;
			}
			uint bits = 0u;
			for (int i = 0; i < this.m_metaParameters.Count; i++)
			{
				List<string> targets = this.MetaParameter_GetTargets(this.m_metaParameters[i].Name);
				if (targets != null && targets.Contains(name))
				{
					bits += 1u << i;
				}
			}
			return bits;
		}

		/// <summary>
		/// Returns 65535 when the parameter is unknown or has no valid curve; otherwise it returns
		/// the curve's position in m_automationCurves.
		/// </summary>
		public uint Parameter_GetAutomationCurve(string paramName)
		{
			ParameterAutomationInfo parameterAutomationInfo = this.GetParameterAutomationInfo(paramName);
			if (parameterAutomationInfo == null || parameterAutomationInfo.CurveIndex == -1)
			{
				return 65535u;
			}
			return (uint)parameterAutomationInfo.CurveIndex;
		}

		/// <summary>
		/// Packs the curve index above 16 bits of meta-parameter flags. For example, curve 3 with
		/// meta bits 5 gives (3 &lt;&lt; 16) + 5 = 196613. With no curve, the upper half is all
		/// ones: 65535 &lt;&lt; 16 = 4294901760.
		/// </summary>
		public uint Parameter_GetControlBits(string paramName)
		{
			uint curveBits = this.Parameter_GetAutomationCurve(paramName);
			uint metaBits = this.Parameter_GetMetaParameters(paramName);
			return (curveBits << Patch.MAXIMUM_NUMBER_OF_META_AND_CURVE) + metaBits;
		}

		/// <summary>
		/// Prepares the per-sample meta-parameter path that MetaParameter_Process and
		/// MetaParameter_GetParameterValue use. Every target name is seeded with 0. Each
		/// variation's curve is then evaluated at the meta-parameter's value and converted to
		/// display units. The variation's ramp is primed toward the result, and the result is
		/// stored. Each meta-parameter is flagged as changed, so the first Process call recomputes
		/// its targets.
		/// </summary>
		public void MetaParameter_Init()
		{
			this.m_paramValuesFromMetaParameters = new Dictionary<string, float>();
			foreach (MetaParameter metaParameter in this.m_metaParameters)
			{
				metaParameter.HasValueChanged = true;
				foreach (string target in this.MetaParameter_GetTargets(metaParameter.Name))
				{
					if (!this.m_paramValuesFromMetaParameters.Keys.Contains(target))
					{
						this.m_paramValuesFromMetaParameters.Add(target, 0f);
					}
				}
				foreach (ParameterVariation variation in metaParameter.Variations)
				{
					float yValue = variation.Curve.GetYValue(metaParameter.Value);
					short index = this.Parameter_GetIndex(variation.ParameterName);
					// Parameter_GetIndex returns -1 for an unknown name and Parameter_GetInfo
					// turns that into null, so unknown or non-numeric targets take the linear 0..1
					// branch.
					NumberParameter numberParameter = this.Parameter_GetInfo(index) as NumberParameter;
					if (numberParameter != null)
					{
						yValue = AudioUtils.InnerValueToDisplayValue(yValue, numberParameter.m_scale, numberParameter.m_minValue, numberParameter.m_maxValue);
					}
					else
					{
						yValue = AudioUtils.InnerValueToDisplayValue(yValue, NumberParameter.Scale.Linear, 0f, 1f);
					}
					// The ramp delay is one hundredth of the sample rate; for example, 48000 Hz
					// gives 480 samples.
					variation.LineRamp.SetDelay((int)((float)Globals.Settings.SampleRate * 0.01f));
					variation.LineRamp.ToTarget(yValue);
					this.m_paramValuesFromMetaParameters[variation.ParameterName] = yValue;
				}
			}
		}

		/// <summary>
		/// Advances every variation's ramp by one tick per call. When a meta-parameter has changed,
		/// the curve is evaluated again and becomes the ramp's new target before the tick.
		/// Otherwise the ramp keeps moving toward its existing target. The changed flag is cleared
		/// afterwards. The block path in ProcessMetaParametersAndAutomationCurves also reads and
		/// clears the same flag, so a change is seen by whichever path runs first.
		/// </summary>
		public void MetaParameter_Process()
		{
			foreach (MetaParameter metaParameter in this.m_metaParameters)
			{
				if (metaParameter.HasValueChanged)
				{
					foreach (ParameterVariation variation in metaParameter.Variations)
					{
						float yValue = variation.Curve.GetYValue(metaParameter.Value);
						short index = this.Parameter_GetIndex(variation.ParameterName);
						NumberParameter numberParameter = this.Parameter_GetInfo(index) as NumberParameter;
						// As in MetaParameter_Init, targets that are not NumberParameters stay
						// linear in 0..1.
						if (numberParameter != null)
						{
							yValue = AudioUtils.InnerValueToDisplayValue(yValue, numberParameter.m_scale, numberParameter.m_minValue, numberParameter.m_maxValue);
						}
						else
						{
							yValue = AudioUtils.InnerValueToDisplayValue(yValue, NumberParameter.Scale.Linear, 0f, 1f);
						}
						variation.LineRamp.SetTarget(yValue);
						this.m_paramValuesFromMetaParameters[variation.ParameterName] = variation.LineRamp.Tick();
					}
					metaParameter.HasValueChanged = false;
				}
				else
				{
					foreach (ParameterVariation variation in metaParameter.Variations)
					{
						this.m_paramValuesFromMetaParameters[variation.ParameterName] = variation.LineRamp.Tick();
					}
				}
			}
		}

		/// <summary>
		/// MetaParameter_Init must have run, because it creates the dictionary read here. The
		/// method returns false, with value 0, for a parameter that no meta-parameter targets.
		/// </summary>
		public bool MetaParameter_GetParameterValue(string paramName, out float value)
		{
			value = 0f;
			if (!this.m_paramValuesFromMetaParameters.Keys.Contains(paramName))
			{
				return false;
			}
			value = this.m_paramValuesFromMetaParameters[paramName];
			return true;
		}

		public MetaParameter MetaParameter_Get(string name)
		{
			short index = this.MetaParameter_GetIndex(name);
			if (index == -1)
			{
				return null;
			}
			return this.m_metaParameters[index];
		}

		/// <summary>
		/// Replaces the stored object by reference. The patch is marked modified only when a
		/// different instance is supplied.
		/// </summary>
		public bool MetaParameter_Set(string name, MetaParameter metaParameter)
		{
			short index = this.MetaParameter_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			if (this.m_metaParameters[index] != metaParameter)
			{
				this.m_metaParameters[index] = metaParameter;
				this.IsModified = true;
			}
			return true;
		}

		public int MetaParameter_GetNumber()
		{
			return this.m_metaParameters.Count;
		}

		/// <summary>
		/// Rejects a meta-parameter whose name is already used. This method sets no count limit.
		/// </summary>
		public bool MetaParameter_Add(MetaParameter metaParameter)
		{
			if (this.MetaParameter_GetIndex(metaParameter.Name) != -1)
			{
				return false;
			}
			this.m_metaParameters.Add(metaParameter);
			this.IsModified = true;
			return true;
		}

		/// <summary>
		/// The value is clamped to 0..1, so 1.3 becomes 1. Neither this method nor the SetValue
		/// overloads mark the patch modified. Here the object's ResetValue is called, whereas
		/// SetValue assigns the Value property.
		/// </summary>
		public bool MetaParameter_ResetValue(string name, float value)
		{
			short index = this.MetaParameter_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			value = MathUtils.Clamp(value, 0f, 1f);
			this.m_metaParameters[index].ResetValue(value);
			return true;
		}

		public bool MetaParameter_SetValue(string name, float value)
		{
			short index = this.MetaParameter_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			value = MathUtils.Clamp(value, 0f, 1f);
			this.m_metaParameters[index].Value = value;
			return true;
		}

		public bool MetaParameter_SetValue(short index, float value)
		{
			if (index < 0 || index >= this.m_metaParameters.Count)
			{
				return false;
			}
			value = MathUtils.Clamp(value, 0f, 1f);
			this.m_metaParameters[index].Value = value;
			return true;
		}

		/// <summary>
		/// Returns -1 for an unknown name. That lies outside the clamped 0..1 range, so callers can
		/// tell it apart from a real value.
		/// </summary>
		public float MetaParameter_GetValue(string name)
		{
			short index = this.MetaParameter_GetIndex(name);
			if (index == -1)
			{
				return -1f;
			}
			return this.m_metaParameters[index].Value;
		}

		/// <summary>
		/// Removing a meta-parameter shifts the indices of the later ones. This moves their bits in
		/// Parameter_GetMetaParameters and makes the meta indices stored in an existing parameter
		/// map stale until GetParametersInfoAndInitialize runs again.
		/// </summary>
		public bool MetaParameter_Remove(string name)
		{
			short index = this.MetaParameter_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			this.m_metaParameters.RemoveAt(index);
			this.IsModified = true;
			return true;
		}

		public void MetaParameter_RemoveAll()
		{
			this.m_metaParameters.Clear();
			this.IsModified = true;
		}

		/// <summary>
		/// The new name is checked against every existing name first, so renaming a meta-parameter
		/// to its own name returns false.
		/// </summary>
		public bool MetaParameter_Rename(string oldName, string newName)
		{
			if (this.MetaParameter_GetNames().Contains(newName))
			{
				return false;
			}
			short index = this.MetaParameter_GetIndex(oldName);
			if (index == -1)
			{
				return false;
			}
			this.m_metaParameters[index].Name = newName;
			this.IsModified = true;
			return true;
		}

		public short MetaParameter_GetIndex(string name)
		{
			for (short i = 0; i < this.m_metaParameters.Count; i += 1)
			{
				if (this.m_metaParameters[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		public List<string> MetaParameter_GetNames()
		{
			List<string> names = new List<string>();
			foreach (MetaParameter metaParameter in this.m_metaParameters)
			{
				names.Add(metaParameter.Name);
			}
			return names;
		}

		public string MetaParameter_GetNewName()
		{
			List<string> names = this.MetaParameter_GetNames();
			return StringUtils.GetUniqueName("MetaParameter", names, false);
		}

		/// <summary>
		/// Returns null for an unknown meta-parameter and an empty list for one that has no
		/// variations.
		/// </summary>
		public List<string> MetaParameter_GetTargets(string name)
		{
			short index = this.MetaParameter_GetIndex(name);
			if (index == -1)
			{
				return null;
			}
			List<string> targets = new List<string>();
			foreach (ParameterVariation variation in this.m_metaParameters[index].Variations)
			{
				targets.Add(variation.ParameterName);
			}
			return targets;
		}

		/// <summary>
		/// A parameter that several meta-parameters target appears once for each of them.
		/// </summary>
		public List<string> MetaParameter_GetAllTargets()
		{
			List<string> targets = new List<string>();
			for (short i = 0; i < this.m_metaParameters.Count; i += 1)
			{
				foreach (ParameterVariation variation in this.m_metaParameters[i].Variations)
				{
					targets.Add(variation.ParameterName);
				}
			}
			return targets;
		}

		public void MetaParameter_Dump()
		{
			for (short i = 0; i < this.m_metaParameters.Count; i += 1)
			{
				foreach (ParameterVariation variation in this.m_metaParameters[i].Variations)
				{
				}
			}
		}

		public IEnumerable<MetaParameter> MetaParameter_GetEnumerable()
		{
			return this.m_metaParameters.AsEnumerable<MetaParameter>();
		}

		public int Preset_GetNumber()
		{
			return this.m_presets.Count;
		}

		/// <summary>
		/// Keys are parameter Names, so Dictionary.Add throws ArgumentException if two parameters
		/// share a Name, as instances with different prefixes can. A name that is already used
		/// makes the method return false before anything is added.
		/// </summary>
		public bool Preset_Add(string name)
		{
			if (this.Preset_GetIndex(name) != -1)
			{
				return false;
			}
			Dictionary<string, Parameter> parameterValues = new Dictionary<string, Parameter>();
			foreach (Parameter parameter in this.m_parameters)
			{
				parameterValues.Add(parameter.Name, parameter);
			}
			this.m_presets.Add(new Preset(name, parameterValues));
			this.IsModified = true;
			return true;
		}

		/// <summary>
		/// Looks up every current parameter by Name in the preset's dictionary. A parameter added
		/// after the preset was created therefore makes the indexer throw KeyNotFoundException.
		/// </summary>
		public bool Preset_Apply(string name)
		{
			short index = this.Preset_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			for (int i = 0; i < this.m_parameters.Count; i++)
			{
				this.m_parameters[i].SetDataFromParameter(this.m_presets[index].ParameterValues[this.m_parameters[i].Name]);
			}
			this.IsModified = true;
			return true;
		}

		public bool Preset_Remove(string name)
		{
			short index = this.Preset_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			this.m_presets.RemoveAt(index);
			this.IsModified = true;
			return true;
		}

		public void Preset_RemoveAll()
		{
			this.m_presets.Clear();
			this.IsModified = true;
		}

		public bool Preset_Rename(string oldName, string newName)
		{
			if (this.Preset_GetNames().Contains(newName))
			{
				return false;
			}
			short index = this.Preset_GetIndex(oldName);
			if (index == -1)
			{
				return false;
			}
			this.m_presets[index].Name = newName;
			this.IsModified = true;
			return true;
		}

		public short Preset_GetIndex(string name)
		{
			for (short i = 0; i < this.m_presets.Count; i += 1)
			{
				if (this.m_presets[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		public List<string> Preset_GetNames()
		{
			List<string> names = new List<string>();
			foreach (Preset preset in this.m_presets)
			{
				names.Add(preset.Name);
			}
			return names;
		}

		public string Preset_GetNewName()
		{
			List<string> names = this.Preset_GetNames();
			return StringUtils.GetUniqueName("Preset", names, false);
		}

		/// <summary>
		/// Event names must be unique. A duplicate returns false, and the list and the modified
		/// flag are left unchanged.
		/// </summary>
		public bool Event_Add(Event @event)
		{
			if (this.Event_GetIndex(@event.Name) != -1)
			{
				return false;
			}
			this.m_events.Add(@event);
			this.IsModified = true;
			return true;
		}

		public bool Event_Remove(string name)
		{
			short index = this.Event_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			this.m_events.RemoveAt(index);
			this.IsModified = true;
			return true;
		}

		/// <summary>
		/// A new name already held by any event, whether activated or not, is rejected.
		/// </summary>
		public bool Event_Rename(string oldName, string newName)
		{
			if (this.Event_GetNames(Patch.EventType.All).Contains(newName))
			{
				return false;
			}
			short index = this.Event_GetIndex(oldName);
			if (index == -1)
			{
				return false;
			}
			if (oldName == newName)
			{
				return true;
			}
			this.m_events[index].Name = newName;
			this.IsModified = true;
			return true;
		}

		public int Event_GetNumber()
		{
			return this.m_events.Count;
		}

		public List<string> Event_GetNames(Patch.EventType type = Patch.EventType.All)
		{
			List<string> names = new List<string>();
			foreach (Event @event in this.m_events)
			{
				// All ignores the Activated flag. The other two filters keep only events whose
				// flag matches.
				if (type == Patch.EventType.All || (type == Patch.EventType.Activated && @event.Activated) || (type == Patch.EventType.Deactivated && !@event.Activated))
				{
					names.Add(@event.Name);
				}
			}
			return names;
		}

		/// <summary>
		/// Stores both the on/off state and the argument value. WriteBinaryCommonObjects exports
		/// the Activated flags as a bit mask.
		/// </summary>
		public bool Event_Activate(string name, bool bActivate, float argument)
		{
			short index = this.Event_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			this.m_events[index].Activated = bActivate;
			this.m_events[index].Value = argument;
			this.IsModified = true;
			return true;
		}

		public bool Event_IsActivated(string name)
		{
			short index = this.Event_GetIndex(name);
			return index != -1 && this.m_events[index].Activated;
		}

		public List<string> Event_GetActivatedEventNames()
		{
			List<string> names = new List<string>();
			for (short i = 0; i < this.m_events.Count; i += 1)
			{
				if (this.m_events[i].Activated)
				{
					names.Add(this.m_events[i].Name);
				}
			}
			return names;
		}

		public short Event_GetIndex(string name)
		{
			for (short i = 0; i < this.m_events.Count; i += 1)
			{
				if (this.m_events[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		public void RaiseEvent(string eventName, object extraInfo)
		{
			if (this.SynthesisEventReceived != null)
			{
				this.SynthesisEventReceived(this, eventName, extraInfo);
			}
		}

		/// <summary>
		/// False by default. Subclasses override this and UneditableEvents to open event editing.
		/// </summary>
		public virtual bool CanEditEvents
		{
			get
			{
				return false;
			}
		}

		public virtual string[] UneditableEvents
		{
			get
			{
				return new string[0];
			}
		}

		/// <summary>
		/// Curve and duration are compared separately, and a change to either one marks the patch
		/// modified. Curve is compared by reference.
		/// </summary>
		public bool AutomationCurve_Set(string name, Curve curve, float duration)
		{
			short index = this.AutomationCurve_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			if (this.m_automationCurves[index].Curve != curve)
			{
				this.m_automationCurves[index].Curve = curve;
				this.IsModified = true;
			}
			if (this.m_automationCurves[index].Duration != duration)
			{
				this.m_automationCurves[index].Duration = duration;
				this.IsModified = true;
			}
			return true;
		}

		public AutomationCurve AutomationCurve_Get(string name)
		{
			short index = this.AutomationCurve_GetIndex(name);
			if (index == -1)
			{
				return null;
			}
			return this.m_automationCurves[index];
		}

		public bool AutomationCurve_Add(AutomationCurve curve)
		{
			if (this.AutomationCurve_GetIndex(curve.Name) != -1)
			{
				return false;
			}
			this.m_automationCurves.Add(curve);
			this.IsModified = true;
			return true;
		}

		public int AutomationCurve_GetNumber()
		{
			return this.m_automationCurves.Count;
		}

		/// <summary>
		/// Curve assignments are cleared before the curve is removed, so no parameter keeps the
		/// name of a deleted curve. Removing it shifts the indices of later curves, which moves the
		/// curve field in Parameter_GetControlBits.
		/// </summary>
		public bool AutomationCurve_Remove(string name)
		{
			short index = this.AutomationCurve_GetIndex(name);
			if (index == -1)
			{
				return false;
			}
			this.AutomationCurve_UnassignAll(name);
			this.m_automationCurves.RemoveAt(index);
			this.IsModified = true;
			return true;
		}

		/// <summary>
		/// Only parameters that accept a curve have their assignment cleared. An empty string means
		/// "no curve" throughout this class.
		/// </summary>
		public void AutomationCurve_RemoveAll()
		{
			foreach (Parameter parameter in this.m_parameters)
			{
				if (parameter.CanHaveAutomationCurve())
				{
					parameter.AutomationCurve = "";
				}
			}
			this.m_automationCurves.Clear();
			this.IsModified = true;
		}

		/// <summary>
		/// This succeeds only if the curve exists, the parameter name resolves (the first match
		/// wins) and the parameter accepts a curve. The patch is marked modified only when the
		/// assignment actually changes.
		/// </summary>
		public bool AutomationCurve_Assign(string curve, string parameter)
		{
			if (this.AutomationCurve_GetIndex(curve) == -1)
			{
				return false;
			}
			short index = this.Parameter_GetIndex(parameter);
			if (index == -1)
			{
				return false;
			}
			if (!this.m_parameters[index].CanHaveAutomationCurve())
			{
				return false;
			}
			if (this.m_parameters[index].AutomationCurve != curve)
			{
				this.m_parameters[index].AutomationCurve = curve;
				this.IsModified = true;
			}
			return true;
		}

		/// <summary>
		/// Same rules as the name-only overload, but the target is resolved by name, prefix and
		/// instance count.
		/// </summary>
		public bool AutomationCurve_Assign(string curve, string parameterName, string parameterPrefix, uint instanceCount)
		{
			if (this.AutomationCurve_GetIndex(curve) == -1)
			{
				return false;
			}
			short index = this.Parameter_GetIndex(parameterName, parameterPrefix, instanceCount);
			if (index == -1)
			{
				return false;
			}
			if (!this.m_parameters[index].CanHaveAutomationCurve())
			{
				return false;
			}
			if (this.m_parameters[index].AutomationCurve != curve)
			{
				this.m_parameters[index].AutomationCurve = curve;
				this.IsModified = true;
			}
			return true;
		}

		public bool AutomationCurve_Unassign(string parameter)
		{
			short index = this.Parameter_GetIndex(parameter);
			if (index == -1)
			{
				return false;
			}
			if (!this.m_parameters[index].CanHaveAutomationCurve())
			{
				return false;
			}
			if (this.m_parameters[index].AutomationCurve != "")
			{
				this.m_parameters[index].AutomationCurve = "";
				this.IsModified = true;
			}
			return true;
		}

		public bool AutomationCurve_Unassign(string parameterName, string parameterPrefix, uint instanceCount)
		{
			short index = this.Parameter_GetIndex(parameterName, parameterPrefix, instanceCount);
			if (index == -1)
			{
				return false;
			}
			if (!this.m_parameters[index].CanHaveAutomationCurve())
			{
				return false;
			}
			if (this.m_parameters[index].AutomationCurve != "")
			{
				this.m_parameters[index].AutomationCurve = "";
				this.IsModified = true;
			}
			return true;
		}

		/// <summary>
		/// Returns false for an unknown curve. Otherwise it clears every parameter that points at
		/// the curve and returns true, even when none did.
		/// </summary>
		public bool AutomationCurve_UnassignAll(string curve)
		{
			if (this.AutomationCurve_GetIndex(curve) == -1)
			{
				return false;
			}
			foreach (Parameter parameter in this.m_parameters)
			{
				if (parameter.CanHaveAutomationCurve() && parameter.AutomationCurve == curve)
				{
					parameter.AutomationCurve = "";
					this.IsModified = true;
				}
			}
			return true;
		}

		/// <summary>
		/// Any existing name is rejected, including the old name itself, so the equality check that
		/// follows is reached only when the old name does not exist. Every parameter that points at
		/// the old name is redirected to the new one, whether or not it accepts curves.
		/// </summary>
		public bool AutomationCurve_Rename(string oldName, string newName)
		{
			if (this.AutomationCurve_GetNames().Contains(newName))
			{
				return false;
			}
			short index = this.AutomationCurve_GetIndex(oldName);
			if (index == -1)
			{
				return false;
			}
			if (oldName == newName)
			{
				return true;
			}
			this.m_automationCurves[index].Name = newName;
			foreach (Parameter parameter in this.m_parameters)
			{
				if (parameter.AutomationCurve == oldName)
				{
					parameter.AutomationCurve = newName;
				}
			}
			this.IsModified = true;
			return true;
		}

		public short AutomationCurve_GetIndex(string name)
		{
			for (short i = 0; i < this.m_automationCurves.Count; i += 1)
			{
				if (this.m_automationCurves[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		public List<string> AutomationCurve_GetNames()
		{
			List<string> names = new List<string>();
			foreach (AutomationCurve automationCurve in this.m_automationCurves)
			{
				names.Add(automationCurve.Name);
			}
			return names;
		}

		public List<string> AutomationCurve_GetParameters(string curve)
		{
			if (this.AutomationCurve_GetIndex(curve) == -1)
			{
				return null;
			}
			List<string> parameterNames = new List<string>();
			foreach (Parameter parameter in this.m_parameters)
			{
				if (parameter.CanHaveAutomationCurve() && parameter.AutomationCurve == curve)
				{
					parameterNames.Add(parameter.Name);
				}
			}
			return parameterNames;
		}

		/// <summary>
		/// The value array is sized to the number of curves at this moment. Curves added later are
		/// skipped by AutomationCurve_Process until this runs again.
		/// </summary>
		public void AutomationCurve_Init()
		{
			this.m_automationValues = new float[this.m_automationCurves.Count];
			foreach (AutomationCurve automationCurve in this.m_automationCurves)
			{
				automationCurve.Init();
			}
		}

		public void AutomationCurve_Process()
		{
			for (int i = 0; i < this.m_automationCurves.Count; i++)
			{
				// Stops at the array length, so curves added after AutomationCurve_Init are not
				// processed.
				if (i >= this.m_automationValues.Length)
				{
					break;
				}
				this.m_automationCurves[i].Process();
				this.m_automationValues[i] = this.m_automationCurves[i].LastValue;
			}
		}

		/// <summary>
		/// With a curve, the result is that curve's latest value from AutomationCurve_Process,
		/// mapped into display units with the range and scale in info. With no curve, defValue is
		/// returned. AutomationCurve_Init must have run first for an index to be valid.
		/// </summary>
		public float GetAutomationValue(float defValue, ref ParameterAutomationInfo info)
		{
			float result;
			if (info.CurveIndex != -1)
			{
				float innerValue = this.m_automationValues[info.CurveIndex];
				result = AudioUtils.InnerValueToDisplayValue(innerValue, info.Scale, info.MinValue, info.MaxValue);
			}
			else
			{
				result = defValue;
			}
			return result;
		}

		/// <summary>
		/// A mapping is identified by the triple of device, input and meta-parameter. Adding a
		/// duplicate returns false. Neither adding nor removing marks the patch modified.
		/// </summary>
		public bool InputControl_Add(InputControl inputCtrl)
		{
			if (this.InputControl_DoesExist(inputCtrl.DeviceName, inputCtrl.InputName, inputCtrl.MetaParameterName))
			{
				return false;
			}
			this.m_inputControls.Add(inputCtrl);
			return true;
		}

		public bool InputControl_Remove(string deviceName, string inputName, string metaParameterName)
		{
			foreach (InputControl inputControl in this.m_inputControls)
			{
				if (inputControl.MetaParameterName == metaParameterName && inputControl.DeviceName == deviceName && inputControl.InputName == inputName)
				{
					// Returning right after Remove keeps the foreach from advancing over a list
					// that has just changed, which would throw.
					this.m_inputControls.Remove(inputControl);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A value (0..1) from an input of a device: every meta-parameter mapped to that input
		/// takes the value through its mapping. Returns false when nothing is mapped to it.
		/// </summary>
		public bool InputControl_Process(string deviceName, string inputName, float value)
		{
			bool bMapped = false;
			foreach (InputControl inputControl in this.m_inputControls)
			{
				if (inputControl.DeviceName == deviceName && inputControl.InputName == inputName)
				{
					// The mapped value is clamped to 0..1 by MetaParameter_SetValue, which returns
					// false when the target meta-parameter no longer exists. A mapping to a
					// removed meta-parameter therefore does not count as mapped.
					bMapped |= this.MetaParameter_SetValue(inputControl.MetaParameterName, inputControl.Map(value));
				}
			}
			return bMapped;
		}

		public int InputControl_GetNumber()
		{
			return this.m_inputControls.Count;
		}

		public InputControl InputControl_Get(uint index)
		{
			// Casting both sides to long compares the unsigned index with the int count without
			// overflow.
			if ((long)index >= (long)this.m_inputControls.Count)
			{
				return null;
			}
			return this.m_inputControls[(int)index];
		}

		public InputControl InputControl_Get(string deviceName, string inputName, string metaParameterName)
		{
			foreach (InputControl inputControl in this.m_inputControls)
			{
				if (inputControl.MetaParameterName == metaParameterName && inputControl.DeviceName == deviceName && inputControl.InputName == inputName)
				{
					return inputControl;
				}
			}
			return null;
		}

		public List<string> InputControl_GetControlledMetaParameters()
		{
			List<string> metaParameterNames = new List<string>();
			foreach (InputControl inputControl in this.m_inputControls)
			{
				if (!metaParameterNames.Contains(inputControl.MetaParameterName))
				{
					metaParameterNames.Add(inputControl.MetaParameterName);
				}
			}
			return metaParameterNames;
		}

		public List<string> InputControl_GetControlledMetaParameters(string deviceName)
		{
			List<string> metaParameterNames = new List<string>();
			foreach (InputControl inputControl in this.m_inputControls)
			{
				if (inputControl.DeviceName == deviceName && !metaParameterNames.Contains(inputControl.MetaParameterName))
				{
					metaParameterNames.Add(inputControl.MetaParameterName);
				}
			}
			return metaParameterNames;
		}

		public bool InputControl_DoesExist(string deviceName, string inputName, string metaParameterName)
		{
			foreach (InputControl inputControl in this.m_inputControls)
			{
				if (inputControl.MetaParameterName == metaParameterName && inputControl.DeviceName == deviceName && inputControl.InputName == inputName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Renders a whole patch into one float array, interleaved when there are two channels.
		/// Initialize is called first, and its failure returns null. Infinite patches are rendered
		/// for a fixed length. Finite patches run until IsProcessing turns false, using Process
		/// blocks when HasBlockProcess is set and per-frame Tick otherwise. Every path calls
		/// Terminate. Only 1 or 2 channels are written: stereo is interleaved and mono averages the
		/// two sides, while any other count leaves zeros.
		/// </summary>
		public static float[] GenerateOffline(ref Patch patch, uint channels, float variation, float altDuration)
		{
			float[] samples = null;
			if (!patch.Initialize(false))
			{
				return null;
			}
			if (patch.IsInfinite())
			{
				if (Patch.RenderingDurationRequested != null)
				{
					// When a duration callback is registered, it overrides altDuration.
					altDuration = Patch.RenderingDurationRequested();
				}
				// The frame count is truncated and then multiplied by the channel count. For
				// example, 2.5 s at 48000 Hz in stereo gives 120000 frames × 2 = 240000 floats.
				uint totalLength = (uint)(altDuration * (float)Globals.Settings.SampleRate) * channels;
				samples = new float[totalLength];
				if (patch.HasBlockProcess)
				{
					float[] block = new float[Globals.Settings.FramesPerBuffer * channels];
					int written = 0;
					while ((long)written < (long)totalLength)
					{
						int processed;
						patch.Process(block, (int)channels, out processed);
						if (block != null)
						{
							for (int i = 0; i < processed; i++)
							{
								if ((long)written >= (long)totalLength)
								{
									break;
								}
								samples[written++] = block[i];
								// Each copied slot is cleared, so the reused block starts at zero
								// for the next Process call.
								block[i] = 0f;
							}
						}
					}
					patch.IsPlaying = false;
					patch.Terminate();
				}
				else
				{
					// Exactly totalLength / channels frames are ticked, so the output length is
					// fixed whatever IsProcessing reports.
					for (uint frame = 0u; frame < totalLength / channels; frame += 1u)
					{
						float left;
						float right = 0f;
						patch.Tick(out left, out right);
						if (channels == 1u)
						{
							samples[(int)(frame * channels)] = 0.5f * (left + right);
						}
						if (channels == 2u)
						{
							samples[(int)(frame * channels)] = left;
							samples[(int)(frame * channels) + 1] = right;
						}
					}
					patch.Terminate();
				}
			}
			else if (patch.HasBlockProcess)
			{
				// A fresh buffer is allocated after each Process call, so blocks that are already
				// stored are never overwritten. Because of the do/while, Process runs at least
				// once even if IsProcessing is false from the start.
				List<float[]> blocks = new List<float[]>();
				int blockSize = (int)(Globals.Settings.FramesPerBuffer * channels);
				float[] buffer = new float[blockSize];
				int total = 0;
				do
				{
					int processed;
					patch.Process(buffer, (int)channels, out processed);
					total += processed;
					if (buffer != null)
					{
						blocks.Add(buffer);
					}
					buffer = new float[blockSize];
				}
				while (patch.IsProcessing());
				patch.IsPlaying = false;
				patch.Terminate();
				samples = new float[total];
				for (int j = 0; j < total; j++)
				{
					// Samples are flattened at a full blockSize stride. For example,
					// FramesPerBuffer 512 in stereo gives blockSize 1024, so j = 2500 reads block
					// 2 at offset 452.
					int blockIndex = j / blockSize;
					int offset = j - blockIndex * blockSize;
					samples[j] = blocks[blockIndex][offset];
				}
			}
			else
			{
				List<float[]> chunks = new List<float[]>();
				// Frames are collected in chunks of 65536 frames, so the length need not be known
				// in advance.
				int chunkFrames = 65536;
				int chunkSize = chunkFrames * (int)channels;
				float[] chunk = new float[chunkSize];
				int frameIndex = 0;
				do
				{
					// A full chunk is saved only when one more frame is about to be written, so
					// the last chunk is never empty when the loop ends.
					if (frameIndex == chunkFrames)
					{
						if (chunk != null)
						{
							chunks.Add(chunk);
						}
						chunk = new float[chunkSize];
						frameIndex = 0;
					}
					float left;
					float right = 0f;
					patch.Tick(out left, out right);
					if (channels == 1u)
					{
						chunk[frameIndex * (long)channels] = 0.5f * (left + right);
					}
					if (channels == 2u)
					{
						chunk[frameIndex * (long)channels] = left;
						chunk[frameIndex * (long)channels + 1L] = right;
					}
					frameIndex++;
				}
				while (patch.IsProcessing());
				patch.Terminate();
				// The last chunk is trimmed to the frames actually written. For example, 100000
				// mono frames give one full chunk of 65536 and a last chunk of 34464, 100000 in
				// total.
				Array.Resize<float>(ref chunk, frameIndex * (int)channels);
				chunks.Add(chunk);
				int total = 0;
				foreach (float[] part in chunks)
				{
					total += part.Length;
				}
				samples = new float[total];
				for (int k = 0; k < chunks.Count; k++)
				{
					// Copying at k * chunkSize is correct because every chunk except the last is
					// full.
					chunks[k].CopyTo(samples, k * chunkSize);
				}
			}
			// The limiter is chosen by the type of the global Globals.Patch, not the patch
			// argument.
			if (Globals.Patch is VoiceFXPatch)
			{
				SimpleLimiter simpleLimiter = new SimpleLimiter(0.02f);
				simpleLimiter.Process(samples);
			}
			return samples;
		}

		/// <summary>
		/// Writes the 20-byte header: major and minor version as two ushorts (4 bytes), then four
		/// uint offsets (16 bytes). The offsets mark the start of the automation curve block, the
		/// meta-parameter block, the event block, and the end of the events, all measured from the
		/// header start. With no curves and no meta-parameters they are 20, 24, 28 and 36. The
		/// block sizes must match what WriteBinaryCommonObjects writes.
		/// </summary>
		protected void WriteBinaryPatchHeader(ref EndianBinaryWriter writer, ref BinaryContext context)
		{
			uint offset = 0u;
			writer.Write((ushort)this.Version.Major);
			writer.Write((ushort)this.Version.Minor);
			offset += 4u;
			offset += 16u;
			writer.Write(offset);
			offset += this.GetAutomationCurvesDataSize(ref context);
			writer.Write(offset);
			offset += this.GetMetaParametersDataSize(ref context);
			writer.Write(offset);
			offset += this.GetEventsDataSize(ref context);
			writer.Write(offset);
		}

		protected uint GetAutomationCurvesDataSize(ref BinaryContext context)
		{
			// One uint for the count plus one offset uint per curve, then each curve's own data.
			// GetMetaParametersDataSize below uses the same layout.
			uint size = (uint)(4 * (this.m_automationCurves.Count + 1));
			foreach (AutomationCurve automationCurve in this.m_automationCurves)
			{
				size += automationCurve.CalculateBinarySize(ref context);
			}
			return size;
		}

		protected uint GetMetaParametersDataSize(ref BinaryContext context)
		{
			uint size = (uint)(4 * (this.m_metaParameters.Count + 1));
			foreach (MetaParameter metaParameter in this.m_metaParameters)
			{
				size += metaParameter.CalculateBinarySize(ref context);
			}
			return size;
		}

		protected uint GetEventsDataSize(ref BinaryContext context)
		{
			// Fixed at 8 bytes: the event count and the activation bit mask written by
			// WriteBinaryCommonObjects.
			return 8u;
		}

		/// <summary>
		/// Writes three blocks in the order the header offsets assume. The curves and
		/// meta-parameters each get a count, then a table of offsets relative to the start of the
		/// first item's data, then the items. The events get a count and a bit mask in which bit i
		/// is set for activated event i. For example, events 0 and 3 activated give 9.
		/// </summary>
		protected void WriteBinaryCommonObjects(ref EndianBinaryWriter writer, ref BinaryContext context)
		{
			writer.Write((uint)this.m_automationCurves.Count);
			uint offset = 0u;
			foreach (AutomationCurve automationCurve in this.m_automationCurves)
			{
				writer.Write(offset);
				offset += automationCurve.CalculateBinarySize(ref context);
			}
			foreach (AutomationCurve automationCurve in this.m_automationCurves)
			{
				automationCurve.WriteBinary(ref writer, ref context);
			}
			offset = 0u;
			writer.Write((uint)this.m_metaParameters.Count);
			foreach (MetaParameter metaParameter in this.m_metaParameters)
			{
				writer.Write(offset);
				offset += metaParameter.CalculateBinarySize(ref context);
			}
			foreach (MetaParameter metaParameter in this.m_metaParameters)
			{
				metaParameter.WriteBinary(ref writer, ref context);
			}
			writer.Write((uint)this.m_events.Count);
			uint activatedBits = 0u;
			for (int i = 0; i < this.m_events.Count; i++)
			{
				if (this.m_events[i].Activated)
				{
					activatedBits += 1u << i;
				}
			}
			writer.Write(activatedBits);
		}

		/// <summary>
		/// Has two modes. When context.ExternalAssets is null, the file's bytes are embedded
		/// inline, unless the path is empty or null or ends in ".wav" (checked case-insensitively).
		/// A read failure writes nothing. Otherwise the asset's uint index in the external list is
		/// written, or NO_EXTERNAL_ASSET for an empty path. A path missing from the list makes
		/// IndexOf return -1, which also becomes uint.MaxValue after the cast. Both modes end
		/// word-aligned.
		/// </summary>
		public static void AddAsset(string assetPath, ref EndianBinaryWriter writer, ref BinaryContext context)
		{
			if (context.ExternalAssets == null)
			{
				if (!string.IsNullOrEmpty(assetPath) && !(System.IO.Path.GetExtension(assetPath).ToLower() == ".wav"))
				{
					try
					{
						FileStream fileStream = File.OpenRead(assetPath);
						byte[] data = new byte[fileStream.Length];
						fileStream.Read(data, 0, data.Length);
						fileStream.Close();
						writer.Write(data, 0, data.Length);
					}
					catch
					{
					}
				}
			}
			else if (string.IsNullOrEmpty(assetPath))
			{
				writer.Write(Patch.NO_EXTERNAL_ASSET);
			}
			else
			{
				writer.Write((uint)context.ExternalAssets.IndexOf(assetPath));
			}
			writer.AlignToWord(context.Alignment);
		}

		/// <summary>
		/// Embeds every external asset, and only when context.ExternalAssets is null. Assets whose
		/// type is 0 are encoded through the platform as float audio and written after a four-uint
		/// header whose first word is 1. Other assets are copied raw after a two-uint header whose
		/// first word is 0, and a failed read skips the asset. Each asset is aligned to the context
		/// word size. The return value is the number of bytes written, which is 0 when assets are
		/// referenced externally.
		/// </summary>
		protected uint WriteBinaryAssets(ref EndianBinaryWriter writer, ref BinaryContext context)
		{
			long position = writer.BaseStream.Position;
			if (context.ExternalAssets == null)
			{
				Platform platform = Globals.PlatformsManager.GetPlatform(context.PlatformName);
				foreach (string assetPath in this.GetExternalAssetsPaths())
				{
					if (Bank.GetAssetType(assetPath) == 0u)
					{
						string errorText = "";
						byte[] data = null;
						platform.GetEncodedAsset(assetPath, GSEncoding.GS_ENCODING_AUDIO_FLOAT, out data, out errorText);
						writer.Write(1u);
						writer.Write((uint)data.Length);
						writer.Write(1u);
						writer.Write(0u);
						writer.Write(data);
						writer.AlignToWord(context.Alignment);
					}
					else
					{
						try
						{
							byte[] assetBytes = File.ReadAllBytes(assetPath);
							writer.Write(0u);
							writer.Write((uint)assetBytes.Length);
							writer.Write(assetBytes);
							writer.AlignToWord(context.Alignment);
						}
						catch
						{
						}
					}
				}
			}
			return (uint)(writer.BaseStream.Position - position);
		}

		/// <summary>
		/// Each exported parameter is its random-range data followed by the packed curve and
		/// meta-parameter bits from Parameter_GetControlBits.
		/// </summary>
		protected void WriteBinaryParam(string paramName, ref RandomRangeData rrd, ref EndianBinaryWriter writer, ref BinaryContext context)
		{
			rrd.WriteBinary(ref writer, ref context);
			writer.Write(this.Parameter_GetControlBits(paramName));
		}

		/// <summary>
		/// The element order is Author, AlgoParameters, Parameters, MetaParameters, Events,
		/// AutomationCurves, InputControls, RandomPlay. ReadGeneralPatchData finds each section by
		/// name.
		/// </summary>
		protected void WriteGeneralPatchData(ref XmlTextWriter writer)
		{
			XmlUtils.WriteElement("Author", this.m_author);
			writer.WriteStartElement("AlgoParameters");
			foreach (Parameter algoParameter in this.m_algoParameters)
			{
				algoParameter.Write(ref writer);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("Parameters");
			foreach (Parameter parameter in this.m_parameters)
			{
				parameter.Write(ref writer);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("MetaParameters");
			foreach (MetaParameter metaParameter in this.m_metaParameters)
			{
				metaParameter.Write(ref writer);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("Events");
			foreach (Event @event in this.m_events)
			{
				@event.Write(ref writer);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("AutomationCurves");
			foreach (AutomationCurve automationCurve in this.m_automationCurves)
			{
				automationCurve.Write(ref writer);
			}
			writer.WriteEndElement();
			writer.WriteStartElement("InputControls");
			foreach (InputControl inputControl in this.m_inputControls)
			{
				inputControl.Write(ref writer);
			}
			writer.WriteEndElement();
			// The invariant culture keeps the decimal point fixed in the file, so a value such as
			// 0.5 reads back the same on any locale.
			XmlUtils.WriteElement("RandomPlay", this.m_randomPlay.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Algorithm parameters and parameters are updated in place, matched by the node's first
		/// attribute against Name, and unknown names are ignored. Meta-parameters, curves and input
		/// controls are appended to the current lists. Events update a match or are added.
		/// RandomPlay is parsed, and the RandomRangeData fields are then refreshed. Any exception
		/// ends reading silently: what was read so far stays, and InitializeRandomData is skipped.
		/// </summary>
		protected void ReadGeneralPatchData(XmlDocument doc, string path)
		{
			try
			{
				this.m_path = path;
				this.m_author = doc.SelectSingleNode("//Author").Attributes[0].Value;
				foreach (XmlNode algoParamNode in doc.SelectSingleNode("//AlgoParameters").ChildNodes)
				{
					if (this.m_algoParameters.Exists((Parameter e) => e.Name == algoParamNode.Attributes[0].Value))
					{
						this.m_algoParameters.Single((Parameter e) => e.Name == algoParamNode.Attributes[0].Value).Read(algoParamNode);
					}
				}
				foreach (XmlNode paramNode in doc.SelectSingleNode("//Parameters").ChildNodes)
				{
					if (this.m_parameters.Exists((Parameter e) => e.Name == paramNode.Attributes[0].Value))
					{
						this.m_parameters.Single((Parameter e) => e.Name == paramNode.Attributes[0].Value).Read(paramNode);
					}
				}
				foreach (XmlNode node in doc.SelectSingleNode("//MetaParameters").ChildNodes)
				{
					MetaParameter metaParameter = new MetaParameter();
					metaParameter.Read(node);
					this.m_metaParameters.Add(metaParameter);
					// The count is checked after adding, so at most
					// MAXIMUM_NUMBER_OF_META_AND_CURVE (16) meta-parameters are kept, matching the
					// 16 bits Parameter_GetControlBits reserves for them.
					if (this.m_metaParameters.Count == Patch.MAXIMUM_NUMBER_OF_META_AND_CURVE)
					{
						break;
					}
				}
				// If any meta-parameter lacks a color index, every one is renumbered 0, 1, 2 and
				// so on, replacing any stored indices. Curves get the same treatment below.
				if (this.m_metaParameters.Exists((MetaParameter mp) => mp.ColorIndex == -1))
				{
					for (int i = 0; i < this.m_metaParameters.Count; i++)
					{
						this.m_metaParameters[i].ColorIndex = i;
					}
				}
				foreach (XmlNode eventNode in doc.SelectSingleNode("//Events").ChildNodes)
				{
					if (this.m_events.Exists((Event e) => e.Name == eventNode.Attributes[0].Value))
					{
						this.m_events.Single((Event e) => e.Name == eventNode.Attributes[0].Value).Read(eventNode);
					}
					else
					{
						Event @event = new Event(string.Empty, false);
						@event.Read(eventNode);
						@event.Name = eventNode.Attributes[0].Value;
						this.m_events.Add(@event);
					}
				}
				foreach (XmlNode curveNode in doc.SelectSingleNode("//AutomationCurves").ChildNodes)
				{
					AutomationCurve automationCurve = new AutomationCurve();
					automationCurve.Read(curveNode);
					this.m_automationCurves.Add(automationCurve);
					if (this.m_automationCurves.Count == Patch.MAXIMUM_NUMBER_OF_META_AND_CURVE)
					{
						break;
					}
				}
				if (this.m_automationCurves.Exists((AutomationCurve ac) => ac.ColorIndex == -1))
				{
					for (int j = 0; j < this.m_automationCurves.Count; j++)
					{
						this.m_automationCurves[j].ColorIndex = j;
					}
				}
				foreach (XmlNode controlNode in doc.SelectSingleNode("//InputControls").ChildNodes)
				{
					InputControl inputControl = new InputControl();
					inputControl.Read(controlNode);
					this.m_inputControls.Add(inputControl);
				}
				this.m_randomPlay = Convert.ToSingle(XmlUtils.GetValue(doc.SelectSingleNode("//Patch"), "RandomPlay"), CultureInfo.InvariantCulture);
				this.InitializeRandomData();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Returns 1 for an unknown name. The cast throws InvalidCastException if the named
		/// parameter is not a NumberParameter.
		/// </summary>
		public float GetValueFromNumberParameter(string numberParameterName, bool randomized = false)
		{
			short index = this.Parameter_GetIndex(numberParameterName);
			float result;
			if (index != -1)
			{
				NumberParameter numberParameter = (NumberParameter)this.Parameter_GetInfo(index);
				if (randomized)
				{
					result = numberParameter.GetRandomValue();
				}
				else
				{
					result = (float)numberParameter.Value;
				}
			}
			else
			{
				result = 1f;
			}
			return result;
		}

		/// <summary>
		/// Sorts a copy in ascending order and drops the smallest entries, so the maxCount largest
		/// remain. For example, {5,1,3,2} with a limit of 2 gives {3,5}. The elements must be
		/// mutually comparable for Sort to succeed.
		/// </summary>
		protected List<object> ReduceListByAlgoParameter(List<object> objectList, string algoParameterName)
		{
			int maxCount = Convert.ToInt32(this.AlgoParameter_GetValue(algoParameterName));
			List<object> reducedList = new List<object>(objectList);
			reducedList.Sort();
			if (reducedList.Count > maxCount)
			{
				reducedList.RemoveRange(0, Convert.ToInt32(reducedList.Count - maxCount));
			}
			return reducedList;
		}

		/// <summary>
		/// Returns null for an unknown name. A parameter without a curve, or with a curve name that
		/// is not found, gets a curve index of -1. The cast requires a NumberParameter.
		/// </summary>
		public ParameterAutomationInfo GetParameterAutomationInfo(string numberParameterName)
		{
			short index = this.Parameter_GetIndex(numberParameterName);
			ParameterAutomationInfo result;
			if (index != -1)
			{
				short curveIndex = -1;
				NumberParameter numberParameter = (NumberParameter)this.Parameter_GetInfo(index);
				string automationCurve = numberParameter.AutomationCurve;
				if (automationCurve != "")
				{
					curveIndex = this.AutomationCurve_GetIndex(automationCurve);
				}
				result = new ParameterAutomationInfo(curveIndex, numberParameter.m_minValue, numberParameter.m_maxValue, numberParameter.m_scale);
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Calls to this method are compiled only in DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		protected void HasAllRandomizableNumberParameterRandomRangeData()
		{
			Type type = base.GetType();
			if (!Patch.s_dicPatchRandomRangeData.ContainsKey(type))
			{
				return;
			}
			List<string> missingNames = new List<string>();
			foreach (Parameter parameter in from param in this.m_parameters
			where param is NumberParameter
			select param)
			{
				if (!Patch.s_dicPatchRandomRangeData[type].ContainsKey(parameter.Name))
				{
					missingNames.Add(parameter.Name);
				}
			}
			if (missingNames.Count != 0)
			{
				string message = "DEBUG---" + Environment.NewLine + type.Name + ": Please implement RandomRangeData fileds" + Environment.NewLine;
				foreach (string name in missingNames)
				{
					message = message + "- " + name + Environment.NewLine;
				}
			}
		}

		/// <summary>
		/// For each NumberParameter that has a registered field, the subclass's RandomRangeData
		/// field is set by reflection from the parameter's range data, scaled by m_randomPlay.
		/// Types that are not direct subclasses have no entry and return at once.
		/// </summary>
		protected virtual void InitializeRandomData()
		{
			Type type = base.GetType();
			if (!Patch.s_dicPatchRandomRangeData.ContainsKey(type))
			{
				return;
			}
			Dictionary<string, FieldInfo> randomRangeFields = Patch.s_dicPatchRandomRangeData[type];
			foreach (Parameter parameter in from param in this.m_parameters
			where param is NumberParameter
			select param)
			{
				if (randomRangeFields.ContainsKey(parameter.Name))
				{
					randomRangeFields[parameter.Name].SetValue(this, ((NumberParameter)parameter).GetRandomRangeData(this.m_randomPlay));
				}
			}
		}

		protected void ReferencePatchLoaded(Patch refPatch, string refPath)
		{
			if (this.ReferencedPatchLoaded != null)
			{
				this.ReferencedPatchLoaded(this, refPath, refPatch);
			}
		}

		/// <summary>
		/// Must run before GetParametersInfoAndInitialize, which sizes its buffers from
		/// m_controlBufferSize. For example, with FramesPerBuffer 500 and a ratio of 16, the buffer
		/// size is 31 (500 / 16, truncated) and the interval is 16 − (500 % 16) = 12. With 512
		/// frames, the result is 32 and 16.
		/// </summary>
		public void KRate_Init()
		{
			this.m_controlRateInterval = (int)(Globals.Settings.AudioRateToControlRateRatio - Globals.Settings.FramesPerBuffer % (uint)Globals.Settings.AudioRateToControlRateRatio);
			this.m_controlBufferSize = (int)(Globals.Settings.FramesPerBuffer / (uint)Globals.Settings.AudioRateToControlRateRatio);
		}

		public int GetAudioBlockSize()
		{
			return (int)Globals.Settings.FramesPerBuffer;
		}

		/// <summary>
		/// This and the next method recompute the formulas of KRate_Init from the current settings
		/// instead of reading the stored fields.
		/// </summary>
		public int GetControlBufferSize()
		{
			return (int)(Globals.Settings.FramesPerBuffer / (uint)Globals.Settings.AudioRateToControlRateRatio);
		}

		public int GetAudioToControlRateRatio()
		{
			return (int)(Globals.Settings.AudioRateToControlRateRatio - Globals.Settings.FramesPerBuffer % (uint)Globals.Settings.AudioRateToControlRateRatio);
		}

		public float[] MakeControlRateBuffer()
		{
			return new float[Globals.Settings.FramesPerBuffer / (uint)Globals.Settings.AudioRateToControlRateRatio];
		}

		public float[] MakeAudioRateBuffer()
		{
			return new float[Globals.Settings.FramesPerBuffer];
		}

		public float[] MakeAudioRateBuffer(int channel)
		{
			return new float[Globals.Settings.FramesPerBuffer * channel];
		}

		/// <summary>
		/// Builds m_parameterMap and the control-rate buffers used per block. First every curve is
		/// marked unused. For each randomizable parameter, its matching variation is found in each
		/// meta-parameter and given the next meta buffer index, with its current value seeded. Its
		/// curve is marked as used. Its starting value is either random or its stored Value. Other
		/// parameters get only name and index data. Finally the buffers are allocated, sized by
		/// m_controlBufferSize.
		/// </summary>
		protected Dictionary<string, GeneralParameterInfo> GetParametersInfoAndInitialize(bool randomize)
		{
			if (this.m_automationCurves != null)
			{
				this.m_automationBufferIndices = new List<short>(this.m_automationCurves.Count);
				for (int i = 0; i < this.m_automationCurves.Count; i++)
				{
					this.m_automationBufferIndices.Add(-1);
				}
			}
			short parameterCount = (short)this.m_parameters.Count;
			short metaBufferCount = 0;
			this.m_metaParametersCurrentValues = new List<float>();
			this.m_parameterMap = new Dictionary<string, GeneralParameterInfo>(parameterCount);
			for (short parameterIndex = 0; parameterIndex < parameterCount; parameterIndex += 1)
			{
				Parameter parameter = this.m_parameters[parameterIndex];
				string prefix = parameter.Prefix;
				string name = parameter.Name;
				uint instanceCount = parameter.InstanceCount;
				List<GeneralParameterInfo.MetaParameterInfo> metaParameterInfos = new List<GeneralParameterInfo.MetaParameterInfo>();
				if (parameter is IRandomizable)
				{
					short automationCurveIndex = -1;
					for (short metaIndex = 0; metaIndex < this.m_metaParameters.Count; metaIndex += 1)
					{
						MetaParameter metaParameter = this.m_metaParameters[metaIndex];
						for (short variationIndex = 0; variationIndex < metaParameter.Variations.Count; variationIndex += 1)
						{
							if (name == metaParameter.Variations[variationIndex].ParameterName && prefix == metaParameter.Variations[variationIndex].ParameterPrefix && instanceCount == metaParameter.Variations[variationIndex].InstanceCount)
							{
								metaParameterInfos.Add(new GeneralParameterInfo.MetaParameterInfo
								{
									Index = metaIndex,
									VariationIndex = variationIndex,
									BufferIndex = metaBufferCount++
								});
								this.m_metaParametersCurrentValues.Add(this.CalculateMetaParameterValue(metaIndex, variationIndex, parameterIndex));
								// Only the first matching variation in each meta-parameter is
								// used, so a parameter gets at most one buffer per meta-parameter.
								break;
							}
						}
					}
					if (parameter.AutomationCurve != "")
					{
						automationCurveIndex = this.AutomationCurve_GetIndex(parameter.AutomationCurve);
						if (automationCurveIndex != -1)
						{
							// Here 1 only marks the curve as used. It is replaced below by a
							// compact buffer index.
							this.m_automationBufferIndices[automationCurveIndex] = 1;
						}
					}
					float currentValue = randomize ? ((IRandomizable)parameter).GetRandomValue() : ((float)parameter.Value);
					// Keys come from GetKeyFromParameter, so two parameters with the same key make
					// Dictionary.Add throw.
					this.m_parameterMap.Add(this.GetKeyFromParameter(parameter), new GeneralParameterInfo
					{
						Prefix = prefix,
						Name = name,
						InstanceCount = instanceCount,
						MetaParameterInfos = metaParameterInfos,
						AutomationCurveIndex = automationCurveIndex,
						ParameterIndex = parameterIndex,
						CurrentValue = currentValue,
						RealTimeValue = currentValue,
						RealTimeValueUpdated = false
					});
				}
				else
				{
					this.m_parameterMap.Add(this.GetKeyFromParameter(parameter), new GeneralParameterInfo
					{
						Prefix = prefix,
						Name = name,
						InstanceCount = instanceCount,
						MetaParameterInfos = metaParameterInfos,
						ParameterIndex = parameterIndex
					});
				}
			}
			this.m_metaParametersBuffers = new List<float[]>(metaBufferCount);
			for (short bufferIndex = 0; bufferIndex < metaBufferCount; bufferIndex += 1)
			{
				this.m_metaParametersBuffers.Add(new float[this.m_controlBufferSize]);
			}
			short automationBufferCount = 0;
			// Used curves are renumbered into a compact range and initialized. For example, curves
			// A, B, C with A and C used go from [1, −1, 1] to [0, −1, 1], with two buffers.
			for (int j = 0; j < this.m_automationBufferIndices.Count; j++)
			{
				if (this.m_automationBufferIndices[j] == 1)
				{
					this.m_automationCurves[j].Init();
					this.m_automationBufferIndices[j] = automationBufferCount++;
				}
			}
			// When no curve is used, m_automationBuffers is left as it was, which after
			// ClearPatchInternalBuffers is null.
			if (automationBufferCount > 0)
			{
				this.m_automationBuffers = new List<float[]>(automationBufferCount);
				for (int k = 0; k < automationBufferCount; k++)
				{
					this.m_automationBuffers.Add(new float[this.m_controlBufferSize]);
				}
			}
			return this.m_parameterMap;
		}

		protected void ProcessMetaParametersAndAutomationCurves()
		{
			this.ProcessMetaParametersAndAutomationCurves(this.m_parameterMap.Values);
		}

		/// <summary>
		/// Runs once per audio block. Each used curve first fills its buffer at the control
		/// interval. Then every meta buffer of the given parameters is filled, either as a linear
		/// ramp from its current value to the newly computed target or as a constant. The changed
		/// flags are cleared only after every parameter has been examined, because several
		/// parameters can share one meta-parameter.
		/// </summary>
		protected void ProcessMetaParametersAndAutomationCurves(IEnumerable<GeneralParameterInfo> generalParameterInfos)
		{
			for (short curveIndex = 0; curveIndex < this.m_automationBufferIndices.Count; curveIndex += 1)
			{
				if (this.m_automationBufferIndices[curveIndex] != -1)
				{
					this.m_automationCurves[curveIndex].Process(this.GetAutomationCurveBuffer(curveIndex), this.m_controlRateInterval);
				}
			}
			foreach (GeneralParameterInfo parameterInfo in generalParameterInfos)
			{
				for (short infoIndex = 0; infoIndex < parameterInfo.MetaParameterInfos.Count; infoIndex += 1)
				{
					GeneralParameterInfo.MetaParameterInfo metaParameterInfo = parameterInfo.MetaParameterInfos[infoIndex];
					float[] buffer = this.m_metaParametersBuffers[metaParameterInfo.BufferIndex];
					float currentValue = this.m_metaParametersCurrentValues[metaParameterInfo.BufferIndex];
					MetaParameter metaParameter = this.m_metaParameters[metaParameterInfo.Index];
					float targetValue = this.CalculateMetaParameterValue(metaParameterInfo.Index, metaParameterInfo.VariationIndex, parameterInfo.ParameterIndex);
					if (metaParameter.HasValueChanged)
					{
						// This stores a position within MetaParameterInfos, not a buffer index.
						// This method only ever sets it, so the meta-parameter that moved last
						// keeps priority in GetParameterValuesFromInfo until another one moves.
						parameterInfo.LastUpdatedMetaParameterBufferIndex = infoIndex;
					}
					if (targetValue != currentValue)
					{
						float step = 1f / (float)buffer.Length;
						for (int i = 0; i < buffer.Length; i++)
						{
							// The ramp reaches the target in the last slot. For example, 4 slots
							// from 0 to 1 give 0.25, 0.5, 0.75, 1.
							buffer[i] = Interpolation.Linear(currentValue, targetValue, (i + 1) * step);
						}
						this.m_metaParametersCurrentValues[metaParameterInfo.BufferIndex] = targetValue;
					}
					else
					{
						for (int j = 0; j < buffer.Length; j++)
						{
							buffer[j] = currentValue;
						}
					}
				}
			}
			foreach (MetaParameter metaParameter in this.m_metaParameters)
			{
				metaParameter.HasValueChanged = false;
			}
		}

		/// <summary>
		/// Fills kRateBuffer, which must hold m_controlBufferSize values, using this priority: the
		/// buffer of the meta-parameter that moved last, then the automation curve mapped into
		/// display units, then the first meta buffer, then the constant CurrentValue.
		/// </summary>
		public void GetParameterValuesFromInfo(GeneralParameterInfo parameterInfo, float[] kRateBuffer)
		{
			if (parameterInfo.LastUpdatedMetaParameterBufferIndex != -1)
			{
				float[] lastUpdatedMetaParameterBuffer = this.GetLastUpdatedMetaParameterBuffer(parameterInfo);
				for (int i = 0; i < this.m_controlBufferSize; i++)
				{
					kRateBuffer[i] = lastUpdatedMetaParameterBuffer[i];
				}
				return;
			}
			if (parameterInfo.AutomationCurveIndex != -1)
			{
				IRandomizable randomizable = this.m_parameters[parameterInfo.ParameterIndex] as IRandomizable;
				float[] automationCurveBuffer = this.GetAutomationCurveBuffer(parameterInfo.AutomationCurveIndex);
				for (int j = 0; j < this.m_controlBufferSize; j++)
				{
					kRateBuffer[j] = AudioUtils.InnerValueToDisplayValue(automationCurveBuffer[j], randomizable.Scale, randomizable.MinValue, randomizable.MaxValue);
				}
				foreach (GeneralParameterInfo.MetaParameterInfo metaParameterInfo in parameterInfo.MetaParameterInfos)
				{
					// The curve's last value becomes the current value of every meta buffer, so a
					// later meta-parameter move ramps from where the curve left off instead of
					// jumping.
					this.m_metaParametersCurrentValues[metaParameterInfo.BufferIndex] = Enumerable.Last<float>(kRateBuffer);
				}
				return;
			}
			if (parameterInfo.MetaParameterInfos.Count != 0)
			{
				float[] buffer = this.m_metaParametersBuffers[Enumerable.First<GeneralParameterInfo.MetaParameterInfo>(parameterInfo.MetaParameterInfos).BufferIndex];
				for (int k = 0; k < this.m_controlBufferSize; k++)
				{
					kRateBuffer[k] = buffer[k];
				}
				return;
			}
			for (int l = 0; l < this.m_controlBufferSize; l++)
			{
				kRateBuffer[l] = parameterInfo.CurrentValue;
			}
		}

		/// <summary>
		/// Follows the same priority as GetParameterValuesFromInfo but returns only the final value
		/// of the chosen source.
		/// </summary>
		public float GetLastParameterValueFromInfo(GeneralParameterInfo parameterInfo)
		{
			if (parameterInfo.LastUpdatedMetaParameterBufferIndex != -1)
			{
				float[] lastUpdatedMetaParameterBuffer = this.GetLastUpdatedMetaParameterBuffer(parameterInfo);
				return Enumerable.Last<float>(lastUpdatedMetaParameterBuffer);
			}
			if (parameterInfo.AutomationCurveIndex != -1)
			{
				IRandomizable randomizable = this.m_parameters[parameterInfo.ParameterIndex] as IRandomizable;
				float[] automationCurveBuffer = this.GetAutomationCurveBuffer(parameterInfo.AutomationCurveIndex);
				return AudioUtils.InnerValueToDisplayValue(Enumerable.Last<float>(automationCurveBuffer), randomizable.Scale, randomizable.MinValue, randomizable.MaxValue);
			}
			if (parameterInfo.MetaParameterInfos.Count != 0)
			{
				float[] buffer = this.m_metaParametersBuffers[Enumerable.First<GeneralParameterInfo.MetaParameterInfo>(parameterInfo.MetaParameterInfos).BufferIndex];
				return Enumerable.Last<float>(buffer);
			}
			return parameterInfo.CurrentValue;
		}

		public short GetEnumParameterValueFromInfo(GeneralParameterInfo parameterInfo)
		{
			EnumParameter enumParameter = this.m_parameters[parameterInfo.ParameterIndex] as EnumParameter;
			// A random enum position is drawn on every call. parameterInfo is used only to locate
			// the parameter.
			return enumParameter.GetRandomValueIndex();
		}

		public float GetNumberParameterValueFromInfo(GeneralParameterInfo parameterInfo, bool randomized)
		{
			NumberParameter numberParameter = this.m_parameters[parameterInfo.ParameterIndex] as NumberParameter;
			float result;
			if (!randomized)
			{
				result = (float)numberParameter.Value;
			}
			else
			{
				result = numberParameter.GetRandomValue();
			}
			return result;
		}

		public Parameter GetParameter(GeneralParameterInfo parameterInfo)
		{
			return this.m_parameters[parameterInfo.ParameterIndex];
		}

		public object GetSingleParameterValue(GeneralParameterInfo parameterInfo)
		{
			return this.m_parameters[parameterInfo.ParameterIndex].Value;
		}

		/// <summary>
		/// The name must be a key in the form produced by GetKeyFromParameter. The method returns
		/// false before the map is built or after ClearPatchInternalBuffers.
		/// </summary>
		public bool SetRealTimeValueInParameterInfo(string name, float value)
		{
			bool result;
			if (this.m_parameterMap != null && this.m_parameterMap.ContainsKey(name))
			{
				this.m_parameterMap[name].RealTimeValue = value;
				this.IsModified = true;
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Drops the block-processing state, so GetParametersInfoAndInitialize must run again
		/// before any per-block call.
		/// </summary>
		protected void ClearPatchInternalBuffers()
		{
			this.m_automationBufferIndices = null;
			this.m_automationBuffers = null;
			this.m_metaParametersBuffers = null;
			this.m_metaParametersCurrentValues = null;
			this.m_parameterMap = null;
		}

		/// <summary>
		/// Requires the parameter map to exist. The result is keyed by the bare Name, because
		/// prefix and instance are the same for all its entries.
		/// </summary>
		public Dictionary<string, GeneralParameterInfo> GetParameterInfoOfAnInstance(string prefix, uint instanceCount)
		{
			Dictionary<string, GeneralParameterInfo> instanceInfos = new Dictionary<string, GeneralParameterInfo>();
			foreach (GeneralParameterInfo parameterInfo in this.m_parameterMap.Values)
			{
				if (parameterInfo.Prefix == prefix && parameterInfo.InstanceCount == instanceCount)
				{
					instanceInfos.Add(parameterInfo.Name, parameterInfo);
				}
			}
			return instanceInfos;
		}

		/// <summary>
		/// Prefixed parameters get the key prefix_instance_name, for example "Osc_2_Pitch" for
		/// prefix "Osc", instance 2, name "Pitch". Others use their bare Name.
		/// </summary>
		public string GetKeyFromParameter(Parameter parameter)
		{
			if (!(parameter.Prefix == string.Empty))
			{
				return parameter.Prefix + "_" + parameter.InstanceCount.ToString() + "_" + parameter.Name;
			}
			return parameter.Name;
		}

		/// <summary>
		/// Only entries whose parameter is a NumberParameter are kept, each rebuilt through the
		/// GeneralParameterInfo copy constructor.
		/// </summary>
		public Dictionary<string, GeneralParameterInfo> GetNumberParameterInfos(Dictionary<string, GeneralParameterInfo> dictionary)
		{
			Dictionary<string, GeneralParameterInfo> result = new Dictionary<string, GeneralParameterInfo>();
			foreach (KeyValuePair<string, GeneralParameterInfo> pair in dictionary)
			{
				if (this.m_parameters[pair.Value.ParameterIndex] is NumberParameter)
				{
					result.Add(pair.Key, new GeneralParameterInfo(pair.Value));
				}
			}
			return result;
		}

		/// <summary>
		/// Every key must exist in dictionary, or the indexer throws KeyNotFoundException.
		/// </summary>
		public Dictionary<string, GeneralParameterInfo> FilterParameterInfos(IEnumerable<string> keys, Dictionary<string, GeneralParameterInfo> dictionary)
		{
			Dictionary<string, GeneralParameterInfo> result = new Dictionary<string, GeneralParameterInfo>();
			foreach (string key in keys)
			{
				result.Add(key, new GeneralParameterInfo(dictionary[key]));
			}
			return result;
		}

		/// <summary>
		/// Evaluates the variation's curve at the meta-parameter's current value and maps the
		/// result into the parameter's display units. The parameter must implement IRandomizable.
		/// </summary>
		private float CalculateMetaParameterValue(short metaParameterIndex, short parameterVariationIndex, int parameterIndex)
		{
			MetaParameter metaParameter = this.m_metaParameters[metaParameterIndex];
			ParameterVariation parameterVariation = metaParameter.Variations[parameterVariationIndex];
			IRandomizable randomizable = this.m_parameters[parameterIndex] as IRandomizable;
			float yValue = parameterVariation.Curve.GetYValue(metaParameter.Value);
			return AudioUtils.InnerValueToDisplayValue(yValue, randomizable.Scale, randomizable.MinValue, randomizable.MaxValue);
		}

		private float[] GetAutomationCurveBuffer(short automationCurveIndex)
		{
			// A curve index is mapped through its compact buffer index. Unused curves hold -1
			// there, which is not a valid list index.
			return this.m_automationBuffers[this.m_automationBufferIndices[automationCurveIndex]];
		}

		private float[] GetLastUpdatedMetaParameterBuffer(GeneralParameterInfo info)
		{
			// This is a two-level lookup: the parameter's position in MetaParameterInfos gives a
			// buffer index, and that index selects the shared buffer.
			return this.m_metaParametersBuffers[info.MetaParameterInfos[info.LastUpdatedMetaParameterBufferIndex].BufferIndex];
		}

		public delegate void PatchChangeAlgoParameterValueEventHandler(Patch sender, string parameterName, short index, object value);

		public delegate void PatchEventHandler(Patch sender);

		/// <summary>
		/// GenerateOffline uses this to ask for a rendering length for infinite patches.
		/// </summary>
		public delegate float RequestRenderingDuration();

		public delegate void SynthesisEventHandler(Patch sender, string name, object extraInfo);

		public delegate void ReferencedPatchEventHandler(Patch sender, string refPatchPath, Patch refPatch);

		public enum LoadingSource
		{
			GUI,
			CommandLine,
			BinaryExport,
			PatchPlayer
		}

		public enum EventType
		{
			All,
			Activated,
			Deactivated
		}

		protected string m_path = "";

		/// <summary>
		/// A new patch counts as modified until something sets this to false.
		/// </summary>
		protected bool m_bModified = true;

		protected List<Parameter> m_algoParameters;

		protected List<Parameter> m_parameters;

		protected List<MetaParameter> m_metaParameters;

		protected List<Event> m_events;

		protected List<Preset> m_presets;

		protected List<AutomationCurve> m_automationCurves;

		protected List<InputControl> m_inputControls;

		/// <summary>
		/// One value per curve, refreshed by AutomationCurve_Process and read by
		/// GetAutomationValue.
		/// </summary>
		protected float[] m_automationValues;

		/// <summary>
		/// Latest ramp output per target parameter name on the per-sample meta-parameter path.
		/// </summary>
		protected Dictionary<string, float> m_paramValuesFromMetaParameters;

		protected bool m_bIsPlaying;

		protected bool m_bFromSketchPad;

		protected float m_randomPlay;

		private const float PAN_LAW_ATTENUATION = -3f;

		public const float MIN_Y = 10f;

		public const float MAX_Y = 160f;

		protected string m_author = string.Empty;

		/// <summary>
		/// Caps the number of meta-parameters and curves kept on load. It is also the shift width
		/// that separates the curve index from the meta-parameter bits.
		/// </summary>
		public const int MAXIMUM_NUMBER_OF_META_AND_CURVE = 16;

		protected int m_controlBufferSize;

		/// <summary>
		/// Control-rate interval computed by KRate_Init and passed to every curve's block Process.
		/// </summary>
		protected int m_controlRateInterval;

		/// <summary>
		/// One entry per curve: -1 when no parameter uses it, otherwise its index into
		/// m_automationBuffers.
		/// </summary>
		protected List<short> m_automationBufferIndices;

		protected List<float[]> m_automationBuffers;

		/// <summary>
		/// One entry per meta buffer, holding the value its last ramp ended on. It is the starting
		/// point for the next ramp.
		/// </summary>
		protected List<float> m_metaParametersCurrentValues;

		protected List<float[]> m_metaParametersBuffers;

		protected Dictionary<string, GeneralParameterInfo> m_parameterMap;

		/// <summary>
		/// Index written by AddAsset when there is no asset; equal to uint.MaxValue.
		/// </summary>
		public static readonly uint NO_EXTERNAL_ASSET = uint.MaxValue;

		public static readonly string[] EXTERNAL_REFERENCE_ASSET_TYPES = new string[]
		{
			".wav",
			".gspatch"
		};

		/// <summary>
		/// Filled once by the static constructor: for each direct subclass, parameter name to
		/// RandomRangeData field.
		/// </summary>
		protected static readonly Dictionary<Type, Dictionary<string, FieldInfo>> s_dicPatchRandomRangeData;

		public static Patch.RequestRenderingDuration RenderingDurationRequested = null;
	}
}
