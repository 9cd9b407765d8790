using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Controls;
using Xunit;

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
			Exception error = null;
			Thread ui = new Thread(() =>
			{
				try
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
				}
				catch (Exception e) { error = e; }
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			Assert.True(ui.Join(TimeSpan.FromSeconds(30)), "the message box did not close");
			if (error != null)
				throw error;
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
	}
}
