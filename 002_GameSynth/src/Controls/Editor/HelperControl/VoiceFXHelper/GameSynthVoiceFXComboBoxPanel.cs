/*
 * Wraps a GameSynthComboBox under a title label and exposes its index, items and drop-down height
 * as panel properties. Index changes on the inner combo box are re-raised as this panel's
 * IndexChanged, with the panel as sender, and the combo box's text colour follows the enabled
 * state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
    public partial class GameSynthVoiceFXComboBoxPanel : UserControl
    {
        public GameSynthVoiceFXComboBoxPanel()
        {
            // Must run before SetupComboBox, which subscribes to the m_comboBox created here.
            InitializeComponent();

            this.SetupComboBox();

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// コントロールに関連づいているパラメータ名を格納する
        /// </summary>
        public string ParameterName { get; set; }

        #region ComboBox

        public string Title
        {
            get { return this.m_lblParameterName.Text; }
            set { this.m_lblParameterName.Text = value; }
        }

        /// <summary>
        /// Appends to the existing items rather than replacing them; there is no getter.
        /// </summary>
        public string[] Items { set { this.m_comboBox.Items.AddRange( value); } }

        public int SelectedIndex
        {
            get { return this.m_comboBox.SelectedIndex; }
            set { this.m_comboBox.SelectedIndex = value; }
        }

        public int DropDownHeight
        {
            get { return this.m_comboBox.DropDownHeight; }
            set { this.m_comboBox.DropDownHeight = value; }
        }

        private void SetupComboBox()
        {
            this.m_comboBox.IndexChanged += this.m_comboBox_IndexChanged;
            this.m_comboBox.EnabledChanged += this.m_comboBox_EnabledChanged;
        }

        #region Event Handlers

        private void m_comboBox_IndexChanged(GameSynthComboBox sender, int index)
        {
            if (this.IndexChanged != null)
            {
                // The new index is not passed on; listeners read SelectedIndex from the sender.
                this.IndexChanged(this);
            }
        }

        private void m_comboBox_EnabledChanged(object sender, EventArgs e)
        {
            // The colour is chosen from the panel's Enabled value: black when enabled, gray
            // otherwise.
            this.m_comboBox.ForeColor = (this.Enabled) ? System.Drawing.Color.Black : System.Drawing.Color.Gray;
        }

        public delegate void GameSynthVoiceFXComboBoxPanelEventHandler(GameSynthVoiceFXComboBoxPanel sender);

        public event GameSynthVoiceFXComboBoxPanelEventHandler IndexChanged = null;
        #endregion
        #endregion
    }
}
