/*
 * Edits a vocoder effect's parameters. The first row holds a band-count slider, a bar-graph editor
 * for per-band levels, a sample file selector with a waveform view, and two level sliders; the
 * second row holds the synth and resonance sliders. The bar graph writes straight into the
 * effect's Band Levels number list through mouse drags, arrow/Home/End keys and a context menu of
 * VocoderBandsGenerator presets, and each change marks the patch modified and repaints. A sample
 * path from the selector or from a drop goes through FileName, which checks the audio header
 * before AssignFilePath stores it in the Sample parameter and the waveform view.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.Properties;

#endregion

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;

[VoiceFXEffectPanel(typeof (VoiceFXVocoder))]
public partial class VoiceFXVocoderPanel : VoiceFXEffectPanelBase, IVoiceFXFilePathResettable
{
    #region Constants and Fields

    /// <summary>
    /// Key of the effect parameter that holds one level in 0..1 per band.
    /// </summary>
    private const string BAND_LEVELS = "Band Levels";

    /// <summary>
    /// The selected band is drawn in this bright red while the graph has focus, in the darker one
    /// below when it does not, and every other band uses COLOR_OF_BAND.
    /// </summary>
    private static readonly Color COLOR_OF_ACTIVE_BAND = Color.FromArgb(255, 11, 11);
    private static readonly Color COLOR_OF_ACTIVE_BAND_DARK = Color.FromArgb(165, 7, 7);
    private static readonly Color COLOR_OF_BAND = Color.FromArgb(128, 6, 6);

    /// <summary>
    /// Shared by every instance. It starts from the audio assets path in settings and is replaced
    /// by the folder of each non-empty path the selector reports.
    /// </summary>
    private static string m_s_folderLocation = string.Empty;
    /// <summary>
    /// Counts constructed panels; each new instance takes the current value as its m_id, so ids run
    /// 0, 1, 2 and so on.
    /// </summary>
    private static uint m_s_count;

    /// <summary>
    /// Set while code itself writes the selector's path, so the selector's WaveFileChanged event
    /// does not feed that path back through FileName.
    /// </summary>
    private bool m_waveFileSelectorLock;
    private GameSynthVoiceFXSliderPanel m_sliderBandsCount;
    private GameSynthDoubleBufferedPanel m_pnlBands;
    private NumberListParameter m_paramBands;
    /// <summary>
    /// Index of the band selected by mouse or keys; -1 means none is selected.
    /// </summary>
    private int m_idxActiveBand = -1;
    /// <summary>
    /// Number of bars drawn and hit-tested. It stays 0 until the Bands slider first raises
    /// ValueChanged, and with 0 the graph gets an empty rectangle array and draws no bars.
    /// </summary>
    private int m_numberOfBands;
    private WhooshEditorWaveFileSelector m_waveFileSelector;
    private VoiceFXWaveformPanel m_pnlWaveform;

    private readonly uint m_id;

    #endregion

    static VoiceFXVocoderPanel()
    {
        m_s_folderLocation = Globals.Settings.AudioAssetsPath;
    }

    public VoiceFXVocoderPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
    {
        InitializeComponent();
        m_id = m_s_count++;
    }

    #region Methods

    #region Implementations

    protected override Image GetIcon()
    {
        return Resources.GS_VoiceFX_EP_Icon_Vocoder;
    }

    protected override string GetSamplePlaybackUserData() { return "VoiceFXVocoderSamplePlayback"; }

    protected override Control[] GetSpecificContentControls()
    {
        #region Row 1 : 'Bands' slider, Bands Visual Panel, Wav File selector

        // Bands LevelsCount
        GameSynthVoiceFXSliderPanel sliderBands = GetRandomRangeSlider("Bands");
        // TitleLabelLeftBottom anchors row 1 under the title; the selector below starts there too
        // and is then moved right of this slider.
        sliderBands.Location = TitleLabelLeftBottom;
        sliderBands.ValueChanged += sliderBands_ValueChanged;
        m_sliderBandsCount = sliderBands;

        // Bands panel
        InitializeBandsPanel(new Point(sliderBands.Left, sliderBands.Bottom + 6), sliderBands.Width,
            sliderBands.Height);

        // Sample Selector
        m_waveFileSelector = GetWaveFileSelector();
        m_waveFileSelector.Location = TitleLabelLeftBottom;
        m_waveFileSelector.Left = sliderBands.Right + 6;
        m_waveFileSelector.Width = 400;
        m_waveFileSelector.WaveFileChanged += m_waveFileSelector_WaveFileChanged;

        // Waveform
        m_pnlWaveform = new VoiceFXWaveformPanel
        {
            Top = m_pnlBands.Top,
            Left = m_pnlBands.Right + 6,
            AllowDrop = true,
            BackColor = BACKGROUND_DARK,
            Size = m_pnlBands.Size,
            TypeOfEffectPanel = GetType()
        };
        m_pnlWaveform.DragEnter += m_pnlWaveform_DragEnter;
        m_pnlWaveform.DragDrop += m_pnlWaveform_DragDrop;
        m_pnlWaveform.Paint += m_pnlWaveform_Paint;

        // External Carrier Level
        GameSynthVoiceFXSliderPanel sliderExternalCarrierLevel = GetRandomRangeSlider("External Carrier Level");
        sliderExternalCarrierLevel.Location = new Point(m_pnlWaveform.Right + 6, m_pnlBands.Top);

        // Noise Level
        GameSynthVoiceFXSliderPanel sliderNoiseLevel = GetRandomRangeSlider("Noise Level");
        sliderNoiseLevel.Location = new Point(sliderExternalCarrierLevel.Left, sliderExternalCarrierLevel.Bottom + 6);

        // Reset Row height
        m_pnlBands.Height = m_pnlWaveform.Height = sliderNoiseLevel.Bottom - sliderExternalCarrierLevel.Top;

        #endregion

        #region Row 2 : 'Synth Level', 'Synth Detune', 'Resonance'

        // Synth Level
        GameSynthVoiceFXSliderPanel sliderSynthLevel = GetRandomRangeSlider("Synth Level");
        sliderSynthLevel.Location = new Point(m_pnlBands.Left, m_pnlBands.Bottom + 6);

        // Synth Detune
        GameSynthVoiceFXSliderPanel sliderSynthDetune = GetRandomRangeSlider("Synth Detune");
        sliderSynthDetune.Location = new Point(sliderSynthLevel.Right + 6, sliderSynthLevel.Top);

        // Resonance
        GameSynthVoiceFXSliderPanel sliderResonance = GetRandomRangeSlider("Resonance");
        sliderResonance.Location = new Point(sliderSynthDetune.Right + 6, sliderSynthDetune.Top);

        #endregion

        // Forces the handler to run once so m_numberOfBands is set from the stored parameter
        // before the first paint.
        sliderBands.RaiseValueChanged();
        // Must come after the selector and waveform panel exist, because the FileName setter
        // writes into both. The stored path is still checked against the audio header here.
        FileName = EffectInstance.Effect.Parameters["Sample"].Value.ToString();

        return new Control[]
        {
            // Row 1
            sliderBands, m_pnlBands, m_waveFileSelector, m_pnlWaveform, sliderExternalCarrierLevel, sliderNoiseLevel,
            // Row 2
            sliderSynthLevel, sliderSynthDetune, sliderResonance
        };
    }

    protected override void OnLoad(EventArgs e)
    {
        // Labels are set up before the base load runs.
        GUIUtils.SetUpLabels(this.Controls, null);
        base.OnLoad(e);
    }

    #endregion

    #region Methods

    private void InitializeBandsPanel(Point location, int sliderWidth, int sliderHeight)
    {
        // The graph is twice a slider's height plus 12 pixels, before GetSpecificContentControls
        // stretches it to the row height.
        m_pnlBands = new GameSynthDoubleBufferedPanel
        {
            Location = location,
            BackColor = BACKGROUND_DARK,
            Width = sliderWidth,
            Height = sliderHeight*2 + 12,
            BorderStyle = BorderStyle.None,
            TabStop = true
        };
        // Selectable and TabStop let the graph take focus, which the keyboard editing and the
        // focused colours rely on.
        m_pnlBands.ChangeSelectableState(true);
        m_pnlBands.ContextMenuStrip = GetBandsPresetsContextMenu();

        m_pnlBands.Paint += m_pnlBands_Paint;
        m_pnlBands.MouseDown += m_pnlBands_MouseDown;
        m_pnlBands.MouseMove += m_pnlBands_MouseMove;
        m_pnlBands.MouseUp += m_pnlBands_MouseUp;
        m_pnlBands.MouseClick += m_pnlBands_MouseClick;
        m_pnlBands.GotFocus += m_pnlBands_GotFocus;
        m_pnlBands.LostFocus += m_pnlBands_LostFocus;
        m_pnlBands.PreviewKeyDown += m_pnlBands_PreviewKeyDown;

        // Uses as, so m_paramBands is null if the parameter is of another type; every band edit
        // and paint dereferences it.
        m_paramBands = EffectInstance.Effect.Parameters[BAND_LEVELS] as NumberListParameter;
    }

    private ContextMenuStrip GetBandsPresetsContextMenu()
    {
        var contextMenu = new NewGameSynthContextMenuStrip();
        var list = new List<ToolStripMenuItem>();

        foreach (string presetName in VocoderBandsGenerator.PresetNames)
        {
            NewGameSynthToolStripMenuItem item = GUIUtils.GetContextMenuItem(presetName);
            item.Tag = presetName;
            // The click handler looks the preset up by the item's Text, not by this Tag.
            item.Click += item_Click;

            list.Add(item);
        }

        contextMenu.Items.AddRange(list.ToArray());
        GUIUtils.AdjustmentContextMenuStripSize(contextMenu, false);
        return contextMenu;
    }

    // 파장 표현 사각형들 받기
    private RectangleF[] GetBandRectangles(bool linkValue)
    {
        // 파장을 표현
        var rects = new RectangleF[m_numberOfBands];
        // Width of one bar. Example: a 200-pixel panel with 16 bands gives 12.5, so band i starts
        // at 12.5 * (i - 1).
        float width = m_pnlBands.Width/(float) m_numberOfBands;

        // 파장 영역의 수만큼 loop
        for (int i = 1; i <= m_numberOfBands; i++)
        {
            // 파장의 높이
            float height = m_pnlBands.Height*m_paramBands.List[i - 1];
            // 파장 영역의 높이
            float top = m_pnlBands.Height - height;
            // With linkValue false every column spans the full height. Hit-testing and key
            // navigation use that form, so a click above a short bar still selects it. Example:
            // height 100 and level 0.5 gives top 50 and height 50 when linked, and top 0 and
            // height 100 when not.
            if (!linkValue)
            {
                top = 0f;
                height = m_pnlBands.Height;
            }
            rects[i - 1] = new RectangleF(width*(i - 1), top, width, height);
        }

        return rects;
    }

    private float GetBandValueByMouse(int mouseY)
    {
        // Maps the top edge to 1 and the bottom to 0. Example: y = 25 in a 100-pixel panel gives
        // 0.75. Dragging above or below the panel clamps to 1 or 0.
        float value = 1f - mouseY/(float) m_pnlBands.Height;
        return Math.Max(0f, Math.Min(1f, value));
    }

    /// <summary>
    /// Only acts while the left button is down, which is why MouseMove edits only during a drag.
    /// The selection is cleared first and is set again only if the pointer's X falls in a column,
    /// so dragging past either side leaves no band selected.
    /// </summary>
    private void UpdateBandValue(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            m_idxActiveBand = -1;
            RectangleF[] rects = GetBandRectangles(false);
            if (rects != null)
            {
                for (int i = 0; i < rects.Length; i++)
                {
                    // Left is inclusive and Right exclusive, so each X maps to exactly one column.
                    if (e.X >= rects[i].Left && e.X < rects[i].Right)
                    {
                        m_paramBands.List[i] = GetBandValueByMouse(e.Y);
                        m_idxActiveBand = i;
                        Globals.Patch.IsModified = true;
                        break;
                    }
                }
            }
            m_pnlBands.Refresh();
        }
    }

    /// <summary>
    /// Applies a keyboard step to the selected band, or to band 0 when none is selected, and clamps
    /// to 0..1. Example: Home adds 2, so any level becomes 1.
    /// </summary>
    private void UpdateBandValue(float addValue)
    {
        if (m_idxActiveBand == -1)
        {
            m_idxActiveBand = 0;
        }
        float value = m_paramBands.List[m_idxActiveBand] + addValue;
        value = Math.Max(0f, Math.Min(1f, value));
        m_paramBands.List[m_idxActiveBand] = value;
        Globals.Patch.IsModified = true;
        m_pnlBands.Refresh();
    }

    /// <summary>
    /// Moves the selection one column with wrap-around. Example: with 8 bands, Right from 7 goes to
    /// 0, and Left with nothing selected goes to 7.
    /// </summary>
    private void UpdateBandIndexByKey(bool positive)
    {
        RectangleF[] rects = GetBandRectangles(false);
        if (rects != null)
        {
            if (m_idxActiveBand == -1)
            {
                m_idxActiveBand = positive ? 0 : rects.Length - 1;
            }
            else
            {
                m_idxActiveBand += positive ? 1 : -1;
                if (m_idxActiveBand == -1)
                {
                    m_idxActiveBand = rects.Length - 1;
                }
                else if (m_idxActiveBand >= rects.Length)
                {
                    m_idxActiveBand = 0;
                }
            }
            m_pnlBands.Refresh();
        }
    }

    /// <param name="path">Assumed path is not null</param>
    private string CheckAudioHeader(string path)
    {
        // 없으면 그냥 패쓰. null 체크도 없음.
        if (path == string.Empty)
            return path;

        // 경로 파일 헤더 체크...
        if (AudioUtils.WAVFileManager.CheckAudioHeader(path, out string header, out string message))
        {
            // The manager reports a problem by returning true. The user sees the error, and the
            // path is replaced by an empty string, meaning no sample. An empty input skips the
            // check and passes through unchanged.
            GameSynthMessageBox.Show(this, header, message, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
            return string.Empty;
        }
        return path;
    }
    #region Implementations

    /// <summary>
    /// Write-only. Every assignment runs the header check first and then AssignFilePath.
    /// </summary>
    public string FileName
    {
        set
        {
            AssignFilePath(CheckAudioHeader(value));
        }
    }

    private void sliderBands_ValueChanged(GameSynthVoiceFXSliderPanel sender, float valule,
        float randomMin, float randomMax)
    {
        // Compares the truncated slider value with the current count, but takes the new count from
        // the parameter's stored Value. The graph repaints only when the count changed.
        if (EffectInstance != null && EffectInstance.Effect.Parameters.ContainsKey(sender.ParameterName))
        {
            var parameter =
                EffectInstance.Effect.Parameters[sender.ParameterName] as VoiceFXNumberParameter;

            if (parameter != null && m_numberOfBands != (int)valule)
            {
                m_numberOfBands = (int)parameter.Value;
                m_pnlBands.Refresh();
            }
        }
    }

    #endregion

    private void AssignFilePath(string path)
    {
        // The lock is held only while the selector's path is written, so its change event cannot
        // reenter FileName.
        m_waveFileSelectorLock = true;
        m_waveFileSelector.WaveFilePath = path;
        m_waveFileSelectorLock = false;
        EffectInstance.Effect.Parameters["Sample"].Value = path;
        m_pnlWaveform.FileName = path;
        var vocoder = EffectInstance.Effect as VoiceFXVocoder; // Assume that EffectInstance.Effect is VocoderEffect.

        // Reads the audio through the effect's own WAVFileManager; as gives null here if the
        // effect is not a VoiceFXVocoder.
        m_pnlWaveform.RefreshWaveform(vocoder.WAVFileManager.GetCurrentAudioFile(path));
        Globals.Patch.IsModified = true;
        RaiseFilePathChanged();
    }

    /// <summary>
    /// Puts the selector, the Sample parameter and the waveform back to the path and wave file the
    /// effect's WAVFileManager currently holds. It then marks the patch modified and raises
    /// FilePathChanged, as AssignFilePath does.
    /// </summary>
    public void ResetFilePath()
    {
        var vocoder = EffectInstance.Effect as VoiceFXVocoder; // Assume that EffectInstance.Effect is VocoderEffect.
        string currentPath = vocoder.WAVFileManager.CurrentPath;
        m_waveFileSelectorLock = true;
        m_waveFileSelector.WaveFilePath = currentPath;
        m_waveFileSelector.CheckWaveFilePath();
        m_waveFileSelectorLock = false;
        vocoder.Parameters["Sample"].Value = currentPath;
        m_pnlWaveform.FileName = currentPath;
        m_pnlWaveform.RefreshWaveform(vocoder.WAVFileManager.WaveFile);
        Globals.Patch.IsModified = true;
        RaiseFilePathChanged();
    }

    private void m_waveFileSelector_WaveFileChanged(WhooshEditorWaveFileSelector sender)
    {
        if (!m_waveFileSelectorLock) FileName = sender.WaveFilePath;
        // Updates the remembered folder even while the lock is set, but only for a non-empty path.
        if (sender.WaveFilePath != string.Empty) m_s_folderLocation = Path.GetDirectoryName(sender.WaveFilePath);
    }

    private void m_pnlWaveform_DragEnter(object? sender, DragEventArgs e)
    {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            var files = (string[]) e.Data.GetData(DataFormats.FileDrop);
            // Accepts only a single file whose extension, lowercased, is in this list. Anything
            // else leaves Effect unchanged, so the drop is refused.
            if (files.Length == 1 &&
                new[] {".aif", ".aiff", ".flac", ".mp3", ".ogg", ".wav"}.Contains(Path.GetExtension(files[0]).ToLower()))
            {
                // Yields Copy only when the source allows copying, and None otherwise.
                e.Effect = e.AllowedEffect & DragDropEffects.Copy;
            }
        }
    }

    private void m_pnlWaveform_DragDrop(object? sender, DragEventArgs e)
    {
        if (e.Effect == DragDropEffects.Copy)
        {
            var files = (string[]) e.Data.GetData(DataFormats.FileDrop);
            // Routed through FileName, so a dropped file also gets the header check.
            if (files.Length == 1) this.FileName = files[0];
        }
    }

    private void m_pnlWaveform_Paint(object? sender, PaintEventArgs e)
    {
        DrawCurveGraphDisabled(m_pnlWaveform, e);
    }

    /// <summary>
    /// Draws bars, then column separators, the border, a dotted focus frame, and finally the
    /// disabled overlay, so that overlay covers everything beneath it.
    /// </summary>
    private void m_pnlBands_Paint(object? sender, PaintEventArgs e)
    {
        RectangleF[] rects = GetBandRectangles(true);
        if (rects != null)
        {
            using (var brush = new SolidBrush(COLOR_OF_BAND))
            {
                for (int i = 0; i < rects.Length; i++)
                {
                    if (i == m_idxActiveBand)
                    {
                        // When focused, the selected column's full height is first filled with the
                        // light background, so the bright bar stands out from it.
                        if (m_pnlBands.Focused)
                        {
                            brush.Color = BACKGROUND_LIGHT;
                            e.Graphics.FillRectangle(brush, rects[i].Left, 0, rects[i].Width, m_pnlBands.Height);
                            brush.Color = COLOR_OF_ACTIVE_BAND;
                        }
                        else
                        {
                            brush.Color = COLOR_OF_ACTIVE_BAND_DARK;
                        }
                    }
                    e.Graphics.FillRectangle(brush, rects[i]);
                    // Resets the colour after each bar so only the selected one uses the active
                    // colour.
                    brush.Color = COLOR_OF_BAND;
                }
            }
            using (var pen = new Pen(BACKGROUND_DARK_DARK, 1f))
            {
                foreach (RectangleF rect in rects)
                {
                    e.Graphics.DrawLine(pen, rect.Right, 0, rect.Right, m_pnlBands.Height);
                }
            }
        }
        DrawCurveGraphBorder(m_pnlBands, e);
        if (m_pnlBands.Focused)
        {
            using (var pen = new Pen(Color.FromArgb(128, Color.White), 1f))
            {
                pen.DashStyle = DashStyle.Dot;
                e.Graphics.DrawRectangle(pen, 0, 0, m_pnlBands.Width - 1, m_pnlBands.Height - 1);
            }
        }
        DrawCurveGraphDisabled(m_pnlBands, e);
    }

    private void m_pnlBands_MouseDown(object? sender, MouseEventArgs e)
    {
        // Takes focus first so keys reach this panel and the paint uses the focused colours.
        m_pnlBands.Focus();
        UpdateBandValue(e);
    }

    private void m_pnlBands_MouseMove(object? sender, MouseEventArgs e)
    {
        UpdateBandValue(e);
    }

    private void m_pnlBands_MouseUp(object? sender, MouseEventArgs e)
    {
        UpdateBandValue(e);
    }

    private void m_pnlBands_MouseClick(object? sender, MouseEventArgs e)
    {
        UpdateBandValue(e);
    }

    private void m_pnlBands_GotFocus(object? sender, EventArgs e)
    {
        // Repaints because the selected band's colour and the focus frame depend on Focused.
        m_pnlBands.Refresh();
    }

    private void m_pnlBands_LostFocus(object? sender, EventArgs e)
    {
        m_pnlBands.Refresh();
    }

    private void m_pnlBands_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
    {
        // Marks only the six handled keys as input keys, so arrows are not used to move focus.
        // Every other key is reset to false and keeps its normal handling.
        e.IsInputKey = true;
        switch (e.KeyCode)
        {
            case Keys.Left:
                UpdateBandIndexByKey(false);
                return;
            case Keys.Right:
                UpdateBandIndexByKey(true);
                return;
            case Keys.Up:
                UpdateBandValue(0.01f);
                return;
            case Keys.Down:
                UpdateBandValue(-0.01f);
                return;
            case Keys.Home:
                // Plus or minus 2 always saturates the clamp, so Home sets the level to 1 and End
                // sets it to 0.
                UpdateBandValue(2f);
                return;
            case Keys.End:
                UpdateBandValue(-2f);
                return;
        }
        e.IsInputKey = false;
    }

    private void item_Click(object? sender, EventArgs e)
    {
        var item = sender as ToolStripMenuItem;

        if (item != null)
        {
            // Looks the preset up by the menu item's Text. An unknown name gives null and changes
            // nothing.
            float[] data = VocoderBandsGenerator.GetBandsData(item.Text);

            if (data != null)
            {
                // Sets the band count to the preset's length, held between 8 and 32; every shown
                // preset has 32 entries, so this gives 32.
                m_sliderBandsCount.SetRealValue(Math.Max(8, Math.Min(data.Length, 32)));

                // Copies only as many entries as both the preset and the parameter list hold,
                // clamping each into 0..1.
                for (int i = 0; i < data.Length && i < m_paramBands.List.Count; i++)
                {
                    m_paramBands.List[i] = Math.Min(1f, Math.Max(0f, data[i]));
                }

                Globals.Patch.IsModified = true;
                m_pnlBands.Refresh();
            }
        }
    }

    #endregion

    #endregion
}
