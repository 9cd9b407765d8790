using GameSynth.Controls.SequenceEventList;
using System.ComponentModel;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    partial class SequenceEventListEditor
    {
        #region Members
        private IContainer components = null;
        private SequenceEventListGridView m_gridView;
        private GameSynthDoubleBufferedPanel m_pnlUtilities;
        private GameSynthButton m_btnClear;
        private GameSynthButton m_btnRemove;
        private GameSynthButton m_btnAdd;
        private GameSynthButton m_btnZoomOut;
        private GameSynthButton m_btnZoomIn;
        private GameSynthCheckBox m_chkShowValue1;
        private GameSynthCheckBox m_chkShowValue3;
        private GameSynthCheckBox m_chkShowValue2;
        private SequenceEventDetailPanel m_pnlEventDetail;
        #endregion

        #region Override Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        private void InitializeComponent()
        {
            this.m_pnlUtilities = new GameSynthDoubleBufferedPanel();
            this.m_pnlEventDetail = new GameSynth.Controls.SequenceEventList.SequenceEventDetailPanel();
            this.m_chkShowValue3 = new GameSynthCheckBox();
            this.m_chkShowValue2 = new GameSynthCheckBox();
            this.m_chkShowValue1 = new GameSynthCheckBox();
            this.m_btnZoomOut = new GameSynthButton();
            this.m_btnZoomIn = new GameSynthButton();
            this.m_btnClear = new GameSynthButton();
            this.m_btnRemove = new GameSynthButton();
            this.m_btnAdd = new GameSynthButton();
            this.m_gridView = new GameSynth.Controls.SequenceEventList.SequenceEventListGridView();
            this.m_pnlUtilities.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlUtilities
            // 
            this.m_pnlUtilities.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(89)))), ((int)(((byte)(94)))));
            this.m_pnlUtilities.Controls.Add(this.m_pnlEventDetail);
            this.m_pnlUtilities.Controls.Add(this.m_chkShowValue3);
            this.m_pnlUtilities.Controls.Add(this.m_chkShowValue2);
            this.m_pnlUtilities.Controls.Add(this.m_chkShowValue1);
            this.m_pnlUtilities.Controls.Add(this.m_btnZoomOut);
            this.m_pnlUtilities.Controls.Add(this.m_btnZoomIn);
            this.m_pnlUtilities.Controls.Add(this.m_btnClear);
            this.m_pnlUtilities.Controls.Add(this.m_btnRemove);
            this.m_pnlUtilities.Controls.Add(this.m_btnAdd);
            this.m_pnlUtilities.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlUtilities.Location = new System.Drawing.Point(0, 420);
            this.m_pnlUtilities.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlUtilities.Name = "m_pnlUtilities";
            this.m_pnlUtilities.Padding = new System.Windows.Forms.Padding(24, 1, 0, 1);
            this.m_pnlUtilities.Size = new System.Drawing.Size(791, 24);
            this.m_pnlUtilities.TabIndex = 2;
            // 
            // m_pnlEventDetail
            // 
            this.m_pnlEventDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlEventDetail.AutoSize = true;
            this.m_pnlEventDetail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_pnlEventDetail.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pnlEventDetail.Location = new System.Drawing.Point(395, 1);
            this.m_pnlEventDetail.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.m_pnlEventDetail.Name = "m_pnlEventDetail";
            this.m_pnlEventDetail.Size = new System.Drawing.Size(395, 22);
            this.m_pnlEventDetail.TabIndex = 8;
            this.m_pnlEventDetail.Visible = false;
            // 
            // m_chkShowValue3
            // 
            this.m_chkShowValue3.Checked = true;
            this.m_chkShowValue3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chkShowValue3.DrawFocusedRectangle = true;
            this.m_chkShowValue3.DrawText = false;
            this.m_chkShowValue3.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkShowValue3.ForeCheckedHot = global::GameSynth.Properties.Resources.GSCHK_SEL_Value3_Checked_Hot;
            this.m_chkShowValue3.ForeCheckedNormal = global::GameSynth.Properties.Resources.GSCHK_SEL_Value3_Checked_Normal;
            this.m_chkShowValue3.ForeCheckedPressed = global::GameSynth.Properties.Resources.GSCHK_SEL_Value3_Checked_Pressed;
            this.m_chkShowValue3.ForeDisabled = global::GameSynth.Properties.Resources.GSCHK_SEL_Value3_Disabled;
            this.m_chkShowValue3.ForeUncheckedHot = global::GameSynth.Properties.Resources.GSCHK_SEL_Value3_Unchecked_Hot;
            this.m_chkShowValue3.ForeUncheckedNormal = global::GameSynth.Properties.Resources.GSCHK_SEL_Value3_Unchecked_Normal;
            this.m_chkShowValue3.ForeUncheckedPressed = global::GameSynth.Properties.Resources.GSCHK_SEL_Value3_Unchecked_Pressed;
            this.m_chkShowValue3.Image = global::GameSynth.Properties.Resources.GSCHK_SEL_Value3_Checked_Normal;
            this.m_chkShowValue3.Location = new System.Drawing.Point(186, 1);
            this.m_chkShowValue3.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_chkShowValue3.Name = "m_chkShowValue3";
            this.m_chkShowValue3.Size = new System.Drawing.Size(18, 18);
            this.m_chkShowValue3.TabIndex = 7;
            this.m_chkShowValue3.Text = "gameSynthCheckBox1";
            this.m_chkShowValue3.UseVisualStyleBackColor = true;
            // 
            // m_chkShowValue2
            // 
            this.m_chkShowValue2.Checked = true;
            this.m_chkShowValue2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chkShowValue2.DrawFocusedRectangle = true;
            this.m_chkShowValue2.DrawText = false;
            this.m_chkShowValue2.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkShowValue2.ForeCheckedHot = global::GameSynth.Properties.Resources.GSCHK_SEL_Value2_Checked_Hot;
            this.m_chkShowValue2.ForeCheckedNormal = global::GameSynth.Properties.Resources.GSCHK_SEL_Value2_Checked_Normal;
            this.m_chkShowValue2.ForeCheckedPressed = global::GameSynth.Properties.Resources.GSCHK_SEL_Value2_Checked_Pressed;
            this.m_chkShowValue2.ForeDisabled = global::GameSynth.Properties.Resources.GSCHK_SEL_Value2_Disabled;
            this.m_chkShowValue2.ForeUncheckedHot = global::GameSynth.Properties.Resources.GSCHK_SEL_Value2_Unchecked_Hot;
            this.m_chkShowValue2.ForeUncheckedNormal = global::GameSynth.Properties.Resources.GSCHK_SEL_Value2_Unchecked_Normal;
            this.m_chkShowValue2.ForeUncheckedPressed = global::GameSynth.Properties.Resources.GSCHK_SEL_Value2_Unchecked_Pressed;
            this.m_chkShowValue2.Image = global::GameSynth.Properties.Resources.GSCHK_SEL_Value2_Checked_Normal;
            this.m_chkShowValue2.Location = new System.Drawing.Point(165, 1);
            this.m_chkShowValue2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_chkShowValue2.Name = "m_chkShowValue2";
            this.m_chkShowValue2.Size = new System.Drawing.Size(18, 18);
            this.m_chkShowValue2.TabIndex = 6;
            this.m_chkShowValue2.Text = "gameSynthCheckBox1";
            this.m_chkShowValue2.UseVisualStyleBackColor = true;
            // 
            // m_chkShowValue1
            // 
            this.m_chkShowValue1.Checked = true;
            this.m_chkShowValue1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chkShowValue1.DrawFocusedRectangle = true;
            this.m_chkShowValue1.DrawText = false;
            this.m_chkShowValue1.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkShowValue1.ForeCheckedHot = global::GameSynth.Properties.Resources.GSCHK_SEL_Value1_Checked_Hot;
            this.m_chkShowValue1.ForeCheckedNormal = global::GameSynth.Properties.Resources.GSCHK_SEL_Value1_Checked_Normal;
            this.m_chkShowValue1.ForeCheckedPressed = global::GameSynth.Properties.Resources.GSCHK_SEL_Value1_Checked_Pressed;
            this.m_chkShowValue1.ForeDisabled = global::GameSynth.Properties.Resources.GSCHK_SEL_Value1_Disabled;
            this.m_chkShowValue1.ForeUncheckedHot = global::GameSynth.Properties.Resources.GSCHK_SEL_Value1_Unchecked_Hot;
            this.m_chkShowValue1.ForeUncheckedNormal = global::GameSynth.Properties.Resources.GSCHK_SEL_Value1_Unchecked_Normal;
            this.m_chkShowValue1.ForeUncheckedPressed = global::GameSynth.Properties.Resources.GSCHK_SEL_Value1_Unchecked_Pressed;
            this.m_chkShowValue1.Image = global::GameSynth.Properties.Resources.GSCHK_SEL_Value1_Checked_Normal;
            this.m_chkShowValue1.Location = new System.Drawing.Point(144, 1);
            this.m_chkShowValue1.Margin = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.m_chkShowValue1.Name = "m_chkShowValue1";
            this.m_chkShowValue1.Size = new System.Drawing.Size(18, 18);
            this.m_chkShowValue1.TabIndex = 5;
            this.m_chkShowValue1.Text = "gameSynthCheckBox1";
            this.m_chkShowValue1.UseVisualStyleBackColor = true;
            // 
            // m_btnZoomOut
            // 
            this.m_btnZoomOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnZoomOut.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnZoomOut.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnZoomOut.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomOut_Disabled;
            this.m_btnZoomOut.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomOut_Hot;
            this.m_btnZoomOut.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomOut_Normal;
            this.m_btnZoomOut.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomOut_Pressed;
            this.m_btnZoomOut.Image = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomOut_Normal;
            this.m_btnZoomOut.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnZoomOut.Location = new System.Drawing.Point(114, 1);
            this.m_btnZoomOut.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_btnZoomOut.Name = "m_btnZoomOut";
            this.m_btnZoomOut.Size = new System.Drawing.Size(18, 18);
            this.m_btnZoomOut.TabIndex = 4;
            this.m_btnZoomOut.Text = "gameSynthButton1";
            this.m_btnZoomOut.UseVisualStyleBackColor = true;
            // 
            // m_btnZoomIn
            // 
            this.m_btnZoomIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnZoomIn.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnZoomIn.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnZoomIn.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomIn_Disabled;
            this.m_btnZoomIn.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomIn_Hot;
            this.m_btnZoomIn.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomIn_Normal;
            this.m_btnZoomIn.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomIn_Pressed;
            this.m_btnZoomIn.Image = global::GameSynth.Properties.Resources.GSBTN_SELGridView_ZoomIn_Normal;
            this.m_btnZoomIn.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnZoomIn.Location = new System.Drawing.Point(93, 1);
            this.m_btnZoomIn.Margin = new System.Windows.Forms.Padding(9, 0, 0, 0);
            this.m_btnZoomIn.Name = "m_btnZoomIn";
            this.m_btnZoomIn.Size = new System.Drawing.Size(18, 18);
            this.m_btnZoomIn.TabIndex = 3;
            this.m_btnZoomIn.Text = "gameSynthButton1";
            this.m_btnZoomIn.UseVisualStyleBackColor = true;
            // 
            // m_btnClear
            // 
            this.m_btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnClear.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClear.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnClear.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Disabled;
            this.m_btnClear.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Hot;
            this.m_btnClear.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Normal;
            this.m_btnClear.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Pressed;
            this.m_btnClear.Image = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Normal;
            this.m_btnClear.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnClear.Location = new System.Drawing.Point(66, 1);
            this.m_btnClear.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Size = new System.Drawing.Size(18, 18);
            this.m_btnClear.TabIndex = 2;
            this.m_btnClear.Text = "gameSynthButton1";
            this.m_btnClear.UseVisualStyleBackColor = true;
            // 
            // m_btnRemove
            // 
            this.m_btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnRemove.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRemove.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnRemove.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Disabled;
            this.m_btnRemove.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Hot;
            this.m_btnRemove.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Normal;
            this.m_btnRemove.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Pressed;
            this.m_btnRemove.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Normal;
            this.m_btnRemove.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRemove.Location = new System.Drawing.Point(45, 1);
            this.m_btnRemove.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Size = new System.Drawing.Size(18, 18);
            this.m_btnRemove.TabIndex = 1;
            this.m_btnRemove.Text = "gameSynthButton1";
            this.m_btnRemove.UseVisualStyleBackColor = true;
            // 
            // m_btnAdd
            // 
            this.m_btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnAdd.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnAdd.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnAdd.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.m_btnAdd.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.m_btnAdd.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.m_btnAdd.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.m_btnAdd.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.m_btnAdd.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnAdd.Location = new System.Drawing.Point(24, 1);
            this.m_btnAdd.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.Size = new System.Drawing.Size(18, 18);
            this.m_btnAdd.TabIndex = 0;
            this.m_btnAdd.Text = "gameSynthButton1";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            // 
            // m_gridView
            // 
            this.m_gridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gridView.EventList = null;
            this.m_gridView.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_gridView.ForeColor = System.Drawing.Color.White;
            this.m_gridView.Location = new System.Drawing.Point(0, 0);
            this.m_gridView.Margin = new System.Windows.Forms.Padding(0);
            this.m_gridView.Name = "m_gridView";
            this.m_gridView.ShowEventValue1 = true;
            this.m_gridView.ShowEventValue2 = true;
            this.m_gridView.ShowEventValue3 = true;
            this.m_gridView.Size = new System.Drawing.Size(791, 420);
            this.m_gridView.TabIndex = 0;
            // 
            // SequenceEventListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlUtilities);
            this.Controls.Add(this.m_gridView);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SequenceEventListEditor";
            this.Size = new System.Drawing.Size(791, 444);
            this.m_pnlUtilities.ResumeLayout(false);
            this.m_pnlUtilities.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
