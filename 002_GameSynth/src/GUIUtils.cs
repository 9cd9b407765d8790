/*
 * Provides the editor's shared WinForms helpers: fixed colours, file-dialog filter strings, fonts,
 * and factories that turn Data parameters into configured editor controls. The model and events
 * setting panels stack their items through ControlAdded handlers that place each new child below
 * the previous one. The change events of those items write straight back to Globals.Patch. Other
 * helpers paint grids, text box frames and labels, and add, validate and swap DataGridView rows.
 * BuildPrivateFontCollection fills FONT_FAMILY_DICTIONARY, so it has to run before that dictionary
 * is read, and only once, since a second run adds a duplicate key.
 */
using System.Windows.Forms;
using GameSynth.Data;
using System;
using System.Drawing;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;

namespace GameSynth
{
  /// <summary>
  /// Has no instance state. The state shared across the process is Not96DPI, FONT_FAMILY_DICTIONARY
  /// and the two MPEF events.
  /// </summary>
  public static class GUIUtils
  {
    // フォント名
    public const string FONT_NAME_CALIBRI = "Calibri";

    /// <summary>
    /// Key under which BuildPrivateFontCollection stores the embedded font family; a lookup in
    /// FONT_FAMILY_DICTIONARY must use the same key.
    /// </summary>
    public const string FONT_FAMILY_DIC_KEY_NOTOSANS = "NotoSans";

    // グリッドと背景の色
    public static readonly Color COLOR_GRID_BACKGROUND = Color.FromArgb(55, ALPHA_VALUE_OF_ALL_GRAPH_FILLINGS, 68);
    /// <summary>
    /// Colour of the lines that DrawBackgroundGrid draws over COLOR_GRID_BACKGROUND. The
    /// background's green channel is ALPHA_VALUE_OF_ALL_GRAPH_FILLINGS (64), so changing that
    /// constant also changes the background.
    /// </summary>
    public static readonly Color COLOR_GRID_LINES = Color.FromArgb(32, 38, 40);

    /// <summary>
    /// Sixteen fixed colours, at indexes 0 to 15. A caller that picks a colour by position must
    /// keep the index in that range, for example by wrapping 17 % 16 = 1.
    /// </summary>
    public static readonly Color[] COLORS_META_PARAMETER_AND_AUTOMATION_CURVE = new Color[]{
      Color.FromArgb(163,  73, 164),
      Color.FromArgb( 63,  72, 204),
      Color.FromArgb(  0, 162, 232),
      Color.FromArgb( 34, 177,  76),
      Color.FromArgb(255, 242,   0),
      Color.FromArgb(255, 127,  39),
      Color.FromArgb(237,  28,  36),
      Color.FromArgb(136,   0,  21),
      Color.FromArgb(200, 191, 231),
      Color.FromArgb(112, 146, 190),
      Color.FromArgb(153, 217, 234),
      Color.FromArgb(181, 230,  29),
      Color.FromArgb(239, 228, 176),
      Color.FromArgb(255, 201,  14),
      Color.FromArgb(255, 174, 201),
      Color.FromArgb(185, 122,  87)
    };


    /// <summary>
    /// Used by ctrl_Paint in place of a label's ForeColor while the label is disabled.
    /// </summary>
    public static readonly Color COLOR_OF_DISABLED_TEXT = Color.FromArgb(108, 109, 111);

    // AlphaValue of semi-transparent white for graph filling
    public const int ALPHA_VALUE_OF_ALL_GRAPH_FILLINGS = 64;

    // ファイルフィルター
    public const string FILE_FILTER_WAVE_FILE = "Wave file (*.wav)|*.wav";
    /// <summary>
    /// Each filter string is made of "description|pattern" pairs in the Filter format of the
    /// WinForms file dialogs. Several patterns in one entry are separated by ';'.
    /// </summary>
    public const string FILE_FILTER_GS_MP_CURVE_FILE = "GameSynth Meta-Parameter curve files (*.gsmpcurve)|*.gsmpcurve";
    public const string FILE_FILTER_GS_PATCH_FILE = "GameSynth patch file (*.gspatch)|*.gspatch";
    public const string FILE_FILTER_GS_CTRL_CONFIG_FILE = "GameSynth controller configuration file (*.gsctrl)|*.gsctrl";
    public const string FILE_FILTER_GS_BANK_FILE = "GameSynth bank files (*.gsbank)|*.gsbank";
    public const string FILE_FILTER_GS_BINARY_FILE = "GameSynth binary files (*.gsb)|*.gsb";
    public const string FILE_FILTER_GS_AUTO_CURVE_FILE = "GameSynth Automation curve files (*.gsacurve)|*.gsacurve";
    /// <summary>
    /// The first entry joins every pattern, so FilterIndex 1 shows all importable curve types at
    /// once. Each later entry narrows the list to one format. Import accepts more extensions than
    /// GetCurveExportFileFilter offers.
    /// </summary>
    static public string GetCurveImportFileFilter()
    {
      return "All curve files |*.gsacurve;*.gsenv;*.bvh;*.clip;*.chan;*.fbx;*.ssae;*.json;*.anim"
        + "|BVH motion capture files (*.bvh)|*.bvh"
        + "|FBX Autodesk files (*.fbx)|*.fbx"
        + "|GameSynth Automation curve files (*.gsacurve)|*.gsacurve"
        + "|GameSynth Envelope files (*.gsenv)|*.gsenv"
        + "|Houdini channel files (*.clip,*.chan)|*.clip;*.chan"
        + "|Spine projects (*.json)|*.json"
        + "|SpriteStudio animation files (*.ssae)|*.ssae"
        + "|Unity animation files (*.anim)|*.anim";
    }
    /// <summary>
    /// Offers only four extensions. Here .chan and .clip are separate entries, unlike the single
    /// combined entry on import, so the chosen filter index in a save dialog decides which of the
    /// two extensions is used.
    /// </summary>
    static public string GetCurveExportFileFilter()
    {
      return "All curve files |*.gsacurve;*.gsenv;*.clip;*.chan"
      + "|GameSynth Automation curve files (*.gsacurve)|*.gsacurve"
      + "|GameSynth Envelope files (*.gsenv)|*.gsenv"
      + "|Houdini chan file (*.chan)|*.chan"
      + "|Houdini clip file (*.clip)|*.clip";
    }
    public const string FILE_FILTER_GS_ENVELOPE_FILE = "GameSynth Envelope files (*.gsenv)|*.gsenv";
    /// <summary>
    /// Holds two entries, so FilterIndex 2 selects CSV rather than the sequence format.
    /// </summary>
    public const string FILE_FILTER_GS_SEQ_FILE = "GameSynth sequence (*.gsseq)|*.gsseq|CSV file (*.csv)|*.csv";
    public const string FILE_FILTER_GS_DSPPATCH_FILE = "DSP Series patch (*.dsppatch)|*.dsppatch";
    public const string FILE_FILTER_GS_TIMELINE_FILE = "GameSynth timeline (*.gstimeline)|*.gstimeline";
    public const string FILE_FILTER_GS_DRAWING_FILE = "SketchPad drawing (*.gsdrawing)|*.gsdrawing";

    // メタパメアフォームの値
    public static event MetaParameterEditForm.MetaParameterEditFomrEventHandler MPEF_RandomrangeSliderValueChanged = null;
    /// <summary>
    /// This event and MPEF_RandomrangeSliderValueChanged re-raise the events of the
    /// MetaParameterEditForm opened by ShowMetaParameterEditForm. That form exists only while its
    /// ShowDialog runs, so code outside it subscribes here instead.
    /// </summary>
    public static event MetaParameterEditForm.MetaParameterEditFomrEventHandler MPEF_PlayButtonClicked = null;

    /// <summary>
    /// GameSynth SDK Player用に96dpi以外に対応するためのフラグ
    /// </summary>
    public static bool Not96DPI = false;

    /// <summary>
    /// Readonly fixes only the reference. Entries are added at run time by
    /// BuildPrivateFontCollection, keyed by FONT_FAMILY_DIC_KEY_NOTOSANS.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<string, System.Drawing.FontFamily> FONT_FAMILY_DICTIONARY = new System.Collections.Generic.Dictionary<string, System.Drawing.FontFamily>();

    /// <summary>
    /// Runs once, before the first use of any GUIUtils member. Not96DPI therefore holds the setting
    /// as read at that moment and is not refreshed if the DPI changes later.
    /// </summary>
    static GUIUtils()
    {
      // Reads the DPI applied to the current user's desktop from the registry; any value other
      // than 96 sets Not96DPI. An absent key or value counts as 96.
      Not96DPI = (int.Parse((Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop\WindowMetrics")?.GetValue("AppliedDPI") ?? 96).ToString()) == 96) ? false : true;
    }

    /// <summary>
    /// Determine the height of the panel for model settings according to the current settings and create a panel.
    /// </summary>
    /// <param name="width">The width of the panel</param>
    /// <param name="patch">Current patch.</param>
    /// <returns>Panel for model settings.</returns>
    public static Controls.GameSynthDoubleBufferedPanel GetModelSettingPanel(int width, Patch patch)
    {
      // Builds a panel holding one editor item per algorithm parameter of the patch.
      Controls.GameSynthDoubleBufferedPanel doubleBufferedPanel = new Controls.GameSynthDoubleBufferedPanel();
      // The handler is attached before any item is added, so every item, the first included, is
      // positioned by modelSettingPanel_ControlAdded.
      doubleBufferedPanel.ControlAdded += new ControlEventHandler(modelSettingPanel_ControlAdded);
      doubleBufferedPanel.Width = width;
      // 100 is only a starting height. It stays only when the patch has no algorithm parameters,
      // because the loop body that replaces it then never runs.
      doubleBufferedPanel.Height = 100;

      // Determine the height of the panel by adding controls related to the algorithm to the panel.
      for (int i = 0; i < patch.AlgoParameter_GetNumber(); i++)
      {
        // Parameters are fetched by position. AlgoParameter_GetInfo takes a short index, hence the
        // cast.
        Parameter param = patch.AlgoParameter_GetInfo((short)i);

        // A BooleanParameter gets no control here and adds nothing to the panel. Its loop pass
        // still recomputes the height.
        if (param is BooleanParameter)
        { }
        else if (param is EnumParameter)
        {
          EnumParameter ep = (EnumParameter)param;
          // The enum value is converted to Int16 and used as the initially selected index into the
          // m_valueNames list.
          Controls.ModelSettingItem.ComboBoxItem item = new Controls.ModelSettingItem.ComboBoxItem(ep.Name, Convert.ToInt16(ep.Value), ep.m_valueNames);
          // A selection change reaches cbi_IndexChanged, which finds the parameter by name in
          // Globals.Patch and sets the new value.
          item.IndexChanged += new Controls.ModelSettingItem.ComboBoxItem.IndexChangedEventHandler(cbi_IndexChanged);
          doubleBufferedPanel.Controls.Add(item);
        }
        else if (param is NumberParameter)
        {
          NumberParameter np = (NumberParameter)param;
          // The value is passed as a float, together with the parameter's min and max. The last
          // argument is true only for NumberType.Integer parameters.
          Controls.ModelSettingItem.NumericUpDownItem item = new Controls.ModelSettingItem.NumericUpDownItem(np.Name, Convert.ToSingle(np.Value), np.m_minValue, np.m_maxValue, np.m_type == NumberParameter.NumberType.Integer);
          item.ValueChanged += new Controls.ModelSettingItem.NumericUpDownItem.ValueChangedEventHandler(nudi_ValueChanged);
          doubleBufferedPanel.Controls.Add(item);
        }
        else
        {
        }

        // Height is recomputed after every pass, so the panel grows to fit the items stacked so
        // far.
        doubleBufferedPanel.Height = doubleBufferedPanel.PreferredSize.Height;
      }

      return doubleBufferedPanel;
    }

    /// <summary>
    /// Determine the height of the panel depending on the settings and create a panel for event setting.
    /// </summary>
    /// <param name="width">The width of the panel.</param>
    /// <param name="patch">Current patch.</param>
    /// <returns>Panel for event settings.</returns>
    public static Controls.GameSynthDoubleBufferedPanel GetEventsSettingPanel(int width, Patch patch)
    {
      // Builds a panel with one check box per patch event, stacked by
      // eventsSettingsPanel_ControlAdded.
      Controls.GameSynthDoubleBufferedPanel doubleBufferedPanel = new Controls.GameSynthDoubleBufferedPanel();
      doubleBufferedPanel.ControlAdded += new ControlEventHandler(eventsSettingsPanel_ControlAdded);
      doubleBufferedPanel.Width = width;
      doubleBufferedPanel.Height = 100;

      // Add controls related to event names.
      String[] eventNames = patch.Event_GetNames(Patch.EventType.All).ToArray();
      // Covers events of every EventType. Each box starts checked or unchecked according to
      // Event_IsActivated.
      foreach (String name in eventNames)
      {
        Controls.ModelSettingItem.CheckBoxItem item = new Controls.ModelSettingItem.CheckBoxItem(name, patch.Event_IsActivated(name));
        // A toggle reaches cbi_CheckedChanged, which activates or deactivates the event on
        // Globals.Patch.
        item.CheckedChanged += new Controls.ModelSettingItem.CheckBoxItem.CheckedChangedEventHandler(cbi_CheckedChanged);
        doubleBufferedPanel.Controls.Add(item);
      }
      // Computed once after the loop. Even with no events this replaces the starting height of
      // 100, which differs from the model panel.
      doubleBufferedPanel.Height = doubleBufferedPanel.PreferredSize.Height;
      return doubleBufferedPanel;
    }

    /// <summary>
    /// Set up the CommonOpenFileDialog.
    /// </summary>
    /// <param name="cofd"></param>
    /// <param name="bMultiSelect"></param>
    public static void SetUpCommonOpenFileDialog(Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog cofd, bool bMultiSelect)
    {
      // Sets the dialog up as a picker for a single folder that returns file-system items only.
      cofd.IsFolderPicker = true;
      cofd.EnsureReadOnly = false;
      cofd.AllowNonFileSystemItems = false;
      cofd.Multiselect = false;
    }

    /// <summary>
    /// Set up the slider panel.
    /// </summary>
    /// <param name="slider"></param>
    /// <param name="parameter"></param>
    public static void SetUpSliderPanel(Controls.Editor.GameSynthSliderPanel slider, NumberParameter parameter)
    {
      // Copies parameter metadata onto an existing slider. ValueScale, DisplayingParameterName and
      // RandomValue are not set here, so they keep whatever the slider already holds, unlike in
      // GetParameterSliderPanel.
      slider.ParameterName = parameter.Name;
      slider.Unit = parameter.m_unit;
      slider.IsInteger = parameter.m_type == NumberParameter.NumberType.Integer;

      slider.AutomationCurveButtonVisible = parameter.CanHaveAutomationCurve();
      slider.MetaParameterButtonVisible = parameter.CanHaveMetaParameter();

      slider.SetRealRange(parameter.m_minValue, parameter.m_maxValue);
      slider.SetRealValue((float)parameter.Value);

      // The random-range control is disabled only for parameters that cannot be randomized.
      // Otherwise it is left as it was.
      if (!parameter.CanBeRandomized())
      {
        slider.DisabledRandomRange();
      }
    }

    /// <summary>
    /// Set up TextBox.
    /// </summary>
    /// <param name="controls"></param>
    public static void SetUpStandardTextBox(Control.ControlCollection controls)
    {
      // Iterating a ControlCollection visits direct children only, so TextBoxes inside nested
      // containers keep their own back colour.
      foreach (Control c in controls)
      {
        if (c is TextBox)
        {
          c.BackColor = Colors.COLOR_TEXT_BOX_BACK;
        }
      }
    }

    /// <summary>
    /// Draw frame of the standard text box.
    /// </summary>
    /// <param name="g"></param>
    /// <param name="controls"></param>
    /// <param name="offsetX"></param>
    /// <param name="offsetY"></param>
    /// <param name="offsetWidth"></param>
    /// <param name="offsetHeight"></param>
    public static void DrawStandardTextBoxFrame(Graphics g, Control.ControlCollection controls, int offsetX = 1, int offsetY = 1, int offsetWidth = 1, int offsetHeight = 1)
    {
      // A single 1-pixel pen draws every frame and is disposed when the loop ends.
      using (Pen p = new Pen(Colors.COLOR_TEXT_BOX_FRAME, 1))
      {
        foreach (Control c in controls)
        {
          if (c is TextBox)
          {
            // Bounds are in the parent's coordinates, so g must paint that same parent. With the
            // default offsets, a box at (10,20) sized 100x22 yields the rectangle (9,19,101,23).
            // DrawRectangle spans x 9..110 and y 19..42 with it, one pixel outside the box on
            // every side.
            Rectangle rect = c.Bounds;
            rect.X -= offsetX;
            rect.Y -= offsetY;
            rect.Width += offsetWidth;
            rect.Height += offsetHeight;
            g.DrawRectangle(p, rect);
          }
        }
      }
    }

    /// <summary>
    /// Turns direct-child labels white and takes over their painting with ctrl_Paint. Controls in
    /// exclusionList are skipped. Each call attaches ctrl_Paint again, so calling it twice on the
    /// same labels subscribes the handler twice.
    /// </summary>
    public static void SetUpLabels(Control.ControlCollection controls, System.Collections.Generic.List<Control> exclusionList = null)
    {
      foreach (Control c in controls)
      {
        if (exclusionList != null && exclusionList.Contains(c)) { continue; }

        if (c is Label)
        {
          c.ForeColor = System.Drawing.Color.White;
          c.Paint += new PaintEventHandler(ctrl_Paint);
        }
      }
    }

    /// <summary>
    /// Creates a slider fully configured from the parameter. ParameterName always stays param.Name;
    /// paramName, when given, changes only the displayed text.
    /// </summary>
    public static Controls.Editor.GameSynthSliderPanel GetParameterSliderPanel(NumberParameter param, string paramName = null)
    {
      Controls.Editor.GameSynthSliderPanel slider = new Controls.Editor.GameSynthSliderPanel();

      slider.ParameterName = param.Name;
      slider.DisplayingParameterName = (paramName != null) ? paramName : param.Name;
      slider.Unit = param.m_unit;
      slider.IsInteger = param.m_type == NumberParameter.NumberType.Integer;

      slider.AutomationCurveButtonVisible = param.CanHaveAutomationCurve();
      slider.MetaParameterButtonVisible = param.CanHaveMetaParameter();

      // The scale, range and value are applied in this order, before the random range is copied
      // from param.RandomRange.
      slider.ValueScale = param.m_scale;
      slider.SetRealRange(param.m_minValue, param.m_maxValue);
      slider.SetRealValue((float)param.Value);

      slider.RandomValue = param.RandomRange;

      if (!param.CanBeRandomized())
      {
        slider.DisabledRandomRange();
      }
      return slider;
    }

    /// <summary>
    /// Tag carries paramName, or param.Name when paramName is null.
    /// </summary>
    public static Controls.GameSynthComboBox GetParameterComboBox(EnumParameter param, string paramName = null)
    {
      Controls.GameSynthComboBox comv = new Controls.GameSynthComboBox();
      comv.Items.AddRange(param.m_valueNames);
      comv.Font = new Font(FONT_NAME_CALIBRI, 9f);
      comv.Tag = (paramName != null) ? paramName : param.Name;
      comv.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // param.Value is turned into text and parsed as an integer index. A Value of 2 selects the
      // third name, and text that is not an integer makes Int32.Parse throw a FormatException.
      comv.SelectedIndex = System.Int32.Parse(param.Value.ToString());

      return comv;
    }

    /// <summary>
    /// Panel form of the enum combo box. Title and Tag both hold the displayed name.
    /// </summary>
    public static Controls.GameSynthComboBoxPanel GetParameterComboBoxPanel(EnumParameter param, string paramName = null)
    {
      Controls.GameSynthComboBoxPanel comv = new Controls.GameSynthComboBoxPanel();
      comv.Items.AddRange(param.m_valueNames);
      comv.Title = (paramName != null) ? paramName : param.Name;
      comv.Tag = comv.Title;
      comv.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      comv.SelectedIndex = System.Int32.Parse(param.Value.ToString());

      return comv;
    }

    /// <summary>
    /// Unlike the enum overloads, the items come from GetValidValues, evaluated against
    /// Globals.Patch, and the selection is matched by text.
    /// </summary>
    public static Controls.GameSynthComboBoxPanel GetParameterComboBoxPanel(GameSynthParameter param, string paramName = null)
    {
      Controls.GameSynthComboBoxPanel comv = new Controls.GameSynthComboBoxPanel();
      comv.Title = (paramName != null) ? paramName : param.Name;
      comv.Tag = comv.Title;
      comv.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      comv.Items.AddRange(param.GetValidValues(ref Globals.Patch).ToArray());
      // If Value's text is among the items, that item is selected. Otherwise the first item is
      // selected, and an empty list disables the panel. With items {"A","B"} and Value "C", "A" is
      // shown, but nothing here writes "A" back to the parameter.
      if (comv.Items.Contains(param.Value.ToString()))
      {
        comv.SelectedIndex = comv.Items.IndexOf(param.Value.ToString());
      }
      else if (comv.Items.Count != 0)
      {
        comv.SelectedIndex = 0;
      }
      else
      {
        comv.Enabled = false;
      }

      return comv;
    }

    /// <summary>
    /// Create the GameSynthRandomComboBoxPanel.
    /// </summary>
    /// <param name="param"></param>
    /// <param name="paramName"></param>
    /// <returns></returns>
    public static Controls.GameSynthRandomComboBoxPanel GetParameterRandomComboBoxPanel(EnumParameter param, string paramName = null)
    {
      // Same item list and index rule as the enum combo box panel, using the panel type that also
      // offers randomisation.
      Controls.GameSynthRandomComboBoxPanel comv = new Controls.GameSynthRandomComboBoxPanel();
      comv.Items.AddRange(param.m_valueNames);
      comv.Title = (paramName != null) ? paramName : param.Name;
      comv.Tag = comv.Title;
      comv.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      comv.SelectedIndex = System.Int32.Parse(param.Value.ToString());

      return comv;
    }

    public static Controls.GameSynthCheckBoxPanel GetParameterCheckBox(BooleanParameter param, string paramName = null)
    {
      // Value is unboxed to bool, which throws InvalidCastException if the parameter does not hold
      // a bool.
      return new Controls.GameSynthCheckBoxPanel((paramName != null) ? paramName : param.Name)
      {
        Checked = (bool)param.Value
      };
    }

    public static Controls.Editor.GameSynthStringPanel GetParameterTextPanel(StringParameter param, string paramName = null)
    {
      // The string type goes to the panel's constructor, and the cast to string accepts a null
      // Value.
      return new Controls.Editor.GameSynthStringPanel((paramName != null) ? paramName : param.Name, param.m_stringType)
      {
        Text = (string)param.Value
      };
    }

    public static Controls.Editor.GameSynthSampleListPanel GetParameterSampleListPanel(SampleListParameter param, string paramName = null)
    {
      // The panel receives param.Samples through its SampleWeightDictionary property.
      return new Controls.Editor.GameSynthSampleListPanel((paramName != null) ? paramName : param.Name)
      {
        SampleWeightDictionary = param.Samples
      };
    }

    public static Controls.Editor.GameSynthSequenceEventListPanel GetParameterSequenceEventListPanel(EventListParameter param, string paramName = null)
    {
      // The panel receives the parameter itself as well as its EventList.
      return new Controls.Editor.GameSynthSequenceEventListPanel(param, (paramName != null) ? paramName : param.Name)
      {
        EventList = param.EventList,
      };
    }

    /// <summary>
    /// Create GameSynthEnvelopeModulePanel.
    /// </summary>
    /// <param name="param">EnvelopeParameter</param>
    /// <param name="paramName">It becomes the name of the module Panel. If it is null, it uses the name written in param.Name. </param>
    /// <returns>Module Panel for envelope</returns>
    public static Controls.Editor.GameSynthEnvelopeModulePanel GetParameterEnvelopePanel(EnvelopeParameter param, string paramName = null)
    {
      // ReadOnly depends on the ReadOnly bit of ParamFlags alone; the other flags are ignored.
      return new Controls.Editor.GameSynthEnvelopeModulePanel((paramName != null) ? paramName : param.Name)
      {
        Envelope = param.Envelope,
        ReadOnly = (param.ParamFlags & Parameter.Flags.ReadOnly) != 0
      };
    }

    /// <summary>
    /// Only the name reaches this panel; no band data from the parameter is passed in here.
    /// </summary>
    public static Controls.Editor.GameSynthNoiseBandsModulePanel GetParameterNoiseBandsPanel(NoiseBandsParameter param, string paramName = null)
    {
      return new Controls.Editor.GameSynthNoiseBandsModulePanel((paramName != null) ? paramName : param.Name);
    }

    /// <summary>
    /// The panel is given the whole parameter rather than values copied out of it.
    /// </summary>
    public static Controls.Editor.GameSynthCurveModulePanel GetParameterCurvePanel(CurveParameter param, string paramName = null)
    {
      return new Controls.Editor.GameSynthCurveModulePanel((paramName != null) ? paramName : param.Name, param);
    }

    /// <summary>
    /// Only the name is passed, as with the noise bands panel.
    /// </summary>
    public static Controls.Editor.GameSynthModesModulePanel GetParameterModesPanel(ModesParameter param, string paramName = null)
    {
      return new Controls.Editor.GameSynthModesModulePanel((paramName != null) ? paramName : param.Name);
    }

    /// <summary>
    /// The panel is given the whole parameter.
    /// </summary>
    public static Controls.Editor.GameSynthSketchPadModulePanel GetParameterSketchPadPanel(SketchPadModuleParameter param, string paramName = null)
    {
      return new Controls.Editor.GameSynthSketchPadModulePanel((paramName != null) ? paramName : param.Name, param);
    }

    /// <summary>
    /// The panel is given the whole parameter.
    /// </summary>
    public static Controls.Editor.GameSynthEq5BandsModulePanel GetParameterEq5BandsPanel(EQCurveParameter param, string paramName = null)
    {
      return new Controls.Editor.GameSynthEq5BandsModulePanel((paramName != null) ? paramName : param.Name, param);
    }

    public static Controls.Editor.GameSynthFilterBankModulePanel GetParameterFilterBankPanel(FilterBankParameter param, string paramName = null)
    {
      var panel = new Controls.Editor.GameSynthFilterBankModulePanel((paramName != null) ? paramName : param.Name);
      // Bands is turned into an array and passed through SetPeaksFromNoiseBandArray after
      // construction.
      panel.SetPeaksFromNoiseBandArray(param.Bands.ToArray());
      return panel;
    }

    public static Controls.Editor.GameSynthButtonPanel GetButtonActionPanel(ButtonActionParameter param, string paramName = null)
    {
      // The button's action comes from param.ButtonAction.
      return new Controls.Editor.GameSynthButtonPanel((paramName != null) ? paramName : param.Name, param.ButtonAction);
    }

    /// <summary>
    /// Adjust the size of ContextMenuStrip to match the size of the ToolStripItem.
    /// </summary>
    /// <param name="cms"></param>
    public static void AdjustmentContextMenuStripSize(ContextMenuStrip cms, bool ignoreSeparator = false)
    {
      // Layout is suspended while sizes change and resumed at the end, so the new sizes are laid
      // out together.
      cms.SuspendLayout();

      int width = 0;
      // The height starts at 4 pixels on top of the item heights. Three items of 22 pixels give 4
      // + 66 = 70.
      int height = 4;

      foreach (ToolStripItem item in cms.Items)
      {
        // get padding size of menu item
        if (item is ToolStripSeparator && ignoreSeparator) { height += item.Height; continue; }
        // Separators reach this line only when ignoreSeparator is false. When it is true they add
        // their height but never widen the menu.
        width = Math.Max(width, item.Width);
        height += item.Height;
      }

      foreach (ToolStripItem item in cms.Items)
      {
        // Every item, separators included, is stretched to the widest measured width.
        item.Width = width;
      }

      // Equal minimum, maximum and current sizes pin the menu to exactly the computed box.
      cms.MaximumSize = new System.Drawing.Size(width, height);
      cms.MinimumSize = new System.Drawing.Size(width, height);
      cms.Size = new System.Drawing.Size(width, height);

      cms.ResumeLayout();
    }

    /// <summary>
    /// Draw Text of semi-transparent White;
    /// </summary>
    /// <param name="g"></param>
    /// <param name="text"></param>
    /// <param name="fontFamily"></param>
    /// <param name="drawTargetSize"></param>
    public static void DrawTransparentBigText(Graphics g, string text, FontFamily fontFamily, Size drawTargetSize)
    {
      // Font(FontFamily, float) sizes in points, so this is 20-point text. The brush is white at
      // alpha 64, the shared graph-filling alpha.
      using (Font f = new Font(fontFamily, 20))
      using (SolidBrush b = new SolidBrush(Color.FromArgb(ALPHA_VALUE_OF_ALL_GRAPH_FILLINGS, Color.White)))
      {
        // The layout rectangle covers the whole target and the text is centred both ways; text too
        // long for one line wraps inside it.
        RectangleF textRect = new RectangleF(0f, 0f, drawTargetSize.Width, drawTargetSize.Height);
        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;
        g.DrawString(text, f, b, textRect, stringFormat);
      }
    }

    /// <summary>
    /// Create a target color by multiplying the reference color by mag.
    /// </summary>
    /// <param name="baseColor"></param>
    /// <param name="mag"></param>
    /// <param name="alpha"></param>
    /// <returns></returns>
    public static Color GetColorFromColor(Color baseColor, float mag, int alpha = 255)
    {
      // Each channel is scaled by mag and truncated, for example (100,150,200) × 0.5 gives
      // (50,75,100). There is no clamping, so mag must keep every channel within 0..255, or
      // Color.FromArgb throws ArgumentException.
      float r = (baseColor.R) * mag;
      float g = (baseColor.G) * mag;
      float b = (baseColor.B) * mag;

      return Color.FromArgb(alpha, (int)r, (int)g, (int)b);
    }

    /// <summary>
    /// 2 color interpolation.
    /// </summary>
    /// <param name="color1"></param>
    /// <param name="color2"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static Color ColorLerp(Color color1, Color color2, float t)
    {
      // A t of 0 gives color1 and 1 gives color2; results are truncated. Red going from 0 to 255
      // at t = 0.5 gives 127.5, which becomes 127. A t outside 0..1 extrapolates and can leave the
      // 0..255 range that FromArgb accepts.
      float a = color1.A + t * (color2.A - color1.A);
      float r = color1.R + t * (color2.R - color1.R);
      float g = color1.G + t * (color2.G - color1.G);
      float b = color1.B + t * (color2.B - color1.B);

      return Color.FromArgb((int)a, (int)r, (int)g, (int)b);
    }

    public static bool ShowPatchFileOpenFileDialog(string lastPatchFolder, out string patchPath)
    {
      using (OpenFileDialog ofd = new OpenFileDialog())
      {
        ofd.Filter = FILE_FILTER_GS_PATCH_FILE;
        ofd.FilterIndex = 0;
        ofd.Title = "Load a GameSynth patch";
        ofd.CheckFileExists = true;
        // Only the empty string falls back to Globals.Settings.PatchPath; a null folder is passed
        // through to InitialDirectory unchanged.
        if (lastPatchFolder != string.Empty) { ofd.InitialDirectory = lastPatchFolder; }
        else { ofd.InitialDirectory = Globals.Settings.PatchPath; }

        // Any result other than OK yields false and an empty path, so patchPath is always
        // assigned.
        if (ofd.ShowDialog() == DialogResult.OK)
        {
          patchPath = ofd.FileName;
          return true;
        }
        else
        {
          patchPath = string.Empty;
          return false;
        }
      }
    }

    /// <summary>
    /// Draw the background grid.
    /// </summary>
    /// <param name="g"></param>
    /// <param name="size"></param>
    /// <param name="numOfHoriLines"></param>
    /// <param name="numOfVertLines"></param>
    public static void DrawBackgroundGrid(Graphics g, Size size, uint numOfHoriLines, uint numOfVertLines)
    {
      // Number of grids-> Number of rows = rows + 1
      numOfHoriLines++;
      // Both counts now mean divisions. A value of 3 becomes 4 divisions, and the loops draw 3
      // lines at 1/4, 2/4 and 3/4 of the size, so each argument equals the number of inner lines
      // drawn and 0 draws none.
      numOfVertLines++;

      // Clear background
      g.Clear(COLOR_GRID_BACKGROUND);

      // Grid line
      System.Drawing.Drawing2D.SmoothingMode helperOldMode = g.SmoothingMode;
      // Default smoothing keeps the grid lines crisp. The caller's mode is saved beforehand and
      // restored at the end.
      g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
      using (Pen pen = new Pen(COLOR_GRID_LINES))
      {
        float dy = (float)size.Height / (float)(numOfHoriLines);
        for (int i = 1; i < numOfHoriLines; i++)
        {
          g.DrawLine(pen, 0, dy * i, size.Width, dy * i);
        }

        float dx = (float)size.Width / (float)(numOfVertLines);
        for (int i = 1; i < numOfVertLines; i++)
        {
          g.DrawLine(pen, dx * i, 0, dx * i, size.Height);
        }
      }
      g.SmoothingMode = helperOldMode;
    }

    /// <summary>
    /// Adds a row holding the given values to a grid. Mono's Rows.Add(values) adds the row before
    /// it sets the values, and raises SelectionChanged and CellValueChanged while they are null;
    /// the row gets its values first.
    /// </summary>
    public static int AddRow(DataGridView dataGridView, params object[] values)
    {
      // Cloning RowTemplate carries the grid's default row settings. CreateCells gives the new row
      // one cell per column, and cells beyond the supplied values stay null.
      DataGridViewRow row = (DataGridViewRow)dataGridView.RowTemplate.Clone();
      row.CreateCells(dataGridView);
      // Values past the last column are left out, as .NET's SetValues leaves them
      for (int i = 0; i < values.Length && i < row.Cells.Count; i++) { row.Cells[i].Value = values[i]; }
      // Returns the index that Rows.Add reports for the new row.
      return dataGridView.Rows.Add(row);
    }

    /// <summary>
    /// Dictionary keys of the button images
    /// </summary>
    public enum ButtonImageDictionaryKeys { Disabled, Normal, Hot, Pressed };

    /// <summary>
    /// Get button images from image resources
    /// </summary>
    /// <param name="baseName"></param>
    /// <returns></returns>
    public static Dictionary<ButtonImageDictionaryKeys, Image> GetButtonImages(string baseName)
    {
      // Looks up resources by property name through reflection on the static non-public properties
      // of Resources. A baseName of "x" matches "xDisabled", "xNormal", "xHot" and "xPressed". Any
      // image not found is simply missing from the dictionary, so callers must check that a key
      // exists.
      Dictionary<ButtonImageDictionaryKeys, Image> buttonImages = new Dictionary<ButtonImageDictionaryKeys, Image>();
      foreach (var pi in typeof(GameSynth.Properties.Resources).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
      {
        // The properties are static, so the object passed to GetValue is ignored.
        if (pi.Name == baseName + ButtonImageDictionaryKeys.Disabled.ToString()) { buttonImages.Add(ButtonImageDictionaryKeys.Disabled, (pi.GetValue(pi, null) as Image)); }
        else if (pi.Name == baseName + ButtonImageDictionaryKeys.Hot.ToString()) { buttonImages.Add(ButtonImageDictionaryKeys.Hot, (pi.GetValue(pi, null) as Image)); }
        else if (pi.Name == baseName + ButtonImageDictionaryKeys.Normal.ToString()) { buttonImages.Add(ButtonImageDictionaryKeys.Normal, (pi.GetValue(pi, null) as Image)); }
        else if (pi.Name == baseName + ButtonImageDictionaryKeys.Pressed.ToString()) { buttonImages.Add(ButtonImageDictionaryKeys.Pressed, (pi.GetValue(pi, null) as Image)); }

        // Stops scanning as soon as all four images have been found.
        if (buttonImages.Count == 4) { break; }
      }

      return buttonImages;
    }

    /// <summary>
    /// Convert monochrome image to color image.
    /// </summary>
    /// <param name="imgBase"></param>
    /// <param name="color"></param>
    /// <returns></returns>
    public static System.Drawing.Image CreateColorTranslatedImage(System.Drawing.Image imgBase, System.Drawing.Color color)
    {
      // The caller owns the returned bitmap, which has the source's size.
      System.Drawing.Bitmap colorImg = new System.Drawing.Bitmap(imgBase.Width, imgBase.Height);

      using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(colorImg))
      {
        System.Drawing.Imaging.ColorMatrix cm = new System.Drawing.Imaging.ColorMatrix();

        // The diagonal entries scale the source's R, G and B by the target colour, with its 0..255
        // channels remapped to 0..1. A white source pixel takes the target colour, black stays
        // black, and grey gives a proportionally darker tint.
        cm.Matrix00 = (float)MathUtils.Remap(color.R, 0.0, 255.0, 0.0, 1.0);
        cm.Matrix11 = (float)MathUtils.Remap(color.G, 0.0, 255.0, 0.0, 1.0);
        cm.Matrix22 = (float)MathUtils.Remap(color.B, 0.0, 255.0, 0.0, 1.0);

        // A factor of 1 for alpha keeps the source's transparency unchanged.
        cm.Matrix33 = 1.0f;
        cm.Matrix44 = 1.0f;

        using (System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes())
        {
          ia.SetColorMatrix(cm);

          g.DrawImage(imgBase,
            new System.Drawing.Rectangle(0, 0, imgBase.Width, imgBase.Height), 0, 0, imgBase.Width, imgBase.Height,
            System.Drawing.GraphicsUnit.Pixel, ia);
        }
      }

      return colorImg;
    }

    /// <summary>
    /// Get ToolStripMenuItem auto-sized to a width according to text.
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static Controls.NewGameSynthToolStripMenuItem GetContextMenuItem(string text)
    {
      // AutoSize is off so the size measured from the text stays; the height is then fixed at 20
      // whatever the font.
      var tsmi = new Controls.NewGameSynthToolStripMenuItem(text);
      tsmi.AutoSize = false;
      tsmi.Size = TextRenderer.MeasureText(text, tsmi.Font);
      tsmi.Height = 20;
      return tsmi;
    }

    /// <summary>
    /// Set colors to special module controls.
    /// </summary>
    /// <param name="baseColor"></param>
    /// <param name="gridLineColor"></param>
    /// <param name="viewPanel"></param>
    public static void SetColorsToSpecialModuleControls(Color baseColor, out Color gridLineColor, Control viewPanel)
    {
      // Grid lines get 30% of each base channel and the view panel 70%, and both keep the base
      // alpha. A base of (200,100,50) gives lines (60,30,15) and a background of (140,70,35).
      float mag = 0.3f;
      int r = (int)(baseColor.R * mag);
      int g = (int)(baseColor.G * mag);
      int b = (int)(baseColor.B * mag);

      gridLineColor = Color.FromArgb(baseColor.A, r, g, b);

      mag = 0.7f;
      r = (int)(baseColor.R * mag);
      g = (int)(baseColor.G * mag);
      b = (int)(baseColor.B * mag);

      viewPanel.BackColor = Color.FromArgb(baseColor.A, r, g, b);
    }

    /// <summary>
    /// Validate integer DataGridViewCell.
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="e"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="previousCellValue"></param>
    public static bool ValidateCellIntegerValue(ref DataGridView grid, DataGridViewCellEventArgs e, int min, int max, string previousCellValue)
    {
      // Convert.ToInt32 returns 0 for a null cell, so an empty cell passes whenever 0 lies in
      // min..max. Text such as "1.5" throws and is rejected. min and max are both inclusive, and
      // either failure shows a message, restores previousCellValue and returns false.
      int s = 0;

      try
      {
        s = Convert.ToInt32(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
      }
      catch (Exception)
      {
        GameSynthMessageBox.Show("Please enter an integer value for this parameter.", "Wrong value", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = previousCellValue;
        return false;
      }

      if (s < min || s > max)
      {
        GameSynthMessageBox.Show("Please enter a number between " + min.ToString() + " and " + max.ToString() + ".", "Wrong value", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = previousCellValue;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Validate float DataGridViewCell.
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="e"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="previousCellValue"></param>
    /// <returns></returns>
    public static bool ValidateCellFloatValue(ref DataGridView grid, DataGridViewCellEventArgs e, float min, float max, string previousCellValue)
    {
      float s = 0;

      try
      {
        // String values are parsed with the current culture, so whether "1.5" or "1,5" is accepted
        // depends on the system settings. A null cell becomes 0.
        s = Convert.ToSingle(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
      }
      catch (Exception)
      {
        GameSynthMessageBox.Show("Please enter a floating point value for this parameter.", "Wrong value", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = previousCellValue;
        return false;
      }

      // min and max are inclusive, and an out-of-range value is replaced by previousCellValue, as
      // with the integer check.
      if (s < min || s > max)
      {
        GameSynthMessageBox.Show("Please enter a number between " + min.ToString() + " and " + max.ToString() + ".", "Wrong value", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
        grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = previousCellValue;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Swap two rows of the grid.
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="row1"></param>
    /// <param name="row2"></param>
    public static void SwapGridRows(DataGridView grid, int row1, int row2)
    {
      // A swap is the same either way round, so row1 is made the lower index.
      if (row1 > row2)
      {
        int row = row1;
        row1 = row2;
        row2 = row;
      }

      // Both rows are fetched while the original indexes still hold, before either Remove shifts
      // them.
      DataGridViewRow r2 = grid.Rows[row2];
      DataGridViewRow r1 = grid.Rows[row1];

      // Both rows are taken out before either is reinserted, so the second Remove and the Inserts
      // use indexes as they stand after each step. Inserting at row1 first and then at row2 puts
      // each row back in the other's slot, as row1 < row2. For example, swapping 1 and 3 in rows
      // A,B,C,D gives A,D,C,B.
      grid.Rows.Remove(r1);
      grid.Rows.Remove(r2);

      grid.Rows.Insert(row1, r2);
      grid.Rows.Insert(row2, r1);

    }

    /// <summary>
    /// The unsafe context is needed because the font bytes are pinned with fixed to get a pointer
    /// for AddMemoryFont.
    /// </summary>
    public unsafe static void BuildPrivateFontCollection()
    {
      // build dictionary
      Dictionary<String, byte[]> fontDataDictionary = new Dictionary<string, byte[]>();
      // The font data comes from the embedded resource, under FONT_FAMILY_DIC_KEY_NOTOSANS.
      fontDataDictionary.Add(FONT_FAMILY_DIC_KEY_NOTOSANS, GameSynth.Properties.Resources.NotoSans_Regular);

      foreach (KeyValuePair<String, byte[]> pair in fontDataDictionary)
      {
        // Each font gets its own collection. Its first family goes through InstalledFamily and is
        // stored under the font's key, and Add throws if that key is already present.
        using (var PFCollection = new System.Drawing.Text.PrivateFontCollection())
        {
          fixed (byte* fontPtr = pair.Value)
          {
            PFCollection.AddMemoryFont((System.IntPtr)fontPtr, pair.Value.Length);
          }
          FONT_FAMILY_DICTIONARY.Add(pair.Key, InstalledFamily(PFCollection.Families[0]));
        }
      }
    }

    /// <summary>
    /// On Unix, libgdiplus draws a family of a PrivateFontCollection as empty boxes, so the family of the
    /// same name installed on the system is used there instead, where one is.
    /// </summary>
    public static FontFamily InstalledFamily(FontFamily family)
    {
      // On any platform other than Unix the family is returned unchanged.
      if (Environment.OSVersion.Platform != System.PlatformID.Unix) { return family; }
      // Matches by family name. On Unix a newly constructed installed family is returned when one
      // of that name exists; otherwise the private family is kept.
      return Array.Exists(new System.Drawing.Text.InstalledFontCollection().Families, f => f.Name == family.Name) ? new FontFamily(family.Name) : family;
    }

    /// <summary>
    /// Get the full path of the file corresponding to original path in the folder which is checked order of priority shown below.
    /// 1. Globals.CurrentReadPatchPath
    /// 2. the Folder where GameSynthIDE.exe is located
    /// Note: Globals.CurrentReadPatchPath is a variable containing the path which is used when loading the instruction data.
    /// </summary>
    /// <param name="originalPath"></param>
    /// <returns></returns>
    public static string GetDataFileFullPath(string originalPath)
    {
      // A null or empty path yields an empty string.
      if (originalPath == null || originalPath == string.Empty) { return string.Empty; }

      // An existing file is returned as given. While Globals.AssetStreamRequested is set, every
      // non-empty path is returned as given, without a file check.
      if (File.Exists(originalPath) || Globals.AssetStreamRequested != null) { return originalPath; }

      // The process-wide current directory is switched to the loaded patch's folder so that
      // GetFullPath resolves relative paths there, then put back afterwards. If no patch path is
      // set, the current directory is used as it is.
      var curDir = Environment.CurrentDirectory;
      if (Globals.CurrentReadPatchPath != string.Empty)
      {
        Environment.CurrentDirectory = Path.GetDirectoryName(Globals.CurrentReadPatchPath);
      }

      // get full path
      string fullPath = originalPath.Clone().ToString();
      // A leading separator is dropped so the path counts as relative. On Windows, "\sounds\a.wav"
      // with the patch at C:\p\x.gspatch resolves to C:\p\sounds\a.wav.
      if (fullPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
      {
        fullPath = fullPath.Remove(0, Path.DirectorySeparatorChar.ToString().Length);
      }

      fullPath = Path.GetFullPath(fullPath);

      Environment.CurrentDirectory = curDir;
      return fullPath;
    }




    #region Static private event handlers
    /// <summary>
    /// Stacks each new child under the previous one with a 3-pixel gap, and makes it span the
    /// panel's width.
    /// </summary>
    public static void modelSettingPanel_ControlAdded(object sender, ControlEventArgs e)
    {
      Controls.GameSynthDoubleBufferedPanel dbp = (sender as Controls.GameSynthDoubleBufferedPanel);

      if (dbp != null)
      {
        // The first child sits at top 3. If it is 24 pixels high, its Bottom is 27, so the second
        // child goes to 27 + 3 = 30.
        int top = 3;
        if (dbp.Controls.Count != 1)                                      // The ControlAdded event is called after the control is added to the Controls.
        {
          top = dbp.Controls[dbp.Controls.Count - 2].Bottom + 3;          // Since count number of controls have been added, count -1 is the control of the newly added last, so count -2 positions are placed.
        }

        // Anchoring to left and right keeps each item as wide as the panel when the panel is
        // resized.
        e.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        e.Control.Top = top;
        e.Control.Width = dbp.Width;
      }
    }

    static void cbi_IndexChanged(Controls.ModelSettingItem.ComboBoxItem sender, string parameterName, object value)
    {
      // The index is looked up by name on every change, and the value is passed on as the item
      // supplied it.
      Globals.Patch.AlgoParameter_SetValue(Globals.Patch.AlgoParameter_GetIndex(parameterName), value);
    }
    static void nudi_ValueChanged(Controls.ModelSettingItem.NumericUpDownItem sender, string parameterName, object value)
    {
      Globals.Patch.AlgoParameter_SetValue(Globals.Patch.AlgoParameter_GetIndex(parameterName), value);
    }

    static void eventsSettingsPanel_ControlAdded(object sender, ControlEventArgs e)
    {
      Controls.GameSynthDoubleBufferedPanel dbp = (sender as Controls.GameSynthDoubleBufferedPanel);

      if (dbp != null)
      {
        // Unlike the model panel, the first check box starts at top 0; later ones keep the same
        // 3-pixel gap.
        int top = 0;
        if (dbp.Controls.Count != 1)
        {
          top = dbp.Controls[dbp.Controls.Count - 2].Bottom + 3;
        }

        e.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        e.Control.Top = top;
        e.Control.Width = dbp.Width;
      }
    }

    static void cbi_CheckedChanged(Controls.ModelSettingItem.CheckBoxItem sender, string eventName, bool check)
    {
      // Forwards the new checked state to Event_Activate, with 0f as the third argument.
      Globals.Patch.Event_Activate(eventName, check, 0f);
    }

    /// <summary>
    /// Displays the automation curve editing form.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="firstShownAutomationCurveName">The name of the Automation Curve initially shown.</param>
    public static void ShowAutomationCurveEditForm(IWin32Window owner, string firstShownAutomationCurveName)
    {
      // Stop sound immediately
      Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
      // Playback stops at once before the modal form opens, and IsPlaying is cleared to match.
      Globals.Patch.IsPlaying = false;

      // The start curve is set before ShowDialog, and the form is disposed when the dialog closes.
      using (AutomationCurveEditForm form = new AutomationCurveEditForm())
      {
        form.FirstShownAutomaionCurveName = firstShownAutomationCurveName;
        form.ShowDialog(owner);
      }
    }

    public static void ShowMetaParameterEditForm(IWin32Window owner, params string[] assignedMetaParameters)
    {
      // Stop sound immediately
      Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
      Globals.Patch.IsPlaying = false;

      // This check runs after playback has stopped, so an empty list still silences the synth
      // before it throws.
      if (assignedMetaParameters.Length == 0) { throw new ArgumentException("assignedMetaParameters is empty"); }

      using (MetaParameterEditForm form = new MetaParameterEditForm(assignedMetaParameters))
      {
        // These subscriptions pass the form's events on to the MPEF events; they end when the form
        // is disposed.
        form.RandomRangeSliderValueChanged += form_RandomRangeSliderValueChanged;
        form.PlayButtonClicked += new MetaParameterEditForm.MetaParameterEditFomrEventHandler(form_PlayButtonClicked);
        form.ShowDialog(owner);
      }
    }

    static void form_PlayButtonClicked(MetaParameterEditForm sender)
    {
      // Raised only if something has subscribed, with the form as the sender.
      if (MPEF_PlayButtonClicked != null) { MPEF_PlayButtonClicked(sender); }
    }

    static void form_RandomRangeSliderValueChanged(MetaParameterEditForm sender)
    {
      if (MPEF_RandomrangeSliderValueChanged != null) { MPEF_RandomrangeSliderValueChanged(sender); }
    }

    public static bool CheckFileDrop(IDataObject data)
    {
      // True when the drag data holds a list of dropped files.
      return data.GetDataPresent(DataFormats.FileDrop);
    }

    public static string[] GetFileNameFromFileDrop(IDataObject data)
    {
      return (string[])data.GetData(DataFormats.FileDrop);
    }

    public static bool CheckFileDropAndGetFileNames(IDataObject data, out string[] fileNames)
    {
      // fileNames stays null whenever the data holds no dropped files.
      fileNames = null;

      if (CheckFileDrop(data))
      {
        fileNames = GetFileNameFromFileDrop(data);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Replaces a label's own painting: clears it to BackColor, then draws the text inside the
    /// padding with TextRenderer.
    /// </summary>
    static void ctrl_Paint(object sender, PaintEventArgs e)
    {
      Label label = sender as Label;

      if (label != null)
      {
        e.Graphics.Clear(label.BackColor);

        // A disabled label is drawn in COLOR_OF_DISABLED_TEXT instead of its ForeColor.
        Color textColor = (label.Enabled) ? label.ForeColor : COLOR_OF_DISABLED_TEXT;
        Rectangle rect = label.ClientRectangle;
        rect.X += label.Padding.Left;
        rect.Y += label.Padding.Top;
        rect.Width -= label.Padding.Horizontal;
        rect.Height -= label.Padding.Vertical;

        TextFormatFlags flags = TextFormatFlags.VerticalCenter;

        // Looks for a private, non-virtual instance method whose name contains
        // CreateTextFormatFlags. If one exists, its result replaces plain VerticalCenter, so the
        // text follows the label's own alignment settings. GetMethods does not return private
        // methods declared in base classes, so for a subclass of Label the fallback flags apply
        // unless the subclass declares such a method itself.
        foreach (var method in label.GetType().GetMethods(
            System.Reflection.BindingFlags.Instance |
            System.Reflection.BindingFlags.NonPublic))
        {
          if (method.Name.Contains("CreateTextFormatFlags") && method.IsPrivate && !method.IsVirtual)
          {
            flags = (TextFormatFlags)method.Invoke(label, null);
            break;
          }
        }

        TextRenderer.DrawText(e.Graphics, label.Text, label.Font,
            rect, textColor, flags);
      }
    }
    #endregion

    /// <summary>
    /// Creates and returns a ToolStripDropDownItem of the specified type.
    /// </summary>
    /// <typeparam name="T">Type of ToolStripDropDownItem to create.</typeparam>
    /// <param name="text">Text of MenuItem.</param>
    /// <returns></returns>
    public static T GetToolStripDropDownItemFromType<T>(string text) where T : ToolStripDropDownItem, new()
    {
      // Generic form of GetContextMenuItem for any ToolStripDropDownItem type with a parameterless
      // constructor. The width is measured from the text in the item's default font, and the
      // height is fixed at 20.
      T mi = new T();
      mi.Text = text;
      mi.AutoSize = false;
      mi.Size = TextRenderer.MeasureText(mi.Text, mi.Font);
      mi.Height = 20;
      return mi;
    }

  }
}
