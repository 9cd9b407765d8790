using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Data;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// The jobs of GameSynth's left column (the patch-info panel), from the main window with a
	/// model chosen through the selector: presets, meta-parameters, automation curves, events and
	/// controller assignment.
	/// </summary>
	public class GameSynthLeftColumnTests : IClassFixture<GameSynthFixture>
	{
		private readonly GameSynthFixture m_fixture;

		public GameSynthLeftColumnTests(GameSynthFixture fixture)
		{
			m_fixture = fixture;
		}

		private PatchInfoPanel Column()
		{
			return AllControls(m_fixture.Host).OfType<PatchInfoPanel>().First();
		}

		/// <summary>Clicks a button (Add, Remove, Edit, Rename) of a list's utility panel (UtilPreset, ...).</summary>
		private void Click(string list, string button)
		{
			Raise(AllControls(Column()).First(c => c.Name == list).Controls[button], "OnClick");
		}

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>A list of the left column (m_pnlPresetList, ...) and its grid.</summary>
		private DataGridView Grid(string list)
		{
			return Field<DataGridView>(Field<Control>(Column(), list), "m_dataGridView");
		}

		private static void ClickCell(DataGridView grid, int row)
		{
			Raise(grid, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(0, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
		}

		[Fact]
		public void PresetsAreAddedLoadedRenamedAndRemoved()
		{
			string folder = MainForm.PRESET_PATCHES_USER_FOLDER + "Whoosh" + Path.DirectorySeparatorChar;
			DataGridView grid = null;
			string name = null;
			float saved = 0;
			m_fixture.Messages.Clear();
			m_fixture.Ui(() =>
			{
				m_fixture.Host.SelectModel("Whoosh");
				grid = Grid("m_pnlPresetList");
				// Adding selects the new preset, which saves the patch as it is
				saved = Convert.ToSingle(Globals.Patch.Parameter_GetValue(0));
				Click("UtilPreset", "Add");
				name = grid.CurrentRow.Cells[0].Value.ToString();
			});
			Assert.True(File.Exists(folder + name + ".gspatch"), name);
			Assert.Empty(m_fixture.Messages);

			// Loading it (a click on its row) brings the saved value back, after the unsaved-change question
			m_fixture.Ui(() => Globals.Patch.Parameter_SetValue(0, saved + 0.1f));
			Assert.NotEqual(saved, m_fixture.Ui(() => Convert.ToSingle(Globals.Patch.Parameter_GetValue(0))));
			m_fixture.AnswerDialogs(null, () => ClickCell(grid, grid.CurrentRow.Index));
			Assert.Equal(saved, m_fixture.Ui(() => Convert.ToSingle(Globals.Patch.Parameter_GetValue(0))));

			m_fixture.Ui(() =>
			{
				Click("UtilPreset", "Rename");
				grid.EditingControl.Text = "Renamed " + name;
				grid.EndEdit();
			});
			Assert.False(File.Exists(folder + name + ".gspatch"));
			Assert.True(File.Exists(folder + "Renamed " + name + ".gspatch"));

			m_fixture.Ui(() => Click("UtilPreset", "Remove"));
			Assert.False(File.Exists(folder + "Renamed " + name + ".gspatch"));
		}

		/// <summary>Renders one second of the patch, as the render does, with the same random numbers each time.</summary>
		private static float[] Render()
		{
			Globals.Random = new Random(7);
			return Patch.GenerateOffline(ref Globals.Patch, 2, 0f, 1f);
		}

		[Fact]
		public void MetaParameterIsCreatedBoundEditedAndMoved()
		{
			string name = null;
			string[] targets = null;
			m_fixture.AnswerDialogs(null, () =>
			{
				m_fixture.Host.SelectModel("Retro");
				Click("UtilMetaParameter", "Add");
				name = Grid("m_pnlMetaParameterList").CurrentRow.Cells[0].Value.ToString();
				// Dragged from the list onto the M buttons of two sliders
				GameSynthSliderPanel[] sliders = AllControls(m_fixture.Host).OfType<GameSynthSliderPanel>().Where(p => p.Visible).Take(2).ToArray();
				foreach (GameSynthSliderPanel slider in sliders)
					Raise(slider.MetaParameterButton, "OnDragDrop", new DragEventArgs(new DataObject("MetaParameter " + name), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
				targets = sliders.Select(slider => slider.MetaParameterAssinedName).ToArray();
			});
			Assert.Equal(targets, m_fixture.Ui(() => Globals.Patch.MetaParameter_GetTargets(name)));

			// The editor turns the first parameter's curve upside down (its tester window, on top, is closed first)
			m_fixture.AnswerDialogs(null, () => Click("UtilMetaParameter", "Edit"), form =>
			{
				if (form is MetaParameterEditForm)
					Raise(Field<Control>(AllControls(form).OfType<GraphUtilityPanel>().First(), "m_btnFlipY"), "OnClick");
			});
			Assert.Equal(1f, m_fixture.Ui(() => Globals.Patch.MetaParameter_Get(name).Variations[0].Curve.GetYValue(0f)), 3);

			float[] before = m_fixture.Ui(() => Render());
			m_fixture.Ui(() =>
			{
				Control slider = AllControls(Column()).First(c => c.GetType().Name == "MetaParameterSlider");
				Raise(slider, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, slider.Width * 3 / 4, 1, 0));
			});
			Assert.Equal(0.75f, m_fixture.Ui(() => Globals.Patch.MetaParameter_GetValue(name)), 2);
			float[] after = m_fixture.Ui(() => Render());
			Assert.NotEqual(before, after);

			// Removed, it lets the two parameters go
			m_fixture.Ui(() => Click("UtilMetaParameter", "Remove"));
			Assert.Null(m_fixture.Ui(() => Globals.Patch.MetaParameter_Get(name)));
			Assert.Empty(m_fixture.Ui(() => Globals.Patch.MetaParameter_GetAllTargets()));
		}

		[Fact]
		public void MetaParameterRenameIsKeptWhenTheListIsRightClicked()
		{
			string name = null;
			m_fixture.AnswerDialogs(null, () =>
			{
				m_fixture.Host.SelectModel("Retro");
				Click("UtilMetaParameter", "Add");
				DataGridView grid = Grid("m_pnlMetaParameterList");
				name = grid.CurrentRow.Cells[0].Value.ToString();
				// The user types a new name, then right-clicks the row for its menu
				Click("UtilMetaParameter", "Rename");
				grid.EditingControl.Text = "Renamed " + name;
				Raise(grid, "OnCellMouseDown", new DataGridViewCellMouseEventArgs(0, grid.CurrentRow.Index, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
			});
			Assert.NotNull(m_fixture.Ui(() => Globals.Patch.MetaParameter_Get("Renamed " + name)));
			m_fixture.Ui(() => Click("UtilMetaParameter", "Remove"));
		}

		/// <summary>Clicks an item of a list's context menu (Import curve, ...).</summary>
		private static void MenuItem(DataGridView grid, string text)
		{
			grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(item => item.Text == text).PerformClick();
		}

		[Fact]
		public void AutomationCurveIsEditedExportedToHoudiniAndImported()
		{
			string chan = Path.Combine(m_fixture.Folder, "curves.chan");
			DataGridView grid = null;
			string name = null;
			float[] before = null;
			m_fixture.AnswerDialogs(null, () =>
			{
				m_fixture.Host.SelectModel("Retro");
				grid = Grid("m_pnlAutomationCurveList");
				Click("UtilAutomationCurve", "Add");
				name = grid.CurrentRow.Cells[0].Value.ToString();
				// Dragged from the list onto the A button of a slider
				GameSynthSliderPanel slider = AllControls(m_fixture.Host).OfType<GameSynthSliderPanel>().First(p => p.Visible);
				Raise(slider.AutomationCurveButton, "OnDragDrop", new DragEventArgs(new DataObject("AutomationCurve " + name), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
				before = Render();
			});

			// The editor draws the curve anew at random, and the render follows it
			m_fixture.AnswerDialogs(null, () => Click("UtilAutomationCurve", "Edit"), form =>
				Raise(Field<Control>(AllControls(form).OfType<GraphUtilityPanel>().First(), "m_btnRandom"), "OnClick"));
			Assert.NotEqual(before, m_fixture.Ui(() => Render()));

			// Mono's file dialog starts in the desktop folder, which a desktop session has
			Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Desktop"));
			m_fixture.AnswerDialogs(chan, () => MenuItem(grid, "Export curve"), form =>
			{
				// The curve is ticked in the list of channels
				object cell = AllControls(form).OfType<DataGridView>().First()[0, 0];
				cell.GetType().GetProperty("Checked").SetValue(cell, true);
			});
			Assert.True(File.Exists(chan));

			// The file's curves are listed; the one selected is added as a new curve
			m_fixture.Messages.Clear();
			m_fixture.AnswerDialogs(chan, () => MenuItem(grid, "Import curve"), form =>
				AllControls(form).OfType<DataGridView>().First().Rows[0].Selected = true);
			Assert.Empty(m_fixture.Messages);
			AutomationCurve imported = m_fixture.Ui(() => Globals.Patch.AutomationCurve_Get(grid.CurrentRow.Cells[0].Value.ToString()));
			Assert.NotEqual(name, imported.Name);
			// Read back frame by frame (and scaled to its range), it keeps the edited curve's shape
			foreach (float x in new[] { 0.1f, 0.3f, 0.5f, 0.7f, 0.9f })
				Assert.InRange(imported.Curve.GetYValue(x) - m_fixture.Ui(() => Globals.Patch.AutomationCurve_Get(name).Curve.GetYValue(x)), -0.15f, 0.15f);
		}

		[Fact]
		public void EventIsAddedAndRemovedAndControllersFormOpens()
		{
			string name = null;
			m_fixture.AnswerDialogs(null, () =>
			{
				m_fixture.Host.SelectModel("Modular");
				Click("UtilEvent", "Add");
				name = Grid("m_pnlEventList").CurrentRow.Cells[0].Value.ToString();
			});
			Assert.NotEqual(-1, m_fixture.Ui(() => Globals.Patch.Event_GetIndex(name)));
			m_fixture.Ui(() => Click("UtilEvent", "Remove"));
			Assert.Equal(-1, m_fixture.Ui(() => Globals.Patch.Event_GetIndex(name)));

			// "Assign controllers" of the meta-parameter list opens the controller configuration
			Form shown = null;
			m_fixture.Messages.Clear();
			m_fixture.AnswerDialogs(null, () => MenuItem(Grid("m_pnlMetaParameterList"), "Assign controllers"), form => shown = (Form)form);
			Assert.IsType<ControllerConfigurationForm>(shown);
			Assert.Empty(m_fixture.Messages);
		}
	}
}
