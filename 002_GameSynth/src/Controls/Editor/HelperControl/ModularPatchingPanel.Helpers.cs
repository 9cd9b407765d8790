/*
 * Helper members of the panel that edits a modular patch. They handle mouse moves in each editing
 * mode, check and auto-complete wires, nudge selected modules with arrow keys, duplicate copied
 * notes and modules, read drag-and-drop data into new module instances, and hit-test the cursor
 * against modules, plugs and notes. Most paths start with MouseToPatch, which turns the cursor
 * into patch coordinates using m_pan and m_zoom. The wiring checks read m_wiringModule and
 * m_wiringOutput, and the hit tests read the plug position dictionaries, so these must be filled
 * before the methods run. The patch being edited is taken from Globals.Patch and is skipped when
 * it is not a ModularPatch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using Module = GameSynth.Data.Patches.Modular.Module;


using System.Linq;
using System.IO;

using System.Reflection;
using Sanford.Multimedia.Midi;

namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class ModularPatchingPanel : UserControl
    {
        // module copy = duplicate a module
        private void DuplicateNotesAndModules(out Dictionary<Guid, Guid> dicSourceDestModules, out List<ModuleInstance> listDestModules, out Dictionary<Guid, Guid> dicSourceDestNotes, out List<Note> listDestNotes)
        {
            // The source-to-copy ID maps are returned so a caller can relate each original to its
            // duplicate.
            dicSourceDestNotes = new Dictionary<Guid, Guid>();
            listDestNotes = new List<Note>();

            // The copies are placed relative to the cursor. The first note lands on the mouse
            // position, and its displacement is applied to every later note and to every module.
            PointF mousePos = MouseToPatch();
            PointF offsetNote = PointF.Empty;

            foreach (Note n in m_listCopySourceNotes)
            {
                Note noteNew = new Note(n.Text, n.Position, n.Color, n.FontSize);
                
                // offsetNote is still zero for the first note; the lines below then override that
                // note's position.
                noteNew.Position = new PointF(n.Position.X + offsetNote.X, n.Position.Y + offsetNote.Y);

                // Worked example: first note at (10,20) with the mouse at (100,50) gives an offset
                // of (90,30), so a second note at (15,40) goes to (105,70). If there are no notes,
                // the offset stays zero and the module copies keep their source positions.
                if (m_listCopySourceNotes.IndexOf(n) == 0)
                {
                    noteNew.Position = new PointF(mousePos.X, mousePos.Y);
                    offsetNote = new PointF(mousePos.X - n.Position.X, mousePos.Y - n.Position.Y);
                }

                noteNew.Selected = true;

                // A source list holding the same note twice makes this Add throw.
                dicSourceDestNotes.Add(n.ID, noteNew.ID);
                listDestNotes.Add(noteNew);
            }

            dicSourceDestModules = new Dictionary<Guid, Guid>();
            listDestModules = new List<ModuleInstance>();

            foreach (ModuleInstance mi in m_listCopySourceModuleInstances)
            {
                // A fresh module of the same runtime type is built through its parameterless
                // constructor, and CopyParameters then copies the settings across. A type that
                // does not cast to Module is skipped silently.
                Module m = Activator.CreateInstance(mi.Module.GetType()) as Module;
                if (m != null)
                {
                    ModuleInstance miNew = new ModuleInstance(m);

                    miNew.Position = new PointF(mi.Position.X + offsetNote.X, mi.Position.Y + offsetNote.Y);

                    miNew.Selected = true;

                    dicSourceDestModules.Add(mi.ID, miNew.ID);

                    CopyParameters(mi, miNew);

                    listDestModules.Add(miNew);
                    // Ghost rectangles are appended without clearing, so the caller owns resetting
                    // m_listCopyDestinationGhostRectangles.
                    m_listCopyDestinationGhostRectangles.Add(miNew.GetBounds());
                }
            }
        }

        private void MouseMoveForNormalMode(Point mousePos, ModuleIdPlugNames underCursorModuleSet)
        {
            // A hand cursor means a pan drag is in progress, so the move pans instead of updating
            // hover feedback.
            if (this.Cursor == Cursors.Hand)
            {
                Panning(mousePos);
            }
            else if (underCursorModuleSet.OutputPlugName != String.Empty)
            {
                // Only output plugs get the plug cursor here, because wires are started from
                // outputs.
                this.Cursor = m_cursorModulePlug;
            }
            else if(this.Cursor != Cursors.Default)
                this.Cursor = Cursors.Default;
        }
        private void MouseMoveForSelectingMode(Point mousePos)
        {
            // The rectangle is normalised whatever the drag direction. Example: start (50,80) and
            // mouse (20,100) give X=20, Y=80, Width=30, Height=20.
            m_rectBlockSelection.X = Math.Min(m_pntBlockSelectionStart.X, mousePos.X);
            m_rectBlockSelection.Y = Math.Min(m_pntBlockSelectionStart.Y, mousePos.Y);
            m_rectBlockSelection.Width = Math.Abs(m_pntBlockSelectionStart.X - mousePos.X);
            m_rectBlockSelection.Height = Math.Abs(m_pntBlockSelectionStart.Y - mousePos.Y);
        }
        private void MouseMoveForWiringMode(ModularPatch patch, ModuleIdPlugNames underCursorModuleSet)
        {
            // The loose end of the wire follows the cursor in patch coordinates, whatever the
            // cursor shape ends up being.
            m_endOfWire = MouseToPatch();

            if (m_signalAnalyzer.Visible)
            {
                // When the cursor is over an analyzer pin, the method returns early so the cursor
                // is left as the analyzer set it.
                m_signalAnalyzer.ContainsCursorToPins();
                if (m_signalAnalyzer.CursorInPin)
                    return;
            }
            // The no-entry cursor is shown for a plug on the wire's own module, for an input that
            // would close a cycle, and for any output, since outputs cannot be wired to outputs.
            if (CheckWiringToSelf(underCursorModuleSet) || 
                IsLoopedWire(patch, underCursorModuleSet) || 
                underCursorModuleSet.OutputPlugName != String.Empty)
            {
                this.Cursor = Cursors.No;
            }
            else
                this.Cursor = m_cursorModulePlug;
        }

        // Check if wire already exists between output plug and input plug.
        private bool IsConnectedWire(ModularPatch patch, ModuleIdPlugNames testIdNameSet)
        {
            // Only the destination side is compared, so any wire already feeding this input
            // counts, whichever output it comes from.
            return patch.Wires.Exists(w => w.DestModule == testIdNameSet.ModuleId && w.DestPlug == testIdNameSet.InputPlugName);
        }

        private bool CheckWiringToSelf(ModuleIdPlugNames testIdNameSet)
        {
            // Hovering over the body of the wiring module without a plug is allowed; only its own
            // plugs are rejected.
            if (testIdNameSet.ModuleId == m_wiringModule.ID)
            {
                if (
                    testIdNameSet.InputPlugName != String.Empty ||
                    testIdNameSet.OutputPlugName != String.Empty)
                {
                    return (true);
                }
            }
            return (false);
        }

        private bool IsLoopedWire(ModularPatch patch, ModuleIdPlugNames testIdNameSet, HashSet<Guid> visited = null)
        {
            // Only an input plug can close a loop, so body and output hits are never loops. The
            // recursive calls pass the downstream DestPlug as the input name.
            if (testIdNameSet.InputPlugName == String.Empty)
                return false;

            // Walks downstream from the candidate input's module. If any path leads back to the
            // module being wired from, connecting would form a cycle. Each module is walked only
            // once, so shared paths and a cycle already in the patch end the walk.
            if (visited == null)
                visited = new HashSet<Guid>();
            if (!visited.Add(testIdNameSet.ModuleId))
                return false;
            foreach (Wire w in patch.Wires.Where(w => w.SourceModule == testIdNameSet.ModuleId))
            {
                // A wire leading straight into the module being wired from means the new wire
                // would complete a cycle.
                if (w.DestModule == m_wiringModule.ID)
                    return (true);
                if (IsLoopedWire(patch, new ModuleIdPlugNames(w.DestModule, w.DestPlug, String.Empty), visited))
                    return true;
            }
            return false;
        }

        private void AutoConnectToNearestPlug()
        {
            // When disabled, the method returns before the mode and cursor are reset below.
            if (!m_bEnabled) return;

            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch != null)
            {
                PointF mousePos = MouseToPatch();

                Guid idResultModule = Guid.Empty;
                string strResultInputPlug = String.Empty;
                // The three result values are carried by ref through every
                // GetNearestInputFromModule call, so they always hold the best candidate across
                // all modules scanned so far.
                double dblClosestDistance = double.MaxValue;

                foreach (ModuleInstance mi in patch.ModuleInstances.Values)
                {
                    // The source module is skipped, so a wire is never auto-connected to itself.
                    if (mi.ID == m_wiringModule.ID)
                        continue;

                    GetNearestInputFromModule(patch, mi, mousePos, ref idResultModule, ref strResultInputPlug, ref dblClosestDistance);
                }

                if (idResultModule != Guid.Empty && strResultInputPlug != String.Empty)
                {
                    // No connection is made when no free, loop-free input was found.
                    patch.Connect(m_wiringModule.ID, m_wiringOutput, idResultModule, strResultInputPlug);
                }

                // The modified flag is raised whether or not a wire was connected.
                RaiseIsModifiedFlag(false);

            }
            // Wiring mode always ends here, even for a non-modular patch.
            m_editingMode = EditingMode.Normal;
            this.Cursor = Cursors.Default;
            this.Refresh();
        }

        private void GetNearestInputFromModule(ModularPatch patch, ModuleInstance moduleInstance, PointF mousePoint, ref Guid idDestModule, ref string strInputPlugName, ref double closestDistance)
        {
            foreach (KeyValuePair<string, ModulePlug> kvpInput in moduleInstance.Module.Inputs)
            {
                // Every input of the module must already have a stored position. The dictionary
                // indexer throws if the module is missing, and Single throws if the plug is absent
                // or listed twice.
                PointF pin = m_dicInputPlugPositions[moduleInstance.ID].Single(item => item.Item1 == kvpInput.Key).Item2;

                // Euclidean distance in patch space. Example: a pin at (3,4) with the mouse at
                // (0,0) gives 5.
                double d = Math.Sqrt(Math.Pow(pin.X - mousePoint.X, 2) + Math.Pow(pin.Y - mousePoint.Y, 2));

                // A strict comparison means that, of equally near plugs, the first one scanned
                // wins. Occupied or loop-forming inputs are passed over so a farther valid plug
                // can still win.
                if (d < closestDistance)
                {
                    ModuleIdPlugNames idNameSet = new ModuleIdPlugNames(moduleInstance.ID, kvpInput.Key, String.Empty);
                    if (IsConnectedWire(patch, idNameSet) == false && IsLoopedWire(patch, idNameSet) == false)
                    {
                        idDestModule = moduleInstance.ID;
                        strInputPlugName = kvpInput.Key;
                        closestDistance = d;
                    }
                }
            }
        }

        private void CheckKeyInput(ref KeyEventArgs e)
        {
            switch (m_keyInputMode)
            {
                case KeyInputMode.None:
                    // Key modes other than None and AddModule leave the event untouched.
                    e.Handled = CheckInputNoneModeForKeyDown(e.KeyCode);
                    break;
                case KeyInputMode.AddModule:
                    if (!m_bEnabled)
                        return;

                    e.Handled = CheckInputAddModuleModeForKeyDown(e.KeyCode);

                    // After the add-module handler runs, the main form's key bypass is switched
                    // back off.
                    Globals.MainForm.BypassOnKeyDown = false;
                    break;
            }
        }

        private void MovingByKeys(Func<PointF, PointF> moveFunc)
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch != null)
            {
                // The selection is copied into a list first, because the new positions are applied
                // only after every check has passed.
                List<ModuleInstance> selectedModuleInstances = patch.ModuleInstances
                    .Where(mi => mi.Value.Selected)
                    .Select(pair => pair.Value)
                    .ToList();
                Dictionary<ModuleInstance, PointF> dicNewPositions = new Dictionary<ModuleInstance, PointF>();
                foreach (ModuleInstance mi in selectedModuleInstances)
                {
                    PointF newPosition = moveFunc(mi.Position);
                    RectangleF miAsIfAfterMove = new RectangleF(newPosition, mi.Module.Size);

                    // Each proposed rectangle is tested against every other module at its current
                    // position, including other selected modules.
                    foreach (KeyValuePair<Guid, ModuleInstance> miPairU in patch.ModuleInstances)
                    {
                        if (mi == miPairU.Value)
                            continue;

                        ModuleInstance miU = miPairU.Value;
                        RectangleF miAsIs = new RectangleF(miU.Position, miU.Module.Size);
                        if (miAsIs.IntersectsWith(miAsIfAfterMove))
                            return;
                    }
                    dicNewPositions.Add(mi, newPosition);
                }
                selectedModuleInstances.ForEach(mi => mi.Position = dicNewPositions[mi]);
                Refresh();
            }
        }

        private void MovingByKeysWrapper(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.Up:
                    // Steps are one unit in patch coordinates. Y grows downward, so Up subtracts.
                    MovingByKeys(pos => { pos.Y -= 1; return pos; });
                    break;
                case Keys.Down:
                    MovingByKeys(pos => { pos.Y += 1; return pos; });
                    break;
                case Keys.Left:
                    MovingByKeys(pos => { pos.X -= 1; return pos; });
                    break;
                case Keys.Right:
                    MovingByKeys(pos => { pos.X += 1; return pos; });
                    break;
            }
            // The modified flag is raised after any key, even one that is not an arrow or a move
            // that was blocked.
            RaiseIsModifiedFlag(false);
        }


        private void SetupUtilityButtons()
        {
            // Each utility button event is routed to a handler of this panel; call this once, or
            // handlers will be attached more than once.
            m_pnlUtilityButtons.ClearAllModules += m_pnlUtilityButtons_ClearAllModules;
            m_pnlUtilityButtons.ZoomIn += m_pnlUtilityButtons_ZoomIn;
            m_pnlUtilityButtons.ZoomOut += m_pnlUtilityButtons_ZoomOut;
            m_pnlUtilityButtons.Centering += m_pnlUtilityButtons_Centering;
            m_pnlUtilityButtons.CenteringAndFullZoomOut += m_pnlUtilityButtons_CenteringAndFullZoomOut;
            m_pnlUtilityButtons.ButtonKeyDown += m_pnlUtilityButtons_ButtonKeyDown;
            m_pnlUtilityButtons.SignalAnalyzerShowingChanged += m_pnlUtilityButtons_SignalAnalyzerShowingChanged;
            m_pnlUtilityButtons.TimelineShowingChanged += m_pnlUtilityButtons_TimelineShowingChanged;
        }

        private void SetupSignalAnalyzer()
        {
            // The analyzer draws its wires through the shared renderer and asks this panel for
            // plug start points.
            m_signalAnalyzer.DrawWireAction = m_moduleElementRenderer.DrawWireForSignalAnalysis;
            m_signalAnalyzer.GetPlugStartPosition = GetStartPointOfWiringSignalAnalyzer;
            m_signalAnalyzer.CursorInPinFlagChanged += m_signalAnalyzer_CursorInPinFlagChanged;
            m_signalAnalyzer.UpdateConnectedPlug += m_signalAnalyzer_UpdateConnectedPlug;
            m_signalAnalyzer.KeyDown += m_signalAnalyzer_KeyDown;
            m_signalAnalyzer.VisibleChanged += m_signalAnalyzer_VisibleChanged;
            m_signalAnalyzer.MouseUp += m_signalAnalyzer_MouseUp;
            // Visibility is set last, after the handlers are attached, so any VisibleChanged
            // raised by this assignment reaches the handler.
            m_signalAnalyzer.Visible = m_pnlUtilityButtons.IsShowingAnalyzer;
        }

        private void SetupTimeline()
        {
            m_timelineEditor.VisibleChanged += m_timelineEditor_VisibleChanged;
            // As with the analyzer, the initial visibility copies the button panel state after the
            // handler is attached.
            m_timelineEditor.Visible = m_pnlUtilityButtons.IsShowingTimeline;
        }

        private DropSources GetDropData(IDataObject dropDataObject, out Object data)
        {
            data = null;
            string[] fileNames = null;
            if (GUIUtils.CheckFileDropAndGetFileNames(dropDataObject, out fileNames))
            {
                // Every dropped file must have an extension containing WAV in any case. A mixed
                // list falls through to the string check below.
                if (fileNames.ToList().TrueForAll(item => Path.GetExtension(item).ToUpper().Contains("WAV")))
                {
                    data = fileNames;
                    return DropSources.WaveFiles;
                }
            }
            if (dropDataObject.GetDataPresent(DataFormats.StringFormat))
            {
                // Dragged text is expected as an item kind name, a space, then the item name, for
                // example "Event Explosion".
                String strDragData = (String)dropDataObject.GetData(DataFormats.StringFormat);
                foreach (PatchInfoPanel.ItemKind kind in Enum.GetValues(typeof(PatchInfoPanel.ItemKind)))
                {
                    var partialId = kind.ToString() + " ";

                    if (strDragData.StartsWith(partialId))
                    {
                        // The prefix is stripped and the remaining name is checked against the
                        // patch. If the lookup fails, the loop goes on to the remaining kinds.
                        data = strDragData = strDragData.Remove(0, partialId.Length);

                        if (kind == PatchInfoPanel.ItemKind.AutomationCurve && Globals.Patch.AutomationCurve_Get(strDragData) != null)
                            return DropSources.AutomationCurve;
                        if (kind == PatchInfoPanel.ItemKind.Event && Globals.Patch.Event_GetIndex(strDragData) != -1)
                            return DropSources.Event;
                        if (kind == PatchInfoPanel.ItemKind.MetaParameter && Globals.Patch.MetaParameter_Get(strDragData) != null)
                            return DropSources.MetaParameter;
                    }
                }
                // When no kind matched an existing item, data is cleared so callers never see a
                // partial value with CannotDrop.
                data = null;
            }
            return DropSources.CannotDrop;
        }

        private ModuleInstance GetSamplePalyerOrGranularPlayerModuleInstance(string[] waveFileNames)
        {
            // One file builds a SamplePlayer, and several files build a GranularPlayer. An empty
            // array, or a module that does not cast to the expected type, returns null.
            if (waveFileNames.Length == 1)
            {
                ModuleInstance miSP = GetNewModuleInstance(typeof(SamplePlayer));
                SamplePlayer spSP = miSP.Module as SamplePlayer;
                if (spSP != null)
                {
                    foreach (var pair in spSP.Parameters)
                    {
                        StringParameter sp = pair.Value as StringParameter;
                        // Only the first string parameter typed as a wave read path gets the file.
                        if (sp != null && sp.m_stringType == GameSynth.Data.StringType.WaveFileReadPath)
                        {
                            sp.Value = waveFileNames[0];
                            break;
                        }
                    }
                    return miSP;
                }
            }
            else if (waveFileNames.Length > 0)
            {
                ModuleInstance miGP = GetNewModuleInstance(typeof(GranularPlayer));
                GranularPlayer spGP = miGP.Module as GranularPlayer;
                if (spGP != null)
                {
                    foreach (var pair in spGP.Parameters)
                    {
                        SampleListParameter sp = pair.Value as SampleListParameter;
                        if (sp != null)
                        {
                            Dictionary<string, float> dicSamples = new Dictionary<string, float>();
                            // Every file is added with the same value of 0.5. Duplicate file names
                            // make Add throw.
                            waveFileNames.ToList().ForEach(fileName => dicSamples.Add(fileName, 0.5f));
                            sp.Samples = dicSamples;
                            break;
                        }
                    }
                    return miGP;
                }
            }
            return null;
        }

        private ModuleInstance GetGameSynthParameterModuleInstance(Type typeOfModule, string value)
        {
            ModuleInstance mi = GetNewModuleInstance(typeOfModule);
            // Only the first GameSynthParameter found receives the value. A module without one is
            // returned unchanged.
            foreach (var pair in mi.Module.Parameters)
            {
                var gsp = pair.Value as GameSynthParameter;
                if (gsp != null)
                {
                    gsp.Value = value;
                    break;
                }
            }
            return mi;
        }

        private ModuleIdPlugNames GetElementUnderMouse(ModularPatch patch)
        {
            ModuleIdPlugNames idNameSet = new ModuleIdPlugNames(String.Empty, String.Empty);

            PointF mousePos = MouseToPatch();

            foreach (ModuleInstance mi in patch.ModuleInstances.Values)
            {
                PointF topLeft = mi.Position;
                PointF bottomRight = topLeft + mi.Module.Size;

                // The body test is strict, so a cursor exactly on an edge does not hit the module.
                if (mousePos.X > topLeft.X &&
                    mousePos.X < bottomRight.X &&
                    mousePos.Y > topLeft.Y &&
                    mousePos.Y < bottomRight.Y)
                {
                    idNameSet.ModuleId = mi.ID;
                }

                foreach (KeyValuePair<string, ModulePlug> kvpInput in mi.Module.Inputs)
                {
                    if (m_dicInputPlugPositions.ContainsKey(mi.ID) && m_dicInputPlugPositions[mi.ID].Exists(item => item.Item1 == kvpInput.Key))
                    {
                        PointF pin = m_dicInputPlugPositions[mi.ID].Single(item => item.Item1 == kvpInput.Key).Item2;

                        // Each plug hit box is a PinSize square whose top-left corner is the
                        // stored pin point. A plug hit sets the module too, even outside the body.
                        if (mousePos.X > pin.X &&
                            mousePos.X < pin.X + m_moduleElementRenderer.PinSize &&
                            mousePos.Y > pin.Y &&
                            mousePos.Y < pin.Y + m_moduleElementRenderer.PinSize)
                        {
                            idNameSet.ModuleId = mi.ID;
                            idNameSet.InputPlugName = kvpInput.Key;
                        }
                    }
                }

                // Within one module, later matches overwrite earlier ones, and an output hit is
                // recorded in addition to any input hit.
                foreach (KeyValuePair<string, ModulePlug> kvpOutput in mi.Module.Outputs)
                {
                    if (m_dicInputPlugPositions.ContainsKey(mi.ID) && m_dicOutputPlugPositions[mi.ID].Exists(item => item.Item1 == kvpOutput.Key))
                    {
                        PointF pin = m_dicOutputPlugPositions[mi.ID].Single(item => item.Item1 == kvpOutput.Key).Item2;

                        if (mousePos.X > pin.X &&
                            mousePos.X < pin.X + m_moduleElementRenderer.PinSize &&
                            mousePos.Y > pin.Y &&
                            mousePos.Y < pin.Y + m_moduleElementRenderer.PinSize)
                        {
                            idNameSet.ModuleId = mi.ID;
                            idNameSet.OutputPlugName = kvpOutput.Key;
                        }
                    }
                }
                // The scan stops at the first module with any hit, in the order the dictionary
                // enumerates them.
                if (idNameSet.ModuleId != Guid.Empty)
                    break;
            }
            // if you didn't find a module plug, find a note
            if (idNameSet.ModuleId == Guid.Empty)
            {
                foreach (Note n in patch.Notes)
                {
                    // Notes with an empty rectangle are skipped. Notes are only tested when no
                    // module was hit, so modules take priority.
                    if (n.Rectangle != Rectangle.Empty)
                    {
                        if (n.Rectangle.Contains(mousePos))
                        {
                            idNameSet.NoteId = n.ID;
                            break;
                        }
                    }
                }
            }
            return idNameSet;
        }

        private PointF MouseToPatch(Point? mousePosition = null)
        {
            // With no argument, the current cursor position on screen is used.
            if (!mousePosition.HasValue)
                mousePosition = Control.MousePosition;

            var pnt    = new PointF();

            pnt = PointToClient(new Point(mousePosition.Value.X, mousePosition.Value.Y));

            // The conversion goes from screen to client, then removes the pan, then divides by the
            // zoom. Example: client (300,200), pan (100,50) and zoom 2 give (100,75).
            pnt.X-= m_pan.X;
            pnt.Y-= m_pan.Y;

            pnt.X /= m_zoom.X;
            pnt.Y /= m_zoom.Y;

            return (pnt);
        }


        private PointF ScreenToPatch(Point pt)
        {
            var  pnt = new PointF();

            // The same conversion as MouseToPatch, applied to a given screen point.
            pnt  = PointToClient(pt);

            pnt.X-= m_pan.X;
            pnt.Y-= m_pan.Y;

            pnt.X /= m_zoom.X;
            pnt.Y /= m_zoom.Y;

            return (pnt);
        }

        private RectangleF GetBoundingBox(ref List<ModuleInstance> modules)
        {
            // The extremes start at the opposite limits, so the first module always replaces them.
            // An empty list leaves them unchanged and yields a rectangle at float.MaxValue with
            // negative size.
            float topLeftX = float.MaxValue;
            float topRightX = float.MinValue;
            float topLeftY = float.MaxValue;
            float bottomRightY = float.MinValue;

            foreach (ModuleInstance module in modules)
            {
                if (module.Position.X < topLeftX)
                    topLeftX = module.Position.X;
                if (module.Position.Y < topLeftY)
                    topLeftY = module.Position.Y;
                // The right and bottom edges add the module size to its position, so the box
                // encloses whole modules, not just their corners.
                if (module.Position.X + module.Module.Size.Width > topRightX)
                    topRightX = module.Position.X + module.Module.Size.Width;
                if (module.Position.Y + module.Module.Size.Height > bottomRightY)
                    bottomRightY = module.Position.Y + module.Module.Size.Height;
            }
            return new RectangleF(topLeftX, topLeftY, topRightX - topLeftX, bottomRightY - topLeftY);
        }

        private void CallModulesSelectedEvent(ModularPatch patch = null, bool sendEmptySelectedModuleList = false)
        {
            // With no patch passed, the global patch is used, and nothing is raised unless it is
            // modular.
            if (patch == null)
                patch = Globals.Patch as ModularPatch;
            if (patch != null)
            {
                List<ModuleInstance> selectedModuleInstances = GetSelectedModuleInstances(patch);
                // Clearing the list lets subscribers be told that nothing is selected, without
                // changing the modules' Selected flags.
                if (sendEmptySelectedModuleList)
                    selectedModuleInstances.Clear();
                if (selectedModuleInstances != null)
                {
                    if (SelectedModules != null)
                    {
                        SelectedModules(this, selectedModuleInstances);
                    }
                }
            }
        }

        private void CallPlugClickEvent(ModuleIdPlugNames plugIdNameSet)
        {
            ModularPatch patch = Globals.Patch as ModularPatch;
            if (patch != null)
            {
                // The module ID must exist in the patch, or the indexer throws. When both plug
                // names are set, the input plug wins.
                ModuleInstance mi = patch.ModuleInstances[plugIdNameSet.ModuleId];
                ModulePlug mp = null;
                if (plugIdNameSet.InputPlugName != String.Empty)
                {
                    mp = mi.Module.Inputs[plugIdNameSet.InputPlugName];
                }
                else if (plugIdNameSet.OutputPlugName != String.Empty)
                {
                    mp = mi.Module.Outputs[plugIdNameSet.OutputPlugName];
                }
                if(mp != null)
                {
                    if (PlugClick != null)
                    {
                        PlugClick(this, mp);
                    }
                }
            }
        }

        private Rectangle GetTransformedModuleRectangle(ModuleInstance moduleInstance, bool bFromQuickAccess = false)
        {
            using (var gp = new GraphicsPath())
            {
                RectangleF rectangle = new RectangleF(moduleInstance.Position, moduleInstance.Module.Size);
                gp.AddRectangle(rectangle);

                // The module rectangle is transformed by m_matrix, and the bounds of the result
                // are rounded to whole numbers; the path is disposed on return.
                return Rectangle.Round(gp.GetBounds(m_matrix));
            }
        }
    }
}
