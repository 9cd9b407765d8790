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

		[Fact]
		public void ModularPatchWiredWithTheMousePlaysAndRendersAndItsRandomRangesVaryTheRender()
		{
			ModuleInstance osc = null;
			m_fx.Ui(() =>
			{
				m_fx.Host.SelectModel("Modular");
				osc = AddModule("Oscillator", new PointF(100, 100));
				ModuleInstance mono = AddModule("Mono", new PointF(400, 100));
				ModuleInstance noise = AddModule("Noise", new PointF(100, 300));
				// A wire dragged from the oscillator's output to the output's input
				Mouse("OnMouseDown", MouseButtons.Left, Plug(osc, osc.Module.Outputs["output"]));
				Mouse("OnMouseMove", MouseButtons.Left, Plug(mono, mono.Module.Inputs["input"]));
				Mouse("OnMouseUp", MouseButtons.Left, Plug(mono, mono.Module.Inputs["input"]));
				RightClick(noise.Position + new SizeF(20, 30), "m_cmsModule", "Delete");
				Assert.Equal(new[] { "Oscillator", "Mono" }, ((ModularPatch)Globals.Patch).ModuleInstances.Values.Select(m => m.Module.Name));
				Assert.Single(((ModularPatch)Globals.Patch).Wires);
				m_fx.Host.PerformPlayButtonClick();
			});
			Thread.Sleep(500);
			m_fx.Ui(() =>
			{
				Assert.True(Globals.Patch.IsPlaying);
				m_fx.Host.PerformPlayButtonClick();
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
		}
	}
}
