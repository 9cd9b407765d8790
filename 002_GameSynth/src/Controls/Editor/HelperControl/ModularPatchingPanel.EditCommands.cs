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
			if (this.m_copiedSourceModules == null)
			{
				return;
			}
			ModularPatch modularPatch = Globals.Patch as ModularPatch;
			if (modularPatch == null)
			{
				return;
			}
			// The patch may hold only one audio output module; when it already has one, copied
			// output modules and wires feeding them are skipped.
			bool flag = modularPatch.HasAudioOutputModule();
			// Wires are rebuilt as new objects so that remapping IDs below does not change the
			// copied wire list, which keeps later pastes working.
			List<Wire> list = new List<Wire>();
			using (List<Wire>.Enumerator enumerator = this.m_copiedSourceWires.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Wire source = enumerator.Current;
					// A wire is dropped when its destination is a copied audio output module and
					// the patch already has one, because that module is not pasted and the wire
					// would point at nothing. Single assumes the copied modules have unique IDs.
					if (!flag || !this.m_copiedSourceModules.Exists((ModuleInstance mi) => mi.ID == source.DestModule) || !modularPatch.IsAudioOutputModule(this.m_copiedSourceModules.Single((ModuleInstance mi) => mi.ID == source.DestModule).Module))
					{
						list.Add(new Wire(source.SourceModule, source.SourcePlug, source.DestModule, source.DestPlug));
					}
				}
			}
			// Copied positions are treated as offsets and shifted by the current mouse position in
			// patch coordinates.
			PointF pointF = this.MouseToPatch(null);
			foreach (ModuleInstance moduleInstance in this.m_copiedSourceModules)
			{
				if (!flag || !modularPatch.IsAudioOutputModule(moduleInstance.Module))
				{
					ModuleInstance moduleInstance2 = moduleInstance.Copy();
					PointF position = new PointF(moduleInstance.Position.X, moduleInstance.Position.Y);
					position.X += pointF.X;
					position.Y += pointF.Y;
					moduleInstance2.Position = position;
					modularPatch.AddExistingModuleInstance(moduleInstance2);
					foreach (Wire wire in list)
					{
						// Each wire end that still points at the source module is redirected to
						// the new copy. Connecting waits until every module exists, because a wire
						// may reach a module pasted later.
						if (wire.SourceModule == moduleInstance.ID)
						{
							wire.SourceModule = moduleInstance2.ID;
						}
						if (wire.DestModule == moduleInstance.ID)
						{
							wire.DestModule = moduleInstance2.ID;
						}
					}
					this.CopyParameters(moduleInstance, moduleInstance2);
					moduleInstance2.Initialize();
					this.UpdateAutoWiring(ref modularPatch);
				}
			}
			foreach (Wire wire2 in list)
			{
				modularPatch.Connect(wire2.SourceModule, wire2.SourcePlug, wire2.DestModule, wire2.DestPlug);
			}
			foreach (Note note in this.m_copiedSourceNotes)
			{
				PointF position2 = new PointF(note.Position.X, note.Position.Y);
				position2.X += pointF.X;
				position2.Y += pointF.Y;
				Note item = new Note(note.Text, position2, note.Color, note.FontSize);
				modularPatch.Notes.Add(item);
			}
			this.RaiseIsModifiedFlag(false);
			this.Refresh();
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
			// The selection is copied to a list first, because removing modules while enumerating
			// the dictionary would invalidate the enumerator.
			List<KeyValuePair<Guid, ModuleInstance>> list = patch.ModuleInstances.Where((KeyValuePair<Guid, ModuleInstance> pair) => pair.Value.Selected).ToList<KeyValuePair<Guid, ModuleInstance>>();
			using (List<KeyValuePair<Guid, ModuleInstance>>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<Guid, ModuleInstance> pair = enumerator.Current;
					patch.RemoveModuleInstance(pair.Key);
					// Wire indices are gathered for every wire that touches the removed module, at
					// either end.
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
					foreach (string name in patch.MetaParameter_GetNames())
					{
						MetaParameter metaParam = patch.MetaParameter_Get(name);
						List<ParameterVariation> list2 = new List<ParameterVariation>();
						foreach (ParameterVariation item in metaParam.Variations)
						{
							// Meta-parameter variations are matched by whether their parameter
							// name contains the module's ID text. Matches are collected first and
							// removed afterwards, so the variation collection is not changed
							// during its own enumeration.
							if (item.ParameterName.Contains(pair.Key.ToString()))
							{
								list2.Add(item);
							}
						}
						list2.ForEach(delegate(ParameterVariation variation)
						{
							metaParam.Variations.Remove(variation);
						});
					}
					this.m_signalAnalyzer.DisconnectWire(pair.Value.ID, true, true);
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
			if (this.DeleteModules != null)
			{
				this.DeleteModules(this, list.Select((KeyValuePair<Guid, ModuleInstance> pair) => pair.Value).ToList<ModuleInstance>());
			}
			// Notes are removed from the end backwards, so removing one does not shift the indices
			// still to be visited.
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
			// With no modules left, the pan is reset to the origin and the utility buttons that
			// need modules are disabled.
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
			List<IModularPanelObject> list = (from obj in modularPatch.ModuleInstances.Values
			where obj.Selected
			select obj).ToList<IModularPanelObject>();
			list.AddRange(
				from note in modularPatch.Notes
			where note.Selected
			select note);
			if (list.Count == 0)
			{
				return;
			}
			// The starting edge is the first object's edge; the loop then widens it to the minimum
			// left or top edge, or the maximum right or bottom edge, over all selected objects.
			PointF a = list[0].Rectangle.Location;
			if (alignment == ModularPatchingPanel.Alignment.Right || alignment == ModularPatchingPanel.Alignment.Bottom)
			{
				a += list[0].Rectangle.Size;
			}
			using (List<IModularPanelObject>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IModularPanelObject modularPanelObject = enumerator.Current;
					switch (alignment)
					{
					case ModularPatchingPanel.Alignment.Left:
						if (modularPanelObject.Position.X < a.X)
						{
							a.X = modularPanelObject.Position.X;
						}
						break;
					case ModularPatchingPanel.Alignment.Right:
						if (modularPanelObject.Position.X + modularPanelObject.Rectangle.Width > a.X)
						{
							a.X = modularPanelObject.Position.X + modularPanelObject.Rectangle.Width;
						}
						break;
					case ModularPatchingPanel.Alignment.Top:
						if (modularPanelObject.Position.Y < a.Y)
						{
							a.Y = modularPanelObject.Position.Y;
						}
						break;
					case ModularPatchingPanel.Alignment.Bottom:
						if (modularPanelObject.Position.Y + modularPanelObject.Rectangle.Height > a.Y)
						{
							a.Y = modularPanelObject.Position.Y + modularPanelObject.Rectangle.Height;
						}
						break;
					}
				}
			}
			using (List<IModularPanelObject>.Enumerator enumerator2 = list.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					IModularPanelObject modularPanelObject2 = enumerator2.Current;
					switch (alignment)
					{
					case ModularPatchingPanel.Alignment.Left:
						modularPanelObject2.Position = new PointF(a.X, modularPanelObject2.Position.Y);
						break;
					case ModularPatchingPanel.Alignment.Right:
						modularPanelObject2.Position = new PointF(a.X - modularPanelObject2.Rectangle.Width, modularPanelObject2.Position.Y);
						break;
					case ModularPatchingPanel.Alignment.Top:
						modularPanelObject2.Position = new PointF(modularPanelObject2.Position.X, a.Y);
						break;
					case ModularPatchingPanel.Alignment.Bottom:
						modularPanelObject2.Position = new PointF(modularPanelObject2.Position.X, a.Y - modularPanelObject2.Rectangle.Height);
						break;
					}
				}
			}
			// After aligning, objects may overlap. If any pair intersects, they are spread along
			// the other axis without a second refresh, because a refresh follows below.
			bool flag = false;
			foreach (IModularPanelObject modularPanelObject3 in list)
			{
				RectangleF recta = new RectangleF(modularPanelObject3.Position, modularPanelObject3.Rectangle.Size);
				foreach (IModularPanelObject modularPanelObject4 in list)
				{
					if (modularPanelObject3.ID != modularPanelObject4.ID)
					{
						RectangleF rectb = new RectangleF(modularPanelObject4.Position, modularPanelObject4.Rectangle.Size);
						if (recta.IntersectsWith(rectb))
						{
							flag = true;
							break;
						}
					}
				}
			}
			if (flag)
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
			List<IModularPanelObject> list = (from obj in modularPatch.ModuleInstances.Values
			where obj.Selected
			select obj).ToList<IModularPanelObject>();
			list.AddRange(
				from note in modularPatch.Notes
			where note.Selected
			select note);
			if (list.Count == 0)
			{
				return;
			}
			float num = 0f;
			float num2 = 3.40282347E+38f;
			float num3 = -3.40282347E+38f;
			List<IModularPanelObject> list2 = new List<IModularPanelObject>();
			foreach (IModularPanelObject item in list)
			{
				list2.Add(item);
			}
			if (direction == ModularPatchingPanel.Direction.Horizontally)
			{
				// The comparer truncates positions to int, so objects less than one unit apart
				// compare equal and their order is left to the unstable sort.
				list2.Sort((IModularPanelObject v1, IModularPanelObject v2) => (int)v1.Position.X - (int)v2.Position.X);
				// Sizes are summed after rounding to whole units, so fractional widths or heights
				// shift the computed gap slightly.
				num = list2.Sum((IModularPanelObject v) => v.Rectangle.Size.ToSize().Width);
				// The far edge is taken from the object with the largest start, not the largest
				// end; a wide object that starts earlier can reach further than this.
				num3 = list2.Last<IModularPanelObject>().Position.X + list2.Last<IModularPanelObject>().Rectangle.Width;
				num2 = list2.Min((IModularPanelObject v) => v.Position.X);
			}
			else
			{
				list2.Sort((IModularPanelObject v1, IModularPanelObject v2) => (int)v1.Position.Y - (int)v2.Position.Y);
				num = list2.Sum((IModularPanelObject v) => v.Rectangle.Size.ToSize().Height);
				num3 = list2.Last<IModularPanelObject>().Position.Y + list2.Last<IModularPanelObject>().Rectangle.Height;
				num2 = list2.Min((IModularPanelObject v) => v.Position.Y);
			}
			float num4 = 0f;
			// When the objects already overlap or touch, the free span is not positive and the gap
			// stays 0, so objects are packed edge to edge.
			if (num3 - num2 > num)
			{
				// Gap between neighbours: free span divided by the number of gaps. Example: three
				// objects 40, 60 and 50 wide, from X 0 to 300, give (300 - 0 - 150) / 2 = 75. With
				// one object the span equals its own size, so this branch is not reached and no
				// division by zero occurs.
				num4 = (num3 - num2 - num) / (float)(list2.Count - 1);
			}
			float num5 = num2;
			foreach (IModularPanelObject panelObj in list2)
			{
				ModularPatchingPanel.Direction direction2 = direction;
				if (direction2 != ModularPatchingPanel.Direction.Horizontally)
				{
					if (direction2 == ModularPatchingPanel.Direction.Vertically)
					{
						if (panelObj is Note)
						{
							// The note's rectangle is captured before the move and written back
							// afterwards, so the note keeps its size after its position changes.
							RectangleF rect = new RectangleF(panelObj.Position, panelObj.Rectangle.Size);
							panelObj.Position = new PointF(panelObj.Position.X, num5);
							((Note)panelObj).Rectangle = rect;
						}
						else if (panelObj is ModuleInstance)
						{
							panelObj.Position = new PointF(panelObj.Position.X, num5);
						}
						// The next start is taken from where this object now ends, plus the gap,
						// so each object is placed after the previous one in sorted order.
						num5 = panelObj.Position.Y + panelObj.Rectangle.Height + num4;
					}
				}
				else
				{
					if (panelObj is Note)
					{
						RectangleF rect2 = new RectangleF(panelObj.Position, panelObj.Rectangle.Size);
						panelObj.Position = new PointF(num5, panelObj.Position.Y);
						((Note)panelObj).Rectangle = rect2;
					}
					else if (panelObj is ModuleInstance)
					{
						panelObj.Position = new PointF(num5, panelObj.Position.Y);
					}
					num5 = panelObj.Position.X + panelObj.Rectangle.Width + num4;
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
			// Playback is stopped, or the engine is switched back, before the patch is replaced.
			// The play button is pressed again at the end to restart.
			if (Globals.Patch.IsPlaying || Globals.Playback.EngineMode != Playback.Mode.Idle)
			{
				Globals.MainForm.PerformPlayButtonClick();
			}
			// Confirmation is asked only when there are unsaved changes and the skip flag is not
			// set.
			if (Globals.Patch.IsModified && !this.m_bSkipConfirmMessageInCreateRandomPatch && GameSynthMessageBox.Show("Are you sure you want to create a random patch?", "Confirm", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.No)
			{
				return;
			}
			ModularPatch modularPatch = Globals.Patch as ModularPatch;
			if (modularPatch != null)
			{
				// Everything is selected and then deleted, so the current patch is emptied in
				// place rather than replaced.
				this.ChangeAllSelectedObjectsState(true);
				this.Delete();
				RandomPatchCreator randomPatchCreator = new RandomPatchCreator();
				this.Cursor = Cursors.WaitCursor;
				ModularPatch modularPatch2 = randomPatchCreator.CreateNewPatch();
				this.Cursor = Cursors.Arrow;
				List<Wire> list = new List<Wire>();
				foreach (Wire wire in modularPatch2.Wires)
				{
					list.Add(new Wire(wire.SourceModule, wire.SourcePlug, wire.DestModule, wire.DestPlug));
				}
				foreach (KeyValuePair<Guid, ModuleInstance> keyValuePair in modularPatch2.ModuleInstances)
				{
					// Modules from the generated patch are copied in and given new IDs. The wires
					// are remapped the same way as in Paste before they are connected.
					ModuleInstance moduleInstance = keyValuePair.Value.Copy();
					moduleInstance.Position = keyValuePair.Value.Position;
					modularPatch.AddExistingModuleInstance(moduleInstance);
					foreach (Wire wire2 in list)
					{
						if (wire2.SourceModule == keyValuePair.Value.ID)
						{
							wire2.SourceModule = moduleInstance.ID;
						}
						if (wire2.DestModule == keyValuePair.Value.ID)
						{
							wire2.DestModule = moduleInstance.ID;
						}
					}
					this.CopyParameters(keyValuePair.Value, moduleInstance);
				}
				foreach (Wire wire3 in list)
				{
					modularPatch.Connect(wire3.SourceModule, wire3.SourcePlug, wire3.DestModule, wire3.DestPlug);
				}
				this.RaiseIsModifiedFlag(true);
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
			// These shortcuts fire only when Control alone is held; any extra modifier such as
			// Shift stops them.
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
			// The context menu opens only while the mouse is over this panel.
			if (base.ClientRectangle.Contains(base.PointToClient(Control.MousePosition)))
			{
				this.m_cmsEdit.Show(Control.MousePosition);
			}
		}

		private void ShortcutChangeAddModuleModeByKeyDown()
		{
			if (Control.ModifierKeys == Keys.Control)
			{
				this.m_keyInputMode = ModularPatchingPanel.KeyInputMode.AddModule;
				// Stops the main form from handling the following key, so it can be used to choose
				// a module.
				Globals.MainForm.BypassOnKeyDown = true;
			}
		}

		private void ShortcutChangeAddModuleModeByEditContextKeyDown()
		{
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
			// Matching durations runs only when some module has a duration parameter.
			if (modularPatch != null && this.CheckExistanceModuleContainDurationParameter(modularPatch) && Control.ModifierKeys == Keys.Control)
			{
				this.m_tsmiMatchGeneratorDurations_Click(this.m_tsmiMatchGeneratorDurations, EventArgs.Empty);
			}
		}

		private void InitializeShortcutMethodDictionaries()
		{
			this.m_dicShortcutMethodForKeyDown = new Dictionary<Keys, Action>();
			this.m_dicShortcutMethodForKeyDown.Add(Keys.X, new Action(this.ShortcutCutSelectedModules));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.C, new Action(this.ShortcutCopySelectedModules));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.V, new Action(this.ShortcutPasteCopiedModules));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.Delete, new Action(this.ShortcutDeleteSelectedModules));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.A, new Action(this.ShortcutSelectAllModules));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.D, new Action(this.ShortcutDeselectAllModules));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.Apps, new Action(this.ShortcutOpenEditContextMenuByKeyDown));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.M, new Action(this.ShortcutChangeAddModuleModeByKeyDown));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.Home, new Action(this.ShortcutMoveToAllModulesCenter));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.P, new Action(this.ShortcutCreateRandomPatch));
			this.m_dicShortcutMethodForKeyDown.Add(Keys.T, new Action(this.ShortcutMatchDurations));
			this.m_dicShortcutMethodForEditContextKeyDown = new Dictionary<Keys, Action>();
			this.m_dicShortcutMethodForEditContextKeyDown.Add(Keys.X, new Action(this.ShortcutCutSelectedModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(Keys.C, new Action(this.ShortcutCopySelectedModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(Keys.V, new Action(this.ShortcutPasteCopiedModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(Keys.Delete, new Action(this.ShortcutDeleteSelectedModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(Keys.A, new Action(this.ShortcutSelectAllModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(Keys.D, new Action(this.ShortcutDeselectAllModules));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(Keys.M, new Action(this.ShortcutChangeAddModuleModeByEditContextKeyDown));
			this.m_dicShortcutMethodForEditContextKeyDown.Add(Keys.Home, new Action(this.ShortcutMoveToAllModulesCenter));
			// The module context menu supports only cut, copy and delete; paste and the other
			// shortcuts are left out.
			this.m_dicShortcutMethodForModuleContext = new Dictionary<Keys, Action>();
			this.m_dicShortcutMethodForModuleContext.Add(Keys.X, new Action(this.ShortcutCutSelectedModules));
			this.m_dicShortcutMethodForModuleContext.Add(Keys.C, new Action(this.ShortcutCopySelectedModules));
			this.m_dicShortcutMethodForModuleContext.Add(Keys.Delete, new Action(this.ShortcutDeleteSelectedModules));
		}
	}
}
