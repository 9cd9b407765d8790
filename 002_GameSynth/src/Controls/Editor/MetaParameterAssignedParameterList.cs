using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// The list of parameters assigned to the meta-parameter shown in the meta-parameter editor.
    /// Each row has a check box (draw the parameter's curve or not), a colour swatch (click to pick
    /// the curve colour) and the parameter name (click to edit that curve).
    /// Rows are named as the curve panel expects: the parameter name, or for VoiceFX
    /// "prefix-instance-name" with a one-based instance number.
    /// </summary>
    public class MetaParameterAssignedParameterList : UserControl
    {
        #region Delegates and Events

        public delegate void ParameterItemSelecedEventHandler(MetaParameterAssignedParameterList sender, string parameterName);
        public delegate void ParameterCheckedChangedEventHandler(MetaParameterAssignedParameterList sender, string parameterName, bool check);
        public delegate void ParameterColorChangedEventHandler(MetaParameterAssignedParameterList sender, string parameterName, Color color);

        public event ParameterItemSelecedEventHandler ParameterItemSelected;
        public event ParameterCheckedChangedEventHandler ParameterCheckedChanged;
        public event ParameterColorChangedEventHandler ParameterColorChanged;

        #endregion

        #region Members

        private const int ITEM_HEIGHT = 22;
        private const int SWATCH_SIZE = 14;
        private static readonly Color COLOR_ITEM_SELECTED = Color.FromArgb(93, 93, 100);

        private IContainer components = null;
        private Panel m_pnlItems;
        private Label m_lblSelected = null;

        #endregion

        public MetaParameterAssignedParameterList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the rows with one row per variation.
        /// </summary>
        public void AddItems(ParameterVariation[] variations)
        {
            m_pnlItems.SuspendLayout();
            m_pnlItems.Controls.Clear();
            // The old labels are gone, so the reference to the selected one is dropped and no row
            // starts highlighted.
            m_lblSelected = null;

            int y = 0;
            foreach (ParameterVariation variation in variations)
            {
                // VoiceFX names carry the prefix and a one-based instance number. For example,
                // prefix "V", InstanceCount 0 and name "Gain" give "V-1-Gain".
                string name = (Globals.Patch is VoiceFXPatch)
                    ? variation.ParameterPrefix + "-" + (variation.InstanceCount + 1).ToString() + "-" + variation.ParameterName
                    : variation.ParameterName;

                CheckBox chk = new CheckBox();
                // Checked is set before the handler is attached, so building the list raises no
                // ParameterCheckedChanged.
                chk.Checked = true;
                // Centres the 16-pixel box in the 22-pixel row: (22 - 16) / 2 = 3 pixels down.
                chk.Location = new Point(3, y + (ITEM_HEIGHT - 16) / 2);
                chk.Size = new Size(16, 16);
                // Every control of a row carries the row name in Tag, and the events send that
                // name. Rows with the same name therefore send the same name.
                chk.Tag = name;
                chk.CheckedChanged += new EventHandler(chk_CheckedChanged);

                Panel swatch = new Panel();
                swatch.BackColor = variation.Color;
                swatch.BorderStyle = BorderStyle.FixedSingle;
                swatch.Cursor = Cursors.Hand;
                // Centres the 14-pixel swatch in the row: (22 - 14) / 2 = 4 pixels down.
                swatch.Location = new Point(chk.Right + 3, y + (ITEM_HEIGHT - SWATCH_SIZE) / 2);
                swatch.Size = new Size(SWATCH_SIZE, SWATCH_SIZE);
                swatch.Tag = name;
                swatch.Click += new EventHandler(swatch_Click);

                Label lbl = new Label();
                lbl.AutoEllipsis = true;
                lbl.Cursor = Cursors.Hand;
                lbl.Location = new Point(swatch.Right + 6, y);
                // The label fills the width left of the panel but is never narrower than 10
                // pixels.
                lbl.Size = new Size(Math.Max(10, m_pnlItems.ClientSize.Width - lbl.Left - 3), ITEM_HEIGHT);
                lbl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                lbl.Text = name;
                lbl.Tag = name;
                lbl.TextAlign = ContentAlignment.MiddleLeft;
                lbl.Click += new EventHandler(lbl_Click);

                m_pnlItems.Controls.Add(chk);
                m_pnlItems.Controls.Add(swatch);
                m_pnlItems.Controls.Add(lbl);
                // Rows stack 22 pixels apart. An empty array leaves the list empty.
                y += ITEM_HEIGHT;
            }
            m_pnlItems.ResumeLayout();
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            if (ParameterCheckedChanged != null)
            {
                ParameterCheckedChanged(this, (string)chk.Tag, chk.Checked);
            }
        }

        private void swatch_Click(object sender, EventArgs e)
        {
            Panel swatch = (Panel)sender;
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = swatch.BackColor;
                // Cancelling the dialog keeps the colour and raises no event.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    swatch.BackColor = dialog.Color;
                    if (ParameterColorChanged != null)
                    {
                        ParameterColorChanged(this, (string)swatch.Tag, dialog.Color);
                    }
                }
            }
        }

        private void lbl_Click(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            // Only one label is highlighted at a time. The previous one is cleared first.
            if (m_lblSelected != null)
            {
                m_lblSelected.BackColor = Color.Transparent;
            }
            m_lblSelected = lbl;
            m_lblSelected.BackColor = COLOR_ITEM_SELECTED;
            if (ParameterItemSelected != null)
            {
                ParameterItemSelected(this, (string)lbl.Tag);
            }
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
            this.m_pnlItems = new Panel();
            this.SuspendLayout();
            // 
            // m_pnlItems
            // 
            this.m_pnlItems.AutoScroll = true;
            this.m_pnlItems.BackColor = Color.FromArgb(38, 38, 44);
            this.m_pnlItems.Dock = DockStyle.Fill;
            this.m_pnlItems.Name = "m_pnlItems";
            // 
            // MetaParameterAssignedParameterList
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlItems);
            this.DoubleBuffered = true;
            this.Name = "MetaParameterAssignedParameterList";
            this.Size = new Size(254, 468);
            this.ResumeLayout(false);
        }
    }
}
