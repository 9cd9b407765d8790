/*
 * Shows a dialog where the user types or pastes a license key for a product whose name is passed
 * in, and gives the key back through LicenseKey. The constructor stores the name and wires the two
 * buttons. OnLoad puts the name into the prompt. The button handlers trim or clear the key, and
 * OnClosing keeps the dialog open while OK is chosen with an empty key.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace GameSynth
{
    // =========================================================
    //      フルバージョンプロダクトキー入力画面
    // 
    public partial class FullLicensingForm : GameSynthFormBase
    {
        #region Accessor
        public string LicenseKey
        {
            get
            {
                return this.m_textBox.Text;
            }
            set
            {
                this.m_textBox.Text = value;
            }
        }

        /// <summary>
        /// Read only in OnLoad, so a value set after the form has loaded does not change the
        /// prompt.
        /// </summary>
        public string ProductName
        {
            get
            {
                return this.m_productName;
            }
            set
            {
                this.m_productName = value;
            }
        }
        #endregion

        #region Members
        private string m_productName = "";
        #endregion

        #region Methods
        // ---------------------------
        //  コンストラクタ
        //
        public FullLicensingForm(string productName)
        {
            this.InitializeComponent();
            // Stored after InitializeComponent, so it is already in place when OnLoad builds the
            // prompt text from it.
            this.m_productName = productName;
            this.m_btnOk.Click += new EventHandler(m_btnOk_Click);
            this.m_btnCancel.Click += new EventHandler(m_btnCancel_Click);
        }

        // ---------------------------
        //  Load イベント
        //
        protected override void OnLoad(EventArgs e)
        {
            this.SetupTextBox();
            // Replaces the designer's fixed prompt text, so the product name appears in the label.
            this.m_lblExplanation.Text = "Please type or paste your " + this.m_productName + " license key";
            base.OnLoad(e);
        }

        // ---------------------------
        //  Closing イベント
        //
        protected override void OnClosing(CancelEventArgs e)
        {
            // Only an OK result is checked, so Cancel or any other result closes even with no key.
            // Setting e.Cancel stops the close, so the user stays in the dialog to type a key.
            if (this.LicenseKey == string.Empty && this.DialogResult == DialogResult.OK)
            {
                GameSynthMessageBox.Show(this,
                    "Please enter a license key", "GameSynth",
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                e.Cancel = true;
            }
            base.OnClosing(e);
        }

        // ---------------------------
        //  Paint イベント
        //
        protected override void OnPaint(PaintEventArgs e)
        {
            // Bounds 110,31,355x15 become 109,30,356x16, and DrawRectangle covers x 109..465 and y
            // 30..46, so a one-pixel frame sits just outside the borderless text box.
            Rectangle rect = this.m_textBox.Bounds;
            rect.X--;
            rect.Y--;
            rect.Width++;
            rect.Height++;
            using (Pen pen = new Pen(Colors.COLOR_TEXT_BOX_FRAME, 1))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
            base.OnPaint(e);
        }

        // ---------------------------
        //  テキストボックスのスタイルをセットアップする
        //
        private void SetupTextBox()
        {
            this.m_textBox.BackColor = Colors.COLOR_TEXT_BOX_BACK;
        }

        // ---------------------------
        //  Click イベント
        //
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // Trims in place, so spaces pasted around the key are not part of the value the caller
            // reads.
            this.LicenseKey = this.LicenseKey.Trim();
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // Clears the key so a caller that reads LicenseKey after Cancel gets an empty string
            // instead of partly typed text.
            this.LicenseKey = string.Empty;
        }

        // ---------------------------
        //  Dispose
        //
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
