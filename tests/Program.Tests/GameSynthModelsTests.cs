using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	public class GameSynthModelsTests : IClassFixture<GameSynthFixture>
	{
		private readonly GameSynthFixture m_fx;

		public GameSynthModelsTests(GameSynthFixture fx)
		{
			m_fx = fx;
		}

		/// <summary>Chooses the model through the selector; the messages it shows are kept in Messages.</summary>
		private void Select(string model)
		{
			m_fx.Messages.Clear();
			m_fx.AnswerDialogs(null, () => m_fx.Host.SelectModel(model));
		}

		/// <summary>Drags the mouse across the sketch pad from left to right, as the user draws a stroke.</summary>
		private void DrawStroke()
		{
			Control pad = m_fx.Ui(() => AllControls(m_fx.Host).OfType<SketchPadControl>().First().StrokePanel);
			Size size = m_fx.Ui(() => pad.ClientSize);
			for (int i = 0; i <= 20; i++)
			{
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, size.Width * (i + 2) / 24, size.Height / 2, 0);
				m_fx.Ui(() => Raise(pad, i == 0 ? "OnMouseDown" : "OnMouseMove", e));
				Thread.Sleep(40);
			}
			m_fx.Ui(() => Raise(pad, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, size.Width * 22 / 24, size.Height / 2, 0)));
		}

		/// <summary>
		/// Presses Space once the sound of the stroke drawn has ended, and presses it again to stop
		/// after 'stopAfter' ms of playing, unless the patch has played to its end by then.
		/// </summary>
		private void Play(int stopAfter)
		{
			for (int i = 0; i < 100 && Globals.Playback.EngineMode != Playback.Mode.Idle; i++)
				Thread.Sleep(50);
			m_fx.Ui(() => m_fx.Host.Key(Keys.Space));
			for (int i = 0; i < 40 && !Globals.Patch.IsPlaying; i++)
				Thread.Sleep(50);
			for (int i = 0; i < stopAfter / 50 && Globals.Patch.IsPlaying; i++)
				Thread.Sleep(50);
			if (Globals.Patch.IsPlaying)
				m_fx.Ui(() => m_fx.Host.Key(Keys.Space));
		}

		/// <summary>Renders through the render command (Ctrl+R) into the given file, at the dialog's settings.</summary>
		private void Render(string path)
		{
			// The settings dialog's Render button opens the next dialogs, answered while it waits in them
			m_fx.AnswerDialogs(path, () => m_fx.Host.Key(Keys.Control | Keys.R), form =>
			{
				Button render = AllControls(form).OfType<Button>().FirstOrDefault(b => b.Name == "m_btnRender");
				if (render != null)
					m_fx.AnswerDialogs(path, render.PerformClick);
			});
		}

		[Fact]
		public void FootstepsAndParticlesPlayAndRenderTheirStrokes()
		{
			// Each play runs longer before it is stopped; a bitmap disposed while drawn kills the process
			Select("Footsteps");
			DrawStroke();
			for (int i = 0; i < 10; i++)
				Play(i * 100);
			string path = Path.Combine(m_fx.Folder, "footsteps.wav");
			Render(path);
			GameSynthFixture.AssertWave(path);

			// Particles plays the footsteps as its sample
			Select("Particles");
			Button add = m_fx.Ui(() => AllControls(m_fx.Host).OfType<GameSynthSampleListPanel>().First().Controls.Find("m_btnAdd", true).OfType<Button>().First());
			m_fx.AnswerDialogs(path, add.PerformClick);
			DrawStroke();
			for (int i = 0; i < 9; i++)
				Play(i * 100);
			Assert.Empty(m_fx.Messages);
		}

		/// <summary>A sample clicked in the Particles list, then a new patch: a press on the emptied list still works.</summary>
		[Fact]
		public void ParticlesSampleListTakesAPressAfterANewPatchEmptiedIt()
		{
			string path = Path.Combine(m_fx.Folder, "particle.wav");
			Assert.Equal(WaveFile.Result.Success, new WaveFile(new float[4410], 44100, 1, 0).Write(path, 16));
			Select("Particles");
			GameSynthSampleListPanel list = m_fx.Ui(() => AllControls(m_fx.Host).OfType<GameSynthSampleListPanel>().First());
			m_fx.AnswerDialogs(path, m_fx.Ui(() => list.Controls.Find("m_btnAdd", true).OfType<Button>().First()).PerformClick);
			Control rows = m_fx.Ui(() => list.Controls.Find("m_pnlList", true).First());
			// The press takes the row under the cursor; a lone row sits at the bottom of the list
			Action press = () =>
			{
				Point at = new Point(10, rows.Height / 20 * 20 - 10);
				Cursor.Position = rows.PointToScreen(at);
				Raise(rows, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
				Raise(rows, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
			};
			m_fx.Ui(press);
			m_fx.AnswerDialogs(null, () => m_fx.Host.Key(Keys.Control | Keys.N));
			Assert.Empty(m_fx.Ui(() => list.SampleWeightDictionary));
			m_fx.Ui(press);
		}

		[Fact]
		public void FootstepsShowsTheSurfacePictureItIsChosenWith()
		{
			Select("Footsteps");
			Assert.Empty(m_fx.Messages);
			Assert.NotNull(m_fx.Ui(() => AllControls(m_fx.Host).OfType<SketchPadControl>().First().SketchPadPanelImage));
		}

		/// <summary>An effect entered in the VoiceFX rack and removed: Ctrl+Shift+Tab then starts again from the last panel.</summary>
		[Fact]
		public void VoiceFXRackTakesCtrlShiftTabAfterTheEnteredEffectIsRemoved()
		{
			Select("VoiceFX");
			m_fx.Ui(() =>
			{
				Control editor = AllControls(m_fx.Host).OfType<VoiceFXEditor>().First();
				DataGridView list = AllControls(editor).OfType<DataGridView>().First(g => g.Name == "m_dgvEffects");
				Control rack = AllControls(editor).First(c => c.Name == "m_pnlEffects");
				// A double-click on "Gain" in the effect list adds its panel to the rack
				int row = list.Rows.Cast<DataGridViewRow>().First(r => ((GameSynth.Controls.CustomDataGridViewItems.VoiceFXEffectCell)r.Cells[0]).Text == "Gain").Index;
				Control[] before = rack.Controls.Cast<Control>().ToArray();
				Raise(list, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, row));
				Control gain = rack.Controls.Cast<Control>().Except(before).Single();
				Raise(gain, "OnEnter", EventArgs.Empty);
				// Removed as the Delete key removes the panel that has the focus
				((GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.VoiceFXEffectPanelBase)gain).Remove();
				Assert.DoesNotContain(gain, rack.Controls.Cast<Control>());
				m_fx.Host.Key(Keys.Control | Keys.Shift | Keys.Tab);
			});
		}

		/// <summary>
		/// Two envelope nodes chosen with a rubber band in the VoiceFX envelope dialog and dragged by
		/// one of them: both end as far off as the cursor went.
		/// </summary>
		[Fact]
		public void VoiceFXEnvelopeDialogDragsTheSelectedNodesAsFarAsTheCursor()
		{
			Select("VoiceFX");
			m_fx.Ui(() =>
			{
				var panel = AllControls(m_fx.Host).OfType<GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.VoiceFXModulationEnvelopePanel>().First();
				List<PointF> nodes = (List<PointF>)panel.EnvelopeInstance.Parameters["Envelope"].Value;
				nodes.Clear();
				nodes.AddRange(new[] { new PointF(0f, 0.5f), new PointF(0.25f, 0.5f), new PointF(0.5f, 0.5f), new PointF(1f, 0.5f) });
				// A click on the envelope in the modulation row opens its dialog
				Raise(panel, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				VoiceFXEnvelopeSettingsForm form = Application.OpenForms.OfType<VoiceFXEnvelopeSettingsForm>().Single(f => f.EnvelopeInstance == panel.EnvelopeInstance);
				Control pad = AllControls(form).First(c => c.Name == "m_pnlEnvelope");
				// The nodes are drawn inside the pad, 6 px in from each edge
				float width = pad.Width - 12f, height = pad.Height - 12f;
				Func<float, float, Point> at = (x, y) => new Point((int)Math.Round(4.5f + width * x), (int)Math.Round(4.5f + height * (1f - y)));
				Action<string, Point> mouse = (handler, point) => Raise(pad, handler, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
				mouse("OnMouseDown", at(0.125f, 0.75f));
				mouse("OnMouseMove", at(0.625f, 0.25f));
				mouse("OnMouseUp", at(0.625f, 0.25f));
				Point grab = at(0.25f, 0.5f);
				mouse("OnMouseDown", grab);
				for (int i = 1; i <= 4; i++)
					mouse("OnMouseMove", new Point(grab.X + 10 * i, grab.Y + 8 * i));
				mouse("OnMouseUp", new Point(grab.X + 40, grab.Y + 32));
				((Button)AllControls(form).First(c => c.Name == "m_btnOk")).PerformClick();
				for (int i = 1; i <= 2; i++)
				{
					Assert.Equal(0.25f * i + 40 / width, nodes[i].X, 0.002);
					Assert.Equal(0.5f - 32 / height, nodes[i].Y, 0.002);
				}
			});
		}

		[Fact]
		public void ImpactShowsAPatchWithOneAnalysedModeAndKeepsThatMode()
		{
			// A patch whose sample analysis found a single mode (it carries its envelope) is shown, as on load
			Select("Impact");
			GameSynth.Data.ModesParameter modes = m_fx.Ui(() => (GameSynth.Data.ModesParameter)Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex("Resonant Modes")));
			m_fx.Ui(() =>
			{
				modes.Modes.Clear();
				modes.Modes.Add(new GameSynth.DSP.Mode(440f, 0.2f, 0.8f) { Envelope = new[] { new PointF(0f, 1f), new PointF(0.5f, 0f) } });
				AllControls(m_fx.Host).OfType<EditorBase>().First().ResetParameters(EditorBase.ResetSource.LoadPatch);
			});
			GameSynth.DSP.Mode mode = m_fx.Ui(() => modes.Modes.Single());
			Assert.Equal(440f, mode.Frequency, 3);
			Assert.Equal(0.2f, mode.Damping, 3);
			Assert.Equal(0.8f, mode.Amplitude, 3);
		}
	}
}
