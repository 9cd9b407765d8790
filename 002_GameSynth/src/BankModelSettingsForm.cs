using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Controls.ModelSettingItem;
using GameSynth.Data;

namespace GameSynth
{
    /// <summary>
    /// Edits the model settings of the patches selected in the bank editor. The items are built
    /// from the first selected patch like the model settings of the patch info panel, but the
    /// patch is not touched: every changed value is collected by parameter name in
    /// ModelSettingParameterValues, which the bank editor applies to each selected patch.
    /// </summary>
    public class BankModelSettingsForm : GameSynthFormBase
    {
        /// <summary>
        /// Width of every setting item; the panel and the form's client width (plus 18) are sized
        /// from it.
        /// </summary>
        private const int WIDTH_SETTINGS = 260;

        private IContainer components = null;
        private GameSynthDoubleBufferedPanel m_pnlSettings;
        private GameSynthButton m_btnOk;
        private GameSynthButton m_btnCancel;

        // Combo box values are stored as int indices and numeric values as floats, as the bank
        // editor reads them back.
        private Dictionary<string, object> m_modelSettingParameterValues = new Dictionary<string, object>();

        /// <summary>
        /// Changed values by parameter name. Settings the user did not change are not listed.
        /// </summary>
        public Dictionary<string, object> ModelSettingParameterValues { get { return m_modelSettingParameterValues; } }

        public BankModelSettingsForm(Patch patch)
        {
            // Must run first: the panel and its ControlAdded handler that stacks the items have to
            // exist before any item is added.
            InitializeComponent();
            SetupModelSettingItems(patch);
        }

        private void SetupModelSettingItems(Patch patch)
        {
            // Only enum and number parameters get an item; parameters of any other type are not
            // shown and cannot be changed here.
            for (int i = 0; i < patch.AlgoParameter_GetNumber(); i++)
            {
                Parameter param = patch.AlgoParameter_GetInfo((short)i);

                if (param is EnumParameter)
                {
                    EnumParameter ep = (EnumParameter)param;
                    // The enum value is the combo box index of the current entry.
                    ComboBoxItem item = new ComboBoxItem(ep.Name, Convert.ToInt16(ep.Value), ep.m_valueNames);
                    item.Width = WIDTH_SETTINGS;
                    item.IndexChanged += new ComboBoxItem.IndexChangedEventHandler(cbi_IndexChanged);
                    m_pnlSettings.Controls.Add(item);
                }
                else if (param is NumberParameter)
                {
                    NumberParameter np = (NumberParameter)param;
                    NumericUpDownItem item = new NumericUpDownItem(np.Name, Convert.ToSingle(np.Value), np.m_minValue, np.m_maxValue, np.m_type == NumberParameter.NumberType.Integer);
                    item.Width = WIDTH_SETTINGS;
                    item.ValueChanged += new NumericUpDownItem.ValueChangedEventHandler(nudi_ValueChanged);
                    m_pnlSettings.Controls.Add(item);
                }
            }
            // Sized only after every item is added, so the panel fits the stacked items.
            m_pnlSettings.Height = m_pnlSettings.PreferredSize.Height;

            // Buttons sit 12 px under the fitted panel, and the client height follows so they stay
            // inside the form: bottom padding 3 plus 3 more.
            m_btnOk.Top = m_pnlSettings.Bottom + 12;
            m_btnCancel.Top = m_btnOk.Top;
            this.ClientSize = new Size(this.ClientSize.Width, m_btnOk.Bottom + this.Padding.Bottom + 3);
        }

        private void cbi_IndexChanged(ComboBoxItem sender, string parameterName, object value)
        {
            // A name once written stays listed, even if the user sets the original value back; the
            // last change wins.
            m_modelSettingParameterValues[parameterName] = value;
        }

        private void nudi_ValueChanged(NumericUpDownItem sender, string parameterName, object value)
        {
            m_modelSettingParameterValues[parameterName] = value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_pnlSettings = new GameSynthDoubleBufferedPanel();
            this.m_btnOk = new GameSynthButton();
            this.m_btnCancel = new GameSynthButton();
            this.SuspendLayout();
            // 
            // m_pnlSettings
            // 
            // Each added item is placed under the previous one, as in the patch info panel.
            this.m_pnlSettings.ControlAdded += new ControlEventHandler(GUIUtils.modelSettingPanel_ControlAdded);
            this.m_pnlSettings.Location = new Point(9, 33);
            this.m_pnlSettings.Name = "m_pnlSettings";
            this.m_pnlSettings.Size = new Size(WIDTH_SETTINGS, 100);
            this.m_pnlSettings.TabIndex = 0;
            // 
            // m_btnOk
            // 
            this.m_btnOk.DialogResult = DialogResult.OK;
            this.m_btnOk.FocusedRectangleColor = Color.White;
            this.m_btnOk.FocusedRectanglePadding = new Padding(3, 3, 7, 7);
            this.m_btnOk.Kind = GameSynthButton.ButtonKind.Ok;
            this.m_btnOk.Location = new Point(133, 145);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new Size(65, 19);
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = DialogResult.Cancel;
            this.m_btnCancel.FocusedRectangleColor = Color.White;
            this.m_btnCancel.FocusedRectanglePadding = new Padding(3, 3, 7, 7);
            this.m_btnCancel.Kind = GameSynthButton.ButtonKind.Cancel;
            this.m_btnCancel.Location = new Point(204, 145);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new Size(65, 19);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // BankModelSettingsForm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnCancel;
            this.Caption = "Model settings";
            this.ClientSize = new Size(WIDTH_SETTINGS + 18, 170);
            this.Controls.Add(this.m_pnlSettings);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnCancel);
            this.DrawSpecialIcon = false;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BankModelSettingsForm";
            this.Padding = new Padding(6, 27, 6, 3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Model settings";
            this.ResumeLayout(false);
        }
    }
}
