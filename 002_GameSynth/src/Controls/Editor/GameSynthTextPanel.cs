/*
 * Shows one text parameter in a borderless multiline text box that fills the panel. Every change
 * to the box is raised again as the panel's own TextChanged, with the panel as sender. The
 * parameter constructor fills the box from the parameter's Value before subscribing to changes, so
 * the initial value raises no event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GameSynth.Data;

namespace GameSynth.Controls.Editor
{
    public class GameSynthTextPanel : UserControl
    {
        /// <summary>
        /// Passes the panel so a handler can read ParameterName and Text from it.
        /// </summary>
        public delegate void GameSynthTextPanelEventHandler(GameSynthTextPanel sender);

        public delegate bool GameSynthTextPanelGetBooleanEventHandler(GameSynthTextPanel sender);

        public event GameSynthTextPanelEventHandler TextChanged;

        /// <summary>
        /// Forwards to the inner box; setting a different value raises TextChanged.
        /// </summary>
        public override string Text
        {
            get
            {
                return m_textBox.Text;
            }
            set
            {
                m_textBox.Text = value;
            }
        }

        public string ParameterName
        {
            get
            {
                return m_parameterName;
            }
        }

        /// <summary>
        /// Stays empty unless the parameter constructor supplies a name.
        /// </summary>
        private string m_parameterName = string.Empty;

        public GameSynthTextPanel()
        {
            InitializeComponent();

            this.DoubleBuffered = true;

            m_textBox.BackColor = Colors.COLOR_TEXT_BOX_BACK;
            m_textBox.ForeColor = Color.Black;

            m_textBox.TextChanged += m_textBox_TextChanged;

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        public GameSynthTextPanel(string parameterName, TextParameter parameter)
        {
            InitializeComponent();

            this.DoubleBuffered = true;

            // Value is cast to string, so the parameter must hold a string or null; it is loaded
            // before the TextChanged subscription below.
            m_textBox.Text = (string)parameter.Value;

            m_textBox.BackColor = Colors.COLOR_TEXT_BOX_BACK;
            m_textBox.ForeColor = Color.Black;

            m_textBox.TextChanged += m_textBox_TextChanged;

            m_parameterName = parameterName;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = Rectangle.Empty;
            rect.X = m_textBox.Left - 1;
            rect.Y = m_textBox.Top - 1;
            rect.Width = m_textBox.Width + 1;
            rect.Height = m_textBox.Height + 1;
            using (Pen pen = new Pen(Colors.COLOR_TEXT_BOX_FRAME))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
            base.OnPaint(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Runs for every change, including those made through the Text property.
        /// </summary>
        private void m_textBox_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this);
            }
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Docked to fill and multiline, so it takes the panel's whole size and wraps its text.
        /// </summary>
        private System.Windows.Forms.TextBox m_textBox;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_textBox
            // 
            this.m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_textBox.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_textBox.Location = new System.Drawing.Point(0, 0);
            this.m_textBox.Multiline = true;
            this.m_textBox.Name = "m_textBox";
            this.m_textBox.Size = new System.Drawing.Size(150, 50);
            this.m_textBox.TabIndex = 0;
            // 
            // GameSynthTextPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_textBox);
            this.Name = "GameSynthTextPanel";
            this.Size = new System.Drawing.Size(150, 50);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
