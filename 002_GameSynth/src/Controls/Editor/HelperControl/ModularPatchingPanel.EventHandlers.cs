/*
 * Handles user actions in the modular patch editor: context menus for the canvas, wires and
 * modules, the utility button panel, the signal analyzer and the timeline editor. Many handlers
 * get the current patch from Globals.Patch as a ModularPatch and return early when it is another
 * kind. They then change modules, wires, notes or view state and call Refresh to redraw.
 * Context-menu handlers depend on state recorded before the menu opened: m_lastModuleIdPlugNameSet
 * names the module and plug under the pointer, and m_posOpenContextMenuStrip holds the point where
 * the menu appeared. Edits mark the patch modified through RaiseIsModifiedFlag or IsModified, and
 * other results go out through events such as UpdateRandomRanges and ModuleDurationMatching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using GameSynth.Data;
using GameSynth.Data.Patches;
using GameSynth.Data.Patches.Modular;
using System.Diagnostics;
using GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel;
using System.Windows.Forms.VisualStyles;
using System.Globalization;

namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class ModularPatchingPanel : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Hotkey event of contextual menu
        /// </summary>
        private void m_cmsEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // This mode field is separate from m_keyInputMode, which the utility panel handler
            // uses, so keys typed while the edit menu is open are read in their own mode.
            switch (m_keyInputModeForEditContextMenu)
            {
                case KeyInputMode.None:
                    // In None mode the key is tried as a menu hotkey. When
                    // CheckInputNoneModeForEditContextMenuKeyDown accepts it, the key is consumed
                    // and the menu closes; otherwise the menu handles the key as usual.
                    if (CheckInputNoneModeForEditContextMenuKeyDown(e.KeyCode))
                    {
                        e.Handled = true;
                        m_cmsEdit.Close();
                    }
                    break;

                case KeyInputMode.AddModule:
                    // AddModule mode lasts for one key only. The mode is reset before that key is
                    // used to pick a module, so the next key press is read as a hotkey again,
                    // whether or not a module matched.
                    m_keyInputModeForEditContextMenu = KeyInputMode.None;
                    AddModuleFromShortCutKey(e.KeyCode);
                    e.Handled = true;
                    break;

                default:
                    //Do nothing
                    break;
            }

            return;
        }

        /// <summary>
        /// Call the KeyDown event of context menu manually for hotkey
        /// </summary>
        private void m_cmsEdit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Home is handled here, at the preview stage, and only while the move-to-center item
            // is enabled, so the hotkey cannot run a command that the menu shows as disabled.
            if (m_keyInputModeForEditContextMenu == KeyInputMode.None &&
                e.KeyCode.Equals(Keys.Home) &&
                m_tsmiMoveToCenter.Enabled)
            {
                if (CheckInputNoneModeForEditContextMenuKeyDown(e.KeyCode))
                {
                    e.IsInputKey = true;
                    m_cmsEdit.Close();
                }
            }
        }

        /// <summary>
        /// hide the tooltip
        /// </summary>
        private void m_cmsWires_Opening(object sender, CancelEventArgs e)
        {
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                return;
            }

            //hide the tooltip
            this.m_bShowToolTip = false;
            // The tooltip state is cleared and redrawn before the menu appears, so a hover tooltip
            // is not left painted under the menu.
            this.m_strFakeToolTipText = string.Empty;
            Refresh();
            //change the cursor to default
            Cursor = Cursors.Default;

            // Both disconnect items start disabled. They are enabled below only when the module
            // recorded under the pointer still exists in the patch, is selected, and has at least
            // one wire.
            m_tsmiDisconnectSingleWire.Enabled = false;
            m_tsmiDisconnectWiresFromPlug.Enabled = false;

            if (modularPatch.ModuleInstances.ContainsKey(m_lastModuleIdPlugNameSet.ModuleId) &&
                modularPatch.ModuleInstances[m_lastModuleIdPlugNameSet.ModuleId].Selected &&
                modularPatch.Wires.Exists((Wire wire) => wire.HasModuleId(m_lastModuleIdPlugNameSet.ModuleId)))
            {
                //Connected wires
                List<Wire> connectedWireList = GetConnectedWireList(modularPatch);

                // An empty list from GetConnectedWireList leaves both items disabled.
                if (connectedWireList.Count != 0)
                {
                    m_tsmiDisconnectSingleWire.Enabled = true;

                    //If the length is not zero, connectedWireList has at least one Wire instance
                    m_tsmiDisconnectSingleWire.AlwaysDrawArrow = false;

                    // The previous drop-down is disposed so that entries built for an earlier wire
                    // list do not carry over to this opening.
                    m_tsmiDisconnectSingleWire.DropDown.Dispose();
                    m_tsmiDisconnectSingleWire.DropDown = null;
                    // With exactly one wire, the item itself is the action: the wire is carried in
                    // Tag, and the click handler passes the item to DisconnectSingleWire.
                    m_tsmiDisconnectSingleWire.Tag = connectedWireList.First();
                    // The click handler is detached first so it is attached only once, and it is
                    // detached again when several wires are found.
                    m_tsmiDisconnectSingleWire.Click -= m_tsmiDisconnectSingleWire_Click;
                    m_tsmiDisconnectSingleWire.Click += m_tsmiDisconnectSingleWire_Click;

                    // With two or more wires, the item becomes a submenu with one entry per wire,
                    // and disconnecting every wire on the plug is also offered.
                    if (connectedWireList.Count != 1)
                    {
                        //The current wire is not treated as a single wire because there are multiple wire connected to a module, the plug and the wire
                        m_tsmiDisconnectSingleWire.Tag = null;
                        m_tsmiDisconnectSingleWire.Click -= m_tsmiDisconnectSingleWire_Click;
                        m_tsmiDisconnectSingleWire.AlwaysDrawArrow = true;

                        UpdateDisconnectSingleWireTargetListDropDown(connectedWireList, modularPatch);

                        m_tsmiDisconnectWiresFromPlug.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Contextmenu for module
        /// </summary>
        private void m_cmsModule_Opening(object sender, CancelEventArgs e)
        {
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                return;
            }

            m_tsmiDisconnectWiresFromSelectedModule.Enabled = false;

            // The menu reflects the module that was under the pointer when it opened. If that id
            // is no longer in the patch, the Enable/Disable item keeps whatever state it had
            // before.
            if (modularPatch.ModuleInstances.ContainsKey(m_lastModuleIdPlugNameSet.ModuleId))
            {
                ModuleInstance moduleInstance = modularPatch.ModuleInstances[m_lastModuleIdPlugNameSet.ModuleId];

                // Disconnecting is offered only for a selected module that has at least one wire.
                if (moduleInstance.Selected && modularPatch.Wires.Exists((Wire wire) => wire.HasModuleId(m_lastModuleIdPlugNameSet.ModuleId)))
                {
                    //Connected wires
                    m_tsmiDisconnectWiresFromSelectedModule.Enabled = true;
                }
                
                // An audio output module cannot be disabled, so its item is greyed out and fixed
                // to "Disable". For any other module, the label offers the opposite of the current
                // enabled state.
                if (modularPatch.IsAudioOutputModule(moduleInstance.Module))
                {
                    m_tsmiEnableOrDisable.Enabled = false;
                    m_tsmiEnableOrDisable.Text = "Disable";
                }
                else
                {
                    m_tsmiEnableOrDisable.Enabled = true;
                    m_tsmiEnableOrDisable.Text = moduleInstance.Enabled ? "Disable" : "Enable";
                }
            }

            // Runs after the item texts are set, so the adjustment sees the final labels.
            GUIUtils.AdjustmentContextMenuStripSize(m_cmsModule, false);
        }

        /// <summary>
        /// Hotkey event of contextual menu for module
        /// </summary>
        private void m_cmsModule_KeyDown(object sender, KeyEventArgs e)
        {
            // Works like the edit menu hotkeys: an accepted key is consumed and the menu closes.
            if (CheckInputForModuleContextMenuKeyDown(e))
            {
                e.Handled = true;
                m_cmsModule.Close();
            }
        }

        /// <summary>
        /// Automatically wire modules flag
        /// </summary>
        private void UpdateAutoWiring(ref ModularPatch patch)
        {
            // Auto wiring runs only while the toggle is on. WiringTarget is set to
            // NonWiredModules, so the patch is asked to wire only modules that have no wires yet.
            if (m_bAutoWiringEnabled)
            {
                string message = "";
                ModularPatch.AutoWiringOptions options = new ModularPatch.AutoWiringOptions();
                options.WiringTarget = ModularPatch.WiringTarget.NonWiredModules;

                patch.AutoWire(options, out message);
                Refresh();
            }
        }

        /// <summary>
        /// Callback function for adding new module on the context menu
        /// </summary>
        private void gstsiModule_Click(object sender, EventArgs e)
        {
            // The sender must be a NewGameSynthToolStripMenuItem whose Tag holds the module Type
            // to create. Any other sender just closes the menu.
            NewGameSynthToolStripMenuItem tsmi = sender as NewGameSynthToolStripMenuItem;
            if (tsmi == null)
            {
                m_cmsEdit.Close();
                return;
            }

            Type type = tsmi.Tag as Type;
            ModularPatch modularPatch = Globals.Patch as ModularPatch;

            if (type != null && modularPatch != null)
            {
                bool bMoveModuleTowardCenter = false;

                ModuleInstance moduleInstance = GetNewModuleInstance(type);

                if (moduleInstance != null)
                {
                    // By default, the module's top-left corner goes to the point where the context
                    // menu was opened, converted to patch coordinates by MouseToPatch.
                    PointF position = MouseToPatch(m_posOpenContextMenuStrip);

                    // A shortcut-key add centres the module on the current pointer instead. For
                    // example, a pointer at patch point (500, 300) and a 100 by 60 module give the
                    // position (450, 270).
                    if (m_bAddModuleFromShortCut)
                    {
                        position = MouseToPatch();
                        position.X -= moduleInstance.Module.Size.Width / 2f;
                        position.Y -= moduleInstance.Module.Size.Height / 2f;
                    }

                    moduleInstance.Position = position;
                    // The shortcut flag is consumed here, so the next add from the menu uses the
                    // menu position again.
                    m_bAddModuleFromShortCut = false;

                    bool bAvailablePlace = true;

                    // The new module's bounds are tested for overlap, and one hit ends the search.
                    // An overlap blocks the add unless the item name starts with "QuickAccess_";
                    // such items are placed regardless.
                    foreach (KeyValuePair<Guid, ModuleInstance> pair in modularPatch.ModuleInstances)
                    {
                        if (IsOverlappingWithModule(moduleInstance.GetBounds()))
                        {
                            bAvailablePlace = false;
                            break;
                        }
                    }

                    //When the menu item on "Quick access"
                    if (bAvailablePlace || tsmi.Name.StartsWith("QuickAccess_"))
                    {
                        AddModuleInstance(moduleInstance);

                        m_tsmiDeselectAll_Click(null, EventArgs.Empty);

                        // If the module's transformed rectangle is not fully inside the client
                        // area, the view is moved to show it, and bMoveModuleTowardCenter later
                        // skips the pointer jump. Otherwise only a redraw is needed.
                        if (!this.ClientRectangle.Contains(GetTransformedModuleRectangle(moduleInstance, false)))
                        {
                            BringAddedModuleToClientRectangle(moduleInstance, tsmi.Name.StartsWith("QuickAccess_"));
                            bMoveModuleTowardCenter = true;
                        }
                        else
                        {
                            Refresh();
                        }

                        if (modularPatch.ModuleInstances.Count != 0)
                        {
                            // The count is nonzero right after a successful add, so the utility
                            // buttons that need modules are switched on.
                            m_pnlUtilityButtons.SetButtonsEnableByModuleCount(true);
                        }

                        RaiseIsModifiedFlag();
                    }
                    else
                    {
                        // On rejection, the bounds of the blocked spot are stored in
                        // m_rectCancelAddingModule and redrawn while the warning is open. They are
                        // then cleared and redrawn once the box is dismissed.
                        m_rectCancelAddingModule = moduleInstance.GetBounds();
                        Refresh();

                        GameSynthMessageBox.Show(this, "Cannot add a module on top of another.", "Warning",
                                                 GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);

                        m_rectCancelAddingModule = null;
                        Refresh();
                    }
                }

                // For quick-access adds that did not move the view, the pointer is moved below the
                // new module by its drawn height plus a third, using integer division. A module
                // drawn 90 pixels tall moves the pointer down 90 + 30 = 120 pixels.
                if (tsmi.Name.StartsWith("QuickAccess_") && !bMoveModuleTowardCenter)
                {
                    Point p = System.Windows.Forms.Cursor.Position;
                    Rectangle bounds = GetTransformedModuleRectangle(moduleInstance, false);
                    
                    /**
                     * Providing an easy way to connect a newly added module
                     */
                    p.Y += bounds.Height + bounds.Height / 3;

                    Cursor.Position = p;
                }

                // Auto wiring is attempted whenever the type and patch are valid, including after
                // a rejected placement.
                UpdateAutoWiring(ref modularPatch);
            }

            // The edit menu is closed on every path through this handler.
            m_cmsEdit.Close();
        }

        /// <summary>
        /// Callback function for adding a new note on the context menu
        /// </summary>
        private void m_tsmiAddNote_Click(object sender, EventArgs e)
        {
            if (sender is NewGameSynthToolStripMenuItem)
            {
                ModularPatch modularPatch = Globals.Patch as ModularPatch;
                if (modularPatch != null)
                {
                    // The note starts with empty text at the point where the menu opened, using
                    // the last note colour and size.
                    PointF position = MouseToPatch(m_posOpenContextMenuStrip);

                    Note note = new Note("", position, m_lastNoteColor, m_lastNoteSize);
                    // The note joins the patch before editing so that EditNote can find it by its
                    // ID. A false result from EditNote removes the note again, leaving the patch
                    // as it was.
                    modularPatch.Notes.Add(note);

                    if (EditNote(ref modularPatch, note.ID, true))
                    {
                        Refresh();
                        RaiseIsModifiedFlag();
                    }
                    else
                    {
                        modularPatch.Notes.Remove(note);
                    }
                }
            }
        }

        /// <summary>
        /// Callback function for cutting modules or notes is selected on the context menu 
        /// </summary>
        private void m_tsmiCut_Click(object sender, EventArgs e)
        {
            Cut();
        }

        /// <summary>
        /// Callback function for copying modules or notes is selected on the context menu 
        /// </summary>
        private void m_tsmiCopy_Click(object sender, EventArgs e)
        {
            Copy();
        }

        /// <summary>
        /// Callback function for pasting modules or notes on the context menu is selected on the context menu 
        /// </summary>
        private void m_tsmiPaste_Click(object sender, EventArgs e)
        {
            Paste();
        }

        /// <summary>
        /// Callback function for deleting modules or notes on the context menu is selected on the context menu 
        /// </summary>
        private void m_tsmiDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Callback function for selecting all modules is selected on the context menu 
        /// </summary>
        private void m_tsmiSelectAll_Click(object sender, EventArgs e)
        {
            ChangeAllSelectedObjectsState(true);
        }

        /// <summary>
        /// Callback function for deselecting all modules is selected on the context menu 
        /// </summary>
        private void m_tsmiDeselectAll_Click(object sender, EventArgs e)
        {
            ChangeAllSelectedObjectsState(false);
        }

        /// <summary>
        /// Callback function for enable/disable automatical wireing on the context menu 
        /// </summary>
        private void m_tsmiAutoConnect_Click(object sender, EventArgs e)
        {
            // The toggle flips first. Turning it on wires the existing unwired modules
            // immediately; turning it off leaves the current wires in place.
            m_bAutoWiringEnabled = !m_bAutoWiringEnabled;

            if (m_bAutoWiringEnabled)
            {
                ModularPatch modularPatch = Globals.Patch as ModularPatch;
                if (modularPatch == null)
                {
                    return;
                }

                UpdateAutoWiring(ref modularPatch);
            }
        }

        /// <summary>
        /// Callback function for disconnecting all wires from the tool bar 
        /// </summary>
        private void m_tsmiDisconnectAllWires_Click(object sender, EventArgs e)
        {
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                return;
            }

            // Every wire in the patch is removed in one call, then the patch is marked modified.
            modularPatch.DisconnectAll();
            RaiseIsModifiedFlag();

            Refresh();
        }

        /// <summary>
        /// Align the selected modules
        /// </summary>
        private void tsddbAlign_Click(object sender, EventArgs e)
        {
            GameSynthToolStripDropDownButton btn = sender as GameSynthToolStripDropDownButton;

            // The drop-down button's Tag carries the Alignment value. A missing Tag, or one of
            // another type, does nothing.
            if (btn != null && btn.Tag is Alignment)
            {
                AlignSelectedObjects((Alignment)btn.Tag);
            }
        }

        /// <summary>
        /// Move modules horizontally or vertically evenly
        /// </summary>
        private void tsddbSpaceEvenly_Click(object sender, EventArgs e)
        {
            GameSynthToolStripDropDownButton btn = sender as GameSynthToolStripDropDownButton;

            // Here the Tag carries a Direction value, which is passed to
            // SpaceSelectedObjectsEvenly along with true.
            if (btn != null && btn.Tag is Direction)
            {
                SpaceSelectedObjectsEvenly((Direction)btn.Tag, true);
            }
        }

        /// <summary>
        /// Center all modules
        /// </summary>
        private void m_tsmiMoveToCenter_Click(object sender, EventArgs e)
        {
            MoveToAllModulesCenter();
        }

        /// <summary>
        /// Create a patch using all modules randomly
        /// </summary>
        private void m_tsmiCreateRandomPatch_Click(object sender, EventArgs e)
        {
            CreateRandomPatch();
        }

        private void m_tsmiAddRandomRanges_Click(object sender, EventArgs e)
        {
            // Only selected modules are affected. A null or empty selection returns before any
            // change or event.
            List<ModuleInstance> selectedModuleInstanceList = GetSelectedModuleInstances();
            if (selectedModuleInstanceList == null || selectedModuleInstanceList.Count == 0)
            {
                return;
            }

            List<Parameter> parameterList = new List<Parameter>();

            foreach (ModuleInstance moduleInstance in selectedModuleInstanceList)
            {
                foreach (Parameter parameter in moduleInstance.Module.Parameters.Values)
                {
                    NumberParameter numberParameter = parameter as NumberParameter;

                    // Only NumberParameters with the Random flag change. The mask test still
                    // matches when other flags are also set. Each gets a new RandomRange from
                    // Random.NextDouble, which lies in [0, 1).
                    if (numberParameter != null && (numberParameter.ParamFlags & Parameter.Flags.Random) == Parameter.Flags.Random)
                    {
                        numberParameter.RandomRange = (float)Globals.Random.NextDouble();
                        parameterList.Add(numberParameter);
                    }
                }
            }

            // Listeners receive the changed parameters. The list may be empty if no selected
            // module had a qualifying parameter.
            if (UpdateRandomRanges != null)
            {
                UpdateRandomRanges(this, parameterList);
            }
        }

        private void m_tsmiClearRandomRanges_Click(object sender, EventArgs e)
        {
            List<ModuleInstance> selectedModuleInstanceList = GetSelectedModuleInstances();
            if (selectedModuleInstanceList == null || selectedModuleInstanceList.Count == 0)
            {
                return;
            }

            List<Parameter> parameterList = new List<Parameter>();

            foreach (ModuleInstance moduleInstance in selectedModuleInstanceList)
            {
                foreach (Parameter parameter in moduleInstance.Module.Parameters.Values)
                {
                    NumberParameter numberParameter = parameter as NumberParameter;

                    if (numberParameter != null && (numberParameter.ParamFlags & Parameter.Flags.Random) == Parameter.Flags.Random)
                    {
                        // Uses the same filter as adding random ranges, but sets each range to
                        // zero.
                        numberParameter.RandomRange = 0f;
                        parameterList.Add(numberParameter);
                    }
                }
            }

            if (UpdateRandomRanges != null)
            {
                UpdateRandomRanges(this, parameterList);
            }
        }

        /// <summary>
        /// Callback function for all the duration is set to the same value
        /// </summary>
        private void m_tsmiMatchGeneratorDurations_Click(object sender, EventArgs e)
        {
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                return;
            }

            List<ModuleInstance> listForDurationMatching;
            // Candidates are selected modules that have a duration parameter and whose type is not
            // in LIST_OF_EXCLUDE_DURATION_MODULES.
            listForDurationMatching = modularPatch.ModuleInstances.Values.ToList<ModuleInstance>().Where((mi) => mi.Selected == true).ToList<ModuleInstance>();
            listForDurationMatching.RemoveAll((mi) => FindDurationNumberParameter(mi) == false);
            listForDurationMatching.RemoveAll((mi) => LIST_OF_EXCLUDE_DURATION_MODULES.Contains(mi.Module.GetType()));

            // The default of 1 is kept when a single candidate has no duration scale parameter.
            float duration = 1;

            // A single candidate acts as the source: its duration scale value becomes the target
            // and no dialog opens. For example, one selected module at 2.5 sets every eligible
            // module to 2.5 below.
            if (listForDurationMatching.Count == 1)
            {
                NumberParameter durationScaleParam = listForDurationMatching.First().GetDurationScaleNumberParameter();
                if (durationScaleParam != null)
                {
                    duration = (float)durationScaleParam.Value;
                }
            }
            else
            {
                // Zero or several candidates open ModularDurationSettingsForm instead. With no
                // candidates, the scale parameters of all non-excluded modules are gathered for
                // the dialog.
                List<NumberParameter> listDurationScaleParameters = new List<NumberParameter>();
                listForDurationMatching.ForEach((mi) => listDurationScaleParameters.Add(mi.GetDurationScaleNumberParameter()));

                if (listForDurationMatching.Count == 0)
                {
                    foreach (ModuleInstance mi in modularPatch.ModuleInstances.Values)
                    {
                        if (LIST_OF_EXCLUDE_DURATION_MODULES.Contains(mi.Module.GetType()) == false)
                        {
                            listDurationScaleParameters.Add(mi.GetDurationScaleNumberParameter());
                        }
                    }
                }

                // Duplicates and nulls are dropped. The dialog flag is true when every remaining
                // parameter uses the DurationWithInfinity scale, and also when none remain,
                // because TrueForAll returns true for an empty list.
                listDurationScaleParameters = listDurationScaleParameters.Distinct().ToList();
                listDurationScaleParameters.RemoveAll((item) => item == null);
                using (ModularDurationSettingsForm form = new ModularDurationSettingsForm(listDurationScaleParameters.TrueForAll((param) => param.m_scale == NumberParameter.Scale.DurationWithInfinity)))
                {
                    form.ShowDialog(this);
                    duration = form.Duration;
                }
            }

            // With zero or one candidate, the target set widens to every non-excluded module that
            // has a duration parameter. Distinct then removes the source module that was already
            // in the list. When several modules are selected, only those modules are changed.
            if (listForDurationMatching.Count <= 1)
            {
                foreach (ModuleInstance mi in modularPatch.ModuleInstances.Values)
                {
                    if (LIST_OF_EXCLUDE_DURATION_MODULES.Contains(mi.Module.GetType()) == false &&
                        FindDurationNumberParameter(mi) == true)
                    {
                        listForDurationMatching.Add(mi);
                    }
                }
            }
            listForDurationMatching = listForDurationMatching.Distinct().ToList();
            // ModuleDurationMatching receives the duration and the target modules. After it
            // returns, the patch is marked modified and each target is re-initialised before the
            // redraw.
            if (ModuleDurationMatching != null)
            {
                ModuleDurationMatching(this, duration, listForDurationMatching);
            }

            Globals.Patch.IsModified = true;
            listForDurationMatching.ForEach((mi) => mi.Initialize());
            Refresh();
        }

        /// <summary>
        /// Callback function for opening user's manual
        /// </summary>
        private void m_tsmiOpenModularDocumentation_Click(object sender, EventArgs e)
        {
            string filePath = "";
            // Only the culture name "ja-JP" picks the Japanese manual. Every other culture gets
            // the default file; both files are looked up in the executable's folder.
            if (CultureInfo.CurrentCulture.Name == "ja-JP")
            {
                filePath = Globals.MainForm.ExecutableFolder + System.IO.Path.DirectorySeparatorChar + "Introduction to modular patching in GameSynth (JP).pdf";
            }
            else
            {
                filePath = Globals.MainForm.ExecutableFolder + System.IO.Path.DirectorySeparatorChar + "Introduction to modular patching in GameSynth.pdf";
            }

            try
            {
                //Avoid error occurs when the path includes space
                filePath = "\"" + filePath + "\"";
                WebUtils.Open(filePath);
            }
            catch
            {
                // Any exception thrown while opening the file ends here, with the message about a
                // PDF reader.
                GameSynthMessageBox.Show("Please make sure that a PDF reader is installed on your machine.",
                                        "Unable to open the manual",
                                        GameSynthMessageBox.Buttons.Ok,
                                        GameSynthMessageBox.Types.Error);
            }
        }

        /// <summary>
        /// If there are multiple plugs, a sub-menu will appear.
        /// Click on the main context menu item to disconnect the shown wire link(s).
        /// </summary>
        private void m_tsmiDisconnectSingleWire_Click(object sender, EventArgs e)
        {
            // The main item is clickable only in the single-wire case, where its Tag was set to
            // that wire when the wire menu opened.
            DisconnectSingleWire(sender);
        }

        /// <summary>
        /// If there are multiple plugs, a sub-menu will appear.
        /// Click on a drop down item to disconnect the corresponded wire link.
        /// </summary>
        private void ngstsmiWireName_Click(object sender, EventArgs e)
        {
            // Drop-down entries for individual wires use the same DisconnectSingleWire path as the
            // main item.
            DisconnectSingleWire(sender);
        }

        /// <summary>
        /// Callback function for removing all wires for each plug is clicked on the right click menu for wire
        /// </summary>
        private void gstsiDisconnectWires_Click(object sender, EventArgs e)
        {
            // The input plug name takes priority over the output plug name. If both are empty,
            // plugName stays empty, and only wires whose plug names equal the empty string will
            // match.
            string plugName = string.Empty;
            if (m_lastModuleIdPlugNameSet.InputPlugName != string.Empty)
            {
                plugName = m_lastModuleIdPlugNameSet.InputPlugName;
            }
            else if (m_lastModuleIdPlugNameSet.OutputPlugName != string.Empty)
            {
                plugName = m_lastModuleIdPlugNameSet.OutputPlugName;
            }

            // The lambda only collects the indices of wires that touch the recorded module at this
            // plug, as either source or destination. DisconnectWires receives the list.
            DisconnectWires((List<int> indexList, ModularPatch patch) =>
            {
                foreach (Wire wire in patch.Wires.Where((wire) => wire.HasModuleId(m_lastModuleIdPlugNameSet.ModuleId)))
                {
                    if (wire.SourcePlug == plugName || wire.DestPlug == plugName)
                    {
                        indexList.Add(patch.Wires.IndexOf(wire));
                    }
                }
            }, false);
        }

        /// <summary>
        /// Callback function for enabling/disabling a module is clicked on the right click menu for modle
        /// </summary>
        private void gstsiEnableDisable_Click(object sender, EventArgs e)
        {
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                return;
            }

            if (modularPatch.ModuleInstances.ContainsKey(m_lastModuleIdPlugNameSet.ModuleId))
            {
                ModuleInstance moduleInstance = modularPatch.ModuleInstances[m_lastModuleIdPlugNameSet.ModuleId];
                // Enabled is flipped on the module under the pointer, and listeners are told
                // through RaiseModuleEnabledChangedEvent before the redraw.
                moduleInstance.Enabled = !moduleInstance.Enabled;
                RaiseModuleEnabledChangedEvent();

                Refresh();
            }
        }

        /// <summary>
        /// Callback function for removing all wires is clicked on the right click menu for modle
        /// </summary>
        private void gstsiDisconnectAllWiresFromModule_Click(object sender, EventArgs e)
        {
            // Follows the same collecting pattern, but matches every wire that touches the module,
            // whatever the plug.
            DisconnectWires((List<int> indexList, ModularPatch patch) =>
            {
                foreach (Wire wire in patch.Wires)
                {
                    if (wire.HasModuleId(m_lastModuleIdPlugNameSet.ModuleId))
                    {
                        indexList.Add(patch.Wires.IndexOf(wire));
                    }
                }
            }, false);
        }

        private void gstsiReadModuleDocumentation_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Callback function for clearing all nodes and modules on the top left panel
        /// </summary>
        private void m_pnlUtilityButtons_ClearAllModules(ModulePatchingUtilityButtonsPanel sender)
        {
            // Confirmation comes first. On Yes, every module and note is selected, so the shared
            // Delete path removes them all.
            if (GameSynthMessageBox.Show("Do you really want to remove all modules?", "Confirmation",
                                         GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.Yes)
            {
                ModularPatch modularPatch = Globals.Patch as ModularPatch;
                if (modularPatch == null)
                {
                    return;
                }

                //All modules
                modularPatch.ModuleInstances.Values.ToList<ModuleInstance>().ForEach((mi) => mi.Selected = true);
                //All notes
                modularPatch.Notes.ForEach((n) => n.Selected = true);

                Delete();
            }
        }

        /// <summary>
        /// Zoom-in
        /// </summary>
        private void m_pnlUtilityButtons_ZoomIn(ModulePatchingUtilityButtonsPanel sender)
        {
            // Zooming reuses the control's mouse-wheel handling through a synthetic event with no
            // button, point (0, 0), and a delta of +1 to zoom in or -1 to zoom out.
            OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 0, 0, 1));
        }

        /// <summary>
        /// Zoom-out
        /// </summary>
        private void m_pnlUtilityButtons_ZoomOut(ModulePatchingUtilityButtonsPanel sender)
        {
            OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 0, 0, -1));
        }

        /// <summary>
        /// Center the GameSynth context editor to the center of all the modulars on the board.
        /// </summary>
        private void m_pnlUtilityButtons_Centering(ModulePatchingUtilityButtonsPanel sender)
        {
            MoveToAllModulesCenter();
        }

        /// <summary>
        /// Dezoom and center
        /// </summary>
        private void m_pnlUtilityButtons_CenteringAndFullZoomOut(ModulePatchingUtilityButtonsPanel sender)
        {
            // Fitting the view needs at least one module; an empty patch leaves zoom and pan
            // unchanged.
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null || modularPatch.ModuleInstances.Count == 0)
            {
                return;
            }

            Rectangle rcPatchBounds = GetPatchBoundingRectangle(modularPatch);
            // Zoom steps down from 1 by ZOOM_INCREMENT until the scaled patch bounds fit in the
            // client area. Only width and height are scaled; the location is kept. A patch 1000
            // wide in a client 800 wide needs a zoom of at most 0.8. If nothing fits, m_zoom keeps
            // the last value tried.
            for (float zoom = 1f; zoom >= ZOOM_MINIMUM; zoom -= ZOOM_INCREMENT)
            {
                Rectangle rcBounds = new Rectangle(rcPatchBounds.Location, rcPatchBounds.Size);
                rcBounds.Width = (int)(rcBounds.Width * zoom);
                rcBounds.Height = (int)(rcBounds.Height * zoom);

                m_zoom.X = zoom;
                m_zoom.Y = zoom;

                if (ClientRectangle.Contains(rcBounds))
                {
                    break;
                }
            }

            // Pan is derived from the patch bounds and the chosen zoom. The transform matrix is
            // rebuilt before the redraw so that drawing uses both new values.
            m_pan = GetPatchPanPoint(rcPatchBounds, m_zoom);

            UpdateTransformMatrix();
            Refresh();
        }

        private void m_pnlUtilityButtons_ButtonKeyDown(ModulePatchingUtilityButtonsPanel sender, KeyEventArgs e)
        {
            // Arrow keys always move objects through MovingByKeysWrapper, whatever the key mode.
            // Other keys go to the checker for the current m_keyInputMode, and e.Handled takes its
            // result.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ||
                e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                MovingByKeysWrapper(e.KeyCode);
                e.Handled = true;
            }
            else
            {
                switch (m_keyInputMode)
                {
                    case KeyInputMode.None:
                        e.Handled = CheckInputNoneModeForKeyDown(e.KeyCode);
                        break;

                    case KeyInputMode.AddModule:
                        e.Handled = CheckInputAddModuleModeForKeyDown(e.KeyCode);
                        break;

                    default:
                        //Do nothing
                        break;
                }
            }
        }

        private void m_pnlUtilityButtons_SignalAnalyzerShowingChanged(ModulePatchingUtilityButtonsPanel sender, bool isChecked)
        {
            // The checked state of the panel button sets visibility, and the VisibleChanged
            // handler below then redraws.
            m_signalAnalyzer.Visible = isChecked;
        }

        private void m_pnlUtilityButtons_TimelineShowingChanged(ModulePatchingUtilityButtonsPanel sender, bool isChecked)
        {
            // Works like the analyzer toggle; the timeline's VisibleChanged handler redraws.
            m_timelineEditor.Visible = isChecked;
        }

        #region Signal Analyzer
        private void m_signalAnalyzer_CursorInPinFlagChanged(ModuleSignalAnalyzer sender)
        {
            // When the analyzer's pin flag changes during wiring with m_wiringModule set, the
            // cursor switches to the plug cursor.
            if (m_wiringModule != null &&
                m_editingMode == EditingMode.Wiring)
            {
                Cursor = m_cursorModulePlug;
            }
        }

        private void m_signalAnalyzer_UpdateConnectedPlug(ModuleSignalAnalyzer sender)
        {
            Refresh();
        }

        private void m_signalAnalyzer_KeyDown(object sender, KeyEventArgs e)
        {
            // Return during wiring calls AutoConnectToNearestPlug. Any other key, or Return
            // outside wiring, goes through CheckKeyInput.
            if (m_editingMode == EditingMode.Wiring &&
                e.KeyCode == Keys.Return)
            {
                AutoConnectToNearestPlug();
            }
            else
            {
                CheckKeyInput(ref e);
            }
        }

        /// <summary>
        /// When the visible state is changed, only update our control
        /// </summary>
        private void m_signalAnalyzer_VisibleChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void m_signalAnalyzer_MouseUp(object sender, MouseEventArgs e)
        {
            // A mouse release over the analyzer during wiring is passed to
            // MouseUpForMovingModuleMode, so the wiring gesture also ends there.
            if (m_editingMode == EditingMode.Wiring)
            {
                MouseUpForMovingModuleMode((ModularPatch)Globals.Patch);
            }
        }
        #endregion Signal Analyzer

        #region Timeline Editor
        private void m_timelineEditor_VisibleChanged(object sender, EventArgs e)
        {
            Refresh();
        }
        #endregion Timeline Editor

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; the base class then
            // disposes the control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
