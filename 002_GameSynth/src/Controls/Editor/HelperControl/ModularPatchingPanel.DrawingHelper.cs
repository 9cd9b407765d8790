/*
 * Helper routines for the modular patch editor panel: moving the view, tracking selection and
 * drags, adding modules, locating wire endpoints, disconnecting wires and setting up the edit
 * context menu. The view is held in m_pan and m_zoom, and any method that changes m_pan calls
 * UpdateTransformMatrix before bounds are read again. Every method works on Globals.Patch as the
 * current patch. AddModuleInstance creates the per-module entries in m_dicInputPlugPositions and
 * m_dicOutputPlugPositions, which the wiring start-point lookups later index by module ID.
 * StartPanning must run before Panning, and the selected-position snapshots are taken before a
 * move so the original positions are kept.
 */
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class ModularPatchingPanel : UserControl
    {
        #region DrawingHelper

        #region  Essential DrawingHelper Functions
        /// <summary>
        /// Moves the view along the straight line from the view centre toward the module centre,
        /// one unit of distance per step. It first pans horizontally until the module's right edge
        /// is inside the client width, then pans vertically until the module is inside the top or
        /// bottom edge, depending on the direction.
        /// </summary>
        private void BringAddedModuleToClientRectangle(ModuleInstance moduleInstance, bool bFromQuickAccess)
        {
            //Calculating world's center position.
            var worldCenterPos = new PointF(ClientSize.Width / 2F, ClientSize.Height / 2F);

            //Getting new module's rectangle.
            var rectangle = GetTransformedModuleRectangle(moduleInstance, bFromQuickAccess);

            // The extra 50 units of height only move the computed centre down by 25, so only the
            // pan direction changes; the loops below ask for the rectangle with the flag set to
            // false, so their edge checks do not include this padding.
            if (bFromQuickAccess)
            {
                rectangle.Height += 50;
            }

            //Calculating new module's center position.
            var moduleCenterPos = PointF.Add(rectangle.Location, new SizeF(rectangle.Width / 2F, rectangle.Height / 2F));

            //Getting unit vector.
            var unitVec = new PointF(moduleCenterPos.X - worldCenterPos.X, moduleCenterPos.Y - worldCenterPos.Y);
            // If the module centre coincides with the view centre the magnitude is zero; the module
            // is already centred, so no pan is applied.
            var vecMagnitude = (float)Math.Sqrt(Math.Pow(moduleCenterPos.X - worldCenterPos.X, 2) + Math.Pow(moduleCenterPos.Y - worldCenterPos.Y, 2));
            if (vecMagnitude == 0)
            {
                this.Refresh();
                return;
            }
            // Dividing by the length gives a vector of length 1. For example, module centre
            // (700,700) and view centre (400,300) give (300,400) with length 500, so the unit
            // vector is (0.6,0.8).
            unitVec.X /= vecMagnitude;
            unitVec.Y /= vecMagnitude;

            //Changing pan.
            do
            {
                // The loop body always runs at least once. Each pass shifts the pan by the X part
                // of the unit vector, and the matrix is rebuilt so that the next
                // GetTransformedModuleRectangle call sees the new pan.
                m_pan.X -= unitVec.X;
                UpdateTransformMatrix();

            } while (GetTransformedModuleRectangle(moduleInstance, false).Right >= this.ClientRectangle.Width);

            // The vertical pass starts only after the horizontal pass is done, so the two axes are
            // adjusted one after the other.
            while (true)
            {
                m_pan.Y -= unitVec.Y;
                UpdateTransformMatrix();

                var moduleBounds = GetTransformedModuleRectangle(moduleInstance, false);

                // A Y direction that is zero or negative means the module centre is level with or
                // above the view centre, so the loop stops once the top edge reaches 0. Otherwise
                // the module is below, so the loop stops once its bottom edge is above the client
                // bottom.
                if (unitVec.Y <= 0)
                {
                    if (moduleBounds.Top >= 0)
                    {
                        break;
                    }
                }
                else
                {
                    if (moduleBounds.Bottom < this.ClientRectangle.Bottom)
                    {
                        break;
                    }
                }
            }

            this.Refresh();
        }

        /// <summary>
        /// The flag is set before PerformClick so that the shared menu click handler can tell the
        /// click came from a shortcut key; keys with no mapped menu item only beep.
        /// </summary>
        private void AddModuleFromShortCutKey(Keys keycode)
        {
            if (m_dicAddModuleToolStripMenuItem.ContainsKey(keycode))
            {
                m_bAddModuleFromShortCut = true;
                m_dicAddModuleToolStripMenuItem[keycode].PerformClick();
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// When both names are given, the input plug name is used. When both are empty, the tooltip
        /// flag is cleared. The method only updates the flag and the text; it does not repaint.
        /// </summary>
        private void ShowFakeToolTip(string inputPlugName, string outputPlugName)
        {
            string toolTipText = string.Empty;

            if (inputPlugName != string.Empty)
            {
                toolTipText = inputPlugName;
            }
            else if (outputPlugName != string.Empty)
            {
                toolTipText = outputPlugName;
            }
            m_bShowToolTip = false;
   
            if (toolTipText != string.Empty)
            {
                m_bShowToolTip = true;
                m_strFakeToolTipText = toolTipText;
            }
        }

        /// <summary>
        /// Builds one menu item per wire, with labels like "1: Osc.Out -&gt; Filter.In" numbered
        /// from 1 in list order. Each item's Tag holds its wire so that DisconnectSingleWire can
        /// find which wire to remove.
        /// </summary>
        private void UpdateDisconnectSingleWireTargetListDropDown(List<Wire> wireList, ModularPatch patch)
        {
            List<NewGameSynthToolStripMenuItem> wireNameList = new List<NewGameSynthToolStripMenuItem>();

            int count = 1;

            foreach (var wire in wireList)
            {
                string wireName = count++ + ": ";
                wireName += patch.ModuleInstances[wire.SourceModule].Name + "." + wire.SourcePlug;
                wireName += " -> ";
                wireName += patch.ModuleInstances[wire.DestModule].Name + "." + wire.DestPlug;
                var wiringToolStripItem = GetToolStripDropDownItemFromType<NewGameSynthToolStripMenuItem>(wireName);
                wiringToolStripItem.Tag = wire;
                wiringToolStripItem.Click += ngstsmiWireName_Click;
                wireNameList.Add(wiringToolStripItem);
            }
            // Every item gets the width of the widest item, so the drop-down entries line up.
            wireNameList.ForEach(item => item.Width = wireNameList.Max(itemWM => itemWM.Width)); // Align width of all ToolStripMenuItems

            //Dispose()된 ToolStripDropDown을 재사용하려 할 경우 ObjectDisposedException이 발생합니다. 
            //따라서 Dispose()된 ToolStripDropDown을 가리키지 않도록 새로 할당해줍니다.
            m_tsmiDisconnectSingleWire.DropDown.Dispose();
            var toolStripDropDown = new GameSynthToolStripDropDown();
            toolStripDropDown.Items.AddRange(wireNameList.ToArray());
            m_tsmiDisconnectSingleWire.DropDown = toolStripDropDown;
        }

        /// <summary>
        /// Returns true only when the module is in the patch and is currently selected.
        /// </summary>
        private bool IsClickedModuleSelected(ModularPatch patch, Guid targetModuleId)
        {
            return patch.ModuleInstances.Where(wp => wp.Value.Selected).Select(sp => sp.Key).Contains(targetModuleId);
        }

        private bool ContainsTargetNoteInSelectedNotes(ModularPatch patch, Guid targetNoteId)
        {
            foreach (var note in patch.Notes)
            {
                if (note.Selected && note.ID == targetNoteId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Start and last positions hold the same mouse point in patch coordinates, so the first
        /// move step has a zero delta.
        /// </summary>
        private void SetModuleMovingMode()
        {
            m_editingMode = EditingMode.MovingModule;
            m_startMovePosition = MouseToPatch(null);
            m_lastMovePosition = m_startMovePosition;
            this.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Scales the rectangle size by the zoom and puts it in the middle of the control; the
        /// rectangle's own X and Y are not scaled. For example, rect (0,0,400,200) at zoom 1.5 in
        /// an 800x600 control becomes 600x300, so the result is (0+400-300, 0+300-150) = (100,150).
        /// The integer divisions truncate.
        /// </summary>
        private PointF GetPatchPanPoint(Rectangle rect, PointF zoom)
        {
            rect.Width = (int)(rect.Width * zoom.X);
            rect.Height = (int)(rect.Height * zoom.Y);
            rect.X += this.Width / 2 - rect.Width / 2;
            rect.Y += this.Height / 2 - rect.Height / 2;
            return new PointF(rect.X, rect.Y);
        }

        /// <summary>
        /// Besides measuring, this method moves every module and note so that the smallest X and
        /// the smallest Y among them become 0, so the returned rectangle starts at (0,0). Min
        /// throws if there are no modules, so callers must make sure at least one exists. For
        /// example, modules at (100,50) and (300,200), each 80x40, are moved to (0,0) and
        /// (200,150), and the result is (0,0,280,190).
        /// </summary>
        private Rectangle GetPatchBoundingRectangle(ModularPatch patch)
        {
            float left = float.MaxValue;
            float top = float.MaxValue;
            float right = float.MinValue;
            float bottom = float.MinValue;

            float minX = patch.ModuleInstances.Values.Min(mi => mi.Position.X);
            if (patch.Notes.Count != 0)
            {
                minX = Math.Min(minX, patch.Notes.Min(no => no.Position.X));
            }
            float minY = patch.ModuleInstances.Values.Min(mi => mi.Position.Y);
            if (patch.Notes.Count != 0)
            {
                minY = Math.Min(minY, patch.Notes.Min(no => no.Position.Y));
            }
            // The loop runs over a copy made with ToList while each instance's Position is
            // reassigned.
            foreach (ModuleInstance mi in patch.ModuleInstances.Values.ToList())
            {
                PointF transformedPos = mi.Position;
                transformedPos.X -= minX;
                transformedPos.Y -= minY;
                mi.Position = transformedPos;

                RectangleF miRect = new RectangleF(mi.Position, mi.Module.Size);
                if (miRect.Left < left)
                {
                    left = miRect.Left;
                }
                if (miRect.Top < top)
                {
                    top = miRect.Top;
                }
                if (miRect.Right > right)
                {
                    right = miRect.Right;
                }
                if (miRect.Bottom > bottom)
                {
                    bottom = miRect.Bottom;
                }

            }
            // Notes are moved by the same offset as the modules and use their rectangle size, so
            // they count toward the bounds too.
            foreach (var n in patch.Notes)
            {
                PointF transformedPos = n.Position;
                transformedPos.X -= minX;
                transformedPos.Y -= minY;
                n.Position = transformedPos;

                var miRect = new RectangleF(n.Position, n.Rectangle.Size);
                if (miRect.Left < left)
                {
                    left = miRect.Left;
                }
                if (miRect.Top < top)
                {
                    top = miRect.Top;
                }
                if (miRect.Right > right)
                {
                    right = miRect.Right;
                }
                if (miRect.Bottom > bottom)
                {
                    bottom = miRect.Bottom;
                }

            }



            // Each edge is rounded to the nearest integer when the float bounds are converted.
            return Rectangle.Round(new RectangleF(left, top, right - left, bottom - top));
        }

        /// <summary>
        /// Runs only when the patch has at least one module, because GetPatchBoundingRectangle
        /// needs one; notes alone do not trigger it. As a side effect, all objects are moved toward
        /// the origin before the pan is set.
        /// </summary>
        private void MoveToAllModulesCenter()
        {
            ModularPatch currPatch = Globals.Patch as ModularPatch;
            if (currPatch != null && currPatch.ModuleInstances.Count != 0)
            {
                m_pan = GetPatchPanPoint(GetPatchBoundingRectangle(currPatch), m_zoom);
                UpdateTransformMatrix();
                this.Refresh();
            }
        }

        /// <summary>
        /// Copies values key by key, so dest must have every parameter key that source has; extra
        /// keys in dest are left unchanged.
        /// </summary>
        private void CopyParameters(ModuleInstance source, ModuleInstance dest)
        {
            foreach (KeyValuePair<string, Parameter> param in source.Module.Parameters)
            {
                dest.Module.Parameters[param.Key].SetDataFromParameter(param.Value);
            }
        }
        #endregion


        #region Modular Helper Functions
        /// <summary>
        /// Saves the mouse point minus the current pan, truncated to integers, so Panning can add
        /// the mouse delta to the original pan. For example, pan (20,10) with a press at (100,100)
        /// stores (80,90).
        /// </summary>
        private void StartPanning(Point mousePos)
        {
            m_startPan = mousePos;
            m_startPan.X -= (int)m_pan.X;
            m_startPan.Y -= (int)m_pan.Y;
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Continuing that example, a mouse at (130,95) gives pan (50,5). Only the matrix is
        /// updated here; the caller must repaint.
        /// </summary>
        private void Panning(Point endPan)
        {
            m_pan.X = endPan.X - m_startPan.X;
            m_pan.Y = endPan.Y - m_startPan.Y;
            UpdateTransformMatrix();
        }

        /// <summary>
        /// Only module bounds are tested; notes are ignored. The cast assumes the current patch is
        /// a modular patch.
        /// </summary>
        private bool IsOverlappingWithModule(RectangleF rectangle)
        {
            ModularPatch patch = (ModularPatch)Globals.Patch;
            foreach (KeyValuePair<Guid, ModuleInstance> pair in patch.ModuleInstances)
            {
                RectangleF moduleRect = pair.Value.GetBounds();
                if (moduleRect.IntersectsWith(rectangle))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces any earlier snapshot with the ID and position of each selected module, keeping
        /// the positions from before the move.
        /// </summary>
        private void GetSelectedModulesOriginalPositions()
        {
            ModularPatch patch = (ModularPatch)Globals.Patch;
            m_listSelectedModulesOriginalPositions = new List<Tuple<Guid, PointF>>();
            foreach (var moduleInstance in patch.ModuleInstances)
            {
                if (moduleInstance.Value.Selected)
                {
                    m_listSelectedModulesOriginalPositions.Add(new Tuple<Guid, PointF>(moduleInstance.Key, moduleInstance.Value.Position));
                }
            }
        }

        /// <summary>
        /// Works like the module snapshot, but for selected notes keyed by note ID.
        /// </summary>
        private void GetSelectedNotesOriginalPositions()
        {
            ModularPatch patch = (ModularPatch)Globals.Patch;
            m_listSelectedNotesOriginalPositions = new List<Tuple<Guid, PointF>>();
            foreach (var note in patch.Notes)
            {
                if (note.Selected)
                {
                    m_listSelectedNotesOriginalPositions.Add(new Tuple<Guid, PointF>(note.ID, note.Position));
                }
            }
        }

        /// <summary>
        /// Applies the same state to modules and notes and repaints; it does nothing when the
        /// current patch is not modular.
        /// </summary>
        private void ChangeAllSelectedObjectsState(bool selected)
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch != null)
            {
                patch.ModuleInstances.Values.ToList().ForEach(mi => mi.Selected = selected);
                patch.Notes.ForEach(mi => mi.Selected = selected);
                this.Refresh();
            }
        }

        /// <summary>
        /// Uses the module and plug names last stored in m_lastModuleIdPlugNameSet. A wire matches
        /// if it ends at the stored input plug of that module, or starts at its stored output plug.
        /// If both plug names are empty, the list comes back empty.
        /// </summary>
        private List<Wire> GetConnectedWireList(ModularPatch patch)
        {
            List<Wire> connectedWireList = new List<Wire>();
            foreach (var wire in patch.Wires.Where(wire => wire.HasModuleId(m_lastModuleIdPlugNameSet.ModuleId)))
            {
                if (m_lastModuleIdPlugNameSet.InputPlugName != string.Empty && wire.DestPlug == m_lastModuleIdPlugNameSet.InputPlugName && wire.DestModule == m_lastModuleIdPlugNameSet.ModuleId)
                {
                    connectedWireList.Add(wire);
                }
                else if (m_lastModuleIdPlugNameSet.OutputPlugName != string.Empty && wire.SourcePlug == m_lastModuleIdPlugNameSet.OutputPlugName && wire.SourceModule == m_lastModuleIdPlugNameSet.ModuleId)
                {
                    connectedWireList.Add(wire);
                }
            }
            return connectedWireList;
        }

        /// <summary>
        /// Returns null when the type is null or does not derive from Module.
        /// Activator.CreateInstance needs a public parameterless constructor.
        /// </summary>
        private ModuleInstance GetNewModuleInstance(Type moduleType)
        {
            ModuleInstance moduleInstance = null;
            if (moduleType != null
            && moduleType.IsSubclassOf(typeof(Module)))
            {
                moduleInstance = new ModuleInstance((Module)Activator.CreateInstance(moduleType));
            }
            return moduleInstance;
        }

        /// <summary>
        /// Refuses a second audio output module with a message box and adds nothing. Otherwise it
        /// adds the instance and, for input modules that need a meta parameter or an automation
        /// curve, creates the first one if the patch has none.
        /// </summary>
        private void AddModuleInstance(ModuleInstance mi)
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch != null)
            {
                if (patch.IsAudioOutputModule(mi.Module))
                {
                    if (patch.HasAudioOutputModule())
                    {
                        string msg = "There can only be one audio output module per modular patch!";
                        string caption = "Unable to add the module";
                        GameSynthMessageBox.Show(this, msg, caption, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                        return;
                    }
                }

                patch.AddExistingModuleInstance(mi);


                // When the patch had no meta parameter, a new one is created and selected on the
                // module through the first name in the list.
                if (mi.Module is MetaParameterInput)
                {
                    if (Globals.Patch.MetaParameter_GetNumber() == 0)
                    {
                        PatchInfoPanel.AddMetaParameter();
                        mi.Module.Parameters["MetaParameter"].Value = Globals.Patch.MetaParameter_GetNames().First();
                    }
                }
                else if (mi.Module is AutomationCurveInput)
                {
                    if (Globals.Patch.AutomationCurve_GetNumber() == 0)
                    {
                        PatchInfoPanel.AddAutomationCurve();
                        mi.Module.Parameters["Automation Curve"].Value = Globals.Patch.AutomationCurve_GetNames().First();
                    }
                    // Initialize runs for every automation curve input, whether or not a curve was
                    // just created.
                    mi.Module.Initialize();
                }

                // Empty plug position lists are created so that later wiring lookups can index the
                // dictionaries by this ID. The ContainsKey checks skip IDs that already have an
                // entry.
                if (!m_dicInputPlugPositions.ContainsKey(mi.ID))
                {
                    m_dicInputPlugPositions.Add(mi.ID, new List<Tuple<string, PointF>>());
                }

                if (!m_dicOutputPlugPositions.ContainsKey(mi.ID))
                {
                    m_dicOutputPlugPositions.Add(mi.ID, new List<Tuple<string, PointF>>());
                }
            }
        }


        /// <summary>
        /// Centres the first dragged module under the cursor and places the others to its right at
        /// the same Y, 5 units apart. For example, with the cursor at (500,300) and a 100x60 first
        /// module, it lands at (450,270), and a second module lands at (555,270). The list must not
        /// be empty.
        /// </summary>
        private void UpdateModuleInstancePositionByDrag()
        {
            PointF posInPatch = MouseToPatch(null);
            posInPatch.X -= m_listNewModuleInstancesByDrag[0].Module.Size.Width / 2f;
            posInPatch.Y -= m_listNewModuleInstancesByDrag[0].Module.Size.Height / 2f;
            m_listNewModuleInstancesByDrag[0].Position = posInPatch;
            if (m_listNewModuleInstancesByDrag.Count > 1)
            {
                for (int i = 1; i < m_listNewModuleInstancesByDrag.Count; i++)
                {
                    posInPatch.X += m_listNewModuleInstancesByDrag[i - 1].Module.Size.Width + 5;
                    m_listNewModuleInstancesByDrag[i].Position = posInPatch;
                }
            }
            this.Refresh();
        }

        /// <summary>
        /// The random-patch skip flag is set from the argument on every call, so a normal call
        /// clears it.
        /// </summary>
        private void RaiseIsModifiedFlag(bool fromCreateRandomPatch = false)
        {
            m_bSkipConfirmMessageInCreateRandomPatch = fromCreateRandomPatch;
            Globals.Patch.IsModified = true;
            UpdateSaveCommandButtonsEnabled();
        }

        /// <summary>
        /// Saving is enabled as long as the patch has at least one module or note.
        /// </summary>
        private void UpdateSaveCommandButtonsEnabled()
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch != null)
            {
                Globals.MainForm.SetSaveCommandButtonsEnable(patch.ModuleInstances.Count != 0 || patch.Notes.Count != 0);
            }
        }


        /// <summary>
        /// Returns the centre of the active wiring output pin in patch coordinates, found by adding
        /// half the pin size. Single throws unless exactly one plug with that name is recorded.
        /// </summary>
        private PointF GetStartPointOfWiring()
        {
            var startPoint = m_dicOutputPlugPositions[m_wiringModule.ID].Single(t => t.Item1 == m_wiringOutput).Item2;
            startPoint.X += m_moduleElementRenderer.PinSize / 2f;
            startPoint.Y += m_moduleElementRenderer.PinSize / 2f;
            return startPoint;
        }

        /// <summary>
        /// Does the same lookup for any module and plug, but offsets by a fixed 5 instead of half
        /// the renderer's pin size.
        /// </summary>
        private PointF GetStartPointOfWiring(Guid moduleInstanceId, string plugName)
        {
            PointF startPoint = m_dicOutputPlugPositions[moduleInstanceId].Single(t => t.Item1 == plugName).Item2;
            startPoint.X += 5;
            startPoint.Y += 5;

            return startPoint;
        }

        /// <summary>
        /// Returns null when the module or plug has no recorded position. Otherwise it maps the
        /// point to the client area and then to the screen. For example, plug (100,40), zoom 2 and
        /// pan (10,20) give (105,45), then (210,90), then client point (220,110).
        /// </summary>
        private PointF? GetStartPointOfWiringSignalAnalyzer(Guid moduleInstanceId, string plugName)
        {
            PointF? position = null;
            if (m_dicOutputPlugPositions.ContainsKey(moduleInstanceId))
            {
                if (m_dicOutputPlugPositions[moduleInstanceId].Exists(t => t.Item1 == plugName))
                {
                    PointF startPoint = m_dicOutputPlugPositions[moduleInstanceId].Single(t => t.Item1 == plugName).Item2;
                    startPoint.X += 5;
                    startPoint.Y += 5;

                    startPoint.X *= m_zoom.X;
                    startPoint.Y *= m_zoom.Y;
                    startPoint.X += m_pan.X;
                    startPoint.Y += m_pan.Y;

                    position = PointToScreen(Point.Round(startPoint));

                }
            }
            return position;
        }

        /// <summary>
        /// A floating wire is drawn only in Wiring mode, and only then is the start point computed.
        /// The scaling and pan match the signal analyzer method above, but here the values are
        /// truncated instead of rounded.
        /// </summary>
        private void RaisingSignalAnalyzerDrawFloatingWireFlag()
        {
            m_signalAnalyzer.DrawFloatingWire = m_editingMode == EditingMode.Wiring;

            if (m_signalAnalyzer.DrawFloatingWire)
            {
                PointF startPoint = GetStartPointOfWiring();
                startPoint.X *= m_zoom.X;
                startPoint.Y *= m_zoom.Y;
                startPoint.X += m_pan.X;
                startPoint.Y += m_pan.Y;
                m_signalAnalyzer.WiringStartPoint = PointToScreen(new Point((int)startPoint.X, (int)startPoint.Y));
            }
        }

        /// <summary>
        /// Stops at the first module that has a duration-scaled number parameter and is not one of
        /// the excluded module types.
        /// </summary>
        private bool CheckExistanceModuleContainDurationParameter(ModularPatch patch)
        {
            bool exists = false;

            foreach (var moduleInstance in patch.ModuleInstances.Values)
            {
                if (!LIST_OF_EXCLUDE_DURATION_MODULES.Contains(moduleInstance.Module.GetType()))
                {
                    if (FindDurationNumberParameter(moduleInstance))
                    {
                        exists = true;
                        break;
                    }
                }
            }

            return exists;
        }

        private bool FindDurationNumberParameter(ModuleInstance moduleInstance)
        {
            foreach (var parameter in moduleInstance.Module.Parameters.Values)
            {
                NumberParameter numberParameter = parameter as NumberParameter;
                if (numberParameter != null)
                {
                    // Both the plain duration scale and the scale with infinity count as duration
                    // parameters.
                    if (numberParameter.m_scale == NumberParameter.Scale.Duration || numberParameter.m_scale == NumberParameter.Scale.DurationWithInfinity)
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// The event is raised only when there are subscribers, and it passes the currently
        /// selected module instances.
        /// </summary>
        private void RaiseModuleEnabledChangedEvent()
        {
            if (ModuleEnabledChanged != null)
            {
                ModuleEnabledChanged(this, GetSelectedModuleInstances(null));
            }
        }

        #endregion

        #region Disconnect Wires Helper Functions
        /// <summary>
        /// After disconnecting, the menu item's Tag is cleared, so clicking the same item again
        /// does nothing.
        /// </summary>
        private void DisconnectSingleWire(object sender)
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch == null)
            {
                return;
            }

            NewGameSynthToolStripMenuItem clickedMenuItem = sender as NewGameSynthToolStripMenuItem;
            if (clickedMenuItem != null && clickedMenuItem.Tag != null)
            {
                Wire wire = (Wire)clickedMenuItem.Tag;

                patch.Disconnect(wire.SourceModule, wire.SourcePlug, wire.DestModule, wire.DestPlug);
                clickedMenuItem.Tag = null;

                this.RaiseIsModifiedFlag(false);
                this.Refresh();
            }
        }

        /// <summary>
        /// The callback fills in indices into patch.Wires. If it lists them in ascending order and
        /// Disconnect removes from Wires, reversing the list removes later wires first, so the
        /// earlier indices still point at the right wires.
        /// </summary>
        private void DisconnectWires(Action<List<int>, ModularPatch> removeWireIndexListGetter, bool skipRefresh = false)
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch == null)
            {
                return;
            }

            List<int> removingWireIndices = new List<int>();
            removeWireIndexListGetter(removingWireIndices, patch);

            removingWireIndices.Reverse();

            foreach (var removingWireIndex in removingWireIndices)
            {
                Wire wire = patch.Wires[removingWireIndex];
                patch.Disconnect(wire.SourceModule, wire.SourcePlug, wire.DestModule, wire.DestPlug);
            }

            // When skipRefresh is true, the modified flag is not raised and the panel is not
            // repainted, so the caller must handle both.
            if (!skipRefresh)
            {
                this.RaiseIsModifiedFlag(false);
                this.Refresh();
            }
        }
        #endregion


        #region Context Menu Helper Functions

        /// <summary>
        /// Enables every item first, then disables the ones that do not apply to the current
        /// selection and clipboard.
        /// </summary>
        private void m_cmsEdit_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_bContextMenu = true;

            m_posOpenContextMenuStrip = Cursor.Position;

            ModularPatch currPatch = Globals.Patch as ModularPatch;
            if (currPatch != null)
            {

                foreach (ToolStripItem item in m_cmsEdit.Items)
                {
                    item.Enabled = true;
                }

                // The label is set before the no-selection check below, so that check can match
                // either label through the "auto-connect" text.
                if (m_bAutoWiringEnabled)
                {
                    m_tsmiAutoConnect.Text = "Disable auto-connect";
                }
                else
                {
                    m_tsmiAutoConnect.Text = "Enable auto-connect";
                }

                var selectedObjs = currPatch.ModuleInstances.Values.Where(obj => obj.Selected).ToList<IModularPanelObject>();
                selectedObjs.AddRange(currPatch.Notes.Where(note => note.Selected).ToList<IModularPanelObject>());

                if (selectedObjs.Count == 0)
                {
                    foreach (ToolStripItem item in m_cmsEdit.Items)
                    {
                        // Items are matched by their display text, so renaming one of these items
                        // changes which items stay enabled.
                        if (item.Text == "Add module" || item.Text == "Create random patch" || item.Text == "Add note" || item.Text.Contains("auto-connect") || item.Text.Contains("documentation"))
                        {
                            continue;
                        }
                        item.Enabled = false;
                    }

                    // With nothing selected, Paste is enabled again if copied modules or copied
                    // notes are waiting.
                    if (m_copiedSourceModules != null && m_copiedSourceModules.Count != 0 || m_copiedSourceNotes != null && m_copiedSourceNotes.Count != 0)
                    {
                        m_tsmiPaste.Enabled = true;
                    }
                    return;
                }


                // If only notes are selected, Copy, Cut and Delete are disabled.
                if (!currPatch.ModuleInstances.Values.ToList().Exists(mi => mi.Selected))
                {
                    m_tsmiCopy.Enabled = false;
                    m_tsmiCut.Enabled = false;
                    m_tsmiDelete.Enabled = false;
                }

                // When something is selected, Paste depends only on copied modules; copied notes
                // alone do not enable it.
                if (m_copiedSourceModules == null || m_copiedSourceModules.Count == 0)
                {
                    m_tsmiPaste.Enabled = false;
                }

                // TrueForAll returns true on an empty list, so Select All is also disabled when
                // the patch has no modules.
                if (currPatch.ModuleInstances.Values.ToList().TrueForAll(mi => mi.Selected))
                {
                    m_tsmiSelectAll.Enabled = false;
                }

                if (currPatch.ModuleInstances.Values.ToList().Count(mi => mi.Selected) == 0)
                {
                    m_tsmiDeselectAll.Enabled = false;
                    m_tsmiAddRandomRanges.Enabled = false;
                    m_tsmiClearRandomRanges.Enabled = false;
                }


                if (currPatch.Wires.Count == 0)
                {
                    m_tsmiDisconnectAllWires.Enabled = false;
                }

                // Align and Space Evenly need at least two selected objects, counting both modules
                // and notes.
                if (selectedObjs.Count <= 1)
                {
                    m_tsmiAlign.Enabled = false;
                    m_tsmiSpaceEvenly.Enabled = false;
                }

                m_tsmiAutoConnect.Enabled = true;
                m_tsmiMatchGeneratorDurations.Enabled = CheckExistanceModuleContainDurationParameter(currPatch);
            }
        }

        /// <summary>
        /// Clears the flag that Opening sets when the menu closes.
        /// </summary>
        private void m_cmsEdit_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            m_bContextMenu = false;
        }
        #endregion

        #endregion
    }
}
