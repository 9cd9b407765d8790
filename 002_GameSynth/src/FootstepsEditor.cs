/*
 * Builds the footsteps editor and animates footprints on its sketch pad while the patch plays.
 * InitializeParameters turns each patch parameter into a slider, selector, combo box, check box or
 * EQ panel and files it into a section by name. It also records each control in m_allParameterDic,
 * which the change handlers use to map a control back to its parameter. During playback the patch
 * raises NewFootstepEvent, and each event becomes a Footstep; a 16 ms timer ages the footsteps,
 * copies them into Footprint records and starts a BackgroundWorker that draws shoe prints into
 * m_bmpRenderTarget. On completion that target is cloned, and the sketch pad paints the clone; the
 * timer thread, the worker and the UI thread share this state under m_syncObject. The surface
 * section sets the background from a bundled asset, a loaded or dropped file, or a noise map from
 * GenerateMap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Controls;
using System.Reflection;
using GameSynth.DSP;
using System.ComponentModel;
using System.Drawing;
using PortAudioSharp;
using Microsoft.Ink;
using Microsoft.StylusInput.PluginData;
using GameSynth.Controls.Editor.HelperControl.WhooshHelper;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using GameSynth.Controls.Editor;
using GameSynth.Properties;
using System.Timers;
using System.Drawing.Imaging;

namespace GameSynth
{
  /// <summary>
  /// CheckPatchType accepts only FootstepsPatch, and several handlers cast Globals.Patch to
  /// FootstepsPatch or ISketchPadData, so this editor expects the global patch to be a footsteps
  /// patch while it is in use.
  /// </summary>
  public class FootstepsEditor : EditorBase
  {
    const DSP.FootstepsVoice.Surfaces kDefaultSurface = DSP.FootstepsVoice.Surfaces.Concrete;
    private Controls.IPlayButtonControl m_playButton;

    /// <summary>
    /// Nothing here sets a synchronizing object, so Elapsed fires on a thread-pool thread. That is
    /// why the timer handler, the worker and the painting code all take m_syncObject before
    /// touching footsteps or bitmaps.
    /// </summary>
    private System.Timers.Timer m_timerAnimation;
    private bool m_bStylusInput;
    private List<int> m_listPackets = new List<int>();
    private Color m_currentStrokeColor = Color.Gold;
    /// <summary>
    /// Live footsteps: added by footstepsPatch_NewFootstepEvent, aged and pruned by the timer, and
    /// emptied on stylus down, on stop and on reset. The worker never reads this list; it reads the
    /// m_listFootprints copy instead.
    /// </summary>
    private List<Footstep> m_listFootsteps = new List<Footstep>();
    private BackgroundWorker m_bwFootstepsRendering;
    /// <summary>
    /// The worker draws into this bitmap. The timer replaces it only while the worker is idle, and
    /// on completion it is cloned into m_bmpRenderTargetClone, so painting never reads a frame that
    /// is still being drawn.
    /// </summary>
    private Bitmap m_bmpRenderTarget;
    /// <summary>
    /// The finished frame painted by m_sketchPad_DrawStrokes; null means there is nothing to paint.
    /// </summary>
    private Bitmap m_bmpRenderTargetClone;
    /// <summary>
    /// Guards the footstep list, the snapshot and both bitmaps across the UI thread, the timer
    /// thread and the worker thread.
    /// </summary>
    private object m_syncObject = new object();
    /// <summary>
    /// Millisecond tick of the previous timer pass; the gap to the current tick is how much
    /// lifetime every footstep loses on the next pass.
    /// </summary>
    private int m_lastTickCount = Environment.TickCount;
    /// <summary>
    /// Index of the color-selector button waiting for a picked color. It is set when the picker
    /// tool is armed and read in m_sketchPad_ColorPicked; it stays -1 until then.
    /// </summary>
    private int m_colorIndex = -1;
    /// <summary>
    /// True until the first Shown call, which applies the selected preset surface picture.
    /// </summary>
    private bool m_isFirstShown;
    /// <summary>
    /// The seed is fixed, so every editor instance produces the same sequence of generated maps:
    /// the first Generate click of each session gives the same picture.
    /// </summary>
    private Random m_rndTerrain = new Random(5415);
    /// <summary>
    /// Left-foot prints, indexed in GetFootprint by the integer value of the Shoes enum, so the
    /// order of entries must follow that enum's order; a value past the last entry throws.
    /// </summary>
    private static readonly Bitmap[] leftPrints = new Bitmap[] { Properties.Resources.GSE_Footprint_Bare_Left,
                                                                Properties.Resources.GSE_Footprint_Boots_Left,
                                                                Properties.Resources.GSE_Footprint_Highheels_left,
                                                                Properties.Resources.GSE_Footprint_Leather_Left,
                                                                Properties.Resources.GSE_Footprint_Slippers_Left,
                                                                Properties.Resources.GSE_Footprint_Sneakers_Left  };
    /// <summary>
    /// Right-foot counterpart of leftPrints, used when Foot is 1, with the same ordering rule.
    /// </summary>
    private static readonly Bitmap[] rightPrints = new Bitmap[] {   Properties.Resources.GSE_Footprint_Bare_Right,
                                                                    Properties.Resources.GSE_Footprint_Boots_Right,
                                                                    Properties.Resources.GSE_Footprint_Highheels_Right,
                                                                    Properties.Resources.GSE_Footprint_Leather_Right,
                                                                    Properties.Resources.GSE_Footprint_Slippers_Right,
                                                                    Properties.Resources.GSE_Footprint_Sneakers_Right  };

    /// <summary>
    /// Snapshot of m_listFootsteps that the timer takes just before starting the worker; the worker
    /// draws only from this copy.
    /// </summary>
    private List<Footprint> m_listFootprints;

    /// <summary>
    ///   The user's sound design choice: the print duration for each material.
    /// </summary>
    private Dictionary<DSP.FootstepsVoice.Surfaces, float> m_dicPrintDurationPerMaterial = new Dictionary<DSP.FootstepsVoice.Surfaces, float>()
    {
      { DSP.FootstepsVoice.Surfaces.Carpet,    1000.0f },
      { DSP.FootstepsVoice.Surfaces.Concrete,  1000.0f },
      { DSP.FootstepsVoice.Surfaces.Grass,     1500.0f },
      { DSP.FootstepsVoice.Surfaces.Gravel,    1500.0f },
      { DSP.FootstepsVoice.Surfaces.Leaves,    1500.0f },
      { DSP.FootstepsVoice.Surfaces.Metal,     1000.0f },
      { DSP.FootstepsVoice.Surfaces.Mud,       2000.0f },
      { DSP.FootstepsVoice.Surfaces.Sand,      1500.0f },
      { DSP.FootstepsVoice.Surfaces.Snow,      1500.0f },
      { DSP.FootstepsVoice.Surfaces.Wood,      1000.0f }
    };
    /// <summary>
    /// Duration chosen in the preset stroke dialog. The sketch pad receives it multiplied by 1000,
    /// so 1.0 becomes 1000.
    /// </summary>
    private float m_duration = 1.0f;

    private GameSynth.Controls.GameSynthComboBoxPanel m_rcbpStrokeXModulation;
    private GameSynth.Controls.GameSynthComboBoxPanel m_rcbpStrokeYModulation;
    private GameSynth.Controls.GameSynthComboBoxPanel m_rcbpStrokePressureModulation;

    private GameSynth.Controls.GameSynthEnumSelector m_ctrlMovement;
    private GameSynth.Controls.GameSynthEnumSelector m_ctrlShoeType;
    private GameSynth.Controls.GameSynthEnumSelector m_ctrlSurfaceSelector;

    private GameSynth.Controls.GameSynthButton m_btnSurfaceLoad;
    private GameSynth.Controls.GameSynthButton m_btnSurfaceGenerate;

    private string m_strPrevPictureFileDirectory;
    private GameSynth.Controls.Editor.GameSynthReverbImpulsePanel m_reverbCtrl;
    private GameSynth.Controls.CrowdViewer m_crowdViewer;
    private GameSynth.Controls.ColorSelector m_ctrlColorSelector;
    /// <summary>
    /// Set from the value-name count of the visual enum parameters in InitializeParameters, and
    /// used as the number of buttons in the color selector.
    /// </summary>
    private uint m_numSurfaces;
    /// <summary>
    /// Value names of the Surface parameter; SurfaceSelector_Click turns the selected index into
    /// one of these names to build the asset file name.
    /// </summary>
    private string[] m_surfaceNames;
    /// <summary>
    /// Running counter whose parity gives the foot of each new footstep: 0, 1, 0, 1 and so on.
    /// Wrapping from 65535 to 0 keeps the alternation, since 65535 is odd.
    /// </summary>
    private ushort m_foot;
    Control m_ctrlFootstepsSectionHeader;

    /// <summary>
    /// Position of the previous footstep, used to orient the next one. PointF.Empty marks a fresh
    /// walk, so the next footstep gets the default up or down angle. It is reset on stylus down and
    /// up and when playback starts.
    /// </summary>
    private PointF m_lastFootstepPos = PointF.Empty;

    /// <summary>
    /// A footstep still on screen: its position, shoe, foot, heading and a millisecond lifetime
    /// that the timer counts down.
    /// </summary>
    class Footstep
    {
      public DSP.FootstepsVoice.Shoes ShoeType => m_shoeType;
      public float ShoeSize => m_shoeSize;
      public PointF Position => m_position;
      public float Angle => m_angle;
      public ushort Foot => m_foot;
      public int Lifetime { get; private set; }
      /// <summary>
      /// Fraction of lifetime left. With an original lifetime of 1000, a Lifetime of 250 gives
      /// 0.25; negative lifetimes read as 0.
      /// </summary>
      public float Opacity => Math.Max(0.0f, Lifetime) / m_originalLifetime;

      /// <summary>
      /// Below this pixel distance from the previous footstep, no new heading is computed from the
      /// two points.
      /// </summary>
      private const float kMinDistance = 2.0f;
      private float m_shoeSize;
      private DSP.FootstepsVoice.Shoes m_shoeType;
      private ushort m_foot;
      private PointF m_position = PointF.Empty;
      private PointF m_lastPosition = PointF.Empty;
      private float m_angle;
      private readonly float m_originalLifetime;
      /// <summary>
      /// Static, so every Footstep shares it: it holds the heading of the most recently constructed
      /// footstep, whichever walk that came from.
      /// </summary>
      private static float m_s_lastAngle = 0.0f;

      /// <summary>
      /// Stores the given values, chooses the heading from lastPosition, then records that heading
      /// in m_s_lastAngle for the next footstep.
      /// </summary>
      public Footstep(PointF position, PointF lastPosition, int lifeTime, float shoeSize, Size sketchPadSize, DSP.FootstepsVoice.Shoes shoeType, ushort foot)
      {
        m_position = position;
        m_lastPosition = lastPosition;
        Lifetime = lifeTime;
        m_originalLifetime = lifeTime;
        m_shoeSize = shoeSize;
        m_shoeType = shoeType;
        m_foot = foot;

        /// Set a default to down or top if there is no valid last position.
        if (lastPosition.IsEmpty)
        {
          // Without a previous point, a footstep in the upper half (Y below half the height) gets
          // 270 degrees and any other gets 90. On a 564-pixel-tall pad, Y = 100 gives 270 and Y =
          // 400 gives 90.
          if (m_position.Y < sketchPadSize.Height / 2)
            m_angle = 270.0f;
          else
            m_angle = 90.0f;
        }

        /// If the new point is so close to the last point, we just keep 
        /// the last angle to avoid jerky animation (possibily caused by Stylus input)
        else if (GraphicUtils.Distance(m_lastPosition, m_position) < kMinDistance)
        {
          // For example, two points 1.5 pixels apart reuse the heading of the footstep built
          // before this one.
          m_angle = m_s_lastAngle;
        }

        else
        {
          m_angle = MathUtils.CalculateAngle(lastPosition, position);
        }

        m_s_lastAngle = m_angle;
      }

      /// <summary>
      /// Subtracts the elapsed milliseconds and clamps at 0, so the timer's RemoveAll (Lifetime
      /// &lt;= 0) drops this footstep in the same pass.
      /// </summary>
      public void Update(int lifeTimeDecrement)
      {
        Lifetime -= lifeTimeDecrement;
        if (Lifetime <= 0)
          Lifetime = 0;
      }

    }

    /// <summary>
    /// Read-only copy of a footstep's drawing data, so the worker can draw while the timer keeps
    /// changing the live Footstep objects.
    /// </summary>
    class Footprint
    {
      public readonly PointF Position;
      public readonly ushort Foot;
      public readonly float ShoeSize;
      public readonly DSP.FootstepsVoice.Shoes ShoeType;
      public readonly float Opacity;
      public readonly float Angle;

      public Footprint(DSP.FootstepsVoice.Shoes type, float shoeSize, ushort foot, PointF position, float opacity, float angle)
      {
        ShoeType = type;
        ShoeSize = shoeSize;
        Foot = foot;
        Position = position;
        Opacity = opacity;
        Angle = angle;
      }
    }

    /// <summary>
    /// Creates the designer controls, the 16 ms animation timer and drag-and-drop on the stroke
    /// panel. The timer itself is started later, by playback, stylus input or a new footstep.
    /// </summary>
    public FootstepsEditor()
    {
      m_isFirstShown = true;
      InitializeComponent();

      // Timer for sketchpad animation
      m_timerAnimation = new System.Timers.Timer(16.0); // 60 fps
      m_timerAnimation.Elapsed +=
        new System.Timers.ElapsedEventHandler(m_timerAnimation_Elapsed);

      m_sketchPad.NoNeedSenselRealTimeStrokeDrawing = true;

      // Dropping a picture file on the stroke panel makes it the surface picture. DragEnter and
      // DragOver share one handler that accepts only a single image file.
      m_sketchPad.StrokePanel.AllowDrop = true;
      m_sketchPad.StrokePanel.DragDrop += SketchPad_DragDrop;
      m_sketchPad.StrokePanel.DragEnter += SketchPad_DragEvent;
      m_sketchPad.StrokePanel.DragOver += SketchPad_DragEvent;
    }

    /// <summary>
    /// The sketch pad is configured and its events hooked first, then the rendering worker is
    /// created. After that the stroke panel is refilled from the patch and the center panel's
    /// controls are stretched, all before the base load runs.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      SetupSketchPad();
      SetupFootstepsRenderingBackgroundWorker();
      ResetSketchPadControl();
      RefreshSizeSurfaceSection();

      base.OnLoad(e);
    }

    /// <summary>
    /// Only a FootstepsPatch is handled; any other patch leaves the editor as it is. Each
    /// parameter, in the patch's own order, gets a control built by type with its change events
    /// hooked. The control is then placed in the first section whose name list contains the
    /// parameter name and recorded in m_allParameterDic. Dictionary.Add throws on a repeated name,
    /// so parameter names must be unique.
    /// </summary>
    public override void InitializeParameters(GameSynth.Data.Patch patch)
    {
      FootstepsPatch fPatch = patch as FootstepsPatch;
      if (fPatch != null)
      {
        // The patch raises this during playback for each footstep it plays; the handler turns each
        // one into an animated print.
        fPatch.NewFootstepEvent += footstepsPatch_NewFootstepEvent;

        // A fresh dictionary on each call, so the change handlers no longer find controls from an
        // earlier call.
        m_allParameterDic = new Dictionary<string, Control>();

        // These name lists decide only which section a control goes to; the order inside a section
        // follows the patch's parameter order.
        string[] movementSectionParameter = new string[] { "Movement",
                                                           "Scuff",
                                                           "Speed" };

        string[] characterSectionParameter = new string[]   { "Shoe Type",
                                                              "Shoe Size",
                                                              "Body Weight" };
        string[] crowdSectionParameter = new string[] {   "Size",
                                                          "Radius",
                                                          "Timing Variation",
                                                          "Shoe Variation" };
        string[] surfaceSectionParameter = new string[] { "Surface" };

        string[] sketchPadSectionParameter = new string[] { "Pos X",
                                                            "Pos Y",
                                                            "Pressure" };
        string[] effectSectionParameter = new string[] {  "EQ Control",
                                                          "Detune",
                                                          "Reverb Room Size",
                                                          "Reverb Density",
                                                          "Reverb Early Ref.",
                                                          "Reverb Damping",
                                                          "Reverb Lowpass",
                                                          "Reverb Highpass",
                                                          "Reverb Dry Level",
                                                          "Reverb Wet Level", 
                                                          "Gain"};
        List<Control> listMovementControl = new List<Control>();
        List<Control> listCharacterControl = new List<Control>();
        List<Control> listCrowdControl = new List<Control>();
        List<Control> listSurfaceControl = new List<Control>();
        List<Control> listSketchPadControl = new List<Control>();
        List<Control> listEffectsControl = new List<Control>();

        for (int i = 0; i < patch.Parameter_GetNumber(); i++)
        {
          Parameter param = patch.Parameter_GetInfo((short)i);
          string paramName = param.Name;
          Control control = null;

          if (param is NumberParameter)
          {
            GameSynthSliderPanel gssp = GUIUtils.GetParameterSliderPanel((NumberParameter)param, paramName);
            gssp.ValueChanged += gssp_ValueChanged;
            // Only these four reverb sliders redraw the impulse display right away. Changes to the
            // other reverb values show up the next time SetReverbDisplayParameters runs.
            if (new string[] { "Reverb Room Size", "Reverb Density", "Reverb Early Ref.", "Reverb Damping" }.Contains(param.Name))
              gssp.ValueChanged += gssp_ReverbImpulseChanged;

            control = gssp;
          }
          else if (param is EnumParameter)
          {
            // Visual is tested as a bit, so any enum carrying it becomes an enum selector. The
            // Random branch below applies only when Random is the sole flag set.
            if ((param.ParamFlags & GameSynth.Data.Parameter.Flags.Visual) != 0)
            {
              GameSynthEnumSelector gset = new GameSynthEnumSelector();
              // The surface selector also re-applies the background picture on click and starts at
              // the patch's current value.
              if (param.Name == "Surface")
              {
                gset.InterspaceX = 10;
                gset.Click += SurfaceSelector_Click;
                gset.SelectedIndex = Convert.ToInt32(param.Value);
                m_ctrlSurfaceSelector = gset;
                m_surfaceNames = ((EnumParameter)param).m_valueNames;
              }
              else if (param.Name == "Movement" || param.Name == "Shoe Type")
              {
                gset.MarginBottom = 25;
                
                // Movement and Shoe Type selectors are kept in fields so ResetParameters can reset
                // them from a new patch.
                if(param.Name == "Movement")
                  m_ctrlMovement = gset;
                else
                  m_ctrlShoeType = gset;
              }
              
              gset.Initialize("Footsteps", (EnumParameter)param);

              m_numSurfaces = (uint)((EnumParameter)param).m_valueNames.Count();

              control = gset;
            }
            else if (param.ParamFlags == Parameter.Flags.Random)
            {
              GameSynthRandomComboBoxPanel gsrcbp = GUIUtils.GetParameterRandomComboBoxPanel((EnumParameter)param, paramName);
              gsrcbp.Load += gsrcbp_Load;
              gsrcbp.SelectedIndexChanged += gsrcbp_SelectedIndexChanged;
              gsrcbp.SizeChanged += gsrcbp_SizeChanged;

              control = gsrcbp;
            }
            else
            {
              GameSynthComboBoxPanel gscbp = GUIUtils.GetParameterComboBoxPanel((EnumParameter)param, paramName);
              gscbp.Load += gscbp_Load;
              gscbp.SelectedIndexChanged += gscbp_SelectedIndexChanged;

              control = gscbp;
            }
          }
          else if (param is BooleanParameter)
          {
            GameSynthCheckBoxPanel gscbp = GUIUtils.GetParameterCheckBox((BooleanParameter)param, null);
            gscbp.CheckedChanged += gscbp_CheckedChanged;

            control = gscbp;
          }
          else if (param is EQCurveParameter)
          {
            GameSynthEq5BandsModulePanel gse5bmp = GUIUtils.GetParameterEq5BandsPanel((EQCurveParameter)param, param.Name);
            gse5bmp.SizeChanged += gse5bmp_SizeChanged;

            control = gse5bmp;
          }

          // The first list that contains the name wins. A name found in none of them is still
          // recorded in m_allParameterDic below but gets no place on screen.
          if (movementSectionParameter.Contains(param.Name))
          {
            listMovementControl.Add(control);
          }
          else if (characterSectionParameter.Contains(param.Name))
          {
            listCharacterControl.Add(control);
          }
          else if (crowdSectionParameter.Contains(param.Name))
          {
            listCrowdControl.Add(control);
          }
          else if (surfaceSectionParameter.Contains(param.Name))
          {
            listSurfaceControl.Add(control);
          }
          else if (sketchPadSectionParameter.Contains(param.Name))
          {
            listSketchPadControl.Add(control);
          }
          else if (effectSectionParameter.Contains(param.Name))
          {
            listEffectsControl.Add(control);
          }

          m_allParameterDic.Add(param.Name, control);
        }

        // Sections on the left flow panel appear in call order: movement, character, crowd.
        AddMovementSectionToLeftFlowPanel(listMovementControl);
        AddCharacterSectionToLeftFlowPanel(listCharacterControl);
        AddCrowdSectionToLeftFlowPanel(listCrowdControl);
        AddSurfaceSectionToCenterPanel(listSurfaceControl);
        // This step needs the complete dictionary, since it finds the Pos X, Pos Y and Pressure
        // combo boxes by looking them up there.
        AddModulationDestinationSectionToSketchPad(listSketchPadControl);
        AddEffectsSectionToRightFlowPanel(listEffectsControl);
      }
    }

    /// <summary>
    /// Rescales the sketch pad background to the new size before repainting.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);

      m_sketchPadControl.ResizeAndSetBackgroundImage();
      Refresh();
    }

    public override bool CheckPatchType(GameSynth.Data.Patch patch)
    {
      return patch is GameSynth.Data.FootstepsPatch;
    }

    /// <summary>
    /// Stylus down starts a fresh walk on the UI thread. It focuses the pad, clears packets and
    /// footsteps, and resets the tick base so the first timer pass does not subtract a stale gap;
    /// it then restarts the timer and forgets the last position. Stylus up forgets the last
    /// position and stops the animation. Every packet, down and up included, is then passed on to
    /// the sketch pad.
    /// </summary>
    public override void UpdateStylusInfo(object data)
    {
      if (data is StylusDownData)
      {
        m_bStylusInput = true;

        Invoke(new MethodInvoker(() => {
          m_sketchPad.Focus();
          m_timerAnimation.Stop();
          m_listPackets.Clear();
          m_listFootsteps.Clear();
          m_lastTickCount = Environment.TickCount;
          m_timerAnimation.Start();
          m_lastFootstepPos = PointF.Empty;
        }));
      }
      else if (data is StylusUpData)
      {
        m_bStylusInput = false;
        m_lastFootstepPos = PointF.Empty;
        StopAnimation();
      }

      m_sketchPad.UpdateStylusInfo(data);
    }

    /// <summary>
    /// Sends the sketch pad's curves to the patch, then initializes it. On success the timer starts
    /// before playback, so the first footstep events are animated. On failure the play-state
    /// handler is detached and called directly, which resets the play buttons when the patch is not
    /// playing, and the main form is told that playback ended.
    /// </summary>
    public override void PlaybackByMainPlayButton()
    {
      m_lastFootstepPos = PointF.Empty;
      FootstepsPatch fPatch = Globals.Patch as FootstepsPatch;

      if (fPatch != null)
      {
        fPatch.SetSketchPadParameterCurves(BuildParameterCurveList());

        if (fPatch.Initialize(false))
        {
          RaisePatchInitialized();

          m_timerAnimation.Start();
          Globals.Playback.PlaySynth(Globals.Patch);
        }
        else
        {
          Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;

          Patch_ChangedPlayingState(Globals.Patch);
          Globals.MainForm.PlaybackFinished();
        }
      }
    }

    /// <summary>
    /// Rebinds the editor to the new Globals.Patch after the base reset. The EQ panel gets the new
    /// EQ parameter object, the three enum selectors take the new values and saved surface colors
    /// are restored. The background is then reloaded from either the preset surface or the patch's
    /// stored user picture.
    /// </summary>
    public override void ResetParameters(ResetSource source)
    {
      base.ResetParameters(source);

      FootstepsPatch fPatch = Globals.Patch as FootstepsPatch;
      if (fPatch != null)
        fPatch.NewFootstepEvent += footstepsPatch_NewFootstepEvent;

      foreach (Control ctrlParam in m_allParameterDic.Values)
      {
        GameSynthEq5BandsModulePanel gse5bmp = ctrlParam as GameSynthEq5BandsModulePanel;
        if (gse5bmp != null)
        {
          // The EQ panel holds a parameter object, so it must be pointed at the new patch's
          // instance rather than just given a value.
          EQCurveParameter newParam = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex("EQ Control")) as EQCurveParameter;
          if (newParam != null)
            gse5bmp.Parameter = newParam;
        }
      }

      EnumParameter param = Globals.Patch.Parameter_GetInfoByName("Shoe Type") as EnumParameter;
      m_ctrlShoeType.Reset(param, Convert.ToInt16(param.Value));

      param = Globals.Patch.Parameter_GetInfoByName("Movement") as EnumParameter;
      m_ctrlMovement.Reset(param, Convert.ToInt16(param.Value));

      param = Globals.Patch.Parameter_GetInfoByName("Surface") as EnumParameter;
      m_ctrlSurfaceSelector.Reset(param, Convert.ToInt16(param.Value));

      if (fPatch.SurfaceColors != null)
        m_ctrlColorSelector.SetColors(fPatch.SurfaceColors);

      if (fPatch is ISketchPadData)
      {
        ISketchPadData sketchPadData = fPatch as ISketchPadData;

        // A preset surface (index -1 or no stored image) is reapplied by simulating a click on the
        // surface selector, which reloads the bundled picture for the selected value.
        if (IsPresetSurface(sketchPadData))
        {
          SurfaceSelector_Click(m_ctrlSurfaceSelector, new EventArgs());
        }
        else
        {
          // Otherwise the stored picture, if there is one, becomes the background without asking
          // for confirmation and without reading any file.
          if (sketchPadData.UserBackGroundImageData[0].Image != null)
            SetSurfacePictureFromPatch(sketchPadData, false);
        }
      }
    }

    /// <summary>
    /// If an animation is running, it is stopped and the shown frame dropped, so no old prints stay
    /// on the pad. The stroke panel is then refilled from the patch and the stroke color set back
    /// to gold.
    /// </summary>
    protected override void ResetSketchPadControl()
    {
      if(m_timerAnimation.Enabled)
      {
        m_timerAnimation.Stop();
        m_listFootsteps.Clear();

        // The clone is also read by m_sketchPad_DrawStrokes, so it is disposed under the lock to
        // keep it from being painted mid-dispose.
        lock (m_syncObject)
        {
          if (m_bmpRenderTargetClone != null)
          {
            m_bmpRenderTargetClone.Dispose();
            m_bmpRenderTargetClone = null;
            m_sketchPad.Refresh();
          }
        }
      }

      FootstepsPatch fPatch = Globals.Patch as FootstepsPatch;
      if (fPatch != null)
        m_sketchPad.UpdateStrokePanel(fPatch, false);

      m_sketchPad.SetStrokeColor(Color.Gold, true);
    }

    /// <summary>
    /// Asks for the stroke duration in a modal dialog centered on the stroke panel before the base
    /// creates the preset stroke. The chosen value is kept in m_duration and read back through
    /// m_sketchPad_GetDurationFromEditor.
    /// </summary>
    public override void CreatePresetStrokeData(WhooshPresetStrokesListPanel.StrokeData data)
    {
      using (ImpactStrokeDurationSettingsForm form = new ImpactStrokeDurationSettingsForm())
      {
        form.Duration = m_duration;

        form.StartPosition = FormStartPosition.Manual;
        // Location is first set to the panel's center in screen coordinates, then moved left and
        // up by half the form size, so the form's center lands there. A 300×200 form centered at
        // (800, 500) gets its corner at (650, 400).
        form.Location = m_sketchPadControl.StrokePanel.PointToScreen(new Point(m_sketchPadControl.StrokePanel.Width / 2, m_sketchPadControl.StrokePanel.Height / 2));
        form.Left -= form.Width / 2;
        form.Top -= form.Height / 2;

        form.ShowDialog(m_sketchPadControl.StrokePanel);

        m_duration = form.Duration;
      }

      base.CreatePresetStrokeData(data);
    }

    /// <summary>
    /// Only the first Shown applies the selected preset surface picture; later calls keep whatever
    /// background is set. The reverb display is refreshed from the patch values every time.
    /// </summary>
    public override void Shown()
    {
      ShownHelperForEditorWithSketchPad();

      if (m_isFirstShown)
      {
        SurfaceSelector_Click(m_ctrlSurfaceSelector, new EventArgs());
        m_isFirstShown = false;
      }

      SetReverbDisplayParameters();

      base.Shown();
    }

    public override void RemoveFromParent()
    {
      RemoveFromParentHelperForEditorWithSketchPad();

      base.RemoveFromParent();
    }

    /// <summary>
    /// Supplies the screen point each footsteps tutorial step points at, after scrolling its target
    /// into view. The points are: the right edge of the left panel at mid height, the center of the
    /// center panel, just below the load button, below the middle of the color selector, and a
    /// third of the way down the right panel. Steps not listed, and the two other callbacks, return
    /// null.
    /// </summary>
    public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
    {
      Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.Footsteps1, id => {
        Point? point = null;
        if (id == TutorialManager.TutorialID.Footsteps2)
        {
          actScrollControlIntoView(m_flowPanelLeft);
          Point p = m_flowPanelLeft.Location;
          p.X += m_flowPanelLeft.Width;
          p.Y += m_flowPanelLeft.Height / 2;
          point = m_flowPanelLeft.Parent.PointToScreen(p);
        }
        else if (id == TutorialManager.TutorialID.Footsteps3)
        {
          actScrollControlIntoView(m_panelCenter);
          Point p = m_panelCenter.Location;
          p.X += m_panelCenter.Width / 2;
          p.Y += m_panelCenter.Height / 2;
          point = m_panelCenter.Parent.PointToScreen(p);
        }
        else if (id == TutorialManager.TutorialID.Footsteps4)
        {
          actScrollControlIntoView(m_btnSurfaceLoad);
          Point p = m_btnSurfaceLoad.Location;
          p.X += 30;
          p.Y += m_btnSurfaceLoad.Height;
          point = m_btnSurfaceLoad.Parent.PointToScreen(p);
        }
        else if (id == TutorialManager.TutorialID.Footsteps5)
        {
          actScrollControlIntoView(m_ctrlColorSelector);
          Point p = m_ctrlColorSelector.Location;
          p.X += (m_ctrlColorSelector.Right - m_ctrlColorSelector.Left) / 2 + 40;
          p.Y += m_ctrlColorSelector.Height;
          point = m_ctrlColorSelector.Parent.PointToScreen(p);
        }
        else if (id == TutorialManager.TutorialID.Footsteps6)
        {
          actScrollControlIntoView(m_flowPanelRight);
          Point p = m_flowPanelRight.Location;
          p.Y += m_flowPanelRight.Height / 3;
          point = m_flowPanelRight.Parent.PointToScreen(p);
        }
        return point;
      }, id => {
        return null;
      }, id => {
        return null;
      }, null);
    }

    public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView)
    {
      return null;
    }

    /// <summary>
    /// Hides the sketch pad features this editor does not use and clears the stroke each time, then
    /// hooks the sketch pad events. The picture generator is switched on later, in
    /// AddModulationDestinationSectionToSketchPad.
    /// </summary>
    private void SetupSketchPad()
    {
      m_sketchPad.VisibleBackgroundSelector = false;
      m_sketchPad.VisibleComboBox = false;
      m_sketchPad.ClearStrokeEachTime = true;
      m_sketchPad.DrawTextOnTopOfPanelImage = false;
      m_sketchPad.OnlyRemoveEnvelopeCheckBox();
      m_sketchPad.OnlyRemovePressureCheckBox();
      m_sketchPad.OnlyRemovePanCheckBox();
      m_sketchPad.SetStrokeColor(m_currentStrokeColor, false);

      AddPresetStrokesPanelToSketchPad(1);

      m_sketchPad.PlayButtonClicked += new SketchPadControl.SketchPadControlEventHandler(m_sketchPad_PlayButtonClicked);
      m_sketchPad.StrokeColorChanged += new SketchPadControl.SketchPadControlChangeStrokeColorEventHandler(m_sketchPad_StrokeColorChanged);
      m_sketchPad.GetDurationFromEditor += new SketchPadControl.SketchPadControlGetDurationEventHandler(m_sketchPad_GetDurationFromEditor);
      m_sketchPad.PlayByRandom += new SketchPadControl.SketchPadControlEventHandler(m_sketchPad_PlayByRandom);
      m_sketchPad.CheckSynthesizerType += new SketchPadControl.SketchPadControlCheckingEventHandler(m_sketchPad_CheckSynthesizerType);
      m_sketchPad.AddStroke += new SketchPadControl.AddStrokeEventHandler(m_sketchPad_AddStroke);
      m_sketchPad.DrawStrokes += new SketchPadControl.DrawStrokesEventHandler(m_sketchPad_DrawStrokes);
    }

    /// <summary>
    /// The timer starts this worker only while IsBusy is false. DoWork signals a stop by setting
    /// e.Cancel itself.
    /// </summary>
    private void SetupFootstepsRenderingBackgroundWorker()
    {
      m_bwFootstepsRendering = new BackgroundWorker();
      m_bwFootstepsRendering.DoWork += m_bwFootstepsRendering_DoWork;
      m_bwFootstepsRendering.RunWorkerCompleted += m_bwFootstepsRendering_RunWorkerCompleted;
    }

    /// <summary>
    /// Reverse lookup from a control to its parameter index. Single needs exactly one dictionary
    /// entry holding the control and throws if two names share it; a control missing from the
    /// dictionary gives -1.
    /// </summary>
    private short GetParameterIndex(Control paramControl)
    {
      if (m_allParameterDic.ContainsValue(paramControl))
      {
        string paramName = m_allParameterDic.Single(pair => pair.Value != null && pair.Value.Equals(paramControl)).Key;
        return Globals.Patch.Parameter_GetIndex(paramName);
      }
      return -1;
    }

    /// <summary>
    /// The same reverse lookup, returning the name instead; string.Empty for an unknown control.
    /// </summary>
    private string GetParameterName(Control paramControl)
    {
      if (m_allParameterDic.ContainsValue(paramControl))
      {
        return m_allParameterDic.Single(pair => pair.Value != null && pair.Value.Equals(paramControl)).Key;
      }
      return string.Empty;
    }

    /// <summary>
    /// Builds a 20-pixel title strip as wide as the parent's padded client area, less its own
    /// margin. marginTop separates it from the section above, and its bottom margin is 6.
    /// </summary>
    private SectionTitlePictureBox GetSectionTitlePicturePanel(Panel parentControl, Image titlePicture, int marginTop = 0)
    {
      SectionTitlePictureBox sectionTitlePanel = new SectionTitlePictureBox();
      sectionTitlePanel.Width = parentControl.Width - parentControl.Padding.Horizontal;
      sectionTitlePanel.Height = 20;
      sectionTitlePanel.Image = titlePicture;

      Padding sectionTitleMargin = sectionTitlePanel.Margin;
      sectionTitleMargin.Bottom = 6;
      sectionTitleMargin.Top = marginTop;
      sectionTitlePanel.Margin = sectionTitleMargin;
      sectionTitlePanel.Width -= sectionTitlePanel.Margin.Horizontal;

      sectionTitlePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

      return sectionTitlePanel;
    }

    /// <summary>
    /// Each control gets half the left panel's padded width, so two sit side by side. With a
    /// 453-pixel client area and no padding, each gets 226 minus its own margin.
    /// </summary>
    private void AddMovementSectionToLeftFlowPanel(List<Control> controls)
    {
      SectionTitlePictureBox sectionTitlePanel = GetSectionTitlePicturePanel(m_flowPanelLeft, Properties.Resources.GSE_Footsteps_Title_Movement);
      m_flowPanelLeft.Controls.Add(sectionTitlePanel);

      // Each left-panel section method overwrites m_ctrlFootstepsSectionHeader, so after all three
      // calls it holds the crowd section's title.
      m_ctrlFootstepsSectionHeader = sectionTitlePanel;

      int left = 0;
      foreach (Control parameterControl in controls)
      {
        parameterControl.Left = left;
        parameterControl.Width = (m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2;
        parameterControl.Width -= parameterControl.Margin.Horizontal;

        m_flowPanelLeft.Controls.Add(parameterControl);
        left += (m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2;
      }
    }

    private void AddCharacterSectionToLeftFlowPanel(List<Control> controls)
    {
      SectionTitlePictureBox sectionTitlePanel = GetSectionTitlePicturePanel(m_flowPanelLeft, Properties.Resources.GSE_Footsteps_Title_Character, 9);
      m_flowPanelLeft.Controls.Add(sectionTitlePanel);

      m_ctrlFootstepsSectionHeader = sectionTitlePanel;

      foreach (Control parameterControl in controls)
      {
        parameterControl.Width = (m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2;
        parameterControl.Width -= parameterControl.Margin.Horizontal;

        m_flowPanelLeft.Controls.Add(parameterControl);
      }
    }

    /// <summary>
    /// Builds one panel the size of the left panel's client area. It holds the crowd viewer on the
    /// left and the crowd parameter controls stacked on the right, with a decoration picture below
    /// them.
    /// </summary>
    private void AddCrowdSectionToLeftFlowPanel(List<Control> controls)
    {
      SectionTitlePictureBox sectionTitlePanel = GetSectionTitlePicturePanel(m_flowPanelLeft, Properties.Resources.GSE_Footsteps_Title_Crowd, 9);
      m_flowPanelLeft.Controls.Add(sectionTitlePanel);

      m_ctrlFootstepsSectionHeader = sectionTitlePanel;

      Panel pnlCrowdDisplay = new Panel();
      pnlCrowdDisplay.Size = m_flowPanelLeft.ClientSize;

      m_crowdViewer = new CrowdViewer();
      // The viewer starts from the patch's current values. Radius is divided by 100, so a value of
      // 40 gives 0.4; later updates come from gssp_ValueChanged.
      m_crowdViewer.CrowdSize = (uint)(float)((NumberParameter)Globals.Patch.Parameter_GetInfoByName("Size")).Value;
      m_crowdViewer.CrowdRadius = (float)((NumberParameter)Globals.Patch.Parameter_GetInfoByName("Radius")).Value / 100.0f;
      m_crowdViewer.TimingVariation = (float)((NumberParameter)Globals.Patch.Parameter_GetInfoByName("Timing Variation")).Value;
      m_crowdViewer.ShoeVariation = (float)((NumberParameter)Globals.Patch.Parameter_GetInfoByName("Shoe Variation")).Value;
      // The viewer is square and a little under half the padded width (divided by 2.25): a
      // 453-pixel width gives 201 before the margin is taken off.
      m_crowdViewer.Width = (int)((m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2.25f);
      m_crowdViewer.Width -= m_crowdViewer.Margin.Horizontal;
      m_crowdViewer.Height = m_crowdViewer.Width;
      m_crowdViewer.ColorBackground = Colors.PanelBackground;
      m_crowdViewer.ColorRadiusLine = Colors.GreyLine;
      pnlCrowdDisplay.Controls.Add(m_crowdViewer);

      // Controls stack 50 pixels apart starting at 10. Four controls sit at 10, 60, 110 and 160,
      // leaving relativeTop at 210, so the decoration goes at 255.
      ushort relativeTop = 10;
      foreach (Control parameterControl in controls)
      {
        parameterControl.Width = (m_flowPanelLeft.ClientSize.Width - m_flowPanelLeft.Padding.Horizontal) / 2;
        parameterControl.Width -= parameterControl.Margin.Horizontal;
        parameterControl.Left = parameterControl.Margin.Horizontal + parameterControl.Width;
        parameterControl.Top = relativeTop;

        pnlCrowdDisplay.Controls.Add(parameterControl);
        relativeTop += 50;
      }

      // Add a decoration
      var PictureBoxDecoration = new System.Windows.Forms.PictureBox();

      Bitmap decorationLeft = new Bitmap(Properties.Resources.GSE_Footsteps_Decoration);
      PictureBoxDecoration.Image = PictureBoxDecoration.InitialImage = decorationLeft;
      PictureBoxDecoration.Width = decorationLeft.Width;
      PictureBoxDecoration.Height = decorationLeft.Height;
      PictureBoxDecoration.Left = 20;
      PictureBoxDecoration.Top = relativeTop + 45;
      PictureBoxDecoration.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      pnlCrowdDisplay.Controls.Add(PictureBoxDecoration);

      m_flowPanelLeft.Controls.Add(pnlCrowdDisplay);
    }

    /// <summary>
    /// Every control is set to 90 pixels wide, and each combo box is then paired with its own title
    /// label by GetAllSketchPadModulationControls. The new flow panel is as wide as all of them
    /// with margins and as tall as the tallest plus the largest vertical margin, so they fit on one
    /// row under the sketch pad.
    /// </summary>
    private void AddModulationDestinationSectionToSketchPad(List<Control> controls)
    {
      controls.ForEach(ctrl => ctrl.Width = 90);

      List<Control> listFean = GetAllSketchPadModulationControls(controls);

      int width = listFean.Sum(ctrl => ctrl.Width + ctrl.Margin.Horizontal);
      int height = listFean.Max(ctrl => ctrl.Height) + listFean.Max(ctrl => ctrl.Margin.Vertical);

      // Create sketch pad module destination panel.
      FlowLayoutPanel pnlSketchPadModulationDestSection = new FlowLayoutPanel();
      pnlSketchPadModulationDestSection.Size = new Size(width, height);

      listFean.ForEach(ctrl => pnlSketchPadModulationDestSection.Controls.Add(ctrl));

      m_sketchPad.AddExtraControlToBottom(pnlSketchPadModulationDestSection);
      m_sketchPad.VisiblePictureGenerator = true;
      // The sketch pad's picture generator uses the same GenerateMap as the surface Generate
      // button.
      m_sketchPad.PictureGenerationFunction = GenerateMap;

      // Extract X, Y, Pressure ComboBox (X Y Pressure!!!)
      foreach (Control ctrl in listFean)
      {
        foreach (KeyValuePair<string, Control> pair in m_allParameterDic)
        {
          if (pair.Value == ctrl)
          {
            if (pair.Key == "Pos X")
            {
              m_rcbpStrokeXModulation = (GameSynthComboBoxPanel)ctrl;
              m_rcbpStrokeXModulation.Tag = "Pos X";
            }
            else if (pair.Key == "Pos Y")
            {
              m_rcbpStrokeYModulation = (GameSynthComboBoxPanel)ctrl;
              m_rcbpStrokeYModulation.Tag = "Pos Y";
            }
            else if (pair.Key == "Pressure")
            {
              m_rcbpStrokePressureModulation = (GameSynthComboBoxPanel)ctrl;
              m_rcbpStrokePressureModulation.Tag = "Pressure";
            }
            else
              break;
          }
          
        }
        // Scanning stops once all three combo boxes are found.
        if (m_rcbpStrokePressureModulation != null && m_rcbpStrokeXModulation != null && m_rcbpStrokeYModulation != null)
          break;
      }

      // We set the default value of destination ComboBox so the parameter will be differernt from others
      // So when set, it will not be opened with all same destination.
      CheckStrokeModulationDestinationDuplicate(m_rcbpStrokeXModulation, true);
      CheckStrokeModulationDestinationDuplicate(m_rcbpStrokeYModulation, true);
      CheckStrokeModulationDestinationDuplicate(m_rcbpStrokePressureModulation, true);
    }

    /// <summary>
    /// Keeps the three stroke destinations (Pos X, Pos Y, Pressure) from pointing at the same
    /// non-zero target, reading all three current values from the patch. If cbp's selection is
    /// non-zero and equals another destination's value, it is set back to defaultDestinationValue,
    /// and true tells the caller not to write the rejected value. Index 0 may be shared by any
    /// number of them. Otherwise the sketch pad's numeric fields are enabled exactly when the
    /// selected item reads "pitch", and false is returned.
    /// </summary>
    private bool CheckStrokeModulationDestinationDuplicate(GameSynthComboBoxPanel cbp, bool setDefault = false)
    {
      EnumParameter param = (EnumParameter)Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(cbp.Tag.ToString()));

      int destPosXValue = Convert.ToInt32(Globals.Patch.Parameter_GetValue(m_rcbpStrokeXModulation.Tag.ToString()));
      int destPosYValue = Convert.ToInt32(Globals.Patch.Parameter_GetValue(m_rcbpStrokeYModulation.Tag.ToString()));
      int destPressureValue = Convert.ToInt32(Globals.Patch.Parameter_GetValue(m_rcbpStrokePressureModulation.Tag.ToString()));

      int[] destinationValuesOther = null;
      if (cbp == m_rcbpStrokeXModulation)
        destinationValuesOther = new int[] { destPosYValue, destPressureValue };
      else if (cbp == m_rcbpStrokeYModulation)
        destinationValuesOther = new int[] { destPosXValue, destPressureValue };
      else if (cbp == m_rcbpStrokePressureModulation)
        destinationValuesOther = new int[] { destPosXValue, destPosYValue };

      // By default the fallback is the value the patch holds now, which undoes the user's change.
      // With setDefault it is the parameter's default instead, or 0 if another destination already
      // uses that default: if Y's default is 2 and X already holds 2, Y falls back to 0.
      int defaultDestinationValue = Convert.ToInt32(param.Value);

      if (setDefault)
      {
        defaultDestinationValue = Convert.ToInt32(param.DefaultValue);

        if (destinationValuesOther.Contains(defaultDestinationValue))
          defaultDestinationValue = 0;
      }

      // Example: X = 1, Pressure = 3, and Y's box is changed to 3. Since 3 is non-zero and taken,
      // Y is reset and the method returns true.
      if (cbp.SelectedIndex != 0 && destinationValuesOther.Contains(cbp.SelectedIndex))
      {
        cbp.SelectedIndex = defaultDestinationValue;
        return true;
      }

      if (cbp.Items[cbp.SelectedIndex].ToString() == "pitch")
      {
        if (m_sketchPad.NumericUpDownEnabled != true)
          m_sketchPad.NumericUpDownEnabled = true;
      }
      else
      {
        if (m_sketchPad.NumericUpDownEnabled != false)
          m_sketchPad.NumericUpDownEnabled = false;
      }

      return false;
    }

    /// <summary>
    /// Returns the combo boxes interleaved with labels. Each box's own title is hidden, and a label
    /// sized to its text and the box's height is placed before it. Controls that are not combo
    /// boxes are left out.
    /// </summary>
    private List<Control> GetAllSketchPadModulationControls(List<Control> baseControls)
    {
      List<Control> controls = new List<Control>();

      foreach (Control control in baseControls)
      {
        GameSynthComboBoxPanel cbp = control as GameSynthComboBoxPanel;

        if (cbp != null)
        {
          cbp.HideTitle();

          Label title = new Label();
          title.AutoSize = true;
          title.Font = this.Font;
          title.ForeColor = this.ForeColor;
          title.Text = cbp.Title;
          title.TextAlign = ContentAlignment.MiddleLeft;

          int prefW = title.PreferredWidth;
          title.AutoSize = false;
          title.Width = prefW;
          title.Height = cbp.Height;
          title.Margin = new Padding(3) { Right = 0 };

          controls.Add(title);

          // Copies the margin with Left set to zero, so the label and its box sit flush.
          cbp.Margin = new Padding(cbp.Margin.Left, cbp.Margin.Top, cbp.Margin.Right, cbp.Margin.Bottom) { Left = 0 };
          controls.Add(cbp);
        }
      }

      return controls;
    }

    /// <summary>
    /// Lays out the center panel from the top down: the title, the color selector 10 pixels below
    /// it, then the surface controls 10 pixels apart. The load and generate buttons go last, beside
    /// the color selector and 20 pixels apart vertically.
    /// </summary>
    private void AddSurfaceSectionToCenterPanel(List<Control> controls)
    {
      SectionTitlePictureBox sectionTitlePanel = GetSectionTitlePicturePanel(m_panelCenter, Properties.Resources.GSE_Footsteps_Title_Surface);
      m_panelCenter.Controls.Add(sectionTitlePanel);

      int top = sectionTitlePanel.Bottom + 10;

      m_ctrlColorSelector = new ColorSelector();
      m_ctrlColorSelector.Width = m_panelCenter.ClientSize.Width - m_panelCenter.Padding.Horizontal;
      m_ctrlColorSelector.Width -= m_ctrlColorSelector.Margin.Horizontal;
      m_ctrlColorSelector.Height = 19;
      m_ctrlColorSelector.Top = top;
      m_ctrlColorSelector.Interspace = 10;
      // Creates m_numSurfaces color buttons. Picking one arms the sketch pad's color picker, and
      // the picked color arrives in m_sketchPad_ColorPicked.
      m_ctrlColorSelector.Initialize(m_numSurfaces);
      m_ctrlColorSelector.ColorPickerSelected += m_colorSelector_ColorPickerSelected;
      m_ctrlColorSelector.ColorCleared += m_colorSelector_ColorCleared;

      m_panelCenter.Controls.Add(m_ctrlColorSelector);

      top += m_ctrlColorSelector.Height + 5;

      foreach (Control parameterControl in controls)
      {
        parameterControl.Width = m_panelCenter.ClientSize.Width - m_panelCenter.Padding.Horizontal;
        parameterControl.Width -= parameterControl.Margin.Horizontal;
        parameterControl.Top = top;
        m_panelCenter.Controls.Add(parameterControl);

        top += parameterControl.Height + 10;
      }

      // Create 'Load surface image' button.
      m_btnSurfaceLoad = new GameSynthButton();
      m_btnSurfaceLoad.Location = new System.Drawing.Point(m_ctrlColorSelector.Right + 20, m_ctrlColorSelector.Bottom+15);
      m_btnSurfaceLoad.Size = new System.Drawing.Size(50, 20);
      m_btnSurfaceLoad.Margin = new System.Windows.Forms.Padding(0);
      m_btnSurfaceLoad.Name = "m_btnSurfaceLoad";
      m_btnSurfaceLoad.TabIndex = 2;
      m_btnSurfaceLoad.Text = "gameSynthButton1";
      m_btnSurfaceLoad.FocusedRectangleColor = Color.Transparent;
      m_btnSurfaceLoad.UseVisualStyleBackColor = true;
      m_btnSurfaceLoad.ForeHotImage = Properties.Resources.GSBTN_Footsteps_Surface_Load_Hover;
      m_btnSurfaceLoad.ForeNomalImage = Properties.Resources.GSBTN_Footsteps_Surface_Load_Normal;
      m_btnSurfaceLoad.ForePressedImage = Properties.Resources.GSBTN_Footsteps_Surface_Load_Selected;
      m_btnSurfaceLoad.Click += m_btnSurfaceLoad_Click;

      m_panelCenter.Controls.Add(m_btnSurfaceLoad);

      // Create 'Generate surface image' button.
      m_btnSurfaceGenerate = new GameSynthButton();
      m_btnSurfaceGenerate.Location = new System.Drawing.Point(m_ctrlColorSelector.Right + 20, m_ctrlColorSelector.Bottom+35);
      m_btnSurfaceGenerate.Size = new System.Drawing.Size(50, 20);
      m_btnSurfaceGenerate.Margin = new System.Windows.Forms.Padding(0);
      m_btnSurfaceGenerate.Name = "m_btnSurfaceGenerate";
      m_btnSurfaceGenerate.TabIndex = 2;
      m_btnSurfaceGenerate.Text = "gameSynthButton1";
      m_btnSurfaceGenerate.FocusedRectangleColor = Color.Transparent;
      m_btnSurfaceGenerate.UseVisualStyleBackColor = true;
      m_btnSurfaceGenerate.ForeHotImage = Properties.Resources.GSBTN_Footsteps_Surface_Generate_Hover;
      m_btnSurfaceGenerate.ForeNomalImage = Properties.Resources.GSBTN_Footsteps_Surface_Generate_Normal;
      m_btnSurfaceGenerate.ForePressedImage = Properties.Resources.GSBTN_Footsteps_Surface_Generate_Selected;
      m_btnSurfaceGenerate.Click += m_btnSurfaceGenerate_Click;

      m_panelCenter.Controls.Add(m_btnSurfaceGenerate);
    }

    /// <summary>
    /// Arms the picker: the next click on the sketch pad picks a color for the button selected now.
    /// </summary>
    private void m_colorSelector_ColorPickerSelected()
    {
      m_sketchPadControl.Tool = SketchPadControl.DrawingTool.ColorPicker;
      m_colorIndex = m_ctrlColorSelector.SelectedIndex;
    }

    /// <summary>
    /// Writes the selector's remaining colors back to the patch after one is cleared.
    /// </summary>
    private void m_colorSelector_ColorCleared()
    {
      ((FootstepsPatch)Globals.Patch).SurfaceColors = m_ctrlColorSelector.GetColors();
    }

    /// <summary>
    /// Replaces the background with the bundled picture for the selected surface, asking for
    /// confirmation first only when a user picture is set. The file is
    /// Assets/Footsteps_Surface_Background_&lt;name&gt;.jpg next to the executable, so a value name
    /// Sand gives Footsteps_Surface_Background_Sand.jpg. Afterwards the color selector is disabled
    /// and the patch's surface colors cleared; this has to come after SetSurfacePicture, which
    /// enables the selector.
    /// </summary>
    private void SurfaceSelector_Click(object sender, EventArgs e)
    {
      int selectedIndex = ((GameSynthEnumSelector)sender).SelectedIndex;
      if (selectedIndex != -1)
      {
        if ((Globals.Patch as ISketchPadData).UserBackGroundImageData[0].OriginalPath != null)
        {
          if (GameSynthMessageBox.Show("Selecting a surface will clear the current backgound picture.\nDo you want to continue?", "Confirmation", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.No)
          {
            return;
          }
        }

        string selectedSurface = m_surfaceNames[selectedIndex];

        string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        path = path + Path.DirectorySeparatorChar.ToString() + "Assets" + Path.DirectorySeparatorChar.ToString();
        path = path + "Footsteps_Surface_Background_" + selectedSurface + ".jpg";
        SetSurfacePicture(path, true);

        m_ctrlColorSelector.Enable(false);

        FootstepsPatch fPatch = Globals.Patch as FootstepsPatch;
        if (fPatch != null)
          fPatch.SurfaceColors = null;
      }
    }

    /// <summary>
    /// Generates a map, saves it to a new temporary file and loads that file as a user picture, so
    /// the patch records a path just as for a loaded file. The current colors are stored before the
    /// picture changes.
    /// </summary>
    private void m_btnSurfaceGenerate_Click(object sender, EventArgs e)
    {
      Image img = GenerateMap();
      string tempFile = Path.GetTempFileName();
      img.Save( tempFile );

      FootstepsPatch fPatch = Globals.Patch as FootstepsPatch;
      if (fPatch != null)
        fPatch.SurfaceColors = m_ctrlColorSelector.GetColors();

      SetSurfacePicture(tempFile);
    }

    /// <summary>
    /// The dialog opens in the last folder used if it still exists, otherwise in the configured
    /// picture folder. The colors are written to the patch whether or not a file was chosen.
    /// </summary>
    private void m_btnSurfaceLoad_Click(object sender, EventArgs e)
    {
      string selectedFile = string.Empty;

      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.Multiselect = false;
        dialog.Filter = "All picture formats (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg|PNG (*.png)|*.png|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg";

        if (m_strPrevPictureFileDirectory != null && Directory.Exists(m_strPrevPictureFileDirectory))
          dialog.InitialDirectory = m_strPrevPictureFileDirectory;
        else
          dialog.InitialDirectory = Globals.Settings.PictureAssetsPath;

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          selectedFile = dialog.FileName;
          m_strPrevPictureFileDirectory = Path.GetDirectoryName(dialog.FileName);

          SetSurfacePicture(selectedFile);
        }

        FootstepsPatch fPatch = Globals.Patch as FootstepsPatch;
        if (fPatch != null)
          fPatch.SurfaceColors = m_ctrlColorSelector.GetColors();

      }
    }

    /// <summary>
    /// Returns a copy, so the sketch pad holds its own image apart from the one stored in the
    /// patch. Callers check that slot 0 holds an image before calling.
    /// </summary>
    private Image GetUserBackgroundImage(ISketchPadData sketchPadData)
    {
      return (Image)sketchPadData.UserBackGroundImageData[0].Image.Clone();
    }

    /// <summary>
    /// Index -1 is what SetSurfacePicture writes for a bundled surface picture; a missing stored
    /// image counts as a preset too.
    /// </summary>
    private bool IsPresetSurface(ISketchPadData sketchPadData)
    {
      return sketchPadData.SelectedUserBackgroundIndex == -1 || sketchPadData.UserBackGroundImageData[0].Image == null;
    }

    /// <summary>
    /// Shows the patch's stored picture, then copies the stretched version the sketch pad computed
    /// back into the patch and enables the color selector.
    /// </summary>
    private void SetSurfacePictureFromPatch(ISketchPadData sketchPadData, bool isSurfaceSelector)
    {
      m_sketchPadControl.SketchPadPanelImage = GetUserBackgroundImage(sketchPadData);
      if (sketchPadData != null)
        sketchPadData.StretchedUserBackgroundImage = new Bitmap(m_sketchPadControl.StretchedUserBackgroundImage);

      m_sketchPadControl.Refresh();
      m_ctrlColorSelector.Enable(true);
    }

    /// <summary>
    /// Loads path as the background. With isSurfaceSelector the patch records index -1 and no image
    /// or path, which marks a preset; otherwise it records index 0 with a copy of the image and the
    /// path. Any exception inside, whether from reading the file or from updating the patch, ends
    /// in an error box naming the path.
    /// </summary>
    private void SetSurfacePicture(string path, bool isSurfaceSelector = false)
    {
      Bitmap img = null;
      try
      {
        img = new Bitmap(path);
        m_sketchPadControl.SketchPadPanelImage = img;

        ISketchPadData sketchPadData = Globals.Patch as ISketchPadData;
        if (sketchPadData != null)
        {
          sketchPadData.SelectedUserBackgroundIndex = isSurfaceSelector ? -1 : 0;
          // A separate Bitmap copy of the stretched image is stored, so the patch does not share
          // the sketch pad's instance.
          sketchPadData.StretchedUserBackgroundImage = new Bitmap(m_sketchPadControl.StretchedUserBackgroundImage);
          sketchPadData.UserBackGroundImageData[0] = new SketchPadUserBackgroundImageData()
          {
            Image = isSurfaceSelector ? null : (Image)img.Clone(),
            OriginalPath = isSurfaceSelector ? null : path
          };
        }

        m_sketchPadControl.Refresh();
        m_ctrlColorSelector.Enable(true);
      }
      catch
      {
        GameSynthMessageBox.Show("Could not open the file: " + Environment.NewLine + path + Environment.NewLine + 
                                    "Please make sure that you have access rights and that the file was not moved, renamed or deleted.",
                                    "Unable to read the picture", GameSynth.GameSynthMessageBox.Buttons.Ok, GameSynth.GameSynthMessageBox.Types.Error);
      }
    }

    /// <summary>
    /// Sets the color on the button armed by m_colorSelector_ColorPickerSelected, clears the
    /// selected state and writes all colors to the patch.
    /// </summary>
    private void m_sketchPad_ColorPicked(SketchPadControl sender, Color color)
    {
      m_ctrlColorSelector.SetButtonColor(m_colorIndex, color);
      m_ctrlColorSelector.ClearButtonStates(ColorSelector.ColorButton.ButtonState.Selected);
      ((FootstepsPatch)Globals.Patch).SurfaceColors = m_ctrlColorSelector.GetColors();
    }

    /// <summary>
    /// Stretches every control in the center panel to the padded width, less its own margin, then
    /// repaints; OnLoad calls this once the panel has its size.
    /// </summary>
    private void RefreshSizeSurfaceSection()
    {
      foreach (Control ctrl in m_panelCenter.Controls)
      {
        ctrl.Width = m_panelCenter.ClientSize.Width - m_panelCenter.Padding.Horizontal;
        ctrl.Width -= ctrl.Margin.Horizontal;

        ctrl.Invalidate();
      }

      m_panelCenter.Refresh();
    }

    /// <summary>
    /// Controls fill the right panel's padded width. The impulse display is inserted right after
    /// the Reverb Early Ref. slider, so its place follows that parameter's position in the patch;
    /// without that parameter, m_reverbCtrl stays null.
    /// </summary>
    private void AddEffectsSectionToRightFlowPanel(List<Control> controls)
    {
      SectionTitlePictureBox sectionTitlePanel = GetSectionTitlePicturePanel(m_flowPanelRight, Properties.Resources.GSE_Footsteps_Title_Effects);
      m_flowPanelRight.Controls.Add(sectionTitlePanel);

      foreach (Control parameterControl in controls)
      {
        parameterControl.Width = m_flowPanelRight.ClientSize.Width - m_flowPanelRight.Padding.Horizontal;
        parameterControl.Width -= parameterControl.Margin.Horizontal;
        m_flowPanelRight.Controls.Add(parameterControl);

        if (GetParameterName(parameterControl) == "Reverb Early Ref.")
        {
          m_reverbCtrl = new GameSynthReverbImpulsePanel();
          m_reverbCtrl.Width = m_flowPanelRight.ClientSize.Width - m_flowPanelRight.Padding.Horizontal;
          m_reverbCtrl.Width -= parameterControl.Margin.Horizontal;
          m_reverbCtrl.Caption = "Impulse Response";
          m_flowPanelRight.Controls.Add(m_reverbCtrl);
        }
      }
    }

    /// <summary>
    /// Stops the timer, then disposes both bitmaps under the lock, so painting and the next render
    /// start from nothing. The footstep list is emptied and the stroke panel repainted without
    /// prints.
    /// </summary>
    private void StopAnimation()
    {
      m_timerAnimation.Stop();

      lock (m_syncObject)
      {
        if (m_bmpRenderTargetClone != null)
        {
          m_bmpRenderTargetClone.Dispose();
          m_bmpRenderTargetClone = null;
        }
        if (m_bmpRenderTarget != null)
        {
          m_bmpRenderTarget.Dispose();
          m_bmpRenderTarget = null;
        }
      }

      m_listFootsteps.Clear();
      m_sketchPad.StrokePanel.Invalidate();
    }

    /// <summary>
    /// Enables the Size control unless the Shape combo box reads point. It acts only when the
    /// sender is registered under Shape, and it updates the first other control named Size.
    /// </summary>
    private void SetSizeSliderEnabled(GameSynthComboBoxPanel comboBoxPanel)
    {
      // Check who sent this event.
      foreach (KeyValuePair<string, Control> pair in m_allParameterDic)
      {
        if (pair.Value == comboBoxPanel && pair.Key == "Shape")
        {
          // Get size control.
          foreach (KeyValuePair<string, Control> pair2 in m_allParameterDic)
          {
            if (pair2.Value != comboBoxPanel && pair2.Key == "Size")
            {
              pair2.Value.Enabled = comboBoxPanel.SelectedText != "point";
              return;
            }
          }
          return;
        }
      }
    }

    /// <summary>
    /// Enables the numeric fields only while the Pitch Scale combo box reads None.
    /// </summary>
    private void ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(GameSynthComboBoxPanel comboBoxPanel)
    {
      foreach (KeyValuePair<string, Control> pair in m_allParameterDic)
      {
        if (pair.Value == comboBoxPanel && pair.Key == "Pitch Scale")
        {
          m_sketchPad.NumericUpDownEnabled = comboBoxPanel.SelectedText == "None";
        }
      }
    }

    /// <summary>
    /// Writes the slider's value and random range to its parameter, then mirrors the four crowd
    /// values into the crowd viewer. Radius is scaled by the parameter's maximum, so 40 out of a
    /// maximum of 100 gives 0.4.
    /// </summary>
    private void gssp_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
    {
      Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), value);

      NumberParameter np = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(sender.ParameterName)) as NumberParameter;
      if (np != null)
      {
        np.RandomRange = sender.RandomValue;

        if (sender.ParameterName == "Size") m_crowdViewer.CrowdSize = (uint)(float)np.Value;
        if (sender.ParameterName == "Radius") m_crowdViewer.CrowdRadius = (float)np.Value / np.MaxValue;
        if (sender.ParameterName == "Timing Variation") m_crowdViewer.TimingVariation = (float)np.Value;
        if (sender.ParameterName == "Shoe Variation") m_crowdViewer.ShoeVariation = (float)np.Value;
      }
    }

    private void gssp_ReverbImpulseChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
    {
      SetReverbDisplayParameters();
    }

    /// <summary>
    /// Builds a reverb from the patch's current values, initializes it at the configured sample
    /// rate and hands it to the impulse display. Early reflection is divided by 1000, so 20 becomes
    /// 0.02. m_reverbCtrl must exist, which needs a Reverb Early Ref. parameter.
    /// </summary>
    private void SetReverbDisplayParameters()
    {
      if (Globals.Patch is FootstepsPatch)
      {
        DSP.Reverb2 reverb = new DSP.Reverb2();
        reverb.Damping = (float)Globals.Patch.Parameter_GetValue("Reverb Damping");
        reverb.Dry = (float)Globals.Patch.Parameter_GetValue("Reverb Dry Level");
        reverb.Wet = (float)Globals.Patch.Parameter_GetValue("Reverb Wet Level");

        reverb.RoomSize = (float)Globals.Patch.Parameter_GetValue("Reverb Room Size");
        reverb.LowpassFrequency = (float)Globals.Patch.Parameter_GetValue("Reverb Lowpass");
        reverb.HighpassFrequency = (float)Globals.Patch.Parameter_GetValue("Reverb Highpass");

        reverb.EarlyReflection = (float)Globals.Patch.Parameter_GetValue("Reverb Early Ref.") / 1000.0f;
        reverb.Density = (float)Globals.Patch.Parameter_GetValue("Reverb Density");

        reverb.Init(Globals.Settings.SampleRate);
        m_reverbCtrl.Reverb = reverb;
      }
    }

    /// <summary>
    /// Copies the parameter's random name indices into the combo box once it loads.
    /// </summary>
    private void gsrcbp_Load(object sender, EventArgs e)
    {
      GameSynthRandomComboBoxPanel gsrcbp = sender as GameSynthRandomComboBoxPanel;
      if (gsrcbp != null && m_allParameterDic.ContainsValue(gsrcbp))
      {
        EnumParameter param = Globals.Patch.Parameter_GetInfo(GetParameterIndex(gsrcbp)) as EnumParameter;
        if (param != null)
          gsrcbp.RandomNameIndices = param.RandomNameIndices;
      }
    }

    /// <summary>
    /// Stores the chosen index and the random indices directly on the parameter object.
    /// </summary>
    private void gsrcbp_SelectedIndexChanged(GameSynthRandomComboBoxPanel sender, int selectedIndex, short[] randomIndices)
    {
      if (m_allParameterDic.ContainsValue(sender))
      {
        EnumParameter param = Globals.Patch.Parameter_GetInfo(GetParameterIndex(sender)) as EnumParameter;
        if (param != null)
        {
          param.Value = selectedIndex;
          param.RandomNameIndices = randomIndices;
        }
      }
    }

    private void gsrcbp_SizeChanged(object sender, EventArgs e)
    {
      Control ctrl = sender as Control;
      if (ctrl != null)
        ctrl.Refresh();
    }

    private void gscbp_Load(object sender, EventArgs e)
    {
      GameSynthComboBoxPanel gscbp = sender as GameSynthComboBoxPanel;
      if (gscbp != null && m_allParameterDic.ContainsValue(gscbp))
      {
        SetSizeSliderEnabled(gscbp);
        ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(gscbp);
      }
    }

    /// <summary>
    /// Destination boxes are checked first, and a duplicate, already reverted, is not written.
    /// Otherwise the selected item itself, not its index, is written to the parameter, and the size
    /// and pitch controls are updated to match.
    /// </summary>
    private void gscbp_SelectedIndexChanged(GameSynthComboBoxPanel sender, int selectedIdex)
    {
      if (m_allParameterDic.ContainsValue(sender))
      {
        if (sender == m_rcbpStrokePressureModulation || sender == m_rcbpStrokeXModulation || sender == m_rcbpStrokeYModulation)
        {
          if (CheckStrokeModulationDestinationDuplicate(sender))
            return;
        }

        Globals.Patch.Parameter_SetValue(GetParameterIndex(sender), sender.Items[selectedIdex]);

        SetSizeSliderEnabled(sender);
        ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(sender);
      }
    }

    /// <summary>
    /// Writes the check state to the parameter named by the panel.
    /// </summary>
    private void gscbp_CheckedChanged(GameSynthCheckBoxPanel sender, bool check)
    {
      Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), check);
    }

    private void gsslp_ClickPlayButton(GameSynthSampleListPanel sender)
    {
      if (Globals.Playback.EngineMode == Playback.Mode.Synth || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
      {
        Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
        Globals.Patch.IsPlaying = false;

        if (m_timerAnimation.Enabled)
        {
          StopAnimation();
        }
      }
    }

    private void gse5bmp_SizeChanged(object sender, EventArgs e)
    {
      Control ctrl = sender as Control;
      if (ctrl != null)
        ctrl.Refresh();
    }

    /// <summary>
    /// Works as a toggle. When idle or fading out, it starts playback through
    /// PlaybackByMainPlayButton with the button showing the stop image. Otherwise it stops at once,
    /// restores the play image, detaches the play-state handler and stops the animation.
    /// m_playButton remembers which button to reset when playback ends.
    /// </summary>
    private void m_sketchPad_PlayButtonClicked(SketchPadControl sender)
    {
      m_playButton = m_sketchPad;
      if (Globals.Playback.EngineMode == Playback.Mode.Idle
          || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
      {
        m_sketchPad.SetPlayButtonImages(false);

        Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;

        PlaybackByMainPlayButton();
      }
      else
      {
        Globals.Patch.IsPlaying = false;
        Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

        m_sketchPad.SetPlayButtonImages(true);

        Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;

        StopAnimation();
      }
    }

    private void m_sketchPad_StrokeColorChanged(SketchPadControl sender, Color strokeColor)
    {
      m_currentStrokeColor = strokeColor;
      m_sketchPad.Refresh();
    }

    /// <summary>
    /// The sketch pad asks for the duration this way; m_duration 1.5 comes back as 1500.
    /// </summary>
    private float m_sketchPad_GetDurationFromEditor(SketchPadControl sender)
    {
      return m_duration * 1000.0f;
    }

    /// <summary>
    /// Stops a running synth at once before a random playback.
    /// </summary>
    private void m_sketchPad_PlayByRandom(SketchPadControl sender)
    {
      if (Globals.Playback.EngineMode == GameSynth.Playback.Mode.Synth)
      {
        Globals.Playback.StopSynth(GameSynth.Playback.StoppingMode.Immediate);
      }
    }

    private bool m_sketchPad_CheckSynthesizerType(SketchPadControl sender)
    {
      return CheckPatchType(Globals.Patch);
    }

    private void m_sketchPad_AddStroke(SketchPadControl sender, Stroke stroke)
    {
      Invoke(new MethodInvoker(() =>
      {
        System.Drawing.Point[] pts = stroke.GetPoints();
        sender.Renderer.InkSpaceToPixel(sender.Handle, ref pts);
      }));
    }

    /// <summary>
    /// Paints the last finished frame under the lock, so the timer or StopAnimation cannot dispose
    /// it while it is being drawn. With no live footsteps nothing is painted, even if a frame
    /// remains.
    /// </summary>
    private void m_sketchPad_DrawStrokes(SketchPadControl sender, Graphics g)
    {
      lock (m_syncObject)
      {
        Bitmap renderTarget = m_bmpRenderTargetClone;
        if (renderTarget != null && m_listFootsteps.Count != 0)
          g.DrawImage(renderTarget, 0, 0, renderTarget.Width, renderTarget.Height);
      }
    }

    /// <summary>
    /// Accepts a drag only for exactly one file with a .bmp, .jpg, .jpeg or .png extension,
    /// compared in lower case, so PHOTO.JPG passes. A drag without file data keeps its current
    /// effect.
    /// </summary>
    private void SketchPad_DragEvent(object sender, DragEventArgs e)
    {
      string[] validExtensions = { ".bmp", ".jpg", ".jpeg", ".png" };
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] filenames = e.Data.GetData(DataFormats.FileDrop) as string[];

        if (filenames != null && filenames.Length == 1 && validExtensions.Contains(Path.GetExtension(filenames[0]).ToLower()))
        {
          e.Effect = DragDropEffects.Move;
        }
        else
        {
          e.Effect = DragDropEffects.None;
        }
      }
    }

    /// <summary>
    /// Uses only the first dropped file; the drag handler has already limited drops to a single
    /// image.
    /// </summary>
    private void SketchPad_DragDrop(object sender, DragEventArgs e)
    {
      string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
      if (files != null)
      {
        try
        {
          SetSurfacePicture(files.First());
        }
        catch
        {
          GameSynthMessageBox.Show("Could not use the file dropped as a background picture.", "Error", GameSynth.GameSynthMessageBox.Buttons.Ok, GameSynth.GameSynthMessageBox.Types.Error);
        }
      }
    }

    /// <summary>
    /// When the patch stops playing, resets the remembered play button and the main play button and
    /// stops the synth. It also detaches itself, so it runs once per playback.
    /// </summary>
    private void Patch_ChangedPlayingState(Patch sender)
    {
      if (sender.IsPlaying == false)
      {
        if (m_playButton != null)
          m_playButton.SetPlayButtonImages(true);
        Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
        Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

        Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
      }
    }

    /// <summary>
    /// Turns a played footstep into an animated one. PosX and PosY are fractions of the stroke
    /// panel size: 0.5 and 0.25 on a 444×564 panel give (222, 141). The lifetime is the event's
    /// sample count over the sample rate, times the surface's print duration: 24000 samples at
    /// 48000 Hz on Mud give 0.5 × 2000 = 1000 milliseconds. Feet alternate by the parity of m_foot,
    /// and the position is kept to orient the next footstep.
    /// </summary>
    private void footstepsPatch_NewFootstepEvent(object sender, NewFootstepEventArgs e)
    {
      if (!m_timerAnimation.Enabled)
      {
        // Footsteps that arrive while the timer is off restart it.
        m_timerAnimation.Start();
      }

      lock (m_syncObject)
      {
        float posX = m_sketchPad.StrokePanel.Width * e.NewFootstep.PosX;
        float posY = m_sketchPad.StrokePanel.Height * e.NewFootstep.PosY;
        int lifetime = (int)((float)e.NewFootstep.Lifetime / Globals.Settings.SampleRate * m_dicPrintDurationPerMaterial[e.NewFootstep.Surface]);

        m_listFootsteps.Add(new Footstep(new PointF(posX, posY), m_lastFootstepPos, lifetime, e.NewFootstep.ShoeSize, 
                                                    m_sketchPad.StrokePanel.Size, e.NewFootstep.ShoeType, (ushort)(m_foot++ % 2)));

        m_lastFootstepPos = new PointF(posX, posY);
      }
    }

    /// <summary>
    /// Each pass measures the milliseconds since the last pass and starts a render of the current
    /// footsteps if the worker is free. It then ages and prunes the footsteps, repaints once after
    /// the last one has faded, and stops the animation once the engine is idle. The whole pass runs
    /// under the lock, because the timer fires on a pool thread.
    /// </summary>
    private void m_timerAnimation_Elapsed(object sender, ElapsedEventArgs e)
    {
      lock (m_syncObject)
      {
        // In the default unchecked context, this int subtraction still gives the right gap when
        // TickCount wraps past int.MaxValue.
        int diffCount = Environment.TickCount - m_lastTickCount;

        // A render starts only when there is something to draw and the previous frame is finished;
        // otherwise this pass only ages the footsteps.
        if (m_listFootsteps.Count != 0 && m_bwFootstepsRendering.IsBusy == false)
        {
          if (m_bmpRenderTarget != null)
          {
            m_bmpRenderTarget.Dispose();
            m_bmpRenderTarget = null;
          }

          // Sized to the stroke panel as it is now, so a resize between passes is picked up by the
          // next frame.
          m_bmpRenderTarget = new Bitmap(m_sketchPad.StrokePanel.Width, m_sketchPad.StrokePanel.Height);
          
          /// Deep cloning m_listFootsteps to avoid access error from background worker
          /// since m_listFootsteps can be removed at some points.
          m_listFootprints = new List<Footprint>();
          foreach (Footstep footstep in m_listFootsteps)
            m_listFootprints.Add(new Footprint(footstep.ShoeType, footstep.ShoeSize, footstep.Foot, footstep.Position, footstep.Opacity, footstep.Angle));

          // The worker draws into m_bmpRenderTarget under the lock and reads m_listFootprints.
          // Both are replaced only here, while the worker is idle.
          m_bwFootstepsRendering.RunWorkerAsync();
        }

        // Each footstep changes only its own Lifetime, so the updates can run in parallel; the
        // list itself is not changed until RemoveAll.
        Parallel.ForEach(m_listFootsteps, footstep =>
        {
          footstep.Update(diffCount);
        });

        m_listFootsteps.RemoveAll(footstep => footstep.Lifetime <= 0.0f);

        // Once the last footstep is gone, m_sketchPad_DrawStrokes paints nothing, and this repaint
        // clears the final frame from the pad.
        if (m_listFootsteps.Count == 0)
          m_sketchPad.StrokePanel.Invalidate();

        // Stop sketchpad animation.
        if (Globals.Playback.EngineMode == Playback.Mode.Idle)
        {
          StopAnimation();
        }

        // Taken after this pass's work, so the next gap is counted from here.
        m_lastTickCount = Environment.TickCount;
      }
    }

    /// <summary>
    /// Clears the target, and when the crowd has more than one member, draws a translucent white
    /// ellipse around the newest footprint. It then draws each footprint rotated, offset to its
    /// foot's side and faded. If playback ends mid-frame, the frame is cancelled, the snapshot
    /// cleared and the animation stopped.
    /// </summary>
    private void m_bwFootstepsRendering_DoWork(object sender, DoWorkEventArgs e)
    {
      // Runs on a worker thread and reads the snapshot m_listFootprints, never the live footstep
      // list. It draws under the lock, so StopAnimation can't dispose the target meanwhile.
      lock (m_syncObject)
      using (Graphics g = Graphics.FromImage(m_bmpRenderTarget))
      {
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        g.Clear(Color.Transparent);

        // Display crowd size as concentric circle if there are more than 1 people.
        if (m_crowdViewer.CrowdSize != 1 && m_listFootprints.Count != 0)
        {
          Size sketchPadSize = m_sketchPadControl.StrokePanel.Size;
          // The ellipse spans CrowdRadius times the pad size and is centered on the newest
          // footprint: 0.2 on a 444-pixel width gives 88 pixels.
          int radiusX = (int)(m_crowdViewer.CrowdRadius * sketchPadSize.Width);
          int radiusY = (int)(m_crowdViewer.CrowdRadius * m_sketchPad.Height);
          Rectangle circleBounds = new Rectangle((int)m_listFootprints.Last().Position.X - (radiusX / 2),
                                                  (int)m_listFootprints.Last().Position.Y - (radiusY / 2),
                                                  radiusX,
                                                  radiusY);
          using (Brush crowdCircleBrush = new SolidBrush(Color.FromArgb(50, Color.White)))
            g.FillEllipse(crowdCircleBrush, circleBounds);
        }

        foreach (Footprint footstep in m_listFootprints)
        {
          // Checked before every footprint, so a stop during a long frame ends the drawing
          // quickly.
          if (Globals.Patch.IsPlaying == false || Globals.Playback.EngineMode == Playback.Mode.Idle)
          {
            e.Cancel = true;
            break;
          }

          float opacity = (float)MathUtils.Clamp(footstep.Opacity, 0.0f, 1.0f);
          Bitmap shoePrint = GetFootprint(footstep.ShoeType, footstep.ShoeSize, footstep.Foot, opacity);
          // Prints are rotated by the heading minus 90 degrees, so a heading of 90 leaves the
          // image unrotated.
          float angle = footstep.Angle - 90.0f;
          shoePrint = GraphicUtils.RotateBitmap(shoePrint, angle);

          // Starts from the footprint position minus half the rotated image size, so the image is
          // centered on the footprint.
          PointF vizStridePointOffset = new PointF(footstep.Position.X, footstep.Position.Y);
          vizStridePointOffset.X -= shoePrint.Width / 2.0f;
          vizStridePointOffset.Y -= shoePrint.Height / 2.0f;

          // The side offset grows with shoe size as 15 + 20 × size, so size 0.5 gives 25 pixels,
          // negated for the left foot (Foot 0). It is applied along the rotation angle, converted
          // from degrees by π/180: for a heading of 90 the rotation is 0, so a left print moves 25
          // pixels left and a right print 25 pixels right.
          float rightAngle = 15.0f + footstep.ShoeSize * 20.0f;
          if (footstep.Foot == 0)
            rightAngle = -rightAngle;

          vizStridePointOffset.X += (rightAngle) * (float)Math.Cos(0.0174532925 * angle);
          vizStridePointOffset.Y += (rightAngle) * (float)Math.Sin(0.0174532925 * angle);

          g.DrawImage(shoePrint, vizStridePointOffset.X, vizStridePointOffset.Y);

          shoePrint.Dispose();
        }
      }

      // This runs after the lock is released; the snapshot is cleared and StopAnimation disposes
      // the bitmaps.
      if (e.Cancel)
      {
        m_listFootprints.Clear();

        /// For stopping sketchpad animation in case the playback is stopped by KeepPlaying option or something.
        StopAnimation();
      }
    }

    /// <summary>
    /// Picks the left or right bitmap for the shoe type and draws it into a new bitmap half the
    /// source size, scaled by 1 + shoeSize, with its alpha multiplied by opacity. A 100×200 source
    /// at size 0.5 gives 75×150. The three points place the source's top-left, top-right and
    /// bottom-left corners, which stretches it to the new size. The caller disposes the result.
    /// </summary>
    private Bitmap GetFootprint(DSP.FootstepsVoice.Shoes shoeType, float shoeSize, ushort foot, float opacity)
    {
      Image image = null;
      if (foot == 0)
      {
        image = leftPrints[(int)shoeType];
      }
      else
      {
        image = rightPrints[(int)shoeType];
      }

      ColorMatrix cm = new ColorMatrix(new float[][]{
        new float[] {1, 0, 0, 0, 0},
        new float[] {0, 1, 0, 0, 0},
        new float[] {0, 0, 1, 0, 0},
        new float[] {0, 0, 0, opacity, 0},
        new float[] {0, 0, 0, 0, 1}
      });
      ImageAttributes iaShadow = new ImageAttributes();
      iaShadow.SetColorMatrix(cm);

      int width = (int)((image.Width / 2.0f) * (1.0f + shoeSize));
      int height = (int)((image.Height / 2.0f) * (1.0f + shoeSize));

      PointF[] parallelogramPoints =
      {
        new PointF(0, 0),
        new PointF(width, 0),
        new PointF(0, height)
      };

      RectangleF imageBounds = new RectangleF(0, 0, image.Width, image.Height);

      Bitmap resultImage = new Bitmap(width, height);
      using (Graphics graphics = Graphics.FromImage(resultImage))
        graphics.DrawImage(image, parallelogramPoints, imageBounds, GraphicsUnit.Pixel, iaShadow);

      return resultImage;
    }

    /// <summary>
    /// Publishes the finished frame. The old clone is disposed and replaced by a copy of the
    /// target, so the worker's next frame can be drawn while this one shows, and the stroke panel
    /// is asked to repaint. A null target means StopAnimation ran in between, and nothing is
    /// published.
    /// </summary>
    private void m_bwFootstepsRendering_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      lock (m_syncObject)
      {
        if (m_bmpRenderTarget != null)
        {
          if (m_bmpRenderTargetClone != null)
            m_bmpRenderTargetClone.Dispose();
          m_bmpRenderTargetClone = (Bitmap)m_bmpRenderTarget.Clone();
          m_sketchPad.StrokePanel.Invalidate();
        }
      }
    }

    float noise(float nx, float ny)
    {
      // Re-map from -1.0:+1.0 to 0.0:1.0
      return Perlin.Noise(nx, ny) / 2.0f + 0.5f;
    }

    // Generate Map 
    public Image GenerateMap()
    {
      // Builds a 512×512 terrain picture from two fractal noise fields, elevation and moisture,
      // each adding six octaves of noise at doubling frequencies with falling weights. A coarse
      // pass every 16 pixels finds each field's range, and the full pass then rescales every pixel
      // by that range and colors it with GetColor. Random offsets shift each field, a random zoom
      // enlarges the full pass, and five sorted random thresholds split the elevation bands. The
      // wait cursor shows while this runs.
      System.Windows.Forms.Cursor cursorPrev = Cursor;
      Cursor = System.Windows.Forms.Cursors.WaitCursor;

      int width = 512;
      int height = 512;
      float elevMax = float.MinValue;
      float elevMin = float.MaxValue;
      float moistMax = float.MinValue;
      float moistMin = float.MaxValue;

      Bitmap resultBitmap = new Bitmap(width, height);

      float rnd1OffsetX = (float)m_rndTerrain.NextDouble();
      float rnd1OffsetY = (float)m_rndTerrain.NextDouble();
      float rnd2OffsetX = (float)m_rndTerrain.NextDouble();
      float rnd2OffsetY = (float)m_rndTerrain.NextDouble();

      // 1 + 5 × a value in [0, 1) gives a zoom from 1 up to, but not including, 6.
      float zoom = 1 + 5 * (float)m_rndTerrain.NextDouble();

      // Generate elevations
      float[] elevations = new float[5];
      for (short i = 0; i < elevations.Length; i++)
        elevations[i] = (float)m_rndTerrain.NextDouble();
      // Sorted ascending, so elevations[0] is the lowest threshold and elevations[4] the highest,
      // as GetColor expects.
      elevations = elevations.OrderBy(a => a).ToArray();

      BitmapData bmpData = GraphicUtils.LockImage(resultBitmap);
      int pixelSize = GraphicUtils.GetPixelSize(bmpData);

      // The weights add up to 1.97; dividing the weighted sum by them keeps e between 0 and 1,
      // since each noise term is.
      float[] elevationOctave = { 1.0f, 0.5f, 0.25f, 0.13f, 0.06f, 0.03f };
      float elevationOctaveSum = 0.0f;
      for (int i = 0; i < elevationOctave.Length; i++)
        elevationOctaveSum += elevationOctave[i];

      // The weights add up to 3.24, which keeps moisture between 0 and 1 in the same way.
      float[] moistureOctave = { 1.0f, 0.75f, 0.33f, 0.33f, 0.33f, 0.50f };
      float moistureOctaveSum = 0.0f;
      for (int i = 0; i < moistureOctave.Length; i++)
        moistureOctaveSum += moistureOctave[i];

      // The range pass samples every 16th pixel in each direction: 32 × 32 = 1024 points instead
      // of 262144.
      int modulo = 16;

      for (int x = 0; x < width; x += modulo)
      {
        float nx = ((float)x / width - 0.5f);
        float nx1 = nx + rnd1OffsetX;
        float nx2 = nx + rnd2OffsetX;

        for (int y = 0; y < height; y += modulo)
        {
          float ny = ((float)y / height - 0.5f);
          float ny1 = ny + rnd1OffsetY;
          float ny2 = ny + rnd2OffsetY;

          float e = elevationOctave[0] * noise(1.0f * nx1, 1.0f * ny1)
                    + elevationOctave[1] * noise(2.0f * nx1, 2.0f * ny1)
                    + elevationOctave[2] * noise(4.0f * nx1, 4.0f * ny1)
                    + elevationOctave[3] * noise(8.0f * nx1, 8.0f * ny1)
                    + elevationOctave[4] * noise(16.0f * nx1, 16.0f * ny1)
                    + elevationOctave[5] * noise(32.0f * nx1, 32.0f * ny1);
          e /= elevationOctaveSum;

          float m = moistureOctave[0] * noise(1.0f * nx2, 1.0f * ny2)
                    + moistureOctave[1] * noise(2.0f * nx2, 2.0f * ny2)
                    + moistureOctave[2] * noise(4.0f * nx2, 4.0f * ny2)
                    + moistureOctave[3] * noise(8.0f * nx2, 8.0f * ny2)
                    + moistureOctave[4] * noise(16.0f * nx2, 16.0f * ny2)
                    + moistureOctave[5] * noise(32.0f * nx2, 32.0f * ny2);
          m /= moistureOctaveSum;

          /// find range
          if (e < elevMin)
            elevMin = e;
          else if (e > elevMax)
            elevMax = e;

          if (m < moistMin)
            moistMin = m;

          if (m > moistMax)
            moistMax = m;
        }
      }

      float elevRange = elevMax - elevMin;
      float moistRange = moistMax - moistMin;

      using (Graphics g = Graphics.FromImage(resultBitmap))
      {
        // Columns are filled in parallel, each writing only its own pixels through the locked
        // bitmap data.
        Parallel.For(0, width, x =>
        {
          float nx = ((float)x / width - 0.5f) / zoom;
          float nx1 = nx + rnd1OffsetX;
          float nx2 = nx + rnd2OffsetX;

          for (int y = 0; y < height; y++)
          {
            float ny = ((float)y / height - 0.5f) / zoom;
            float ny1 = ny + rnd1OffsetY;
            float ny2 = ny + rnd2OffsetY;

            float e = elevationOctave[0] * noise(1.0f * nx1, 1.0f * ny1)
                      + elevationOctave[1] * noise(2.0f * nx1, 2.0f * ny1)
                      + elevationOctave[2] * noise(4.0f * nx1, 4.0f * ny1)
                      + elevationOctave[3] * noise(8.0f * nx1, 8.0f * ny1)
                      + elevationOctave[4] * noise(16.0f * nx1, 16.0f * ny1)
                      + elevationOctave[5] * noise(32.0f * nx1, 32.0f * ny1);
            e /= elevationOctaveSum;

            float m = moistureOctave[0] * noise(1.0f * nx2, 1.0f * ny2)
                      + moistureOctave[1] * noise(2.0f * nx2, 2.0f * ny2)
                      + moistureOctave[2] * noise(4.0f * nx2, 4.0f * ny2)
                      + moistureOctave[3] * noise(8.0f * nx2, 8.0f * ny2)
                      + moistureOctave[4] * noise(16.0f * nx2, 16.0f * ny2)
                      + moistureOctave[5] * noise(32.0f * nx2, 32.0f * ny2);
            m /= moistureOctaveSum;

            // Range Normalization
            e = (e - elevMin) / elevRange;
            m = (m - moistMin) / moistRange;

            // Values outside the coarse range land below 0 or above 1, and GetColor's comparisons
            // still place them in the lowest or highest bands. With elevMin 0.3 and elevMax 0.7, e
            // = 0.2 gives -0.25, which is ocean.
            GraphicUtils.SetPixel(bmpData, x, y, GetColor(e, m, elevations), pixelSize);
          }
        });
      }
      // Writes the locked pixel data back into the bitmap before it is returned.
      GraphicUtils.UnlockImage(resultBitmap, bmpData);

      Cursor = cursorPrev;
      return resultBitmap;
    }

    /// <summary>
    /// Elevation picks the band and moisture the color within it. Below elevations[0] is ocean and
    /// below elevations[1] beach, whatever the moisture. Above elevations[4], [3] or [2] are the
    /// highest, high and medium bands, and anything else is the low band. With thresholds 0.1, 0.3,
    /// 0.5, 0.7 and 0.9, e = 0.6 with m = 0.4 is medium and gives grassland, while e = 0.95 with m
    /// = 0.05 gives scorched.
    /// </summary>
    Color GetColor(float e, float m, float[] elevations)
    {
      if (e < elevations[0])   /// very low
        return COLOR_OCEAN;
      if (e < elevations[1])   /// low
        return COLOR_BEACH;

      if (e > elevations[4])  /// strong
      {
        if (m < 0.1)
          return COLOR_SCORCHED;
        if (m < 0.2)
          return COLOR_BARE;
        if (m < 0.5)
          return COLOR_TUNDRA;
        return COLOR_SNOW;
      }

      if (e > elevations[3])   /// High
      {
        if (m < 0.33)
          return COLOR_TEMPERATE_DESERT;
        if (m < 0.66)
          return COLOR_SHRUBLAND;

        return COLOR_TAIGA;
      }

      if (e > elevations[2])   /// medium
      {
        if (m < 0.16)
          return COLOR_TEMPERATE_DESERT;
        if (m < 0.50)
          return COLOR_GRASSLAND;
        if (m < 0.83)
          return COLOR_TEMPERATE_DECIDUOUS_FOREST;

        return COLOR_TEMPERATE_RAIN_FOREST;
      }

      /// low
      {
        if (m < 0.16)
          return COLOR_SUBTROPICAL_DESERT;
        if (m < 0.33)
          return COLOR_GRASSLAND;
        if (m < 0.66)
          return COLOR_TROPICAL_SEASONAL_FOREST;

        return COLOR_TROPICAL_RAIN_FOREST;
      }
    }

    /// <summary>
    /// Fixed RGB colors that GetColor returns, one per terrain band.
    /// </summary>
    Color COLOR_OCEAN = Color.FromArgb(0x43, 0x43, 0x7a);
    Color COLOR_BEACH = Color.FromArgb(0x93, 0x86, 0x77);
    Color COLOR_SCORCHED = Color.FromArgb(0x55, 0x55, 0x55);
    Color COLOR_BARE = Color.FromArgb(0x88, 0x88, 0x88);
    Color COLOR_TUNDRA = Color.FromArgb(0xb9, 0xb9, 0xa9);
    Color COLOR_SNOW = Color.FromArgb(0xde, 0xde, 0xe5);
    Color COLOR_SUBTROPICAL_DESERT = Color.FromArgb(0xd2, 0xb9, 0x8b);
    Color COLOR_GRASSLAND = Color.FromArgb(0x88, 0xab, 0x55);
    Color COLOR_TROPICAL_SEASONAL_FOREST = Color.FromArgb(0x56, 0x99, 0x44);
    Color COLOR_TROPICAL_RAIN_FOREST = Color.FromArgb(0x33, 0x77, 0x55);
    Color COLOR_TEMPERATE_DESERT = Color.FromArgb(0xc9, 0xd2, 0x9b);
    Color COLOR_SHRUBLAND = Color.FromArgb(0x88, 0x99, 0x77);
    Color COLOR_TAIGA = Color.FromArgb(0x99, 0xab, 0x77);
    Color COLOR_TEMPERATE_DECIDUOUS_FOREST = Color.FromArgb(0x67, 0x93, 0x59);
    Color COLOR_TEMPERATE_RAIN_FOREST = Color.FromArgb(0x43, 0x88, 0x55);

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region 구성 요소 디자이너에서 생성한 코드

    /// <summary> 
    /// 디자이너 지원에 필요한 메서드입니다. 
    /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_sketchPad = new GameSynth.Controls.SketchPadControl();
      this.m_flowPanelLeft = new System.Windows.Forms.FlowLayoutPanel();
      this.m_flowPanelRight = new System.Windows.Forms.FlowLayoutPanel();
      this.m_panelCenter = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // m_sketchPad
      // 
      this.m_sketchPad.ActiveStrokeCount = -1;
      this.m_sketchPad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this.m_sketchPad.ClearStrokeEachTime = false;
      this.m_sketchPad.ComboBoxIndex = 0;
      this.m_sketchPad.DrawAnalysisSpectralHoriLine = true;
      this.m_sketchPad.InitialSketchPadSize = new System.Drawing.Size(444, 564);
      this.m_sketchPad.Location = new System.Drawing.Point(465, 157);
      this.m_sketchPad.Name = "m_sketchPad";
      this.m_sketchPad.NoNeedSenselRealTimeStrokeDrawing = false;
      this.m_sketchPad.NoStrokesText = "Draw to generate footsteps";
      this.m_sketchPad.NumericUpDownEnabled = true;
      this.m_sketchPad.Size = new System.Drawing.Size(515, 640);
      this.m_sketchPad.SketchPadBackgroundImage = null;
      this.m_sketchPad.SketchPadBakColor = System.Drawing.Color.White;
      this.m_sketchPad.SketchPadPanelImage = null;
      this.m_sketchPad.TabIndex = 1;
      this.m_sketchPad.VisibleBackgroundSelector = true;
      this.m_sketchPad.VisibleColorButton = true;
      this.m_sketchPad.VisibleComboBox = true;
      this.m_sketchPad.VisibleEnvelopeCheckBox = true;
      this.m_sketchPad.VisibleNumericUpDowns = true;
      this.m_sketchPad.VisiblePanCheckBox = true;
      this.m_sketchPad.VisiblePictureGenerator = false;
      this.m_sketchPad.VisiblePlayButton = true;
      this.m_sketchPad.VisiblePressureCheckBox = true;
      this.m_sketchPad.ColorPicked += new GameSynth.Controls.SketchPadControl.ColorPickedEventHandler(this.m_sketchPad_ColorPicked);
      // 
      // m_flowPanelLeft
      // 
      this.m_flowPanelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.m_flowPanelLeft.Location = new System.Drawing.Point(0, 3);
      this.m_flowPanelLeft.Margin = new System.Windows.Forms.Padding(0, 3, 9, 3);
      this.m_flowPanelLeft.Name = "m_flowPanelLeft";
      this.m_flowPanelLeft.Size = new System.Drawing.Size(453, 794);
      this.m_flowPanelLeft.TabIndex = 0;
      // 
      // m_flowPanelRight
      // 
      this.m_flowPanelRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_flowPanelRight.Location = new System.Drawing.Point(992, 3);
      this.m_flowPanelRight.Margin = new System.Windows.Forms.Padding(9, 3, 0, 3);
      this.m_flowPanelRight.Name = "m_flowPanelRight";
      this.m_flowPanelRight.Size = new System.Drawing.Size(228, 794);
      this.m_flowPanelRight.TabIndex = 2;
      // 
      // m_panelCenter
      // 
      this.m_panelCenter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_panelCenter.Location = new System.Drawing.Point(462, 3);
      this.m_panelCenter.Margin = new System.Windows.Forms.Padding(0, 3, 9, 3);
      this.m_panelCenter.Name = "m_panelCenter";
      this.m_panelCenter.Size = new System.Drawing.Size(525, 150);
      this.m_panelCenter.TabIndex = 1;
      // 
      // FootstepsEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
      this.Controls.Add(this.m_panelCenter);
      this.Controls.Add(this.m_flowPanelRight);
      this.Controls.Add(this.m_flowPanelLeft);
      this.Controls.Add(this.m_sketchPad);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ForeColor = System.Drawing.Color.White;
      this.MinimumSize = new System.Drawing.Size(1220, 800);
      this.Name = "FootstepsEditor";
      this.Size = new System.Drawing.Size(1220, 800);
      this.ResumeLayout(false);

    }

    #endregion

    private System.ComponentModel.IContainer components = null;
    private GameSynth.Controls.SketchPadControl m_sketchPad;
    private System.Windows.Forms.FlowLayoutPanel m_flowPanelLeft;
    private System.Windows.Forms.FlowLayoutPanel m_flowPanelRight;
    private System.Windows.Forms.Panel m_panelCenter;

  }
}
