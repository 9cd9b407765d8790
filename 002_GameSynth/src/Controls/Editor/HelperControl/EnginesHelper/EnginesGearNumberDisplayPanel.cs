/*
 * Shows an engine patch's current gear as a picture and lets the user shift with two paddle
 * buttons, by clicking or with the Up/Down keys. The constructor uses reflection over the resource
 * images to build m_gearNumberImages, where index 0 is neutral and index n is the picture for gear
 * n; MaximumGear is the top valid index. SetGear, ResetGearImages, the MaximumGear setter and the
 * paddle handlers each update m_currentGearNumber and then show the picture through
 * SetGearNumberImage. Each paddle click raises GearChange. The two small buttons make the panel a
 * target for automation curves and meta parameters, and the paddles can show a recorded marker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor.HelperControl.EnginesHelper
{
    public partial class EnginesGearNumberDisplayPanel : UserControl, IACMPControl, IRecordableEnginesPatchParameterControl
    {
        #region Fields

        public event EventHandler AssignedMetaParamter;
        private string m_assignedAutomationCurveName = string.Empty;
        private List<string> m_listAssignedMetaParameters = new List<string>();

        /// <summary>
        /// Raised after every paddle click, whether from the mouse, the keyboard or
        /// ShiftUp/ShiftDown, even when the gear was already at its limit. SetGear and
        /// ResetGearImages never raise it.
        /// </summary>
        public event EventHandler GearChange;

        #endregion

        #region Properties
        /// <summary>
        /// Starts at -1, so the first assignment from CreateGearNumberImageArray always counts as a
        /// change and shows the neutral picture.
        /// </summary>
        private int m_maximumGear = -1;
        public int MaximumGear
        {
            get { return m_maximumGear; }
            set
            {
                // Changing the maximum always resets the current gear to neutral, and the image is
                // refreshed when the maximum differs or the gear was not already neutral.
                bool changeImage = m_maximumGear != value || m_currentGearNumber != 0;

                m_maximumGear = value;
                m_currentGearNumber = 0;

                if (changeImage) SetGearNumberImage();
            }
        }

        /// <summary>
        /// Index into m_gearNumberImages; 0 is neutral.
        /// </summary>
        private int m_currentGearNumber;
        public int Gear { get { return m_currentGearNumber; } }

        // IACMPControl
        public bool CaptureValueInRealTime { get; set; }
        public string ParameterName { get; set; }

        public string AssignDestinationAutomationCurveName
        {
            get { return m_assignedAutomationCurveName; }
            set { m_assignedAutomationCurveName = value; }
        }

        public List<string> AssignDestinationMetaParameters
        {
            get { return m_listAssignedMetaParameters; }
            set { m_listAssignedMetaParameters = value; }
        }

        public GameSynthButton AutomationCurveButton
        {
            get { return m_btnAutomationCurve; }
        }

        public GameSynthButton MetaParameterButton
        {
            get { return m_btnMetaParameter; }
        }

        private bool m_bRecorded;
        public bool Recorded
        {
            get { return m_bRecorded; }
            set
            {
                m_bRecorded = value;

                // Repaint both paddles now, so btn_ExtraPaint adds or removes the recorded overlay
                // straight away.
                m_btnShiftDown.Refresh();
                m_btnShiftUp.Refresh();
            }
        }

        #endregion

        #region Methods

        public EnginesGearNumberDisplayPanel()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because setting MaximumGear writes
            // m_picGearNumber.Image.
            CreateGearNumberImageArray();
        }

        /// <summary>
        /// Handlers are attached here, so clicks and arrow keys do nothing until the Load event has
        /// run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Setup ACMP buttons.
            ACMPControlUtils.SetupAutomationCurveButton(m_btnAutomationCurve);
            ACMPControlUtils.SetupMetaParameterButton(m_btnMetaParameter);

            // Setup this panel.
            SetupPictureBox();

            // Setup buttons.
            SetupButtons();

            base.OnLoad(e);
        }

        #region IACMPControl

        public void AutomationCurveAssignedAction()
        {
        }

        public void AutomationCurveUnassignedAction()
        {}

        public void MetaParameterAssignedAction()
        {
            // Notifies listeners with null event args.
            if (AssignedMetaParamter != null) AssignedMetaParamter(this, null);
        }

        #endregion

        #region Shifter controls

        public void EnableButtons(bool enable)
        {
            // May be called from a worker thread. Invoke runs this method again on the control's
            // thread and blocks until it finishes.
            if (this.InvokeRequired == true)
            {
                EnableHandler handler = new EnableHandler(EnableButtons);
                this.Invoke(handler, new object[] { enable });
            }
            else
            {
                m_btnShiftDown.Enabled = m_btnShiftUp.Enabled = enable;
            }
        }

        public delegate void EnableHandler(bool enable);

        public void SetGear(int gearNumber)
        {
            int oldGear = m_currentGearNumber;

            // Clamps to [0, MaximumGear]. With a maximum of 6, 9 becomes 6 and -2 becomes 0. The
            // picture changes only when the gear does.
            m_currentGearNumber = Math.Min(m_maximumGear, Math.Max(0, gearNumber));

            if (oldGear != m_currentGearNumber) SetGearNumberImage();
        }

        public void SetGear(float value)
        {
            int oldGear = m_currentGearNumber;

            // The int cast truncates the Remap result toward zero, so 2.9 gives gear 2.
            m_currentGearNumber = (int)MathUtils.Remap(value, 0, 1, 0, m_maximumGear);

            if (oldGear != m_currentGearNumber) SetGearNumberImage();
        }

        /// <summary>
        /// Gear i+1 gets the dictionary image with key i*gearStep+gearOffset. For example, step 2,
        /// max 3 and offset 1 put images 1, 3 and 5 into gears 1 to 3. Each such key must exist, or
        /// the lookup throws KeyNotFoundException. The gear then returns to neutral, and the
        /// picture is always refreshed.
        /// </summary>
        public void ResetGearImages(int gearStep, int maxGear, int gearOffset)
        {
            m_gearNumberImages = new Image[maxGear + 1];

            m_gearNumberImages[0] = Properties.Resources.GSE_Engine_GearNumberNeutral;
            for (int i = 0; i < maxGear; i++) m_gearNumberImages[i + 1] = m_imagesDictionary[i * gearStep + gearOffset];

            m_maximumGear = maxGear;
            m_currentGearNumber = 0;
            SetGearNumberImage();
        }

        public void ShiftUp()
        {
            // PerformClick goes through m_btnShiftUp_Click, so a shift from code updates the
            // picture and raises GearChange just as a user click does.
            m_btnShiftUp.PerformClick();
        }

        public void ShiftDown()
        {
            m_btnShiftDown.PerformClick();
        }

        #endregion

        #region Events Handling

        private void SetupPictureBox()
        {
            m_picGearNumber.Click += new EventHandler(m_picGearNumber_Click);
        }

        private void SetupButtons()
        {
            m_btnShiftUp.Click += new EventHandler(m_btnShiftUp_Click);
            m_btnShiftDown.Click += new EventHandler(m_btnShiftDown_Click);

            // Tab in/out
            foreach (GameSynthButton btn in new GameSynthButton[] { m_btnShiftDown, m_btnShiftUp })
            {
                // Up/Down on either paddle shifts gears (see btn_PreviewKeyDown).
                btn.PreviewKeyDown += new PreviewKeyDownEventHandler(btn_PreviewKeyDown);
                btn.ExtraPaint += new GameSynthButton.GameSynthButtonExtraPaintEventHanlder(btn_ExtraPaint);
            }
        }
        #endregion

        #region Gear number images

        private Image[] m_gearNumberImages;
        private Dictionary<int, Image> m_imagesDictionary;

        private void CreateGearNumberImageArray()
        {
            m_imagesDictionary = new Dictionary<int, Image>();

            // The generated resource properties are internal static, hence the NonPublic flag.
            foreach (PropertyInfo property in typeof(GameSynth.Properties.Resources).GetProperties(
                BindingFlags.Static | BindingFlags.NonPublic))
            {
                if(property.Name.Contains("GSE_Engine_GearNumber") == false) continue;

                // The rest of the name must parse as an int. "Neutral" does not, so the neutral
                // image is skipped here and placed at index 0 separately.
                string numberText = property.Name.Replace("GSE_Engine_GearNumber", string.Empty);

                int number = 0;
                if (int.TryParse(numberText, out number))
                    m_imagesDictionary.Add(number, (Image)property.GetValue(null, null));
            }

            m_gearNumberImages = new Image[m_imagesDictionary.Count + 1];

            // Add images into array according to the dictionary
            m_gearNumberImages[0] = Properties.Resources.GSE_Engine_GearNumberNeutral;

            // Needs keys 1..Count with no gaps. Keys 1 to 6 give a 7-slot array and MaximumGear 6.
            // A gap makes the lookup throw KeyNotFoundException.
            for (int i = 0; i < m_imagesDictionary.Count; i++)
                m_gearNumberImages[i + 1] = m_imagesDictionary[i + 1];

            // Assigning through the setter also resets the gear to neutral and shows its picture.
            MaximumGear = m_gearNumberImages.Length - 1;
        }

        private void SetGearNumberImage()
        {
            m_picGearNumber.Image = m_gearNumberImages[m_currentGearNumber];
        }

        private void UpdateGearNumberImage(bool shiftUp)
        {
            int oldGear = m_currentGearNumber;

            m_currentGearNumber += shiftUp ? 1 : -1;
            // Step one gear, then clamp. Shifting up at the top gear or down at neutral leaves
            // both the gear and the picture unchanged.
            m_currentGearNumber = Math.Min(MaximumGear, Math.Max(0, m_currentGearNumber));

            if (oldGear != m_currentGearNumber) SetGearNumberImage();
        }
        #endregion

        private void m_picGearNumber_Click(object sender, EventArgs e)
        {
            // Clicking the picture gives focus to the panel.
            this.Focus();
        }

        private void m_btnShiftUp_Click(object sender, EventArgs e)
        {
            UpdateGearNumberImage(true);

            // Raised whether or not the gear actually changed.
            if (GearChange != null) GearChange(this, null);
        }

        private void m_btnShiftDown_Click(object sender, EventArgs e)
        {
            UpdateGearNumberImage(false);

            if (GearChange != null) GearChange(this, null);
        }

        private void btn_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                Button btn = null;
                if (e.KeyCode == Keys.Up) btn = m_btnShiftUp;
                else btn = m_btnShiftDown;

                btn.PerformClick();
                // Focus moves to the paddle that was triggered.
                btn.Focus();

                // Arrow keys normally move focus between controls. Marking them as input keys
                // keeps them on the button.
                e.IsInputKey = true;
            }
        }

        private void btn_ExtraPaint(GameSynthButton sender, PaintEventArgs e)
        {
            // Stretches the recorded marker over the whole paddle, on top of its normal painting.
            if (m_bRecorded)
                e.Graphics.DrawImage(GameSynth.Properties.Resources.GSE_Engine_GearRecorded, sender.ClientRectangle);
        }

        #endregion
    }
}
