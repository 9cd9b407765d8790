namespace GameSynth
{
    partial class SequenceEventListEditForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceEventListEditForm));
            m_eventListEditor = new Controls.SequenceEventListEditor();
            m_btnOk = new Controls.GameSynthButton();
            m_btnCancel = new Controls.GameSynthButton();
            m_btnPresets = new Controls.GameSynthButton();
            m_btnAudioAnalysis = new Controls.GameSynthButton();
            m_btnLoad = new GameSynth.Controls.GameSynthButton();
            m_btnSave = new GameSynth.Controls.GameSynthButton();
            SuspendLayout();
            // 
            // m_eventListEditor
            // 
            m_eventListEditor.AllowDrop = true;
            m_eventListEditor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_eventListEditor.BackColor = System.Drawing.Color.FromArgb(50, 50, 50);
            m_eventListEditor.EventList = null;
            m_eventListEditor.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            m_eventListEditor.Location = new System.Drawing.Point(9, 30);
            m_eventListEditor.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
            m_eventListEditor.Name = "m_eventListEditor";
            m_eventListEditor.Size = new System.Drawing.Size(785, 441);
            m_eventListEditor.TabIndex = 0;
            m_eventListEditor.TabStop = false;
            // 
            // m_btnOk
            // 
            m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            m_btnOk.ForeDisabledImage = (System.Drawing.Image)resources.GetObject("m_btnOk.ForeDisabledImage");
            m_btnOk.ForeHotImage = (System.Drawing.Image)resources.GetObject("m_btnOk.ForeHotImage");
            m_btnOk.ForeNomalImage = (System.Drawing.Image)resources.GetObject("m_btnOk.ForeNomalImage");
            m_btnOk.ForePressedImage = (System.Drawing.Image)resources.GetObject("m_btnOk.ForePressedImage");
            m_btnOk.Image = (System.Drawing.Image)resources.GetObject("m_btnOk.Image");
            m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
            m_btnOk.Location = new System.Drawing.Point(658, 483);
            m_btnOk.Name = "m_btnOk";
            m_btnOk.Size = new System.Drawing.Size(65, 19);
            m_btnOk.TabIndex = 5;
            m_btnOk.Text = "gameSynthButton1";
            m_btnOk.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            m_btnCancel.ForeDisabledImage = (System.Drawing.Image)resources.GetObject("m_btnCancel.ForeDisabledImage");
            m_btnCancel.ForeHotImage = (System.Drawing.Image)resources.GetObject("m_btnCancel.ForeHotImage");
            m_btnCancel.ForeNomalImage = (System.Drawing.Image)resources.GetObject("m_btnCancel.ForeNomalImage");
            m_btnCancel.ForePressedImage = (System.Drawing.Image)resources.GetObject("m_btnCancel.ForePressedImage");
            m_btnCancel.Image = (System.Drawing.Image)resources.GetObject("m_btnCancel.Image");
            m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
            m_btnCancel.Location = new System.Drawing.Point(729, 483);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(65, 19);
            m_btnCancel.TabIndex = 6;
            m_btnCancel.Text = "gameSynthButton2";
            m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnPresets
            // 
            m_btnPresets.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnPresets.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            m_btnPresets.ForeDisabledImage = Properties.Resources.GSBTN_Presets_Disabled;
            m_btnPresets.ForeHotImage = Properties.Resources.GSBTN_Presets_Hot;
            m_btnPresets.ForeNomalImage = Properties.Resources.GSBTN_Presets_Normal;
            m_btnPresets.ForePressedImage = Properties.Resources.GSBTN_Presets_Pressed;
            m_btnPresets.Image = Properties.Resources.GSBTN_Presets_Normal;
            m_btnPresets.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnPresets.Location = new System.Drawing.Point(9, 483);
            m_btnPresets.Name = "m_btnPresets";
            m_btnPresets.Size = new System.Drawing.Size(65, 19);
            m_btnPresets.TabIndex = 1;
            m_btnPresets.Text = "gameSynthButton1";
            m_btnPresets.UseVisualStyleBackColor = true;
            // 
            // m_btnAudioAnalysis
            // 
            m_btnAudioAnalysis.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnAudioAnalysis.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            m_btnAudioAnalysis.ForeDisabledImage = Properties.Resources.GSBTN_Analysis_Disabled;
            m_btnAudioAnalysis.ForeHotImage = Properties.Resources.GSBTN_Analysis_Hot;
            m_btnAudioAnalysis.ForeNomalImage = Properties.Resources.GSBTN_Analysis_Normal;
            m_btnAudioAnalysis.ForePressedImage = Properties.Resources.GSBTN_Analysis_Pressed;
            m_btnAudioAnalysis.Image = Properties.Resources.GSBTN_Analysis_Normal;
            m_btnAudioAnalysis.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnAudioAnalysis.Location = new System.Drawing.Point(80, 483);
            m_btnAudioAnalysis.Name = "m_btnAudioAnalysis";
            m_btnAudioAnalysis.Size = new System.Drawing.Size(65, 19);
            m_btnAudioAnalysis.TabIndex = 2;
            m_btnAudioAnalysis.Text = "gameSynthButton1";
            m_btnAudioAnalysis.UseVisualStyleBackColor = true;
            // 
            // m_btnLoad
            // 
            m_btnLoad.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnLoad.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            m_btnLoad.ForeDisabledImage = Properties.Resources.GSBTN_LoadText_Disabled;
            m_btnLoad.ForeHotImage = Properties.Resources.GSBTN_LoadText_Hot;
            m_btnLoad.ForeNomalImage = Properties.Resources.GSBTN_LoadText_Normal;
            m_btnLoad.ForePressedImage = Properties.Resources.GSBTN_LoadText_Pressed;
            m_btnLoad.Image = Properties.Resources.GSBTN_LoadText_Normal;
            m_btnLoad.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnLoad.Location = new System.Drawing.Point(151, 483);
            m_btnLoad.Name = "m_btnLoad";
            m_btnLoad.Size = new System.Drawing.Size(65, 19);
            m_btnLoad.TabIndex = 3;
            m_btnLoad.Text = "gameSynthButton1";
            m_btnLoad.UseVisualStyleBackColor = true;
            // 
            // m_btnSave
            // 
            m_btnSave.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnSave.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            m_btnSave.ForeDisabledImage = Properties.Resources.GSBTN_SaveText_Disabled;
            m_btnSave.ForeHotImage = Properties.Resources.GSBTN_SaveText_Hot;
            m_btnSave.ForeNomalImage = Properties.Resources.GSBTN_SaveText_Normal;
            m_btnSave.ForePressedImage = Properties.Resources.GSBTN_SaveText_Pressed;
            m_btnSave.Image = Properties.Resources.GSBTN_SaveText_Normal;
            m_btnSave.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnSave.Location = new System.Drawing.Point(222, 483);
            m_btnSave.Name = "m_btnSave";
            m_btnSave.Size = new System.Drawing.Size(65, 19);
            m_btnSave.TabIndex = 4;
            m_btnSave.Text = "gameSynthButton1";
            m_btnSave.UseVisualStyleBackColor = true;
            // 
            // SequenceEventListEditForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = m_btnCancel;
            Caption = "Events";
            ClientSize = new System.Drawing.Size(803, 511);
            Controls.Add(m_btnSave);
            Controls.Add(m_btnAudioAnalysis);
            Controls.Add(m_btnLoad);
            Controls.Add(m_btnPresets);
            Controls.Add(m_btnCancel);
            Controls.Add(m_btnOk);
            Controls.Add(m_eventListEditor);
            DrawIconBackground = false;
            DrawSpecialIcon = false;
            Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ForeColor = System.Drawing.Color.White;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SequenceEventListEditForm";
            Padding = new System.Windows.Forms.Padding(6, 27, 6, 6);
            Text = "SequenceEventListEditForm";
            ResumeLayout(false);
        }

        #endregion
        private Controls.SequenceEventListEditor m_eventListEditor;
        private Controls.GameSynthButton m_btnOk;
        private Controls.GameSynthButton m_btnCancel;
        private Controls.GameSynthButton m_btnPresets;
        private Controls.GameSynthButton m_btnAudioAnalysis;
        private Controls.GameSynthButton m_btnLoad;
        private Controls.GameSynthButton m_btnSave;
    }
}
