/*
 * Shows one module instance as a box with its name in the centre and a child panel for each input
 * and output plug. The plug panels are placed from the plug's fractional position on the box.
 * Scaling multiplies the box's stored position, its unscaled size and each plug size by a factor,
 * then places the plugs again. The box is highlighted and brought to the front when it gets focus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using GameSynth.Data.Patches.Modular;

namespace GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel
{
	[Obsolete]
	public class ModulePanel : UserControl
	{
		public ModuleInstance ModuleInstance { get; private set; }

		public static readonly Color BACK_COLOR_NON_SELECTED = Color.DarkCyan;
		public static readonly Color BACK_COLOR_SELECTED = Color.Cyan;
		/// <summary>
		/// The current zoom factor, applied to the location, the size, the plug panels and the font
		/// size.
		/// </summary>
		private float m_scaleFactor = 1f;
		private Size m_unscaledSize;
		private System.ComponentModel.IContainer components;

		public ModulePanel(ModuleInstance moduleInstance)
		{
			InitializeComponent();
			// The size is captured right after the designer sets it to 144x90, so later scaling
			// always starts from this base and never compounds.
			m_unscaledSize = Size;

			ModuleInstance = moduleInstance;
			Location = Point.Round(moduleInstance.Position);

			BackColor = BACK_COLOR_NON_SELECTED;

			SetUpPlugs();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
			// A temporary font at the scaled size is created for each paint and disposed
			// afterwards.
			using (Font font = new Font(Font.FontFamily, Font.Size * m_scaleFactor))
			{
				TextRenderer.DrawText(e.Graphics, ModuleInstance.Name, font, ClientRectangle, Color.Black, BackColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			BackColor = BACK_COLOR_SELECTED;
			Refresh();
			// Brought to the front so the selected box draws over any boxes that overlap it.
			BringToFront();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			BackColor = BACK_COLOR_NON_SELECTED;
			Refresh();
			base.OnLostFocus(e);
		}

		/// <summary>
		/// A factor of 1.5 gives a 216x135 box at 1.5 times the stored position.
		/// </summary>
		public void Scaling(float scalingFactor)
		{
			m_scaleFactor = scalingFactor;
			// The location, the panel's own Width and Height, and the plugs all scale.
			Left = (int)(ModuleInstance.Position.X * m_scaleFactor);
			Top = (int)(ModuleInstance.Position.Y * m_scaleFactor);
			Width = (int)(m_unscaledSize.Width * m_scaleFactor);
			Height = (int)(m_unscaledSize.Height * m_scaleFactor);
			// Must follow the Width/Height update, because plug placement reads the panel's new
			// size.
			ScalingModulePlugPanels();
			Refresh();
		}

		private void SetUpPlugs()
		{
			foreach (KeyValuePair<string, ModulePlug> input in ModuleInstance.Module.Inputs)
			{
				Controls.Add(CreateModulePlugPanel(input.Value));
			}
			foreach (KeyValuePair<string, ModulePlug> output in ModuleInstance.Module.Outputs)
			{
				Controls.Add(CreateModulePlugPanel(output.Value));
			}
		}

		private ModulePlugPanel CreateModulePlugPanel(ModulePlug modulePlug)
		{
			ModulePlugPanel mpp = new ModulePlugPanel(modulePlug);
			PositioningOfModulePlugPanel(mpp);

			mpp.MouseDown += mpp_MouseDown;
			return mpp;
		}

		private void ScalingModulePlugPanels()
		{
			// The children are copied out, cleared, resized and re-added in their original order;
			// controls that are not plug panels go back unchanged.
			SuspendLayout();
			List<Control> panels = new List<Control>();
			foreach (Control ctrl in Controls)
			{
				panels.Add(ctrl);
			}
			Controls.Clear();
			foreach (Control ctrl in panels)
			{
				ModulePlugPanel mpp = ctrl as ModulePlugPanel;
				if (mpp != null)
				{
					mpp.Width = (int)(ModulePlugPanel.FIXED_SIZE.Width * m_scaleFactor);
					mpp.Height = (int)(ModulePlugPanel.FIXED_SIZE.Height * m_scaleFactor);
					PositioningOfModulePlugPanel(mpp);
				}
			}
			Controls.AddRange(panels.ToArray());
			ResumeLayout(false);
		}

		/// <summary>
		/// The plug position is a fraction of the panel size, with 0 and 1 meaning the edges. On
		/// the left or right edge the plug is centred vertically, and on the top or bottom edge it
		/// is centred horizontally. At 1 it is shifted by its full size to stay inside, so a 10x10
		/// plug at (1, 0.5) on a 144x90 box lands at (134, 40).
		/// </summary>
		private void PositioningOfModulePlugPanel(ModulePlugPanel mpp)
		{
			PointF point = new PointF()
			{
				X = Width * mpp.ModulePlug.Position.X,
				Y = Height * mpp.ModulePlug.Position.Y
			};
			if (mpp.ModulePlug.Position.X == 0 || mpp.ModulePlug.Position.X == 1)
			{
				point.Y -= mpp.Height / 2f;
			}
			if (mpp.ModulePlug.Position.Y == 0 || mpp.ModulePlug.Position.Y == 1)
			{
				point.X -= mpp.Width / 2f;
			}
			if (mpp.ModulePlug.Position.X == 1)
			{
				point.X -= mpp.Width;
			}
			if (mpp.ModulePlug.Position.Y == 1)
			{
				point.Y -= mpp.Height;
			}
			mpp.Location = Point.Round(point);
		}

		/// <summary>
		/// Clicking a plug focuses the whole box, so it becomes selected and is brought to the
		/// front.
		/// </summary>
		private void mpp_MouseDown(object sender, MouseEventArgs e)
		{
			Focus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			DoubleBuffered = true;
			Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			Name = "ModulePanel";
			Size = new Size(144, 90);
			ResumeLayout(false);
		}
	}
}
