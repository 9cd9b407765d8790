/*
 * Builds an editing and audition form for a DSP patch, then pushes the chosen values into the Game
 * Synth patch that is playing. On load it creates one tab per section, with a name label for every
 * parameter. Float and integer parameters also get a slider with value and unit labels, and enum
 * parameters get a combo box. Controls are found again by their Name through the section stored in
 * each page's Tag. Play copies the control values through every parameter target onto
 * Globals.Patch, repeats this for each referenced patch as it loads, and then starts playback.
 * Mouse events inside the drawing-pad rectangle are forwarded to the patch's DrawingPad, which is
 * repainted on every Paint.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Data;
using GameSynth.Controls;
using GameSynth.DSP;

namespace GameSynth.Export.DSPSeriesExporter
{
    public partial class TestForm : Form
    {
        private const float DRAWINGPAD_RATIO = 1.3888f;   // 500 / 360
        private const int DRAWINGPAD_HEIGHT = 400;
        /// <summary>
        /// Integer arithmetic: 400 * 700 / 504 = 280000 / 504 = 555 after truncation, so the pad is
        /// 555 x 400 pixels.
        /// </summary>
        private const int DRAWINGPAD_WIDTH = DRAWINGPAD_HEIGHT * 700 / 504;

        private DSPPatch m_patch;       // the currently loaded patch
        private Patch m_gsPatch;        // the Game Synth patch that we'll change

        private bool m_bWasEdited;      // set to true when a user changes a parameter
        private bool m_bNeedToClearWhooshBypass;    // when set to true whoosh bypass is cleared

        /// <summary>
        /// Must be assigned before the form loads, because TestForm_Load returns at once when it is
        /// null and then builds no tabs and no pad layout.
        /// </summary>
        public DSPPatch Patch
        {
            get { return m_patch; }
            set { m_patch = value; }
        }

        public Patch GameSynthPatch
        {
            get { return m_gsPatch; }
            set { m_gsPatch = value; }
        }

        /// <summary>
        /// Becomes true on any slider or combo box change and is not cleared anywhere in this form.
        /// </summary>
        public bool WasEdited { get { return m_bWasEdited; } }

        /// <summary>
        /// Both stay empty until TestForm_Load computes them, so before then the mouse handlers'
        /// Contains checks fail and no pad input is processed.
        /// </summary>
        private Point m_drawingPadPosition = Point.Empty;
        private Rectangle m_drawingPadRect;

        public TestForm()
        {
            InitializeComponent();
        }

        private void TestForm_Load(object sender, EventArgs e)
        {
            // Without a patch there is nothing to lay out, and the designer defaults are kept.
            if (m_patch == null)
                return;

            m_tabCtrl.DrawItem += new DrawItemEventHandler(tabCtrl_DrawItem);

            // Tracks the largest posY reached on any page, because posY restarts at 15 per
            // section; a section of four parameters leaves posY at 15 + 4 * 30 = 135.
            int height = 0;
            int tabIdx = 0;
            // A single font shared by all name and value labels.
            Font font = new Font( "Calibri", 9 );
            foreach (DSPSection section in m_patch.Sections)
            {
                TabPage page = new TabPage();
                page.Name = section.Name;
                page.Text = section.Name;
                // The section is kept in Tag so the button handlers and
                // ControlValuesToGSParameters can map a control's Name back to its DSPParameter.
                page.Tag = section;
                page.Location = new Point(4, 22);
                page.Padding = new System.Windows.Forms.Padding(3);
                page.Size = new Size(768, 275);
                page.BackColor = Color.DarkGray;
                page.ForeColor = Color.DarkGray;
                // Width and Height are set after Size, so the page is 100 x 100 when the child
                // controls below are placed relative to page.Width; their anchors then move or
                // stretch them as the page resizes.
                page.Width = 100;
                page.Height = 100;
                page.TabIndex = tabIdx++;

                m_tabCtrl.TabPages.Add(page);

                // add the controls for the parameters here, in the page
                const int posX = 10;                // position x,y - of the first parameter
                int posY = 15;
                // Each row advances by twice this value, 30 pixels.
                int ySpacing = 15;                  // half of the y distance between each item

                // first we need to find the size of the longest label so we
                // can offset the controls (sliders/dropdowns) by that width
                int nameWidth = 0;
                int unitWidth = 0;
                // Both widths start at zero and only grow, so they end as the widest name and
                // widest unit text in this section.
                CalculateLongestLabels(section, ref nameWidth, ref unitWidth);

                foreach (DSPParameter dspParam in section.DSPParameters)
                {
                    // create a label with the parameter name
                    Label lblName = new Label();
                    lblName.Font = font;
                    lblName.ForeColor = Color.White;
                    lblName.AutoSize = false;
                    lblName.Location = new Point(posX, posY);
                    // A fixed width equal to the longest name makes every slider and combo box in
                    // the section start at the same x.
                    lblName.Width = nameWidth;
                    lblName.Text = dspParam.Name;
                    lblName.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                    lblName.TextAlign = ContentAlignment.MiddleRight;
                    lblName.AutoEllipsis = true;

                    page.Controls.Add(lblName);

                    // add label that shows the values and also shows the units
                    if (dspParam.Type == DSPParameter.DSPParameterType.Float ||
                        dspParam.Type == DSPParameter.DSPParameterType.Integer)
                    {
                        Label lblValue = new Label();
                        lblValue.Font = lblName.Font;
                        lblValue.ForeColor = lblName.ForeColor;
                        lblValue.AutoSize = false;
                        lblValue.Width = unitWidth;
                        // The unit label sits flush against the page's right edge.
                        lblValue.Location = new Point(page.Width - lblValue.Width, posY);
                        lblValue.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                        lblValue.TextAlign = ContentAlignment.MiddleLeft;
                        lblValue.AutoEllipsis = true;
                        lblValue.Text = dspParam.Unit;
                        page.Controls.Add(lblValue);

                        Label lblValueOut = new Label();
                        lblValueOut.Font = lblName.Font;
                        lblValueOut.ForeColor = lblName.ForeColor;
                        lblValueOut.AutoSize = false;
                        lblValueOut.Width = 70;
                        // The numeric readout sits just left of the unit label, 70 pixels wide.
                        lblValueOut.Location = new Point(page.Width - lblValueOut.Width - unitWidth, posY);
                        lblValueOut.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                        lblValueOut.TextAlign = ContentAlignment.MiddleLeft;
                        lblValueOut.AutoEllipsis = true;
                        lblValueOut.Tag = dspParam;

                        // The readout starts at the default value, snapped and formatted like
                        // later slider changes.
                        SetValueLabelText( lblValueOut, dspParam, dspParam.Default );

                        page.Controls.Add(lblValueOut);

                        // create the slider for numeric values
                        GameSynthRandomRangeSlider slider = new GameSynthRandomRangeSlider();
                        // The Name is the key that section.GetParameter uses later, so it must
                        // match the DSPParameter name.
                        slider.Name = dspParam.Name;
                        slider.Location = new Point(lblName.Right, posY);
                        slider.Width = page.Width - (posX + lblName.Width + lblValueOut.Width + lblValue.Width);
                        slider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        slider.SetRange(dspParam.Min, dspParam.Max);
                        // A zero random range, so only the single value is used.
                        slider.SetRandomRange( 0.0f, 0.0f );
                        slider.SetValue(dspParam.Default);
                        // Two-step link: the slider's Tag is its readout label, whose Tag is the
                        // parameter; ParamSlider_ValueChanged follows this chain.
                        slider.Tag = lblValueOut;
                        slider.ValueChanged += new GameSynthRandomRangeSlider.GameSynthRandomRangeSliderEventHandler(ParamSlider_ValueChanged);
                        page.Controls.Add(slider);
                    }
                    else if (dspParam.Type == DSPParameter.DSPParameterType.Enum)
                    {
                        // create a combo box for enums
                        GameSynth.Controls.GameSynthComboBox combo = new GameSynth.Controls.GameSynthComboBox();
                        combo.Location = new Point(lblName.Right, posY);
                        combo.Items.AddRange(dspParam.Strings.ToArray());
                        // For enum parameters the Default is used as an index into Strings.
                        combo.SelectedIndex = (Int32)dspParam.Default;
                        combo.Font = new Font( "Calibri", 9 );
                        // Named like the sliders so the button handlers and
                        // ControlValuesToGSParameters find the parameter.
                        combo.Name = dspParam.Name;
                        combo.TextAlign = ContentAlignment.MiddleCenter;
                        combo.IndexChanged += new GameSynthComboBox.IndexChangeEventHandler(ParamComboBox_IndexChanged);
                        page.Controls.Add(combo);
                    }

                    posY += ySpacing * 2;
                    if (posY > height)
                        height = posY;
                }
            }

            // 30 pixels are added for the tab headers above the tallest page's content.
            int tabHeight = 30 + height;
            m_tabCtrl.Size = new Size(m_tabCtrl.Size.Width, tabHeight );

            // Example: height 135 gives tabHeight 165 and formHeight 265, or 665 with a drawing
            // pad; the buttons then sit at y 605 and the pad at y 605 - 20 - 400 = 185.
            int formHeight = tabHeight + 100;
            if (m_patch.DrawingPad.Mode != DSPDrawingPad.PadMode.None)
                formHeight += DRAWINGPAD_HEIGHT;

            // The width is fixed at 600 whatever the designer size was.
            this.Size = new Size(600, formHeight);
            this.StartPosition = FormStartPosition.CenterParent;

            // All four buttons share one row 60 pixels above the form's bottom.
            int btnY = formHeight - 60;
            m_btnPlay.Top = btnY;
            m_btnRandom.Top = btnY;
            m_btnReset.Top = btnY;
            m_btnDefault.Top = btnY;

            // With no pad mode the height was not enlarged, so this position lies above the client
            // area and the mouse handlers never match it.
            m_drawingPadPosition = new Point( 20, btnY - 20 - DRAWINGPAD_HEIGHT );
            m_drawingPadRect = new Rectangle(m_drawingPadPosition, new Size(DRAWINGPAD_WIDTH, DRAWINGPAD_HEIGHT));
            // The pad gets the same position and size that the hit rectangle and TestForm_Paint
            // use.
            m_patch.DrawingPad.Position = m_drawingPadPosition;
            m_patch.DrawingPad.Size = new System.Drawing.Size(DRAWINGPAD_WIDTH, DRAWINGPAD_HEIGHT);
        }

        /// <summary>
        /// Measures text with a throwaway autosized label's PreferredWidth in the same Calibri 9
        /// font as the real labels. Units count only for float and integer parameters with a
        /// non-empty unit, so a section without units leaves unitWidth at zero.
        /// </summary>
        private void CalculateLongestLabels(DSPSection section, ref int nameWidth, ref int unitWidth)
        {
            foreach (DSPParameter dspParam in section.DSPParameters)
            {
                // create a label with the parameter name
                Label lblName = new Label();
                lblName.AutoSize = true;
                lblName.Text = dspParam.Name;
                lblName.Font = new Font("Calibri", 9f, FontStyle.Regular);
                if (nameWidth < lblName.PreferredWidth)
                    nameWidth = lblName.PreferredWidth;

                if (dspParam.Type == DSPParameter.DSPParameterType.Float ||
                    dspParam.Type == DSPParameter.DSPParameterType.Integer)
                {
                    if (dspParam.Unit != "")
                    {
                        lblName.AutoSize = true;
                        lblName.Text = dspParam.Unit;
                        lblName.Font = new Font("Calibri", 9f, FontStyle.Regular);
                        if (unitWidth < lblName.PreferredWidth)
                            unitWidth = lblName.PreferredWidth;
                    }
                }
            }
        }

        void tabCtrl_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabPage page = m_tabCtrl.TabPages[e.Index];

            // The selected tab gets a lighter fill, and its text is raised 2 pixels while other
            // tabs' text drops 1 pixel.
            Color bkgClr = ( e.State == DrawItemState.Selected ) ? Color.LightGray : Color.DarkGray;
            e.Graphics.FillRectangle(new SolidBrush(bkgClr), e.Bounds);
            Rectangle tabRect = e.Bounds;
            int moveUp = ( e.State == DrawItemState.Selected ) ? -2 : 1;
            tabRect.Offset(1, moveUp);
            TextRenderer.DrawText(e.Graphics, page.Text, this.Font, tabRect, page.ForeColor );
        }

        private void TestForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches the handler that Play attached, so a closed form no longer receives
            // referenced-patch loads.
            if (Globals.Patch != null)
                Globals.Patch.ReferencedPatchLoaded -= new Patch.ReferencedPatchEventHandler(Patch_ReferencedPatchLoaded);
            // Set only when a "Whoosh Bypass" target was written, so the bypass is turned off
            // again when the form closes.
            if (m_bNeedToClearWhooshBypass)
                (Globals.Patch as WhooshPatch).WhooshBypass = false;
        }

        void TestForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                this.Close();
                return;
            }
        }

        private void ParamComboBox_IndexChanged(GameSynthComboBox sender, int index)
        {
            // Only marks the edit; the selected index is read again by ControlValuesToGSParameters
            // at play time.
            m_bWasEdited = true;
        }

        void ParamSlider_ValueChanged(GameSynthRandomRangeSlider sender, float value, float randomMin, float randomMax)
        {
            Label label = (Label)sender.Tag;
            DSPParameter dsp = (DSPParameter)label.Tag;
            // Uses GetValue rather than the event's value argument, and the label snaps it to the
            // parameter's step.
            SetValueLabelText(label, dsp, sender.GetValue());

            m_bWasEdited = true;
        }

        private void SetValueLabelText(Label lblValue, DSPParameter dspParam, float value)
        {
            // The value is snapped to the parameter's step before display, so the readout matches
            // what gets applied. Float uses N3 (three decimals with group separators), Integer
            // uses the general format, and enum labels are left unchanged.
            value = ExporterUtils.GetNearestStepValue( value, dspParam );
            if (dspParam.Type == DSPParameter.DSPParameterType.Float)
            {
                lblValue.Text = value.ToString("N3");
            }
            else if (dspParam.Type == DSPParameter.DSPParameterType.Integer)
            {
                lblValue.Text = value.ToString("");
            }
        }

        private void m_btnPlay_Click(object sender, EventArgs e)
        {
            Play();
        }

        /// <summary>
        /// The handler is removed before being added, so it stays attached once however often Play
        /// runs; removing a delegate that isn't attached does nothing. The order matters: the pad
        /// is initialized, the current patch's targets are written with a null reference patch, and
        /// only then is playback started; referenced patches that load during playback are filled
        /// through Patch_ReferencedPatchLoaded.
        /// </summary>
        public void Play()
        {
            // set the handler
            Globals.Patch.ReferencedPatchLoaded -= new Patch.ReferencedPatchEventHandler(Patch_ReferencedPatchLoaded);
            Globals.Patch.ReferencedPatchLoaded += new Patch.ReferencedPatchEventHandler(Patch_ReferencedPatchLoaded);

            // initialize the drawing pad here
            m_patch.DrawingPad.Initialize(false);

            // set only the parameters from this patch
            ControlValuesToGSParameters( null );

            // play the sound
            Globals.MainForm.PerformPlayButtonClick();
        }

        /// <summary>
        /// Applies the same control values to targets inside the referenced patch that just loaded.
        /// </summary>
        void Patch_ReferencedPatchLoaded(Patch sender, string refPatchPath, Patch refPatch)
        {
            // set the parameters from the referenced patch
            ControlValuesToGSParameters( refPatch );
        }

        /// <summary>
        /// Stores the current control values as the parameters' new defaults, sliders snapped to
        /// their step, so Reset later returns to them. Labels are looked up too but match neither
        /// control type, so they are skipped.
        /// </summary>
        private void m_btnDefault_Click(object sender, EventArgs e)
        {
            foreach (TabPage page in m_tabCtrl.TabPages)
            {
                DSPSection section = page.Tag as DSPSection;
                foreach (Control ctrl in page.Controls)
                {
                    string name = ctrl.Name;
                    DSPParameter parameter = section.GetParameter(name);
                    if (ctrl is GameSynthRandomRangeSlider)
                    {
                        float value = ( ctrl as GameSynthRandomRangeSlider).GetValue();
                        parameter.Default = ExporterUtils.GetNearestStepValue( value, parameter );
                    }
                    else if (ctrl is GameSynthComboBox)
                    {
                        parameter.Default = (ctrl as GameSynthComboBox).SelectedIndex;
                    }
                }
            }
        }

        private void m_btnRandom_Click(object sender, EventArgs e)
        {
            // Seeding from a fresh Guid's hash gives a different sequence on each click.
            Guid guid = Guid.NewGuid();
            Random rnd = new Random( guid.GetHashCode() );

            foreach (TabPage page in m_tabCtrl.TabPages)
            {
                DSPSection section = page.Tag as DSPSection;
                foreach (Control ctrl in page.Controls)
                {
                    string name = ctrl.Name;
                    DSPParameter parameter = section.GetParameter(name);
                    if (ctrl is GameSynthRandomRangeSlider)
                    {
                        // NextDouble is in [0, 1), so the value is uniform in [Min, Max); with Min
                        // 20, Max 200 and a draw of 0.5 the result is 110.
                        float value = parameter.Min + (parameter.Max - parameter.Min) * (float)rnd.NextDouble();

                        // make it an integer so we can round it
                        if (parameter.Type == DSPParameter.DSPParameterType.Integer)
                        {
                            // Integer parameters are rounded to the nearest whole number before
                            // being set on the slider.
                            value = (float)Math.Round(value);
                        }

                        (ctrl as GameSynthRandomRangeSlider).SetValue(value);
                    }
                    else if (ctrl is GameSynthComboBox)
                    {
                        // Next(count) returns 0 to count - 1, a valid index into the combo's
                        // items, which came from Strings.
                        int idx = rnd.Next( parameter.Strings.Count );
                        (ctrl as GameSynthComboBox).SelectedIndex = idx;
                    }
                }
            }
        }

        private void m_btnReset_Click(object sender, EventArgs e)
        {
            foreach (TabPage page in m_tabCtrl.TabPages)
            {
                DSPSection section = page.Tag as DSPSection;
                foreach (Control ctrl in page.Controls)
                {
                    string name = ctrl.Name;
                    DSPParameter parameter = section.GetParameter(name);
                    if (ctrl is GameSynthRandomRangeSlider)
                    {
                        // Default is converted because the same field also holds enum indices,
                        // which are cast to Int32 below.
                        float value = Convert.ToSingle(parameter.Default);
                        (ctrl as GameSynthRandomRangeSlider).SetValue(value);
                    }
                    else if (ctrl is GameSynthComboBox)
                    {
                        (ctrl as GameSynthComboBox).SelectedIndex = (Int32)parameter.Default;
                    }
                }
            }
        }

        private void TestForm_MouseDown(object sender, MouseEventArgs e)
        {
            Point clickPos = new Point(e.X, e.Y);
            if (m_drawingPadRect.Contains(clickPos) == true)
            {
                // Any sound still playing is stopped before the press is passed on, and then Play
                // restarts it with the new pad state.
                Globals.MainForm.StopSoundImmediately();
                // A press and a drag pass 0 as the second argument to Process, and a release
                // passes 1; the current tick count is the timestamp.
                m_patch.DrawingPad.Process(clickPos, 0, DateTime.Now.Ticks, false);
                this.Invalidate(false);
                this.Play();
            }
        }

        private void TestForm_MouseMove(object sender, MouseEventArgs e)
        {
            Point clickPos = new Point(e.X, e.Y);
            if (m_drawingPadRect.Contains(clickPos) == true)
            {
                // Movement counts only while the left button is held, so hovering over the pad
                // changes nothing.
                if( e.Button == MouseButtons.Left )
                {
                    m_patch.DrawingPad.Process(clickPos, 0, DateTime.Now.Ticks, false);
                    this.Invalidate(false);
                }
            }
        }

        private void TestForm_MouseUp(object sender, MouseEventArgs e)
        {
            Point clickPos = new Point(e.X, e.Y);
            if (m_drawingPadRect.Contains(clickPos) == true)
            {
                m_patch.DrawingPad.Process(clickPos, 1, DateTime.Now.Ticks, false);
                this.Invalidate(false);
            }
        }

        private void TestForm_Paint(object sender, PaintEventArgs e)
        {
            if (m_patch == null)
                return;
            // The pad image is drawn at the fixed pad size on every paint and placed at the
            // position computed in TestForm_Load.
            Image img = m_patch.DrawingPad.Draw(new System.Drawing.Size(DRAWINGPAD_WIDTH, DRAWINGPAD_HEIGHT));
            e.Graphics.DrawImage(img, m_drawingPadPosition);
        }

        /// <summary>
        /// Walks every control with a matching parameter and writes its value to each of that
        /// parameter's targets. Each target is looked up by name through
        /// ExporterUtils.GetParameterInfo in Globals.Patch, or in refPatch when one is given.
        /// Slider values are snapped, normalized to 0..1, passed through the target's Map, and then
        /// scaled into the target's range or turned into an enum string; combo values index the
        /// target's EnumValues directly.
        /// </summary>
        private void ControlValuesToGSParameters(Patch refPatch)
        {
            foreach (TabPage page in m_tabCtrl.TabPages)
            {
                DSPSection section = page.Tag as DSPSection;
                foreach (Control ctrl in page.Controls)
                {
                    string name = ctrl.Name;
                    DSPParameter parameter = section.GetParameter(name);
                    // the parameter can be `null` - for example for the name and unit labels
                    if (parameter != null)
                    {
                        // Declared outside the target loop, but each slider branch assigns it
                        // before use.
                        float value = 0.0f;

                        foreach (DSPTarget target in parameter.Targets)
                        {
                            // set the passed in reference patch only if target is marked as affecting reference patch parameters
                            Parameter param = null;
                            ExporterUtils exporterUtils = new ExporterUtils();
                            exporterUtils.GetParameterInfo(Globals.Patch, target.Name, out param, refPatch);
                            
                            if (ctrl is GameSynthRandomRangeSlider)
                            {
                                // Normalization example: Min 0, Max 10 and a snapped value of 5
                                // give 0.5.
                                value = (ExporterUtils.GetNearestStepValue( (ctrl as GameSynthRandomRangeSlider).GetValue(), parameter ) - parameter.Min) / (parameter.Max - parameter.Min);
                                float mappedValue = target.Map(value);
                                if (param is NumberParameter || param is GameSynth.Data.Patches.VoiceFX.VoiceFXNumberParameter)
                                {
                                    // If Map returns 0.5 for a target with Min 100 and Max 300,
                                    // the parameter is set to 100 + 200 * 0.5 = 200.
                                    float reqValue = target.Min + (target.Max - target.Min) * mappedValue;
                                    param.Value = reqValue;

                                    // hardcode for duration of automation curves
                                    const string automationCurveName = "AutomationCurve_";
                                    // Names with this prefix also set the Duration of the curve
                                    // named by the rest of the name, such as "Pitch" for
                                    // "AutomationCurve_Pitch". The curve is read from the
                                    // reference patch when one is given and from Globals.Patch
                                    // otherwise, and a missing curve is skipped.
                                    if (param.Name.StartsWith(automationCurveName))
                                    {
                                        string automationCurve = param.Name.Substring(automationCurveName.Length);
                                        AutomationCurve curve = null;
                                        if ( refPatch != null )
                                        {
                                            curve = refPatch.AutomationCurve_Get(automationCurve);
                                        }
                                        else   // reference to the current patch
                                        {
                                            curve = Globals.Patch.AutomationCurve_Get(automationCurve);
                                        }
                                        
                                        if (curve != null)
                                        {
                                            curve.Duration = reqValue;
                                        }
                                    }
                                }
                                else if (param is BooleanParameter)
                                {
                                    string mappedVal = ExporterUtils.EvaluateNumberToEnum(mappedValue, target.EnumValues);
                                    bool val;
                                    // Only the exact string "Off" gives false; any other mapped
                                    // string turns the boolean on.
                                    val = (mappedVal == "Off") ? false : true;
                                    param.Value = val;
                                }
                                else if (param is EnumParameter)
                                {
                                    string mappedVal = ExporterUtils.EvaluateNumberToEnum(mappedValue, target.EnumValues);

                                    EnumParameter enumParam = (param as EnumParameter);
                                    // A name not found in m_valueNames gives -1 from
                                    // Array.IndexOf, which is stored as is.
                                    short index = (Int16)Array.IndexOf(enumParam.m_valueNames, mappedVal);
                                    enumParam.Value = index;
                                }
                            }
                            else if (ctrl is GameSynthComboBox)
                            {
                                int idx = (ctrl as GameSynthComboBox).SelectedIndex;
                                if (param is NumberParameter || param is GameSynth.Data.Patches.VoiceFX.VoiceFXNumberParameter)
                                {
                                    // The combo's index selects the target's value string, which
                                    // is parsed with the invariant culture so a decimal point
                                    // reads the same in every locale.
                                    float val = Convert.ToSingle(target.EnumValues[idx], System.Globalization.CultureInfo.InvariantCulture);
                                    param.Value = val;

                                    // hardcode for duration of automation curves
                                    const string automationCurveName = "AutomationCurve_";
                                    if (param.Name.StartsWith(automationCurveName))
                                    {
                                        string automationCurve = param.Name.Substring(automationCurveName.Length);
                                        AutomationCurve curve = (refPatch != null) ? refPatch.AutomationCurve_Get(automationCurve) : Globals.Patch.AutomationCurve_Get(automationCurve);
                                        if (curve != null)
                                            curve.Duration = val;
                                    }
                                }
                                else if (param is BooleanParameter)
                                {
                                    // Uses the same rule as the slider path: only "Off" is false.
                                    string val = target.EnumValues[idx];
                                    param.Value = (val == "Off") ? false : true;
                                }
                                else if (param is EnumParameter)
                                {
                                    string val = target.EnumValues[idx];

                                    EnumParameter enumParam = (param as EnumParameter);
                                    short index = (Int16)Array.IndexOf(enumParam.m_valueNames, val);
                                    enumParam.Value = index;
                                }
                            }

                            // Whoosh Bypass
                            if (param.Name == "Whoosh Bypass")
                            {
                                (Globals.Patch as WhooshPatch).WhooshBypass = (bool)param.Value;
                                // Recorded so TestForm_FormClosing turns the bypass off again.
                                m_bNeedToClearWhooshBypass = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
