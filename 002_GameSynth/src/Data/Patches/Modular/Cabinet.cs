/*
 * Runs a three-dimensional waveguide as a patch audio processor with three audio inputs and three
 * matching outputs. It keeps reporting itself as processing for a computed tail after its inputs
 * go quiet. Initialize draws random values for the dimensions, filter settings and wet/dry factor,
 * builds the waveguide, and then derives the tail length, so it must run before any Process call.
 * Each Process call first updates the tail state from the parents, then reads the three inputs,
 * runs one waveguide tick and writes three wet/dry blends.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;

using GameSynth.Properties;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [ModuleAttribute(ModuleType.AudioProcessor)]
    public class Cabinet : Module, IProcessorAddingTail
    {
        /// <summary>
        /// Static, so one bitmap is loaded once and shared by every Cabinet instance.
        /// </summary>
        private static readonly System.Drawing.Bitmap ICON = global::GameSynth.Properties.Resources.GSMI_Cabinet;

        /// <summary>
        /// Created in Initialize; Process and GetTailSize both dereference it, so neither can run
        /// before Initialize.
        /// </summary>
        private DSP.Waveguide3D m_waveguide3D;
        /// <summary>
        /// Number of calls the module stays active after every parent has stopped; set from
        /// GetTailSize at the end of Initialize.
        /// </summary>
        private int m_tailSize = 0;

        /// <summary>
        /// Whether any parent was processing on the previous call; comparing it with the current
        /// state is how TailProcessing detects the moment the input stops.
        /// </summary>
        private bool m_bIsLastParentProcessing = false;
        /// <summary>
        /// -1 while input is live, 0 on the first silent call, then counts up by one per call until
        /// it passes the tail size.
        /// </summary>
        private int m_positionInTail = -1;

        /// <summary>
        /// Blend factor in the 0..1 range, derived from the Wet/Dry Mix percentage.
        /// </summary>
        private float m_wetdry = 1.0f;

        public Cabinet()
        {
            m_name = "Cabinet";
            m_bitmap = ICON;

            // Marks the module as able to lengthen the sound, which the tail handling below does.
            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;

            m_inputDefs.Add("front input", new ModulePlug("front input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));
            m_inputDefs.Add("side input", new ModulePlug("side input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
            m_inputDefs.Add("top input", new ModulePlug("top input", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0.0f)));

            m_outputDefs.Add("front output", new ModulePlug("front output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.25f, 1.0f)));
            m_outputDefs.Add("side output", new ModulePlug("side output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.5f, 1.0f)));
            m_outputDefs.Add("top output", new ModulePlug("top output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.75f, 1.0f)));

            // Each dimension is in cm with range 0.01..1000; the Exp100Center scale applies to all
            // three.
            m_parameters.Add("Length", new NumberParameter("Length", "Length of the waveguide", "cm", 100.0f, 0.01f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp100Center, Parameter.Flags.Random));
            m_parameters.Add("Width", new NumberParameter("Width", "Width of the waveguide", "cm", 100.0f, 0.01f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp100Center, Parameter.Flags.Random));
            m_parameters.Add("Height", new NumberParameter("Height", "Height of the waveguide", "cm", 100.0f, 0.01f, 1000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp100Center, Parameter.Flags.Random));
            m_parameters.Add("Lowpass", new NumberParameter("Lowpass", "Lowpass frequency", "Hz", 1000.0f, 0.0f, 20000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyWide, Parameter.Flags.Random));
            m_parameters.Add("Damping", new NumberParameter("Damping", "Amount of damping", "", 0.5f, 0.01f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Dispersion", new NumberParameter("Dispersion", "Amount of dispersion", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Wet/Dry Mix", new NumberParameter("Wet/Dry Mix", "Mix between wet and dry signals", "%", 50, 0, 100, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            CreateParameterNameList();
        }

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

        public override bool IsInfinite()
        {
            return false;
        }

        public override void Initialize()
        {
            NumberParameter paramHeight = (NumberParameter)m_parameters["Height"];
            NumberParameter paramWidth = (NumberParameter)m_parameters["Width"];
            NumberParameter paramLength = (NumberParameter)m_parameters["Length"];

            // The waveguide is built with the maximum of each dimension parameter and the global
            // sample rate, and only afterwards are the randomized dimensions assigned.
            m_waveguide3D = new Waveguide3D(paramHeight.MaxValue, paramWidth.MaxValue, paramLength.MaxValue, GameSynth.Globals.Settings.SampleRate);

            m_waveguide3D.Height = (float)paramHeight.GetRandomValue();
            m_waveguide3D.Width = (float)paramWidth.GetRandomValue();
            m_waveguide3D.Length = (float)paramLength.GetRandomValue();

            m_waveguide3D.SetLowpass(((NumberParameter)m_parameters["Lowpass"]).GetRandomValue());
            m_waveguide3D.SetDamping(((NumberParameter)m_parameters["Damping"]).GetRandomValue());
            m_waveguide3D.SetDispersion(((NumberParameter)m_parameters["Dispersion"]).GetRandomValue());

            // Percent to factor: a drawn value of 50 gives 0.5, 100 gives a fully wet signal
            // factor of 1.0.
            m_wetdry = (float)((NumberParameter)m_parameters["Wet/Dry Mix"]).GetRandomValue() / 100.0f;

            m_isProcessing = false;
            m_positionInTail = -1;
            m_bIsLastParentProcessing = false;

            // Must stay last, because GetTailSize reads both the waveguide and m_wetdry set just
            // above.
            m_tailSize = GetTailSize();
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
            // The tail state is updated before reading inputs, so IsProcessing reflects the
            // current sample.
            TailProcessing(ref patch, ref inputInstances);

            float fFrontInput = 0.0f,
                      fSideInput = 0.0f,
                      fTopInput = 0.0f;

            GetInputPlugValue(ref patch, 0, ref inputInstances, ref fFrontInput);
            GetInputPlugValue(ref patch, 1, ref inputInstances, ref fSideInput);
            GetInputPlugValue(ref patch, 2, ref inputInstances, ref fTopInput);

            float fFrontWet, 
                      fSideWet, 
                      fTopWet;

            // Tick takes and returns channels in top, side, front order, the reverse of the plug
            // indices (0 front, 1 side, 2 top); reordering these arguments would cross the
            // channels.
            m_waveguide3D.Tick(fTopInput, fSideInput, fFrontInput, out fTopWet, out fSideWet, out fFrontWet);

            // Each output blends the dry input with the wet result, using m_wetdry as the position
            // between them.
            patch.InstanceOutputs[calculationIndex, 0] = Interpolation.Linear(fFrontInput, fFrontWet, m_wetdry);
            patch.InstanceOutputs[calculationIndex, 1] = Interpolation.Linear(fSideInput, fSideWet, m_wetdry);
            patch.InstanceOutputs[calculationIndex, 2] = Interpolation.Linear(fTopInput, fTopWet, m_wetdry);
        }

        public override void Terminate()
        {
        }

        // Tail Stuffs
        // --------------------------------------------------------------------
        // --------------------------------------------------------------------
        public int GetTailSize()
        {
            // Tail length comes from the waveguide for the current wet factor.
            return m_waveguide3D.GetTailLength(m_wetdry);
        }

        public int PositionInTail()
        {
            return m_positionInTail;
        }

        /// <summary>
        /// Tracks when the module may stop. With a tail size of 3, the first silent call sets the
        /// position to 0, the next two calls set it to 1 and 2, and the call that reaches 3 turns
        /// processing off, so exactly 3 silent calls stay active.
        /// </summary>
        public void TailProcessing(ref ModularPatch patch, ref InputInstance[] inputInstances)
        {
            // A parent on any one of the three inputs keeps the module live.
            bool bIsParentProcessing = patch.IsParentProcessing(0, ref inputInstances) ||
                                       patch.IsParentProcessing(1, ref inputInstances) ||
                                       patch.IsParentProcessing(2, ref inputInstances);

            // The sound was stopping an then starting again inside the tail. In that case we should not treat it as a last tail call
            if (m_bIsLastParentProcessing == true)
            {
                if (bIsParentProcessing == true)
                {
                    m_isProcessing = true;
                }
                else
                {
                    // Parents have just stopped, so this is the first tail sample and the module
                    // is still processing.
                    m_isProcessing = true;
                    m_positionInTail = 0;
                }
            }
            else if (bIsParentProcessing == true)
            {
                // Input is live again; resetting to -1 means a later stop starts a full tail
                // rather than resuming a partial count.
                m_isProcessing = true;
                m_positionInTail = -1;
            }
            else
            {
                // Silent call inside the tail; processing turns off once the position exceeds
                // m_tailSize - 1, and it stays off until a parent restarts.
                ++m_positionInTail;

                if (m_positionInTail > (m_tailSize - 1))
                {
                    m_isProcessing = false;
                }
            }

            // Stored for the next call's transition check.
            m_bIsLastParentProcessing = bIsParentProcessing;
        }

    }
}
