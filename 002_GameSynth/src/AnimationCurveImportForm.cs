/*
 * Lets the user pick one or more curves from an animation file and hands back their points and
 * durations. A caller first runs LoadCurvesFromFile or LoadFile, which chooses an importer by file
 * extension and keeps the imported data in m_animFile; for .gsacurve and .gsenv files it fills
 * PointsDictionary and Durations directly and returns false instead. OnLoad closes the form if
 * nothing was imported. Otherwise it builds one grid column per curve path item and one row per
 * curve path, then previews row 0. Clicks, navigation keys, the processing combo box and the
 * thinning slider all go through RefreshCurvePreview. The OK click runs the same fetch-and-thin
 * steps for every selected row and fills the two result dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Controls;
using System.Xml;
using System.IO;
using System.Drawing;
using tsugi.Animation;

namespace GameSynth
{
    public partial class AnimationCurveImportForm : GameSynthFormBase
    {
        // static stuff
        static string m_s_lastCurveImportPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Bounds on the number of rows that OnLoad sizes the form for: 3 curves still get room for
        /// 8 rows, and 30 curves get room for 20, with the grid scrolling for the rest.
        /// </summary>
        private const int MIN_CURVE_ROWS = 8;
        private const int MAX_CURVE_ROWS = 20;

        /// <summary>
        /// Chosen by extension in LoadFile; m_animFile holds its ImportFile result and must be
        /// non-null before the form is shown, or OnLoad closes it.
        /// </summary>
        private IAnimImporter m_animImporter;
        private IAnimData m_animFile;

        /// <summary>
        /// Results for the caller, filled by the OK click or directly by LoadFile for .gsacurve and
        /// .gsenv files; both dictionaries use the same keys and are null until one of those runs.
        /// </summary>
        public Dictionary<string, PointF[]> PointsDictionary { get; private set; }
        public Dictionary<string, float> Durations { get; private set; }

        /// <summary>
        /// Row shown in the preview, reused when the slider or combo box changes; -1 makes
        /// RefreshCurvePreview do nothing.
        /// </summary>
        private int m_latestRowPreview = -1;

        /// <summary>
        /// Read in OnLoad (grid MultiSelect and description text), so it must be set before the
        /// form is shown.
        /// </summary>
        public bool SingleSelectionMode { get; set; }

        public AnimationCurveImportForm()
        {
            InitializeComponent();
            SingleSelectionMode = false; // default is multi-select.
        }

        /// <summary>
        /// When the dialog is cancelled this returns true, because isSuccess starts as true and
        /// only LoadFile changes it; otherwise it returns LoadFile's result.
        /// </summary>
        public bool LoadCurvesFromFile(string openFileDialogTitle)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = openFileDialogTitle;
            // The static path is shared by all instances and updated by LoadFile, so each dialog
            // opens in the folder of the last file chosen.
            openFileDialog.InitialDirectory = m_s_lastCurveImportPath;
            openFileDialog.Filter = GUIUtils.GetCurveImportFileFilter();
            openFileDialog.Multiselect = false;

            var isSuccess = true;

            if (openFileDialog.ShowDialog(Globals.MainForm) == DialogResult.OK)
            {
                isSuccess = LoadFile(openFileDialog.FileName);
            }

            return isSuccess;
        }

        protected override void OnLoad(EventArgs e)
        {
            // No imported data means nothing to list, so the form closes before any control is set
            // up.
            if (m_animFile == null)
            {
                this.Close();
                return;
            }

            // look
            SetupDataGridView();
            SetupComboBox();
            // A zero-width random range leaves the slider with just its single value, which is
            // used as the thinning percentage.
            m_sliderThinning.SetRandomRange(0f, 0f);
            m_sliderThinning.ValueChanged += sliderThinning_ValueChanged;
            m_lblThinningValue.Text = "0%";

            m_dgvAnimCurves.BeginUpdate(false);

            // setup columns
            var columnNames = m_animFile.GetCurvePathItemNames();

            // One read-only text column per path item name; only the first column can be resized.
            for (uint i = 0; i < columnNames.Length; i++)
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                column.HeaderText = columnNames[i];
                column.Name = columnNames[i];
                column.ReadOnly = true;

                if (i == 0)
                {
                    column.Resizable = DataGridViewTriState.True; // make the first column resizable so that users can make the second column't text fully displayed.
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                }

                m_dgvAnimCurves.Columns.Add(column);
            }
            
            // setup rows
            var rows = m_animFile.GetCurvePaths();

            // Closing here also keeps the height calculation below from reading Rows[0] on an
            // empty grid.
            if(rows.Count == 0)
            {
                GameSynthMessageBox.Show("No animation curves could be imported.", "Nothing to import",
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Information);
                this.Close();
                return;
            }

            // Each path's strings fill the cells left to right; RefreshCurvePreview and the OK
            // click read cells 0 to ColumnCount-1 back, so each path needs one string per column.
            foreach (var row in rows)
            {
                DataGridViewRow dgvRow = new DataGridViewRow();

                foreach (var cellString in row)
                {
                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                    cell.Value = cellString;

                    dgvRow.Cells.Add(cell);
                }

                m_dgvAnimCurves.Rows.Add(dgvRow);
            }

            m_dgvAnimCurves.EndUpdate();

            // vertical scrollbar background color
            if (m_dgvAnimCurves.ScrollBarInfra.VerticalScrollBarPanel != null)
            {
                m_dgvAnimCurves.ScrollBarInfra.VerticalScrollBarPanel.BackColor = m_dgvAnimCurves.BackgroundColor;
            }

            if (SingleSelectionMode)
            {
                m_lblDescription.Text = "Select the animation curve you want to import.";
            }
            else
            {
                m_lblDescription.Text = "Select the animation curves you want to import.";
            }

            // event handler
            m_cmbCurveProcessingOptions.IndexChanged += m_cmbCurveProcessingOptions_IndexChanged;
            m_dgvAnimCurves.CellClick += m_dgvAnimCurves_CellClick;
            m_dgvAnimCurves.KeyDown += m_dgvAnimCurves_KeyDown;
            m_btnOk.Click += m_btnOk_Click;

            // set form height based on row count
            // the number of rows for default height is 8
            int animCurveCount = rows.Count;
            // The row count is clamped to 8..20; for example, 12 curves with the designer's row
            // height of 25 give 12 * 25 plus the header height.
            int rowCount = Math.Max(MIN_CURVE_ROWS, animCurveCount);
            rowCount = Math.Min(MAX_CURVE_ROWS, rowCount);

            int height = rowCount * m_dgvAnimCurves.Rows[0].Height + m_dgvAnimCurves.ColumnHeadersHeight;
            // The grid is anchored on all four sides, so adding the form's height outside the grid
            // makes the grid itself reach the computed height.
            height = height + Height - m_dgvAnimCurves.Height; // correct height -> FORM.HEIGHT - DGV.HEIGHT + DGV.EXPECTED_HEIGHT

            this.Size = new Size(this.Size.Width, height);

            // update preview
            RefreshCurvePreview(0);

            base.OnLoad(e);
        }

        private void sliderThinning_ValueChanged(GameSynthRandomRangeSlider sender, float value, float randomMin, float randomMax)
        {
            // The cast to uint truncates, so a value of 37.8 shows as "37%".
            m_lblThinningValue.Text = ((uint)value).ToString() + "%";

            RefreshCurvePreview(m_latestRowPreview);
        }

        void m_dgvAnimCurves_KeyDown(object sender, KeyEventArgs e)
        {
            // The row to preview is worked out from the first selected row and the key, not read
            // from the grid's selection afterwards.
            if (e.KeyCode.Equals(Keys.Up) ||
                e.KeyCode.Equals(Keys.Down) ||
                e.KeyCode.Equals(Keys.PageUp) ||
                e.KeyCode.Equals(Keys.PageDown) ||
                e.KeyCode.Equals(Keys.Home) ||
                e.KeyCode.Equals(Keys.End))
            {
                if (m_dgvAnimCurves.SelectedRows.Count == 0)
                {
                    m_pnlEnvelope.Enabled = false;
                    m_lblCurveInfo.Visible = false;
                    m_lblCurvePreviewName.Text = "Curve preview";
                }
                else
                {
                    // Home keeps this 0; the other keys replace it.
                    int selectedRowIndex = 0;

                    if(e.KeyCode.Equals(Keys.Home))
                    {
                        selectedRowIndex = 0;
                    }
                    
                    if(e.KeyCode.Equals(Keys.End))
                    {
                        selectedRowIndex = m_dgvAnimCurves.Rows.Count - 1;
                    }
                    
                    if(e.KeyCode.Equals(Keys.Up))
                    {
                        selectedRowIndex = m_dgvAnimCurves.SelectedRows[0].Index - 1;
                    }
                    
                    if(e.KeyCode.Equals(Keys.Down))
                    {
                        selectedRowIndex = m_dgvAnimCurves.SelectedRows[0].Index + 1;
                    }
                    
                    if(e.KeyCode.Equals(Keys.PageUp))
                    {
                        // Pages move by 9 rows; the result is clamped below, so row 3 with
                        // PageDown in a 10-row grid gives 12, then 9.
                        selectedRowIndex = m_dgvAnimCurves.SelectedRows[0].Index - 9;
                    }
                    
                    if(e.KeyCode.Equals(Keys.PageDown))
                    {
                        selectedRowIndex = m_dgvAnimCurves.SelectedRows[0].Index + 9;
                    }

                    if(selectedRowIndex < 0)
                    {
                        selectedRowIndex = 0;
                    }
                    
                    if(selectedRowIndex > m_dgvAnimCurves.Rows.Count - 1)
                    {
                        selectedRowIndex = m_dgvAnimCurves.Rows.Count - 1;
                    }

                    if (!m_pnlEnvelope.Enabled)
                    {
                        m_pnlEnvelope.Enabled = true;
                    }

                    RefreshCurvePreview(selectedRowIndex);
                }
            }

            // Left unhandled so the grid still runs its own navigation for the key.
            e.Handled = false;
        }
        

        void m_cmbCurveProcessingOptions_IndexChanged(GameSynthComboBox sender, int index)
        {
            // -1 means no item is selected, so there is no processing type to preview with.
            if (index != -1)
            {
                RefreshCurvePreview(m_latestRowPreview);
            }
        }

        void m_dgvAnimCurves_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is a column header click.
            if (e.RowIndex == -1)
            {
                return;
            }

            if (m_dgvAnimCurves.SelectedRows.Count == 0)
            {
                m_pnlEnvelope.Enabled = false;
                m_lblCurveInfo.Visible = false;
                m_lblCurvePreviewName.Text = "Curve preview";
                return;
            }

            if (!m_pnlEnvelope.Enabled)
            {
                m_pnlEnvelope.Enabled = true;
            }

            // If the clicked row is not part of the selection, the first selected row is
            // previewed.
            if (m_dgvAnimCurves.SelectedRows.Contains(m_dgvAnimCurves.Rows[e.RowIndex]))
            {
                this.RefreshCurvePreview(e.RowIndex);
            }
            else
            {
                this.RefreshCurvePreview(m_dgvAnimCurves.SelectedRows[0].Index);
            }
        }

        private void RefreshCurvePreview(int rowIndex)
        {
            if (rowIndex == -1 || m_dgvAnimCurves.Rows.Count == 0)
            {
                return;
            }

            // The OK click maps the combo text to a processing type in the same way, so the
            // preview matches what gets imported.
            var processingType = CurveProcessing.GetProcessingTypeFromFriendlyString(m_cmbCurveProcessingOptions.SelectedText);

            // calcuate relative curve path string[]
            var relativeCurvePath = new string[m_dgvAnimCurves.ColumnCount];

            // The cell strings of the row rebuild the relative curve path that m_animFile uses to
            // find the curve.
            for (int i = 0; i < m_dgvAnimCurves.ColumnCount; i++)
            {
                relativeCurvePath[i] = m_dgvAnimCurves.Rows[rowIndex].Cells[i].Value.ToString();
            }

            var points = m_animFile.GetCurvePoints(relativeCurvePath, processingType);

            // 0~100 range percent -> 0~1 range
            var thinningAmount = AudioUtils.LinearToLog(m_sliderThinning.GetValue(), 0.0f, 100.0f);

            // RemovePoints replaces the array through ref, so the node count shown below is the
            // count after thinning.
            CurveProcessing.RemovePoints(ref points, thinningAmount);

            // set up visual curve on preview panel
            m_pnlEnvelope.SetNodes(points);
            
            // update curve friendly name
            var curveFriendlyName = m_animFile.GetCurveFriendlyName(relativeCurvePath);

            m_lblCurvePreviewName.Text = string.Concat("Curve preview: ", curveFriendlyName);

            // update duration info
            var duration = m_animFile.GetAnimationDuration(relativeCurvePath[0]);
            // "N2" gives two decimals, e.g. 1.5 becomes "1.50 s".
            m_lblCurveInfo.Text = "Duration: " + duration.ToString("N2") + " s" + "    " + "Points: " + points.Length;
            m_lblCurveInfo.Visible = true;

            m_latestRowPreview = rowIndex;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws a one-pixel frame just outside the grid. Inflate grows the rectangle by 1 on
            // each side, and the width and height drop by 1 because DrawRectangle covers width + 1
            // pixels: the grid at (110,30) sized 481x265 gives a frame at x 109 and 591, y 29 and
            // 295.
            var borderRect = m_dgvAnimCurves.Bounds;
            borderRect.Inflate(1, 1);
            borderRect.Width--;
            borderRect.Height--;

            e.Graphics.DrawRectangle(Pens.Black, borderRect);

            base.OnPaint(e);
        }

        public bool LoadFile(string filePath)
        {
            // Saved before the extension is checked, so the next dialog opens in this folder even
            // if loading fails.
            m_s_lastCurveImportPath = Path.GetDirectoryName(filePath);

            var hasSucceeded = false;
            var errorString = string.Empty;

            // Lowercasing makes extension matching case-insensitive, e.g. ".FBX" picks the FBX
            // importer.
            var ext = Path.GetExtension(filePath).ToLower();

            switch (ext)
            {
                // These formats fill the result dictionaries at once and return false so the
                // caller does not show the form; m_animFile is left as it was.
                case ".gsacurve":
                    AddAutomationCurve(filePath);
                    return false; // don't show this form

                case ".gsenv":
                    AddEnvelope(filePath);
                    return false;

                case ".ssae": // spritestudio
                    m_animImporter = new SpriteStudioImporter();
                    break;

                case ".json": // spine
                    m_animImporter = new SpineImporter();
                    break;

                case ".bvh":
                    m_animImporter = new BVHImporter();
                    break;

                case ".fbx":
                    m_animImporter = new FBXImporter();
                    break;

                case ".chan": // houdini
                case ".clip":
                    m_animImporter = new HoudiniImporter();
                    break;

                case ".anim":
                    m_animImporter = new UnityImporter();
                    break;

                default:
                    GameSynthMessageBox.Show(Globals.MainForm, errorString, "Could not recognize the file extension.",
                        GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    return false;
            }

            hasSucceeded = true;

            // The importer reports failure through a null result and writes its message into
            // errorString, which is then shown.
            m_animFile = m_animImporter.ImportFile(filePath, ref errorString);

            if (m_animFile == null)
            {
                GameSynthMessageBox.Show(Globals.MainForm, errorString, "Could not load data",
                    GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                hasSucceeded = false;
            }

            return hasSucceeded;
        }

        private void AddAutomationCurve(string fileName)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                // A null resolver stops the XML load from fetching external resources such as
                // DTDs.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(fileName); // throws if fileName is invalid
                var autoCurve = new AutomationCurve();
                // Any exception while loading or reading is caught below; the dictionaries are
                // then left as they were.
                autoCurve.Read(xmlDoc.SelectSingleNode("AutomationCurve"));

                PointsDictionary = new Dictionary<string, PointF[]>();
                PointsDictionary.Add(autoCurve.Name, autoCurve.Curve.Data);

                Durations = new Dictionary<string, float>();
                Durations.Add(autoCurve.Name, autoCurve.Duration);
            }
            catch (Exception)
            {
                GameSynthMessageBox.Show("Could not read the curve. Please make sure it exists and that you have access rights."
                    , "Cannot read the curve"
                    , GameSynthMessageBox.Buttons.Ok
                    , GameSynthMessageBox.Types.Error);
            }
        }

        private void AddEnvelope(string fileName)
        {
            PointF[] data = null;
            
            // On failure nothing is set. On success the file name without extension becomes the
            // key, and the duration is fixed at 1.0.
            if(EnvelopePanel.LoadFile(fileName, out data))
            {
                var curveName = Path.GetFileNameWithoutExtension(fileName);

                PointsDictionary = new Dictionary<string, PointF[]>();
                PointsDictionary.Add(curveName, data);

                Durations = new Dictionary<string, float>();
                Durations.Add(curveName, 1.0f);
            }
        }

        private void SetupDataGridView()
        {
            // Edits are committed as soon as a cell becomes dirty.
            this.m_dgvAnimCurves.CurrentCellDirtyStateChanged += new EventHandler(m_dgvChannels_CurrentCellDirtyStateChanged);

            if (SingleSelectionMode)
            {
                this.m_dgvAnimCurves.MultiSelect = false;
            }
            else
            {
                this.m_dgvAnimCurves.MultiSelect = true;
            }
        }

        private void SetupComboBox()
        {
            // One item per enum value, in the order Enum.GetValues returns, and shown by its
            // friendly string, which RefreshCurvePreview and the OK click map back to a type.
            foreach (CurveProcessing.Type item in Enum.GetValues(typeof(CurveProcessing.Type)))
            {
                m_cmbCurveProcessingOptions.Items.Add(CurveProcessing.ToFriendlyString(item));
            }

            // Index 1 makes the second processing type the default, so the enum needs at least two
            // values.
            m_cmbCurveProcessingOptions.SelectedIndex = 1;
        }

        private void m_dgvChannels_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            this.m_dgvAnimCurves.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // New dictionaries on each click replace any results set earlier, including those from
            // LoadFile.
            PointsDictionary = new Dictionary<string, PointF[]>();
            Durations = new Dictionary<string, float>();

            var processingType = CurveProcessing.GetProcessingTypeFromFriendlyString(m_cmbCurveProcessingOptions.SelectedText);

            // With no rows selected both dictionaries stay empty; the button's DialogResult of OK
            // still closes the form.
            foreach (DataGridViewRow row in m_dgvAnimCurves.SelectedRows)
            {
                var relativeCurvePath = new string[m_dgvAnimCurves.ColumnCount];

                for (int i = 0; i < relativeCurvePath.Length; i++)
                {
                    relativeCurvePath[i] = row.Cells[i].Value.ToString();
                }

                var points = m_animFile.GetCurvePoints(relativeCurvePath, processingType);

                // 0~100 range percent -> 0~1 range
                var thinningAmount = AudioUtils.LinearToLog(m_sliderThinning.GetValue(), 0.0f, 100.0f);

                CurveProcessing.RemovePoints(ref points, thinningAmount);

                var curveFriendlyName = m_animFile.GetCurveFriendlyName(relativeCurvePath);

                // The friendly name is the dictionary key. Two selected curves with the same
                // friendly name get a numbered suffix so that each key stays unique.
                curveFriendlyName = StringUtils.GetUniqueName(curveFriendlyName, PointsDictionary.Keys.ToList(), true);
                PointsDictionary.Add(curveFriendlyName, points);
                // Stored under the same unique key as the points, so the two dictionaries stay
                // paired.
                Durations.Add(curveFriendlyName, m_animFile.GetAnimationDuration(relativeCurvePath[0]));
            }
        }
    }
}
