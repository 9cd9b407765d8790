using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data.Patches.Modular;
using GameSynth.DSP;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// This is the curve module panel for the fixed synth interface
    /// </summary>
    public class GameSynthCurveModulePanel : UserControl
    {

        #region --- Data members which stores parameter ---

        /// <summary>
        /// Stores the curve parameter.
        /// </summary>
        GameSynth.Data.CurveParameter m_curveParameter;

        /// <summary>
        /// Gets the curve parameter.
        /// </summary>
        public GameSynth.Data.CurveParameter CurveParameter
        {
            get
            {
                return m_curveParameter;
            }
        }

        #endregion

        #region --- Private members ---

        /// <summary>
        /// indicating whether to reopen the curve editor after dropping a wave file
        /// </summary>
        bool m_bReopenCurveEditor;

        #endregion

        #region --- Private members ---

        /// <summary>
        /// When we drop a wav-file, afterwards we open the curve editor. Then we re-open if
        /// at the old position, where the user chose to drop the wav-file.
        /// </summary>
        Point? m_curveEditorLastPointBeforeDropFile;

        #endregion

        #region --- Delegates ---

        /// <summary>
        /// Definition of a GameSynthCurveModulePanel FileDropEvent.
        /// </summary>
        /// <param name="sender">Instance of the GameSynthCurveModulePanel.</param>
        /// <param name="fileName">Name of the dropped file.</param>
        public delegate void GameSynthCurveModulePanelFileDropEventHandler(GameSynthCurveModulePanel sender, string fileName);

        #endregion

        #region --- Events ---

        /// <summary>
        /// Occurs when a file has been droped.
        /// </summary>
        public event GameSynthCurveModulePanelFileDropEventHandler FileDroped;

        #endregion

        #region --- Constructor ---

        /// <summary>
        /// Creates a new instance of the GameSynthCurveModulePanel class.
        /// </summary>
        public GameSynthCurveModulePanel()
        {
            InitializeComponent();
            
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// Creates a new instance of the GameSynthCurveModulePanel class.
        /// </summary>
        public GameSynthCurveModulePanel(string parameterName, GameSynth.Data.CurveParameter param)
        {
            InitializeComponent();
            m_lblName.Text = parameterName;
            m_curveParameter = param;

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        #endregion

        #region --- Static Methods ---

        /// <summary>
        /// Draws the curve.
        /// </summary>
        /// <param name="g">The Graphics object used for rendering the curve</param>
        /// <param name="renderTargetSize">The target size of the rendered curve.</param>
        /// <param name="audioSourcePath">The path to the audio source (optional).</param>
        /// <param name="curveType">The curve analysis type.</param>
        /// <param name="curveData">The curve data.</param>
        /// <param name="pen">The pen used for rendering the curve.</param>
        public static void DrawCurve(Graphics g, Size renderTargetSize, string audioSourcePath, GameSynth.Data.CurveParameter.CurveAnalysisType curveType, float[] curveData, Pen pen)
        {
            // Only the analysed curve (NONE, RMS, STFT, PITCH) is ever drawn; the audio source
            // path is taken but not used here. Null or empty data draws nothing.
            g.SmoothingMode = SmoothingMode.HighQuality;

            if ((curveData != null) && (curveData.Length > 0))
            {
                switch (curveType)
                {
                    // NONE keeps the signal's sign, so it is drawn around the vertical centre
                    // instead of being filled up from the bottom.
                    case GameSynth.Data.CurveParameter.CurveAnalysisType.None:
                        DrawOriginalSignal(g, pen, curveData, renderTargetSize);
                        break;
                    // These analysis types give values in the 0..1 range, drawn from the bottom
                    // edge upwards and filled below.
                    case GameSynth.Data.CurveParameter.CurveAnalysisType.Amplitude:
                    case GameSynth.Data.CurveParameter.CurveAnalysisType.Noisiness:
                    case GameSynth.Data.CurveParameter.CurveAnalysisType.Pitch:
                        DrawCurve(g, pen, curveData, renderTargetSize);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the original signal.
        /// </summary>
        /// <param name="g">The Graphics object used for drawing the signal.</param>
        /// <param name="pen">The Pen object used for drawing the signal.</param>
        /// <param name="audioSourcePath">The path to the audio source.</param>
        /// <param name="curveData">The curve data representing the signal.</param>
        /// <param name="renderTargetSize">The size of the render target.</param>
        private static void DrawOriginalSignal(Graphics g, Pen pen, string audioSourcePath, float[] curveData, Size renderTargetSize)
        {
            // Zero width would give a column count of zero and nothing to bucket, so the whole
            // min/max pass is skipped.
            if (renderTargetSize.Width != 0)
            {
                var waveFile = new WaveFile(audioSourcePath);

                // The header only supplies the sample rate for the Signal; if it cannot be read,
                // nothing is drawn.
                if (waveFile.ReadHeader() == WaveFile.Result.Success)
                {
                    var data = new GameSynth.DSP.Signal(curveData, waveFile.SampleRate);

                    uint from = 0;
                    uint to = data.Length;
                    uint cnt = (uint)renderTargetSize.Width;
                    uint nth = 0;
                    uint pos = 0;

                    float[] aMin = null;
                    float[] aMax = null;

                    // Fewer samples than pixel columns: one sample per column, and the column
                    // count shrinks to the sample count.
                    if ((to - from) < cnt)
                    {
                        cnt = to - from;

                        aMin = new float[cnt];
                        aMax = new float[cnt];

                        nth = 1;
                        pos = from;
                    }
                    else
                    {
                        aMin = new float[cnt];
                        aMax = new float[cnt];

                        // Each column covers nth samples, rounded up so all columns together reach
                        // the end. Example: 1000 samples over 300 columns gives nth = 4, and the
                        // last columns run past the data.
                        nth = (uint)System.Math.Ceiling((float)data.Length / cnt);

                        // With from = 0 and to = data.Length as set above, this branch is never
                        // entered.
                        if (from != 0 || to != data.Length)
                        {
                            nth = (uint)System.Math.Ceiling((float)(to - from) / renderTargetSize.Width);

                            pos = (from / nth) * nth;
                            from = pos;
                            to = from + nth * (uint)renderTargetSize.Width;

                            if (to > data.Length)
                                to = data.Length;
                        }
                    }

                    for (uint i = 0; i < cnt; i++)
                    {
                        float min = float.MaxValue;
                        float max = float.MinValue;
                        float currValue = 0;

                        for (uint j = 0; j < nth; j++)
                        {
                            // Reads past the end of the data repeat the last value instead of
                            // indexing out of range, because currValue keeps its previous value.
                            if (pos < data.Data.Length)
                                currValue = data.Data[pos];

                            // update maximum
                            if (currValue > max)
                                max = currValue;

                            // update minimum
                            if (currValue < min)
                                min = currValue;
                            pos++;
                        }

                        // fill array
                        if (min < 0) { min = 0; }
                        // Minimum is clamped to 0 and maximum to 1, so each column spans at most
                        // from the centre to the top or bottom edge.
                        if (max > 1) { max = 1; }
                        aMin[i] = min;
                        aMax[i] = max;
                    }

                    PointF[] lineNodesTop = new PointF[cnt];
                    PointF[] lineNodesBottom = new PointF[cnt];
                    float y0 = (float)renderTargetSize.Height / 2;

                    for (int i = 0; i < cnt; i++)
                    {
                        lineNodesTop[i].X = lineNodesBottom[i].X = i;
                        // The min values are drawn below the centre line and the max values above
                        // it, mirroring the band around y0.
                        lineNodesTop[i].Y = y0 + y0 * aMin[i];
                        lineNodesBottom[i].Y = y0 - y0 * aMax[i];
                    }
                    g.DrawLines(pen, lineNodesTop);
                    g.DrawLines(pen, lineNodesBottom);

                    // A half-transparent vertical line per column fills the band between the two
                    // outlines.
                    using (Pen pen2 = new Pen(Color.FromArgb(128, pen.Color), 1.0f))
                    {
                        for (int i = 0; i < cnt; i++)
                        {
                            g.DrawLine(pen2, lineNodesBottom[i], lineNodesTop[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The amplitude is taken from -1..1 to 0..Height with +1 at the top. Example: Height 100,
        /// value 0.5 gives y = 25.
        /// </summary>
        private static void DrawOriginalSignal(Graphics g, Pen pen, float[] curveData, Size renderTargetSize)
        {
            //Draw the waveform:
            float yOffset = renderTargetSize.Height * 0.5f;
            float xOffset = renderTargetSize.Width;

            // A single value cannot make a polyline, and Length - 1 would be zero in the
            // step-width division below.
            if (curveData.Length == 1)
            {
                //draw a single horizontal line
                float yCoord =
                    yOffset * -curveData[0] //Y position inside the control (amplitude)
                    + yOffset; //Offsets the waveform vertically so it fits inside the control

                // Keeps the line 2 px inside the top and bottom edges so the border never covers
                // it.
                yCoord = Math.Max(yCoord, 2); //Distance form the top
                yCoord = Math.Min(yCoord, renderTargetSize.Height - 2); //Distance from the bottom

                g.DrawLine(pen, 0.0f, yCoord, xOffset, yCoord);
            }
            else
            {
                int curveIndex = 0;
                // The first point lands at x = 0 and the last at the full width. Example: width
                // 130, 14 values gives a step of 10.
                float xStepWidth = xOffset / (curveData.Length - 1);

                List<PointF> points = new List<PointF>();

                foreach (float value in curveData)
                {
                    float xCoord = curveIndex++ * xStepWidth; //X position inside the control

                    float yCoord =
                        yOffset * -value //Y position inside the control (amplitude)
                        + yOffset; //Offsets the waveform vertically so it fits inside the control

                    yCoord = Math.Max(yCoord, 2); //Distance form the top
                    yCoord = Math.Min(yCoord, renderTargetSize.Height - 2); //Distance from the bottom

                    points.Add(new PointF(xCoord, yCoord));
                }

                g.DrawLines(pen, points.ToArray());
            }
        }

        /// <summary>
        /// Draws the curve with the given graphics, pen, curve data, and render target size.
        /// </summary>
        /// <param name="g">The graphics object used for drawing.</param>
        /// <param name="pen">The pen used for drawing the curve.</param>
        /// <param name="curveData">The curve data used for generating the curve.</param>
        /// <param name="renderTargetSize">The size of the render target.</param>
        private static void DrawCurve(Graphics g, Pen pen, float[] curveData, Size renderTargetSize)
        {
            float yOffset = renderTargetSize.Height;
            float xOffset = renderTargetSize.Width;

            // A single value is drawn as a flat line, which also avoids dividing by zero below.
            if (curveData.Length == 1)
            {
                //draw a single horizontal line
                float yCoord =
                    yOffset
                    - curveData[0] * yOffset;

                yCoord = Math.Max(yCoord, 2); //Distance form the top
                yCoord = Math.Min(yCoord, renderTargetSize.Height - 2); //Distance from the bottom

                g.DrawLine(pen, 0.0f, yCoord, xOffset, yCoord);
            }
            else
            {
                int curveIndex = 0;
                float xStepWidth = xOffset / (curveData.Length - 1);

                List<PointF> points = new List<PointF>();

                foreach (float value in curveData)
                {
                    float xCoord = curveIndex++ * xStepWidth; //X position inside the control
                    // Value 0 is the bottom and value 1 the top. Example: Height 100, value 0.3
                    // gives y = 70 before clamping.
                    float yCoord = yOffset * (1.0f - value);
                    yCoord = Math.Max(yCoord, 2); //Distance form the top
                    yCoord = Math.Min(yCoord, renderTargetSize.Height - 2); //Distance from the bottom

                    points.Add(new PointF(xCoord, yCoord));
                }

                // Bottom corners are added at both ends so the polygon closes along the bottom
                // edge and the fill sits under the curve.
                points.Insert(0, new PointF(0, renderTargetSize.Height));
                points.Add(new PointF(renderTargetSize.Width, renderTargetSize.Height));

                g.DrawLines(pen, points.ToArray());

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(64, pen.Color)))
                {
                    g.FillPolygon(brush, points.ToArray());
                }
            }
        }

        #endregion

        #region --- Overridden methods ---

        /// <summary>
        /// Raises the Load event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The grid colour has to be set before the first paint, which uses m_gridLineColor.
            GUIUtils.SetColorsToSpecialModuleControls(BackColor, out m_gridLineColor, m_pnlView);
            // The handlers are attached on load rather than in the constructor, so the panel does
            // not react before it is shown.
            SetupPanel();
            ChangeCursor();
            base.OnLoad(e);
        }

        #endregion

        #region --- Public methods ---

        /// <summary>
        /// Sets the curve parameter.
        /// </summary>
        /// <param name="curveParameter">The new value of the curve parameter.</param>
        public void SetCurveParameter(GameSynth.Data.CurveParameter curveParameter)
        {
            m_curveParameter = curveParameter;

            // The curve is computed again for the new parameter before the refresh below draws it.
            GameSynth.DSP.FeatureExtraction.CalculateCurve(m_curveParameter, null, null);

            m_pnlView.Refresh();
            ChangeCursor();

            //store module instance id
            if (Globals.Patch is ModularPatch mp)
            {
                // Finds the modular patch instance that owns this parameter, so that later edits
                // can be written back to it under the same id.
                foreach (var kvp in mp.ModuleInstances)
                {
                    if (kvp.Value.Module is Curve curve)
                    {
                        if (curve.Parameters.ContainsValue(curveParameter))
                        {
                            m_moduleInstanceId = kvp.Key;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the curve.
        /// </summary>
        public void DeleteCurve()
        {
            m_curveParameter = null;
            m_pnlView.Refresh();
            ChangeCursor();
        }

        #endregion

        #region --- Private methods ---

        /// <summary>
        /// Sets up the panel for rendering the curve and handling events.
        /// </summary>
        private void SetupPanel()
        {
            m_pnlView.Paint += new PaintEventHandler(m_pnlView_Paint);
            m_pnlView.Click += new EventHandler(m_pnlView_Click);
            m_pnlView.DragEnter += new DragEventHandler(m_pnlView_DragEnter);
            m_pnlView.DragDrop += new DragEventHandler(m_pnlView_DragDrop);
            m_pnlView.AllowDrop = true;
        }

        /// <summary>
        /// Changes the cursor based on the state of the curve.
        /// </summary>
        private void ChangeCursor()
        {
            // With no curve the panel shows the default cursor; the click handler checks the
            // cursor, so clicking then does nothing.
            if (m_curveParameter == null)
            {
                m_pnlView.Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }
            m_pnlView.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        /// <summary>
        /// Draws the grid on a given graphics object.
        /// </summary>
        /// <param name="g">The graphics object to draw on.</param>
        private void DrawGrid(Graphics g)
        {
            using (Pen pen1 = new Pen(m_gridLineColor, 1.0f))
            {
                List<float> temp = new List<float>();
                float segmentsVertical = 20;
                // 20 columns across and 10 rows down; the "- 1" puts the last line on the last
                // pixel inside the border.
                float stepWidth = (float)(m_pnlView.Width - 1) / segmentsVertical;
                for (int k = 0; k <= segmentsVertical; k++)
                    temp.Add(k * stepWidth);
                foreach (float num in temp)
                    g.DrawLine(pen1, num, 0.0f, num, m_pnlView.Height - 1);
                temp = new List<float>();
                segmentsVertical = 10;
                stepWidth = (float)(m_pnlView.Height - 1) / segmentsVertical;
                for (int k = 0; k <= segmentsVertical; k++)
                    temp.Add(k * stepWidth);
                foreach (float num in temp)
                    g.DrawLine(pen1, 0.0f, num, m_pnlView.Width - 1, num);
            }
        }

        /// <summary>
        /// Draws the curve on the given graphics object.
        /// </summary>
        /// <param name="g">The graphics object used for drawing.</param>
        private void DrawCurve(Graphics g)
        {
            using (Pen pen = new Pen(Color.Yellow, 2.0f))
            {
                pen.LineJoin = LineJoin.Round;
                if (m_curveParameter != null)
                {
                    GameSynthCurveModulePanel.DrawCurve(g, m_pnlView.ClientSize, m_curveParameter.AudioSourcePath, 
                        m_curveParameter.CurveType, m_curveParameter.Curve, pen);
                }
            }
        }

        /// <summary>
        /// Check wether the given file is a valid wave file.
        /// </summary>
        /// <param name="waveFilePath">The path to the wave file.</param>
        /// <param name="errorMessage">String containing details on all errors occured during check.</param>
        /// <returns>True when the file is valid; false when the file is not valid.</returns>
        private bool CheckValidWaveFile(string waveFilePath, out string errorMessage)
        {
            WaveFile waveFile = new WaveFile(waveFilePath);
            WaveFile.Result checkValidResult = waveFile.ReadHeader();
            errorMessage = waveFile.GetLastResultText();
            return checkValidResult == WaveFile.Result.Success;
        }

        #endregion

        #region --- Events for the sliders ---

        private Guid m_moduleInstanceId = Guid.Empty;

        /// <summary>
        /// Handles the Paint event of the m_pnlView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(m_pnlView.BackColor);
            DrawGrid(e.Graphics);
            DrawCurve(e.Graphics);
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, m_pnlView.Width - 1, m_pnlView.Height - 1);
        }

        /// <summary>
        /// Handles the Click event of the m_pnlView control.
        /// </summary>
        private void m_pnlView_Click(object sender, EventArgs e)
        {
            // The Hand cursor marks that a curve is present and editable, which keeps a null
            // parameter out of the editor.
            if (!m_pnlView.Cursor.Equals(System.Windows.Forms.Cursors.Hand))
                return;
            using (CurveModuleEditForm curveModuleEditForm = new CurveModuleEditForm(m_curveParameter, this))
            {
                curveModuleEditForm.Text = "Edit curve";
                //if we have a point stored, open the dialog there
                if(m_curveEditorLastPointBeforeDropFile != null)
                {
                    curveModuleEditForm.StartPosition = FormStartPosition.Manual;
                    curveModuleEditForm.Location = m_curveEditorLastPointBeforeDropFile.Value;
                    m_curveEditorLastPointBeforeDropFile = null;
                }
                // A file dropped on the open editor closes it and sets up a reopen, handled in
                // curveEditor_DragDrop.
                curveModuleEditForm.DragEnter += new DragEventHandler(curveEditor_DragEnter);
                curveModuleEditForm.DragDrop += new DragEventHandler(curveEditor_DragDrop);
                if (curveModuleEditForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    m_curveParameter = curveModuleEditForm.EditedParameter;
                }
                m_pnlView.Refresh();
            }

            // The edited parameter is written back into the patch instance found in
            // SetCurveParameter; with an empty id nothing is written.
            if (Globals.Patch is ModularPatch patch
                && patch.ModuleInstances.ContainsKey(m_moduleInstanceId))
            {
                var parameters = patch.ModuleInstances[m_moduleInstanceId].Module.Parameters;
                if (parameters.ContainsKey("Curve"))
                {
                    parameters["Curve"] = m_curveParameter;
                }
            }

            // The flag is cleared before the recursive call, so the editor reopens exactly once,
            // with the curve from the dropped file.
            if(m_bReopenCurveEditor)
            {
                m_bReopenCurveEditor = false;
                m_pnlView_Click(m_pnlView, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the DragEnter event of the m_pnlView control.
        /// </summary>
        private void m_pnlView_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only a single file is accepted; several files get no drop effect.
                if ((fileList != null) && (fileList.Length == 1))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Handles the DragDrop event of the m_pnlView control.
        /// </summary>
        private void m_pnlView_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);
                string errorMessage = string.Empty;
                // Only the first file is checked; DragEnter has already refused lists with more
                // than one entry.
                if (CheckValidWaveFile(fileList.First(), out errorMessage))
                {
                    if (FileDroped != null)
                    {
                        FileDroped(this, fileList.First());
                    }
                }
                else
                { 
                    // A file that is not valid still leaves the panel as it was; the message tells
                    // the user which curves stay in use.
                    errorMessage = errorMessage + Environment.NewLine + Environment.NewLine
                                   + "The curves from the previous analysis or an empty curve will be used.";
                    GameSynthMessageBox.Show(this, errorMessage,
                        "Error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                }
            }
        }

        /// <summary>
        /// Event handler for the DragEnter event of the curve editor.
        /// </summary>
        private void curveEditor_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);
                // The editor accepts only one file with a .wav extension, compared without regard
                // to case.
                if ((fileList != null)
                    && (fileList.Length == 1)
                    && (Path.GetExtension(fileList.First()).ToUpper() == ".WAV"))
                {
                    e.Effect = e.AllowedEffect & DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// Event handler for the DragDrop event of the curve editor.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The drag event arguments.</param>
        private void curveEditor_DragDrop(object sender, DragEventArgs e)
        {
            if (sender is CurveModuleEditForm curveEditor)
            {
                if (e.Data.GetData(DataFormats.FileDrop) is string[] fileList)
                {
                    // The editor is cancelled first, so ShowDialog returns and the click handler
                    // can carry on to the reopen step.
                    curveEditor.PerformCancelButtonClick();
                    //trigger the drop event of the curve module
                    if (FileDroped != null)
                    {
                        FileDroped(this, fileList.First());
                    }
                    //store the data, that we want to re-open the curve editor with the new data
                    m_bReopenCurveEditor = true;
                    // The location is stored so that the reopened editor appears where the user
                    // dropped the file.
                    m_curveEditorLastPointBeforeDropFile = curveEditor.Location;
                }
            }
        }
        #endregion

        #region --- Initialize Designer components ---

        /// <summary>
        /// Gets the grid line color.
        /// </summary>
        private Color m_gridLineColor = Color.Transparent;

        /// <summary>
        /// Releases all resources used by this <see cref="GameSynthCurveModulePanel"/>.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; 
        /// <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Label for the curve module panel name.
        /// </summary>
        private Label m_lblName;

        /// <summary>
        /// Double buffered panel.
        /// </summary>
        private GameSynthDoubleBufferedPanel m_pnlView;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_lblName = new Label();
            m_pnlView = new GameSynthDoubleBufferedPanel();
            SuspendLayout();
            // 
            // m_lblName
            // 
            m_lblName.Dock = DockStyle.Top;
            m_lblName.Location = new Point(0, 0);
            m_lblName.Margin = new Padding(0);
            m_lblName.Name = "m_lblName";
            m_lblName.Size = new Size(130, 14);
            m_lblName.TabIndex = 0;
            m_lblName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_pnlView
            // 
            m_pnlView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_pnlView.Cursor = Cursors.Hand;
            m_pnlView.Location = new Point(0, 15);
            m_pnlView.Margin = new Padding(3, 1, 3, 0);
            m_pnlView.Name = "m_pnlView";
            m_pnlView.Size = new Size(130, 100);
            m_pnlView.TabIndex = 1;
            // 
            // GameSynthCurveModulePanel
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(m_pnlView);
            Controls.Add(m_lblName);
            DoubleBuffered = true;
            Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.White;
            MaximumSize = new Size(1000, 115);
            MinimumSize = new Size(0, 115);
            Name = "GameSynthCurveModulePanel";
            Size = new Size(130, 115);
            ResumeLayout(false);
        }

        #endregion
    }
}
