/*
 * Lets the user pick curves from a list of checkbox rows and set a frame rate, then samples each
 * checked curve into a ChannelFile exposed by the ChannelFile property. The caller sets
 * CurveNames, and optionally SingleCheckMode, before the form loads, because OnLoad reads both to
 * wire grid events and fill the rows. On OK, the frame count is the longest checked curve's
 * duration times the frame rate. The global sample rate is set to the frame rate while each curve
 * is stepped once per frame, and is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using tsugi.Animation;
using GameSynth.Controls.CustomDataGridViewItems;
using GameSynth.Data;

namespace GameSynth
{
    public class HoudiniExportSettingForm : GameSynthFormBase
    {
        private static string m_s_lastHoudiniExportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// Read once, in SetupDataGridView during OnLoad, so changing it after load has no effect.
        /// </summary>
        public bool SingleCheckMode { get; set; }

        /// <summary>
        /// the names of the curves to display as checkboxes.
        /// </summary>
        public List<string> CurveNames { get; set; }

        private tsugi.Animation.ChannelFile m_channelFile;
        /// <summary>
        /// Null until OK is clicked; each click builds a new ChannelFile.
        /// </summary>
        public tsugi.Animation.ChannelFile ChannelFile { get { return m_channelFile; } }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_lbl;
        private GameSynth.Controls.GameSynthDataGridView m_dgvChannels;
        private GameSynth.Controls.GameSynthButton m_btnOk;
        private GameSynth.Controls.GameSynthButton m_btnCancel;
        private GameSynthCheckBoxCellColumn Column1;
        private GameSynth.Controls.GameSynthNumericUpDownV2 m_nudFrameRate;
        private System.Windows.Forms.Label m_lblFrameRate;
        private System.Windows.Forms.Label label1;

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HoudiniExportSettingForm));
            this.m_lbl = new System.Windows.Forms.Label();
            this.m_dgvChannels = new GameSynth.Controls.GameSynthDataGridView();
            this.Column1 = new GameSynth.Controls.CustomDataGridViewItems.GameSynthCheckBoxCellColumn();
            this.m_btnOk = new GameSynth.Controls.GameSynthButton();
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.m_nudFrameRate = new GameSynth.Controls.GameSynthNumericUpDownV2();
            this.m_lblFrameRate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudFrameRate)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lbl
            // 
            this.m_lbl.AutoSize = true;
            this.m_lbl.Location = new System.Drawing.Point(109, 8);
            this.m_lbl.Margin = new System.Windows.Forms.Padding(3);
            this.m_lbl.Name = "m_lbl";
            this.m_lbl.Size = new System.Drawing.Size(204, 14);
            this.m_lbl.TabIndex = 0;
            this.m_lbl.Text = "Select the curves you want to export.";
            this.m_lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dgvChannels
            // 
            this.m_dgvChannels.AllowUserToAddRows = false;
            this.m_dgvChannels.AllowUserToDeleteRows = false;
            this.m_dgvChannels.AllowUserToResizeColumns = false;
            this.m_dgvChannels.AllowUserToResizeRows = false;
            this.m_dgvChannels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvChannels.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgvChannels.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(65)))), ((int)(((byte)(68)))));
            this.m_dgvChannels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_dgvChannels.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.m_dgvChannels.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dgvChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvChannels.ColumnHeadersVisible = false;
            this.m_dgvChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            this.m_dgvChannels.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dgvChannels.Location = new System.Drawing.Point(110, 29);
            this.m_dgvChannels.Margin = new System.Windows.Forms.Padding(4);
            this.m_dgvChannels.MultiSelect = false;
            this.m_dgvChannels.Name = "m_dgvChannels";
            this.m_dgvChannels.NoNeedFocusWhenMouseEnter = true;
            this.m_dgvChannels.OneRowScrolling = false;
            this.m_dgvChannels.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dgvChannels.RowHeadersVisible = false;
            this.m_dgvChannels.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(65)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(85)))), ((int)(((byte)(88)))));
            this.m_dgvChannels.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dgvChannels.RowTemplate.Height = 25;
            this.m_dgvChannels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvChannels.Size = new System.Drawing.Size(367, 188);
            this.m_dgvChannels.TabIndex = 1;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
            this.m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
            this.m_btnOk.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNomalImage")));
            this.m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
            this.m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
            this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
            this.m_btnOk.Location = new System.Drawing.Point(342, 248);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(65, 19);
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Text = "gameSynthButton1";
            this.m_btnOk.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
            this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
            this.m_btnCancel.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNomalImage")));
            this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(413, 248);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "gameSynthButton2";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_nudFrameRate
            // 
            this.m_nudFrameRate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_nudFrameRate.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_nudFrameRate.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.m_nudFrameRate.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));
            this.m_nudFrameRate.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));
            this.m_nudFrameRate.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));
            this.m_nudFrameRate.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));
            this.m_nudFrameRate.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.m_nudFrameRate.Location = new System.Drawing.Point(183, 223);
            this.m_nudFrameRate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudFrameRate.Name = "m_nudFrameRate";
            this.m_nudFrameRate.Size = new System.Drawing.Size(60, 22);
            this.m_nudFrameRate.TabIndex = 17;
            this.m_nudFrameRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_nudFrameRate.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            // 
            // m_lblFrameRate
            // 
            this.m_lblFrameRate.Location = new System.Drawing.Point(109, 223);
            this.m_lblFrameRate.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblFrameRate.Name = "m_lblFrameRate";
            this.m_lblFrameRate.Size = new System.Drawing.Size(71, 21);
            this.m_lblFrameRate.TabIndex = 16;
            this.m_lblFrameRate.Text = "Frame Rate";
            this.m_lblFrameRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(248, 223);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(27, 21);
            this.label1.TabIndex = 16;
            this.label1.Text = "fps";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HoudiniExportSettingForm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(487, 276);
            this.Controls.Add(this.m_nudFrameRate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_lblFrameRate);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_dgvChannels);
            this.Controls.Add(this.m_lbl);
            this.DrawCaption = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HoudiniExportSettingForm";
            this.Padding = new System.Windows.Forms.Padding(106, 6, 6, 6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SpecialIconImage = global::GameSynth.Properties.Resources.GS_WI_ExportCurves;
            this.Text = "HoudiniExportSettingForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudFrameRate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public HoudiniExportSettingForm()
        {
            this.InitializeComponent();

            this.SingleCheckMode = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Grid handlers are attached at load time, which is why SingleCheckMode must be set
            // before the form is shown.
            SetupDataGridView();

            this.m_btnOk.Click += new EventHandler(m_btnOk_Click);

            this.m_dgvChannels.BeginUpdate(false);
            // CurveNames must be set before loading; a null list makes this loop throw.
            foreach (string str in this.CurveNames)
            {
                // Rows.Add returns the new row's index; that row's column-0 cell starts unchecked
                // and stores the curve name as its Text, which m_btnOk_Click later uses to look
                // the curve up.
                GameSynthCheckBoxCell cell = this.m_dgvChannels[0, this.m_dgvChannels.Rows.Add(new object[] { false })] as GameSynthCheckBoxCell;
                if (cell != null)
                    cell.Text = str;
            }
            this.m_dgvChannels.EndUpdate();

            if (this.m_dgvChannels.ScrollBarInfra.VerticalScrollBarPanel != null)
                this.m_dgvChannels.ScrollBarInfra.VerticalScrollBarPanel.BackColor = this.m_dgvChannels.BackgroundColor;

            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Inflate(1, 1) grows the rectangle by 1 px on each side, and the -1 on width and
            // height offsets DrawRectangle drawing one pixel past its size. A 367x188 grid at
            // (110, 29) gets an outline from x 109 to 477, one pixel outside the grid on each
            // side.
            Rectangle r = this.m_dgvChannels.Bounds;
            r.Inflate(1, 1);
            r.Width -= 1;
            r.Height -= 1;
            e.Graphics.DrawRectangle(Pens.Black, r);

            base.OnPaint(e);
        }

        private void SetupDataGridView()
        {
            // The empty handler absorbs grid data errors, so the DataGridView's default error
            // dialog is not shown.
            this.m_dgvChannels.DataError += new DataGridViewDataErrorEventHandler(m_dgvChannels_DataError);
            m_dgvChannels.CurrentCellDirtyStateChanged += new EventHandler(m_dgvChannels_CurrentCellDirtyStateChanged);
            
            if (this.SingleCheckMode)
            {
                // Only in single-check mode does checking one row clear the others.
                this.m_dgvChannels.CellValueChanged += new DataGridViewCellEventHandler(m_dgvChannels_CellValueChanged);
            }
        }

        void m_dgvChannels_DataError(object sender, DataGridViewDataErrorEventArgs e)
        { }

        private void m_dgvChannels_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing on every dirty change makes a checkbox toggle raise CellValueChanged at
            // once, not only when the cell loses focus.
            m_dgvChannels.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private bool m_bSkipCellValueChanged = false;
        private void m_dgvChannels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Setting cell.Value below raises CellValueChanged again, and this flag stops that
            // nested call from clearing rows.
            if (m_bSkipCellValueChanged)
                return;

            // Clear all other checkboxes.
            for (int i = 0; i < this.m_dgvChannels.RowCount; i++)
            {
                GameSynthCheckBoxCell cell = this.m_dgvChannels[0, i] as GameSynthCheckBoxCell;
                // Skips the cell that just changed and touches only rows that are still checked.
                if (cell != null && cell != this.m_dgvChannels[e.ColumnIndex, e.RowIndex] && cell.Checked)
                {
                    m_bSkipCellValueChanged = true;
                    cell.Value = false;
                    m_bSkipCellValueChanged = false;
                }
            }
            m_bSkipCellValueChanged = false;
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            List<string> checkedCurveNames = new List<string>();
            for (int i = 0; i < m_dgvChannels.RowCount; i++)
            {
                GameSynthCheckBoxCell checkBox = this.m_dgvChannels[0, i] as GameSynthCheckBoxCell;
                if (checkBox != null && checkBox.Checked)
                {
                    checkedCurveNames.Add(checkBox.Text);
                }
            }

            // With no rows checked this stays 0, giving a ChannelFile with 0 frames and 0
            // channels.
            float maxDuration = 0.0f;
            foreach(string str in checkedCurveNames)
            {
                AutomationCurve curve = Globals.Patch.AutomationCurve_Get(str);
                if (curve.Duration > maxDuration)
                    maxDuration = curve.Duration;
            }

            // Init the channel file.
            m_channelFile = new ChannelFile();
            // The decimal value is truncated to a whole frame rate of at least 1, the control's
            // minimum. Frame counts truncate too: 2.51 s at 24 fps gives 60.24, stored as 60.
            uint frameRate = (uint)((float)(this.m_nudFrameRate.Value));
            uint framesNumber = (uint)(maxDuration * frameRate);
            m_channelFile.FramesNumber = framesNumber;
            m_channelFile.FrameRate = frameRate;

            m_channelFile.ChannelsNumber = checkedCurveNames.Count;

            // The previous global sample rate is saved so it can be restored once every curve has
            // been sampled.
            float savedSampleRate = Globals.Settings.SampleRate;
            Globals.Settings.SampleRate = frameRate;

            foreach (string name in checkedCurveNames)
            {
                AutomationCurve curve = Globals.Patch.AutomationCurve_Get(name);
                float[] values = new float[framesNumber];

                // Each curve is initialised, stepped once per frame with LastValue read after each
                // step, then terminated, so every channel holds exactly framesNumber values.
                curve.Init();
                for (uint i = 0; i < framesNumber; i++)
                {
                    curve.Process();
                    values[i] = curve.LastValue;
                }
                curve.Terminate();

                // Spaces in curve names become underscores in the channel name, so "Pitch Bend"
                // becomes "Pitch_Bend".
                ChannelFile.Channel channel = new ChannelFile.Channel(curve.Name.Replace(' ', '_'), values);
                m_channelFile.Channels.Add(channel);
            }

            Globals.Settings.SampleRate = savedSampleRate;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only on an explicit Dispose, before the base
            // form cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
