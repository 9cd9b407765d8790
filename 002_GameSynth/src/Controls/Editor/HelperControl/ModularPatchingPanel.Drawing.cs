/*
 * Draws the modular patch editor and handles its selection helpers. Modules, wires, notes, the
 * floating wire, the block-selection rectangle, the signal-analyzer wires, the fake tooltip and
 * the border are each painted by their own method. Patch-space geometry is mapped to the client
 * area by m_matrix, which is built from m_pan and m_zoom. DrawAllModules records every module's
 * pin positions into the plug-position dictionaries that wire drawing reads. It also returns the
 * selected modules being dragged, and DrawAllConnections returns the wires joining them, so
 * DrawModules and DrawWires can paint both in a later pass. A timer rebuilds the mouse cursor as a
 * small live waveform scope while a playing wire is hovered.
 */
using GameSynth.Controls;
using GameSynth.Data;
using GameSynth.Data.Patches;
using GameSynth.Data.Patches.Modular;
using GameSynth.Properties;
using Microsoft.Ink;
using Microsoft.VisualBasic;
using Sanford.Multimedia.Midi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;
using tsugiFeatureExtractionCSharp;

namespace GameSynth.Controls.Editor.HelperControl
{
	public partial class ModularPatchingPanel : UserControl
	{
		/// <summary>
		/// Every module is deselected first, so an ID not in the patch leaves nothing selected. The
		/// optional event fires before the notes are cleared, and all notes end up deselected
		/// before the repaint.
		/// </summary>
		public void SelectOnlyOneModule(ModularPatch patch, Guid targetModuleId, bool callModulesSelectedEvent = false)
		{
			patch.ModuleInstances.Values.ToList().ForEach((ModuleInstance mi) => mi.Selected = false);
			if (patch.ModuleInstances.ContainsKey(targetModuleId))
			{
				patch.ModuleInstances[targetModuleId].Selected = true;
			}
			if (callModulesSelectedEvent)
			{
				this.CallModulesSelectedEvent(patch, false);
			}
			foreach (Note note in patch.Notes)
			{
				note.Selected = false;
			}
			base.Refresh();
		}

		/// <summary>
		/// Exactly the note with a matching ID stays selected, and every module is cleared. The
		/// event is still the modules-selected one, raised after the module selection is emptied.
		/// </summary>
		public void SelectOnlyOneNote(ModularPatch patch, Guid targetNoteId, bool callModulesSelectedEvent = false)
		{
			foreach (Note note in patch.Notes)
			{
				note.Selected = (note.ID == targetNoteId);
			}
			patch.ModuleInstances.Values.ToList<ModuleInstance>().ForEach((ModuleInstance mi) => mi.Selected = false);
			if (callModulesSelectedEvent)
			{
				this.CallModulesSelectedEvent(patch, false);
			}
			base.Refresh();
		}

		/// <summary>
		/// Scales by zoom, then adds pan, which matches m_matrix, then truncates to int and
		/// converts to screen coordinates. For example, (10,20) with zoom 2 and pan (5,5) becomes
		/// client (25,45) before PointToScreen.
		/// </summary>
		public Point GetModuleScreenPoint(PointF clientPoint)
		{
			clientPoint.X *= this.m_zoom.X;
			clientPoint.Y *= this.m_zoom.Y;
			clientPoint.X += this.m_pan.X;
			clientPoint.Y += this.m_pan.Y;
			return base.PointToScreen(new Point((int)clientPoint.X, (int)clientPoint.Y));
		}

		/// <summary>
		/// Falls back to the global patch. The result is null when neither patch is a ModularPatch,
		/// and an empty list when nothing is selected.
		/// </summary>
		public List<ModuleInstance> GetSelectedModuleInstances(ModularPatch patch = null)
		{
			if (patch == null)
			{
				patch = (Globals.Patch as ModularPatch);
			}
			if (patch != null)
			{
				return (from mi in patch.ModuleInstances.Values
				where mi.Selected
				select mi).ToList<ModuleInstance>();
			}
			return null;
		}

		public List<Note> GetSelectedNotes(ModularPatch patch = null)
		{
			if (patch == null)
			{
				patch = (Globals.Patch as ModularPatch);
			}
			if (patch != null)
			{
				return (from n in patch.Notes
				where n.Selected
				select n).ToList<Note>();
			}
			return null;
		}

		/// <summary>
		/// Only sets a flag; whatever reads it decides whether moving mode is entered.
		/// </summary>
		public void CancelTransitionToModuleMovingMode()
		{
			this.m_bCancelModuleMovingMode = true;
		}

		public void ClearAnalyzerConnection()
		{
			this.m_signalAnalyzer.ClearConnection();
		}

		public void ResetAnalyzer()
		{
			this.m_signalAnalyzer.ResetMeters();
		}

		public void StartSoundFinishedAnimation()
		{
			this.m_signalAnalyzer.StartAnimation();
		}

		/// <summary>
		/// Two one-pixel outlines are drawn, the second shifted up and left by one pixel, giving a
		/// two-tone edge.
		/// </summary>
		private void DrawBorder(Graphics g)
		{
			using (Pen pen = new Pen(Color.Black, 1f))
			{
				Rectangle clientRectangle = base.ClientRectangle;
				pen.Color = Color.FromArgb(44, 49, 53);
				g.DrawRectangle(pen, clientRectangle);
				clientRectangle.Offset(-1, -1);
				pen.Color = Color.FromArgb(90, 93, 98);
				g.DrawRectangle(pen, clientRectangle);
			}
		}

		/// <summary>
		/// The text is rendered once into its own bitmap sized by MeasureText, with a dim gray
		/// frame. The shadow is drawn at the same origin first, so the text bitmap lands on top of
		/// it.
		/// </summary>
		private void DrawFakeToolTip(Graphics g)
		{
			if (this.m_bShowToolTip)
			{
				Font font = base.Font;
				Size size = TextRenderer.MeasureText(this.m_strFakeToolTipText, font);
				using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
				{
					Point point;
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.Clear(base.BackColor);
						TextRenderer.DrawText(graphics, this.m_strFakeToolTipText, font, new Rectangle(Point.Empty, size), base.ForeColor, base.BackColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
						graphics.DrawRectangle(Pens.DimGray, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
					}
					point = base.PointToClient(Control.MousePosition);
					// Lifts the tip by half the cursor height from the mouse position.
					point.Y = point.Y - base.Cursor.Size.Height / 2;
					using (Bitmap shadowBitmap = this.m_moduleElementRenderer.GetShadowBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height)))
					{
						g.DrawImage(shadowBitmap, new Rectangle(point.X, point.Y, shadowBitmap.Width, shadowBitmap.Height));
					}
					g.DrawImage(bitmap, new Rectangle(point.X, point.Y, bitmap.Width, bitmap.Height));
				}
			}
		}

		private void DrawModule(ModuleInstance moduleInstance, GraphicsPath gPath, Graphics g)
		{
			RectangleF bounds = moduleInstance.GetBounds();
			// The shadow is drawn before the body so the body covers it.
			this.m_moduleElementRenderer.DrawModuleShadow(g, gPath, bounds, moduleInstance.ID, moduleInstance.Module.GetType());
			this.m_moduleElementRenderer.DrawModuleBody(g, gPath, bounds, moduleInstance, this.m_zoom);
		}

		/// <summary>
		/// Plug positions are stored as fractions of the module rectangle and become top-left
		/// corners of the pin square. For example, left 100, width 80, X 0.5 and PinSize 8 give
		/// 100+40-4 = 136.
		/// </summary>
		private void SavePinPosition(ModuleInstance mi, RectangleF moduleRectangle)
		{
			if (!this.m_dicInputPlugPositions.ContainsKey(mi.ID))
			{
				this.m_dicInputPlugPositions.Add(mi.ID, new List<Tuple<string, PointF>>());
			}
			if (!this.m_dicOutputPlugPositions.ContainsKey(mi.ID))
			{
				this.m_dicOutputPlugPositions.Add(mi.ID, new List<Tuple<string, PointF>>());
			}
			// Lists are cleared rather than recreated, so each call replaces the previous entries
			// instead of appending duplicates.
			this.m_dicInputPlugPositions[mi.ID].Clear();
			foreach (KeyValuePair<string, ModulePlug> input in mi.Module.Inputs)
			{
				float left = moduleRectangle.Left + moduleRectangle.Width * input.Value.Position.X;
				float top = moduleRectangle.Top + moduleRectangle.Height * input.Value.Position.Y;
				left -= this.m_moduleElementRenderer.PinSize / 2f;
				top -= this.m_moduleElementRenderer.PinSize / 2f;
				this.m_dicInputPlugPositions[mi.ID].Add(new Tuple<string, PointF>(input.Key, new PointF(left, top)));
			}
			this.m_dicOutputPlugPositions[mi.ID].Clear();
			foreach (KeyValuePair<string, ModulePlug> output in mi.Module.Outputs)
			{
				float outputLeft = moduleRectangle.Left + moduleRectangle.Width * output.Value.Position.X;
				float outputTop = moduleRectangle.Top + moduleRectangle.Height * output.Value.Position.Y;
				outputLeft -= this.m_moduleElementRenderer.PinSize / 2f;
				outputTop -= this.m_moduleElementRenderer.PinSize / 2f;
				this.m_dicOutputPlugPositions[mi.ID].Add(new Tuple<string, PointF>(output.Key, new PointF(outputLeft, outputTop)));
			}
		}

		/// <summary>
		/// Returns a square of side 2*rounding centred on (x,y); for example, (10,10,3) gives
		/// (7,7,6,6).
		/// </summary>
		private static RectangleF RoundBounds(float x, float y, int rounding)
		{
			return new RectangleF(x - (float)rounding, y - (float)rounding, (float)(2 * rounding), (float)(2 * rounding));
		}

		private void UpdateTransformMatrix()
		{
			// Translate then Scale in the default prepend order means points are scaled first and
			// panned second, the same order that GetModuleScreenPoint and DrawSignalAnalyzerWires
			// apply by hand.
			this.m_matrix.Reset();
			this.m_matrix.Translate(this.m_pan.X, this.m_pan.Y);
			this.m_matrix.Scale(this.m_zoom.X, this.m_zoom.Y);
		}

		private List<Guid> DrawAllModules(ModularPatch patch, Graphics g, GraphicsPath graphicsPath)
		{
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.Default;
			List<Guid> movingModuleIds = new List<Guid>();
			ModuleInstance[] moduleInstances = patch.ModuleInstances.Values.ToArray<ModuleInstance>();
			for (int i = 0; i < moduleInstances.Length; i++)
			{
				ModuleInstance moduleInstance = moduleInstances[i];
				// Pins are recorded for every module, including off-screen and dragged ones, so
				// wire endpoints stay current even when the body is not drawn here.
				this.SavePinPosition(moduleInstance, moduleInstance.GetBounds());
				// Selected modules are deferred only while in MovingModule mode; otherwise every
				// module goes through the culling path.
				if (this.m_editingMode != ModularPatchingPanel.EditingMode.MovingModule || !moduleInstance.Selected)
				{
					graphicsPath.Reset();
					graphicsPath.AddRectangle(moduleInstance.GetBounds());
					// The bounds are transformed into client space so the visibility test below
					// compares like with like; modules wholly outside the client rectangle are
					// skipped.
					graphicsPath.Transform(this.m_matrix);
					if (!base.ClientRectangle.IntersectsWith(Rectangle.Round(graphicsPath.GetBounds())))
					{
						continue;
					}
					g.SmoothingMode = SmoothingMode.Default;
					this.DrawModule(moduleInstance, graphicsPath, g);
					g.SmoothingMode = SmoothingMode.Default;
				}
				else
				{
					movingModuleIds.Add(moduleInstance.ID);
				}
			}
			// Restores the caller's smoothing mode, which the loop overrode.
			g.SmoothingMode = smoothingMode;
			return movingModuleIds;
		}

		private List<Wire> DrawAllConnections(ModularPatch patch, Graphics g, GraphicsPath graphicsPatch, List<Guid> listSelectedModuleIds)
		{
			// Smoothing is left at HighQuality on return; later drawing relies on setting its own
			// mode.
			g.SmoothingMode = SmoothingMode.HighQuality;
			List<Wire> wires = new List<Wire>();
			foreach (Wire wire in patch.Wires)
			{
				// A wire is held back only when dragging, at least two modules are selected, and
				// both of its ends are among them. Any other wire, including one from a moving
				// module to a still one, is drawn immediately.
				if (this.m_editingMode != ModularPatchingPanel.EditingMode.MovingModule || listSelectedModuleIds.Count < 2 || !listSelectedModuleIds.Contains(wire.DestModule) || !listSelectedModuleIds.Contains(wire.SourceModule))
				{
					this.m_moduleElementRenderer.DrawPlugToPlugWire(g, graphicsPatch, wire);
				}
				else
				{
					wires.Add(wire);
				}
			}
			return wires;
		}

		private void DrawModules(ModularPatch patch, Graphics g, GraphicsPath graphicsPath, List<Guid> listDrawTargetModuleIds)
		{
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.Default;
			foreach (Guid listDrawTargetModuleId in listDrawTargetModuleIds)
			{
				// The dictionary indexer requires every ID to still exist in the patch.
				this.DrawModule(patch.ModuleInstances[listDrawTargetModuleId], graphicsPath, g);
			}
			g.SmoothingMode = smoothingMode;
		}

		private void DrawWires(Graphics g, GraphicsPath graphicsPath, List<Wire> listSelectedModuleToSelectedModuleWires)
		{
			g.SmoothingMode = SmoothingMode.HighQuality;
			foreach (Wire listSelectedModuleToSelectedModuleWire in listSelectedModuleToSelectedModuleWires)
			{
				this.m_moduleElementRenderer.DrawPlugToPlugWire(g, graphicsPath, listSelectedModuleToSelectedModuleWire);
			}
		}

		private void DrawNotes(ModularPatch patch, Graphics g, GraphicsPath gPath)
		{
			g.InterpolationMode = InterpolationMode.Default;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			foreach (Note note in patch.Notes)
			{
				gPath.Reset();
				// The text path is built in patch space at the note's position, in italic with the
				// panel's note font and format.
				gPath.AddString(note.Text, this.m_noteFontFamily, (int)FontStyle.Italic, note.FontSize, note.Position, this.m_noteStringFormat);
				// The untransformed bounds are cached only when the note has no rectangle yet, so
				// later draws keep the first measured value.
				if (note.Rectangle == RectangleF.Empty)
				{
					note.Rectangle = gPath.GetBounds();
				}
				gPath.Transform(this.m_matrix);
				// A selected note is shown by filling with the note colour at alpha 125 rather
				// than by an outline.
				if (note.Selected)
				{
					g.FillPath(new SolidBrush(Color.FromArgb(125, note.Color)), gPath);
				}
				else
				{
					g.FillPath(new SolidBrush(note.Color), gPath);
				}
			}
		}

		private void DrawFloatingWire(Graphics g, GraphicsPath graphicsPath)
		{
			// Only wiring mode draws a floating wire. It runs from the recorded output pin to
			// m_endOfWire, unless the cursor is on an analyzer pin.
			if (this.m_editingMode == ModularPatchingPanel.EditingMode.Wiring)
			{
				if (!this.m_signalAnalyzer.CursorInPin)
				{
					// Without recorded output positions for the wiring module, nothing is drawn.
					if (this.m_dicOutputPlugPositions.ContainsKey(this.m_wiringModule.ID))
					{
						PointF startPointOfWiring = this.GetStartPointOfWiring();
						this.m_moduleElementRenderer.DrawWire(g, graphicsPath, startPointOfWiring, this.m_endOfWire, null);
						return;
					}
				}
				else
				{
					// The analyzer's start point and the mouse are screen coordinates, so both are
					// converted to this panel's client space.
					Point wiringStartPoint = base.PointToClient(this.m_signalAnalyzer.WiringStartPoint);
					Point mousePoint = base.PointToClient(Control.MousePosition);
					this.m_moduleElementRenderer.DrawWireForSignalAnalysis(g, wiringStartPoint, mousePoint);
					return;
				}
			}
		}

		private void DrawBlockSelectionRectangle(Graphics g)
		{
			if (this.m_rectBlockSelection != Rectangle.Empty)
			{
				g.SmoothingMode = SmoothingMode.Default;
				using (Pen pen = new Pen(Color.Red, 1f))
				{
					pen.DashStyle = DashStyle.Dash;
					g.DrawRectangle(pen, this.m_rectBlockSelection);
				}
			}
		}

		private void DrawSignalAnalyzerWires(Graphics g)
		{
			if (this.m_signalAnalyzer.Visible && this.m_signalAnalyzer.NeedDrawWires)
			{
				if (this.m_signalAnalyzer.FirstPlug != null)
				{
					// The plug position comes back in patch space and is scaled and panned by
					// hand, matching m_matrix.
					PointF firstStartPoint = this.GetStartPointOfWiring(this.m_signalAnalyzer.FirstPlugModuleId, this.m_signalAnalyzer.FirstPlug.Name);
					firstStartPoint.X *= this.m_zoom.X;
					firstStartPoint.Y *= this.m_zoom.Y;
					firstStartPoint.X += this.m_pan.X;
					firstStartPoint.Y += this.m_pan.Y;
					// The pin centre is relative to the analyzer control, so it goes to screen and
					// then back to this panel's client space.
					Point firstPinPoint = this.m_signalAnalyzer.PointToScreen(Point.Round(this.m_signalAnalyzer.FirstPinCenter));
					firstPinPoint = base.PointToClient(firstPinPoint);
					this.m_moduleElementRenderer.DrawWireForSignalAnalysis(g, firstStartPoint, firstPinPoint);
				}
				if (this.m_signalAnalyzer.SecondPlug != null)
				{
					PointF secondStartPoint = this.GetStartPointOfWiring(this.m_signalAnalyzer.SecondPlugModuleId, this.m_signalAnalyzer.SecondPlug.Name);
					secondStartPoint.X *= this.m_zoom.X;
					secondStartPoint.Y *= this.m_zoom.Y;
					secondStartPoint.X += this.m_pan.X;
					secondStartPoint.Y += this.m_pan.Y;
					Point secondPinPoint = this.m_signalAnalyzer.PointToScreen(Point.Round(this.m_signalAnalyzer.SecondPinCenter));
					secondPinPoint = base.PointToClient(secondPinPoint);
					this.m_moduleElementRenderer.DrawWireForSignalAnalysis(g, secondStartPoint, secondPinPoint);
				}
			}
		}

		private void m_timer_Tick(object sender, EventArgs e)
		{
			// Each tick rebuilds the waveform cursor; the method returns early when conditions are
			// not met.
			this.GetWaveformCursor();
		}

		public void GetWaveformCursor()
		{
			ModularPatch patch = Globals.Patch as ModularPatch;
			if (patch == null)
			{
				return;
			}
			// The cursor is rebuilt only while a modular patch plays, the mouse is over a wire,
			// and the DSP test window is not active.
			if (!patch.IsPlaying || !this.m_bMouseOverWire || Globals.InDSPTestWindow)
			{
				return;
			}
			if (this.m_wireType == ModulePlug.PlugType.Audio)
			{
				Color green = Color.Green;
				Color lightGreen = Color.LightGreen;
			}
			else if (this.m_wireType == ModulePlug.PlugType.Control)
			{
				Color blue = Color.Blue;
				Color lightBlue = Color.LightBlue;
			}
			else
			{
				Color darkRed = Color.DarkRed;
				Color red = Color.Red;
			}
			Bitmap cursorMagnifier = Resources.CursorMagnifier;
			// The bitmap holds the magnifier image on the left and a scope area of WIRESCOPE_WIDTH
			// by WIRESCOPE_HEIGHT to its right.
			Bitmap bitmap = new Bitmap(cursorMagnifier.Width + WIRESCOPE_WIDTH, WIRESCOPE_HEIGHT);
			Rectangle rectangle = new Rectangle(cursorMagnifier.Width, 0, WIRESCOPE_WIDTH, WIRESCOPE_HEIGHT);
			using (Graphics graphic = Graphics.FromImage(bitmap))
			{
				graphic.SmoothingMode = SmoothingMode.HighQuality;
				graphic.Clear(Color.Transparent);
				graphic.DrawImage(cursorMagnifier, 0, 0, cursorMagnifier.Width, cursorMagnifier.Height);
				int halfHeight = 50;
				if (patch.WireWaveform != null)
				{
					List<PointF> waveformPoints = new List<PointF>();
					for (int i = 0; i < patch.WireWaveform.Length; i++)
					{
						PointF samplePoint = PointF.Empty;
						samplePoint.X = rectangle.Left + i * 2;
						// Samples are clamped to [-1,1] and spaced 2 px apart. The value 1 maps to
						// the top of the scope, 0 to top+50, and -1 to top+100.
						samplePoint.Y = (float)rectangle.Top + (float)halfHeight * (1f - Math.Min(1f, Math.Max(-1f, patch.WireWaveform[i])));
						waveformPoints.Add(samplePoint);
					}
					List<PointF> fillPoints = waveformPoints.ToList<PointF>();
					// Adding centre-line points under the first and last samples closes the
					// polygon, so the fill spans from the waveform to the zero line.
					fillPoints.Insert(0, new PointF(waveformPoints.First<PointF>().X, rectangle.Top + halfHeight));
					fillPoints.Add(new PointF(waveformPoints.Last<PointF>().X, rectangle.Top + halfHeight));
					SolidBrush solidBrush = new SolidBrush(Color.LightYellow);
					graphic.FillPolygon(solidBrush, fillPoints.ToArray());
					solidBrush.Dispose();
					graphic.DrawLines(Pens.Yellow, waveformPoints.ToArray());
				}
			}
			for (int j = 0; j < WIRESCOPE_WIDTH; j++)
			{
				for (int k = 0; k < WIRESCOPE_HEIGHT; k++)
				{
					Color pixel = bitmap.GetPixel(cursorMagnifier.Width + j, k);
					// Every scope pixel except those whose Color.Name is "0" has its alpha
					// replaced by the opacity for its column, so the fade follows the horizontal
					// position.
					if (pixel.Name != "0")
					{
						pixel = Color.FromArgb(this.m_wireOpacities[j], pixel);
						bitmap.SetPixel(cursorMagnifier.Width + j, k, pixel);
					}
				}
			}
			// The hotspot is at (15,15) in the combined bitmap. The new cursor is assigned before
			// the previous one is destroyed, so the control never holds a destroyed cursor.
			Cursor cursor = CursorUtils.CreateCursor(bitmap, 15, 15);
			bitmap.Dispose();
			this.Cursor = cursor;
			if (this.m_latestWireCursor != null)
			{
				CursorUtils.DestroyCursor(this.m_latestWireCursor);
				this.m_latestWireCursor.Dispose();
			}
			// The reference is kept so the next rebuild can release this cursor.
			this.m_latestWireCursor = cursor;
		}

		/// <summary>
		/// Turning AutoSize off makes the measured width stick; the height is then fixed at 20
		/// regardless of the font.
		/// </summary>
		private T GetToolStripDropDownItemFromType<T>(string text)
		where T : ToolStripItem, new()
		{
			T item = new T();
			item.Text = text;
			item.AutoSize = false;
			item.Size = TextRenderer.MeasureText(text, item.Font);
			item.Height = 20;
			return item;
		}

		private void SetupNewModuleContextMenus()
		{
			// Menu items are discovered by reflection over the assembly that defines
			// ModuleAttribute, then grouped by ModuleType.
			Assembly assembly = Assembly.GetAssembly(typeof(ModuleAttribute));
			if (assembly != null)
			{
				Dictionary<ModuleType, Dictionary<string, string>> moduleTypes = new Dictionary<ModuleType, Dictionary<string, string>>();
				Dictionary<ModuleType, List<NewGameSynthToolStripMenuItem>> moduleContextMenuButtons = this.GetModuleContextMenuButtons(assembly, moduleTypes);
				// The menu dictionary is replaced on every call rather than merged.
				this.m_newModuleContextMenus = new Dictionary<ModuleType, NewGameSynthContextMenuStrip>();
				foreach (ModuleType key in moduleContextMenuButtons.Keys)
				{
					// Items are sorted alphabetically by their displayed text.
					moduleContextMenuButtons[key].Sort((NewGameSynthToolStripMenuItem b1, NewGameSynthToolStripMenuItem b2) => b1.Text.CompareTo(b2.Text));
					int width = 0;
					foreach (NewGameSynthToolStripMenuItem item in moduleContextMenuButtons[key])
					{
						if (item.Width <= width)
						{
							continue;
						}
						width = item.Width;
					}
					// Every item in a menu gets the width of the widest item plus 20, so all rows
					// line up. For example, widths 60 and 85 give 105 for both.
					width += 20;
					foreach (NewGameSynthToolStripMenuItem newGameSynthToolStripMenuItem in moduleContextMenuButtons[key])
					{
						// Each item is named by prefixing "QuickAccess_" to its text, so two items
						// with the same text share a name.
						newGameSynthToolStripMenuItem.Name = string.Concat("QuickAccess_", newGameSynthToolStripMenuItem.Text);
						newGameSynthToolStripMenuItem.Width = width;
					}
					NewGameSynthContextMenuStrip newGameSynthContextMenuStrip = new NewGameSynthContextMenuStrip();
					newGameSynthContextMenuStrip.Items.AddRange(moduleContextMenuButtons[key].ToArray());
					GUIUtils.AdjustmentContextMenuStripSize(newGameSynthContextMenuStrip, false);
					this.m_newModuleContextMenus.Add(key, newGameSynthContextMenuStrip);
				}
			}
		}
	}
}
