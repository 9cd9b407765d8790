using System;
using System.Drawing;
using System.Windows.Forms;

namespace DSP_SciFi
{
	/// <summary>
	/// Asks the rendering duration of an infinite sound; the value stays for the next renders.
	/// </summary>
	public partial class DurationControl : UserControl
	{
		/// <summary>
		/// Static and shared by every instance. It starts at 1 second.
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
			m_lblDurationMessage.Text		= TextManager.Get(SFText.RENDER_DURATION_MESSAGE);
			m_lblDurationTxt.Text			= TextManager.Get(SFText.RENDER_DURATION_TEXT);
			m_lblDurationUnit.Text			= TextManager.Get(SFText.RENDER_DURATION_UNIT);
			// Written with the current culture's format as well, so the shown value parses back
			// the same way.
			m_txtDuration.Text				= m_duration.ToString();
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Parsed with the current culture's number format. On failure the stored duration
				// keeps its previous value.
				m_duration		= Convert.ToSingle(m_txtDuration.Text);
			}
			catch (Exception)
			{
				SFMessageBox mb						= new SFMessageBox(TextManager.Get(SFText.RENDER_DURATION_INVALID), SFMessageBox.ConfirmWindowButtons.OK);
				mb.Size = new Size(300, 100);

				DropShadowForm dsf					= new DropShadowForm(DropShadowForm.MessageType.Error, mb, TextManager.Get(SFText.ERROR));
				dsf.ShowDialog();
				return;
			}

			// Accepted range is 0.1 to 60 inclusive. Anything else keeps the dialog open.
			if (m_duration < 0.1f || m_duration > 60)
			{
				SFMessageBox mb						= new SFMessageBox(TextManager.Get(SFText.RENDER_DURATION_RANGE), SFMessageBox.ConfirmWindowButtons.OK);
				mb.Size = new Size(300, 100);

				DropShadowForm dsf					= new DropShadowForm(DropShadowForm.MessageType.Error, mb, TextManager.Get(SFText.ERROR));
				dsf.ShowDialog();
				return;
			}

			((Form)this.Parent).DialogResult = System.Windows.Forms.DialogResult.OK;
			((Form)this.Parent).Close();
		}
	}
}
