/*
 * Shows a modal, custom-drawn message dialog and returns the DialogResult of the button the user
 * pressed. Each public Show method builds a private form from the text, caption, button set and
 * icon type, picks where it appears, shows it modally and disposes it before returning the result.
 * The form's constructor builds the label before the buttons, because button positions are
 * computed from the label's right and bottom edges. When shown, the form activates
 * Globals.MainForm, then focuses itself and the first Button in its Controls collection.
 */
namespace GameSynth
{
    public static class GameSynthMessageBox
    {
        // Enum for GameSynthMessageBox types
        public enum Types { Error, Information, Message, Question, Warning }

        // Enum for GameSynthMessageBox buttons
        public enum Buttons { Ok, OkCancel, YesNo, RetryExit }

        // -------------------------------------------------------------------------------------------

        /// <summary>
        /// Show the GameSynthMessageBox.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="button"></param>
        public static System.Windows.Forms.DialogResult Show(string text, string caption, Buttons button, Types type)
        {
            // Stays None only if ShowDialog is never reached; an exception while building the form
            // propagates instead of returning None.
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.None;
            
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so the using
            // block is what releases it once the result has been read.
            using (GameSynthMessageBoxForm msgbox = new GameSynthMessageBoxForm(text, caption, button, type))
            {
                // Keeps the dialog from adding its own taskbar entry.
                msgbox.ShowInTaskbar = false;
                // Parent is the container relationship, not the owner, and no owner is passed to
                // ShowDialog in this method, so an unparented form is centred on the screen.
                if (msgbox.Parent == null)
                    msgbox.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                else
                    msgbox.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                
                // Blocks until a button with a DialogResult closes the form, then returns that
                // value; for example, pressing Enter in a YesNo box triggers the AcceptButton and
                // returns DialogResult.Yes.
                result = msgbox.ShowDialog();
            }

            return result;
        }

        // -------------------------------------------------------------------------------------------

        /// <summary>
        /// Show the GameSynthMessageBox.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="button"></param>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window owner, string text, string caption, Buttons button, Types type)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.None;

            using (GameSynthMessageBoxForm msgbox = new GameSynthMessageBoxForm(text, caption, button, type))
            {
                msgbox.ShowInTaskbar = false;
                // CenterParent here centres the dialog over the owner passed to ShowDialog below.
                msgbox.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                // Passing the owner makes the dialog stay above that window while it is open.
                result = msgbox.ShowDialog(owner);
            }

            return result;
        }

        // -------------------------------------------------------------------------------------------

        /// <summary>
        /// Show the GameSynthMessageBox.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="button"></param>
        public static System.Windows.Forms.DialogResult ShowCenterScreen(string text, string caption, Buttons button, Types type)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.None;

            using (GameSynthMessageBoxForm msgbox = new GameSynthMessageBoxForm(text, caption, button, type))
            {
                msgbox.ShowInTaskbar = false;
                // Always centred on the screen, whatever window is active or parented.
                msgbox.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                result = msgbox.ShowDialog();
            }

            return result;
        }

        // -------------------------------------------------------------------------------------------
        // Form (Internal Class)
        // -------------------------------------------------------------------------------------------
        private class GameSynthMessageBoxForm : GameSynthFormBase
        {
            // Constants
            private const int FONT_SIZE_LABEL = 10;

            /// <summary>
            /// Zero width means no minimum width; the 20 px height keeps an empty or one-line label
            /// from collapsing.
            /// </summary>
            private static readonly System.Drawing.Size SIZE_LABEL_MINIMUM = new System.Drawing.Size(0, 20);
            /// <summary>
            /// Zero height means no height limit, so text wider than 1024 px wraps and the label,
            /// and with it the form, grows downward.
            /// </summary>
            private static readonly System.Drawing.Size SIZE_LABEL_MAXIMUM = new System.Drawing.Size(1024, 0);
            /// <summary>
            /// Vertical gap between the label's bottom edge and the row of buttons.
            /// </summary>
            private const int OFFSET_BUTTON_TOP = 15;
            /// <summary>
            /// Horizontal gap between the two buttons of a two-button set.
            /// </summary>
            private const int MARGIN_BETWEEN_BUTTONS = 6;
            
            // ---------------------------------------
            // Constructor / Destructor
            // ---------------------------------------
            public GameSynthMessageBoxForm(string text, string caption, Buttons button, Types type)
            {
                // With AutoSize and GrowAndShrink the form sizes itself to fit the label and
                // buttons, so no explicit form size is computed anywhere.
                this.DoubleBuffered = true;
                this.AutoSize = true;
                this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink; 

                // Caption
                m_caption = caption;

                // Icon
                this.SetIcon(type);

                // Button
                this.SetButton(button, this.SetLabel(text));

                m_bDrawIconBackground = false;
            }

            // ---------------------------------------
            // Protected method
            // ---------------------------------------
            protected override void OnShown(System.EventArgs e)
            {
                // Activate the main form
                if (Globals.MainForm != null)
                    Globals.MainForm.Activate();

                // The main form is activated first, so the base handling and the focus calls below
                // run after it.
                base.OnShown(e);

                // The form takes focus before a button is searched for, so it still has focus if
                // no Button is found.
                this.Focus();

                if (Controls.Count > 0)
                {
                    // Controls are visited in the order they were added: the label first, then
                    // buttons in SetButton's order, so in two-button sets the right-hand button
                    // (Cancel, No or Exit) is reached first.
                    foreach (System.Windows.Forms.Control control in this.Controls)
                    {
                        if (control is System.Windows.Forms.Button)
                        {
                            control.Focus();
                            // Returning at the first match keeps focus from moving to a later
                            // button.
                            return;
                        }
                    }
                }
            }

            // ---------------------------------------
            // Private methods
            // ---------------------------------------
            private void SetIcon(Types type)
            {
                // A value outside the five named types leaves m_specialIcon as it was.
                switch (type)
                {
                    case Types.Error: m_specialIcon = GameSynth.Properties.Resources.WEMB_Error; break;
                    case Types.Information: m_specialIcon = GameSynth.Properties.Resources.WEMB_Information; break;
                    case Types.Message: m_specialIcon = GameSynth.Properties.Resources.WEMB_Message; break;
                    case Types.Question: m_specialIcon = GameSynth.Properties.Resources.WEMB_Question; break;
                    case Types.Warning: m_specialIcon = GameSynth.Properties.Resources.WEMB_Warning; break;
                }
            }

            /// <summary>
            /// lbl must come from SetLabel, since its Right and Bottom anchor the layout. The first
            /// button's right edge lines up with the label's right edge and the second sits to its
            /// left; with lbl.Right = 300 and buttons 65 px wide, the right button starts at 235
            /// and the left one at 235 - 65 - 6 = 164.
            /// </summary>
            private void SetButton(Buttons button, System.Windows.Forms.Label lbl)
            {
                switch (button)
                {
                    case Buttons.Ok:
                        {
                            GameSynth.Controls.GameSynthButton okBTN = new GameSynth.Controls.GameSynthButton();
                            okBTN.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
                            okBTN.DialogResult = System.Windows.Forms.DialogResult.OK;
                            okBTN.Location = new System.Drawing.Point(lbl.Right - okBTN.Width, lbl.Bottom + OFFSET_BUTTON_TOP);
                            this.Controls.Add(okBTN);
                            // AcceptButton makes Enter close the dialog with OK.
                            this.AcceptButton = okBTN;
                            break;
                        }
                    case Buttons.OkCancel:
                        {
                            GameSynth.Controls.GameSynthButton cancelBTN = new GameSynth.Controls.GameSynthButton();
                            cancelBTN.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
                            cancelBTN.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            cancelBTN.Location = new System.Drawing.Point(lbl.Right - cancelBTN.Width, lbl.Bottom + OFFSET_BUTTON_TOP);
                            this.Controls.Add(cancelBTN);
                            // CancelButton makes Escape close the dialog with Cancel.
                            this.CancelButton = cancelBTN;

                            GameSynth.Controls.GameSynthButton okBTN = new GameSynth.Controls.GameSynthButton();
                            okBTN.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
                            okBTN.DialogResult = System.Windows.Forms.DialogResult.OK;
                            okBTN.Location = new System.Drawing.Point(cancelBTN.Left - okBTN.Width - MARGIN_BETWEEN_BUTTONS, cancelBTN.Top);
                            this.Controls.Add(okBTN);
                            this.AcceptButton = okBTN;
                            break;
                        }
                    case Buttons.YesNo:
                        {
                            GameSynth.Controls.GameSynthButton noBTN = new GameSynth.Controls.GameSynthButton();
                            noBTN.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.No;
                            noBTN.DialogResult = System.Windows.Forms.DialogResult.No;
                            noBTN.Location = new System.Drawing.Point(lbl.Right - noBTN.Width, lbl.Bottom + OFFSET_BUTTON_TOP);
                            this.Controls.Add(noBTN);
                            this.CancelButton = noBTN;

                            GameSynth.Controls.GameSynthButton yesBTN = new GameSynth.Controls.GameSynthButton();
                            yesBTN.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Yes;
                            yesBTN.DialogResult = System.Windows.Forms.DialogResult.Yes;
                            yesBTN.Location = new System.Drawing.Point(noBTN.Left - yesBTN.Width - MARGIN_BETWEEN_BUTTONS, noBTN.Top);
                            this.Controls.Add(yesBTN);
                            this.AcceptButton = yesBTN;
                            break;
                        }
                    case Buttons.RetryExit:
                        {
                            GameSynth.Controls.GameSynthButton exitBTN = new GameSynth.Controls.GameSynthButton();
                            exitBTN.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Exit;
                            // Exit reports DialogResult.No, so callers test for No rather than a
                            // Cancel or Abort result.
                            exitBTN.DialogResult = System.Windows.Forms.DialogResult.No;
                            exitBTN.Location = new System.Drawing.Point(lbl.Right - exitBTN.Width, lbl.Bottom + OFFSET_BUTTON_TOP);
                            this.Controls.Add(exitBTN);
                            this.CancelButton = exitBTN;

                            GameSynth.Controls.GameSynthButton retryBTN = new GameSynth.Controls.GameSynthButton();
                            retryBTN.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Retry;
                            // Retry reports DialogResult.Yes; Enter selects it through
                            // AcceptButton.
                            retryBTN.DialogResult = System.Windows.Forms.DialogResult.Yes;
                            retryBTN.Location = new System.Drawing.Point(exitBTN.Left - retryBTN.Width - MARGIN_BETWEEN_BUTTONS, exitBTN.Top);
                            this.Controls.Add(retryBTN);
                            this.AcceptButton = retryBTN;
                            break;
                        }
                }
            }

            /// <summary>
            /// Creates the message label, adds it to the form and returns it so SetButton can
            /// position the buttons from its bounds.
            /// </summary>
            private System.Windows.Forms.Label SetLabel(string text)
            {
                System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
                // AutoSize together with the minimum and maximum sizes below lets the label fit
                // its text up to the 1024 px wrapping width.
                lbl.AutoSize = true;
                lbl.MinimumSize = SIZE_LABEL_MINIMUM;
                lbl.MaximumSize = SIZE_LABEL_MAXIMUM;
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                lbl.Text = text;
                lbl.Font = new System.Drawing.Font("Calibri", FONT_SIZE_LABEL);
                lbl.ForeColor = System.Drawing.Color.White;
                // The label starts at the left padding and 24 + 6 = 30 px below the top padding.
                lbl.Location = new System.Drawing.Point(0 + this.Padding.Left, 24 + 6 + this.Padding.Top);
                lbl.BackColor = GameSynthFormBase.COLOR_BACKGROUND;
                // Added before any button, so it is the first entry in Controls.
                this.Controls.Add(lbl);

                return lbl;
            }
        }
    }
}
