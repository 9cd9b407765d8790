/*
 * Edits which other patch file a whoosh patch points to and which of that file's meta parameters
 * the sketchpad X, Y and pressure inputs drive. A new path, either typed into the string panel or
 * passed to SetPatchFilePath, goes through ChangePatch. ChangePatch writes the path into the
 * "Patch" parameter of Globals.Patch, greys or whitens the three labels, and reloads the
 * referenced file to refill the three combo boxes. A combo choice is written back by
 * modDest_IndexChanged to the matching destination parameter, so both directions depend on
 * Globals.Patch being a WhooshPatch.
 */
using GameSynth.Data;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
	public partial class WhooshDeflectorsPatchEditPanel : UserControl
	{
		public WhooshDeflectorsPatchEditPanel()
		{
			// This must run first, because it creates the designer fields that are used below.
			InitializeComponent();

			// Initialize panel
			m_heightPanel = Size.Height;
				
			// Create controls     
			m_ctrlPatch = new GameSynthStringPanel("Patch", StringType.PatchFileReadPath);
			m_ctrlPatch.Location = new Point(50, 10);
			m_ctrlPatch.Size = new Size(300, 21);
			m_ctrlPatch.TextChanged += new GameSynthStringPanel.GameSynthTextPanelEventHandler(m_ctrlPatch_TextChanged);
			Controls.Add(m_ctrlPatch);

			// Connect event handlers
			m_cmbXModDest.IndexChanged += modDest_IndexChanged;
			m_cmbYModDest.IndexChanged += modDest_IndexChanged;
			m_cmbPressureModDest.IndexChanged += modDest_IndexChanged;

			// Only the label colours are set here; the combo boxes stay empty until ChangePatch
			// runs.
			EnableMetaParameters(!string.IsNullOrWhiteSpace(m_ctrlPatch.Text));
		}

		public void SetPatchFilePath(string patchFilePath)
		{
			m_ctrlPatch.Text = patchFilePath;
			// ChangePatch is called directly, so the patch parameter and lists update even without
			// a text event.
			ChangePatch(patchFilePath);
		}

		void modDest_IndexChanged(GameSynthComboBox sender, int index)
		{
			WhooshPatch patch = Globals.Patch as WhooshPatch;
			// The value stays -1 if the sender is none of the three boxes.
			short parameterIndex = -1;

			if (sender == m_cmbXModDest)
				parameterIndex = patch.Parameter_GetIndex("SketchPad X Destination");
			else if (sender == m_cmbYModDest)
				parameterIndex = patch.Parameter_GetIndex("SketchPad Y Destination");
			else if (sender == m_cmbPressureModDest)
				parameterIndex = patch.Parameter_GetIndex("SketchPad Pressure Destination");

			// The combo position is stored as is, and position 0 is "None", so picking the second
			// meta name stores 2.
			patch.Parameter_SetEnumIndex(parameterIndex, (short)index);
		}

		private void EnableMetaParameters(bool bEnabled)
		{
			m_lblXModDest.ForeColor = bEnabled ? Color.White : GUIUtils.COLOR_OF_DISABLED_TEXT;
			m_lblYModDest.ForeColor = bEnabled ? Color.White : GUIUtils.COLOR_OF_DISABLED_TEXT;
			m_lblPressureModDest.ForeColor = bEnabled ? Color.White : GUIUtils.COLOR_OF_DISABLED_TEXT;
		}

		private void m_ctrlPatch_TextChanged(GameSynthStringPanel sender)
		{
			ChangePatch(sender.Text);
		}

		private void ChangePatch(string newPath)
		{
			string path = newPath;

			// Update Patch-Parameter
			WhooshPatch whooshPatch = Globals.Patch as WhooshPatch;
			short parameterIndex = whooshPatch.Parameter_GetIndex("Patch");
			whooshPatch.Parameter_SetValue(parameterIndex, path);

			// Enable or disable parameter panels
			EnableMetaParameters(!string.IsNullOrWhiteSpace(m_ctrlPatch.Text));

			// Update Meta-Parameters. A path to no readable patch (a file since moved) lists none.
			Type patchType = string.IsNullOrWhiteSpace(path) ? null : XmlUtils.GetPatchType(path);
			// The type is null for a blank path or an unrecognised file, and then all three lists
			// are emptied.
			if (patchType != null)
			{
				// Load patch
				Patch patch = Activator.CreateInstance(patchType) as Patch;
				// The loaded patch serves only to list its meta parameter names and is not kept.
				patch.Read(null, path, Patch.LoadingSource.GUI);

				// The stored enum values become the selections, so a saved 2 reselects the second
				// meta name.
				short xIndex = Convert.ToInt16(((EnumParameter)whooshPatch.Parameter_GetInfo(whooshPatch.Parameter_GetIndex("SketchPad X Destination"))).Value);
				short yIndex = Convert.ToInt16(((EnumParameter)whooshPatch.Parameter_GetInfo(whooshPatch.Parameter_GetIndex("SketchPad Y Destination"))).Value);
				short pressureIndex = Convert.ToInt16(((EnumParameter)whooshPatch.Parameter_GetInfo(whooshPatch.Parameter_GetIndex("SketchPad Pressure Destination"))).Value);

				UpdateMetaParameters(ref patch, m_cmbXModDest, xIndex);
				UpdateMetaParameters(ref patch, m_cmbYModDest, yIndex);
				UpdateMetaParameters(ref patch, m_cmbPressureModDest, pressureIndex);
			}
			else
			{
				m_cmbXModDest.Items.Clear();
				m_cmbYModDest.Items.Clear();
				m_cmbPressureModDest.Items.Clear();
			}
		}

		private void UpdateMetaParameters(ref Patch patch, GameSynthComboBox ctrl, int index)
		{
			// Fill meta src list
			ctrl.Items.Clear();
			// Putting "None" first shifts every meta name up by one position, which matches the
			// stored indices.
			ctrl.Items.Add("None");
			foreach (string name in patch.MetaParameter_GetNames())
				ctrl.Items.Add(name);
			ctrl.SelectedIndex = index;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (Pen pen = new Pen(Color.FromArgb(103, 106, 108), 1))
			{
				// The height comes from m_heightPanel, captured after InitializeComponent, while
				// the width follows the current size, minus 1 so the right edge stays visible.
				e.Graphics.DrawRectangle(pen, 0, 0, (Width - 1), m_heightPanel);
			}
			base.OnPaint(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// This forces a repaint so the border follows the new width.
			Invalidate(false);
			base.OnSizeChanged(e);
		}

		private int m_heightPanel;
		private GameSynthStringPanel m_ctrlPatch;
	}
}
