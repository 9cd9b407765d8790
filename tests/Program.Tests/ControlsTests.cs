using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Controls;
using GameSynth.Data;
using Xunit;
using static Program.Tests.FormTools;

namespace Program.Tests
{
	/// <summary>
	/// The themed controls through GameSynthMessageBox, the dialog that builds its buttons from
	/// GameSynthButton kinds: the user's press is answered by the matching result, and the button
	/// draws its kind's image and its focus outline.
	/// </summary>
	public class ControlsTests
	{
		/// <summary>
		/// Shows a message box on a UI thread of its own and, once it is up, hands its form to
		/// the given action (which presses a button); returns what Show returned.
		/// </summary>
		private static DialogResult ShowAndAct(GameSynthMessageBox.Buttons buttons, Action<Form> act)
		{
			DialogResult result = DialogResult.None;
			OnUiThread(() =>
			{
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 100;
				timer.Tick += (s, e) =>
				{
					foreach (Form form in Application.OpenForms)
					{
						if (form.Visible && form.Controls.Count > 0)
						{
							timer.Stop();
							act(form);
							return;
						}
					}
				};
				timer.Start();
				result = GameSynthMessageBox.Show("Replace the file?", "Question", buttons, GameSynthMessageBox.Types.Question);
				timer.Dispose();
			}, 30, "the message box did not close");
			return result;
		}

		private static GameSynthButton FindButton(Form form, GameSynthButton.ButtonKind kind)
		{
			foreach (Control c in form.Controls)
			{
				GameSynthButton b = c as GameSynthButton;
				if (b != null && b.Kind == kind)
					return b;
			}
			return null;
		}

		[Fact]
		public void MessageBoxReturnsTheResultOfTheButtonPressed()
		{
			DialogResult result = ShowAndAct(GameSynthMessageBox.Buttons.YesNo, form => FindButton(form, GameSynthButton.ButtonKind.No).PerformClick());

			Assert.Equal(DialogResult.No, result);
		}

		[Fact]
		public void FocusedButtonDrawsItsImageAndFocusOutline()
		{
			Bitmap drawn = null;
			Bitmap image = null;
			Color focusColor = Color.Empty;
			ShowAndAct(GameSynthMessageBox.Buttons.OkCancel, form =>
			{
				// The box focuses its rightmost button, Cancel.
				GameSynthButton cancel = FindButton(form, GameSynthButton.ButtonKind.Cancel);
				cancel.Focus();
				image = new Bitmap(cancel.ForeNomalImage);
				focusColor = cancel.FocusedRectangleColor;
				drawn = new Bitmap(cancel.Width, cancel.Height);
				cancel.DrawToBitmap(drawn, new Rectangle(Point.Empty, cancel.Size));
				cancel.PerformClick();
			});

			Assert.Equal(image.Size, drawn.Size);
			Assert.Equal(image.GetPixel(image.Width / 2, image.Height / 2).ToArgb(), drawn.GetPixel(drawn.Width / 2, drawn.Height / 2).ToArgb());
			Assert.Equal(focusColor.ToArgb(), drawn.GetPixel(0, 0).ToArgb());
		}

		/// <summary>
		/// Clicks a browse button of the settings dialog and, once the folder dialog it opens is
		/// up, hands that dialog to the given action (which answers it).
		/// </summary>
		private static void BrowseAndAnswer(Button browse, Action<Form> act)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !(f is SettingsForm));
				if (dialog != null)
				{
					timer.Stop();
					act(dialog);
				}
			};
			timer.Start();
			browse.PerformClick();
			timer.Dispose();
		}

		[Fact]
		public void SettingsBrowseButtonPutsTheFolderChosenInTheDialogIntoItsTextBox()
		{
			string folder = Path.Combine(Path.GetTempPath(), "controls_browse_" + Guid.NewGuid().ToString("N"));
			string patches = Directory.CreateDirectory(Path.Combine(folder, "Patches")).FullName;
			string[] texts = new string[3];
			OnUiThread(() =>
			{
				Globals.Settings = new Settings();
				Globals.Settings.PatchPath = folder;
				Globals.ModelsInfo = new System.Collections.Generic.List<GameSynth.Data.ModelInformation>();
				using (SettingsForm settings = new SettingsForm())
				{
					settings.Show();
					Control text = settings.Controls["m_txtPatchPath"];
					Button browse = (Button)settings.Controls["m_btnBrowsePatchPath"];
					// OK at once keeps the folder the dialog started in, the one in the box.
					BrowseAndAnswer(browse, dialog => dialog.AcceptButton.PerformClick());
					texts[0] = text.Text;
					// Mono's tree does not open at the start folder, so the sub-folder is reached from the root.
					BrowseAndAnswer(browse, dialog =>
					{
						TreeView tree = dialog.Controls.OfType<TreeView>().Single();
						TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => (string)n.Tag == "MyComputer://");
						node.Expand();
						node = node.Nodes.Cast<TreeNode>().First(n => (string)n.Tag == "/");
						foreach (string name in patches.Split(Path.DirectorySeparatorChar).Skip(1))
						{
							node.Expand();
							node = node.Nodes.Cast<TreeNode>().First(n => n.Text == name);
						}
						tree.SelectedNode = node;
						dialog.AcceptButton.PerformClick();
					});
					texts[1] = text.Text;
					BrowseAndAnswer(browse, dialog => dialog.CancelButton.PerformClick());
					texts[2] = text.Text;
				}
			}, 60, "the folder dialog did not close");
			Directory.Delete(folder, true);

			Assert.Equal(new[] { folder, patches, patches }, texts);
		}

		/// <summary>
		/// A check box of the settings dialog clicked with the mouse changes its state and, with the
		/// mouse still over it, shows the hot image of the new state.
		/// </summary>
		[Fact]
		public void SettingsCheckBoxClickedWithTheMouseShowsItsNewStateHot()
		{
			bool[] shown = new bool[2];
			OnUiThread(() =>
			{
				Globals.Settings = new Settings();
				Globals.ModelsInfo = new System.Collections.Generic.List<GameSynth.Data.ModelInformation>();
				using (SettingsForm settings = new SettingsForm())
				{
					settings.Show();
					GameSynthCheckBox box = (GameSynthCheckBox)settings.Controls.Find("m_chkAutoPlayPreset", true).Single();
					bool before = box.Checked;
					Raise(box, "OnMouseEnter");
					// The left button's down and up messages, as the box's window receives them
					foreach (int message in new[] { 0x201, 0x202 })
					{
						Message m = Message.Create(box.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), (IntPtr)((3 << 16) | 3));
						box.WindowTarget.OnMessage(ref m);
					}
					shown[0] = box.Checked != before;
					shown[1] = box.Image == (box.Checked ? box.ForeCheckedHot : box.ForeUncheckedHot);
				}
			}, 30, "the settings dialog did not close");

			Assert.Equal(new[] { true, true }, shown);
		}

		/// <summary>
		/// Curves of the Houdini export dialog ticked with the mouse over the middle of their cells,
		/// where the base check box lies, are each ticked once and all exported.
		/// </summary>
		[Fact]
		public void HoudiniExportCurvesClickedOverTheBaseCheckBoxAreExported()
		{
			string[] exported = null;
			OnUiThread(() =>
			{
				Globals.Settings = new Settings();
				Globals.Patch = new RetroPatch();
				foreach (string name in new[] { "Rise", "Fall" })
					Globals.Patch.AutomationCurve_Add(new AutomationCurve() { Name = name, Duration = 1f, Curve = new Curve() { Data = new[] { new PointF(0f, 0f), new PointF(1f, 1f) } } });
				// As the automation curve dialog's Save to a .chan or .clip file opens it
				using (HoudiniExportSettingForm form = new HoudiniExportSettingForm() { CurveNames = Globals.Patch.AutomationCurve_GetNames(), SingleCheckMode = false })
				{
					form.Show();
					DataGridView grid = (DataGridView)form.Controls["m_dgvChannels"];
					for (int row = 0; row < 2; row++)
					{
						// The left button's down and up messages at the centre of the base check box
						Rectangle box = grid[0, row].ContentBounds;
						box.Offset(grid.GetCellDisplayRectangle(0, row, false).Location);
						foreach (int message in new[] { 0x201, 0x202 })
						{
							Message m = Message.Create(grid.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), (IntPtr)(((box.Top + box.Height / 2) << 16) | (box.Left + box.Width / 2)));
							grid.WindowTarget.OnMessage(ref m);
						}
					}
					((Button)form.Controls["m_btnOk"]).PerformClick();
					exported = form.ChannelFile.Channels.Select(c => c.Name).ToArray();
				}
			}, 30, "the Houdini export dialog did not close");

			Assert.Equal(new[] { "Rise", "Fall" }, exported);
		}
	}
}
