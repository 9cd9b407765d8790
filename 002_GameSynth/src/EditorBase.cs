/*
 * Serves as the base control for synth editors that may host a sketch pad. When a SketchPadControl
 * is added as a direct child, the control subscribes to the pad's events and forwards them into
 * Globals.Patch whenever that patch implements ISketchPadData. It also keeps a local stroke list
 * and saved ink bytes so the drawing survives the editor being detached and reattached, with
 * OnParentChanged writing them back. On load it walks the control tree, including
 * GameSynthTabControl pages, to collect slider panels and meta-parameter/automation-curve
 * controls, which the assign, unassign and rename methods then act on. ResetParameters pushes each
 * patch parameter into the control found by name in m_allParameterDic, which this class never
 * assigns, so a subclass has to set it first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Controls.Editor.HelperControl.WhooshHelper;
using GameSynth.Data;
using Microsoft.Ink;
using Sensel;

namespace GameSynth
{
    public class EditorBase : UserControl
    {
        /// <summary>
        /// Passed to ResetParameters to say what triggered the reset; the base implementation does
        /// not read it.
        /// </summary>
        public enum ResetSource
        {
            NewPatch,
            LoadPatch,
            Other
        }

        protected delegate void ChangePlaybackStopButtonImagesDelegate(bool setPlayback);

        public delegate void EditorPlayButtonHelperEventHandler(
            object sender, 
            string userData, 
            IPlayButtonControl playButtonControl);

        public delegate void EditorBaseEventHandler(EditorBase sender);
        /// <summary>
        /// Raised both by RaiseCheckCurrentSelectedMetaParameterNameEvent and whenever a collected
        /// slider panel reports a meta-parameter assignment.
        /// </summary>
        public event EditorBaseEventHandler CheckCurrentSelectedMetaParameterName;
        /// <summary>
        /// Raised by RaisePatchInitialized after the pad's stroke sources have been refreshed.
        /// </summary>
        public event EditorBaseEventHandler PatchInitialized;
        /// <summary>
        /// Raised after a stop request from the sketch pad has already stopped playback in release
        /// mode.
        /// </summary>
        public event EditorBaseEventHandler SketchPadStopSynth;

        /// <summary>
        /// Created and filled in OnLoad; ResetSliderValueFromPatch iterates it, so calling that
        /// method before the control loads fails on a null list.
        /// </summary>
        protected List<GameSynthSliderPanel> m_sliderPanelList;
        /// <summary>
        /// Maps a parameter name to its GUI control for the Reset*GUI methods; the Reset methods
        /// index it directly, so each name they receive must be present.
        /// </summary>
        protected Dictionary<string, Control> m_allParameterDic;
        /// <summary>
        /// Local copy of the patch's strokes, kept in step on add, remove and clear, and copied
        /// back into the patch when the editor is reattached outside a patch load.
        /// </summary>
        protected List<Stroke> m_strokeList;
        /// <summary>
        /// Bytes from Ink.Save, refreshed after every stroke change; OnParentChanged loads them
        /// into a fresh Ink on reattach, and null means the patch ink is left alone.
        /// </summary>
        protected byte[] m_inkData;
        /// <summary>
        /// Set in OnControlAdded to the most recently added child pad; stays null for editors
        /// without a pad, which is why most pad helpers test it first.
        /// </summary>
        protected SketchPadControl m_sketchPadControl;
        /// <summary>
        /// Rebuilt in OnLoad; the unassign and rename methods iterate it and fail if they are
        /// called before the control has loaded.
        /// </summary>
        protected List<IACMPControl> m_listAllACMPControls;


        /// <summary>
        /// Starts as true in the constructor; this class does not read it.
        /// </summary>
        public bool NeedInitializeParameters { get; set; }

        #region ** PUBLIC Method. ***************************************************************
        /// <summary>
        /// The stroke list starts empty so that OnParentChanged can copy it into the patch even
        /// before anything has been drawn.
        /// </summary>
        public EditorBase()
        {
            m_strokeList = new List<Stroke>();
            NeedInitializeParameters = true;
        }

        /// <summary>
        /// The base version throws, so every subclass that receives stylus data must override it.
        /// </summary>
        public virtual void UpdateStylusInfo(object data)
        {
            throw new NotImplementedException("please override this method");
        }

        public virtual void InitializeParameters(Patch patch)
        {
            throw new NotImplementedException("please override this method");
        }

        public virtual void ModifieredMetaParameters()
        {

        }

        public virtual void ModifieredAutomationCurves()
        {

        }

        public virtual void ModifiedEvents()
        {

        }

        public virtual void Shown()
        {

        }

        public virtual void RemoveFromParent()
        {

        }

        public virtual void PlaybackByMainPlayButton()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns false by default, so OnParentChanged and
        /// RemoveFromParentHelperForEditorWithSketchPad match no patch until a subclass overrides
        /// this.
        /// </summary>
        public virtual bool CheckPatchType(Patch patch)
        {
            return false;
        }

        /// <summary>
        /// Preset points are fractions of the stroke panel's size and are scaled to pixels here,
        /// then truncated by the int cast. For example, (0.5, 0.25) on a 400x200 panel becomes
        /// (200, 50).
        /// </summary>
        public virtual void CreatePresetStrokeData(WhooshPresetStrokesListPanel.StrokeData data)
        {
            if (m_sketchPadControl != null)
            {
                var pointsList = new List<List<Point>>();
                foreach (var p in data.Strokes)
                {
                    // One empty stroke aborts the whole preset, so no strokes are added to the
                    // pad, including any already converted.
                    if (p.Count == 0) { return; }
                    var points = new List<Point>();
                    foreach (var pp in p)
                    {
                        float x = m_sketchPadControl.StrokePanel.Width * pp.X;
                        float y = m_sketchPadControl.StrokePanel.Height * pp.Y;
                        points.Add(new Point((int)x, (int)y));
                    }
                    pointsList.Add(points);
                }
                m_sketchPadControl.AddStrokesByPointsList(pointsList, true);
            }
        }

        public virtual void PrePlaybackByMainPlayButton()
        {

        }

        public virtual void PostCloseSettingsWindow()
        {

        }

        public virtual void PreShownFromLoadPatch()
        {

        }

        public virtual void PreShownFromNewPatch()
        {

        }

        /// <summary>
        /// Every control whose destination curve name matches is unassigned; controls bound to
        /// other curves are left untouched.
        /// </summary>
        public virtual void UnassignAutomationCurve(string automationCurveName)
        {
            foreach (var c in m_listAllACMPControls)
            {
                if (c.AssignDestinationAutomationCurveName == automationCurveName)
                {
                    c.UnassignAutomationCurve();
                }
            }
        }

        /// <summary>
        /// Only the stored name reference changes, so the control keeps its assignment under the
        /// renamed curve.
        /// </summary>
        public virtual void UpdateAssignedAutomationCurveName(
            string oldAutomationCurveName, string newAutomationCurveName)
        {
            foreach (var c in m_listAllACMPControls)
            {
                if (c.AssignDestinationAutomationCurveName == oldAutomationCurveName)
                {
                    c.AssignDestinationAutomationCurveName = newAutomationCurveName;
                }
            }
        }

        /// <summary>
        /// A meta-parameter can appear in several controls' destination lists; each of those
        /// controls drops it.
        /// </summary>
        public virtual void UnassignMetaParameter(string metaParameterName)
        {
            foreach (var c in m_listAllACMPControls)
            {
                if (c.AssignDestinationMetaParameters.Contains(metaParameterName))
                {
                    c.UnassignMetaParameter(metaParameterName);
                }
            }
        }

        /// <summary>
        /// Renames by removing the old entry and adding the new one on each control that held the
        /// old name.
        /// </summary>
        public virtual void UpdateAssignedMetaParameterName(
            string oldMetaParameterName, string newMetaParameterName)
        {
            foreach (var c in m_listAllACMPControls)
            {
                if (c.AssignDestinationMetaParameters.Contains(oldMetaParameterName))
                {
                    c.AssignDestinationMetaParameters.Remove(oldMetaParameterName);
                    c.AssignDestinationMetaParameters.Add(newMetaParameterName);
                }
            }
        }

        /// <summary>
        /// Sensel contacts are ignored when this editor has no sketch pad.
        /// </summary>
        public virtual void UpdateSenselInfo(
            PointF position, float pressure, SenselContactState state)
        {
            if (m_sketchPadControl != null)
            {
                m_sketchPadControl.AddStrokeBySenselMorph(position, pressure, state);
            }
        }

        /// <summary>
        /// Throws unless overridden; a subclass shows its own tutorial and uses the callback to
        /// scroll a control into view.
        /// </summary>
        public virtual void DisplayTutorial(Action<Control> actScrollControlIntoView)
        {
            throw new NotImplementedException("please override this method");
        }

        public virtual IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(
            Action<Control> actScrollControlIntoView)
        {
            throw new NotImplementedException("please override this method");
        }

        public virtual void OnGameSynthKeyEvent(KeyEventArgs e)
        {

        }
        #endregion

        #region ** Event Handler *****************************************************************
        /// <summary>
        /// WinForms raises this only for direct children, so a pad nested inside another container
        /// is not wired. Nearly all the handlers below write into Globals.Patch only when it
        /// implements ISketchPadData. If a second pad is added, m_sketchPadControl points to the
        /// newer one, while both stay subscribed.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            var sketchPad = e.Control as SketchPadControl;
            if (sketchPad != null)
            {
                m_sketchPadControl = sketchPad;
                sketchPad.PatchInitialize += sketchPad_PatchInitialize;
                sketchPad.StopSynth += sketchPad_StopSynth;
                sketchPad.GetStrokes += sketchPad_GetStrokes;
                sketchPad.UpdateSketchPad += sketchPad_UpdateSketchPad;
                sketchPad.CreateInk += sketchPad_CreateInk;
                sketchPad.ClearStroke += sketchPad_ClearStroke;
                sketchPad.HighestValueChanged += sketchPad_HighestValueChanged;
                sketchPad.LowestValueChanged += sketchPad_LowestValueChanged;
                sketchPad.RemoveStroke += sketchPad_RemoveStroke;
                sketchPad.CreateStroke += sketchPad_CreateStroke;
                sketchPad.AddStroke += sketchPad_AddStroke;
                sketchPad.SetParameterFromStylus += sketchPad_SetParameterFromStylus;
                sketchPad.CheckPatchSpectralModelMode +=
                    sketchPad_CheckWhooshPatchSpectralModelMode;
                sketchPad.GetSketchPadMinYMaxY += sketchPad_GetSketchPadMinYMaxY;
                sketchPad.DrawStrokes += sketchPad_DrawStrokes;
                sketchPad.GetStrokesFromInk += sketchPad_GetStrokesFromInk;
                sketchPad.EnvelopeCheckedChanged += sketchPad_EnvelopeCheckedChanged;
                sketchPad.PressureCheckedChanged += sketchPad_PressureCheckedChanged;
                sketchPad.PanCheckedChanged += sketchPad_PanCheckedChanged;
                sketchPad.ComboBoxIndexChanged += sketchPad_ComboBoxIndexChanged;
                sketchPad.UpdateBackgroundImage += sketchPad_UpdateBackgroundImage;
                sketchPad.SelectedBackgroundIndexChanged +=
                    sketchPad_SelectedBackgroundIndexChanged;
                sketchPad.StrokeColorChanged += sketchPad_StrokeColorChanged;
                sketchPad.SizeChanged += sketchPad_SizeChanged;
                sketchPad.SetSketchPadYRanges(this);
            }
            base.OnControlAdded(e);
        }

        /// <summary>
        /// Both lists are built before base.OnLoad so that handlers of the Load event already see
        /// them filled. Each load starts from fresh lists, so repeated loads do not pile up
        /// entries.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            m_sliderPanelList = new List<GameSynthSliderPanel>();
            AddGameSynthSliderPanelHandling(this.Controls);

            m_listAllACMPControls = new List<IACMPControl>();
            ListingAllACMPControls(this.Controls);

            base.OnLoad(e);
        }

        /// <summary>
        /// On attach outside a patch load, the patch's strokes and ink are overwritten from the
        /// local copies, restoring the drawing from before detachment. In every other case,
        /// including detachment with Parent null, a patch that passes CheckPatchType refreshes the
        /// local list instead.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                if (this.Parent != null && !Globals.MainForm.IsLoadingPatch)
                {
                    if (sketchPadDataPatch.Strokes == null)
                    {
                        sketchPadDataPatch.Strokes = new List<Stroke>();
                    }
                    // The clear comes before the copy so that reattaching several times does not
                    // duplicate strokes in the patch.
                    sketchPadDataPatch.Strokes.Clear();
                    foreach (var stroke in m_strokeList)
                    {
                        sketchPadDataPatch.Strokes.Add(stroke);
                    }
                    // Without saved bytes, the patch keeps its current Ink even though its stroke
                    // list was just replaced.
                    if (m_inkData != null)
                    {
                        sketchPadDataPatch.Ink = new Ink();
                        sketchPadDataPatch.Ink.Load(m_inkData);
                    }
                }
                else if (CheckPatchType(Globals.Patch))
                {
                    m_strokeList = new List<Stroke>(sketchPadDataPatch.Strokes);
                }
            }

            base.OnParentChanged(e);
        }

        /// <summary>
        /// Walks parameter indices 0 to count-1, skips any parameter without a control in
        /// m_allParameterDic, and dispatches on the runtime parameter type. Types not listed are
        /// ignored. Modes and noise-band parameters that do have a control throw unless a subclass
        /// overrides their reset methods.
        /// </summary>
        public virtual void ResetParameters(ResetSource source)
        {
            // The sketch pad hook runs before any parameter control is touched.
            ResetSketchPadControl();

            for (short i = 0; i < Globals.Patch.Parameter_GetNumber(); i++)
            {
                var paramInfo = Globals.Patch.Parameter_GetInfo(i);
                if (paramInfo != null && m_allParameterDic.ContainsKey(paramInfo.Name))
                {
                    if (paramInfo is NumberParameter)
                    {
                        ResetNumberParameterGUI(paramInfo as NumberParameter);
                    }
                    else if (paramInfo is EnumParameter)
                    {
                        ResetEnumParameterGUI(paramInfo as EnumParameter);
                    }
                    else if (paramInfo is BooleanParameter)
                    {
                        ResetBooleanParameterGUI(paramInfo as BooleanParameter);
                    }
                    else if (paramInfo is StringParameter)
                    {
                        ResetStringParameterGUI(paramInfo as StringParameter);
                    }
                    else if (paramInfo is ModesParameter)
                    {
                        ResetModesParameterGUI(paramInfo as ModesParameter);
                    }
                    else if (paramInfo is NoiseBandsParameter)
                    {
                        ResetNoiseBandsParameterGUI(paramInfo as NoiseBandsParameter);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value and the random range, then clears and rebuilds the slider's assignments.
        /// The automation curve comes from the parameter itself. Each meta-parameter that has a
        /// variation naming this parameter is also assigned, so if two meta-parameters both vary
        /// "Pitch", the Pitch slider gets both. A control that is not a slider panel is left
        /// unchanged.
        /// </summary>
        protected virtual void ResetNumberParameterGUI(NumberParameter param)
        {
            var gssp = (m_allParameterDic[param.Name] as GameSynthSliderPanel);
            if (gssp != null)
            {
                float range = param.RandomRange;
                gssp.SetRealValue(Convert.ToSingle(param.Value));
                gssp.RandomValue = range;
                gssp.ResetAssignMetaParameterAndAutomationCurve();
                gssp.AssignToAutomationCurve(param.AutomationCurve);
                // The name list is fetched again on each pass; index i picks the name, and the
                // name then fetches the meta-parameter.
                for (int i = 0; i < Globals.Patch.MetaParameter_GetNumber(); i++)
                {
                    var metaParameter = Globals.Patch.MetaParameter_Get(
                        Globals.Patch.MetaParameter_GetNames()[i]);
                    if(metaParameter.Variations.Exists(
                        (v) => v.ParameterName == param.Name))
                    {
                        gssp.SimpleAssignToMetaParameter(metaParameter.Name);
                    }
                }
                gssp.Refresh();
            }
        }

        /// <summary>
        /// Tries three control kinds in turn, and the first match returns. Each kind converts Value
        /// differently: a direct cast to short, Convert.ToInt32, or parsing its string form.
        /// </summary>
        protected virtual void ResetEnumParameterGUI(EnumParameter param)
        {
            var gscb = (m_allParameterDic[param.Name] as GameSynthComboBox);
            if (gscb != null)
            {
                gscb.SelectedIndex = (short)param.Value;
                return;
            }

            var gscbp = (m_allParameterDic[param.Name] as GameSynthComboBoxPanel);
            if (gscbp != null)
            {
                gscbp.SelectedIndex = Convert.ToInt32(param.Value);
                return;
            }

            var grcbp = (m_allParameterDic[param.Name] as GameSynthRandomComboBoxPanel);
            if (grcbp != null)
            {
                // The check state is reset first; random indices are then copied only when the
                // array is non-empty, so a null or empty array leaves the reset state in place.
                grcbp.ResetItemCheckState();
#region PATCH FILE FORMAT
                if(param.RandomNameIndices != null && param.RandomNameIndices.Length > 0)
                {
                    // Clone gives the panel its own array, so later edits in the panel do not
                    // write through to the parameter.
                    grcbp.RandomNameIndices = (short[])param.RandomNameIndices.Clone();
                }
#endregion
                grcbp.SelectedIndex = int.Parse(param.Value.ToString());
                return;
            }
        }

        /// <summary>
        /// Only check-box panels are updated; any other control kind under this name is skipped.
        /// </summary>
        protected virtual void ResetBooleanParameterGUI(BooleanParameter param)
        {
            var gscbp = (m_allParameterDic[param.Name] as GameSynthCheckBoxPanel);
            if (gscbp != null)
            {
                gscbp.Checked = (bool)param.Value;
            }
        }

        /// <summary>
        /// Only string panels are updated; the value is cast straight to string.
        /// </summary>
        protected virtual void ResetStringParameterGUI(StringParameter param)
        {
            var gsstp = (m_allParameterDic[param.Name] as GameSynthStringPanel);
            if (gsstp != null)
            {
                gsstp.Text = (string)param.Value;
            }
        }

        /// <summary>
        /// Throws unless overridden, which matters only when such a parameter has an entry in
        /// m_allParameterDic.
        /// </summary>
        protected virtual void ResetModesParameterGUI(ModesParameter param)
        {
            throw new NotImplementedException();
        }

        protected virtual void ResetNoiseBandsParameterGUI(NoiseBandsParameter param)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A no-op hook that ResetParameters calls before touching any parameter.
        /// </summary>
        protected virtual void ResetSketchPadControl()
        {

        }

        /// <summary>
        /// Each collected slider re-reads its value by parameter name; names the patch does not
        /// know come back as -1 and are skipped.
        /// </summary>
        public void ResetSliderValueFromPatch()
        {
            foreach (var slider in m_sliderPanelList)
            {
                short i = Globals.Patch.Parameter_GetIndex(slider.ParameterName);
                if (i != -1)
                {
                    slider.SetRealValue((float)Globals.Patch.Parameter_GetValue(i));
                }
            }
        }

        /// <summary>
        /// Acts only during a patch load, taking a snapshot of the loaded ink and strokes so that
        /// the next attach outside a load writes the loaded drawing back rather than an older one.
        /// </summary>
        public void SaveInkDataWhenLoadPatch()
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                if (Globals.MainForm.IsLoadingPatch)
                {
                    m_inkData = sketchPadDataPatch.Ink.Save();
                    m_strokeList = new List<Stroke>(sketchPadDataPatch.Strokes);
                }
            }
        }

        /// <summary>
        /// Converts the first ActiveStrokeCount strokes, but never more than the patch holds, into
        /// curves. Each packet's time is multiplied by SampleRate/1000; at 48000 Hz that factor is
        /// 48, so a packet time of 250 becomes 12000. This needs m_sketchPadControl to be set
        /// whenever the patch implements ISketchPadData.
        /// </summary>
        public List<ParameterCurve> BuildParameterCurveList()
        {
            float samplePerTick = (float)Globals.Settings.SampleRate / 1000.0f;
            var result = new List<ParameterCurve>();
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                for (int k = 0;
                    k < m_sketchPadControl.ActiveStrokeCount && 
                        k < sketchPadDataPatch.Strokes.Count;
                    k++)
                {
                    var stroke = sketchPadDataPatch.Strokes[k];
                    var paramCurve = new ParameterCurve();
                    // A COM error while reading a stroke's packets drops that whole stroke's curve
                    // from the result, and the loop goes on to the next stroke.
                    try
                    {
                        for (int i = 0; i < stroke.PacketCount; i++)
                        {
                            int[] packet = stroke.GetPacketData(i);

                            float X, Y, pressure;
                            uint second;

                            SketchPadUtils.MapTabletValues(
                                m_sketchPadControl.DPI,
                                m_sketchPadControl.SketchAreaSize,
                                m_sketchPadControl.TabletDeviceKind,
                                m_sketchPadControl.PressureRange.Minimum,
                                m_sketchPadControl.PressureRange.Maximum,
                                packet,
                                out X, out Y, out pressure, out second);
                            second = (uint)(1.0f * second * samplePerTick);
                            // A packet whose scaled time equals the previous point's time
                            // overwrites that point's position and pressure instead of adding a
                            // point. The last packet wins, and no two consecutive points share a
                            // time.
                            if (paramCurve.ParameterCurvePoints.Count == 0 ||
                                second != paramCurve.ParameterCurvePoints[
                                    paramCurve.ParameterCurvePoints.Count - 1].Time)
                            {
                                paramCurve.ParameterCurvePoints.Add(
                                    new ParameterCurvePoint(X, Y, pressure, second));
                            }
                            else
                            {
                                paramCurve.ParameterCurvePoints[
                                    paramCurve.ParameterCurvePoints.Count - 1].PosX = X;
                                paramCurve.ParameterCurvePoints[
                                    paramCurve.ParameterCurvePoints.Count - 1].PosY = Y;
                                paramCurve.ParameterCurvePoints[
                                    paramCurve.ParameterCurvePoints.Count - 1].Pressure = pressure;
                            }
                        }

                        result.Add(paramCurve);
                    }
                    catch (COMException)
                    {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Once this runs, a later attach clears the patch's stroke list and, with no bytes to
        /// load, leaves its ink as it is.
        /// </summary>
        public void ReleaseInkData()
        {
            m_inkData = null;
            m_strokeList = new List<Stroke>();
        }

        /// <summary>
        /// Takes a snapshot of each ink stroke's packets, packet layout, and whether it carries the
        /// stroke-source property. If any stroke lacks NormalPressure or that property, every
        /// stroke is deleted from the ink and the patch list and recreated in the original order
        /// through the pad's create-stroke event. If all strokes pass, nothing changes.
        /// </summary>
        public void CorrectionStroke()
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                // The snapshot has to be taken before deletion, because the recreation reads
                // packet data from it after the strokes are gone.
                var strokeCorrectList = new List<Tuple<
                        int[], System.Guid[], bool>>();
                foreach (Stroke stroke in sketchPadDataPatch.Ink.Strokes)
                {
                    bool exist =
                        stroke.ExtendedProperties.DoesPropertyExist(
                        SketchPadControl.ID_OF_STROKE_EXTENDED_PROPERTY_STROKE_SOURCE);

                    strokeCorrectList.Add(new Tuple<int[], Guid[], bool>(
                        stroke.GetPacketData(),
                        stroke.PacketDescription,
                        exist)
                    );
                }

                if (strokeCorrectList.Exists((tuple) =>
                    !(tuple.Item2.Contains(PacketProperty.NormalPressure))) ||
                    strokeCorrectList.Exists((tuple) => !tuple.Item3))
                {
                    sketchPadDataPatch.Ink.DeleteStrokes();
                    sketchPadDataPatch.Strokes.Clear();
                    for (int i = 0; i < strokeCorrectList.Count; i++)
                    {
                        m_sketchPadControl.RaiseCreateStrokeEvent(
                            strokeCorrectList[i].Item1, 
                            strokeCorrectList[i].Item2);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live list, so callers see and affect the same instance the rename methods
        /// use.
        /// </summary>
        public virtual List<IACMPControl> GetAllMetaParameterAutomationCurveControl()
        {
            return m_listAllACMPControls;
        }
        #endregion

        #region ** Protected Method **************************************************************
        /// <summary>
        /// Searches recursively but does not descend into a slider panel once found. The Contains
        /// check keeps a panel from being subscribed twice when it is reached again, either on a
        /// later call or through both Controls and AllPages.
        /// </summary>
        protected void AddGameSynthSliderPanelHandling(ControlCollection collection)
        {
            foreach (Control ctrl in collection)
            {
                var gssp = (ctrl as GameSynthSliderPanel);
                if (gssp != null && !m_sliderPanelList.Contains(gssp))
                {
                    gssp.AssignedMetaParamter += gssp_AssignedMetaParamter;
                    m_sliderPanelList.Add(gssp);
                }
                else
                {
                    if (ctrl.Controls.Count != 0)
                    {
                        AddGameSynthSliderPanelHandling(ctrl.Controls);
                    }
#region Virtual Card EditorPage Handle.
                    // Pages listed by AllPages are searched in addition to the tab control's
                    // ordinary children.
                    var tabControl = (ctrl as GameSynthTabControl);
                    if (tabControl != null)
                    {
                        foreach (Control page in tabControl.AllPages)
                        {
                            AddGameSynthSliderPanelHandling(page.Controls);
                        }
                    }
#endregion
                }
            }
        }

        /// <summary>
        /// During a load, the pad first takes the patch's saved size; in every case the patch then
        /// records the pad's size and DPI, and the strokes are rescaled. Reversing the first two
        /// assignments would overwrite the saved size with the pad's current one.
        /// </summary>
        protected void ShownHelperForEditorWithSketchPad()
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null && m_sketchPadControl != null)
            {
                if (Globals.MainForm.IsLoadingPatch)
                {
                    m_sketchPadControl.InitialSketchPadSize = sketchPadDataPatch.SketchPadSize;
                }
                sketchPadDataPatch.SketchPadSize = m_sketchPadControl.InitialSketchPadSize;
                sketchPadDataPatch.SketchPadDPI = m_sketchPadControl.DPI;
#region PATCH FILE FORMAT
                m_sketchPadControl.RescalingStrokes();
#endregion
            }
        }

        /// <summary>
        /// Uses the first working patch that passes CheckPatchType and implements ISketchPadData:
        /// it copies that patch's ink bytes and strokes locally and syncs the pad's initial size to
        /// it. Both branches break, so the if only decides whether the size is assigned. This needs
        /// m_sketchPadControl to be set.
        /// </summary>
        protected void RemoveFromParentHelperForEditorWithSketchPad()
        {
            foreach (var p in Globals.MainForm.WorkingPatchList)
            {
                if (CheckPatchType(p))
                {
                    var sketchPadDataPatch = p as ISketchPadData;
                    if (sketchPadDataPatch != null)
                    {
                        m_inkData = sketchPadDataPatch.Ink.Save();
                        m_strokeList = new List<Stroke>(sketchPadDataPatch.Strokes);
                        if (sketchPadDataPatch.SketchPadSize != m_sketchPadControl.InitialSketchPadSize)
                        {
                            m_sketchPadControl.InitialSketchPadSize = sketchPadDataPatch.SketchPadSize;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The panel is placed to the right of the pad, and each preset it produces goes through
        /// wpslp_CreateStrokeData; the limit defaults to 0.
        /// </summary>
        protected void AddPresetStrokesPanelToSketchPad(uint maximumStrokesLimit = 0)
        {
            if (m_sketchPadControl != null)
            {
                var wpslp = new WhooshPresetStrokesListPanel();
                wpslp.MaximumStrokesLimit = maximumStrokesLimit;
                m_sketchPadControl.AddExtraControlToRight(wpslp);
                wpslp.CreateStrokeData += wpslp_CreateStrokeData;
                wpslp.Refresh();
            }
        }

        /// <summary>
        /// Stroke sources are refreshed before the event fires, so subscribers see an up-to-date
        /// pad.
        /// </summary>
        protected void RaisePatchInitialized()
        {
            if (m_sketchPadControl != null && Globals.Patch as ISketchPadData != null)
            {
                m_sketchPadControl.UpdateStrokeSources();
            }

            if (PatchInitialized != null)
            {
                PatchInitialized(this);
            }
        }
        #endregion

        #region ** Private Method ****************************************************************
        /// <summary>
        /// Same traversal as the slider walk: a control that implements IACMPControl is recorded
        /// and not searched further, and other controls are searched through their children and tab
        /// pages.
        /// </summary>
        protected void ListingAllACMPControls(ControlCollection collection)
        {
            foreach (Control ctrl in collection)
            {
                var acmp = (ctrl as IACMPControl);
                if (acmp != null)
                {
                    m_listAllACMPControls.Add(acmp);
                }
                else
                {
                    if (ctrl.Controls.Count != 0)
                    {
                        ListingAllACMPControls(ctrl.Controls);
                    }

                    var tabControl = (ctrl as GameSynthTabControl);
                    if (tabControl != null)
                    {
                        foreach (Control page in tabControl.AllPages)
                        {
                            ListingAllACMPControls(page.Controls);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        protected void RaiseCheckCurrentSelectedMetaParameterNameEvent()
        {
            if (CheckCurrentSelectedMetaParameterName != null)
            {
                CheckCurrentSelectedMetaParameterName(this);
            }
        }

        /// <summary>
        /// Switches the play-button images on for each string panel whose parameter is a wave-file
        /// read path with a non-empty value. Panels with empty paths are not switched back.
        /// </summary>
        protected void ResetTextPanelPlayButtonImage()
        {
            foreach (var c in m_allParameterDic.Values)
            {
                var gsstp = c as GameSynthStringPanel;
                if (gsstp != null)
                {
                    var stringParam =
                        Globals.Patch.Parameter_GetInfo(
                        Globals.Patch.Parameter_GetIndex(gsstp.ParameterName))
                        as StringParameter;
                    if (stringParam != null)
                    {
                        if (stringParam.m_stringType == StringType.WaveFileReadPath)
                        {
                            if (stringParam.Value != null &&
                                stringParam.Value.ToString() != string.Empty)
                            {
                                gsstp.SetPlayButtonImages(true);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region ** Event Handler for Other Controls **********************************************
        /// <summary>
        /// The patch is initialized before playback starts, so the synth plays the freshly
        /// initialized state.
        /// </summary>
        void sketchPad_PatchInitialize(SketchPadControl sender)
        {
            Globals.Patch.Initialize(true);
            Globals.Playback.PlaySynth(Globals.Patch);
        }

        /// <summary>
        /// Playback is released rather than cut off, and subscribers are notified only after the
        /// stop call.
        /// </summary>
        void sketchPad_StopSynth(SketchPadControl sender)
        {
            Globals.Playback.StopSynth(Playback.StoppingMode.Release);
            if (SketchPadStopSynth != null)
            {
                SketchPadStopSynth(this);
            }
        }

        /// <summary>
        /// The pad receives the patch's list itself, so its changes affect the patch directly.
        /// </summary>
        void sketchPad_GetStrokes(SketchPadControl sender)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sender.Strokes = sketchPadDataPatch.Strokes;
            }
        }

        /// <summary>
        /// No update is made while the patch has no stroke list yet.
        /// </summary>
        void sketchPad_UpdateSketchPad(SketchPadControl sender)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                if (sketchPadDataPatch.Strokes != null)
                {
                    sender.UpdateStrokePanel(sketchPadDataPatch, true);
                }
            }
        }

        /// <summary>
        /// Replaces the patch's ink with an empty one; the stroke list is not touched here.
        /// </summary>
        void sketchPad_CreateInk(SketchPadControl sender)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.Ink = new Ink();
            }
        }

        /// <summary>
        /// Clears the ink, the patch list and the local list, then saves the now-empty ink, so a
        /// later reattach restores an empty drawing instead of skipping the ink.
        /// </summary>
        void sketchPad_ClearStroke(SketchPadControl sender)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.Ink.DeleteStrokes();
                sketchPadDataPatch.Strokes.Clear();
                m_strokeList.Clear();
                m_inkData = sketchPadDataPatch.Ink.Save();
            }
        }

        /// <summary>
        /// The pad's Y-range bounds are stored in the patch as floats.
        /// </summary>
        void sketchPad_HighestValueChanged(SketchPadControl sender, double value)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.SketchPadMaxY = (float)value;
            }
        }

        void sketchPad_LowestValueChanged(SketchPadControl sender, double value)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.SketchPadMinY = (float)value;
            }
        }

        /// <summary>
        /// Removes the stroke from the ink and from the patch list at the given index. The local
        /// list is trimmed at the same index when that index is in range and is otherwise rebuilt
        /// from the patch list; for example, with two local strokes and index 3, it is rebuilt. The
        /// ink is saved again at the end.
        /// </summary>
        void sketchPad_RemoveStroke(SketchPadControl sender, Stroke strokeToRemove, int removeIndex)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.Ink.DeleteStroke(strokeToRemove);
                sketchPadDataPatch.Strokes.RemoveAt(removeIndex);
                if (removeIndex < m_strokeList.Count)
                {
                    m_strokeList.RemoveAt(removeIndex);
                }
                else
                {
                    m_strokeList = new List<Stroke>(sketchPadDataPatch.Strokes);
                }
                m_inkData = sketchPadDataPatch.Ink.Save();
            }
        }

        /// <summary>
        /// The stroke is created inside the patch's ink; null is returned when the patch holds no
        /// sketch data.
        /// </summary>
        Stroke sketchPad_CreateStroke(SketchPadControl sender, int[] packets, TabletPropertyDescriptionCollection tabletProperties)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                return sketchPadDataPatch.Ink.CreateStroke(packets, tabletProperties);
            }

            return null;
        }

        /// <summary>
        /// The stroke goes into both lists and the saved bytes are refreshed, keeping a reattach in
        /// sync.
        /// </summary>
        void sketchPad_AddStroke(SketchPadControl sender, Stroke stroke)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.Strokes.Add(stroke);
                m_strokeList.Add(stroke);
                m_inkData = sketchPadDataPatch.Ink.Save();
            }
        }

        void sketchPad_SetParameterFromStylus(SketchPadControl sender, float posX, float posY, float pressure)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.SetSketchPadParameterFromStylus(posX, posY, pressure);
            }
        }

        /// <summary>
        /// True only for a WhooshPatch whose spectral model is built from analysis; always false in
        /// the designer, where there is no real patch.
        /// </summary>
        bool sketchPad_CheckWhooshPatchSpectralModelMode(SketchPadControl sender)
        {
            #region VS Designer original code.
            if (DesignMode)
            {
                return false;
            }
            #endregion
            var patch = Globals.Patch as WhooshPatch;
            if (patch != null && patch.SpectralModel.Mode == SpectralModel.SpectrumMode.FromAnalysis)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The pad's Y range comes from the patch, with fixed fallbacks of 10 and 160 when there is
        /// no sketch data.
        /// </summary>
        void sketchPad_GetSketchPadMinYMaxY(SketchPadControl sender, out float sketchMin, out float sketchMax)
        {
            ISketchPadData data = Globals.Patch as ISketchPadData;
            if (data != null)
            {
                sketchMin = data.SketchPadMinY;
                sketchMax = data.SketchPadMaxY;
            }
            else
            {
                sketchMin = 10.0f;
                sketchMax = 160.0f;
            }
        }

        /// <summary>
        /// Every paint runs CorrectionStroke first, so strokes that need it are rebuilt before they
        /// are drawn.
        /// </summary>
        void sketchPad_DrawStrokes(SketchPadControl sender, Graphics g)
        {
            if (DesignMode)
            {
                return;
            }
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                CorrectionStroke();
                sender.DrawStrokesHelper(g, sketchPadDataPatch.Ink.Strokes);
            }
        }

        /// <summary>
        /// Returns null when the current patch holds no sketch data.
        /// </summary>
        Strokes sketchPad_GetStrokesFromInk(SketchPadControl sender)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                return sketchPadDataPatch.Ink.Strokes;
            }

            return null;
        }

        /// <summary>
        /// Each of the checkbox handlers below copies one pad flag into the matching patch
        /// property.
        /// </summary>
        void sketchPad_EnvelopeCheckedChanged(SketchPadControl sender, bool check)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.IsAmpModulatedByEnvelope = check;
            }
        }

        void sketchPad_PressureCheckedChanged(SketchPadControl sender, bool check)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.IsAmpModulatedByPressure = check;
            }
        }

        void sketchPad_PanCheckedChanged(SketchPadControl sender, bool check)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.IsPanModulatedByX = check;
            }
        }

        /// <summary>
        /// Stores the pad's combo box selection in the patch.
        /// </summary>
        void sketchPad_ComboBoxIndexChanged(SketchPadControl sender, int index)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.ComboBoxIndex = index;
            }
        }

        /// <summary>
        /// The image already in the slot is disposed before being replaced, so the patch owns the
        /// stored image until the next replacement. The index must be valid for the patch's image
        /// array.
        /// </summary>
        protected void sketchPad_UpdateBackgroundImage(
            SketchPadControl sender, int index, Image image, string originalPath)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                if (sketchPadDataPatch.UserBackGroundImageData[index].Image != null)
                {
                    sketchPadDataPatch.UserBackGroundImageData[index].Image.Dispose();
                }
                sketchPadDataPatch.UserBackGroundImageData[index] =
                    new SketchPadUserBackgroundImageData
                    {
                        Image = image,
                        OriginalPath = originalPath
                    };
            }
        }

        /// <summary>
        /// The selected index and the stretched image are updated together so they always describe
        /// the same background.
        /// </summary>
        void sketchPad_SelectedBackgroundIndexChanged(SketchPadControl sender, int index)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            if (sketchPadDataPatch != null)
            {
                sketchPadDataPatch.SelectedUserBackgroundIndex = index;
                sketchPadDataPatch.StretchedUserBackgroundImage
                    = sender.GetStrechedBackgroundImage();
            }
        }

        /// <summary>
        /// The stretched background depends on the pad's size, so it is recomputed on every resize.
        /// </summary>
        void sketchPad_SizeChanged(object sender, EventArgs e)
        {
            var sketchPadDataPatch = Globals.Patch as ISketchPadData;
            var skp = sender as SketchPadControl;
            if (sketchPadDataPatch != null && skp != null)
            {
                sketchPadDataPatch.StretchedUserBackgroundImage = skp.GetStrechedBackgroundImage();
            }
        }

        /// <summary>
        /// Stores the chosen stroke color in the patch.
        /// </summary>
        void sketchPad_StrokeColorChanged(SketchPadControl sender, Color strokeColor)
        {
            var ispd = Globals.Patch as ISketchPadData;
            if (ispd != null)
            {
                ispd.StrokeColor = strokeColor;
            }
        }
        #endregion

        #region ** Event Handler for GameSynthSliderPanel ****************************************
        /// <summary>
        /// Forwards a slider's meta-parameter assignment to the editor-level event.
        /// </summary>
        void gssp_AssignedMetaParamter(GameSynthSliderPanel sender)
        {
            if (CheckCurrentSelectedMetaParameterName != null)
            {
                CheckCurrentSelectedMetaParameterName(this);
            }
        }
        #endregion

        #region ** Event Handler for WhooshPresetStrokesListPanel ********************************
        void wpslp_CreateStrokeData(
            WhooshPresetStrokesListPanel sender, 
            WhooshPresetStrokesListPanel.StrokeData data)
        {
            // Playback is stopped at once before the preset strokes replace the drawing. This step
            // is skipped when the engine is idle.
            if (Globals.Playback.EngineMode != Playback.Mode.Idle)
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                // The playing flag is cleared together with the immediate stop.
                Globals.Patch.IsPlaying = false;
            }
            // The preset is applied whether or not playback had to be stopped.
            CreatePresetStrokeData(data);
        }
        #endregion
    }
}
