/*
 * Builds the behaviour of the small square buttons that attach automation curves and
 * meta-parameters to a parameter control. Assignments arrive by dropping a string onto a button or
 * through a context menu that is rebuilt each time it opens. Every operation walks up the button's
 * Parent chain to the nearest IACMPControl, which holds the parameter name, the assigned curve
 * name and the assigned meta-parameter names, and which receives a callback after each change.
 * Each change updates that control and Globals.Patch, swaps the button's fore images, repaints it,
 * and then notifies the control. A static field remembers which button's menu was built last, so
 * menu-item handlers know which button to act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Controls;
using GameSynth.Data;



namespace GameSynth
{
    public static class ACMPControlUtils
    {


        /// <summary>
        /// These four getters supply the automation curve button's fore images. Setup uses the Hot
        /// image for the pressed state; the Pressed image is applied only by AssignAutomationCurve
        /// once a curve is attached.
        /// </summary>
        public static System.Drawing.Image AutomationCurveButtonDisabled
        {
            get
            {
                return GameSynth.Properties.Resources.GSBTN_AutomationCurve_Disabled;
            }
        }
        public static System.Drawing.Image AutomationCurveButtonHot
        {
            get
            {
                return GameSynth.Properties.Resources.GSBTN_AutomationCurve_Hot;
            }
        }
        public static System.Drawing.Image AutomationCurveButtonNormal
        {
            get
            {
                return GameSynth.Properties.Resources.GSBTN_AutomationCurve_Normal;
            }
        }
        public static System.Drawing.Image AutomationCurveButtonPressed
        {
            get
            {
                return GameSynth.Properties.Resources.GSBTN_AutomationCurve_Pressed;
            }
        }
        /// <summary>
        /// These are the meta-parameter counterparts of the images above.
        /// MetaParameterButtonPressed is applied only after at least one meta-parameter has been
        /// assigned.
        /// </summary>
        public static System.Drawing.Image MetaParameterButtonDisabled
        {
            get
            {
                return GameSynth.Properties.Resources.GSBTN_MetaParameter_Disabled;
            }
        }
        public static System.Drawing.Image MetaParameterButtonHot
        {
            get
            {
                return GameSynth.Properties.Resources.GSBTN_MetaParameter_Hot;
            }
        }
        public static System.Drawing.Image MetaParameterButtonNormal
        {
            get
            {
                return GameSynth.Properties.Resources.GSBTN_MetaParameter_Normal;
            }
        }
        public static System.Drawing.Image MetaParameterButtonPressed
        {
            get
            {
                return GameSynth.Properties.Resources.GSBTN_MetaParameter_Pressed;
            }
        }
        /// <summary>
        /// The ExtraPaint handlers index these arrays by a meta-parameter's or curve's ColorIndex.
        /// Their length equals the shared palette, so a ColorIndex outside 0..palette length-1
        /// throws IndexOutOfRangeException while painting.
        /// </summary>
        public static System.Drawing.Image[] MetaParameter_M_Images;
        public static System.Drawing.Image[] AutomationCurve_A_Images;
        /// <summary>
        /// The static constructor runs once, before the first use of any member of this class. It
        /// makes one tinted copy of each overlay per palette colour. For example, an 8-colour
        /// palette gives 8 M images and 8 A images, where index i is tinted with colour i.
        /// </summary>
        static ACMPControlUtils()
        {
            MetaParameter_M_Images = new System.Drawing.Image[GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length];
            AutomationCurve_A_Images = new System.Drawing.Image[GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length];
            for (int i = 0;i < GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length;++i) {
                System.Drawing.Color color = GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE[i];
                MetaParameter_M_Images[i] = GUIUtils.CreateColorTranslatedImage(GameSynth.Properties.Resources.GSBTN_MetaParameter_M_Light, color);
                AutomationCurve_A_Images[i] = GUIUtils.CreateColorTranslatedImage(GameSynth.Properties.Resources.GSBTN_AutomationCurve_A_Light, color);
            }
        }

        /// <summary>
        /// Call this once per button. Calling it again adds every handler a second time and
        /// replaces the context menu. Without AllowDrop the drag handlers below never fire.
        /// </summary>
        public static void SetupAutomationCurveButton(GameSynthButton automationCurveButton)
        {
            automationCurveButton.AllowDrop = true;
            automationCurveButton.FocusedRectangleColor = System.Drawing.Color.White;
            automationCurveButton.FocusedRectanglePadding = new Padding(0,0,1,1);
            automationCurveButton.Kind = GameSynthButton.ButtonKind.UserSetting;
            automationCurveButton.Size = new System.Drawing.Size(23, 23);
            automationCurveButton.ForeDisabledImage = ACMPControlUtils.AutomationCurveButtonDisabled;
            automationCurveButton.ForeHotImage = ACMPControlUtils.AutomationCurveButtonHot;
            automationCurveButton.ForeNomalImage = ACMPControlUtils.AutomationCurveButtonNormal;
            automationCurveButton.ForePressedImage = ACMPControlUtils.AutomationCurveButtonHot;
            // On Click, the curve editor opens only when a curve is assigned. ExtraPaint draws the
            // "A" overlay on top of whichever fore image is current.
            automationCurveButton.Click += new EventHandler(automationCurveButton_Click);
            automationCurveButton.ExtraPaint += new GameSynthButton.GameSynthButtonExtraPaintEventHanlder(automationCurveButton_ExtraPaint);

            automationCurveButton.DragEnter += new DragEventHandler(automationCurveButton_DragEnter);
            automationCurveButton.DragDrop += new DragEventHandler(automationCurveButton_DragDrop);

            // The menu is created empty. cmsAutomationCurve_Opening refills it on every opening,
            // so it always reflects the patch's current list of curves.
            NewGameSynthContextMenuStrip cms = new NewGameSynthContextMenuStrip();
            cms.Opening += new CancelEventHandler(cmsAutomationCurve_Opening);
            automationCurveButton.ContextMenuStrip = cms;
        }
        /// <summary>
        /// Resets the images, clears the curve name on the owning control, tells the patch to
        /// unassign by parameter name, and then notifies the control. The button must have a
        /// Parent, because the ancestor walk dereferences it. This is also reached through
        /// ACMPControlExt.
        /// </summary>
        public static void UnassignAutomationCurve(GameSynthButton button)
        {
            button.ForeHotImage = AutomationCurveButtonHot;
            button.ForeNomalImage = AutomationCurveButtonNormal;
            button.ForePressedImage = AutomationCurveButtonHot;
            // Repainting makes ExtraPaint redraw the overlay for the now-empty curve name.
            button.Invalidate();
            SetAssignedAutomationCurveName(button.Parent, string.Empty);
            Globals.Patch.AutomationCurve_Unassign(GetParameterName(button.Parent));
            InvokeAutomationCurveUnassignedAction(button.Parent);
        }
        /// <summary>
        /// Mirrors SetupAutomationCurveButton, but with the meta-parameter images, click handler,
        /// drag handlers and menu-opening handler.
        /// </summary>
        public static void SetupMetaParameterButton(GameSynthButton metaParameterButton)
        {
            metaParameterButton.AllowDrop = true;
            metaParameterButton.FocusedRectangleColor = System.Drawing.Color.White;
            metaParameterButton.FocusedRectanglePadding = new Padding(0, 0, 1, 1);
            metaParameterButton.Kind = GameSynthButton.ButtonKind.UserSetting;
            metaParameterButton.Size = new System.Drawing.Size(23, 23);
            metaParameterButton.ForeDisabledImage = ACMPControlUtils.MetaParameterButtonDisabled;
            metaParameterButton.ForeHotImage = ACMPControlUtils.MetaParameterButtonHot;
            metaParameterButton.ForeNomalImage = ACMPControlUtils.MetaParameterButtonNormal;
            metaParameterButton.ForePressedImage = ACMPControlUtils.MetaParameterButtonHot;
            metaParameterButton.Click += new EventHandler(metaParameterButton_Click);
            metaParameterButton.ExtraPaint += new GameSynthButton.GameSynthButtonExtraPaintEventHanlder(metaParameterButton_ExtraPaint);

            metaParameterButton.DragEnter += new DragEventHandler(metaParameterButton_DragEnter);
            metaParameterButton.DragDrop += new DragEventHandler(metaParameterButton_DragDrop);

            NewGameSynthContextMenuStrip cms = new NewGameSynthContextMenuStrip();
            cms.Opening += new CancelEventHandler(cmsMetaParameter_Opening);
            metaParameterButton.ContextMenuStrip = cms;
        }
        /// <summary>
        /// Removes one meta-parameter from this button's parameter. It throws
        /// NullReferenceException when the name is not in the owning control's list, or when the
        /// patch has no meta-parameter by that name.
        /// </summary>
        public static void UnassignMetaParameter(string metaParameterName, GameSynthButton button)
        {
            List<string> metaParameterNames = ACMPControlUtils.GetAssignedMetaParameterNames(button.Parent);
            if (!metaParameterNames.Contains(metaParameterName))
                throw new NullReferenceException();
            string parameterName = ACMPControlUtils.GetParameterName(button.Parent);
            MetaParameter mp = Globals.Patch.MetaParameter_Get(metaParameterName);
            if (mp != null) {
                // Single throws if the meta-parameter holds more than one variation for this
                // parameter. When no variation exists, the patch is left untouched, but the name
                // is still removed from the list below.
                if (mp.Variations.Exists(pv => pv.ParameterName == parameterName)) {
                    ParameterVariation pv = mp.Variations.Single(pv_ => pv_.ParameterName == parameterName);
                    mp.Variations.Remove(pv);
                    Globals.Patch.IsModified = true;
                    Globals.Patch.MetaParameter_Set(metaParameterName, mp);
                }
            }
            else
                throw new NullReferenceException();
            metaParameterNames.Remove(metaParameterName);
            // The images revert only when the last name is gone. For example, going from [A,B] to
            // [B] keeps the assigned images but repaints, because the overlay changes from the
            // untinted multi image to B's colour. Going from three names to two skips the repaint,
            // since the overlay stays the same.
            if (metaParameterNames.Count == 0) {
                button.ForeHotImage = ACMPControlUtils.MetaParameterButtonHot;
                button.ForeNomalImage = ACMPControlUtils.MetaParameterButtonNormal;
                button.ForePressedImage = ACMPControlUtils.MetaParameterButtonHot;
            }
            if (metaParameterNames.Count <= 1)
                button.Invalidate();
            // The same callback reports both additions and removals of meta-parameters.
            InvokeMetaParameterAssignedAction(button.Parent);
        }

        #region Apply Automation Curve
        /// <summary>
        /// Builds the curve menu. The Assign submenu lists every curve except the one currently
        /// assigned, and Unassign appears only when a curve is assigned. For example, with curves
        /// X, Y and Z and Y assigned, the menu is Assign (X, Z) followed by Unassign.
        /// </summary>
        private static void SetupAutomationCurveContextMenu(NewGameSynthContextMenuStrip cms)
        {
            string assigned = GetAssignedAutomationCurveName(cms.SourceControl.Parent);
            cms.Items.Clear();
            NewGameSynthToolStripMenuItem assignItem = GUIUtils.GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Assign");
            List<GameSynthToolStripDropDownButton> assignButtonList = new List<GameSynthToolStripDropDownButton>();
            List<string> automationCurveNames = Globals.Patch.AutomationCurve_GetNames();
            foreach (var acName in automationCurveNames) {
                if (acName == assigned)
                    continue;
                GameSynthToolStripDropDownButton tsddbAssignCurve = GUIUtils.GetToolStripDropDownItemFromType<GameSynthToolStripDropDownButton>(acName);
                tsddbAssignCurve.Click += new EventHandler(tsddbAssignCurve_Click);
                assignButtonList.Add(tsddbAssignCurve);
            }
            // When the only curve is the assigned one, no Assign item is added, and the menu holds
            // just Unassign.
            if (assignButtonList.Count != 0) {
                // Every entry is set to the widest entry's width, so the submenu renders with
                // uniform widths.
                assignButtonList.ForEach(btn => btn.Width = assignButtonList.Max(btnWM => btnWM.Width));
                GameSynthToolStripDropDown dd_curve = new GameSynthToolStripDropDown();
                dd_curve.Items.AddRange(assignButtonList.ToArray());
                assignItem.DropDown = dd_curve;
                assignItem.Width += assignItem.Height;
                cms.Items.Add(assignItem);
            }
            
            if (string.Empty != assigned) {
                NewGameSynthToolStripMenuItem unassignItem = GUIUtils.GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Unassign");
                unassignItem.Click += new EventHandler(unassignItem_Click);
                cms.Items.Add(unassignItem);
            }
            GUIUtils.AdjustmentContextMenuStripSize(cms, false);
            // The item click handlers receive only the menu item as sender, so the target button
            // is stored here. Opening always runs before any item can be clicked, so this is set
            // in time.
            currentContextMenuOpenedSourceControl = (GameSynthButton)cms.SourceControl;
        }
        /// <summary>
        /// Each meta-parameter lands in exactly one submenu. It goes under Unassign when the patch
        /// says it targets this parameter, and under Assign otherwise. This split follows the
        /// patch's targets, not the control's own name list.
        /// </summary>
        private static void SetupMetaParameterContextMenu(NewGameSynthContextMenuStrip cms)
        {

            cms.Items.Clear();

            List<GameSynthToolStripDropDownButton> assignButtonList = new List<GameSynthToolStripDropDownButton>();
            List<GameSynthToolStripDropDownButton> unassignButtonList = new List<GameSynthToolStripDropDownButton>();

            string paramName = ACMPControlUtils.GetParameterName(cms.SourceControl.Parent);
            foreach (var mpName in Globals.Patch.MetaParameter_GetNames()) {
                // For example, if M1 targets this parameter and M2 does not, the menu becomes
                // Assign (M2), Assign all, Unassign (M1), Unassign all.
                if (Globals.Patch.MetaParameter_GetTargets(mpName).Contains(paramName)) {
                    GameSynthToolStripDropDownButton tsddbUnassignMetaParam = GUIUtils.GetToolStripDropDownItemFromType<GameSynthToolStripDropDownButton>(mpName);
                    tsddbUnassignMetaParam.Click += new EventHandler(tsddbUnassignMetaParam_Click);
                    unassignButtonList.Add(tsddbUnassignMetaParam);
                }
                else {
                    GameSynthToolStripDropDownButton tsddbAssignMetaParam = GUIUtils.GetToolStripDropDownItemFromType<GameSynthToolStripDropDownButton>(mpName);
                    tsddbAssignMetaParam.Click += new EventHandler(tsddbAssignMetaParam_Click);
                    assignButtonList.Add(tsddbAssignMetaParam);
                }
            }

            if (assignButtonList.Count != 0) {
                assignButtonList.ForEach(btn => btn.Width = assignButtonList.Max(btnWM => btnWM.Width));
                GameSynthToolStripDropDown dd_curve = new GameSynthToolStripDropDown();
                dd_curve.Items.AddRange(assignButtonList.ToArray());
                NewGameSynthToolStripMenuItem assignItem = GUIUtils.GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Assign");
                assignItem.DropDown = dd_curve;
                assignItem.Width += assignItem.Height;
                cms.Items.Add(assignItem);

                // "Assign all" appears only when at least one meta-parameter is still unassigned.
                // Likewise, "Unassign all" below appears only when at least one is assigned.
                NewGameSynthToolStripMenuItem assignAllItem = GUIUtils.GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Assign all");
                assignAllItem.Click += new EventHandler(assignAllMetaParameters_Click);
                cms.Items.Add(assignAllItem);
            }
            if (unassignButtonList.Count != 0) {
                unassignButtonList.ForEach(btn => btn.Width = unassignButtonList.Max(btnWM => btnWM.Width));
                GameSynthToolStripDropDown dd_curve = new GameSynthToolStripDropDown();
                dd_curve.Items.AddRange(unassignButtonList.ToArray());
                NewGameSynthToolStripMenuItem unassignItem = GUIUtils.GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Unassign");
                unassignItem.DropDown = dd_curve;
                unassignItem.Width += unassignItem.Height;
                cms.Items.Add(unassignItem);

                NewGameSynthToolStripMenuItem unassignAllItem = GUIUtils.GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>("Unassign all");
                unassignAllItem.Click += new EventHandler(unassignAllMetaParameters_Click);
                cms.Items.Add(unassignAllItem);
            }
            GUIUtils.AdjustmentContextMenuStripSize(cms, false);
            currentContextMenuOpenedSourceControl = (GameSynthButton)cms.SourceControl;
        }


        /// <summary>
        /// Climbs Parent links until it reaches a control implementing IACMPControl, so a button
        /// nested inside panels still finds its owner. It returns an empty string when no ancestor
        /// qualifies. The other Get, Set and Invoke helpers use the same walk.
        /// </summary>
        private static string GetParameterName(Control buttonParent)
        {
            if (buttonParent as IACMPControl != null)
                return (((IACMPControl)buttonParent).ParameterName);
            else if (buttonParent.Parent != null)
                return GetParameterName(buttonParent.Parent);
            return string.Empty;
        }
        /// <summary>
        /// An empty string means no curve is assigned. The click handler and the menu builder both
        /// compare against string.Empty.
        /// </summary>
        private static string GetAssignedAutomationCurveName(Control buttonParent)
        {
            if (buttonParent as IACMPControl != null)
                return (((IACMPControl)buttonParent).AssignDestinationAutomationCurveName);
            else if (buttonParent.Parent != null)
                return GetAssignedAutomationCurveName(buttonParent.Parent);
            return string.Empty;
        }
        /// <summary>
        /// When no ancestor implements IACMPControl, the name is silently dropped.
        /// </summary>
        private static void SetAssignedAutomationCurveName(Control buttonParent, string automationCurveName)
        {
            if (buttonParent as IACMPControl != null)
                ((IACMPControl)buttonParent).AssignDestinationAutomationCurveName = automationCurveName;
            else if (buttonParent.Parent != null)
                SetAssignedAutomationCurveName(buttonParent.Parent, automationCurveName);
        }
        /// <summary>
        /// Lets the owning control react after a curve has been attached.
        /// </summary>
        private static void InvokeAutomationCurveAssignedAction(Control buttonParent)
        {
            if (buttonParent as IACMPControl != null)
                ((IACMPControl)buttonParent).AutomationCurveAssignedAction();
            else if (buttonParent.Parent != null)
                InvokeAutomationCurveAssignedAction(buttonParent.Parent);
        }
        private static void InvokeAutomationCurveUnassignedAction(Control buttonParent)
        {
            if (buttonParent as IACMPControl != null)
                ((IACMPControl)buttonParent).AutomationCurveUnassignedAction();
            else if (buttonParent.Parent != null)
                InvokeAutomationCurveUnassignedAction(buttonParent.Parent);
        }
        /// <summary>
        /// Refuses with a message unless the engine is idle. Re-assigning the same curve does
        /// nothing. Otherwise it updates the control, then the patch, then the image, then repaints
        /// and notifies. The button must be a GameSynthButton, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private static void AssignAutomationCurve(string automationCurveName, Control button)
        {
            if (Globals.Playback.EngineMode != Playback.Mode.Idle) {
                GameSynthMessageBox.Show(button, "You cannot add an automation curve while playing.", "Unable to do it", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }
            if (GetAssignedAutomationCurveName(button.Parent) == automationCurveName)
                return;
            SetAssignedAutomationCurveName(button.Parent, automationCurveName);
            Globals.Patch.AutomationCurve_Assign(automationCurveName, GetParameterName(button.Parent));
            ((GameSynthButton)button).ForePressedImage = ACMPControlUtils.AutomationCurveButtonPressed;
            button.Invalidate();
            InvokeAutomationCurveAssignedAction(button.Parent);
        }
        #endregion

        #region Apply MetaParameter
        /// <summary>
        /// When no ancestor is an IACMPControl, this returns a fresh empty list, so adding to it
        /// changes nothing stored.
        /// </summary>
        private static List<string> GetAssignedMetaParameterNames(Control buttonParent)
        {
            if (buttonParent as IACMPControl != null)
                return (((IACMPControl)buttonParent).AssignDestinationMetaParameters);
            else if (buttonParent.Parent != null)
                return GetAssignedMetaParameterNames(buttonParent.Parent);
            return new List<string>();
        }
        /// <summary>
        /// Refuses during playback and ignores duplicates. Otherwise it adds the name to the
        /// control's list and a default variation for this parameter to the patch's meta-parameter,
        /// marking the patch modified. It throws NullReferenceException when the patch lacks that
        /// meta-parameter.
        /// </summary>
        private static void AssignMetaParameter(string metaParameterName, Control button)
        {
            if (Globals.Playback.EngineMode != Playback.Mode.Idle) {
                GameSynthMessageBox.Show(button, "You cannot add a meta-parameter while playing.", "Unable to do it", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                return;
            }

            List<string> assigned = GetAssignedMetaParameterNames(button.Parent);
            if (assigned.Contains(metaParameterName))
                return;

            assigned.Add(metaParameterName);
            MetaParameter mp = Globals.Patch.MetaParameter_Get(metaParameterName);
            if (mp != null) {
                mp.Variations.Add(ParameterVariation.GetDefault(GetParameterName(button.Parent)));
                Globals.Patch.IsModified = true;
                Globals.Patch.MetaParameter_Set(metaParameterName, mp);
            }
            else
                throw new NullReferenceException();
            ((GameSynthButton)button).ForePressedImage = ACMPControlUtils.MetaParameterButtonPressed;
            button.Invalidate();
            InvokeMetaParameterAssignedAction(button.Parent);
        }
        private static void InvokeMetaParameterAssignedAction(Control buttonParent)
        {
            if (buttonParent as IACMPControl != null)
                ((IACMPControl)buttonParent).MetaParameterAssignedAction();
            else if (buttonParent.Parent != null)
                InvokeMetaParameterAssignedAction(buttonParent.Parent);
        }
        #endregion

        #region Automation Curve
        /// <summary>
        /// Clicking an unassigned button does nothing. The sender must be a GameSynthButton for
        /// anything to happen.
        /// </summary>
        private static void automationCurveButton_Click(object sender, EventArgs e)
        {
            GameSynthButton btn = sender as GameSynthButton;
            if (btn != null) {
                string acName = GetAssignedAutomationCurveName(btn.Parent);
                if (acName != string.Empty)
                    GUIUtils.ShowAutomationCurveEditForm(btn, acName);
            }
        }
        /// <summary>
        /// Draws the "A" overlay tinted with the curve's ColorIndex when the patch knows the named
        /// curve, and the dark overlay otherwise. Nothing is drawn while Globals.Patch is null.
        /// </summary>
        private static void automationCurveButton_ExtraPaint(GameSynthButton sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (Globals.Patch != null) {
                string acName = GetAssignedAutomationCurveName(sender.Parent);
                AutomationCurve ac = Globals.Patch.AutomationCurve_Get(acName);
                if (ac != null)
                    e.Graphics.DrawImage(ACMPControlUtils.AutomationCurve_A_Images[ac.ColorIndex], sender.ClientRectangle);
                else
                    e.Graphics.DrawImage(GameSynth.Properties.Resources.GSBTN_AutomationCurve_A_Dark, sender.ClientRectangle);
            }
        }
        /// <summary>
        /// Effect starts as None, so everything is refused except string data containing the
        /// ItemKind name "AutomationCurve". For example, "AutomationCurve Reverb" is accepted as a
        /// copy.
        /// </summary>
        private static void automationCurveButton_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(typeof(string))
                && ((string)e.Data.GetData(typeof(string))).Contains(Enum.GetName(typeof(PatchInfoPanel.ItemKind), PatchInfoPanel.ItemKind.AutomationCurve)))
                e.Effect = DragDropEffects.Copy;
        }
        /// <summary>
        /// Stripping the prefix and its trailing space yields the curve name. For example,
        /// "AutomationCurve Reverb" becomes "Reverb".
        /// </summary>
        private static void automationCurveButton_DragDrop(object sender, DragEventArgs e)
        {
            AssignAutomationCurve(((string)e.Data.GetData(typeof(string))).Replace(Enum.GetName(typeof(PatchInfoPanel.ItemKind), PatchInfoPanel.ItemKind.AutomationCurve) + " ", string.Empty), (Control)sender);
        }
        #endregion

        #region Meta-Parameter
        /// <summary>
        /// Opens the editor with every assigned meta-parameter name. With none assigned, the click
        /// does nothing.
        /// </summary>
        private static void metaParameterButton_Click(object sender, EventArgs e)
        {
            GameSynthButton btn = sender as GameSynthButton;
            if (btn != null) {
                List<string> mpNames = GetAssignedMetaParameterNames(btn.Parent);
                if (mpNames != null && mpNames.Count != 0)
                    GUIUtils.ShowMetaParameterEditForm(btn, mpNames.ToArray());
            }
        }
        /// <summary>
        /// With more than one assignment, the untinted light M is drawn. With exactly one, the M is
        /// tinted by that meta-parameter's ColorIndex, or nothing is drawn if the patch lacks it.
        /// With none, the dark M is drawn.
        /// </summary>
        private static void metaParameterButton_ExtraPaint(GameSynthButton sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (Globals.Patch != null) {
                List<string> mpNames = GetAssignedMetaParameterNames(sender.Parent);
                if (mpNames.Count > 1)
                    e.Graphics.DrawImage(GameSynth.Properties.Resources.GSBTN_MetaParameter_M_Light, sender.ClientRectangle);
                else if (mpNames.Count == 1) {
                    MetaParameter mp = Globals.Patch.MetaParameter_Get(mpNames.First());
                    if (mp != null)
                        e.Graphics.DrawImage(ACMPControlUtils.MetaParameter_M_Images[mp.ColorIndex], sender.ClientRectangle);
                }
                else
                    e.Graphics.DrawImage(GameSynth.Properties.Resources.GSBTN_MetaParameter_M_Dark, sender.ClientRectangle);
            }
        }
        /// <summary>
        /// Unlike the curve handler, Effect is left as it was when the data holds no string.
        /// </summary>
        private static void metaParameterButton_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(string))) {
                if (((string)e.Data.GetData(typeof(string))).Contains(Enum.GetName(typeof(PatchInfoPanel.ItemKind), PatchInfoPanel.ItemKind.MetaParameter)))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>
        /// For example, "MetaParameter Speed" becomes "Speed" before assignment.
        /// </summary>
        private static void metaParameterButton_DragDrop(object sender, DragEventArgs e)
        {
            AssignMetaParameter(((string)e.Data.GetData(typeof(string))).Replace(Enum.GetName(typeof(PatchInfoPanel.ItemKind), PatchInfoPanel.ItemKind.MetaParameter) + " ", string.Empty), (Control)sender);
        }
        #endregion

        #region Serving context menus
        /// <summary>
        /// Cancels opening when the patch has no curves, so a right-click shows nothing.
        /// Globals.Patch must be non-null here, unlike in the paint handlers.
        /// </summary>
        private static void cmsAutomationCurve_Opening(object sender, CancelEventArgs e)
        {
            if (Globals.Patch.AutomationCurve_GetNumber() == 0) {
                e.Cancel = true;
                return;
            }
            NewGameSynthContextMenuStrip cms = sender as NewGameSynthContextMenuStrip;
            if (cms != null)
                SetupAutomationCurveContextMenu(cms);
            else
                e.Cancel = true;
        }
        /// <summary>
        /// Shared by every button. It holds the button whose menu was built most recently and stays
        /// null until the first menu opens.
        /// </summary>
        private static GameSynthButton currentContextMenuOpenedSourceControl = null;
        /// <summary>
        /// The item's Text serves as the curve name. The item was created from that name in
        /// SetupAutomationCurveContextMenu.
        /// </summary>
        private static void tsddbAssignCurve_Click(object sender, EventArgs e)
        {
            GameSynthToolStripDropDownButton btn = sender as GameSynthToolStripDropDownButton;
            if (btn != null) {
                AssignAutomationCurve(btn.Text, currentContextMenuOpenedSourceControl);
            }
        }
        private static void unassignItem_Click(object sender, EventArgs e)
        {
            UnassignAutomationCurve(currentContextMenuOpenedSourceControl);
        }
        /// <summary>
        /// Applies the same cancel-or-rebuild rule to meta-parameters, based on the patch's count
        /// of meta-parameters.
        /// </summary>
        private static void cmsMetaParameter_Opening(object sender, CancelEventArgs e)
        {
            if (Globals.Patch.MetaParameter_GetNumber() == 0) {
                e.Cancel = true;
                return;
            }
            NewGameSynthContextMenuStrip cms = sender as NewGameSynthContextMenuStrip;
            if (cms != null)
                SetupMetaParameterContextMenu(cms);
            else
                e.Cancel = true;
        }
        private static void tsddbAssignMetaParam_Click(object sender, EventArgs e)
        {
            GameSynthToolStripDropDownButton btn = sender as GameSynthToolStripDropDownButton;
            if (btn != null) {
                AssignMetaParameter(btn.Text, currentContextMenuOpenedSourceControl);
            }
        }
        /// <summary>
        /// The item's Text names the meta-parameter to remove from the remembered button.
        /// </summary>
        private static void tsddbUnassignMetaParam_Click(object sender, EventArgs e)
        {
            GameSynthToolStripDropDownButton btn = sender as GameSynthToolStripDropDownButton;
            if (btn != null) {
                UnassignMetaParameter(btn.Text, currentContextMenuOpenedSourceControl);
            }
        }
        /// <summary>
        /// Adds every patch meta-parameter missing from the control's list, each with a default
        /// variation for this parameter. For example, with patch M1, M2, M3 and list [M2], the list
        /// becomes [M2, M1, M3].
        /// </summary>
        private static void assignAllMetaParameters_Click(object sender, EventArgs e)
        {
            List<string> assigned = GetAssignedMetaParameterNames(currentContextMenuOpenedSourceControl.Parent);
            string paramName = GetParameterName(currentContextMenuOpenedSourceControl.Parent);
            foreach (var mpName in Globals.Patch.MetaParameter_GetNames()) {
                if (!assigned.Contains(mpName)) {
                    assigned.Add(mpName);
                    MetaParameter mp = Globals.Patch.MetaParameter_Get(mpName);
                    if (mpName != null) {
                        mp.Variations.Add(ParameterVariation.GetDefault(paramName));
                        Globals.Patch.IsModified = true;
                        Globals.Patch.MetaParameter_Set(mpName, mp);
                    }
                    else
                        throw new NullReferenceException();
                }
            }
            // Only the pressed image changes here, matching AssignMetaParameter. Hot and Normal
            // keep their current values.
            currentContextMenuOpenedSourceControl.ForePressedImage = ACMPControlUtils.MetaParameterButtonPressed;
            currentContextMenuOpenedSourceControl.Invalidate();
            InvokeMetaParameterAssignedAction(currentContextMenuOpenedSourceControl.Parent);
        }
        /// <summary>
        /// For each patch meta-parameter in the control's list, this removes its variation for this
        /// parameter and drops the name. Names in the list that the patch no longer holds are kept,
        /// so the count can stay above zero and the assigned images remain.
        /// </summary>
        private static void unassignAllMetaParameters_Click(object sender, EventArgs e)
        {
            List<string> assigned = GetAssignedMetaParameterNames(currentContextMenuOpenedSourceControl.Parent);
            string parameterName = GetParameterName(currentContextMenuOpenedSourceControl.Parent);
            foreach (var mpName in Globals.Patch.MetaParameter_GetNames()) {
                if (assigned.Contains(mpName)) {
                    MetaParameter mp = Globals.Patch.MetaParameter_Get(mpName);
                    if (mp != null) {
                        if (mp.Variations.Exists(pv => pv.ParameterName == parameterName)) {
                            ParameterVariation pv = mp.Variations.Single(pv_ => pv_.ParameterName == parameterName);
                            mp.Variations.Remove(pv);
                            Globals.Patch.IsModified = true;
                            Globals.Patch.MetaParameter_Set(mpName, mp);
                        }
                    }
                    else
                        throw new NullReferenceException();
                    assigned.Remove(mpName);
                }
            }
            // For example, with patch M1, M2 and list [M1, X], X stays, the count is 1, and the
            // images are not reset.
            if (0 == assigned.Count) {
                currentContextMenuOpenedSourceControl.ForeHotImage = ACMPControlUtils.MetaParameterButtonHot;
                currentContextMenuOpenedSourceControl.ForeNomalImage = ACMPControlUtils.MetaParameterButtonNormal;
                currentContextMenuOpenedSourceControl.ForePressedImage = ACMPControlUtils.MetaParameterButtonHot;
            }

            currentContextMenuOpenedSourceControl.Invalidate();
            InvokeMetaParameterAssignedAction(currentContextMenuOpenedSourceControl.Parent);
        }
        #endregion

    }
    /// <summary>
    /// Lets an owning control remove its own assignments through its buttons. Each button's Parent
    /// chain must lead back to an IACMPControl, normally the control itself.
    /// </summary>
    public static class ACMPControlExt
    {
        public static void UnassignAutomationCurve(this IACMPControl me)
        {
            // Delegates to the same path as the Unassign menu item, including the patch update and
            // the callback.
            ACMPControlUtils.UnassignAutomationCurve(me.AutomationCurveButton);
        }
        public static void UnassignMetaParameter(this IACMPControl me, string metaParameterName)
        {
            // Throws NullReferenceException under the same conditions as UnassignMetaParameter.
            ACMPControlUtils.UnassignMetaParameter(metaParameterName, me.MetaParameterButton);
        }
    }
}
