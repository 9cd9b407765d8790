/*
 * A dialog for drawing or picking one preset stroke for a sketch-pad module parameter, with all
 * strokes kept in the parameter's Ink object rather than in the control. The constructor builds
 * the controls, trims the embedded SketchPadControl and wires its events so that reading,
 * creating, adding, clearing and drawing strokes all go through m_parameter.Ink. A static field
 * points at the open form until it closes, so stylus and Sensel input can be forwarded to it.
 * OnLoad pushes the stored strokes into the control. OnClosed clears the static reference and
 * hands the pad's DPI, sketch area size and pressure range to the parameter to end editing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Controls.Editor.HelperControl.WhooshHelper;
using GameSynth.Data;
using Microsoft.Ink;

namespace GameSynth
{
	public class SketchPadModuleEditForm : GameSynthFormBase
	{
		/// <summary>
		/// Set by each constructor and reset to null in OnClosed, so it is null while no form is
		/// open.
		/// </summary>
		public static SketchPadModuleEditForm CURRENT_EDIT_FORM;

		private GameSynth.Data.SketchPadModuleParameter m_parameter;

		private IContainer components;

		private SketchPadControl m_sketchPad;
		private GameSynthButton  m_btnClose;

		/// <summary>
		/// Edited through the duration dialog when a preset is chosen; the pad receives it
		/// multiplied by 1000, so the default 1 becomes 1000.
		/// </summary>
		private float m_duration = 1f;

		public SketchPadModuleEditForm(SketchPadModuleParameter parameter)
		{
			InitializeComponent();

			m_parameter = parameter;

			// Must follow InitializeComponent, which creates m_sketchPad.
			SetupSketchPad();

			CURRENT_EDIT_FORM = this;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Strokes are restored before base.OnLoad, so Load handlers already see them in the
			// control.
			RestoreStroke();

			base.OnLoad(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			CURRENT_EDIT_FORM = null;

			// Runs after the static reference is cleared and uses the pad's DPI, area size and
			// pressure range as they are at close time.
			m_parameter.TerminateStrokeEditing(m_sketchPad.DPI,
				                               m_sketchPad.SketchAreaSize,
				                               m_sketchPad.PressureRange);

			base.OnClosed(e);
		}

		public void UpdateStylusInfo(object data)
		{
			m_sketchPad.UpdateStylusInfo(data);
		}

		public void UpdateSenselInfo(PointF position, float pressure, Sensel.SenselContactState state)
		{
			m_sketchPad.AddStrokeBySenselMorph(position, pressure, state);
		}

		public void DrawRealTimeStroke(Graphics g, int[] packets, Renderer strokeRenderer,
										  TabletPropertyDescriptionCollection tabletPropDescs,
										  DrawingAttributes drawingAttributes)
		{
			// The stroke exists in the parameter's Ink only long enough to be rendered, then is
			// deleted so the live preview leaves nothing in the stored ink.
			Stroke str = m_parameter.Ink.CreateStroke(packets, tabletPropDescs);
			strokeRenderer.Draw(g, str, drawingAttributes);
			m_parameter.Ink.DeleteStroke(str);
		}

		#region Sketch Pad in SketchPadModuleEditForm

		private void SetupSketchPad()
		{
			// These values override the designer settings in InitializeComponent, which made the
			// same controls visible.
			m_sketchPad.ClearStrokeEachTime    = true;
			m_sketchPad.VisibleNumericUpDowns  = false;
			m_sketchPad.VisibleColorButton     = false;
			m_sketchPad.VisiblePlayButton      = false;
			m_sketchPad.VisiblePanCheckBox     = false;
			m_sketchPad.VisiblePressureCheckBox = false;
			m_sketchPad.VisibleEnvelopeCheckBox = false;

			// Event Handler
			m_sketchPad.CreateInk              += m_sketchPad_CreateInk;
			m_sketchPad.CheckPatchSpectralModelMode += m_sketchPad_CheckPatchSpectralModelMode;
			m_sketchPad.GetStrokes             += m_sketchPad_GetStrokes;
			m_sketchPad.CreateStroke           += m_sketchPad_CreateStroke;
			m_sketchPad.DrawStrokes            += m_sketchPad_DrawStrokes;
			m_sketchPad.ClearStroke            += m_sketchPad_ClearStroke;
			m_sketchPad.GetDurationFromEditor  += m_sketchPad_GetDurationFromEditor;
			m_sketchPad.GetStrokesFromInk      += m_sketchPad_GetStrokesFromInk;
			m_sketchPad.AddStroke              += m_sketchPad_AddStroke;

			// Preset
			m_sketchPad.AddExtraControlToRight(GetStrokePresetsPanel());
		}

		private List<Stroke> GetStrokeFromInk()
		{
			// Copies the Ink's collection into a new list; an empty Ink gives an empty list.
			var strokes = new Stroke[m_parameter.Ink.Strokes.Count];
			m_parameter.Ink.Strokes.CopyTo(strokes, 0);
			return strokes.ToList();
		}

		private void RestoreStroke()
		{
			m_sketchPad.SetStrokeColor(Color.Yellow, true);
			m_sketchPad.Strokes = GetStrokeFromInk();
			// Replaces the designer value of -1.
			m_sketchPad.ActiveStrokeCount = 1;
			m_sketchPad.Refresh();
		}

		private WhooshPresetStrokesListPanel GetStrokePresetsPanel()
		{
			var panel = new WhooshPresetStrokesListPanel
				      {
						  MaximumStrokesLimit = 1
					  };

			panel.CreateStrokeData += pnlPresets_CreateStrokeData;

			return panel;
		}

		// -----------------------------------------------------------------------
		//  SketchPadControl`s event handler function
		// -----------------------------------------------------------------------
		private void m_sketchPad_CreateInk(SketchPadControl sender)
		{
			// An Ink is created only when the parameter has no value, so an existing value is
			// never replaced.
			if (m_parameter.Value == null)
			{
				m_parameter.Value = new Microsoft.Ink.Ink();
			}
		}

		private bool m_sketchPad_CheckPatchSpectralModelMode(SketchPadControl sender)
		{
			// Not Applicable at this module
			return false;
		}

		private void m_sketchPad_GetStrokes(SketchPadControl sender)
		{
			sender.Strokes = GetStrokeFromInk();
		}

		private Stroke m_sketchPad_CreateStroke(SketchPadControl sender, int[] packets,
								   TabletPropertyDescriptionCollection tabletProperties)
		{
			return m_parameter.Ink.CreateStroke(packets, tabletProperties);
		}

		private void m_sketchPad_DrawStrokes(SketchPadControl sender, Graphics g)
		{
			// Skips all ink access when hosted in the designer.
			if(DesignMode == true)
			{
				return;
			}

			#region Check reset pressure `PacketProperty.NormalPressure` or not
			/*
			 * The strokes are recreated if the pressure does not exist in the recorded packets.
			 */
			var packetCollector = new List<Tuple<int[], Guid[]>>();
			// Packet data and descriptions are copied first because DeleteStrokes below empties
			// the collection this loop reads.
			foreach(Stroke stroke in m_parameter.Ink.Strokes)
			{
				packetCollector.Add(new Tuple<int[], Guid[]>(stroke.GetPacketData(),
					                                         stroke.PacketDescription));
			}

			Predicate<Tuple<int[], Guid[]>> checkContainsNormalPressure = 
				tuple => !tuple.Item2.Contains(PacketProperty.NormalPressure);

			// If even one stroke lacks NormalPressure, all strokes are deleted and re-raised from
			// their packets in the original order; e.g. with three strokes and one missing
			// pressure, all three are rebuilt.
			if(packetCollector.Exists(checkContainsNormalPressure))
			{
				m_parameter.Ink.DeleteStrokes();

				for (int i = 0; i < packetCollector.Count; i++)
				{
					sender.RaiseCreateStrokeEvent(packetCollector[i].Item1, 
						                          packetCollector[i].Item2);
				}
			}
			#endregion

			sender.DrawStrokesHelper(g, m_parameter.Ink.Strokes);
		}

		private void m_sketchPad_ClearStroke(SketchPadControl sender)
		{
			m_parameter.Ink.DeleteStrokes();
		}

		private float m_sketchPad_GetDurationFromEditor(SketchPadControl sender)
		{
			// Scales the stored duration by 1000, e.g. 1.5 gives 1500.
			return m_duration * 1000;
		}

		private Strokes m_sketchPad_GetStrokesFromInk(SketchPadControl sender)
		{
			return m_parameter.Ink.Strokes;
		}

		private void m_sketchPad_AddStroke(SketchPadControl sender, Stroke stroke)
		{
			m_parameter.Ink.Strokes.Add(stroke);
		}

		// -----------------------------------------------------------------------
		//  Preset Stroke`s event handler function
		// -----------------------------------------------------------------------
		private void pnlPresets_CreateStrokeData(WhooshPresetStrokesListPanel sender,
												 WhooshPresetStrokesListPanel.StrokeData data)
		{
			// create stroke
			using (ImpactStrokeDurationSettingsForm dlg = new ImpactStrokeDurationSettingsForm())
			{
				// The dialog is centred on the stroke panel: Location is set to the panel centre
				// in screen coordinates, then half the dialog size is subtracted. E.g. a 400×300
				// panel at screen (100,100) has centre (300,250), so a 200×100 dialog lands at
				// (200,200).
				dlg.Duration      = m_duration;
				dlg.StartPosition = FormStartPosition.Manual;
				dlg.Location      = m_sketchPad.StrokePanel.PointToScreen(new Point(m_sketchPad.StrokePanel.Width  / 2,
																				    m_sketchPad.StrokePanel.Height / 2));
				dlg.Left         -= dlg.Width  / 2;
				dlg.Top          -= dlg.Height / 2;

				dlg.ShowDialog(this);

				// The duration is read back however the dialog was closed.
				m_duration = dlg.Duration;
			}

			// add point list
			var list = new List<List<Point>>();

			foreach (var strokes in data.Strokes)
			{
				if(strokes.Count == 0)
				{
					// One empty stroke in the preset ends the handler, so no stroke is added at
					// all, though the new duration is kept.
					return;
				}

				var pts = new List<Point>();

				foreach (var pt in strokes)
				{
					// Preset coordinates are scaled by the panel size and truncated to whole
					// pixels, e.g. X 0.5 on a 600-pixel-wide panel gives 300.
					var x = m_sketchPad.StrokePanel.Width  * pt.X;
					var y = m_sketchPad.StrokePanel.Height * pt.Y;

					pts.Add(new Point((int)x, (int)y));
				}

				list.Add(pts);
			}

			m_sketchPad.AddStrokesByPointsList(list, true);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// Only designer components are disposed here; the base class handles the rest.
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new 
					System.ComponentModel.ComponentResourceManager(typeof(SketchPadModuleEditForm));

			this.m_sketchPad = new GameSynth.Controls.SketchPadControl();
			this.m_btnClose  = new GameSynth.Controls.GameSynthButton();

			this.SuspendLayout();
			// 
			// m_sketchPad
			// 
			this.m_sketchPad.ActiveStrokeCount = -1;
			this.m_sketchPad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_sketchPad.ClearStrokeEachTime = true;
			this.m_sketchPad.ComboBoxIndex = 0;
			this.m_sketchPad.DrawAnalysisSpectralHoriLine = false;
			this.m_sketchPad.InitialSketchPadSize = new System.Drawing.Size(596, 496);
			this.m_sketchPad.Location = new System.Drawing.Point(9, 33);
			this.m_sketchPad.Name = "m_sketchPad";
			this.m_sketchPad.NoStrokesText = null;
			this.m_sketchPad.Size = new System.Drawing.Size(667, 506);
			this.m_sketchPad.SketchPadBackgroundImage = null;
			this.m_sketchPad.SketchPadBakColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
			this.m_sketchPad.TabIndex = 0;
			this.m_sketchPad.VisibleBackgroundSelector = false;
			this.m_sketchPad.VisibleColorButton = true;
			this.m_sketchPad.VisibleComboBox = false;
			this.m_sketchPad.VisibleEnvelopeCheckBox = true;
			this.m_sketchPad.VisibleNumericUpDowns = true;
			this.m_sketchPad.VisiblePanCheckBox = true;
			this.m_sketchPad.VisiblePlayButton = true;
			this.m_sketchPad.VisiblePressureCheckBox = true;
			// 
			// m_btnClose
			// 
			this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnClose.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnClose.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnClose.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeDisabledImage")));
			this.m_btnClose.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeHotImage")));
			this.m_btnClose.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeNomalImage")));
			this.m_btnClose.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForePressedImage")));
			this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
			this.m_btnClose.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
			this.m_btnClose.Location = new System.Drawing.Point(611, 545);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(65, 19);
			this.m_btnClose.TabIndex = 1;
			this.m_btnClose.Text = "gameSynthButton1";
			this.m_btnClose.UseVisualStyleBackColor = true;
			// 
			// SketchPadModuleEditForm
			// 
			this.AcceptButton = this.m_btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.m_btnClose;
			this.Caption = "Stroke";
			this.ClientSize = new System.Drawing.Size(685, 573);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_sketchPad);
			this.DrawIconBackground = false;
			this.DrawSpecialIcon = false;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SketchPadModuleEditForm";
			this.Padding = new System.Windows.Forms.Padding(6, 30, 6, 6);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "SketchPadModuleEditForm";
			this.ResumeLayout(false);

		}
	}
}
