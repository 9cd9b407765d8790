using System;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Data.Patches.Modular;

namespace GameSynth.Controls.Editor.HelperControl
{
    /// <summary>
    /// Edits a note of the modular patching panel: its text, font size and colour. The note
    /// changes while the user edits, and the panel is asked to redraw; Cancel puts the note back
    /// as it was.
    /// </summary>
    public class EditNoteForm : GameSynthFormBase
    {
        public delegate void RefreshRequestEventHandler();

        /// <summary>
        /// Raised after each change of the note, so that its panel redraws it.
        /// </summary>
        public event RefreshRequestEventHandler RefreshRequest;

        private readonly Note m_note;
        private readonly string m_originalText;
        private readonly float m_originalFontSize;
        private readonly Color m_originalColor;

        private readonly TextBox m_txtText;
        private readonly GameSynthNumericUpDownV2 m_nudFontSize;
        private readonly Panel m_pnlColor;
        private readonly GameSynthButton m_btnOk;
        private readonly GameSynthButton m_btnCancel;

        public EditNoteForm(Note note)
        {
            m_note = note;
            // The original values are kept because every edit changes the note at once; closing
            // without OK puts them back.
            m_originalText = note.Text;
            m_originalFontSize = note.FontSize;
            m_originalColor = note.Color;

            this.DrawSpecialIcon = false;
            this.DrawIconBackground = false;
            this.Caption = "Edit note";
            this.Font = new Font("Calibri", 9f);
            this.ForeColor = Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit note";
            this.ClientSize = new Size(320, 210);

            // Controls start below the caption area the base form draws.
            int top = HEIGHT_CAPTION_AREA + SIZE_PADDING;
            m_txtText = new TextBox();
            m_txtText.Multiline = true;
            m_txtText.AcceptsReturn = true;
            m_txtText.ScrollBars = ScrollBars.Vertical;
            m_txtText.Location = new Point(9, top);
            m_txtText.Size = new Size(302, 100);
            m_txtText.BackColor = Colors.COLOR_TEXT_BOX_BACK;
            m_txtText.ForeColor = Color.White;
            // The text is set before TextChanged is hooked, so opening the form does not change
            // the note or ask for a redraw.
            m_txtText.Text = note.Text;
            // Each keystroke goes straight into the note and redraws it.
            m_txtText.TextChanged += (s, e) => { m_note.Text = m_txtText.Text; NoteChanged(); };

            Label lblSize = new Label() { Text = "Font size", Location = new Point(9, top + 108), Size = new Size(60, 22), TextAlign = ContentAlignment.MiddleLeft };
            m_nudFontSize = new GameSynthNumericUpDownV2() { Location = new Point(75, top + 108), Size = new Size(60, 22), Minimum = 6, Maximum = 96, Increment = 1, TextAlign = HorizontalAlignment.Center };
            // NumericUpDown throws when Value lies outside Minimum..Maximum, so a stored size
            // outside 6..96 is clamped for display. The handler is hooked after this, so the clamp
            // never writes back to the note.
            m_nudFontSize.Value = Math.Max(m_nudFontSize.Minimum, Math.Min(m_nudFontSize.Maximum, (decimal)note.FontSize));
            m_nudFontSize.ValueChanged += (s, e) => { m_note.FontSize = (float)m_nudFontSize.Value; NoteChanged(); };

            Label lblColor = new Label() { Text = "Colour", Location = new Point(150, top + 108), Size = new Size(50, 22), TextAlign = ContentAlignment.MiddleLeft };
            // A note with no colour is shown as white.
            m_pnlColor = new Panel() { Location = new Point(205, top + 110), Size = new Size(40, 18), BorderStyle = BorderStyle.FixedSingle, BackColor = note.Color.IsEmpty ? Color.White : note.Color, Cursor = Cursors.Hand };
            m_pnlColor.Click += pnlColor_Click;

            m_btnCancel = new GameSynthButton();
            m_btnCancel.Kind = GameSynthButton.ButtonKind.Cancel;
            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.FocusedRectangleColor = Color.White;
            m_btnCancel.FocusedRectanglePadding = new Padding(3, 3, 7, 7);
            m_btnCancel.Location = new Point(this.ClientSize.Width - m_btnCancel.Width - 9, top + 140);

            m_btnOk = new GameSynthButton();
            m_btnOk.Kind = GameSynthButton.ButtonKind.Ok;
            m_btnOk.DialogResult = DialogResult.OK;
            m_btnOk.FocusedRectangleColor = Color.White;
            m_btnOk.FocusedRectanglePadding = new Padding(3, 3, 7, 7);
            m_btnOk.Location = new Point(m_btnCancel.Left - m_btnOk.Width - 6, top + 140);

            this.Controls.Add(m_txtText);
            this.Controls.Add(lblSize);
            this.Controls.Add(m_nudFontSize);
            this.Controls.Add(lblColor);
            this.Controls.Add(m_pnlColor);
            this.Controls.Add(m_btnOk);
            this.Controls.Add(m_btnCancel);
            // Escape ends the form with Cancel, and the changes are undone.
            this.CancelButton = m_btnCancel;
        }

        private void pnlColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                // The dialog opens on the colour shown, not on the stored one, which may be empty.
                dialog.Color = m_pnlColor.BackColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    m_pnlColor.BackColor = dialog.Color;
                    m_note.Color = dialog.Color;
                    NoteChanged();
                }
            }
        }

        /// <summary>
        /// Raised for every change, including the restore on Cancel, so the panel always draws the
        /// note's current state.
        /// </summary>
        private void NoteChanged()
        {
            // The note's cached bounds no longer fit its new text or size.
            m_note.Rectangle = RectangleF.Empty;
            if (RefreshRequest != null)
                RefreshRequest();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Every close without OK, whether by the Cancel button, Escape or the close box,
            // restores the note, including an empty colour.
            if (this.DialogResult != DialogResult.OK)
            {
                m_note.Text = m_originalText;
                m_note.FontSize = m_originalFontSize;
                m_note.Color = m_originalColor;
                NoteChanged();
            }
            base.OnFormClosed(e);
        }
    }
}
