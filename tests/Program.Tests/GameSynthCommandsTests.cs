using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Data;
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

		/// <summary>Chooses a model and saves its new patch through Save As.</summary>
		private string SavedPatch(string model)
		{
			string path = Path.Combine(m_fx.Folder, model + ".gspatch");
			m_fx.Ui(() => m_fx.Host.SelectModel(model));
			m_fx.AnswerDialogs(path, () => m_fx.Host.Command(MainForm.MainGroups.Project, (int)MainForm.ProjectButton.SaveAsPatch));
			Assert.True(File.Exists(path), path);
			return path;
		}

		[Fact]
		public void BankOfTwoPatchesIsSavedReopenedExportedAndItsPatchRendered()
		{
			m_fx.Messages.Clear();
			string impact = SavedPatch("Impact");
			string whoosh = SavedPatch("Whoosh");
			string bankPath = Path.Combine(m_fx.Folder, "Sounds.gsbank");
			string binaryPath = Path.Combine(m_fx.Folder, "Sounds.gsb");
			m_fx.AnswerDialogs(null, () => m_fx.Host.Command(MainForm.MainGroups.Bank, (int)MainForm.BankButton.Bank), form =>
			{
				Click(form, "m_btnAddCurrent");
				m_fx.AnswerDialogs(impact, () => Click(form, "m_btnAddFiles"));
				m_fx.AnswerDialogs(bankPath, () => Click(form, "m_btnSave"));
			});
			Bank bank = new Bank();
			Assert.True(bank.Read(bankPath));
			Assert.Equal(new[] { whoosh, impact }, bank.PatchFilePaths);

			// Reopened, exported, and its first patch opened in the main window by a double-click
			m_fx.AnswerDialogs(null, () => m_fx.Host.Command(MainForm.MainGroups.Bank, (int)MainForm.BankButton.Bank), form =>
			{
				Click(form, "m_btnClear");
				m_fx.AnswerDialogs(bankPath, () => Click(form, "m_btnLoad"));
				DataGridView grid = AllControls(form).OfType<DataGridView>().First();
				Assert.Equal(2, grid.Rows.Count);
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
	}
}
