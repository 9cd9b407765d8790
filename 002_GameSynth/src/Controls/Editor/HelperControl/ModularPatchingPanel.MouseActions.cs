/*
 * Turns mouse and keyboard input on the patch canvas into edits of a ModularPatch: shortcut
 * dispatch, rubber-band selection, moving, Ctrl-drag copying, wiring plugs, context menus and note
 * editing. Each gesture is split across calls: a mouse-down handler picks an EditingMode and saves
 * the state it needs, mouse-move handlers act on that mode, and the matching mouse-up handler
 * finishes the gesture and sets the mode back to Normal. Moving relies on the saved original
 * positions so ValidateMove can undo a drop onto another module. Copying keeps its source lists in
 * fields between the press and later moves, and the cursor object itself tells a pending copy
 * apart from a plain move.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;
using GameSynth.Data.Patches.Modular;

namespace GameSynth.Controls.Editor.HelperControl
{
	public partial class ModularPatchingPanel : UserControl
	{
        /// <summary>
        /// Builds the map from module type to its add-module shortcut letter. M, O and S belong to
        /// Modes, Oscillator and SamplePlayer, so Mixer, Output and Sequencer use X, U and Q. The
        /// letter-to-menu-item dictionary starts empty here.
        /// </summary>
        void CreateAddModuleShortcutKeyDictionary()
        {
            // A new dictionary is made on each call, so calling this twice does not hit Add's
            // ArgumentException for a duplicate type.
            m_dicModuleShortcutKey = new Dictionary<Type, Keys>();
            m_dicModuleShortcutKey.Add(typeof(Bubble), Keys.B);
            m_dicModuleShortcutKey.Add(typeof(Filter), Keys.F);
            m_dicModuleShortcutKey.Add(typeof(Gain), Keys.G);
            m_dicModuleShortcutKey.Add(typeof(LFO), Keys.L);
            m_dicModuleShortcutKey.Add(typeof(Mixer), Keys.X);
            m_dicModuleShortcutKey.Add(typeof(Modes), Keys.M);
            m_dicModuleShortcutKey.Add(typeof(Noise), Keys.N);
            m_dicModuleShortcutKey.Add(typeof(Oscillator), Keys.O);
            m_dicModuleShortcutKey.Add(typeof(Output), Keys.U);
            m_dicModuleShortcutKey.Add(typeof(Reverb), Keys.R);
            m_dicModuleShortcutKey.Add(typeof(SamplePlayer), Keys.S);
            m_dicModuleShortcutKey.Add(typeof(VocalTract), Keys.V);
            m_dicModuleShortcutKey.Add(typeof(AutomationCurveInput), Keys.A);
            m_dicModuleShortcutKey.Add(typeof(Curve), Keys.C);
            m_dicModuleShortcutKey.Add(typeof(Envelope), Keys.E);
            m_dicModuleShortcutKey.Add(typeof(MetaParameterInput), Keys.P);
            m_dicModuleShortcutKey.Add(typeof(Distribution), Keys.D);
            m_dicModuleShortcutKey.Add(typeof(Sequencer), Keys.Q);
            m_dicAddModuleToolStripMenuItem = new Dictionary<Keys, NewGameSynthToolStripMenuItem>();
        }

        /// <summary>
        /// Returns true only when a registered action for the key actually ran, so the caller can
        /// tell a handled key from one to pass on.
        /// </summary>
        bool CheckInputNoneModeForKeyDown(Keys keyCode)
        {
            // While the panel is disabled, only P gets through. For example, G with m_bEnabled
            // false returns false at once, while P goes on to the lookup below.
            if(!m_bEnabled && keyCode != Keys.P)
            {
                return false;
            }

            // Unregistered keys are reported as unhandled instead of throwing KeyNotFoundException
            // from the indexer.
            if (!m_dicShortcutMethodForKeyDown.ContainsKey(keyCode))
            {
                return false;
            }

            m_dicShortcutMethodForKeyDown[keyCode]();

            return true;
        }

        /// <summary>
        /// Add-module mode takes exactly one keystroke. The mode goes back to None and true is
        /// returned whether or not the key matched a module type.
        /// </summary>
        bool CheckInputAddModuleModeForKeyDown(Keys keyCode)
        {
            AddModuleFromShortCutKey(keyCode);
            m_keyInputMode = KeyInputMode.None;
            return true;
        }

        /// <summary>
        /// Same lookup-and-run pattern as the none-mode handler, but uses the edit context menu's
        /// key table and has no enabled check.
        /// </summary>
        bool CheckInputNoneModeForEditContextMenuKeyDown(Keys keyCode)
        {
            bool bActionExecuted = false;
            if (m_dicShortcutMethodForEditContextKeyDown.ContainsKey(keyCode))
            {
                bActionExecuted = true;
                m_dicShortcutMethodForEditContextKeyDown[keyCode]();
            }
            return bActionExecuted;
        }

        /// <summary>
        /// Looks the key up in the module context menu's table. Returns true only if an action was
        /// found and run.
        /// </summary>
        bool CheckInputForModuleContextMenuKeyDown(KeyEventArgs e)
        {
            bool bActionExecuted = false;
            if (m_dicShortcutMethodForModuleContext.ContainsKey(e.KeyCode))
            {
                bActionExecuted = true;
                m_dicShortcutMethodForModuleContext[e.KeyCode]();
            }
            return bActionExecuted;
        }

        void MouseUpForMovingModuleMode(ModularPatch patch)
        {
            // Validation has to run before the mode is reset, because it relies on the positions
            // saved when the move started.
            ValidateMove(patch);

            m_editingMode = EditingMode.Normal;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Checks every moved module against every other module in the patch. If any pair's bounds
        /// intersect, all moved modules and notes are put back where the drag began, so the move is
        /// all-or-nothing. Notes are restored in that case but are never checked for overlap
        /// themselves.
        /// </summary>
        void ValidateMove(ModularPatch patch)
        {
            Dictionary<Guid, ModuleInstance> dicSelectedModules = new Dictionary<Guid, ModuleInstance>();
            foreach (KeyValuePair<Guid, ModuleInstance> pair in patch.ModuleInstances)
            {
                // The moved set is rebuilt from the IDs saved at mouse-down rather than from the
                // Selected flags.
                if(m_listSelectedModulesOriginalPositions.Exists(tuple => tuple.Item1 == pair.Key))
                {
                    dicSelectedModules.Add(pair.Key, pair.Value);
                }
            }

            bool bIsOverlapped = false;
            foreach (ModuleInstance selectedModule in dicSelectedModules.Values)
            {
                foreach (KeyValuePair<Guid, ModuleInstance> pair in patch.ModuleInstances)
                {
                    // A module is compared with every module except itself. Other moved modules
                    // count too, so two selected modules that end up overlapping also undo the
                    // move.
                    if (pair.Key == selectedModule.ID)
                    {
                        continue;
                    }
                    else if (pair.Value.GetBounds().IntersectsWith(selectedModule.GetBounds()))
                    {
                        bIsOverlapped = true;
                        // The first overlap found is enough; this break and the one below leave
                        // both loops.
                        break;
                    }
                }
                if(bIsOverlapped)
                {
                    break;
                }
            }

            if (bIsOverlapped)
            {
                foreach (Tuple<Guid, PointF> moduleInfo in m_listSelectedModulesOriginalPositions)
                {
                    // Every saved ID must still be in the patch, because the dictionary indexer
                    // throws for a missing key.
                    dicSelectedModules[moduleInfo.Item1].Position = moduleInfo.Item2;
                }

                foreach (Tuple<Guid, PointF> noteInfo in m_listSelectedNotesOriginalPositions)
                {
                    // Notes are matched by ID with a linear search over patch.Notes for each saved
                    // note.
                    foreach (Note note in patch.Notes)
                    {
                        if (note.ID == noteInfo.Item1)
                        {
                            note.Position = noteInfo.Item2;
                        }
                    }
                }
            }
        }

        void MouseUpForNormalMode(Point mousePos)
        {
            // The hand cursor marks a pan in progress. Only then does releasing apply the final
            // pan at mousePos and restore the default cursor.
            if (Cursor == Cursors.Hand)
            {
                Panning(mousePos);
                Cursor = Cursors.Default;                
            }
        }

        /// <summary>
        /// Completes a rubber-band selection. Every module and note is first deselected, so the box
        /// replaces the old selection rather than adding to it.
        /// </summary>
        void MouseUpForSelectingMode(ModularPatch patch)
        {
            MouseToPatch(null);

            using (GraphicsPath gp = new GraphicsPath())
            {
                foreach (ModuleInstance module in patch.ModuleInstances.Values)
                {
                    module.Selected = false;

                    // The one GraphicsPath is reused for all items. Reset clears the previous
                    // rectangle so the bounds measured belong only to this item.
                    gp.Reset();
                    gp.AddRectangle(module.GetBounds());
                    // m_matrix maps patch coordinates to screen coordinates, so the item's box is
                    // compared in the same space as the selection rectangle.
                    gp.Transform(m_matrix);

                    // Contains needs the whole rounded box inside the selection. A module shown at
                    // (10,10,50,30) is picked by a box (0,0,100,100) but not by (0,0,40,100).
                    if (m_rectBlockSelection.Contains(Rectangle.Round(gp.GetBounds())))
                    {
                        module.Selected = true;
                    }
                }

                foreach (Note note in patch.Notes)
                {
                    note.Selected = false;

                    gp.Reset();
                    gp.AddRectangle(note.Rectangle);
                    gp.Transform(m_matrix);

                    if (m_rectBlockSelection.Contains(Rectangle.Round(gp.GetBounds())))
                    {
                        note.Selected = true;
                    }
                }
            }
            
            m_editingMode = EditingMode.Normal;
            // The rectangle is cleared once the mode is back to Normal.
            m_rectBlockSelection = Rectangle.Empty;

            CallModulesSelectedEvent(patch,false);
        }

        /// <summary>
        /// Ends a wire drag on mouse-up. The mode and floating-wire drawing are cleared first, then
        /// the plug under the mouse decides whether a connection is made.
        /// </summary>
        void MouseUpWiringMode(ModularPatch patch)
        {
            m_editingMode = EditingMode.Normal;
            m_signalAnalyzer.DrawFloatingWire = false;
            Cursor = Cursors.Default;

            ModuleIdPlugNames targetModuleIdPlugSet = GetElementUnderMouse(patch);

            if (!IsLoopedWire(patch, targetModuleIdPlugSet))
            {
                // Any existing connection on the target input is removed before the new wire is
                // connected. This happens even if the conditions below then refuse the new
                // connection.
                if (IsConnectedWire(patch, targetModuleIdPlugSet))
                {
                    patch.DisconnectFromPlug(
                        targetModuleIdPlugSet.ModuleId, targetModuleIdPlugSet.InputPlugName);
                }

                // To wiring between modules
                if (m_wiringModule != null
                    && targetModuleIdPlugSet.ModuleId != m_wiringModule.ID
                    && targetModuleIdPlugSet.InputPlugName != string.Empty)
                {                    
                    // A wire is made only from a started output, to a different module, and onto a
                    // named input plug. Dropping on empty canvas or a module body connects
                    // nothing.
                    patch.Connect(m_wiringModule.ID, m_wiringOutput, targetModuleIdPlugSet.ModuleId, targetModuleIdPlugSet.InputPlugName);
                }
            }

            // The analyzer is updated with the wiring source and the patch is flagged as modified
            // whether or not a wire was actually made.
            m_signalAnalyzer.SetPlugAndModuleId(m_wiringModule, m_wiringOutput);

            RaiseIsModifiedFlag(false);
        }

        /// <summary>
        /// Right-click chooses a menu by hit: empty canvas opens the edit menu, a module body opens
        /// the module menu, and a plug opens the wires menu.
        /// </summary>
        void DownMouseRightButton(ModularPatch patch, Guid moduleId, string inputPlugName, string outputPlugName)
        {
            if (moduleId == Guid.Empty)
            {
                m_editingMode = EditingMode.Normal;
                Refresh();
                // Control.MousePosition is in screen coordinates, which is what
                // ContextMenuStrip.Show(Point) expects.
                m_cmsEdit.Show(Control.MousePosition);
                return;
            }

            // The clicked module becomes the only selection and is repainted before the menu
            // opens, so the highlight is visible while the menu is shown.
            SelectOnlyOneModule(patch, moduleId, false);
            Refresh();
            // The clicked module and plug names are recorded before the menu opens, so they are
            // already set when a menu item is chosen.
            m_lastModuleIdPlugNameSet = new ModuleIdPlugNames(moduleId, inputPlugName, outputPlugName);

            if (inputPlugName == string.Empty && outputPlugName == string.Empty)
            {
                m_cmsModule.Show(Control.MousePosition);
            }
            else
            {
                m_cmsWires.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// Left-button dispatch: Ctrl pans or starts a copy, Shift toggles one item's selection,
        /// and a plain press starts a rubber band on empty canvas or a move or wire on an item.
        /// </summary>
        void DownMouseLeftButton(ModularPatch patch, ModuleIdPlugNames moduleIdPlugNameSet, MouseEventArgs e)
        {
            // ModifierKeys is compared for equality, so Ctrl+Shift matches neither modifier branch
            // and is handled like a plain click.
            if (ModifierKeys == Keys.Control)
            {
                if (moduleIdPlugNameSet.ModuleId == Guid.Empty && moduleIdPlugNameSet.NoteId == Guid.Empty)
                {
                    StartPanning(e.Location);
                }
                else
                {
                    StartMovingCopy(patch, moduleIdPlugNameSet);
                }
            }
            else if(ModifierKeys == Keys.Shift)
            {
                if(moduleIdPlugNameSet.ModuleId != Guid.Empty)
                {
                    // Shift toggles only the clicked module and leaves the rest of the selection
                    // as it is. Shift on empty canvas does nothing.
                    patch.ModuleInstances[moduleIdPlugNameSet.ModuleId].Selected = !patch.ModuleInstances[moduleIdPlugNameSet.ModuleId].Selected;
                    // The selection event is raised for module toggles only. Toggling a note below
                    // raises nothing.
                    CallModulesSelectedEvent(patch, false);
                }
                else if(moduleIdPlugNameSet.NoteId != Guid.Empty)
                {
                    foreach(Note note in patch.Notes)
                    {
                        if(moduleIdPlugNameSet.NoteId == note.ID)
                        {
                            note.Selected = !note.Selected;
                        }
                    }
                }
            }
            else if (moduleIdPlugNameSet.ModuleId == Guid.Empty && moduleIdPlugNameSet.NoteId == Guid.Empty)
            {
                StartSelectingMode(e.Location);
            }
            else
            {
                StartMovingModulesOrWiring(patch, moduleIdPlugNameSet);
            }

            // This runs after every branch above, including a Shift-toggle.
            RaisingSignalAnalyzerDrawFloatingWireFlag();

            Refresh();
        }

        /// <summary>
        /// Prepares a Ctrl-drag copy. It fixes the source modules and notes, builds a first
        /// duplicate to get ghost rectangles, and switches to moving mode with the copy cursor. The
        /// modules are added to the patch only later, in CopyModulesByMouseMove.
        /// </summary>
        void StartMovingCopy(ModularPatch patch, ModuleIdPlugNames moduleIdPlugNameSet)
        {
            // Ctrl-pressing an unselected item selects only that item. Pressing one that is
            // already selected keeps the whole group as the copy source.
            if(moduleIdPlugNameSet.ModuleId != Guid.Empty && !IsClickedModuleSelected(patch, moduleIdPlugNameSet.ModuleId))
            {
                SelectOnlyOneModule(patch, moduleIdPlugNameSet.ModuleId, false);
            }
            else if (moduleIdPlugNameSet.NoteId != Guid.Empty && !ContainsTargetNoteInSelectedNotes(patch, moduleIdPlugNameSet.NoteId))
            {
                SelectOnlyOneNote(patch, moduleIdPlugNameSet.NoteId, false);
            }
            // Clicking a note gives false here. Ctrl-pressing the audio output module stops before
            // any copy state is set.
            if(moduleIdPlugNameSet.ModuleId != Guid.Empty ? patch.IsAudioOutputModule(patch.ModuleInstances[moduleIdPlugNameSet.ModuleId].Module) : false)
            {
                return;
            }

            // Pre processing of modules copying
            m_listCopySourceModuleInstances = new List<ModuleInstance>();
            foreach (KeyValuePair<Guid, ModuleInstance> pair in patch.ModuleInstances.Where(wp => wp.Value.Selected))
            {
                if (!patch.IsAudioOutputModule(pair.Value.Module))
                {
                    m_listCopySourceModuleInstances.Add(pair.Value);
                }
                // Every selected module is deselected, including audio outputs that are left out
                // of the copy.
                pair.Value.Selected = false;
            }
            // The clicked module is moved to index 0 so it serves as the anchor that
            // DuplicateModulesAndNotes places exactly under the mouse.
            if (m_listCopySourceModuleInstances.Exists(moduleInstance => moduleInstance.ID == moduleIdPlugNameSet.ModuleId))
            {
                int targetIndex = m_listCopySourceModuleInstances.FindIndex(moduleInstance => moduleInstance.ID == moduleIdPlugNameSet.ModuleId);
                ModuleInstance sourceModulInstance = m_listCopySourceModuleInstances[targetIndex];
                m_listCopySourceModuleInstances.Remove(sourceModulInstance);
                m_listCopySourceModuleInstances.Insert(0, sourceModulInstance);
            }

            // Pre processing of notes copying
            m_listCopySourceNotes = new List<Note>();
            foreach (Note note in patch.Notes)
            {
                if (note.Selected || note.ID == moduleIdPlugNameSet.NoteId)
                {
                    if (note.ID == moduleIdPlugNameSet.NoteId)
                    {
                        // The clicked note goes first in the list. Other selected notes keep patch
                        // order after it.
                        m_listCopySourceNotes.Insert(0, note);
                    }
                    else
                    {
                        m_listCopySourceNotes.Add(note);
                    }
                    note.Selected = false;
                }
            }

            // These results are thrown away here. What lasts from this call is the refilled
            // m_listCopyDestinationGhostRectangles that DuplicateModulesAndNotes produces.
            Dictionary<Guid, Guid> dicSourceDestModules = new Dictionary<Guid, Guid>();
            List<ModuleInstance> listDestModules = new List<ModuleInstance>();
            Dictionary<Guid, Guid> dicSourceDestNotes = new Dictionary<Guid, Guid>();
            List<Note> listDestNotes = new List<Note>();

            // Duplicate modules and notes.
            if (moduleIdPlugNameSet.NoteId != Guid.Empty)
            {
                DuplicateNotesAndModules(out dicSourceDestModules, out listDestModules, out dicSourceDestNotes, out listDestNotes);
            }
            else
            {
                DuplicateModulesAndNotes(out dicSourceDestModules, out listDestModules, out dicSourceDestNotes, out listDestNotes);
            }

            m_editingMode = EditingMode.MovingModule;
            // The cursor doubles as the copy flag: MouseMoveForMovingModuleMode compares Cursor
            // with m_cursorCannotModuleCopy to choose between copying and moving.
            Cursor = m_cursorCannotModuleCopy;

        }

        void StartSelectingMode(Point mousePos)
        {
            m_editingMode = EditingMode.Selecting;
            // The anchor is e.Location in client coordinates, not patch coordinates.
            m_pntBlockSelectionStart = mousePos;
        }

        /// <summary>
        /// A press on a module body starts a move and a press on an output plug starts a wire. A
        /// press on an input plug matches neither branch and does nothing.
        /// </summary>
        void StartMovingModulesOrWiring(ModularPatch patch, ModuleIdPlugNames moduleIdPlugNameSet)
        {
            // If not clicking Plug
            if (moduleIdPlugNameSet.InputPlugName == string.Empty && moduleIdPlugNameSet.OutputPlugName == string.Empty)
            {
                StartMovingModuleByMouseDown(patch, moduleIdPlugNameSet);
            }
            // If an output plug is clicked mouse-downed
            else if (moduleIdPlugNameSet.InputPlugName == string.Empty && moduleIdPlugNameSet.OutputPlugName != string.Empty)
            {
                StartWiringByMouseDown(patch, moduleIdPlugNameSet);
            }
        }

        /// <summary>
        /// Clicking an already selected item keeps the multi-selection so the group moves together.
        /// An unselected item becomes the only selection.
        /// </summary>
        void StartMovingModuleByMouseDown(ModularPatch patch, ModuleIdPlugNames moduleIdPlugNameSet)
        {
            if(moduleIdPlugNameSet.ModuleId != Guid.Empty && !IsClickedModuleSelected(patch, moduleIdPlugNameSet.ModuleId))
            {
                SelectOnlyOneModule(patch, moduleIdPlugNameSet.ModuleId, false);
            }
            else if (moduleIdPlugNameSet.NoteId != Guid.Empty && !ContainsTargetNoteInSelectedNotes(patch, moduleIdPlugNameSet.NoteId))
            {
                SelectOnlyOneNote(patch, moduleIdPlugNameSet.NoteId, false);
            }

            // Positions are saved before moving starts so ValidateMove can restore them if the
            // drop overlaps.
            GetSelectedModulesOriginalPositions();
            GetSelectedNotesOriginalPositions();

            CallModulesSelectedEvent(patch, false);

            // m_bCancelModuleMovingMode is a one-shot flag. When set, it suppresses moving mode
            // for this single press and is then cleared.
            if (!m_bCancelModuleMovingMode)
            {
                SetModuleMovingMode();
            }
            m_bCancelModuleMovingMode = false;
        }

        void StartWiringByMouseDown(ModularPatch patch, ModuleIdPlugNames moduleIdPlugNameSet)
        {
            m_wiringModule = patch.GetModuleInstance(moduleIdPlugNameSet.ModuleId);
            m_wiringOutput = moduleIdPlugNameSet.OutputPlugName;
            // The loose wire end starts at the mouse position in patch coordinates.
            m_endOfWire = MouseToPatch(null);
            m_editingMode = EditingMode.Wiring;
            // Clearing ActiveControl takes keyboard focus away from any child control while the
            // wire is dragged.
            this.ActiveControl = null;
        }

        void DoubleClickMouseLeftButton(ModularPatch patch, ModuleIdPlugNames moduleIdPlugSet, MouseEventArgs e)
        {
            // Property windows open on double-click only when the floating-window setting is on
            // and a module was hit. Note editing below does not depend on that setting.
            if (Globals.Settings.IsDisplayModuleParameterInFloatingWindow && moduleIdPlugSet.ModuleId != Guid.Empty)
            {
                if (moduleIdPlugSet.InputPlugName == string.Empty && moduleIdPlugSet.OutputPlugName == string.Empty)
                {
                    // A module block is being clicked upon
                    List<ModuleInstance> targetModuleInstances = GetSelectedModuleInstances(patch);
                    // OpenPropertiesWindow is null when no handler is subscribed, and a null
                    // selection list is skipped as well.
                    if (targetModuleInstances != null && OpenPropertiesWindow != null)
                    {
                        OpenPropertiesWindow(this, targetModuleInstances);
                    }

                }
                else
                {
                    ModuleInstance target = patch.ModuleInstances[moduleIdPlugSet.ModuleId];
                    if (moduleIdPlugSet.InputPlugName != string.Empty)
                    {
                        // A module input plug is being clicked upon
                        ModulePlug plug = target.Module.Inputs[moduleIdPlugSet.InputPlugName];
                    }
                    else if (moduleIdPlugSet.OutputPlugName != string.Empty)
                    {
                        // A module output plug is being clicked upon
                        ModulePlug plug = target.Module.Outputs[moduleIdPlugSet.OutputPlugName];
                    }
                }
            }

            if (moduleIdPlugSet.NoteId != Guid.Empty)
            {
                // Passing false means an edited existing note does not change the remembered size
                // and color for new notes.
                EditNote(ref patch, moduleIdPlugSet.NoteId, false);
            }
        }
        
        /// <summary>
        /// Opens a modal editor for the note with the given ID and returns true only if it was
        /// accepted with OK. A cancelled dialog or an unknown ID returns false.
        /// </summary>
        bool EditNote(ref ModularPatch patch, Guid noteID, bool bNewNote)
        {
            foreach (Note note in patch.Notes)
            {
                if (note.ID == noteID)
                {
                    EditNoteForm thisEditForm = new EditNoteForm(note);
                    // The form can ask the panel to repaint while the modal dialog is still open.
                    thisEditForm.RefreshRequest += new EditNoteForm.RefreshRequestEventHandler(EditForm_RefreshRequest);

                    if (thisEditForm.ShowDialog(this) == DialogResult.OK)
                    {
                        // The note's Rectangle is set to empty after an accepted edit.
                        note.Rectangle = RectangleF.Empty;
                        
                        // For new notes, the chosen font size and color are remembered in
                        // m_lastNoteSize and m_lastNoteColor.
                        if (bNewNote)
                        {
                            m_lastNoteSize = note.FontSize;
                            m_lastNoteColor = note.Color;
                        }
                        return true;
                    }
                    // Only the first note with a matching ID is handled.
                    break;
                }
            }
            return false;
        }

        private void EditForm_RefreshRequest()
        {
            Refresh();
        }

        void MouseMoveForMovingModuleMode(ModularPatch patch, ModuleIdPlugNames underCursorModuleSet)
        {
            // The copy cursor, set by StartMovingCopy, means the duplicates are not yet in the
            // patch, so this move tries to place them instead of dragging the selection.
            if(Cursor.Equals(m_cursorCannotModuleCopy))
            {
                CopyModulesByMouseMove(patch, underCursorModuleSet);
            }
            else
            {
                MovingModules(patch);
            }
        }

        /// <summary>
        /// Moves every selected module and note by the mouse change since the last call. For
        /// example, last (100,50) and now (112,47) shift each selected item by (+12,-3).
        /// </summary>
        void MovingModules(ModularPatch patch)
        {
            PointF pt = MouseToPatch(null);
            // An unchanged position returns early, so the modified flag is not raised for moves of
            // zero.
            if (pt == m_lastMovePosition) return;

            foreach (ModuleInstance mod in patch.ModuleInstances.Values)
            {
                if (mod.Selected)
                {
                    PointF newPos = mod.Position;
                    newPos.X += pt.X - m_lastMovePosition.X;
                    newPos.Y += pt.Y - m_lastMovePosition.Y;
                    mod.Position = newPos;
                }
            }

            foreach (Note note in patch.Notes)
            {
                if (note.Selected)
                {
                    PointF newPos = note.Position;
                    newPos.X += pt.X - m_lastMovePosition.X;
                    newPos.Y += pt.Y - m_lastMovePosition.Y;
                    note.Position = newPos;
                }
            }

            // Saving the new position makes the next call apply only the next step of movement
            // instead of adding up the whole drag again.
            m_lastMovePosition = pt;

            RaiseIsModifiedFlag(false);
        }

        /// <summary>
        /// Tries to place the copy at the current mouse position. If any duplicate overlaps a
        /// module, nothing is added and the cursor is left unchanged, so the next mouse move tries
        /// again. On success, the duplicates and their internal wires join the patch and become the
        /// selection being moved.
        /// </summary>
        void CopyModulesByMouseMove(ModularPatch patch, ModuleIdPlugNames underCursorModuleSet)
        {
            // Create copy modules from source modules.
            m_listCopyDestinationGhostRectangles = new List<RectangleF>();
            Dictionary<Guid, Guid> dicSourceDestModules = new Dictionary<Guid, Guid>();
            List<ModuleInstance> listDestModules = new List<ModuleInstance>();
            Dictionary<Guid, Guid> dicSourceDestNotes = new Dictionary<Guid, Guid>();
            List<Note> listDestNotes = new List<Note>();
            if (underCursorModuleSet.NoteId != Guid.Empty)
            {
                DuplicateNotesAndModules(out dicSourceDestModules, out listDestModules, out dicSourceDestNotes, out listDestNotes);
            }
            else
            {
                DuplicateModulesAndNotes(out dicSourceDestModules, out listDestModules, out dicSourceDestNotes, out listDestNotes);
            }

            // Check duplicated modules is overlapping with modules.
            bool bIsMovable = true;
            foreach (ModuleInstance targetModule in listDestModules)
            {
                // Only modules are tested for overlap. Copied notes are placed wherever the offset
                // puts them.
                if (IsOverlappingWithModule(targetModule.GetBounds()))
                {
                    // Destination module's location is overlapping with source modules.
                    bIsMovable = false;
                    break;
                }
            }

            // Finalization of duplicating modules.
            if (bIsMovable)
            {
                // Add new copied modules.
                foreach (Note note in listDestNotes)
                {
                    patch.Notes.Add(note);
                }
                foreach (ModuleInstance module in listDestModules)
                {
                    // Each new instance is initialized before it is added to the patch.
                    module.Initialize();
                    patch.AddExistingModuleInstance(module);
                }

                // Duplicate wires and connect to copied modules.
                List<Wire> listCopiedWires = new List<Wire>();
                foreach (Wire wire in patch.Wires)
                {
                    // A wire is copied only when both of its ends were copied. With A→B and B→C
                    // and only A and B copied, just A'→B' is created and B→C is not.
                    if (dicSourceDestModules.ContainsKey(wire.SourceModule) ||
                        dicSourceDestModules.ContainsKey(wire.DestModule))
                    {
                        if (m_listCopySourceModuleInstances.Exists(moduleInstance => moduleInstance.ID == wire.SourceModule)
                            && m_listCopySourceModuleInstances.Exists(moduleInstance => moduleInstance.ID == wire.DestModule))
                        {
                            // New wires are collected first and connected after the loop, so
                            // patch.Wires is not changed while it is being enumerated.
                            listCopiedWires.Add(new Wire(
                                dicSourceDestModules[wire.SourceModule], wire.SourcePlug,
                                dicSourceDestModules[wire.DestModule], wire.DestPlug));
                        }
                    }
                }
                listCopiedWires.ForEach(wire =>
                {
                    patch.Connect(
                        wire.SourceModule, wire.SourcePlug,
                        wire.DestModule, wire.DestPlug);
                });
                
                // Select all copied modules.
                GetSelectedModulesOriginalPositions();
                GetSelectedNotesOriginalPositions();
                SetModuleMovingMode();
                // The flag passed is true when two or more modules were copied.
                CallModulesSelectedEvent(patch, listDestModules.Count >= 2);
            }
        }

        /// <summary>
        /// Creates unsaved duplicates of the copy sources. The first source module lands at the
        /// mouse, and all other modules and notes keep their layout relative to it. For example,
        /// first source at (200,100) and mouse at (260,140) give offset (60,40), so a second module
        /// at (220,180) goes to (280,220).
        /// </summary>
        void DuplicateModulesAndNotes(out Dictionary<Guid, Guid> dicSourceDestModules, out List<ModuleInstance> listDestModules,
            out Dictionary<Guid, Guid> dicSourceDestNotes, out List<Note> listDestNotes)
        {
            // Ghost rectangles are reset on every call, so they always describe the latest
            // duplication.
            m_listCopyDestinationGhostRectangles = new List<RectangleF>();

            dicSourceDestModules = new Dictionary<Guid, Guid>();
            listDestModules = new List<ModuleInstance>();

            PointF pt = MouseToPatch(null);
            // The offset stays zero until the first source is handled. If no modules are copied,
            // the duplicated notes land on the same positions as their sources.
            PointF offset = PointF.Empty;
            List<string> listCopiedModuleName = new List<string>();
            foreach (ModuleInstance sourceModule in m_listCopySourceModuleInstances)
            {
                // A fresh module of the same runtime type is made. Activator.CreateInstance throws
                // MissingMethodException if that type has no public parameterless constructor.
                Module m = Activator.CreateInstance(sourceModule.Module.GetType()) as Module;
                if (m != null)
                {
                    ModuleInstance module = new ModuleInstance(m);
                    module.Position = new PointF(sourceModule.Position.X + offset.X, sourceModule.Position.Y + offset.Y);
                    // For index 0, the position computed above with an empty offset is replaced by
                    // the mouse point, and the offset is set for all later modules and notes.
                    if (m_listCopySourceModuleInstances.IndexOf(sourceModule) == 0)
                    {
                        module.Position = new PointF(pt.X, pt.Y);
                        offset = new PointF(pt.X - sourceModule.Position.X, pt.Y - sourceModule.Position.Y);
                    }
                    module.Selected = true;

                    // Conserve the module ids
                    dicSourceDestModules.Add(sourceModule.ID, module.ID);

                    // Copy all module parameters
                    CopyParameters(sourceModule, module);

                    // Give a unique name to module instance
                    while (listCopiedModuleName.Contains(module.Name))
                    {
                        // Names are made unique only among copies in this batch. If "Gain 2" is
                        // taken, the text after the last space becomes 3 and the name becomes
                        // "Gain 3", repeating until it is free. Convert.ToUInt32 throws
                        // FormatException if that text is not a number.
                        string maxNumberAsText = module.Name.Substring(module.Name.LastIndexOf(' ') + 1);
                        uint maxNumber = Convert.ToUInt32(maxNumberAsText) + 1;
                        module.Name = module.Module.Name + " " + maxNumber;
                    }
                    listCopiedModuleName.Add(module.Name);

                    listDestModules.Add(module);
                    m_listCopyDestinationGhostRectangles.Add(module.GetBounds());
                }
            }

            dicSourceDestNotes = new Dictionary<Guid, Guid>();
            listDestNotes = new List<Note>();
            foreach (Note sourceNote in m_listCopySourceNotes)
            {
                // The constructor is given the source position, which is then replaced with the
                // offset position on the next line.
                Note newNote = new Note(sourceNote.Text, sourceNote.Position, sourceNote.Color, sourceNote.FontSize);
                newNote.Position = new PointF(sourceNote.Position.X + offset.X, sourceNote.Position.Y + offset.Y);
                newNote.Selected = true;

                // The source-to-copy note ID pairs are kept alongside the module map; Add throws
                // if the same source note appears twice.
                dicSourceDestNotes.Add(sourceNote.ID, newNote.ID);
                listDestNotes.Add(newNote);
            }
        }
    }
}
