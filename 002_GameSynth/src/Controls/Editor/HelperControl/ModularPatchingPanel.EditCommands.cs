/*
 * Implements the edit commands of the modular patch canvas: pasting copied modules, wires and
 * notes, deleting the selection, aligning and evenly spacing selected objects, building a random
 * patch, and routing hotkeys to these actions. Each command reads the current patch from
 * Globals.Patch and returns quietly when it is not a ModularPatch. Paste and CreateRandomPatch
 * work the same way: they clone the wires, add copies of the module instances, rewrite each wire's
 * endpoints from the old module IDs to the new ones, and only then connect the wires. Commands
 * that change the patch raise the modified flag and then refresh the panel. Three dictionaries map
 * keys to small wrapper methods, and most wrappers run only when Control is the sole modifier
 * held.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;

namespace GameSynth.Controls.Editor.HelperControl
{
	public partial class ModularPatchingPanel : UserControl
	{
		public void Paste()
		{
			this.Cursor = Cursors.Default;
			// A null module list means nothing has been copied yet, so pasting does nothing.
			if (this.m_copiedSourceModules == null)
			{
				return;
			}
			ModularPatch modularPatch = Globals.Patch as ModularPatch;
			if (modularPatch == null)
			{
				return;
			}
			// This is checked once, against the patch as it was before the paste. When the patch
			// already has an audio output module, copied audio output modules are skipped, and so
			// are the wires that feed them, so the paste never adds a second output.
			bool patchHasAudioOutput = modularPatch.HasAudioOutputModule();
			List<Wire> pastedWires = new List<Wire>();
			using (List<Wire>.Enumerator enumerator = this.m_copiedSourceWires.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Wire source = enumerator.Current;
					// A wire is dropped only when all three hold: the patch has an output, the
					// wire's destination is one of the copied modules, and that module is an audio
					// output. Kept wires are built as new Wire objects, so the ID remapping below
					// changes only pastedWires and leaves m_copiedSourceWires intact for later
					// pastes.
					if (!patchHasAudioOutput || !this.m_copiedSourceModules.Exists((ModuleInstance mi) => mi.ID == source.DestModule) || !modularPatch.IsAudioOutputModule(this.m_copiedSourceModules.Single((ModuleInstance mi) => mi.ID == source.DestModule).Module))
					{
						pastedWires.Add(new Wire(source.SourceModule, source.SourcePlug, source.DestModule, source.DestPlug));
					}
				}
			}
			// Stored positions are added to this point as offsets. For example, a copied module at
			// (20, -10) pasted with the mouse at (300, 200) lands at (320, 190).
			PointF mousePosition = this.MouseToPatch(null);
			foreach (ModuleInstance moduleInstance in this.m_copiedSourceModules)
			{
				if (!patchHasAudioOutput || !modularPatch.IsAudioOutputModule(moduleInstance.Module))
				{
					ModuleInstance newModuleInstance = moduleInstance.Copy();
					PointF position = new PointF(moduleInstance.Position.X, moduleInstance.Position.Y);
					position.X += mousePosition.X;
					position.Y += mousePosition.Y;
					newModuleInstance.Position = position;
					// The copy is added under its own ID. Every pending wire that names the
					// original ID is then pointed at the copy. Endpoints whose module was not
					// pasted keep their original ID.
					modularPatch.AddExistingModuleInstance(newModuleInstance);
					foreach (Wire wire in pastedWires)
					{
						if (wire.SourceModule == moduleInstance.ID)
						{
							wire.SourceModule = newModuleInstance.ID;
						}
						if (wire.DestModule == moduleInstance.ID)
						{
							wire.DestModule = newModuleInstance.ID;
						}
					}
					this.CopyParameters(moduleInstance, newModuleInstance);
					newModuleInstance.Initialize();
					// Auto-wiring is updated after each module is added, not once at the end.
					this.UpdateAutoWiring(ref modularPatch);
				}
			}
			// Connections are made only after every module has been added and every wire remapped,
			// so both endpoints of each wire already exist in the patch.
			foreach (Wire wire in pastedWires)
			{
				modularPatch.Connect(wire.SourceModule, wire.SourcePlug, wire.DestModule, wire.DestPlug);
			}
			foreach (Note note in this.m_copiedSourceNotes)
			{
				// Notes get the same mouse offset as the modules and are added as new Note
				// objects.
				PointF notePosition = new PointF(note.Position.X, note.Position.Y);
				notePosition.X += mousePosition.X;
				notePosition.Y += mousePosition.Y;
				modularPatch.Notes.Add(new Note(note.Text, notePosition, note.Color, note.FontSize));
			}
			this.RaiseIsModifiedFlag(false);
			this.Refresh();
			// The utility buttons are re-enabled when the patch holds at least one module after
			// the paste.
			if (modularPatch.ModuleInstances.Count != 0)
			{
				this.m_pnlUtilityButtons.SetButtonsEnableByModuleCount(true);
			}
		}

		public void Delete()
		{
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch == null)
			{
				return;
			}
			// The selection is copied into a list because the loop below removes entries from
			// ModuleInstances, and enumerating that collection directly while removing from it
			// would fail.
			List<KeyValuePair<Guid, ModuleInstance>> selectedModules = patch.ModuleInstances.Where((KeyValuePair<Guid, ModuleInstance> pair) => pair.Value.Selected).ToList<KeyValuePair<Guid, ModuleInstance>>();
			using (List<KeyValuePair<Guid, ModuleInstance>>.Enumerator enumerator = selectedModules.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<Guid, ModuleInstance> pair = enumerator.Current;
					// The module is removed first. The callback then collects the indices of every
					// wire whose source or destination is this module, and DisconnectWires acts on
					// those indices.
					patch.RemoveModuleInstance(pair.Key);
					this.DisconnectWires(delegate(List<int> indexList, ModularPatch modularPatch)
					{
						for (int i = 0; i < modularPatch.Wires.Count; i++)
						{
							Wire wire = patch.Wires[i];
							if (wire.SourceModule == pair.Key || wire.DestModule == pair.Key)
							{
								indexList.Add(i);
							}
						}
					}, true);
					// In every meta-parameter, variations whose ParameterName contains the
					// module's Guid string are collected first and removed afterwards. This way
					// the Variations collection is not changed while it is being enumerated.
					foreach (string name in patch.MetaParameter_GetNames())
					{
						MetaParameter metaParam = patch.MetaParameter_Get(name);
						List<ParameterVariation> variationsToRemove = new List<ParameterVariation>();
						foreach (ParameterVariation item in metaParam.Variations)
						{
							if (item.ParameterName.Contains(pair.Key.ToString()))
							{
								variationsToRemove.Add(item);
							}
						}
						variationsToRemove.ForEach(delegate(ParameterVariation variation)
						{
							metaParam.Variations.Remove(variation);
						});
					}
					this.m_signalAnalyzer.DisconnectWire(pair.Value.ID, true, true);
					// The cached input and output plug positions for the removed module are
					// discarded.
					if (this.m_dicInputPlugPositions.ContainsKey(pair.Key))
					{
						this.m_dicInputPlugPositions.Remove(pair.Key);
					}
					if (this.m_dicOutputPlugPositions.ContainsKey(pair.Key))
					{
						this.m_dicOutputPlugPositions.Remove(pair.Key);
					}
				}
			}
			// Subscribers receive the removed ModuleInstance objects. The event fires whenever a
			// handler is attached, even if nothing was selected.
			if (this.DeleteModules != null)
			{
				this.DeleteModules(this, selectedModules.Select((KeyValuePair<Guid, ModuleInstance> pair) => pair.Value).ToList<ModuleInstance>());
			}
			// The loop runs backwards so that each RemoveAt does not shift notes that have not yet
			// been checked.
			for (int i = patch.Notes.Count - 1; i >= 0; i--)
			{
				if (patch.Notes[i].Selected)
				{
					patch.Notes.RemoveAt(i);
				}
			}
			this.RaiseIsModifiedFlag(false);
			this.UpdateAutoWiring(ref patch);
			this.Refresh();
			this.CallModulesSelectedEvent(patch, false);
			// Once the patch is empty, the pan resets to the origin, the view transform is
			// rebuilt, and the utility buttons are disabled.
			if (patch.ModuleInstances.Count == 0)
			{
				this.m_pan = new PointF(0f, 0f);
				this.UpdateTransformMatrix();
				this.m_pnlUtilityButtons.SetButtonsEnableByModuleCount(false);
			}
		}

		public void AlignSelectedObjects(ModularPatchingPanel.Alignment alignment)
		{
			ModularPatch modularPatch = Globals.Patch as ModularPatch;
			if (modularPatch == null)
			{
				return;
			}
			// Selected modules and selected notes are gathered into one list and treated alike
			// through IModularPanelObject.
			List<IModularPanelObject> selectedObjects = (from obj in modularPatch.ModuleInstances.Values
			where obj.Selected
			select obj).ToList<IModularPanelObject>();
			selectedObjects.AddRange(
				from note in modularPatch.Notes
			where note.Selected
			select note);
			if (selectedObjects.Count == 0)
			{
				return;
			}
			// The edge is seeded from the first object. For Right or Bottom it is seeded from that
			// object's far corner, its location plus its size.
			PointF edge = selectedObjects[0].Rectangle.Location;
			if (alignment == ModularPatchingPanel.Alignment.Right || alignment == ModularPatchingPanel.Alignment.Bottom)
			{
				edge += selectedObjects[0].Rectangle.Size;
			}
			// The first pass finds the extreme edge. For Left and Top this is the smallest X or Y.
			// For Right and Bottom it is the largest position plus width or height. Example for
			// Right: objects at X=100 (width 50) and X=180 (width 80) give edge.X=260.
			using (List<IModularPanelObject>.Enumerator enumerator = selectedObjects.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IModularPanelObject modularPanelObject = enumerator.Current;
					switch (alignment)
					{
					case ModularPatchingPanel.Alignment.Left:
						if (modularPanelObject.Position.X < edge.X)
						{
							edge.X = modularPanelObject.Position.X;
						}
						break;
					case ModularPatchingPanel.Alignment.Right:
						if (modularPanelObject.Position.X + modularPanelObject.Rectangle.Width > edge.X)
						{
							edge.X = modularPanelObject.Position.X + modularPanelObject.Rectangle.Width;
						}
						break;
					case ModularPatchingPanel.Alignment.Top:
						if (modularPanelObject.Position.Y < edge.Y)
						{
							edge.Y = modularPanelObject.Position.Y;
						}
						break;
					case ModularPatchingPanel.Alignment.Bottom:
						if (modularPanelObject.Position.Y + modularPanelObject.Rectangle.Height > edge.Y)
						{
							edge.Y = modularPanelObject.Position.Y + modularPanelObject.Rectangle.Height;
						}
						break;
					}
				}
			}
			// The second pass moves each object onto the edge. Right and Bottom subtract each
			// object's own size, so in the example above the objects move to X=210 and X=180.
			using (List<IModularPanelObject>.Enumerator enumerator = selectedObjects.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IModularPanelObject modularPanelObject = enumerator.Current;
					switch (alignment)
					{
					case ModularPatchingPanel.Alignment.Left:
						modularPanelObject.Position = new PointF(edge.X, modularPanelObject.Position.Y);
						break;
					case ModularPatchingPanel.Alignment.Right:
						modularPanelObject.Position = new PointF(edge.X - modularPanelObject.Rectangle.Width, modularPanelObject.Position.Y);
						break;
					case ModularPatchingPanel.Alignment.Top:
						modularPanelObject.Position = new PointF(modularPanelObject.Position.X, edge.Y);
						break;
					case ModularPatchingPanel.Alignment.Bottom:
						modularPanelObject.Position = new PointF(modularPanelObject.Position.X, edge.Y - modularPanelObject.Rectangle.Height);
						break;
					}
				}
			}
			// Aligning can stack objects on top of each other. The break exits only the inner
			// loop, but one intersecting pair is enough to set the flag.
			bool hasOverlap = false;
			foreach (IModularPanelObject modularPanelObject in selectedObjects)
			{
				RectangleF recta = new RectangleF(modularPanelObject.Position, modularPanelObject.Rectangle.Size);
				foreach (IModularPanelObject otherPanelObject in selectedObjects)
				{
					if (modularPanelObject.ID != otherPanelObject.ID)
					{
						RectangleF rectb = new RectangleF(otherPanelObject.Position, otherPanelObject.Rectangle.Size);
						if (recta.IntersectsWith(rectb))
						{
							hasOverlap = true;
							break;
						}
					}
				}
			}
			// When objects overlap, they are spread along the other axis: left or right alignment
			// forms a column, so the objects are spaced vertically. Refresh is deferred to the end
			// of this method.
			if (hasOverlap)
			{
				switch (alignment)
				{
				case ModularPatchingPanel.Alignment.Left:
				case ModularPatchingPanel.Alignment.Right:
					this.SpaceSelectedObjectsEvenly(ModularPatchingPanel.Direction.Vertically, false);
					break;
				case ModularPatchingPanel.Alignment.Top:
				case ModularPatchingPanel.Alignment.Bottom:
					this.SpaceSelectedObjectsEvenly(ModularPatchingPanel.Direction.Horizontally, false);
					break;
				}
			}
			this.RaiseIsModifiedFlag(false);
			this.Refresh();
		}

		public void SpaceSelectedObjectsEvenly(ModularPatchingPanel.Direction direction, bool refresh = true)
		{
			ModularPatch modularPatch = Globals.Patch as ModularPatch;
			if (modularPatch == null)
			{
				return;
			}
			List<IModularPanelObject> selectedObjects = (from obj in modularPatch.ModuleInstances.Values
			where obj.Selected
			select obj).ToList<IModularPanelObject>();
			selectedObjects.AddRange(
				from note in modularPatch.Notes
			where note.Selected
			select note);
			if (selectedObjects.Count == 0)
			{
				return;
			}
			float totalSize = 0f;
			float minPosition = float.MaxValue;
			float farEdge = float.MinValue;
			// Sorting happens on a copy. The comparer truncates positions to int, so objects whose
			// positions differ by less than one unit can compare as equal.
			List<IModularPanelObject> sortedObjects = new List<IModularPanelObject>();
			foreach (IModularPanelObject item in selectedObjects)
			{
				sortedObjects.Add(item);
			}
			if (direction == ModularPatchingPanel.Direction.Horizontally)
			{
				sortedObjects.Sort((IModularPanelObject v1, IModularPanelObject v2) => (int)v1.Position.X - (int)v2.Position.X);
				// The total size adds up sizes truncated by ToSize.
				totalSize = sortedObjects.Sum((IModularPanelObject v) => v.Rectangle.Size.ToSize().Width);
				// farEdge comes from the object that sorts last, meaning the one with the largest
				// start. It is not necessarily the one whose far edge reaches furthest.
				farEdge = sortedObjects.Last<IModularPanelObject>().Position.X + sortedObjects.Last<IModularPanelObject>().Rectangle.Width;
				minPosition = sortedObjects.Min((IModularPanelObject v) => v.Position.X);
			}
			else
			{
				sortedObjects.Sort((IModularPanelObject v1, IModularPanelObject v2) => (int)v1.Position.Y - (int)v2.Position.Y);
				totalSize = sortedObjects.Sum((IModularPanelObject v) => v.Rectangle.Size.ToSize().Height);
				farEdge = sortedObjects.Last<IModularPanelObject>().Position.Y + sortedObjects.Last<IModularPanelObject>().Rectangle.Height;
				minPosition = sortedObjects.Min((IModularPanelObject v) => v.Position.Y);
			}
			float gap = 0f;
			// The free space is shared equally among the count-1 gaps. Example: three objects 50
			// wide at X 0, 70 and 200 give span 250, total 150 and gap 50, so they move to 0, 100
			// and 200. When the span is no larger than the total, the gap stays 0 and the objects
			// are packed edge to edge.
			if (farEdge - minPosition > totalSize)
			{
				gap = (farEdge - minPosition - totalSize) / (float)(sortedObjects.Count - 1);
			}
			// Each object starts where the previous object ended plus the gap, beginning at the
			// smallest original position.
			float nextPosition = minPosition;
			foreach (IModularPanelObject panelObj in sortedObjects)
			{
				if (direction != ModularPatchingPanel.Direction.Horizontally)
				{
					if (direction == ModularPatchingPanel.Direction.Vertically)
					{
						if (panelObj is Note)
						{
							// For a note, Rectangle is set back after the move to the note's
							// pre-move Position and size, while Position takes the new coordinate.
							RectangleF rect = new RectangleF(panelObj.Position, panelObj.Rectangle.Size);
							panelObj.Position = new PointF(panelObj.Position.X, nextPosition);
							((Note)panelObj).Rectangle = rect;
						}
						else if (panelObj is ModuleInstance)
						{
							panelObj.Position = new PointF(panelObj.Position.X, nextPosition);
						}
						// The next start is measured from where this object actually ended up.
						nextPosition = panelObj.Position.Y + panelObj.Rectangle.Height + gap;
					}
				}
				else
				{
					if (panelObj is Note)
					{
						// Same note handling as in the vertical case, applied on the X axis.
						RectangleF rect = new RectangleF(panelObj.Position, panelObj.Rectangle.Size);
						panelObj.Position = new PointF(nextPosition, panelObj.Position.Y);
						((Note)panelObj).Rectangle = rect;
					}
					else if (panelObj is ModuleInstance)
					{
						panelObj.Position = new PointF(nextPosition, panelObj.Position.Y);
					}
					nextPosition = panelObj.Position.X + panelObj.Rectangle.Width + gap;
				}
			}
			this.RaiseIsModifiedFlag(false);
			if (refresh)
			{
				this.Refresh();
			}
		}

		public void PerformCenteringAndZooming()
		{
			this.m_pnlUtilityButtons.PerformCenteringAndFullZoomOutButton();
		}

		public void CreateRandomPatch()
		{
			// If anything is playing or the engine is not idle, the play button click is performed
			// before the patch contents are replaced. The same click is performed again after the
			// new patch is built.
			if (Globals.Patch.IsPlaying || Globals.Playback.EngineMode != Playback.Mode.Idle)
			{
				Globals.MainForm.PerformPlayButtonClick();
			}
			// The user is asked to confirm only when the patch has unsaved changes and
			// m_bSkipConfirmMessageInCreateRandomPatch is not set. Answering No leaves everything
			// unchanged.
			if (Globals.Patch.IsModified && !this.m_bSkipConfirmMessageInCreateRandomPatch && GameSynthMessageBox.Show("Are you sure you want to create a random patch?", "Confirm", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.No)
			{
				return;
			}
			ModularPatch modularPatch = Globals.Patch as ModularPatch;
			if (modularPatch != null)
			{
				// Selecting all and then calling Delete empties the current patch object. The
				// generated content is then moved into that same object, and Globals.Patch is
				// never replaced.
				this.ChangeAllSelectedObjectsState(true);
				this.Delete();
				RandomPatchCreator randomPatchCreator = new RandomPatchCreator();
				this.Cursor = Cursors.WaitCursor;
				ModularPatch randomPatch = randomPatchCreator.CreateNewPatch();
				this.Cursor = Cursors.Arrow;
				// The generator's wires are cloned so that remapping them leaves randomPatch
				// itself untouched.
				List<Wire> randomWires = new List<Wire>();
				foreach (Wire wire in randomPatch.Wires)
				{
					randomWires.Add(new Wire(wire.SourceModule, wire.SourcePlug, wire.DestModule, wire.DestPlug));
				}
				foreach (KeyValuePair<Guid, ModuleInstance> keyValuePair in randomPatch.ModuleInstances)
				{
					// Each generated module is copied at its generated position, and the cloned
					// wires are redirected to the copy's ID, exactly as in Paste.
					ModuleInstance moduleInstance = keyValuePair.Value.Copy();
					moduleInstance.Position = keyValuePair.Value.Position;
					modularPatch.AddExistingModuleInstance(moduleInstance);
					foreach (Wire wire in randomWires)
					{
						if (wire.SourceModule == keyValuePair.Value.ID)
						{
							wire.SourceModule = moduleInstance.ID;
						}
						if (wire.DestModule == keyValuePair.Value.ID)
						{
							wire.DestModule = moduleInstance.ID;
						}
					}
					this.CopyParameters(keyValuePair.Value, moduleInstance);
				}
				// As in Paste, wires are connected only after all modules exist.
				foreach (Wire wire in randomWires)
				{
					modularPatch.Connect(wire.SourceModule, wire.SourcePlug, wire.DestModule, wire.DestPlug);
				}
				this.RaiseIsModifiedFlag(true);
				// The patch is initialized once, after all connections, and the view is then
				// centered and zoomed.
				modularPatch.Initialize(false);
				this.PerformCenteringAndZooming();
				if (modularPatch.ModuleInstances.Count != 0)
				{
					this.m_pnlUtilityButtons.SetButtonsEnableByModuleCount(true);
				}
				Globals.MainForm.PerformPlayButtonClick();
			}
		}

		private void ShortcutCutSelectedModules()
		{
			// Control must be the only modifier held. Adding Shift or Alt suppresses the cut.
			if (Control.ModifierKeys == Keys.Control)
			{
				this.Cut();
			}
		}

		private void ShortcutCopySelectedModules()
		{
			if (Control.ModifierKeys == Keys.Control)
			{
				this.Copy();
			}
		}

		private void ShortcutPasteCopiedModules()
		{
			if (Control.ModifierKeys == Keys.Control)
			{
				this.Paste();
			}
		}

		/// <summary>
		/// Delete runs on its key alone, with no modifier check.
		/// </summary>
		private void ShortcutDeleteSelectedModules()
		{
			this.Delete();
		}

		private void ShortcutSelectAllModules()
		{
			if (Control.ModifierKeys == Keys.Control)
			{
				this.ChangeAllSelectedObjectsState(true);
			}
		}

		private void ShortcutDeselectAllModules()
		{
			if (Control.ModifierKeys == Keys.Control)
			{
				this.ChangeAllSelectedObjectsState(false);
			}
		}

		private void ShortcutOpenEditContextMenuByKeyDown()
		{
			// The edit menu opens at the mouse only when the mouse is over this panel's client
			// area.
			if (base.ClientRectangle.Contains(base.PointToClient(Control.MousePosition)))
			{
				this.m_cmsEdit.Show(Control.MousePosition);
			}
		}

		private void ShortcutChangeAddModuleModeByKeyDown()
		{
			if (Control.ModifierKeys == Keys.Control)
			{
				// Besides switching to add-module mode, this sets BypassOnKeyDown on the main
				// form.
				this.m_keyInputMode = ModularPatchingPanel.KeyInputMode.AddModule;
				Globals.MainForm.BypassOnKeyDown = true;
			}
		}

		private void ShortcutChangeAddModuleModeByEditContextKeyDown()
		{
			// This variant changes only the edit-context-menu input mode and leaves the main form
			// untouched.
			if (Control.ModifierKeys == Keys.Control)
			{
				this.m_keyInputModeForEditContextMenu = ModularPatchingPanel.KeyInputMode.AddModule;
			}
		}

		private void ShortcutMoveToAllModulesCenter()
		{
			this.MoveToAllModulesCenter();
		}

		private void ShortcutCreateRandomPatch()
		{
			if (Control.ModifierKeys == Keys.Control)
			{
				this.CreateRandomPatch();
			}
		}

		private void ShortcutMatchDurations()
		{
			ModularPatch modularPatch = Globals.Patch as ModularPatch;
			// The shortcut works only when the patch has a module with a duration parameter. It
			// reuses the menu item's click handler, so both paths behave the same.
			if (modularPatch != null && this.CheckExistanceModuleContainDurationParameter(modularPatch) && Control.ModifierKeys == Keys.Control)
			{
				this.m_tsmiMatchGeneratorDurations_Click(this.m_tsmiMatchGeneratorDurations, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Three tables are built. The panel key-down table has eleven entries. The
		/// edit-context-menu table has eight, and its add-module key uses the context-menu variant.
		/// The module context table has only cut, copy and delete. Dictionary.Add throws on a
		/// repeated key, so the HOT_KEY values must be distinct within each table.
		/// </summary>
		private void InitializeShortcutMethodDictionaries()
		{
			this.m_dicShortcutMethodForKeyDown = new Dictionary<Keys, Action>();
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_CUT_SELECTED_MODULES, new Action(this.ShortcutCutSelectedModules));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_COPY_SELECTED_MODULES, new Action(this.ShortcutCopySelectedModules));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_PASTE_SELECTED_MODULES, new Action(this.ShortcutPasteCopiedModules));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_DELETE_SELECTED_MODULES, new Action(this.ShortcutDeleteSelectedModules));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_SELECT_ALL_MODULES, new Action(this.ShortcutSelectAllModules));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_DESELECT_ALL_MODULES, new Action(this.ShortcutDeselectAllModules));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_OPEN_EDIT_CONTEXTMENU, new Action(this.ShortcutOpenEditContextMenuByKeyDown));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_GO_TO_ADD_MODULE_MODE, new Action(this.ShortcutChangeAddModuleModeByKeyDown));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_MOVE_TO_ALL_MODULES_CENTER, new Action(this.ShortcutMoveToAllModulesCenter));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_CREATE_RANDOM_PATCH, new Action(this.ShortcutCreateRandomPatch));
			this.m_dicShortcutMethodForKeyDown.Add(HOT_KEY_MATCH_DURATIONS, new Action(this.ShortcutMatchDurations));
			this.m_dicShortcutMethodForEditContextKeyDown = new Dictionary<Keys, Action>();
			this.m_dicShortcutMethodForEditContextKeyDown.Add(HOT_KEY_CUT_SELECTED_MODULES, new Action(this.ShortcutCutSelectedModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(HOT_KEY_COPY_SELECTED_MODULES, new Action(this.ShortcutCopySelectedModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(HOT_KEY_PASTE_SELECTED_MODULES, new Action(this.ShortcutPasteCopiedModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(HOT_KEY_DELETE_SELECTED_MODULES, new Action(this.ShortcutDeleteSelectedModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(HOT_KEY_SELECT_ALL_MODULES, new Action(this.ShortcutSelectAllModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(HOT_KEY_DESELECT_ALL_MODULES, new Action(this.ShortcutDeselectAllModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(HOT_KEY_GO_TO_ADD_MODULE_MODE, new Action(this.ShortcutChangeAddModuleModeByEditContextKeyDown));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(HOT_KEY_MOVE_TO_ALL_MODULES_CENTER, new Action(this.ShortcutMoveToAllModulesCenter));
			this.m_dicShortcutMethodForModuleContext = new Dictionary<Keys, Action>();
			this.m_dicShortcutMethodForModuleContext.Add(HOT_KEY_CUT_SELECTED_MODULES, new Action(this.ShortcutCutSelectedModules));
			this.m_dicShortcutMethodForModuleContext.Add(HOT_KEY_COPY_SELECTED_MODULES, new Action(this.ShortcutCopySelectedModules));
			this.m_dicShortcutMethodForModuleContext.Add(HOT_KEY_DELETE_SELECTED_MODULES, new Action(this.ShortcutDeleteSelectedModules));
		}
	}
}
