/*
 * Lets the user edit a table of controller mappings and returns it as InputControl objects; each
 * row binds a device and input to a metaparameter, with scale, offset, curve and reverse settings.
 * OnLoad builds one shared editor control per column, prebuilt checkbox bitmaps and lookup tables
 * keyed by column name, then fills the rows from Globals.Patch. A cell click finds its column's
 * handler, which lays the matching editor over the cell and records it in m_currentDisplayed; the
 * editor's change events then write back into that cell. Rows can be cleared, added, removed,
 * saved to an XML file and loaded from one, and closing is refused while two rows share device,
 * input and metaparameter.
 */
namespace GameSynth
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Linq;

    using System.IO;

    using Data;
    using Controls;
    using Properties;

    public partial class ControllerConfigurationForm : GameSynthFormBase
    {
        #region const and readonly field

        #region const and readonly field initializer

        /// <summary>
        /// Background and row colors. CELL_BACK and ALT_ROW_CELL_BACK are also the two keys of the
        /// normal checkbox image set, so a cell's inherited back color must equal one of them for
        /// any Reverse image lookup to succeed.
        /// </summary>
        private static readonly Color COLOR_DATAGRIDVIEW_BACKGROUND = Color.FromArgb(57, 60, 62);
        private static readonly Color COLOR_DATAGRIDVIEW_COLUMN_HEADER_BACK = Color.FromArgb(50, 52, 54);
        private static readonly Color COLOR_DATAGRIDVIEW_ROW_HEADER_BACK = Color.FromArgb(50, 52, 54);
        private static readonly Color COLOR_DATAGRIDVIEW_CELL_BACK = Color.FromArgb(57, 60, 62);
        private static readonly Color COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK = Color.FromArgb(36, 37, 38);

        /// <summary>
        /// Back colors baked into the hover and pressed checkbox images; unlike the normal images,
        /// these are the same for every row.
        /// </summary>
        private static readonly Color COLOR_DATAGRIDVIEW_CELL_HOT_BACK = Color.FromArgb(160, 160, 160);
        private static readonly Color COLOR_DATAGRIDVIEW_CELL_PRESSED_BACK = Color.FromArgb(137, 142, 145);
        
        #endregion

        /// <summary>
        /// Each header text is also the column Name (see GetColumn), the key of every per-column
        /// dictionary, the index used in row.Cells[...], and the XML element name in saved files,
        /// so renaming one changes the file format.
        /// </summary>
        private const string COLUMN_HEADER_TEXT_DEVICE = "Device";
        private const string COLUMN_HEADER_TEXT_INPUT = "Input";
        private const string COLUMN_HEADER_TEXT_SCALE = "Scale";
        private const string COLUMN_HEADER_TEXT_OFFSET = "Offset";
        private const string COLUMN_HEADER_TEXT_CURVE = "Curve";
        private const string COLUMN_HEADER_TEXT_REVERSE = "Reverse";
        private const string COLUMN_HEADER_TEXT_METAPARAMETER = "Metaparameter";

        /// <summary>
        /// Fixed pixel widths; COLUMN_WIDTH_REVERSE also sets the width of every generated checkbox
        /// bitmap.
        /// </summary>
        private const int COLUMN_WIDTH_DEVICE = 130;
        private const int COLUMN_WIDTH_INPUT = 100;
        private const int COLUMN_WIDTH_SCALE = 60;
        private const int COLUMN_WIDTH_OFFSET = 65;
        private const int COLUMN_WIDTH_CURVE = 100;
        private const int COLUMN_WIDTH_REVERSE = 55;
        private const int COLUMN_WIDTH_METAPARAMETER = 135;
        
        /// <summary>
        /// Values RowsAdded writes into every new row, including rows that the patch or a loaded
        /// file overwrite right afterwards.
        /// </summary>
        private const double DEFAULT_VALUE_SCALE = 1;
        private const double DEFAULT_VALUE_OFFSET = 0;
        private const string DEFAULT_VALUE_CURVE = "Linear";
        private const bool DEFATUL_VALUE_REVERSE = true;
        private const string DEFAULT_VALUE_METAPARAMETER = METAPARAMETER_ITEM_START_PATCH;

        /// <summary>
        /// Range and step given to m_nudScale; with three decimals the editor holds values such as
        /// 2.345 between 0 and 10.
        /// </summary>
        private const double SCALE_MINIMUM = 0;
        private const double SCALE_MAXIMUM = 10;
        private const double SCALE_INCREMENT = 1;

        private const int SCALE_DIGITS = 3 /* 小数点以下3桁*/;

        /// <summary>
        /// Range and step given to m_nudOffset, which accepts -10 to 10, also with three decimals.
        /// </summary>
        private const double OFFSET_MINIMUM = -10;
        private const double OFFSET_MAXIMUM = 10;
        private const double OFFSET_INCREMENT = 1;

        private const int OFFSET_DIGITS = 3 /* 小数点以下3桁*/;

        /// <summary>
        /// Fixed metaparameter entries listed ahead of the patch's own metaparameter names; the
        /// first one is the default for new rows.
        /// </summary>
        private const string METAPARAMETER_ITEM_START_PATCH = "* Start patch";
        private const string METAPARAMETER_ITEM_STOP_PATCH = "* Stop patch";
        private const string METAPARAMETER_ITEM_SKETCH_PAD_X = "* Sketch pad X";
        private const string METAPARAMETER_ITEM_SKETCH_PAD_Y = "* Sketch pad Y";
        private const string METAPARAMETER_ITEM_SKETCH_PAD_PRESSURE = "* Sketch pad pressure";
        
        #endregion

        #region class definition

        /// <summary>
        /// Records which editor control is laid over the grid and the cell it edits; both indices
        /// are -1 while no editor is shown.
        /// </summary>
        class ControlAndIndices
        {
            public Control Control { get; set; }
            
            public int ColumnIndex { get; set; }
            
            public int RowIndex { get; set; }
        }

        /// <summary>
        /// Prebuilt Reverse-cell bitmaps: normal images keyed first by row back color and then by
        /// checked state, hover and pressed images keyed by checked state only.
        /// </summary>
        class CheckBoxImages
        {
            public Dictionary<Color, Dictionary<bool, Image>> NormalImages { get; set; }
            
            public Dictionary<bool, Image> HotImages { get; set; }
            
            public Dictionary<bool, Image> PressedImages { get; set; }
        }

        /// <summary>
        /// Holds the device, input and metaparameter triple, the same three values OnClosing
        /// compares between rows.
        /// </summary>
        class InputControllerIdentifier
        {
            public string Device { get; set; }
            
            public string Input { get; set; }

            public string Metaparameter { get; set; }
            
            public InputControllerIdentifier(string device,string input ,string metaParam)
            {
                this.Device = device;
                this.Input = input;
                this.Metaparameter = metaParam;
            }
        }

        #endregion

        #region delegate definition

        /// <summary>
        /// Handler for a click on a data cell, chosen per column through m_dicCellClickEvent.
        /// </summary>
        private delegate void CellClickEventDelegate(int columnIndex, int rowIndex);

        /// <summary>
        /// Builds one grid column; InitializeDataGirdViewColumns calls a list of these in display
        /// order.
        /// </summary>
        private delegate DataGridViewColumn CreateColumnMethodDelegate();

        /// <summary>
        /// Turns one cell into its XML element when saving.
        /// </summary>
        private delegate XElement CreateCellDataElementDelegate(DataGridViewCell cell);

        /// <summary>
        /// Turns one saved XML element back into a cell value when loading.
        /// </summary>
        private delegate object GetDataFromXMLDelegate(XElement elem);
        
        #endregion

        #region event definition
        
        public delegate void ConfigurationChangeEventHandler(ControllerConfigurationForm sender);
        
        #endregion

        #region static field

        /// <summary>
        /// Static, so the last folder picked in either the load or the save dialog is shared by
        /// every instance of this form; it starts at the user's Personal folder.
        /// </summary>
        private static string m_s_lastConfigFileFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        #endregion

        #region field

        /// <summary>
        /// Column name to click handler; a column missing from it does nothing when clicked.
        /// </summary>
        private Dictionary<string, CellClickEventDelegate> m_dicCellClickEvent;

        /// <summary>
        /// The single editor shown at a time; every editor's change handler writes into the cell
        /// recorded here.
        /// </summary>
        private ControlAndIndices m_currentDisplayed = new ControlAndIndices();

        #region controls

        /// <summary>
        /// One device combo reused for all rows; it is moved onto whichever Device cell was
        /// clicked.
        /// </summary>
        private GameSynthComboBox m_cmbDevice;

        /// <summary>
        /// Device name to the input names offered for it; CellValueChanged and InputCellClickEvent
        /// both look a row's device up here.
        /// </summary>
        private Dictionary<string, List<string>> m_dicDeviceInputs;

        /// <summary>
        /// Its items are refilled from m_dicDeviceInputs each time an Input cell is clicked, so
        /// they always match the clicked row's device.
        /// </summary>
        private GameSynthComboBox m_cmbInputs;

        private GameSynthNumericUpDownV2 m_nudScale;

        private GameSynthNumericUpDownV2 m_nudOffset;

        private GameSynthComboBox m_cmbCurve;

        /// <summary>
        /// Filled by InitializeReverseCheckBoxImages before any row exists, since RowsAdded already
        /// reads it.
        /// </summary>
        private CheckBoxImages m_reverseCheckBoxImages;

        private GameSynthComboBox m_cmbMetaparameter;
        #endregion

        /// <summary>
        /// キーにセルの所属する列名、
        /// 値にその列に該当する Create メソッドを配置する．
        /// 列名が一致するセルの保存の際に該当の値を返す．
        /// </summary>
        private Dictionary<string, CreateCellDataElementDelegate> m_dicCreateCellDataMethod;

        /// <summary>
        /// キーにセルの所属する列名、
        /// 値にその列に該当する読み込みメソッドを配置する．
        /// 列名が一致するセルの読み込みの際当該のメソッドを呼ぶ
        /// </summary>
        private Dictionary<string, GetDataFromXMLDelegate> m_dicGetDataFromXMLMethod;

        #endregion

        #region constructor

        /// <summary>
        /// Only the designer layout happens here; columns, editors and rows are set up in OnLoad.
        /// </summary>
        public ControllerConfigurationForm()
        {
            this.InitializeComponent();
        }

        #endregion

        #region method

        #region OnLoad

        /// <summary>
        /// The order matters: editors and checkbox images come before the grid because RowsAdded
        /// reads m_cmbDevice.Items and the image set, and AddRowsFromPatch runs last since every
        /// row it adds fires RowsAdded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.InitializeDeviceComboBox();
            this.InitializeInputComboBox();
            this.InitializeScaleNumericUpDown();
            this.InitializeOffsetNumericUpDown();
            this.InitializeCurveComboBox();
            this.InitializeReverseCheckBoxImages();
            this.InitializeMetaparameterComboBox();

            this.InitializeDataGridView();
            this.InitializeCellClickEventDictionary();
            this.InitializeButtons();
            this.InitializeSaveLoadMethodDictionary();

            AddRowsFromPatch();
            
            base.OnLoad(e);
        }

        #endregion

        #region OnClosing
        /// <summary>
        /// Runs on every close attempt, including the OK button, and blocks it while any two rows
        /// have the same device, input and metaparameter.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            var inputControls = GetInputControlList();
            foreach (var inputCtrl in inputControls)
            {
                // The count includes the row itself, so 2 or more means another row matches; e.g.
                // two rows each holding the same device, "CC1" and "* Start patch" both count 2
                // and the close is cancelled.
                if (inputControls.
                    Count(ctrl => (
                        ctrl.DeviceName == inputCtrl.DeviceName
                        && ctrl.InputName == inputCtrl.InputName
                        && ctrl.MetaParameterName == inputCtrl.MetaParameterName)) >= 2)
                {
                    e.Cancel = true;
                    break;
                }
            }
            if (e.Cancel)
            {
                // base.OnClosing receives e with Cancel already set, so the form stays open until
                // the user changes one of the duplicates.
                GameSynthMessageBox.Show(this,
                    "Two real-time controls share the same device, input and meta-parameter.",
                    "Duplicate input controls",
                    GameSynthMessageBox.Buttons.Ok,
                    GameSynthMessageBox.Types.Warning);
            }
            base.OnClosing(e);
        }
        #endregion

        #region get

        /// <summary>
        /// Builds one InputControl per grid row, in row order, by parsing each cell's text; Reverse
        /// is read from the cell's Tag because its Value is only an image. Scale and offset are
        /// parsed with the current culture, matching how RowsAdded formats its defaults, e.g.
        /// "1.000" becomes 1. Curve text must be a MappingCurve name for Enum.Parse to succeed.
        /// </summary>
        public List<InputControl> GetInputControlList()
        {
            var inputControls = new List<InputControl>();
            foreach(DataGridViewRow row in this.m_dataGridView.Rows)
            {
                var control = new InputControl();
                control.DeviceName = row.Cells[COLUMN_HEADER_TEXT_DEVICE].Value.ToString();
                control.InputName = row.Cells[COLUMN_HEADER_TEXT_INPUT].Value.ToString();
                control.Scale = float.Parse(row.Cells[COLUMN_HEADER_TEXT_SCALE].Value.ToString());
                control.Offset = float.Parse(row.Cells[COLUMN_HEADER_TEXT_OFFSET].Value.ToString());
                control.Curve = (InputControl.MappingCurve)Enum.Parse(typeof(InputControl.MappingCurve), row.Cells[COLUMN_HEADER_TEXT_CURVE].Value.ToString());
                control.MetaParameterName = row.Cells[COLUMN_HEADER_TEXT_METAPARAMETER].Value.ToString();
                control.Reversed = (bool)row.Cells[COLUMN_HEADER_TEXT_REVERSE].Tag;
                inputControls.Add(control);
            }
            return inputControls;
        }

        #endregion

        #region row operation

        #region set reverse property of cell
        /// <summary>
        /// The checked state lives in Tag and the shown image is chosen by the cell's inherited
        /// back color, so normal and alternating rows get matching bitmaps. Any exception, such as
        /// a color absent from the image set, is shown in a message box instead of propagating.
        /// </summary>
        private void SetUpReverseCell(DataGridViewRow row, bool reversed)
        {
            var cell = row.Cells[COLUMN_HEADER_TEXT_REVERSE];
            try
            {
                cell.Tag = reversed;
                cell.Value = this.m_reverseCheckBoxImages.NormalImages[cell.InheritedStyle.BackColor][reversed];
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        #endregion

        /// <summary>
        /// Copies each of the patch's input controls into a new row. Rows.Add first fills defaults
        /// through RowsAdded, and each value below then overwrites one default.
        /// </summary>
        private void AddRowsFromPatch()
        {
            for (int i = 0; i < Globals.Patch.InputControl_GetNumber(); i++)
            {
                var control = Globals.Patch.InputControl_Get((uint)i);

                int addedRowIndex = this.m_dataGridView.Rows.Add();

                var row = this.m_dataGridView.Rows[addedRowIndex];
                // Device must be set before Input: changing Device fires CellValueChanged, which
                // resets Input to the device's first input.
                row.Cells[COLUMN_HEADER_TEXT_DEVICE].Value = control.DeviceName;
                row.Cells[COLUMN_HEADER_TEXT_INPUT].Value = control.InputName;
                row.Cells[COLUMN_HEADER_TEXT_SCALE].Value = control.Scale.ToControllerConfigString(SCALE_DIGITS);
                row.Cells[COLUMN_HEADER_TEXT_OFFSET].Value = control.Offset.ToControllerConfigString(OFFSET_DIGITS);
                row.Cells[COLUMN_HEADER_TEXT_CURVE].Value = control.Curve.ToString();
                row.Cells[COLUMN_HEADER_TEXT_METAPARAMETER].Value = control.MetaParameterName;
                this.SetUpReverseCell(row, control.Reversed);
            }
        }

        private void AddRow()
        {
            // RowsAdded supplies the defaults; the new row is then scrolled to the top of the view
            // and the shown editor repositioned.
            int addedRowIndex = this.m_dataGridView.Rows.Add();
            this.UpdateFirstDisplayedScrollingRowIndex(addedRowIndex);
        }
        
        /// <summary>
        /// Selected rows are copied into a list first, since removing them changes the SelectedRows
        /// collection being enumerated; with MultiSelect off there is at most one.
        /// </summary>
        private void RemoveRow()
        {
            List<DataGridViewRow> removeRows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in this.m_dataGridView.SelectedRows)
            {
                removeRows.Add(row);
            }
            this.m_dataGridView.ClearSelection();
            
            foreach (DataGridViewRow row in removeRows)
            {
                m_dataGridView.Rows.Remove(row);
            }
        }

        #endregion 

        #region change field

        /// <summary>
        /// Shows ctrl over the given cell, swapping it into the grid's Controls in place of the
        /// current editor when they differ; null hides the editor. The indices are stored even when
        /// the control is unchanged, so the same editor can move to another row.
        /// </summary>
        private void UpdateDisplayedControl(Control ctrl, int columnIndex, int rowIndex)
        {
            this.m_currentDisplayed.ColumnIndex = columnIndex;
            this.m_currentDisplayed.RowIndex = rowIndex;
            if (this.m_currentDisplayed.Control != ctrl)
            {
                if (this.m_currentDisplayed.Control != null)
                    this.m_dataGridView.Controls.Remove(this.m_currentDisplayed.Control);
                this.m_currentDisplayed.Control = ctrl;
                if(ctrl != null)
                    this.m_dataGridView.Controls.Add(ctrl);
            }
            this.UpdateCurrentDisplayedControlLocationAndSize();
            

        }

        /// <summary>
        /// Places the editor on the cell's visible rectangle, clipped to the shown area, with the
        /// cell's width and one pixel lower; the editor keeps its own height. Called again after
        /// scrolling so it follows its cell.
        /// </summary>
        private void UpdateCurrentDisplayedControlLocationAndSize()
        {
            if (this.m_currentDisplayed.Control != null)
            {
                Rectangle rect = this.m_dataGridView.GetCellDisplayRectangle(
                    this.m_currentDisplayed.ColumnIndex,
                    this.m_currentDisplayed.RowIndex,
                    true);
                this.m_currentDisplayed.Control.Width = rect.Size.Width;
                this.m_currentDisplayed.Control.Location = rect.Location;
                this.m_currentDisplayed.Control.Top = this.m_currentDisplayed.Control.Top + 1;
            }
        }

        /// <summary>
        /// The grid shows no scroll bars, so scrolling goes through here, and the editor is moved
        /// to its cell's new position afterwards.
        /// </summary>
        private void UpdateFirstDisplayedScrollingRowIndex(int rowIndex)
        {
            this.m_dataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
            this.UpdateCurrentDisplayedControlLocationAndSize();
        }

        #endregion

        /// <summary>
        /// Remove is enabled only while a row is selected.
        /// </summary>
        private void ChangeRemoveButtonEnable()
        {
            this.m_btnRemove.Enabled = 0 != this.m_dataGridView.SelectedRows.Count;
        }

        #region initializer

        /// <summary>
        /// Draws a COLUMN_WIDTH_REVERSE by RowTemplate.Height bitmap (55 by 23) filled with
        /// backColor, with a white one-pixel border whose far edges sit at width-1 and height-1 so
        /// they stay inside, and the glyph centered; a 13 by 13 glyph would land at (21, 5) after
        /// truncating 21.0 and 5.0.
        /// </summary>
        private Image GetCheckBoxImage(Image checkBox, Color backColor)
        {
            Bitmap bitmap = new Bitmap(COLUMN_WIDTH_REVERSE, this.m_dataGridView.RowTemplate.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(backColor);
                g.DrawRectangle(Pens.White, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
                float x = bitmap.Width / 2.0f - checkBox.Width / 2.0f;
                float y = bitmap.Height / 2.0f - checkBox.Height / 2.0f;
                g.DrawImage(checkBox, (int)x, (int)y, checkBox.Width, checkBox.Height);
            }
            return bitmap;
        }

        private void AddDefaultItemsToMetaparameterComboBox()
        {
            // These fixed entries always come first, ahead of the patch names added in
            // InitializeMetaparameterComboBox.
            this.m_cmbMetaparameter.Items.AddRange(new string[]{ 
                    METAPARAMETER_ITEM_START_PATCH,
                    METAPARAMETER_ITEM_STOP_PATCH,
                    METAPARAMETER_ITEM_SKETCH_PAD_X,
                    METAPARAMETER_ITEM_SKETCH_PAD_Y,
                    METAPARAMETER_ITEM_SKETCH_PAD_PRESSURE}
            );
        }

        /// <summary>
        /// Both tables are keyed by column name; a column needs an entry in each to be written on
        /// save and read back on load.
        /// </summary>
        private void InitializeSaveLoadMethodDictionary()
        {
            this.m_dicCreateCellDataMethod = new Dictionary<string, CreateCellDataElementDelegate>();
            this.m_dicCreateCellDataMethod.Add(COLUMN_HEADER_TEXT_DEVICE, this.GetDeviceDataElement);
            this.m_dicCreateCellDataMethod.Add(COLUMN_HEADER_TEXT_INPUT, this.GetInputDataElement);
            this.m_dicCreateCellDataMethod.Add(COLUMN_HEADER_TEXT_SCALE, this.GetScaleDataElement);
            this.m_dicCreateCellDataMethod.Add(COLUMN_HEADER_TEXT_OFFSET, this.GetOffsetDataElement);
            this.m_dicCreateCellDataMethod.Add(COLUMN_HEADER_TEXT_CURVE, this.GetCurveDataElement);
            this.m_dicCreateCellDataMethod.Add(COLUMN_HEADER_TEXT_REVERSE, this.GetReverseDataElement);
            this.m_dicCreateCellDataMethod.Add(COLUMN_HEADER_TEXT_METAPARAMETER, this.GetMetaparameterDataElement);

            this.m_dicGetDataFromXMLMethod = new Dictionary<string, GetDataFromXMLDelegate>();
            this.m_dicGetDataFromXMLMethod.Add(COLUMN_HEADER_TEXT_DEVICE, this.GetDeviceDataFromXML);
            this.m_dicGetDataFromXMLMethod.Add(COLUMN_HEADER_TEXT_INPUT, this.GetInputDataFromXML);
            this.m_dicGetDataFromXMLMethod.Add(COLUMN_HEADER_TEXT_SCALE, this.GetScaleDataFromXML);
            this.m_dicGetDataFromXMLMethod.Add(COLUMN_HEADER_TEXT_OFFSET, this.GetOffsetDataFromXML);
            this.m_dicGetDataFromXMLMethod.Add(COLUMN_HEADER_TEXT_CURVE, this.GetCurveDataFromXML);
            this.m_dicGetDataFromXMLMethod.Add(COLUMN_HEADER_TEXT_REVERSE, this.GetReverseDataFromXML);
            this.m_dicGetDataFromXMLMethod.Add(COLUMN_HEADER_TEXT_METAPARAMETER, this.GetMetaparameterDataFromXML);
        }

        private void InitializeDataGridView()
        {
            // 複数選択不可
            this.m_dataGridView.MultiSelect = false;
            
            // 枠線、背景の色設定
            {
                m_dataGridView.BackgroundColor = COLOR_DATAGRIDVIEW_BACKGROUND;
                // Grid lines are drawn in the background color, so they do not show.
                m_dataGridView.GridColor = m_dataGridView.BackgroundColor;

                m_dataGridView.ColumnHeadersDefaultCellStyle.BackColor = COLOR_DATAGRIDVIEW_COLUMN_HEADER_BACK;
                m_dataGridView.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;

                m_dataGridView.RowHeadersDefaultCellStyle.BackColor = COLOR_DATAGRIDVIEW_ROW_HEADER_BACK;
                
                m_dataGridView.DefaultCellStyle.BackColor = COLOR_DATAGRIDVIEW_CELL_BACK;
                // Selection uses the ordinary back color, so a selected row looks the same as the
                // others; only the Remove button's state reflects the selection.
                m_dataGridView.DefaultCellStyle.SelectionBackColor = COLOR_DATAGRIDVIEW_CELL_BACK;

                m_dataGridView.AlternatingRowsDefaultCellStyle.BackColor = COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK;
                m_dataGridView.AlternatingRowsDefaultCellStyle.SelectionBackColor = COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK;
            }

            // カラム(列)を作成して追加
            this.InitializeDataGirdViewColumns();

            // 行，列の手動リサイズ不可
            this.m_dataGridView.AllowUserToResizeRows = false;
            this.m_dataGridView.AllowUserToResizeColumns = false;

            // イベント設定
            this.m_dataGridView.CellClick += 
                new DataGridViewCellEventHandler(this.m_dataGridView_CellClick);
            // The wheel is handled by hand because the grid shows no scroll bars.
            this.m_dataGridView.MouseWheel += 
                new MouseEventHandler(this.m_dataGridView_MouseWheel);
            // RowsAdded fills defaults for each new row; CellValueChanged keeps Input consistent
            // with Device.
            this.m_dataGridView.RowsAdded += 
                new DataGridViewRowsAddedEventHandler(this.m_dataGridView_RowsAdded);
            this.m_dataGridView.CellValueChanged += 
                new DataGridViewCellEventHandler(this.m_dataGridView_CellValueChanged);
            this.m_dataGridView.MouseClick += 
                new MouseEventHandler(this.m_dataGridView_MouseClick);
            this.m_dataGridView.SelectionChanged += this.m_dataGridView_SelectionChanged;
            this.m_dataGridView.CellMouseEnter += this.m_dataGridView_CellMouseEnter;
            this.m_dataGridView.CellMouseLeave += this.m_dataGridView_CellMouseLeave;
        }

        /// <summary>
        /// Columns appear in list order, which is also the order of a row's elements in a saved
        /// file.
        /// </summary>
        private void InitializeDataGirdViewColumns()
        {
            var createColumnMethods = new List<CreateColumnMethodDelegate>();
            createColumnMethods.Add(this.CreateDeviceColumn);
            createColumnMethods.Add(this.CreateInputColumn);
            createColumnMethods.Add(this.CreateScaleColumn);
            createColumnMethods.Add(this.CreateOffsetColumn);
            createColumnMethods.Add(this.CreateCurveColumn);
            createColumnMethods.Add(this.CreateReverceColumn);
            createColumnMethods.Add(this.CreateMetaparameterColumn);

            foreach (var method in createColumnMethods)
            {
                this.m_dataGridView.Columns.Add(method());
            }
        }

        private void InitializeDeviceComboBox()
        {
            this.m_cmbDevice = new GameSynthComboBox();
            this.m_cmbDevice.TextAlign = ContentAlignment.MiddleCenter;

            // Every listed device maps to the same Input.MidiManager.Controllers list instance.
            this.m_dicDeviceInputs = new Dictionary<string, List<string>>();
            // The MIDI input devices, each with its 128 controllers as inputs.
            foreach (string device in Globals.MidiManager.GetDeviceNames())
            {
                this.m_cmbDevice.Items.Add(device);
                this.m_dicDeviceInputs[device] = Input.MidiManager.Controllers;
            }

            this.m_cmbDevice.IndexChanged += 
                new GameSynthComboBox.IndexChangeEventHandler(this.m_cmbDevice_IndexChanged);
        }

        private void InitializeInputComboBox()
        {
            this.m_cmbInputs = new GameSynthComboBox();
            this.m_cmbInputs.TextAlign = ContentAlignment.MiddleCenter;

            this.m_cmbInputs.IndexChanged += 
                new GameSynthComboBox.IndexChangeEventHandler(this.m_cmbInputs_IndexChanged);
        }

        private void InitializeScaleNumericUpDown()
        {
            // The numeric editors use the form's font family at 9.9 points, while the grid uses
            // the form's 9-point Calibri.
            this.m_nudScale = new GameSynthNumericUpDownV2();

            this.m_nudScale.DecimalPlaces = SCALE_DIGITS;

            this.m_nudScale.Minimum = (decimal)SCALE_MINIMUM;
            this.m_nudScale.Maximum = (decimal)SCALE_MAXIMUM;
            this.m_nudScale.Increment = (decimal)SCALE_INCREMENT;

            m_nudScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_nudScale.Font = new System.Drawing.Font(this.Font.FontFamily, 9.9f);

            this.m_nudScale.ValueChanged += 
                new EventHandler(this.m_nudScale_ValueChanged);
        }

        private void InitializeOffsetNumericUpDown()
        {
            this.m_nudOffset = new GameSynthNumericUpDownV2();
            m_nudOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_nudOffset.Font = new System.Drawing.Font(this.Font.FontFamily, 9.9f);

            this.m_nudOffset.DecimalPlaces = OFFSET_DIGITS;

            this.m_nudOffset.Minimum = (decimal)OFFSET_MINIMUM;
            this.m_nudOffset.Maximum = (decimal)OFFSET_MAXIMUM;
            this.m_nudOffset.Increment = (decimal)OFFSET_INCREMENT;

            this.m_nudOffset.ValueChanged +=
                new EventHandler(this.m_nudOffset_ValueChanged);
        }

        private void InitializeCurveComboBox()
        {
            // Holds the MappingCurve names as items.
            this.m_cmbCurve = new GameSynthComboBox();

            this.m_cmbCurve.TextAlign = ContentAlignment.MiddleCenter;

            // The items are the enum names, so GetInputControlList can parse the chosen text back
            // with Enum.Parse; DEFAULT_VALUE_CURVE must be one of these names.
            this.m_cmbCurve.Items.AddRange(Enum.GetNames(typeof(InputControl.MappingCurve)));

            this.m_cmbCurve.IndexChanged += 
                new GameSynthComboBox.IndexChangeEventHandler(this.m_cmbCurve_IndexChanged);
        }

        private void InitializeReverseCheckBoxImages()
        {
            // Builds eight bitmaps: checked and unchecked for each of the two row colors, plus
            // checked and unchecked for hover and for pressed.
            this.m_reverseCheckBoxImages = new CheckBoxImages();

            this.m_reverseCheckBoxImages.NormalImages = new Dictionary<Color, Dictionary<bool, Image>>();
            this.m_reverseCheckBoxImages.NormalImages.Add(COLOR_DATAGRIDVIEW_CELL_BACK, new Dictionary<bool, Image>());
            this.m_reverseCheckBoxImages.NormalImages.Add(COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK, new Dictionary<bool, Image>());
            {
                this.m_reverseCheckBoxImages.NormalImages[COLOR_DATAGRIDVIEW_CELL_BACK] = new Dictionary<bool, Image>();
                this.m_reverseCheckBoxImages.NormalImages[COLOR_DATAGRIDVIEW_CELL_BACK].Add(true, GetCheckBoxImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Checked, COLOR_DATAGRIDVIEW_CELL_BACK));
                this.m_reverseCheckBoxImages.NormalImages[COLOR_DATAGRIDVIEW_CELL_BACK].Add(false, GetCheckBoxImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked, COLOR_DATAGRIDVIEW_CELL_BACK));

                this.m_reverseCheckBoxImages.NormalImages[COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK] = new Dictionary<bool, Image>();
                this.m_reverseCheckBoxImages.NormalImages[COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK].Add(true, GetCheckBoxImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Checked, COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK));
                this.m_reverseCheckBoxImages.NormalImages[COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK].Add(false, GetCheckBoxImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked, COLOR_DATAGRIDVIEW_ALT_ROW_CELL_BACK));
            }

            this.m_reverseCheckBoxImages.HotImages = new Dictionary<bool, Image>();
            {
                this.m_reverseCheckBoxImages.HotImages.Add(true, GetCheckBoxImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Checked, COLOR_DATAGRIDVIEW_CELL_HOT_BACK));
                this.m_reverseCheckBoxImages.HotImages.Add(false, GetCheckBoxImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked, COLOR_DATAGRIDVIEW_CELL_HOT_BACK));
            }

            this.m_reverseCheckBoxImages.PressedImages = new Dictionary<bool, Image>();
            {
                this.m_reverseCheckBoxImages.PressedImages.Add(true, GetCheckBoxImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Checked, COLOR_DATAGRIDVIEW_CELL_PRESSED_BACK));
                this.m_reverseCheckBoxImages.PressedImages.Add(false, GetCheckBoxImage(GameSynth.Properties.Resources.GSCHK_Default_Normal_Unchecked, COLOR_DATAGRIDVIEW_CELL_PRESSED_BACK));
            }
        }

        private void InitializeMetaparameterComboBox()
        {
            this.m_cmbMetaparameter = new GameSynthComboBox();
            this.m_cmbMetaparameter.TextAlign = ContentAlignment.MiddleCenter;

            this.AddDefaultItemsToMetaparameterComboBox();

            // The patch's metaparameter names follow the fixed entries.
            this.m_cmbMetaparameter.Items.AddRange(Globals.Patch.MetaParameter_GetNames().ToArray());
            
            this.m_cmbMetaparameter.IndexChanged += 
                new GameSynthComboBox.IndexChangeEventHandler(this.m_cmbMetaparameter_IndexChanged);
        }

        private void InitializeCellClickEventDictionary()
        {
            // Every column has a handler; Reverse toggles in place while the others show an
            // editor.
            this.m_dicCellClickEvent = new Dictionary<string, CellClickEventDelegate>();
            
            this.m_dicCellClickEvent.Add(COLUMN_HEADER_TEXT_CURVE, this.CurveCellClickEvent);
            this.m_dicCellClickEvent.Add(COLUMN_HEADER_TEXT_DEVICE, this.DeviceCellClickEvent);
            this.m_dicCellClickEvent.Add(COLUMN_HEADER_TEXT_INPUT, this.InputCellClickEvent);
            this.m_dicCellClickEvent.Add(COLUMN_HEADER_TEXT_METAPARAMETER, this.MetaparameterCellClickEvent);
            this.m_dicCellClickEvent.Add(COLUMN_HEADER_TEXT_OFFSET, this.OffsetCellClickEvent);
            this.m_dicCellClickEvent.Add(COLUMN_HEADER_TEXT_REVERSE, this.ReverseCellClickEvent);
            this.m_dicCellClickEvent.Add(COLUMN_HEADER_TEXT_SCALE, this.ScaleCellClickEvent);
        }

        /// <summary>
        /// Also sets the Remove button's first state, disabled when no row is selected yet.
        /// </summary>
        private void InitializeButtons()
        {
            this.m_btnNew.Click += new EventHandler(this.m_btnNew_Click);
            this.m_btnLoad.Click += new EventHandler(this.m_btnLoad_Click);

            this.m_btnSave.Click += new EventHandler(this.m_btnSave_Click);

            this.m_btnAdd.Click += new EventHandler(this.m_btnAdd_Click);
            this.m_btnRemove.Click += new EventHandler(this.m_btnRemove_Click);

            this.ChangeRemoveButtonEnable();
        }
        #endregion

        #region create column

        /// <summary>
        /// Button cells show plain centered text without inline editing; all editing happens
        /// through the overlaid editor controls.
        /// </summary>
        private DataGridViewButtonCell GetButtonCell()
        {
            return new DataGridViewButtonCell()
            {
                FlatStyle = FlatStyle.Flat,
                Style = { Alignment = DataGridViewContentAlignment.MiddleCenter},
            };
        }

        /// <summary>
        /// Name and HeaderText get the same string, so CellClick (which reads HeaderText) and
        /// saving (which reads OwningColumn.Name) key the same dictionaries.
        /// </summary>
        private DataGridViewColumn GetColumn(DataGridViewCell cell, string headerText, int width)
        {
            return new DataGridViewColumn(cell)
            {
                DividerWidth = 0,
                HeaderText = headerText,
                Name = headerText,
                Width = width
            };
        }

        private DataGridViewColumn CreateDeviceColumn()
        {
            return GetColumn(this.GetButtonCell(), COLUMN_HEADER_TEXT_DEVICE, COLUMN_WIDTH_DEVICE);
        }

        private DataGridViewColumn CreateInputColumn()
        {
            return GetColumn(this.GetButtonCell(), COLUMN_HEADER_TEXT_INPUT, COLUMN_WIDTH_INPUT);
        }

        private DataGridViewColumn CreateScaleColumn()
        {
            return GetColumn(this.GetButtonCell(), COLUMN_HEADER_TEXT_SCALE, COLUMN_WIDTH_SCALE);
        }

        private DataGridViewColumn CreateOffsetColumn()
        {
            return GetColumn(this.GetButtonCell(), COLUMN_HEADER_TEXT_OFFSET, COLUMN_WIDTH_OFFSET);
        }

        private DataGridViewColumn CreateCurveColumn()
        {
            return this.GetColumn(GetButtonCell(), COLUMN_HEADER_TEXT_CURVE, COLUMN_WIDTH_CURVE);
        }

        /// <summary>
        /// The only image-cell column; CellMouseEnter and CellMouseLeave recognize Reverse cells by
        /// that cell type alone.
        /// </summary>
        private DataGridViewColumn CreateReverceColumn()
        {
            var cell = new DataGridViewImageCell()
            {
                ImageLayout = DataGridViewImageCellLayout.Normal
            };
            return GetColumn(cell, COLUMN_HEADER_TEXT_REVERSE, COLUMN_WIDTH_REVERSE);
        }

        private DataGridViewColumn CreateMetaparameterColumn()
        {
            return GetColumn(GetButtonCell(), COLUMN_HEADER_TEXT_METAPARAMETER, COLUMN_WIDTH_METAPARAMETER);
        }

        #endregion

        #region cell click event

        /// <summary>
        /// m_currentDisplayed is updated before SelectedIndex is set, so any change event the combo
        /// raises writes into this cell; IndexOf gives -1 for a text not among the items.
        /// </summary>
        private void DeviceCellClickEvent(int columnIndex, int rowIndex)
        {
            this.UpdateDisplayedControl(this.m_cmbDevice, columnIndex, rowIndex);
            DataGridViewCell cell = this.m_dataGridView[columnIndex, rowIndex];
            this.m_cmbDevice.SelectedIndex = this.m_cmbDevice.Items.IndexOf(cell.Value.ToString());
        }

        /// <summary>
        /// The input list is rebuilt from the row's device before the editor is shown; the device
        /// must be a key of m_dicDeviceInputs or the lookup throws KeyNotFoundException.
        /// </summary>
        private void InputCellClickEvent(int columnIndex, int rowIndex)
        {
            string device = m_dataGridView.Rows[rowIndex].Cells[COLUMN_HEADER_TEXT_DEVICE].Value.ToString();
            {
                this.m_cmbInputs.Items.Clear();
                this.m_cmbInputs.Items.AddRange(this.m_dicDeviceInputs[device].ToArray());
            }

            this.UpdateDisplayedControl(this.m_cmbInputs, columnIndex, rowIndex);
            DataGridViewCell cell = this.m_dataGridView[columnIndex, rowIndex];
            this.m_cmbInputs.SelectedIndex = this.m_cmbInputs.Items.IndexOf(cell.Value.ToString());
        }

        private void ScaleCellClickEvent(int columnIndex, int rowIndex)
        {
            this.UpdateDisplayedControl(this.m_nudScale, columnIndex, rowIndex);
            DataGridViewCell cell = this.m_dataGridView[columnIndex, rowIndex];
            // The cell text is parsed with the current culture, e.g. "1.000" gives 1.000.
            this.m_nudScale.Value = decimal.Parse(cell.Value.ToString());
        }

        private void OffsetCellClickEvent(int columnIndex, int rowIndex)
        {
            this.UpdateDisplayedControl(this.m_nudOffset, columnIndex, rowIndex);
            DataGridViewCell cell = this.m_dataGridView[columnIndex, rowIndex];
            this.m_nudOffset.Value = decimal.Parse(cell.Value.ToString());
        }

        private void CurveCellClickEvent(int columnIndex, int rowIndex)
        {
            this.UpdateDisplayedControl(this.m_cmbCurve, columnIndex, rowIndex);
            DataGridViewCell cell = this.m_dataGridView[columnIndex, rowIndex];
            this.m_cmbCurve.SelectedIndex = this.m_cmbCurve.Items.IndexOf(cell.Value.ToString());
        }

        /// <summary>
        /// No editor is shown; the click flips the bool in Tag and shows the pressed image, which
        /// CellMouseLeave later replaces with the normal one.
        /// </summary>
        private void ReverseCellClickEvent(int columnIndex, int rowIndex)
        {
            this.UpdateDisplayedControl(null, columnIndex, rowIndex);
            DataGridViewCell cell = this.m_dataGridView[columnIndex, rowIndex];

            cell.Tag = !(bool)cell.Tag;
            cell.Value = this.m_reverseCheckBoxImages.PressedImages[(bool)cell.Tag];
        }

        private void MetaparameterCellClickEvent(int columnIndex, int rowIndex)
        {
            this.UpdateDisplayedControl(this.m_cmbMetaparameter, columnIndex, rowIndex);
            DataGridViewCell cell = this.m_dataGridView[columnIndex, rowIndex];
            this.m_cmbMetaparameter.SelectedIndex = this.m_cmbMetaparameter.Items.IndexOf(cell.Value.ToString());
        }

        #endregion

        #region file save and load

        #region saving

        /// <summary>
        /// Each saver writes the cell's Value text under an element named after its column.
        /// </summary>
        private XElement GetDeviceDataElement(DataGridViewCell cell)
        {
            return new XElement(COLUMN_HEADER_TEXT_DEVICE, cell.Value.ToString());
        }

        private XElement GetInputDataElement(DataGridViewCell cell)
        {
            return new XElement(COLUMN_HEADER_TEXT_INPUT, cell.Value.ToString());
        }
        private XElement GetScaleDataElement(DataGridViewCell cell)
        {
            return new XElement(COLUMN_HEADER_TEXT_SCALE, cell.Value.ToString());
        }

        private XElement GetOffsetDataElement(DataGridViewCell cell)
        {
            return new XElement(COLUMN_HEADER_TEXT_OFFSET, cell.Value.ToString());
        }

        private XElement GetCurveDataElement(DataGridViewCell cell)
        {
            return new XElement(COLUMN_HEADER_TEXT_CURVE, cell.Value.ToString());
        }
        /// <summary>
        /// Reverse saves the bool kept in Tag, giving "True" or "False".
        /// </summary>
        private XElement GetReverseDataElement(DataGridViewCell cell)
        {
            return new XElement(COLUMN_HEADER_TEXT_REVERSE, cell.Tag.ToString());
        }

        private XElement GetMetaparameterDataElement(DataGridViewCell cell)
        {
            return new XElement(COLUMN_HEADER_TEXT_METAPARAMETER, cell.Value.ToString());
        }

        #endregion

        #region loading

        /// <summary>
        /// The loaders return the element text unchanged, except the Reverse loader.
        /// </summary>
        private object GetDeviceDataFromXML(XElement elem)
        {
            return elem.Value;
        }

        private object GetInputDataFromXML(XElement elem)
        {
            return elem.Value;
        }

        private object GetScaleDataFromXML(XElement elem)
        {
            return elem.Value;
        }

        private object GetOffsetDataFromXML(XElement elem)
        {
            return elem.Value;
        }

        private object GetCurveDataFromXML(XElement elem)
        {
            return elem.Value;
        }

        /// <summary>
        /// bool.Parse accepts "True" or "False" in any case and throws FormatException on other
        /// text.
        /// </summary>
        private object GetReverseDataFromXML(XElement elem)
        {
            return bool.Parse(elem.Value);
        }

        private object GetMetaparameterDataFromXML(XElement elem)
        {
            return elem.Value;
        }
        #endregion
        #endregion

        #region controls changed event

        #region combobox index changed

        /// <summary>
        /// The write is skipped when the text is unchanged, so reselecting the same device does not
        /// raise CellValueChanged and reset the row's Input.
        /// </summary>
        private void m_cmbDevice_IndexChanged(GameSynthComboBox sender, int index)
        {
            DataGridViewCell cell = this.m_dataGridView[this.m_currentDisplayed.ColumnIndex, this.m_currentDisplayed.RowIndex];
            if (!cell.Value.Equals(this.m_cmbDevice.SelectedText))
                cell.Value = this.m_cmbDevice.SelectedText;
        }

        private void m_cmbInputs_IndexChanged(GameSynthComboBox sender, int index)
        {
            // The combo's selected text goes into the cell recorded by the last cell click.
            this.m_dataGridView[this.m_currentDisplayed.ColumnIndex, this.m_currentDisplayed.RowIndex].Value =
                this.m_cmbInputs.SelectedText;
        }

        private void m_cmbCurve_IndexChanged(GameSynthComboBox sender, int index)
        {
            this.m_dataGridView[this.m_currentDisplayed.ColumnIndex, this.m_currentDisplayed.RowIndex].Value =
                this.m_cmbCurve.SelectedText;
        }

        /// <summary>
        /// With no rows there is no cell to write into, so the change is ignored.
        /// </summary>
        private void m_cmbMetaparameter_IndexChanged(GameSynthComboBox sender, int index)
        {
            if (0 != this.m_dataGridView.Rows.Count)
                this.m_dataGridView[this.m_currentDisplayed.ColumnIndex, this.m_currentDisplayed.RowIndex].Value =
                    this.m_cmbMetaparameter.SelectedText;
        }

        #endregion

        #region datagridview event

        /// <summary>
        /// A negative delta (wheel toward the user) moves one row down and a positive one moves up,
        /// clamped to the rows present; e.g. with 5 rows and row 4 first shown, scrolling down
        /// gives 5, clamped to 4. The variable holds a row index.
        /// </summary>
        private void m_dataGridView_MouseWheel(object sender, MouseEventArgs e)
        {
            if (0 == this.m_dataGridView.Rows.Count)
                return;

            int columnIndex = this.m_dataGridView.FirstDisplayedScrollingRowIndex;
            columnIndex = (Math.Sign(e.Delta) == -1) ? columnIndex + 1 : columnIndex - 1;
            columnIndex = Math.Max(0, Math.Min(m_dataGridView.Rows.Count - 1, columnIndex));
            
            this.UpdateFirstDisplayedScrollingRowIndex(columnIndex);
        }

        /// <summary>
        /// A data-cell click dispatches to its column's handler; a header click, where an index is
        /// -1, hides the editor.
        /// </summary>
        private void m_dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                string columnName = m_dataGridView.Columns[e.ColumnIndex].HeaderText;
                if (!this.m_dicCellClickEvent.ContainsKey(columnName))
                {
                    return;
                }
                this.m_dicCellClickEvent[columnName](e.ColumnIndex, e.RowIndex);
            }
            else if(e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                this.UpdateDisplayedControl(null, -1, -1);
            }
        }

        /// <summary>
        /// Fires for each row added by Rows.Add, including from the patch and from files. Setting
        /// Device fires CellValueChanged, which fills Input with that device's first input;
        /// m_cmbDevice must hold at least one item for Items[0].
        /// </summary>
        private void m_dataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            DataGridViewRow row = this.m_dataGridView.Rows[e.RowIndex];
            row.Cells[COLUMN_HEADER_TEXT_DEVICE].Value = this.m_cmbDevice.Items[0];
            row.Cells[COLUMN_HEADER_TEXT_METAPARAMETER].Value = DEFAULT_VALUE_METAPARAMETER;
            row.Cells[COLUMN_HEADER_TEXT_SCALE].Value = DEFAULT_VALUE_SCALE.ToString("N" + SCALE_DIGITS.ToString(), System.Globalization.CultureInfo.CurrentCulture);
            row.Cells[COLUMN_HEADER_TEXT_OFFSET].Value = DEFAULT_VALUE_OFFSET.ToString("N" + OFFSET_DIGITS.ToString(), System.Globalization.CultureInfo.CurrentCulture);
            row.Cells[COLUMN_HEADER_TEXT_CURVE].Value = DEFAULT_VALUE_CURVE;
            

            DataGridViewCell cell = row.Cells[COLUMN_HEADER_TEXT_REVERSE];
            try
            {
                cell.Tag = DEFATUL_VALUE_REVERSE;
                // The image set is keyed by the cell's inherited back color (the row's own
                // inherited style leaves it empty under Mono). Only the normal and alternating
                // cell colors are registered, so any other color throws, and the message box
                // reports it.
                cell.Value = this.m_reverseCheckBoxImages.NormalImages[cell.InheritedStyle.BackColor][DEFATUL_VALUE_REVERSE];
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }

        /// <summary>
        /// A new device resets Input to its first input; the Input assignment fires this handler
        /// again, but only the Device column acts.
        /// </summary>
        private void m_dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell cell = this.m_dataGridView[e.ColumnIndex, e.RowIndex];
            if (cell.OwningColumn.Name == COLUMN_HEADER_TEXT_DEVICE)
            {
                this.m_dataGridView.Rows[e.RowIndex].Cells[COLUMN_HEADER_TEXT_INPUT].Value =
                    this.m_dicDeviceInputs[cell.Value.ToString()].First();
            }
        }

        /// <summary>
        /// A click hitting neither a row nor a column clears the selection and hides the editor;
        /// clicks on a header have only one index at -1 and go through CellClick instead.
        /// </summary>
        private void m_dataGridView_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo info = this.m_dataGridView.HitTest(e.X, e.Y);
            if (info.ColumnIndex == -1 && info.RowIndex == -1)
            {
                m_dataGridView.ClearSelection();
                this.UpdateDisplayedControl(null, -1, -1);
            }
       }

        private void m_dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            this.ChangeRemoveButtonEnable();
        }

        /// <summary>
        /// Hovering a Reverse cell swaps in the hot image for its current state; leaving it
        /// restores the normal image for the row's color.
        /// </summary>
        private void m_dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                DataGridViewCell cell = this.m_dataGridView[e.ColumnIndex, e.RowIndex];
                if (cell is DataGridViewImageCell)
                {
                    cell.Value = this.m_reverseCheckBoxImages.HotImages[(bool)cell.Tag];
                }
            }
        }

        private void m_dataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                DataGridViewCell cell = this.m_dataGridView[e.ColumnIndex, e.RowIndex];
                if (cell is DataGridViewImageCell)
                {
                    cell.Value = this.m_reverseCheckBoxImages.NormalImages[cell.InheritedStyle.BackColor][(bool)cell.Tag];
                }
            }
        }

        #endregion

        #region button click event

        /// <summary>
        /// Hides the editor too, which would otherwise stay tied to a removed cell.
        /// </summary>
        private void m_btnNew_Click(object sender, EventArgs e)
        {
            this.m_dataGridView.Rows.Clear();
            this.UpdateDisplayedControl(null, -1, -1);
        }

        /// <summary>
        /// Replaces every row with the rows read from a chosen file.
        /// </summary>
        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = false;
                dlg.Filter = "GameSynth controller configuration file (*.gsctrl)|*.gsctrl";
                dlg.FilterIndex = 1;
                dlg.InitialDirectory = m_s_lastConfigFileFolder;

                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    m_s_lastConfigFileFolder = Path.GetDirectoryName(dlg.FileName);
                    
                    // Rows are cleared before the file is read, so if reading throws the grid is
                    // already empty.
                    this.m_dataGridView.Rows.Clear();

                    XElement root;
                    // DTD processing is prohibited and no resolver is set, so a file containing a
                    // DTD throws XmlException and no external resource is fetched.
                    var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader reader = XmlReader.Create(dlg.FileName, readerSettings))
                    {
                        root = XDocument.Load(reader).Root;
                    }
                    // Each child of the root becomes a row whatever its element name. Each row
                    // first gets the RowsAdded defaults, so missing elements keep them; unknown
                    // names are skipped; and a Device element must come before Input, since
                    // setting Device resets Input.
                    var controllerConfigurations = root.Elements();
                    foreach (var controllerConfiguration in controllerConfigurations)
                    {
                        int newRowIndex = this.m_dataGridView.Rows.Add();
                        DataGridViewRow newRow = this.m_dataGridView.Rows[newRowIndex];

                        var elements = controllerConfiguration.Elements();
                        foreach (var element in elements)
                        {
                            if (!this.m_dicGetDataFromXMLMethod.ContainsKey(element.Name.LocalName))
                                continue;
                            var data = this.m_dicGetDataFromXMLMethod[element.Name.LocalName](element);                            
                            // Reverse keeps the parsed bool in Tag and shows the normal image for
                            // the row's color.
                            if (element.Name.LocalName == COLUMN_HEADER_TEXT_REVERSE)
                            {
                                newRow.Cells[element.Name.LocalName].Tag = data;
                                newRow.Cells[element.Name.LocalName].Value =
                                    this.m_reverseCheckBoxImages.NormalImages[newRow.Cells[element.Name.LocalName].InheritedStyle.BackColor][(bool)data];
                            }
                            else
                            {
                                newRow.Cells[element.Name.LocalName].Value =
                                    this.m_dicGetDataFromXMLMethod[element.Name.LocalName](element);
                            }
                        }
                    }
                }
            }
        }

        private void m_btnSave_Click(object sender, EventArgs e)
        {
            // Writes the rows to a chosen file in the layout the load handler reads back.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "GameSynth controller configuration file (*.gsctrl)|*.gsctrl";
                dlg.FilterIndex = 1;
                dlg.InitialDirectory = m_s_lastConfigFileFolder;

                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    m_s_lastConfigFileFolder = Path.GetDirectoryName(dlg.FileName);

                    // Layout: a ControllerConfigurations root with one ControllerConfiguration
                    // element per row, each holding one child element per column.
                    var document = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
                    document.Add(new XComment("Generated by GameSynth from Contoso"));
                    document.Add(new XElement("ControllerConfigurations"));
                    
                    XElement root = document.Root;
                    foreach (DataGridViewRow row in this.m_dataGridView.Rows)
                    {
                        XElement controllerConfiguration = new XElement("ControllerConfiguration");

                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            // Cells whose column has no save method are skipped; elements follow
                            // column order, which puts Device before Input as loading requires.
                            if (m_dicCreateCellDataMethod.ContainsKey(cell.OwningColumn.Name))
                            {
                                controllerConfiguration.Add(m_dicCreateCellDataMethod[cell.OwningColumn.Name](cell));
                            }
                        }
                        root.Add(controllerConfiguration);
                    }
                    document.Save(dlg.FileName);
                }
            }
        }

        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            this.AddRow();
        }

        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            this.RemoveRow();           
        }

        /// <summary>
        /// The formatted editor value goes into the cell recorded by the last cell click.
        /// </summary>
        private void m_nudScale_ValueChanged(object sender, EventArgs e)
        {
            m_dataGridView[this.m_currentDisplayed.ColumnIndex, 
                this.m_currentDisplayed.RowIndex].Value = this.m_nudScale.ToFormattingString();
        }

        private void m_nudOffset_ValueChanged(object sender, EventArgs e)
        {
            m_dataGridView[this.m_currentDisplayed.ColumnIndex,
                this.m_currentDisplayed.RowIndex].Value = this.m_nudOffset.ToFormattingString();
        }

        #endregion
        #endregion
        #endregion
    }
}
