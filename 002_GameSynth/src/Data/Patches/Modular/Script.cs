/*
 * Runs user-written C# as an audio generator. The Code text is wrapped between GetCodeHeader and
 * GetCodeFooter into a static ScriptModule.ScriptClass, and the compiled Assembly, set from
 * outside through the property, is invoked once per sample through CompileUtils. Its Process
 * method receives the three control inputs and the sample index, and its return value becomes the
 * audio output. Initialize draws a random duration; Process starts on a trigger, or once on its
 * own when the trigger is unconnected, and pulses the stopped output when the index reaches the
 * duration.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Script : Module
    {
        float m_duration;
        bool m_bTriggered;
        bool m_bFinished = true;
        float m_trigger;
        uint m_index;
        /// <summary>
        /// Duration in whole samples, truncated; 0 means the script runs until stopped, and
        /// IsInfinite then reports true. For example, 0.5 s at 44100 Hz gives 22050.
        /// </summary>
        uint m_durationInSamples;

        /// <summary>
        /// Must hold an assembly containing ScriptModule.ScriptClass.Process before Process runs,
        /// because every playing sample calls into it.
        /// </summary>
        System.Reflection.Assembly m_assembly;
        public System.Reflection.Assembly Assembly
        {
            get { return m_assembly; }
            set { m_assembly = value; }
        }

        public Script()
        {
            m_name = "Script";
            m_bIsDurationModifier = true;

            m_size = Module.DEFAULT_SIZE;

            // Set up the module's plugs
            ModulePlug trigger = new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f));
            ModulePlug in1 = new ModulePlug("in1", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f));
            ModulePlug in2 = new ModulePlug("in2", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f));
            ModulePlug in3 = new ModulePlug("in3", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f));

            m_inputDefs.Add("trigger", trigger);
            m_inputDefs.Add("in1", in1);
            m_inputDefs.Add("in2", in2);
            m_inputDefs.Add("in3", in3);

            ModulePlug output = new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f));
            ModulePlug stopped = new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f));

            m_outputDefs.Add("output", output);
            m_outputDefs.Add("stopped", stopped);

            // Set up the module's parameters
            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.None));
            m_parameters.Add("Code", new TextParameter("Code", "CSharp script", "", TextType.CSharpCode, Parameter.Flags.None));

            // Seeds the Code parameter with a sine example so that a new module produces sound.
            m_parameters["Code"].Value = GetDefaultCode();

            m_bitmap = (System.Drawing.Bitmap)Properties.Resources.ResourceManager.GetObject("GSMI_Script");

            CreateParameterNameList();
        }

        public string GetCodeHeader()
        {
            string eol = Environment.NewLine;

            string codeEmbedded =
                "using System;"+ eol+ 
                "namespace ScriptModule"+ eol+ 
                "{"+ eol+ 
                "  public static class ScriptClass"+ eol+ 
                "  {" + eol;

            return codeEmbedded;
        }

        string GetDefaultCode()
        {
            string eol = Environment.NewLine;

            // The default script is a 440 Hz sine computed from the sample index t; it uses the
            // names _PI and _SRATE from the code it is wrapped in.
            string code =
                "public static float Process(float in1, float in2, float in3, uint t)" + eol +
                "{" + eol +
                "  return((float)Math.Sin(2.0 * _PI * (float)t * 440.0f / _SRATE));" + eol +
                "}" + eol;

            return code;
        }

        public string GetCodeFooter()
        {
            string eol = Environment.NewLine;

            string codeEmbedded =
                "  }" + eol +
                "}" + eol;

            return codeEmbedded;
        }

        /// <summary>
        /// Uses the stored Duration value rather than the randomized m_duration, so the result can
        /// differ from the length actually played; for example, 2 s at 48000 Hz gives 96000.
        /// </summary>
        public uint GetNumSamples()
        {
            return (uint)((float)m_parameters["Duration"].Value * Globals.Settings.SampleRate);
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return (m_durationInSamples == 0);
        }

        public override void Initialize()
        {
            m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
            m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

            m_index = 0;
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            bool patched = false;
            Module.InputPlugState state;

            // check trigger
            patched = GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state);

            if (patched)
            {
                // A trigger pulse restarts from scratch: Initialize redraws the duration and
                // resets the index, so a retrigger during a run cuts that run short.
                if (m_trigger == 1.0f)
                {
                    Initialize();
                    m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
                    m_trigger = 0.0f;
                }
            }
            else if ((state == InputPlugState.NotConnected) && (m_bTriggered == false))
            {
                // With the trigger unconnected, the script starts once without redrawing the
                // duration and uses whatever the last Initialize set.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }


            // Stays silent until triggered and again after finishing; the stopped output is 1.0
            // only on the single sample where the end is reached.
            if ((m_bTriggered == false) || m_bFinished)
            {
                patch.InstanceOutputs[calculationIndex, 0] = 0.0f; // output
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;  // finished
                m_isProcessing = false;
                return;
            }

            float in1 = 0.0f;
            float in2 = 0.0f;
            float in3 = 0.0f;

            GetInputPlugValue(ref patch, 1, ref inputInstances, ref in1);
            GetInputPlugValue(ref patch, 2, ref inputInstances, ref in2);
            GetInputPlugValue(ref patch, 3, ref inputInstances, ref in3);
                        
            // The script receives the sample index as its uint t argument, and its result is
            // unboxed directly to float, so the script's Process must return a float.
            float sample = (float)CompileUtils.CallCompiledMethod(ref m_assembly, "ScriptModule", "ScriptClass", "Process", BindingFlags.Static | BindingFlags.Public, new object[] { in1, in2, in3, m_index });


            patch.InstanceOutputs[calculationIndex, 0] = sample;

            // The end check runs after the sample is written, so a run of N samples emits N+1
            // samples, t = 0..N, with stopped raised on the last one; when N is 0 this check never
            // fires.
            if ((m_durationInSamples != 0) && (m_index == m_durationInSamples))
            {
                m_bFinished = true;

                patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
            }
            else
            {
                patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
            }

            m_index++;



        }

        public override void Terminate()
        {
        }
    }
}
