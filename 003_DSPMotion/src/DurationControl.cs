/*
 * Asks the user for a duration and keeps it in a static field, so every instance shares one value,
 * read and set through Duration. On load the labels get localized text and the box shows the
 * current value. OK parses the box and shows an error dialog without closing when parsing fails or
 * the value is outside 0.1 to 60. Otherwise it closes the parent form with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_Motion
{
	public partial class DurationControl : UserControl
	{
		/// <summary>
		/// Static with a default of 1, so the value survives from one dialog to the next.
		/// </summary>
		static private float	m_duration = 1;
		public static float		Duration
		{
			get
			{
				return m_duration;
			}
			set
			{
				m_duration = value;	
			}
		}

		public DurationControl()
		{
			InitializeComponent();
		}

		private void DurationControl_Load(object sender, EventArgs e)
		{
			m_lblDurationMessage.Text		= TextManager.Get(MOText.RENDER_DURATION_MESSAGE);
			m_lblDurationTxt.Text			= TextManager.Get(MOText.RENDER_DURATION_TEXT);
			m_lblDurationUnit.Text			= TextManager.Get(MOText.RENDER_DURATION_UNIT);
			m_txtDuration.Text				= m_duration.ToString();
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Parses with the current culture. Empty or non-numeric text throws and ends in
				// the catch below.
				m_duration		= Convert.ToSingle(m_txtDuration.Text);
			}
			catch (Exception)
			{
				MOMessageBox mb						= new MOMessageBox(TextManager.Get(MOText.RENDER_DURATION_INVALID), MOMessageBox.ConfirmWindowButtons.OK);
				mb.Size = new Size(300, 100);

				DropShadowForm dsf					= new DropShadowForm(DropShadowForm.MessageType.Error, mb, TextManager.Get(MOText.ERROR));
				dsf.ShowDialog();
				return;
			}

			// Both bounds are inclusive: 0.1 and 60 pass, while 0.05 or 61 show the range message.
			// The parsed value is already in m_duration when this check runs.
			if (m_duration < 0.1f || m_duration > 60)
			{
				MOMessageBox mb						= new MOMessageBox(TextManager.Get(MOText.RENDER_DURATION_RANGE), MOMessageBox.ConfirmWindowButtons.OK);
				mb.Size = new Size(300, 100);

				DropShadowForm dsf					= new DropShadowForm(DropShadowForm.MessageType.Error, mb, TextManager.Get(MOText.ERROR));
				dsf.ShowDialog();
				return;
			}

			((Form)this.Parent).DialogResult = System.Windows.Forms.DialogResult.OK;
			((Form)this.Parent).Close();
		}
	}
}
