/*
 * Draws a horizontal time ruler for the current modular patch and offers a context menu for
 * loading, saving and navigating its timeline. Paint renders a fixed axis with ten labelled ticks
 * and one pin marker. The menu handlers act on the TimeLine of Globals.Patch and repaint
 * afterwards. Mouse handlers run a small drag state machine: MouseDown records an anchor,
 * MouseMove turns a left-button drag into zooming or panning once it passes a threshold, and
 * MouseUp returns to idle. The last timeline folder is kept in a static field, so every instance
 * shares it.
 */
using GameSynth.Data.Patches.Modular;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel
{
	public class ModularTimeline : UserControl
	{
		private enum State
		{
			Iddle,
			Panning,
			Zooming
		}

		/// <summary>
		/// Vertical drag distance in pixels, strictly exceeded, that switches an idle left-button
		/// drag to zooming.
		/// </summary>
		private const int m_zoomThreshold = 5;
		/// <summary>
		/// Horizontal drag distance in pixels, strictly exceeded, that switches an idle drag to
		/// panning; Paint also uses this value as its tick count.
		/// </summary>
		private const int m_panThreshold = 10;
		/// <summary>
		/// Static, so the remembered timeline folder survives between dialogs and is shared by all
		/// instances.
		/// </summary>
		private static string m_strTimeLineDirectory = "";
		/// <summary>
		/// Where the last mouse button went down; MouseMove measures drag distance from here.
		/// </summary>
		private Point m_anchorPoint = Point.Empty;
		private State m_state;
		private System.ComponentModel.IContainer components;

		public ModularTimeline()
		{
			InitializeComponent();
			InitContextMenu();
		}

		private void ModularTimeline_Paint(object sender, PaintEventArgs e)
		{
			Rectangle clipRect = ClientRectangle;
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			e.Graphics.Clear(Color.FromArgb(47, 50, 52));
			int pinDiameter = 10;
			// The axis sits 12 px above the bottom edge, which leaves room below it for the 10 px
			// pin.
			float axisLocation = clipRect.Height - pinDiameter - 2;
			TimeLine timeLine = (Globals.Patch as ModularPatch).TimeLine;

			e.Graphics.DrawLine(new Pen(Color.Gray), new PointF(clipRect.Left, axisLocation), new PointF(clipRect.Right, axisLocation));
			int tickNumber = m_panThreshold;
			// The ticks span the full width at i * Width / 9; with a width of 450 they fall at 0,
			// 50 … 450 and are labelled 0, 10 … 90.
			for (uint i = 0; i < tickNumber; i++)
			{
				uint xLocation = (uint)((float)i * clipRect.Width / (tickNumber - 1));
				e.Graphics.DrawLine(new Pen(Color.Gray), new PointF(xLocation, axisLocation), new PointF(xLocation, axisLocation - 8));
				e.Graphics.DrawString((i * 10).ToString(), Font, new SolidBrush(Color.LightGray), new PointF(xLocation, axisLocation - 20));
			}
			// The marker pin is drawn at a fixed x of 100, as a red disc with a white inner
			// ellipse from ModuleElementRenderer.
			RectangleF level = new RectangleF(100, clipRect.Height - pinDiameter - 1, pinDiameter, pinDiameter);
			e.Graphics.FillEllipse(Brushes.Red, level);
			e.Graphics.FillEllipse(Brushes.White, ModuleElementRenderer.GetPinInnerEllipeRectangle(level.Location, pinDiameter));
		}

		/// <summary>
		/// The order of items matters because contextMenuStrip_Opening addresses items by index,
		/// and the separators count toward that index.
		/// </summary>
		private void InitContextMenu()
		{
			NewGameSynthContextMenuStrip menu = new NewGameSynthContextMenuStrip();
			NewGameSynthToolStripMenuItem itemInsertOutput = GUIUtils.GetContextMenuItem("Insert output");
			itemInsertOutput.Click += insertPlugItem_Click;
			menu.Items.Add(itemInsertOutput);
			NewGameSynthToolStripMenuItem itemRemoveOutput = GUIUtils.GetContextMenuItem("Remove output");
			itemRemoveOutput.Click += removePlugItem_Click;
			menu.Items.Add(itemRemoveOutput);
			NewGameSynthToolStripMenuItem itemRemoveOutputs = GUIUtils.GetContextMenuItem("Remove all outputs");
			itemRemoveOutputs.Click += removeAllPlugsItem_Click;
			menu.Items.Add(itemRemoveOutputs);
			menu.Items.Add(new GameSynthToolStripSeparator());
			NewGameSynthToolStripMenuItem itemLoad = GUIUtils.GetContextMenuItem("Load timeline");
			itemLoad.Click += loadItem_Click;
			menu.Items.Add(itemLoad);
			NewGameSynthToolStripMenuItem itemSave = GUIUtils.GetContextMenuItem("Save timeline");
			itemSave.Click += saveItem_Click;
			menu.Items.Add(itemSave);
			menu.Items.Add(new GameSynthToolStripSeparator());
			NewGameSynthToolStripMenuItem itemGoStart = GUIUtils.GetContextMenuItem("Jump to start");
			itemGoStart.Click += goStartItem_Click;
			menu.Items.Add(itemGoStart);
			NewGameSynthToolStripMenuItem itemGoEnd = GUIUtils.GetContextMenuItem("Jump to end");
			itemGoEnd.Click += goEndItem_Click;
			menu.Items.Add(itemGoEnd);
			NewGameSynthToolStripMenuItem itemFitAll = GUIUtils.GetContextMenuItem("Fit all plugs");
			itemFitAll.Click += fitAllPlugsItem_Click;
			menu.Items.Add(itemFitAll);
			NewGameSynthToolStripMenuItem itemReset = GUIUtils.GetContextMenuItem("Reset display");
			itemReset.Click += resetDisplayItem_Click;
			menu.Items.Add(itemReset);
			menu.Items.Add(new GameSynthToolStripSeparator());
			NewGameSynthToolStripMenuItem itemChangeUnit = GUIUtils.GetContextMenuItem("Change time unit");
			menu.Items.Add(itemChangeUnit);
			GameSynthToolStripDropDown dropdownTimeUnit = new GameSynthToolStripDropDown();
			// One submenu entry is added per TimeLine.Unit value, labelled with its friendly
			// string; no click handler is attached.
			foreach (TimeLine.Unit unit in Enum.GetValues(typeof(TimeLine.Unit)))
			{
				NewGameSynthToolStripMenuItem itemUnit = GUIUtils.GetContextMenuItem(unit.ToFriendlyString());
				dropdownTimeUnit.Items.Add(itemUnit);
			}
			itemChangeUnit.DropDown = dropdownTimeUnit;
			// The strip is sized after every item, including the unit dropdown, has been added.
			GUIUtils.AdjustmentContextMenuStripSize(menu, false);
			menu.Opening += contextMenuStrip_Opening;
			ContextMenuStrip = menu;
		}

		/// <summary>
		/// Runs each time the menu opens, so the enabled state follows the current plug count.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool showPlugRelatedItems = (Globals.Patch as ModularPatch).TimeLine.Plugs.Count != 0;
			// Index 2 is "Remove all outputs" and index 9 is "Fit all plugs", counted from the
			// insertion order in InitContextMenu with separators included.
			ContextMenuStrip.Items[2].Enabled = showPlugRelatedItems;
			ContextMenuStrip.Items[9].Enabled = showPlugRelatedItems;
		}

		private void insertPlugItem_Click(object sender, EventArgs e)
		{
		}

		private void removePlugItem_Click(object sender, EventArgs e)
		{
		}

		private void removeAllPlugsItem_Click(object sender, EventArgs e)
		{
		}

		private void loadItem_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Multiselect = false;
				openFileDialog.Filter = "GameSynth timeline (*.gstimeline)|*.gstimeline";
				// The dialog starts in the folder of the stored path when that path names an
				// existing file; otherwise it starts in the patch folder from settings.
				if (m_strTimeLineDirectory != null && File.Exists(m_strTimeLineDirectory))
				{
					openFileDialog.InitialDirectory = Path.GetDirectoryName(m_strTimeLineDirectory);
				}
				else
				{
					openFileDialog.InitialDirectory = Globals.Settings.PatchPath;
				}
				if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					// The folder is remembered as soon as a file is picked, before the import
					// runs, so it is kept even if the import fails.
					m_strTimeLineDirectory = Path.GetDirectoryName(openFileDialog.FileName);
					if (!(Globals.Patch as ModularPatch).TimeLine.Import(openFileDialog.FileName))
					{
						GameSynthMessageBox.Show("Unable to read the timeline data from file: " + openFileDialog.FileName + Environment.NewLine + "Please make sure that the path is correct, that you have access rights and that the data is valid.", "Unable to load", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
					}
				}
			}
			// Repaints whether the import succeeded, failed or the dialog was cancelled.
			Refresh();
		}

		private void saveItem_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				saveFileDialog.Filter = "GameSynth timeline (*.gstimeline)|*.gstimeline";
				saveFileDialog.FilterIndex = 0;
				saveFileDialog.Title = "Save a the timeline data";
				saveFileDialog.FileName = "";
				// The save dialog starts in the remembered folder, or in the user's personal
				// folder when nothing is stored yet.
				if (!string.IsNullOrWhiteSpace(m_strTimeLineDirectory))
				{
					saveFileDialog.InitialDirectory = m_strTimeLineDirectory;
				}
				else
				{
					saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					m_strTimeLineDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
					if (!(Globals.Patch as ModularPatch).TimeLine.Export(saveFileDialog.FileName))
					{
						GameSynthMessageBox.Show("Unable to save the timeline data in file: " + saveFileDialog.FileName + Environment.NewLine + "Please make sure that the path is correct and that you have access rights.", "Unable to save", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
					}
				}
			}
		}

		/// <summary>
		/// Only the offset is reset; the zoom level is left as it is, unlike
		/// resetDisplayItem_Click.
		/// </summary>
		private void goStartItem_Click(object sender, EventArgs e)
		{
			TimeLine timeLine = (Globals.Patch as ModularPatch).TimeLine;
			timeLine.ZoomOffset = 0;
			Refresh();
		}

		private void goEndItem_Click(object sender, EventArgs e)
		{
		}

		private void fitAllPlugsItem_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Returns the view to offset 0 at zoom level 1, then redraws.
		/// </summary>
		private void resetDisplayItem_Click(object sender, EventArgs e)
		{
			TimeLine timeLine = (Globals.Patch as ModularPatch).TimeLine;
			timeLine.ZoomOffset = 0;
			timeLine.ZoomLevel = 1;
			Refresh();
		}

		/// <summary>
		/// Only the anchor is stored here; the state is not changed until the drag passes a
		/// threshold in MouseMove.
		/// </summary>
		private void ModularTimeline_MouseDown(object sender, MouseEventArgs e)
		{
			m_anchorPoint = e.Location;
		}

		/// <summary>
		/// Once panning or zooming has started, each move only repaints, and the anchor is not
		/// updated.
		/// </summary>
		private void ModularTimeline_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_state == State.Panning)
			{
				Refresh();
				return;
			}
			if (m_state == State.Zooming)
			{
				Refresh();
				return;
			}
			if (m_state == State.Iddle && e.Button == MouseButtons.Left)
			{
				int distanceY = e.Location.Y - m_anchorPoint.Y;
				int distanceX = e.Location.X - m_anchorPoint.X;
				// Vertical movement is tested first, so it wins: a move of dx=12, dy=3 starts
				// panning, while dx=12, dy=6 starts zooming.
				if (Math.Abs(distanceY) > m_zoomThreshold)
				{
					m_state = State.Zooming;
					return;
				}
				if (Math.Abs(distanceX) > m_panThreshold)
				{
					m_state = State.Panning;
				}
			}
		}

		/// <summary>
		/// Any button release ends the drag, whatever the current state.
		/// </summary>
		private void ModularTimeline_MouseUp(object sender, MouseEventArgs e)
		{
			m_state = State.Iddle;
		}

		/// <summary>
		/// Disposes the designer container when one exists, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Double buffering keeps the repeated Refresh calls made during drags from flickering; the
		/// handlers wired here drive painting and the drag state.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.ControlDark;
			DoubleBuffered = true;
			Name = "ModularTimeline";
			Paint += ModularTimeline_Paint;
			MouseDown += ModularTimeline_MouseDown;
			MouseMove += ModularTimeline_MouseMove;
			MouseUp += ModularTimeline_MouseUp;
			ResumeLayout(false);
		}
	}
}
