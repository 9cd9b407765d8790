using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Controls.Editor.HelperControl;
using GameSynth.Data.Patches.Modular;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// The Modular and Retro models chosen through the selector and used with the mouse on their
	/// patching panel and sketch pad, then played, rendered, saved and opened from the main window.
	/// </summary>
	public class GameSynthModularRetroTests : IClassFixture<GameSynthFixture>, IDisposable
	{
		private readonly GameSynthFixture m_fx;
		private readonly List<Exception> m_uiErrors = new List<Exception>();

		public GameSynthModularRetroTests(GameSynthFixture fixture)
		{
			m_fx = fixture;
			// An exception that a paint throws on the UI thread is recorded, where with no
			// handler Mono's window would close
			m_fx.Ui(() => Application.ThreadException += RecordUiError);
		}

		private void RecordUiError(object sender, ThreadExceptionEventArgs e)
		{
			m_uiErrors.Add(e.Exception);
		}

		public void Dispose()
		{
			m_fx.Ui(() => Application.ThreadException -= RecordUiError);
			Assert.Empty(m_uiErrors);
		}

		private ModularPatchingPanel Panel()
		{
			return AllControls(m_fx.Host).OfType<ModularPatchingPanel>().First();
		}

		/// <summary>A mouse event at a point of the patch, with the cursor there as the panel's handlers read it.</summary>
		private void Mouse(string handler, MouseButtons button, PointF patchPoint)
		{
			ModularPatchingPanel panel = Panel();
			Cursor.Position = panel.GetModuleScreenPoint(patchPoint);
			Point client = panel.PointToClient(Cursor.Position);
			Raise(panel, handler, new MouseEventArgs(button, 1, client.X, client.Y, 0));
		}

		/// <summary>Right-clicks at a point of the patch and clicks the item of the menu that opens (a sub-item when 'sub' is given).</summary>
		private void RightClick(PointF patchPoint, string menu, string item, string sub = null)
		{
			Mouse("OnMouseDown", MouseButtons.Right, patchPoint);
			ContextMenuStrip strip = (ContextMenuStrip)typeof(ModularPatchingPanel).GetField(menu, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Panel());
			ToolStripMenuItem clicked = strip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == item);
			if (sub != null)
				clicked = clicked.DropDownItems.OfType<ToolStripMenuItem>().SelectMany(c => c.DropDownItems.OfType<ToolStripMenuItem>()).First(i => i.Text == sub);
			clicked.PerformClick();
			strip.Close();
		}

		private ModuleInstance AddModule(string name, PointF at)
		{
			ModularPatch patch = (ModularPatch)Globals.Patch;
			List<Guid> before = patch.ModuleInstances.Keys.ToList();
			RightClick(at, "m_cmsEdit", "Add module", name);
			return patch.ModuleInstances.Values.First(m => !before.Contains(m.ID));
		}

		private static PointF Plug(ModuleInstance module, ModulePlug plug)
		{
			RectangleF bounds = module.GetBounds();
			return new PointF(bounds.Left + bounds.Width * plug.Position.X, bounds.Top + bounds.Height * plug.Position.Y);
		}

		/// <summary>Renders one file through the render command and returns its samples' bytes.</summary>
		private byte[] Render(string name)
		{
			string path = Path.Combine(m_fx.Folder, name + ".wav");
			// The render button's own dialogs are answered by a second AnswerDialogs, as the first
			// one's timer does not tick again while it fills a dialog
			m_fx.AnswerDialogs(path, () => m_fx.Host.Key(Keys.Control | Keys.R), form =>
			{
				if (form is RenderSettingsForm)
					m_fx.AnswerDialogs(path, () => AllControls(form).OfType<Button>().First(b => b.Name == "m_btnRender").PerformClick());
			});
			GameSynthFixture.AssertWave(path);
			return File.ReadAllBytes(path).Skip(44).ToArray();
		}

		/// <summary>A new Modular patch of an Oscillator wired to a Mono output with the patching panel's mouse.</summary>
		private ModuleInstance NewOscillatorIntoOutput()
		{
			m_fx.AnswerDialogs(null, () =>
			{
				m_fx.Host.SelectModel("Modular");
				m_fx.Host.Key(Keys.Control | Keys.N);
			});
			return m_fx.Ui(() =>
			{
				ModuleInstance osc = AddModule("Oscillator", new PointF(100, 100));
				ModuleInstance mono = AddModule("Mono", new PointF(400, 100));
				// A wire dragged from the oscillator's output to the output's input
				Mouse("OnMouseDown", MouseButtons.Left, Plug(osc, osc.Module.Outputs["output"]));
				Mouse("OnMouseMove", MouseButtons.Left, Plug(mono, mono.Module.Inputs["input"]));
				Mouse("OnMouseUp", MouseButtons.Left, Plug(mono, mono.Module.Inputs["input"]));
				return osc;
			});
		}

		private void AssertPlayingThenStop()
		{
			Assert.Equal(Playback.Mode.Synth, Globals.Playback.EngineMode);
			m_fx.Host.PerformPlayButtonClick();
		}

		/// <summary>
		/// Modules added, wired and removed with the patching panel's mouse paint, play (with the
		/// play button, and with the space key, which leaves the edits marked unsaved) and render;
		/// random ranges vary the render, and the saved patch dropped on the model selector plays.
		/// </summary>
		[Fact]
		public void ModularPatchWiredWithTheMousePlaysAndRendersAndItsRandomRangesVaryTheRender()
		{
			ModuleInstance osc = NewOscillatorIntoOutput();
			m_fx.Ui(() =>
			{
				ModuleInstance noise = AddModule("Noise", new PointF(100, 300));
				RightClick(noise.Position + new SizeF(20, 30), "m_cmsModule", "Delete");
				Assert.Equal(new[] { "Oscillator", "Mono" }, ((ModularPatch)Globals.Patch).ModuleInstances.Values.Select(m => m.Module.Name));
				Assert.Single(((ModularPatch)Globals.Patch).Wires);
				m_fx.Host.PerformPlayButtonClick();
				AssertPlayingThenStop();
				m_fx.Host.Key(Keys.Space);
				Assert.True(Globals.Patch.IsModified);
				AssertPlayingThenStop();
			});
			byte[] plain = Render("plain");
			Assert.Contains(plain, b => b != 0);
			Assert.Equal(plain, Render("again"));
			// Random ranges added to the oscillator, which a right-click selects
			m_fx.Ui(() =>
			{
				RightClick(osc.Position + new SizeF(20, 30), "m_cmsModule", "Copy");
				RightClick(new PointF(300, 400), "m_cmsEdit", "Add random ranges");
			});
			Assert.NotEqual(plain, Render("varied"));

			// Saved, then dropped on the model selector, which opens the patch and plays it
			string file = Path.Combine(m_fx.Folder, "modular.gspatch");
			m_fx.Ui(() => RightClick(new PointF(300, 400), "m_cmsEdit", "Deselect all"));
			m_fx.AnswerDialogs(file, () => m_fx.Host.Key(Keys.Control | Keys.S));
			m_fx.Ui(() =>
			{
				DataObject data = new DataObject(DataFormats.FileDrop, new[] { file });
				Raise(AllControls(m_fx.Host).OfType<GameSynth.Controls.SoundModelSelectorV2>().First(), "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Move));
				AssertPlayingThenStop();
			});
		}

		/// <summary>A module selected with the patching panel's mouse shows its parameter controls, which change the sound.</summary>
		[Fact]
		public void ModularModuleSelectedWithTheMouseShowsParameterControlsThatChangeTheSound()
		{
			ModuleInstance osc = NewOscillatorIntoOutput();
			byte[] before = Render("frequency-before");
			m_fx.Ui(() =>
			{
				Mouse("OnMouseDown", MouseButtons.Left, osc.Position + new SizeF(20, 30));
				Mouse("OnMouseUp", MouseButtons.Left, osc.Position + new SizeF(20, 30));
				AllControls(m_fx.Host).OfType<GameSynth.Controls.Editor.GameSynthSliderPanel>().Single(p => p.ParameterName == "Frequency").SetRealValue(440);
			});
			Assert.NotEqual(before, Render("frequency-after"));
		}

		/// <summary>
		/// Nodes of an Envelope module moved with the arrow keys in its envelope dialog keep their
		/// order: a node stepped left, then its left neighbour stepped right, stops at it.
		/// </summary>
		[Fact]
		public void ModularEnvelopeNodesMovedWithTheArrowKeysKeepTheirOrder()
		{
			m_fx.AnswerDialogs(null, () =>
			{
				m_fx.Host.SelectModel("Modular");
				m_fx.Host.Key(Keys.Control | Keys.N);
			});
			ModuleInstance envelope = m_fx.Ui(() =>
			{
				ModuleInstance added = AddModule("Envelope", new PointF(100, 100));
				Mouse("OnMouseDown", MouseButtons.Left, added.Position + new SizeF(20, 30));
				Mouse("OnMouseUp", MouseButtons.Left, added.Position + new SizeF(20, 30));
				return added;
			});
			Control view = m_fx.Ui(() => AllControls(m_fx.Host).OfType<GameSynth.Controls.Editor.GameSynthEnvelopeModulePanel>().Single().Controls["m_pnlView"]);
			m_fx.AnswerDialogs(null, () => Raise(view, "OnClick"), form =>
			{
				var grid = AllControls(form).OfType<GameSynth.Controls.EnvelopeModuleEditor.EnvelopeModuleGridView>().Single();
				RectangleF area = (RectangleF)grid.GetType().GetField("m_rectDrawingArea", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
				// A click on a node selects it, then each key press steps it by 1% of the width
				Action<int, Keys, int> move = (node, key, presses) =>
				{
					PointF at = grid.EnvelopeData[node];
					MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)(area.X + area.Width * at.X), (int)(area.Y + area.Height * (1 - at.Y)), 0);
					Raise(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, 0));
					Raise(grid, "OnMouseDown", e);
					Raise(grid, "OnMouseUp", e);
					for (int i = 0; i < presses; i++)
						Raise(grid, "OnKeyDown", new KeyEventArgs(key));
				};
				// The default nodes lie 1/29 of the width apart
				move(11, Keys.Left, 2);
				move(10, Keys.Right, 3);
			});
			List<PointF> points = m_fx.Ui(() => ((GameSynth.Data.EnvelopeParameter)envelope.Module.Parameters["Envelope"]).Envelope);
			Assert.Equal(points.Select(p => p.X).OrderBy(x => x), points.Select(p => p.X));
		}

		/// <summary>A Whoosh patch that plays a saved Modular patch opens again after that Modular patch was moved away.</summary>
		[Fact]
		public void WhooshPatchOpensAfterTheModularPatchItPlaysWasMoved()
		{
			string played = Path.Combine(m_fx.Folder, "played.gspatch");
			string whoosh = Path.Combine(m_fx.Folder, "player.gspatch");
			NewOscillatorIntoOutput();
			m_fx.AnswerDialogs(played, () => m_fx.Host.Key(Keys.Control | Keys.S));
			m_fx.AnswerDialogs(null, () =>
			{
				m_fx.Host.SelectModel("Whoosh");
				m_fx.Host.Key(Keys.Control | Keys.N);
			});
			m_fx.Ui(() =>
			{
				// The deflectors' "Patch" mode, with the Modular patch chosen in its file box
				Control section = AllControls(m_fx.Host).First(c => c.Name == "m_sectionDeflectors");
				((RadioButton)section.Controls.Find("m_radioPatch", true).Single()).Checked = true;
				AllControls(section).OfType<GameSynth.Controls.Editor.GameSynthStringPanel>().Single().Text = played;
			});
			m_fx.AnswerDialogs(whoosh, () => m_fx.Host.Key(Keys.Control | Keys.S));
			File.Move(played, played + ".moved");
			m_fx.Messages.Clear();
			m_fx.AnswerDialogs(whoosh, () => m_fx.Host.Key(Keys.Control | Keys.O));
			Assert.Empty(m_fx.Messages);
			Assert.Equal(whoosh, m_fx.Ui(() => Globals.Patch.Path));
		}

		/// <summary>A stroke drawn with the mouse, at the mouse's own pace, is opened as it was saved and renders the same.</summary>
		[Fact]
		public void RetroStrokeSavedAndOpenedComesBackTheSameAndRendersTheSame()
		{
			string file = Path.Combine(m_fx.Folder, "retro.gspatch");
			int[] drawn = null;
			m_fx.Ui(() =>
			{
				m_fx.Host.SelectModel("Retro");
				Control pad = AllControls(m_fx.Host).First(c => c.Name == "m_pnlStroke");
				Raise(pad, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 100, 0));
				for (int i = 1; i <= 53; i++)
				{
					Thread.Sleep(7);
					Raise(pad, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 20 + i * 6, 100 + (int)(60 * Math.Sin(i / 6.0)), 0));
				}
				Raise(pad, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20 + 53 * 6, 100, 0));
				drawn = ((GameSynth.Data.RetroPatch)Globals.Patch).Ink.Strokes[0].GetPacketData();
			});
			byte[] before = Render("retro-before");
			m_fx.AnswerDialogs(file, () => m_fx.Host.Key(Keys.Control | Keys.S));
			m_fx.AnswerDialogs(file, () => m_fx.Host.Key(Keys.Control | Keys.O));
			int[] opened = m_fx.Ui(() => ((GameSynth.Data.RetroPatch)Globals.Patch).Ink.Strokes[0].GetPacketData());
			Assert.Equal(drawn, opened);
			Assert.Equal(before, Render("retro-opened"));
		}
	}
}
