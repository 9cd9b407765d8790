using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System;

using GameSynth.Export.DSPSeriesExporter;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using GameSynth.Data.Patches.VoiceFX;

/// <summary>
// This class contains a variety of helper functions to map exporter settings to patch settings and to 
// evaluate if Patch & DSP Targets exist and are usable
/// </summary>
namespace GameSynth
{
    public class ExporterUtils
    {
        /// <summary>
        /// Splits 0..1 into one slice per "name:weight" entry, sized by weight, and returns the
        /// first name whose cumulative bound is at or above normValue. For Sine:2, Tri:2, Saw:1,
        /// Square:1 the total is 6 and the bounds are 0.333, 0.667, 0.833 and 1.0, so 0.5 gives Tri
        /// and 0.9 gives Square.
        /// </summary>
        public static string EvaluateNumberToEnum( float normValue, List<string> enumValues )
        {
            //
            // Enum Strings are defined as enumValue:probability, e.g) Sine:2, Tri:2, Saw:1, Square:1
            // To find the locations and ranges of the enums, we need to calculate their normalized distances
            // a given normalized value should fall into.
            //
            List<Tuple<string, float>> enumProbabilityTuple = new List<Tuple<string, float>>();
            float totalProbability = 0.0f;
            foreach ( string s in enumValues )
            {
                string[] split = s.Split( ':' );

                // Weights are parsed with the invariant culture, so the decimal separator is
                // always a dot. An entry without ':' throws here.
                float prob = Convert.ToSingle( split[1], CultureInfo.InvariantCulture );
                enumProbabilityTuple.Add( new Tuple<string, float>( split[0], prob ) );

                totalProbability += prob;
            }

            // normalize the values and evaluate the enum
            float location = 0.0f;
            for ( int i = 0; i < enumProbabilityTuple.Count; ++i )
            {
                location += enumProbabilityTuple[i].Item2 / totalProbability;
                if ( normValue <= location )
                    return enumProbabilityTuple[i].Item1;
            }

            // Reached for an empty list or a normValue above the last bound, for example above 1.
            return null;
        }

        /// <summary>
        /// If a parameter is not continuous, we need to find the nearest value for export
        /// </summary>
        /// <returns></returns>
        public static float GetNearestStepValue( float value, DSPParameter dspParam )
        {
            List<float> steps = new List<float>();

            // Steps + 1 evenly spaced points, both ends included. With Min 0, Max 1 and Steps 4
            // the points are 0, 0.25, 0.5, 0.75 and 1, so 0.6 gives 0.5. Integer parameters round
            // each point, which can produce duplicates.
            float steplength = ( dspParam.Max - dspParam.Min ) / dspParam.Steps;
            for ( uint i = 0; i <= dspParam.Steps; ++i )
            {
                float step = dspParam.Min + steplength * i;

                if ( dspParam.Type == DSPParameter.DSPParameterType.Integer )
                    step = (float)Math.Round( step );

                steps.Add( step );
            }

            // OrderBy is stable, so on a tie the lower step wins: 0.625 gives 0.5.
            return steps.OrderBy( x => Math.Abs( x - value ) ).First();
        }

        /// <summary>
        /// Writes each DSP parameter's value into every patch parameter it targets. Continuous and
        /// Integer values are normalized, passed through the target's map and stretched to the
        /// target range. With Value 7, Min 0 and Max 10, normValue is 0.7; if the map returns 0.7
        /// and the target range is 100..500, the result is 100 + 400 * 0.7 = 380.
        /// </summary>
        public static void DSPParametersToGSParameters( DSPPatch dspPatch, Patch refPatch )
        {
            //
            // The Randomization of enums is tricky because there's no progression. To randomize more towards (or away from) a specific outcome
            // replicate the entry into the enum list until the probability fits.
            //
            // e.g. Value 1 is the target outcome => List = { 0, 1, 1 } <-- Intrinsic probability for Value 0 is half of list[1] or list[2]
            // 
            Random random = new Random();


            // Map Sections
            foreach ( DSPSection section in dspPatch.Sections )
            {
                // Map Parameters
                foreach ( DSPParameter param in section.DSPParameters )
                {
                    // Variable that contains the param value for the remap
                    float mapValue = 0.0f;
                  
                    // Set all GSParams to Values
                    foreach ( DSPTarget target in param.Targets )
                    {
                        Parameter gsParam = null;
                        ExporterUtils exporterUtils = new ExporterUtils();
                        // Every target must resolve here, because gsParam.Name is read below
                        // without a null check. A resolved "Whoosh Bypass" target also sets the
                        // bypass on Globals.Patch, which must then be a WhooshPatch.
                        exporterUtils.GetParameterInfo( Globals.Patch, target.Name, out gsParam, refPatch );
                        
                        if ( ( param.Type == DSPParameter.DSPParameterType.Float || param.Type == DSPParameter.DSPParameterType.Integer ) )
                        {
                            // Normalize the value 
                            float normValue = ( param.Value - param.Min ) / ( param.Max - param.Min );

                            // Map it
                            float mappedValue = target.Map( normValue );

                            if ( gsParam is NumberParameter || gsParam is VoiceFXNumberParameter )
                            {
                                // re-map the value into the target value range
                                mapValue = target.Min + ( target.Max - target.Min ) * mappedValue;

                                // set the param to the mapped value
                                gsParam.Value = mapValue;

                              // We need to eventually convert preset names to the new format, when we read them in
                              // we know the parameter names in the patch, and hence we may retrieve the values of the automation curve
                              // and write them to s.
                              string PresetCurveCheck = "AutomationCurve_";
                              // An automation curve target also sets that curve's Duration. The
                              // curve is looked up in refPatch when one is given, otherwise in
                              // Globals.Patch; a missing curve is skipped.
                              if ( gsParam.Name.StartsWith( PresetCurveCheck ) )
                              {
                                string curveName = gsParam.Name.Substring( PresetCurveCheck.Length );
                                AutomationCurve curve = null;
                                // the check is necessary because when we use multi-articulations the parameters are set
                                // from the dsp parameter, so the refPatch is the actual Patch!
                                if ( refPatch != null )
                                {
                                  curve = refPatch.AutomationCurve_Get( curveName );
                                }
                                else
                                {
                                  curve = Globals.Patch.AutomationCurve_Get( curveName );
                                }

                                if ( curve != null )
                                {
                                  curve.Duration = mapValue;
                                }
                                
                              }

                            }
                            else if ( gsParam is BooleanParameter )
                            {
                                // As the value is continuous only, we can't have a target value with more than two enums. (e.g. Bool:2 Dropped)
                                // To evaluate the enum, we use the index of the enum (0:=Off, 1:=On)
                                string enumValue = EvaluateNumberToEnum( mappedValue, target.EnumValues );
                                // Any name other than exactly "Off" turns the parameter on,
                                // including null when no slice matched.
                                gsParam.Value = enumValue == "Off" ? false : true;
                            }
                            else if ( gsParam is EnumParameter )
                            {
                                // As the values are continuous, we can map them into a enum by the number in the enums list.
                                string enumValue = EvaluateNumberToEnum( mappedValue, target.EnumValues );

                                EnumParameter eParam = gsParam as EnumParameter;
                                // IndexOf gives -1 when the name is not among the parameter's
                                // value names, and -1 is assigned as it is.
                                short enumIndex = (short)Array.IndexOf( eParam.m_valueNames, enumValue );
                                eParam.Value = enumIndex;
                            }

                        }
                        // The dsp param is an enum => direct mapping possible
                        else if ( param.Type == DSPParameter.DSPParameterType.Enum )
                        {
                            // The DSP value is an index into the target's entries. One past the
                            // last entry means "random": with 3 entries, a value of 3 picks 0, 1
                            // or 2 uniformly.
                            int enumIndex = (int)param.Value;
                            if ( enumIndex == target.EnumValues.Count )
                                enumIndex = random.Next( enumIndex );

                            
                            if ( gsParam is NumberParameter || gsParam is VoiceFXNumberParameter )
                            {
                                // Parse the number
                                float value = Convert.ToSingle( target.EnumValues[enumIndex], CultureInfo.InvariantCulture );

                                // set the param to the value
                                gsParam.Value = value;

                                // Again, replace the automation curve in the patch, this is not part of the patch but it's intended.
                                string PresetCurveCheck = "AutomationCurve_";
                                if ( gsParam.Name.StartsWith( PresetCurveCheck ) )
                                {
                                  string curveName = gsParam.Name.Substring( PresetCurveCheck.Length );
                                  // Unlike the continuous branch, this always uses Globals.Patch
                                  // and does not check for null, so the curve must exist there.
                                  Globals.Patch.AutomationCurve_Get( curveName ).Duration = value;
                                }

                            }
                            else if ( gsParam is BooleanParameter )
                            {
                                string enumValue = target.EnumValues[enumIndex];
                                gsParam.Value = enumValue == "Off" ? false : true;
                            }
                            else if ( gsParam is EnumParameter )
                            {
                                string enumValue = target.EnumValues[enumIndex];

                                EnumParameter eParam = gsParam as EnumParameter;
                                short index = (short)Array.IndexOf( eParam.m_valueNames, enumValue );
                                eParam.Value = index;
                            }
                        }


                        //
                        // Set special parameters here, e.g. the whooshbypass in the whoosh object
                        //
                        if ( gsParam.Name == "Whoosh Bypass" )
                        {
                            ( Globals.Patch as WhooshPatch ).WhooshBypass = (bool)gsParam.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the names that GetParameterInfo resolves: "Instance:Param" for modular patches,
        /// "Prefix N:Param" for VoiceFX patches, a plain name otherwise, and a "FileName:" prefix
        /// for referenced patches. Results accumulate in the parameterNames field, which is never
        /// cleared, so the recursive calls add to the same list and repeated calls on one instance
        /// keep growing it.
        /// </summary>
        public List<string> GetParameterNames( Patch patch, string paramPath = "" )
        {
            // A referenced patch that LoadPatch could not read adds no names.
            if ( patch == null )
                return parameterNames;

            // Recursive
            // find all toplevel module nodes
            if ( patch is ModularPatch )
            {
                ModularPatch modularPatch = patch as ModularPatch;
                foreach ( ModuleInstance instance in modularPatch.ModuleInstances.Values )
                {
                    foreach ( Parameter node in instance.Module.Parameters.Values )
                    {
                        // now parameters of top level nodes
                        if ( ( node is NumberParameter || node is BooleanParameter || node is EnumParameter ) )
                            parameterNames.Add( paramPath + instance.Name + ":" + node.Name );
                    }

                    // Is it a playback node with patch togglings?
                    if ( instance.Module is PatchPlayer )
                    {
                        string playbackPatchPath = ( (StringParameter)instance.Module.Parameters["Patch"] ).Value.ToString();

                        if ( !string.IsNullOrWhiteSpace( playbackPatchPath ) )
                        {
                            Patch loopStartPatch = LoadPatch( playbackPatchPath );
                            GetParameterNames( loopStartPatch, Path.GetFileNameWithoutExtension( playbackPatchPath ) + ":" );
                        }
                    }


                }
            }
            else if ( patch is VoiceFXPatch )
            {
                VoiceFXPatch voicePatch = patch as VoiceFXPatch;

                foreach ( VoiceFXEffectInstance effectInstance in voicePatch.Effects )
                {
                    foreach ( Parameter node in effectInstance.Effect.Parameters.Values )
                    {
                        // now parameters of top level nodes
                        if ( ( node is VoiceFXNumberParameter || node is BooleanParameter || node is EnumParameter ) )
                        {
                            short paramIndex = voicePatch.Parameter_GetIndex( node.Name, effectInstance.Effect.Name, effectInstance.Effect.InstanceCount );
                            if ( paramIndex != -1 )
                            {
                                Parameter parameter = voicePatch.Parameter_GetInfo( paramIndex );
                                // InstanceCount is zero-based and shown one-based, so the first
                                // instance of prefix Echo gives "Echo 1:Name".
                                parameterNames.Add( paramPath + parameter.Prefix + " " + ( parameter.InstanceCount + 1 ) + ":" + parameter.Name );
                            }
                        }
                            
                    }
                }
            }
            else
            {
                // get number
                int paramNum = patch.Parameter_GetNumber();
                for ( short i = 0; i < paramNum; ++i )
                { 
                    Parameter param = patch.Parameter_GetInfo( i );

                    if ( ( param is NumberParameter || param is BooleanParameter || param is EnumParameter ) )
                        parameterNames.Add( paramPath + param.Name );
                }

                if ( patch is WhooshPatch )
                {
                    string whooshPatchPath = (string)( patch as WhooshPatch ).Parameter_GetValue( "Patch" );
                    if ( !string.IsNullOrWhiteSpace( whooshPatchPath ) )
                    {
                        Patch referencedPatch = LoadPatch( whooshPatchPath );
                        GetParameterNames( referencedPatch, Path.GetFileNameWithoutExtension( whooshPatchPath ) + ":" );

                        // Added only when a referenced patch is set; both other methods handle
                        // this name specially.
                        parameterNames.Add( "Whoosh Bypass" );
                    }
                }
            }

            // Sorted before the curve names are appended, so this patch's curve names stay last,
            // in the order AutomationCurve_GetNames returns them.
            parameterNames.Sort();

            foreach ( string s in patch.AutomationCurve_GetNames() )
            {
              parameterNames.Add( paramPath + "AutomationCurve_" + s );
            }

            return parameterNames;
        }

        /// <summary>
        /// Resolves a name from GetParameterNames to its Parameter, or leaves null when nothing
        /// matches.
        /// </summary>
        public void GetParameterInfo( Patch patch, string paramPath, out Parameter parameter, Patch refPatch = null )
        {
            parameter = null;
            // A referenced patch that LoadPatch could not read resolves nothing.
            if ( patch == null )
                return;
            if ( patch is ModularPatch )
            {
                ModularPatch modPatch = patch as ModularPatch;
                // Two or more colons mean the first segment is a referenced patch's file name
                // without extension. If no player matches, the path of the last player examined is
                // used, or "" when there is none. A given refPatch is used instead of loading one.
                if ( StringUtils.CharCountInString( ':', paramPath ) > 1 ) 
                {
                    string refPatchName = paramPath.Substring( 0, paramPath.IndexOf( ":" ) );
                    string foundPlayerPatchPath = "";
                    // get module instance of refpatch player
                    foreach ( Guid key in modPatch.GetInstances<PatchPlayer>() )
                    {
                        foundPlayerPatchPath = (string) modPatch.GetModuleInstance( key ).Module.Parameters["Patch"].Value;

                        if ( Path.GetFileNameWithoutExtension( foundPlayerPatchPath ) == refPatchName )
                            break;
                    }

                    // load refPatch
                    if ( refPatch == null )
                        refPatch = LoadPatch( foundPlayerPatchPath );

                    paramPath = paramPath.Substring( paramPath.IndexOf( ':' ) + 1 );
                    // The rest after the first colon is resolved in the referenced patch; refPatch
                    // is not passed on, so deeper levels load their own.
                    GetParameterInfo( refPatch, paramPath, out parameter );

                }
                else if ( StringUtils.CharCountInString( ':', paramPath ) == 1 )
                {
                    ModuleInstance instance = modPatch.GetModuleInstance( paramPath.Split( ':' )[0] );
                    if ( instance != null )
                    {
                        string paramStr = paramPath.Split( ':' )[1];
                        if ( instance.Module.Parameters.ContainsKey( paramStr ) )
                            parameter = instance.Module.Parameters[paramPath.Split( ':' )[1]];
                    }
                        
                }
            }
            else if ( patch is WhooshPatch)
            {
                // Any colon means the referenced patch from the "Patch" parameter; the text before
                // the colon is not compared.
                if ( paramPath.Contains( ":" ) )
                {
                    if ( refPatch == null )
                    {
                        short patchIndex = patch.Parameter_GetIndex( "Patch" );
                        string refPatchName = (string)patch.Parameter_GetValue( patchIndex );

                        // load refPatch
                        refPatch = LoadPatch( refPatchName );
                    }

                    paramPath = paramPath.Substring( paramPath.IndexOf( ':' ) + 1 );
                    GetParameterInfo( refPatch, paramPath, out parameter );
                }
                else
                    parameter = patch.Parameter_GetInfoByName( paramPath );
            }
            else if ( patch is VoiceFXPatch )
            {
                if ( StringUtils.CharCountInString( ':', paramPath ) == 1 )
                {
                    // The text before the colon must name an existing effect instance, because the
                    // result is used without a null check.
                    VoiceFXEffectInstance instance = ( patch as VoiceFXPatch ).GetEffectInstance( paramPath.Split( ':' )[0] );

                    string paramStr = paramPath.Split( ':' )[1];
                    if ( instance.Effect.Parameters.ContainsKey( paramStr ) )
                        parameter = instance.Effect.Parameters[paramPath.Split( ':' )[1]];
                }
            
            }
            else
                parameter = patch.Parameter_GetInfoByName( paramPath );

            // Neither automation curves nor "Whoosh Bypass" are patch parameters, so a new
            // parameter object is created for them here.
            if ( parameter == null )
            {
              if ( paramPath.StartsWith( "AutomationCurve_" ) )
              {
                parameter = new NumberParameter( paramPath, "", "s", 1.0f, 0.001f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags );
              }

              if ( paramPath == "Whoosh Bypass" )
              {
                parameter = new BooleanParameter( paramPath, "", false, Parameter.NoFlags);
              }
            }
        }

        /// <summary>
        /// Removes targets that do not resolve, lists them in errorText and returns false if any
        /// were removed. errorText always holds the header, even on success. For resolved targets
        /// it records the current patch value as text, with booleans as On or Off and enums by
        /// value name.
        /// </summary>
        public bool CheckTargetsAvailability( DSPPatch patch, Patch gsPatch, out string errorText )
        {
            bool isAvailable = true;
            errorText = "The following target(s) could not be found and have been removed:\n\n";

            // Check Targets
            foreach ( DSPSection section in patch.Sections )
            {
                foreach ( DSPParameter param in section.DSPParameters )
                {
                    List<DSPTarget> targetsToDelete = new List<DSPTarget>();

                    foreach ( DSPTarget target in param.Targets )
                    {
                        Parameter paramInfo = null;
                        // No refPatch is passed, so a target inside a referenced patch loads that
                        // patch again for every such target.
                        GetParameterInfo( gsPatch, target.Name, out paramInfo );

                        if ( paramInfo == null )
                        {
                            errorText += "  - " + target.Name + "\n";
                            targetsToDelete.Add( target );
                            isAvailable = false;
                        }
                        else
                        {
                            if ( paramInfo is NumberParameter || paramInfo is VoiceFXNumberParameter)
                                target.ValueInPatch = paramInfo.Value.ToString();

                            if ( paramInfo is BooleanParameter )
                                target.ValueInPatch = paramInfo.Value.ToString() == "True" ? "On" : "Off";

                            if ( paramInfo is EnumParameter )
                                target.ValueInPatch = ( paramInfo as EnumParameter ).m_valueNames[Convert.ToInt16( paramInfo.Value )];
                        }
                    }

                    // We need to construct it in a second loop, if we delete it in the first parameter couldn't be found anymore
                    foreach ( DSPTarget target in targetsToDelete )
                    {
                        param.Targets.Remove( target );
                    }
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Returns null when the type is not recognized or on any exception, and writes a message
        /// to the console. With an AssetStreamRequested handler set, the patch is read from the
        /// stream it returns; otherwise the stream stays null and the path is read.
        /// </summary>
        Patch LoadPatch( string path )
        {
            try
            {

                Stream stream = null;
                // try to load it by streams
                Type t = null;
                if ( Globals.AssetStreamRequested != null )
                {
                    Globals.AssetStreamRequested( path, out stream );
                    t = XmlUtils.GetPatchType( stream );
                    // GetPatchType reads from the stream, so it is rewound for Read to start at
                    // the beginning.
                    stream.Position = 0;
                }
                else
                {
                    t = XmlUtils.GetPatchType( path );
                }
            
                if ( t == null )
                {
                    Console.WriteLine( "Can not recognize the model in the patch: " + Path.GetFileName( path ) );
                    return null;
                }

                // Set before Read and not reset afterwards.
                Globals.CurrentReadPatchPath = path;

                Patch patch = Activator.CreateInstance( t ) as Patch;
                // A failed Read is turned into an exception so that it reaches the same catch and
                // message.
                if ( patch == null || !patch.Read( stream, path, Patch.LoadingSource.CommandLine ) )
                    throw new Exception();

                return patch;
            }
            catch ( Exception )
            {
                Console.WriteLine( "Could not read the patch: " + Path.GetFileName( path ) + ". Please make sure it exists and that you have access rights." );
                return null;
            }
        }

        /// <summary>
        /// Shared by every GetParameterNames call on this instance, including the recursive ones.
        /// </summary>
        private List<string> parameterNames = new List<string>();
    }
}
