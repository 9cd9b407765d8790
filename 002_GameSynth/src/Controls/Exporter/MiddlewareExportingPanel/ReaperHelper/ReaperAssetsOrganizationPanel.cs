/*
 * A WinForms panel that collects how exported sounds are placed in a Reaper project: the track
 * mode and name, where items go, the offset mode, and a first position and an offset in seconds.
 * The host calls ChangedProject whenever the project changes. It enables or disables all inputs
 * together, resets the three mode combo boxes, and reloads the track-name list from the project
 * file. The read-only properties cast each combo box's selected index straight to a ReaperOptions
 * enum, so the items that SetupControls adds must line up with enum values 0, 1, 2 and so on.
 * Picking a tracks-used mode swaps between a free-text track name and a list of existing tracks.
 */
#pragma warning disable 1591

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;
using tsugiAudioExporter;

namespace GameSynth.Controls.Exporter.MiddlewareExportingPanel.ReaperHelper
{
    public partial class ReaperAssetsOrganizationPanel : UserControl
    {
        #region Constructor and Properties
        public ReaperAssetsOrganizationPanel()
        {
            InitializeComponent();
            
            // Double buffering keeps the custom frames drawn in OnPaintBackground from flickering
            // on repaint.
            DoubleBuffered = true;
        }

        public string TrackName { get { return m_txtTrackName.Text; } }        
        /// <summary>
        /// Before a valid project is set, or after an invalid one, the index is -1, so the cast
        /// gives a value outside the enum's named members.
        /// </summary>
        public ReaperOptions.TrackMode TracksUsed { get { return (ReaperOptions.TrackMode)m_cmbTracksUsed.SelectedIndex; } }
        public ReaperOptions.OffsetMode OffsetMode { get { return (ReaperOptions.OffsetMode)m_cmbOffsetMode.SelectedIndex; } }
        public ReaperOptions.ItemInsertionMode InsertionMode { get { return (ReaperOptions.ItemInsertionMode)m_cmbSoundsLocation.SelectedIndex; } }
        /// <summary>
        /// This reads from the track list, which is visible only in mode index 1. In mode 0,
        /// TrackName supplies the name.
        /// </summary>
        public string TrackSelected { get { return m_cmbTrackName.SelectedText; } }
        /// <summary>
        /// The value is a decimal with three places, capped at 10000 by the designer, and is
        /// narrowed to float here.
        /// </summary>
        public float Offset { get { return (float)m_nudOffset.Value; } }
        public float Position { get { return (float)m_nudPosition.Value; } }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            // Styling runs before the combo boxes are filled. The default text set after it
            // replaces the designer's "GameSynth track".
            GUIUtils.SetUpLabels(Controls, null);
            GUIUtils.SetUpStandardTextBox(Controls);
            SetupControls();
            
            
            m_txtTrackName.Text = "GameSynth";
            
            base.OnLoad(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // The frames are drawn after the base background so that they appear on top of it.
            GUIUtils.DrawStandardTextBoxFrame(e.Graphics, Controls, 1, 1, 1, 1);

        }

        public void ChangedProject(bool hasValidProject, string projectPath)
        {
            m_txtTrackName.Enabled = m_lblTracksUsed.Enabled = hasValidProject;

            m_nudOffset.Enabled = m_lblOffset.Enabled = m_lblOffsetUnit.Enabled = hasValidProject;
            m_nudPosition.Enabled = m_lblPosition.Enabled = m_lblPositionUnit.Enabled = hasValidProject;
            m_cmbTracksUsed.Enabled = m_lblTrackName.Enabled = hasValidProject;
            // With a project loaded, the first entry is selected; without one, nothing is
            // selected.
            m_cmbTracksUsed.SelectedIndex = m_cmbTracksUsed.Enabled ? 0: -1;
            m_cmbOffsetMode.Enabled = m_lblOffsetMode.Enabled = hasValidProject;
            m_cmbOffsetMode.SelectedIndex = m_cmbOffsetMode.Enabled ? 0 : -1;
            m_cmbSoundsLocation.Enabled = m_lblSoundsLocation.Enabled = hasValidProject;

            // This tests the label's Enabled, which was just set to the same value as the combo
            // box, so the result matches.
            m_cmbSoundsLocation.SelectedIndex = m_lblSoundsLocation.Enabled ? 0 : -1;

            if (hasValidProject)
            {
                // The list is cleared and refilled only for a valid project. An invalid project
                // leaves the previous names in the list.
                m_cmbTrackName.Items.Clear();
                string error = "";
                var names = ReaperUtils.GetTrackNames(projectPath, ref error);
                foreach (string name in names)
                {
                    m_cmbTrackName.Items.Add(name);
                }

            }
            
        }

        /// <summary>
        /// Index 0 shows the text box for typing a name, and index 1 shows the list of existing
        /// tracks. Any other index, including -1, leaves visibility as it was.
        /// </summary>
        private void m_cmbTracksUsed_IndexChanged(GameSynthComboBox sender, int index)
        {
            if (index == 0)
            {
                m_cmbTrackName.Visible = false;
                m_txtTrackName.Visible = true;
                m_txtTrackName.Show();
            }
            else if (index == 1)
            {
                m_cmbTrackName.Visible = true;
                m_txtTrackName.Visible = false;
                m_txtTrackName.Hide();
            }
        }
        private void SetupControls()
        {
            // Enum.GetValues returns members sorted by underlying value, which gives the item
            // order the index casts in the properties rely on.
            foreach(ReaperOptions.TrackMode value in Enum.GetValues(typeof(ReaperOptions.TrackMode)))
            {
                m_cmbTracksUsed.Items.Add(value.ToFriendlyString());
            }
            m_cmbTracksUsed.SelectedIndex = -1;

            foreach (ReaperOptions.ItemInsertionMode value in Enum.GetValues(typeof(ReaperOptions.ItemInsertionMode)))
            {
                m_cmbSoundsLocation.Items.Add(value.ToFriendlyString());
            }
            m_cmbSoundsLocation.SelectedIndex = -1;

            foreach (ReaperOptions.OffsetMode value in Enum.GetValues(typeof(ReaperOptions.OffsetMode)))
            {
                m_cmbOffsetMode.Items.Add(value.ToFriendlyString());
            }
            m_cmbOffsetMode.SelectedIndex = -1;

            // The list starts hidden so that the text box is shown, matching mode 0, which
            // ChangedProject selects.
            m_cmbTrackName.Visible = false;
        }
    }

    #region Designer generated code

    partial class ReaperAssetsOrganizationPanel
    {
        private IContainer components = null;

        private System.Windows.Forms.Label m_lblTracksUsed;
        private System.Windows.Forms.Label m_lblTrackName;
        private System.Windows.Forms.TextBox m_txtTrackName;
        private GameSynth.Controls.GameSynthComboBox m_cmbTracksUsed;
        private GameSynth.Controls.SectionTitlePictureBox sectionTitlePictureBox1;
        private System.Windows.Forms.Label m_lblSoundsLocation;
        private GameSynth.Controls.GameSynthComboBox m_cmbSoundsLocation;
        private GameSynth.Controls.GameSynthComboBox m_cmbTrackName;
        private GameSynth.Controls.GameSynthNumericUpDownV2 m_nudPosition;
        private System.Windows.Forms.Label m_lblPositionUnit;
        private System.Windows.Forms.Label m_lblPosition;
        private System.Windows.Forms.Label m_lblOffset;
        private System.Windows.Forms.Label m_lblOffsetUnit;
        private GameSynth.Controls.GameSynthNumericUpDownV2 m_nudOffset;
        private System.Windows.Forms.Label m_lblOffsetMode;
        private GameSynth.Controls.GameSynthComboBox m_cmbOffsetMode;

        /// <summary>
        /// The layout is fixed at 637 pixels wide and grows or shrinks in height. Only
        /// m_cmbTracksUsed has its index-change event wired. The other combo boxes are read through
        /// the properties only when they are queried.
        /// </summary>
        protected override void Dispose(bool disposing)    {        if (disposing && (components != null))        {            components.Dispose();        }        base.Dispose(disposing);    }    private void InitializeComponent()    {        var resources = new ComponentResourceManager(typeof(ReaperAssetsOrganizationPanel));        m_lblTracksUsed = new System.Windows.Forms.Label();        m_lblTrackName = new System.Windows.Forms.Label();        m_txtTrackName = new System.Windows.Forms.TextBox();        sectionTitlePictureBox1 = new GameSynth.Controls.SectionTitlePictureBox();        m_cmbTracksUsed = new GameSynth.Controls.GameSynthComboBox();        m_lblSoundsLocation = new System.Windows.Forms.Label();        m_cmbSoundsLocation = new GameSynth.Controls.GameSynthComboBox();        m_cmbTrackName = new GameSynth.Controls.GameSynthComboBox();        m_nudPosition = new GameSynth.Controls.GameSynthNumericUpDownV2();        m_lblPositionUnit = new System.Windows.Forms.Label();        m_lblPosition = new System.Windows.Forms.Label();        m_lblOffset = new System.Windows.Forms.Label();        m_lblOffsetUnit = new System.Windows.Forms.Label();        m_nudOffset = new GameSynth.Controls.GameSynthNumericUpDownV2();        m_lblOffsetMode = new System.Windows.Forms.Label();        m_cmbOffsetMode = new GameSynth.Controls.GameSynthComboBox();        ((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox1)).BeginInit();        ((System.ComponentModel.ISupportInitialize)(this.m_nudPosition)).BeginInit();        ((System.ComponentModel.ISupportInitialize)(this.m_nudOffset)).BeginInit();        this.SuspendLayout();        // 
        // m_lblTracksUsed
        // 
        m_lblTracksUsed.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_lblTracksUsed.Location = new System.Drawing.Point(3, 35);        m_lblTracksUsed.Margin = new System.Windows.Forms.Padding(3);        m_lblTracksUsed.Name = "m_lblTracksUsed";        m_lblTracksUsed.Size = new System.Drawing.Size(128, 21);        m_lblTracksUsed.TabIndex = 0;        m_lblTracksUsed.Text = "Tracks used";        m_lblTracksUsed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;        // 
        // m_lblTrackName
        // 
        m_lblTrackName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_lblTrackName.Location = new System.Drawing.Point(318, 35);        m_lblTrackName.Margin = new System.Windows.Forms.Padding(3);        m_lblTrackName.Name = "m_lblTrackName";        m_lblTrackName.Size = new System.Drawing.Size(87, 21);        m_lblTrackName.TabIndex = 4;        m_lblTrackName.Text = "Track name";        m_lblTrackName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;        // 
        // m_txtTrackName
        // 
        m_txtTrackName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        m_txtTrackName.BorderStyle = System.Windows.Forms.BorderStyle.None;        m_txtTrackName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_txtTrackName.Location = new System.Drawing.Point(412, 37);        m_txtTrackName.Margin = new System.Windows.Forms.Padding(4, 6, 3, 6);        m_txtTrackName.Name = "m_txtTrackName";        m_txtTrackName.Size = new System.Drawing.Size(165, 15);        m_txtTrackName.TabIndex = 1;        m_txtTrackName.Text = "GameSynth track";        // 
        // sectionTitlePictureBox1
        // 
        sectionTitlePictureBox1.Dock = System.Windows.Forms.DockStyle.Top;        sectionTitlePictureBox1.Image = GameSynth.Properties.Resources.GSEXT_Middleware_Title_AssetsOrganization;        sectionTitlePictureBox1.LineColor = System.Drawing.Color.White;        sectionTitlePictureBox1.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;        sectionTitlePictureBox1.LineWidth = 1;        sectionTitlePictureBox1.Location = new System.Drawing.Point(0, 0);        sectionTitlePictureBox1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);        sectionTitlePictureBox1.Name = "sectionTitlePictureBox1";        sectionTitlePictureBox1.Size = new System.Drawing.Size(637, 20);        sectionTitlePictureBox1.TabIndex = 9;        sectionTitlePictureBox1.TabStop = false;        // 
        // m_cmbTracksUsed
        // 
        m_cmbTracksUsed.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));        m_cmbTracksUsed.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbTracksUsed.ButtonHot")));        m_cmbTracksUsed.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbTracksUsed.ButtonNormal")));        m_cmbTracksUsed.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbTracksUsed.ButtonPressed")));        m_cmbTracksUsed.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbTracksUsed.ButtonSurafacePressed")));        m_cmbTracksUsed.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbTracksUsed.ButtonSurfaceHot")));        m_cmbTracksUsed.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbTracksUsed.ButtonSurfaceNormal")));        m_cmbTracksUsed.DropDownHeight = 100;        m_cmbTracksUsed.Font = new System.Drawing.Font("Calibri", 9F);        m_cmbTracksUsed.ForeColor = System.Drawing.Color.Black;        m_cmbTracksUsed.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;        m_cmbTracksUsed.ItemHotForeColor = System.Drawing.Color.Black;        m_cmbTracksUsed.ItemNormalForeColor = System.Drawing.Color.Bisque;        m_cmbTracksUsed.Location = new System.Drawing.Point(138, 35);        m_cmbTracksUsed.Name = "m_cmbTracksUsed";        m_cmbTracksUsed.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));        m_cmbTracksUsed.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;        m_cmbTracksUsed.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;        m_cmbTracksUsed.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;        m_cmbTracksUsed.ScrollBarMinimumThumbHight = 10;        m_cmbTracksUsed.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;        m_cmbTracksUsed.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;        m_cmbTracksUsed.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;        m_cmbTracksUsed.SelectedIndex = -1;        m_cmbTracksUsed.Size = new System.Drawing.Size(159, 21);        m_cmbTracksUsed.TabIndex = 5;        m_cmbTracksUsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;        m_cmbTracksUsed.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        m_cmbTracksUsed.IndexChanged += new GameSynth.Controls.GameSynthComboBox.IndexChangeEventHandler(this.m_cmbTracksUsed_IndexChanged);        // 
        // m_lblSoundsLocation
        // 
        m_lblSoundsLocation.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_lblSoundsLocation.Location = new System.Drawing.Point(4, 63);        m_lblSoundsLocation.Margin = new System.Windows.Forms.Padding(3);        m_lblSoundsLocation.Name = "m_lblSoundsLocation";        m_lblSoundsLocation.Size = new System.Drawing.Size(128, 21);        m_lblSoundsLocation.TabIndex = 10;        m_lblSoundsLocation.Text = "Sounds location";        m_lblSoundsLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;        // 
        // m_cmbSoundsLocation
        // 
        m_cmbSoundsLocation.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));        m_cmbSoundsLocation.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbSoundsLocation.ButtonHot")));        m_cmbSoundsLocation.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbSoundsLocation.ButtonNormal")));        m_cmbSoundsLocation.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbSoundsLocation.ButtonPressed")));        m_cmbSoundsLocation.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbSoundsLocation.ButtonSurafacePressed")));        m_cmbSoundsLocation.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbSoundsLocation.ButtonSurfaceHot")));        m_cmbSoundsLocation.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbSoundsLocation.ButtonSurfaceNormal")));        m_cmbSoundsLocation.DropDownHeight = 100;        m_cmbSoundsLocation.Font = new System.Drawing.Font("Calibri", 9F);        m_cmbSoundsLocation.ForeColor = System.Drawing.Color.Black;        m_cmbSoundsLocation.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;        m_cmbSoundsLocation.ItemHotForeColor = System.Drawing.Color.Black;        m_cmbSoundsLocation.ItemNormalForeColor = System.Drawing.Color.Bisque;        m_cmbSoundsLocation.Location = new System.Drawing.Point(138, 62);        m_cmbSoundsLocation.Name = "m_cmbSoundsLocation";        m_cmbSoundsLocation.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));        m_cmbSoundsLocation.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;        m_cmbSoundsLocation.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;        m_cmbSoundsLocation.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;        m_cmbSoundsLocation.ScrollBarMinimumThumbHight = 10;        m_cmbSoundsLocation.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;        m_cmbSoundsLocation.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;        m_cmbSoundsLocation.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;        m_cmbSoundsLocation.SelectedIndex = -1;        m_cmbSoundsLocation.Size = new System.Drawing.Size(159, 21);        m_cmbSoundsLocation.TabIndex = 11;        m_cmbSoundsLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;        m_cmbSoundsLocation.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        // 
        // m_cmbTrackName
        // 
        m_cmbTrackName.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));        m_cmbTrackName.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbTrackName.ButtonHot")));        m_cmbTrackName.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbTrackName.ButtonNormal")));        m_cmbTrackName.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbTrackName.ButtonPressed")));        m_cmbTrackName.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbTrackName.ButtonSurafacePressed")));        m_cmbTrackName.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbTrackName.ButtonSurfaceHot")));        m_cmbTrackName.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbTrackName.ButtonSurfaceNormal")));        m_cmbTrackName.DropDownHeight = 100;        m_cmbTrackName.Font = new System.Drawing.Font("Calibri", 9F);        m_cmbTrackName.ForeColor = System.Drawing.Color.Black;        m_cmbTrackName.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;        m_cmbTrackName.ItemHotForeColor = System.Drawing.Color.Black;        m_cmbTrackName.ItemNormalForeColor = System.Drawing.Color.Bisque;        m_cmbTrackName.Location = new System.Drawing.Point(410, 35);        m_cmbTrackName.Name = "m_cmbTrackName";        m_cmbTrackName.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));        m_cmbTrackName.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;        m_cmbTrackName.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;        m_cmbTrackName.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;        m_cmbTrackName.ScrollBarMinimumThumbHight = 10;        m_cmbTrackName.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;        m_cmbTrackName.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;        m_cmbTrackName.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;        m_cmbTrackName.SelectedIndex = -1;        m_cmbTrackName.Size = new System.Drawing.Size(171, 21);        m_cmbTrackName.TabIndex = 12;        m_cmbTrackName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;        m_cmbTrackName.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        // 
        // m_nudPosition
        // 
        m_nudPosition.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        m_nudPosition.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        m_nudPosition.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));        m_nudPosition.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));        m_nudPosition.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));        m_nudPosition.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));        m_nudPosition.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));        m_nudPosition.DecimalPlaces = 3;        m_nudPosition.Location = new System.Drawing.Point(410, 63);        m_nudPosition.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);        m_nudPosition.Maximum = new decimal(new int[] {        10000,        0,        0,        0});        m_nudPosition.Name = "m_nudPosition";        m_nudPosition.Size = new System.Drawing.Size(80, 20);        m_nudPosition.TabIndex = 14;        m_nudPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;        // 
        // m_lblPositionUnit
        // 
        m_lblPositionUnit.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_lblPositionUnit.Location = new System.Drawing.Point(495, 63);        m_lblPositionUnit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);        m_lblPositionUnit.Name = "m_lblPositionUnit";        m_lblPositionUnit.Size = new System.Drawing.Size(10, 22);        m_lblPositionUnit.TabIndex = 15;        m_lblPositionUnit.Text = "s";        m_lblPositionUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;        // 
        // m_lblPosition
        // 
        m_lblPosition.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_lblPosition.Location = new System.Drawing.Point(315, 63);        m_lblPosition.Margin = new System.Windows.Forms.Padding(3);        m_lblPosition.Name = "m_lblPosition";        m_lblPosition.Size = new System.Drawing.Size(89, 22);        m_lblPosition.TabIndex = 13;        m_lblPosition.Text = "First position";        m_lblPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;        // 
        // m_lblOffset
        // 
        m_lblOffset.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_lblOffset.Location = new System.Drawing.Point(352, 90);        m_lblOffset.Margin = new System.Windows.Forms.Padding(3);        m_lblOffset.Name = "m_lblOffset";        m_lblOffset.Size = new System.Drawing.Size(52, 22);        m_lblOffset.TabIndex = 13;        m_lblOffset.Text = "Offset";        m_lblOffset.TextAlign = System.Drawing.ContentAlignment.MiddleRight;        // 
        // m_lblOffsetUnit
        // 
        m_lblOffsetUnit.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_lblOffsetUnit.Location = new System.Drawing.Point(495, 89);        m_lblOffsetUnit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);        m_lblOffsetUnit.Name = "m_lblOffsetUnit";        m_lblOffsetUnit.Size = new System.Drawing.Size(10, 22);        m_lblOffsetUnit.TabIndex = 15;        m_lblOffsetUnit.Text = "s";        m_lblOffsetUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;        // 
        // m_nudOffset
        // 
        m_nudOffset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        m_nudOffset.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        m_nudOffset.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));        m_nudOffset.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));        m_nudOffset.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));        m_nudOffset.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));        m_nudOffset.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));        m_nudOffset.DecimalPlaces = 3;        m_nudOffset.Location = new System.Drawing.Point(410, 89);        m_nudOffset.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);        m_nudOffset.Maximum = new decimal(new int[] {        10000,        0,        0,        0});        m_nudOffset.Name = "m_nudOffset";        m_nudOffset.Size = new System.Drawing.Size(80, 20);        m_nudOffset.TabIndex = 14;        m_nudOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;        // 
        // m_lblOffsetMode
        // 
        m_lblOffsetMode.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));        m_lblOffsetMode.Location = new System.Drawing.Point(46, 90);        m_lblOffsetMode.Margin = new System.Windows.Forms.Padding(3);        m_lblOffsetMode.Name = "m_lblOffsetMode";        m_lblOffsetMode.Size = new System.Drawing.Size(88, 21);        m_lblOffsetMode.TabIndex = 0;        m_lblOffsetMode.Text = "Offset mode";        m_lblOffsetMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;        // 
        // m_cmbOffsetMode
        // 
        m_cmbOffsetMode.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));        m_cmbOffsetMode.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbOffsetMode.ButtonHot")));        m_cmbOffsetMode.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbOffsetMode.ButtonNormal")));        m_cmbOffsetMode.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbOffsetMode.ButtonPressed")));        m_cmbOffsetMode.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbOffsetMode.ButtonSurafacePressed")));        m_cmbOffsetMode.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbOffsetMode.ButtonSurfaceHot")));        m_cmbOffsetMode.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbOffsetMode.ButtonSurfaceNormal")));        m_cmbOffsetMode.DropDownHeight = 100;        m_cmbOffsetMode.Font = new System.Drawing.Font("Calibri", 9F);        m_cmbOffsetMode.ForeColor = System.Drawing.Color.Black;        m_cmbOffsetMode.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;        m_cmbOffsetMode.ItemHotForeColor = System.Drawing.Color.Black;        m_cmbOffsetMode.ItemNormalForeColor = System.Drawing.Color.Bisque;        m_cmbOffsetMode.Location = new System.Drawing.Point(138, 89);        m_cmbOffsetMode.Name = "m_cmbOffsetMode";        m_cmbOffsetMode.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));        m_cmbOffsetMode.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;        m_cmbOffsetMode.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;        m_cmbOffsetMode.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;        m_cmbOffsetMode.ScrollBarMinimumThumbHight = 10;        m_cmbOffsetMode.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;        m_cmbOffsetMode.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;        m_cmbOffsetMode.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;        m_cmbOffsetMode.SelectedIndex = -1;        m_cmbOffsetMode.Size = new System.Drawing.Size(159, 21);        m_cmbOffsetMode.TabIndex = 5;        m_cmbOffsetMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;        m_cmbOffsetMode.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));        // 
        // ReaperAssetsOrganizationPanel
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;        this.AutoSize = true;        this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;        this.Controls.Add(m_nudOffset);        this.Controls.Add(m_lblOffsetUnit);        this.Controls.Add(m_nudPosition);        this.Controls.Add(m_lblOffset);        this.Controls.Add(m_lblPositionUnit);        this.Controls.Add(m_lblPosition);        this.Controls.Add(m_cmbTrackName);        this.Controls.Add(m_cmbSoundsLocation);        this.Controls.Add(m_lblSoundsLocation);        this.Controls.Add(this.sectionTitlePictureBox1);        this.Controls.Add(m_cmbOffsetMode);        this.Controls.Add(m_cmbTracksUsed);        this.Controls.Add(m_txtTrackName);        this.Controls.Add(m_lblOffsetMode);        this.Controls.Add(m_lblTrackName);        this.Controls.Add(m_lblTracksUsed);        this.MaximumSize = new System.Drawing.Size(637, 1000);        this.MinimumSize = new System.Drawing.Size(637, 10);        this.Name = "ReaperAssetsOrganizationPanel";        this.Size = new System.Drawing.Size(637, 115);        ((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox1)).EndInit();        ((System.ComponentModel.ISupportInitialize)(this.m_nudPosition)).EndInit();        ((System.ComponentModel.ISupportInitialize)(this.m_nudOffset)).EndInit();        this.ResumeLayout(false);        this.PerformLayout();    }
    }

    #endregion
}
