using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Data;
using GameSynth.Export.DSPSeriesExporter;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// The main window's bank command, its DSP series window (the T key) and the controller
	/// assignment, on patches made through the model selector.
	/// </summary>
	public class GameSynthCommandsTests : IClassFixture<GameSynthFixture>
	{
		private readonly GameSynthFixture m_fx;

		public GameSynthCommandsTests(GameSynthFixture fx)
		{
			m_fx = fx;
		}

		private static void Click(Control form, string button)
		{
			Raise(AllControls(form).First(c => c.Name == button), "OnClick");
		}

		/// <summary>Picks an entry of a context menu, as a click on it does.</summary>
		private static void Pick(ContextMenuStrip menu, string item)
		{
			Raise(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items.Cast<ToolStripItem>().First(i => i.Text == item)));
		}

		/// <summary>Runs the job and answers the form of type T that it shows, then closes it.</summary>
		private static void Answer<T>(Action job, Action<T> answer) where T : Form
		{
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) =>
			{
				T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (form != null)
				{
					timer.Stop();
					answer(form);
					form.Close();
				}
			};
			timer.Start();
			job();
			timer.Stop();
		}

		/// <summary>
		/// Runs a command and does 'job' in the dialog that it opens; a failure of the job is raised
		/// once the dialog is gone, where AnswerDialogs would try the dialog again. A failed dialog is
		/// disposed, as its own closing may fail on what the job left.
		/// </summary>
		private void InDialog(Action command, Action<Control> job)
		{
			Exception error = null;
			m_fx.AnswerDialogs(null, command, form =>
			{
				try
				{
					job(form);
				}
				catch (Exception e)
				{
					error = e;
					form.Dispose();
				}
			});
			if (error != null)
				throw new Exception("The job in the dialog failed", error);
		}

		/// <summary>Chooses a model and saves its new patch through Save As.</summary>
		private string SavedPatch(string model, string name)
		{
			string path = Path.Combine(m_fx.Folder, name + ".gspatch");
			m_fx.Ui(() => m_fx.Host.SelectModel(model));
			m_fx.AnswerDialogs(path, () => m_fx.Host.Command(MainForm.MainGroups.Project, (int)MainForm.ProjectButton.SaveAsPatch));
			Assert.True(File.Exists(path), path);
			return path;
		}

		[Fact]
		public void BankOfTwoPatchesIsSavedReopenedExportedAndItsPatchRendered()
		{
			m_fx.Messages.Clear();
			string impact = SavedPatch("Impact", "Hit");
			string whoosh = SavedPatch("Whoosh", "Wind");
			string bankPath = Path.Combine(m_fx.Folder, "Sounds.gsbank");
			string binaryPath = Path.Combine(m_fx.Folder, "Sounds.gsb");
			InDialog(() => m_fx.Host.Command(MainForm.MainGroups.Bank, (int)MainForm.BankButton.Bank), form =>
			{
				Click(form, "m_btnAddCurrent");
				m_fx.AnswerDialogs(impact, () => Click(form, "m_btnAddFiles"));
				m_fx.AnswerDialogs(bankPath, () => Click(form, "m_btnSave"));
			});
			Bank bank = new Bank();
			Assert.True(bank.Read(bankPath));
			Assert.Equal(new[] { whoosh, impact }, bank.PatchFilePaths);

			// Reopened, exported, and its first patch opened in the main window by a double-click
			InDialog(() => m_fx.Host.Command(MainForm.MainGroups.Bank, (int)MainForm.BankButton.Bank), form =>
			{
				Click(form, "m_btnClear");
				m_fx.AnswerDialogs(bankPath, () => Click(form, "m_btnLoad"));
				DataGridView grid = AllControls(form).OfType<DataGridView>().First();
				Assert.Equal(2, grid.Rows.Count);
				// Its rows are as tall as their cells, as the grid's AutoSizeRowsMode (AllCells) says
				Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(r.GetPreferredHeight(r.Index, DataGridViewAutoSizeRowMode.AllCells, true), r.Height));
				m_fx.AnswerDialogs(binaryPath, () => Click(form, "m_btnExport"));
				Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(1, 0));
			});
			// The platform's run-time authorization stays in force: the program refuses the export itself
			Assert.StartsWith("Export for the PC platform is not possible on this machine.", Assert.Single(m_fx.Messages));
			Assert.False(File.Exists(binaryPath));
			Assert.Equal(whoosh, m_fx.Ui(() => Globals.Patch.Path));

			string wave = Path.Combine(m_fx.Folder, "Whoosh.wav");
			m_fx.AnswerDialogs(null, () => m_fx.Host.Command(MainForm.MainGroups.Export, (int)MainForm.ExportButton.Rendering), form =>
				m_fx.AnswerDialogs(wave, () => Click(form, "m_btnRender")));
			GameSynthFixture.AssertWave(wave);
		}

		[Fact]
		public void DspSeriesPatchWithParametersAndTargetsIsDrawnSavedAndTested()
		{
			m_fx.Messages.Clear();
			SavedPatch("Impact", "Knock");
			string dspPath = Path.Combine(m_fx.Folder, "Series.dsppatch");
			bool drawn = false;
			InDialog(() => m_fx.Host.Key(Keys.T), form =>
			{
				TreeView tree = AllControls(form).OfType<TreeView>().First();
				TreeNode section = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Tag is DSPSection);
				tree.SelectedNode = section;
				Pick(section.ContextMenuStrip, "Add DSP Parameter");
				Pick(section.ContextMenuStrip, "Add DSP Parameter");
				// Each parameter needs a target; the second gets two
				foreach (TreeNode parameter in new[] { section.Nodes[0], section.Nodes[1], section.Nodes[1] })
				{
					tree.SelectedNode = parameter;
					Pick(parameter.ContextMenuStrip, "Add Target Parameter");
				}
				Assert.Equal(2, AllControls(form).OfType<DataGridView>().First(g => g.Name == "m_gridParams").Rows.Count);
				Assert.Equal(2, AllControls(form).OfType<DataGridView>().First(g => g.Name == "m_gridTargets").Rows.Count);
				// The linear drawing pad, drawn on in the test window
				AllControls(form).OfType<GameSynth.Controls.GameSynthComboBox>().First(c => c.Name == "m_cbDrawingMode").SelectedIndex = (int)DSPDrawingPad.PadMode.Linear;
				m_fx.AnswerDialogs(dspPath, () => Click(form, "m_btnSave"));
				Answer<TestForm>(() => Click(form, "m_btnTest"), test =>
				{
					System.Drawing.Point at = test.Patch.DrawingPad.Position;
					Raise(test, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X + 20, at.Y + 20, 0));
					Raise(test, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, at.X + 200, at.Y + 150, 0));
					Raise(test, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X + 200, at.Y + 150, 0));
					drawn = test.Patch.DrawingPad.HasCurve();
				});
			});
			Assert.Empty(m_fx.Messages);
			Assert.True(drawn);
			DSPPatch saved = new DSPPatch();
			string readError;
			Assert.True(saved.Read(dspPath, out readError), readError);
			Assert.Equal(new[] { "param", "param 2" }, saved.Sections[0].DSPParameters.Select(p => p.Name));
			Assert.Equal(new[] { 1, 2 }, saved.Sections[0].DSPParameters.Select(p => p.Targets.Count));
			Assert.Equal(DSPDrawingPad.PadMode.Linear, saved.DrawingPad.Mode);
		}

		[Fact]
		public void DspSeriesPatchIsKeptWhenAFileFailsToLoad()
		{
			m_fx.Messages.Clear();
			SavedPatch("Impact", "Tap");
			string brokenPath = Path.Combine(m_fx.Folder, "Broken.dsppatch");
			File.WriteAllText(brokenPath, "<Other />");
			string dspPath = Path.Combine(m_fx.Folder, "Kept.dsppatch");
			InDialog(() => m_fx.Host.Key(Keys.T), form =>
			{
				TreeView tree = AllControls(form).OfType<TreeView>().First();
				TreeNode section = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Tag is DSPSection);
				tree.SelectedNode = section;
				Pick(section.ContextMenuStrip, "Add DSP Parameter");
				tree.SelectedNode = section.Nodes[0];
				Pick(section.Nodes[0].ContextMenuStrip, "Add Target Parameter");
				AllControls(form).OfType<GameSynth.Controls.GameSynthComboBox>().First(c => c.Name == "m_cbDrawingMode").SelectedIndex = (int)DSPDrawingPad.PadMode.Linear;
				m_fx.AnswerDialogs(brokenPath, () => Click(form, "m_btnLoad"));
				m_fx.AnswerDialogs(dspPath, () => Click(form, "m_btnSave"));
			});
			Assert.StartsWith("The file '" + brokenPath + "' is not a DSP Series patch file", Assert.Single(m_fx.Messages));
			DSPPatch saved = new DSPPatch();
			string readError;
			Assert.True(saved.Read(dspPath, out readError), readError);
			Assert.Equal(new[] { "param" }, saved.Sections[0].DSPParameters.Select(p => p.Name));
			Assert.Equal(DSPDrawingPad.PadMode.Linear, saved.DrawingPad.Mode);
		}

		[Fact]
		public void DspSeriesWindowOpensOnAWhooshWhoseReferencedPatchIsMissing()
		{
			m_fx.Messages.Clear();
			SavedPatch("Whoosh", "Gust");
			// The patch that the whoosh refers to has since been moved away
			Patch whoosh = m_fx.Ui(() => Globals.Patch);
			object referenced = m_fx.Ui(() => whoosh.Parameter_GetValue("Patch"));
			m_fx.Ui(() => whoosh.Parameter_SetValue(whoosh.Parameter_GetIndex("Patch"), Path.Combine(m_fx.Folder, "Moved.gspatch")));
			IEnumerable<object> targets = null;
			try
			{
				InDialog(() => m_fx.Host.Key(Keys.T), form =>
					targets = AllControls(form).OfType<DataGridView>().First(g => g.Name == "m_gridTargets").Columns.OfType<DataGridViewComboBoxColumn>().First().Items.Cast<object>().ToList());
			}
			finally
			{
				m_fx.Ui(() => whoosh.Parameter_SetValue(whoosh.Parameter_GetIndex("Patch"), referenced));
			}
			Assert.Empty(m_fx.Messages);
			Assert.Contains("Whoosh Bypass", targets);
		}

		[Fact]
		public void ControllerIsAddedAndAssignedFromTheMetaParameterList()
		{
			m_fx.Ui(() => m_fx.Host.SelectModel("Impact"));
			InDialog(() => AllControls(m_fx.Host).Select(c => c.ContextMenuStrip).Where(m => m != null)
				.SelectMany(m => m.Items.Cast<ToolStripItem>()).First(i => i.Text == "Assign controllers").PerformClick(), form =>
			{
				Click(form, "m_btnAdd");
				// The input and the meta-parameter are picked in the editors that a click on their cells opens
				DataGridView grid = AllControls(form).OfType<DataGridView>().First();
				Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns["Input"].Index, 0));
				AllControls(grid).OfType<GameSynth.Controls.GameSynthComboBox>().Single().SelectedIndex = 7;
				Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns["Metaparameter"].Index, 0));
				AllControls(grid).OfType<GameSynth.Controls.GameSynthComboBox>().Single().SelectedIndex = 1;
				Click(form, "m_btnClose");
			});
			// The assignment reaches the patch when the dialog closes
			InputControl control = m_fx.Ui(() => Globals.Patch.InputControl_Get(0));
			Assert.Equal(1, m_fx.Ui(() => Globals.Patch.InputControl_GetNumber()));
			Assert.Equal("MIDI Keyboard", control.DeviceName);
			Assert.Equal(GameSynth.Input.MidiManager.Controllers[7], control.InputName);
			Assert.Equal("* Stop patch", control.MetaParameterName);
		}
	}
}
