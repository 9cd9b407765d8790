/*
 * Pairs a 20 by 20 GameSynthCheckBox with a label to its right, and re-raises the checkbox's
 * CheckedChanged as the panel's own event, passing the panel and the new state. Initialize builds
 * both children, and each constructor sizes the panel to the label's height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace GameSynth.Controls
{
    public class GameSynthCheckBoxPanel : Panel
    {
        #region Delegates
        public delegate void GameSynthCheckedChangedEventHandler(GameSynthCheckBoxPanel sender, bool check);
        #endregion Delegates

        #region Events
        public event GameSynthCheckedChangedEventHandler CheckedChanged;
        #endregion Events

        #region Properties
        /// <summary>
        /// Setting the name also relabels the control, while ChangeDisplayText changes only the
        /// label and leaves this name alone.
        /// </summary>
        public string ParameterName
        {
            get { return m_paramName; }
            set 
            { 
                m_paramName = value;
                if (m_label != null)
                {
                    m_label.Text = value;
                }
            }
        }
        public bool Checked
        {
            get { return m_checkBox.Checked; }
            set { m_checkBox.Checked = value; }
        }
        #endregion Properties

        #region Fields
        private string m_paramName = string.Empty;

        private GameSynthCheckBox m_checkBox;
        private Label m_label;
        #endregion Fields

        #region Constructors
        public GameSynthCheckBoxPanel()
        {
            this.DoubleBuffered = true;

            // Initialize must come first, since the height and label text below read m_label.
            Initialize();

            this.Height = m_label.Height;

            GUIUtils.SetUpLabels(Controls, null);
        }
        public GameSynthCheckBoxPanel(string paramName)
        {
            this.DoubleBuffered = true;

            Initialize();

            m_paramName = paramName;
            m_label.Text = paramName;

            this.Height = m_label.Height;

            GUIUtils.SetUpLabels(Controls, null);
        }
        #endregion Constructors

        #region Methods

        public void ChangeDisplayText(string text)
        {
            if (m_label != null)
            {
                m_label.Text = text;
            }
        }

        private void Initialize()
        {
            GameSynthCheckBox chk = new GameSynthCheckBox();
            chk.AutoSize = false;
            chk.Size = new Size(20, 20);
            chk.Location = new Point(0, 0);
            chk.CheckedChanged += new EventHandler(chk_CheckedChanged);
            this.Controls.Add(chk);

            Label lbl = new Label();
            lbl.Font = new Font("Calibri", 9);
            lbl.ForeColor = Color.White;
            // The label starts as wide as the panel minus the checkbox, measured at construction;
            // the right anchor then keeps it stretched as the panel resizes.
            lbl.Size = new Size(this.Width - 20, 20);
            lbl.Location = new Point(chk.Right, 0);
            lbl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(lbl);

            m_checkBox = chk;
            m_label = lbl;
        }
        #endregion Methods

        #region EventHandlers
        /// <summary>
        /// Reports the checkbox's state after the change, with the panel rather than the checkbox
        /// as sender.
        /// </summary>
        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, m_checkBox.Checked);
            }
        }
        #endregion EventHandlers
    }
}
