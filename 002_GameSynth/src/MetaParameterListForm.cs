/*
 * Shows a tool window with one row per meta parameter of the global patch, plus a play button and
 * a 0–100 variation slider bound to Globals.Patch.RandomPlay. The constructor builds the variation
 * slider first and then one row for each name that Globals.Patch.MetaParameter_GetNames returns.
 * Moving a row's slider writes the value to the patch, resyncs the main form's meta parameter
 * slider and raises MetaParameterValueChanged. Values changed elsewhere come back in through
 * UpdateMetaParameterValue. Closing or hiding the window while the patch is playing raises
 * PlayButtonClicked, the same event the play button raises.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Data;

namespace GameSynth
{
    public partial class MetaParameterListForm : GameSynthFormBase
    {
        /// <summary>
        /// These events carry only the sender, so subscribers read any state they need from the
        /// form or from Globals.Patch.
        /// </summary>
        public delegate void MetaParameterListFormEventHandler(MetaParameterListForm sender);
        public event MetaParameterListFormEventHandler RandomRangeSliderValueChanged;
        public event MetaParameterListFormEventHandler PlayButtonClicked;

        public delegate void MetaParameterListFormMetaParameterValueChangeEventHandler(MetaParameterListForm sender, string metaParameterName, float value);
        public event MetaParameterListFormMetaParameterValueChangeEventHandler MetaParameterValueChanged;

        public GameSynth.Controls.GameSynthButton PlayButton { get { return this.m_btnPlay; } }

        /// <summary>
        /// InitializeComponent must run first, because both setup methods use the controls it
        /// creates.
        /// </summary>
        public MetaParameterListForm()
        {
            InitializeComponent();

            this.ShowInTaskbar = false;
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            this.Caption = "Meta parameter tester";

            this.SetupRandomRangePowerSlider();
            this.SetupList();
        }

        /// <summary>
        /// If the patch is still playing, this raises PlayButtonClicked just as the close button
        /// does.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (Globals.Patch.IsPlaying)
            {
                if (this.PlayButtonClicked != null)
                    this.PlayButtonClicked(this);
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// Searches the panel's rows by exact name and updates only the first match. An unknown
        /// name does nothing, and controls that are not ListItem rows are skipped. The value goes
        /// through the row slider's SetValue, so any ValueChanged event it raises runs that row's
        /// normal handler.
        /// </summary>
        public void UpdateMetaParameterValue(string metaParameterName, float value)
        {
            foreach (object item in this.m_pnlMaster.Controls)
            {
                ListItem listItem = item as ListItem;
                if (listItem != null && listItem.ParameterName == metaParameterName)
                {
                    listItem.SetValue(value);
                    return;
                }
            }
        }

        /// <summary>
        /// Rows are stacked from the top with a 3 px gap, because each row's top is the previous
        /// row's bottom plus 3. For example, rows 24 px tall land at 0, 27 and 54. Each row is one
        /// pixel narrower than the panel, so 305 px for the designer's 306 px panel.
        /// </summary>
        private void SetupList()
        {
            this.m_pnlMaster.GetScrollBarBackColor += new GameSynth.Controls.GameSynthCustomScrollBarPanel.GetScrollBarBackColorEventHanlder(m_pnlMaster_GetScrollBarBackColor);

            int top = 0;
            foreach (string name in Globals.Patch.MetaParameter_GetNames())
            {
                ListItem item = new ListItem(name, Globals.Patch.MetaParameter_GetValue(name));
                item.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                item.Width = this.m_pnlMaster.Width - 1;
                item.Top = top;
                item.Move += new EventHandler(item_Move);
                item.ValueChanged += new ListItem.ListItemValueChangeEventHandler(item_ValueChanged);
                this.m_pnlMaster.Controls.Add(item);
                top = item.Bottom + 3;
            }
        }

        /// <summary>
        /// The variation slider runs from 0 to 100 and its random band is set to zero width. Its
        /// handler is attached before the initial SetValue, so if that call raises ValueChanged,
        /// the label and RandomPlay are filled from it.
        /// </summary>
        private void SetupRandomRangePowerSlider()
        {
            this.m_randomRangePowerSlider.SetRange(0f, 100f);
            this.m_randomRangePowerSlider.SetRandomRange(0f, 0f);
            this.m_randomRangePowerSlider.ValueChanged += new GameSynthRandomRangeSlider.GameSynthRandomRangeSliderEventHandler(m_randomRangePowerSlider_ValueChanged);
            this.m_randomRangePowerSlider.SetValue(Globals.Patch.RandomPlay);
        }

        private void m_randomRangePowerSlider_ValueChanged(GameSynthRandomRangeSlider sender, float value, float randomMin, float randomMax)
        {
            // The label shows two decimals, so 50 becomes "50.00".
            this.m_lblValue.Text = value.ToString("0.00");
            Globals.Patch.RandomPlay = value;

            if (this.RandomRangeSliderValueChanged != null)
                this.RandomRangeSliderValueChanged(this);
        }

        /// <summary>
        /// Hide keeps this form instance so it can be shown again, and OnClosed does not run. That
        /// is why the playing check is repeated here.
        /// </summary>
        private void m_btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();

            if (Globals.Patch.IsPlaying)
            {
                if (this.PlayButtonClicked != null)
                    this.PlayButtonClicked(this);
            }
        }

        private void m_btnPlay_Click(object sender, EventArgs e)
        {
            if (this.PlayButtonClicked != null)
                this.PlayButtonClicked(this);
        }

        /// <summary>
        /// The scroll bar background is drawn in the form's own back color.
        /// </summary>
        private Color m_pnlMaster_GetScrollBarBackColor(GameSynth.Controls.GameSynthCustomScrollBarPanel sender)
        {
            return this.BackColor;
        }

        /// <summary>
        /// Update repaints a moved row's invalid area right away, rather than waiting for the next
        /// paint cycle.
        /// </summary>
        private void item_Move(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
                control.Update();
        }

        private void item_ValueChanged(ListItem sender, float value)
        {
            if (this.MetaParameterValueChanged != null)
                this.MetaParameterValueChanged(this, sender.ParameterName, value);
        }

        /// <summary>
        /// Each row has a 120 px name label, a slider filling the middle and a 30 px value label at
        /// the right. Clicking the value label, or pressing Return on the slider, covers the label
        /// with a numeric text box for typed input.
        /// </summary>
        private class ListItem : Panel
        {
            public delegate void ListItemValueChangeEventHandler(ListItem sender, float value);
            public event ListItemValueChangeEventHandler ValueChanged;

            private GameSynth.Controls.GameSynthNumericTextBox m_numericTextBox;

            public string ParameterName { get { return this.m_parameterName; } }
            /// <summary>
            /// Set in the constructor to the row slider's SetValue method.
            /// </summary>
            public Action<float> SetValue { get; private set; }

            private string m_parameterName = string.Empty;

            /// <summary>
            /// Positions and widths are computed from the panel's Width before SetupList assigns
            /// the final width. The Right anchor on the value label and the Left|Right anchor on
            /// the slider then carry the layout over to the final width.
            /// </summary>
            public ListItem(string text, float value)
            {
                this.DoubleBuffered = true;
                this.SetStyle(ControlStyles.ResizeRedraw, true);

                this.m_parameterName = text;

                Label lblName = new Label();
                lblName.Font = new Font("Calibri", 9f);
                lblName.ForeColor = Color.White;
                lblName.AutoSize = false;
                lblName.Location = new Point(0, 1);
                lblName.Width = 120;
                lblName.Text = text;
                lblName.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                lblName.TextAlign = ContentAlignment.MiddleLeft;
                lblName.AutoEllipsis = true;

                Label lblValue = new Label();
                lblValue.Font = lblName.Font;
                lblValue.ForeColor = lblName.ForeColor;
                lblValue.AutoSize = false;
                lblValue.Width = 30;
                lblValue.Location = new Point(this.Width - lblValue.Width, 1);
                lblValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                lblValue.TextAlign = ContentAlignment.MiddleRight;
                lblValue.AutoEllipsis = true;
                lblValue.Click += new EventHandler(lblValue_Click);

                GameSynthRandomRangeSlider slider = new GameSynthRandomRangeSlider();
                slider.Location = new Point(lblName.Right, 1);
                slider.Width = this.Width - (lblName.Width + lblValue.Width);
                slider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                slider.SetRange(0f, 1f);
                slider.SetRandomRange(0f, 0f);
                // Tags link the controls in a chain: the text box's Tag is the slider, and the
                // slider's Tag is the value label. The handlers below follow this chain to reach
                // each other.
                slider.Tag = lblValue;

                // Both labels take the slider's height, and the row is 2 px taller than that.
                lblName.Height = lblValue.Height = slider.Height;

                this.SetValue = slider.SetValue;

                this.Controls.Add(lblName);
                this.Controls.Add(slider);
                this.Controls.Add(lblValue);
                this.Height = lblName.Height + 2;

                // The handlers are attached before the first SetValue, so if that call raises
                // ValueChanged, the value label and the patch are set from it.
                slider.ValueChanged += new GameSynthRandomRangeSlider.GameSynthRandomRangeSliderEventHandler(slider_ValueChanged);
                slider.KeyDown += new KeyEventHandler(slider_KeyDown);
                slider.SetValue(value);

                // The text box is built after the slider has its value, so its initial Value
                // matches the slider.
                this.SetUpNumericTextBox(lblValue, slider);
            }

            /// <summary>
            /// The text box copies the slider's range (0–1 here), its value and its small
            /// increment. It is not added to the row until the value label is clicked.
            /// </summary>
            private void SetUpNumericTextBox(Label lblValue, GameSynthRandomRangeSlider slider)
            {
                this.m_numericTextBox = new GameSynth.Controls.GameSynthNumericTextBox();
                  
                this.m_numericTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                this.m_numericTextBox.Font = lblValue.Font;
                this.m_numericTextBox.ForeColor = lblValue.ForeColor;
                this.m_numericTextBox.Minimum = slider.GetRange().Minimum;
                this.m_numericTextBox.Maximum = slider.GetRange().Maximum;
                this.m_numericTextBox.Value = slider.GetValue();
                this.m_numericTextBox.Increment = slider.SmallIncrementalValue;
                this.m_numericTextBox.IsInteger = false;
                this.m_numericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
                this.m_numericTextBox.Multiline = false;
                this.m_numericTextBox.Digits = 2;
                this.m_numericTextBox.Format = "0.00";
                this.m_numericTextBox.TabIndex = 10;
                this.m_numericTextBox.ValueChanged += new GameSynth.Controls.GameSynthNumericTextBox.GameSynthNumericTextBoxEventHandler(m_numericTextBox_ValueChanged);
                this.m_numericTextBox.EndOfKeyInput += new GameSynth.Controls.GameSynthNumericTextBox.GameSynthNumericTextBoxEventHandler(m_numericTextBox_EndOfKeyInput);
                this.m_numericTextBox.Tag = slider;
            }

            /// <summary>
            /// Order of steps: format the label, store the value in the patch, resync the main
            /// form's slider, then notify the list form.
            /// </summary>
            private void slider_ValueChanged(GameSynthRandomRangeSlider sender, float value, float randomMin, float randomMax)
            {
                Label lblValue = sender.Tag as Label;
                if (lblValue != null)
                    lblValue.Text = value.ToString("0.00");
                Globals.Patch.MetaParameter_SetValue(this.m_parameterName, value);

                Globals.MainForm.SyncMetaParameterSlider();

                if (this.ValueChanged != null)
                    this.ValueChanged(this, value);
            }

            /// <summary>
            /// Return opens the same inline editor as a click, passing the label from the slider's
            /// Tag as the sender.
            /// </summary>
            private void slider_KeyDown(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                {
                    GameSynthRandomRangeSlider slider = sender as GameSynthRandomRangeSlider;
                    if (slider != null)
                        lblValue_Click(slider.Tag, EventArgs.Empty);
                }
            }

            /// <summary>
            /// The early return stops the editor from being placed twice. The text box is refreshed
            /// from the slider and laid over the label, centered vertically: a 22 px label with a
            /// 16 px box shifts the box down by 3. Its background is the label's back color with
            /// each channel halved, so 80 becomes 40.
            /// </summary>
            private void lblValue_Click(object sender, EventArgs e)
            {
                if (this.Controls.Contains(this.m_numericTextBox))
                    return;

                this.m_numericTextBox.Value = ((GameSynthRandomRangeSlider)this.m_numericTextBox.Tag).GetValue();

                Label lblValue = (Label)sender;
                this.m_numericTextBox.Size = lblValue.Size;
                this.m_numericTextBox.Location = lblValue.Location;
                this.m_numericTextBox.Top += (int)((lblValue.Height - this.m_numericTextBox.Height) / 2f);
                this.m_numericTextBox.Left -= 1;

                float r = lblValue.BackColor.R * 0.5f;
                float g = lblValue.BackColor.G * 0.5f;
                float b = lblValue.BackColor.B * 0.5f;
                this.m_numericTextBox.BackColor = Color.FromArgb(lblValue.BackColor.A, (int)r, (int)g, (int)b);
                this.m_numericTextBox.ForeColor = lblValue.ForeColor;

                this.Controls.Add(this.m_numericTextBox);
                this.m_numericTextBox.Focus();
                this.m_numericTextBox.BringToFront();
            }

            /// <summary>
            /// Every typed value goes straight to the slider, whose ValueChanged handler then
            /// updates the label and the patch.
            /// </summary>
            private void m_numericTextBox_ValueChanged(GameSynth.Controls.GameSynthNumericTextBox sender)
            {
                GameSynthRandomRangeSlider slider = (GameSynthRandomRangeSlider)sender.Tag;
                slider.SetValue((float)sender.Value);
            }

            /// <summary>
            /// Ending input removes the text box and makes the value label visible again.
            /// </summary>
            private void m_numericTextBox_EndOfKeyInput(GameSynth.Controls.GameSynthNumericTextBox sender)
            {
                GameSynthRandomRangeSlider slider = (GameSynthRandomRangeSlider)sender.Tag;
                this.Controls.Remove(this.m_numericTextBox);
                ((Label)slider.Tag).Visible = true;
            }
        }
    }
}
