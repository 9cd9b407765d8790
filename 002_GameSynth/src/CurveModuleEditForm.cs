/*
 * Lets the user choose a curve analysis type for a CurveParameter, adjust its sensitivity and
 * noise-floor settings, rerun the analysis and view the resulting curve. OnLoad wires the view's
 * paint handler, the two sliders and the combo box, then loads the sliders for the current type.
 * Changing the combo index writes the new CurveType, reloads the sliders, runs the analysis in a
 * modal progress dialog and repaints. A slider change only writes into the current type's setting
 * and flags that type's curve with NeedUpdate; the analysis reruns when Apply is pressed. The two
 * lock flags stop the slider handlers from writing back values that the form's own code sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.DSP;
using static GameSynth.DSP.FeatureExtraction;
using GameSynth.Properties;
using GameSynth.Data;

namespace GameSynth
{
    /// <summary>カーブモジュールの設定を行うフォーム</summary>
    public partial class CurveModuleEditForm : GameSynthFormBase
    {
        /// <summary>
        /// Static, so shared by every instance of the form; OnClosed stores each slider's last
        /// value here.
        /// </summary>
        private static float m_s_sensitivityValue;
        private static float m_s_noiseThresholdValue;

        /// <summary>
        /// The parameter being edited; every handler reads and writes its CurveType,
        /// SettingDictionary and CurveDictionary.
        /// </summary>
        private CurveParameter m_curveParameter;
        /// <summary>
        /// Set to true around code-driven SetRealValue calls, so that any ValueChanged they raise
        /// is ignored by M_sliderSensitivity_ValueChanged.
        /// </summary>
        private bool m_sensitivitySliderLock;
        private bool m_noiseThresholdLock;
        /// <summary>
        /// Parent panel, refreshed from DrawCurve each time this view paints.
        /// </summary>
        private GameSynthCurveModulePanel m_panel;

        /// <summary>編集されたカーブパラメータを取得する</summary>
        public CurveParameter EditedParameter
        {
            get { return m_curveParameter; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveModuleEditForm"/> class.
        /// </summary>
        /// <param name="curveParameter">curveパラメータ.</param>
        /// <param name="panel">親のパネル.</param>
        public CurveModuleEditForm(CurveParameter curveParameter, GameSynthCurveModulePanel panel)
        {
            InitializeComponent();
            m_curveParameter = curveParameter;
            m_panel = panel;
        }

        /// <summary>Raises the <see cref="E:System.Windows.Forms.Form.Load" /> event.</summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            m_pnlView.Paint += m_pnlView_Paint;

            // The sliders get their 0 to 1 range and handlers before SetupCurveMode assigns their
            // values.
            SetupSensitivitySlider();
            SetupNoiseThresholdSlider();

            // The combo box is set up before SetupCurveMode, which reads
            // m_curveParameter.CurveType.
            SetupCurveTypeComboBox();
            SetupCurveMode();

            m_btnApply.Click += m_btnApply_Click;

            base.OnLoad(e);
        }

        /// <summary>Raises the <see cref="E:Closed" /> event.</summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Each slider's value is stored before base.OnClosed runs.
            m_s_noiseThresholdValue = m_sliderNoiseThreshold.GetValue();
            m_s_sensitivityValue = m_sliderSensitivity.GetValue();
            base.OnClosed(e);
        }

        /// <summary>プログラム中でキャンセルボタンを再現する必要がある時に呼び出す</summary>
        public void PerformCancelButtonClick()
        {
            // The cancel button's DialogResult is Cancel, so PerformClick gives the form that
            // result, just as a real click would.
            m_btnCancel.PerformClick();
        }

        /// <summary>コンボボックスをセットアップする</summary>
        private void SetupCurveTypeComboBox()
        {
            // The item strings match the enum names and follow the 0 to 3 order used by
            // UpdateCurveType, so IndexOf on the name finds the matching entry; a name missing
            // from the list gives -1. The index is assigned before IndexChanged is hooked, so the
            // initial selection never reaches UpdateCurveType or starts an analysis.
            m_cmbCurveType.SelectedIndex = m_cmbCurveType.Items.IndexOf(m_curveParameter.CurveType.ToString());
            m_cmbCurveType.IndexChanged += m_cmbCurveType_IndexChanged;
            // Records the starting index, so that picking the same entry again is ignored by
            // m_cmbCurveType_IndexChanged.
            m_idxBeforeCurveType = m_cmbCurveType.SelectedIndex;
        }

        private void SetupSensitivitySlider()
        {
            // Limits the slider to 0 to 1 and turns off its random range; the automation and
            // meta-parameter buttons are hidden.
            m_sliderSensitivity.SetRealRange(0.0f, 1.0f);
            m_sliderSensitivity.DisabledRandomRange();
            m_sliderSensitivity.ValueChanged += M_sliderSensitivity_ValueChanged;
            m_sliderSensitivity.AutomationCurveButton.Visible = false;
            m_sliderSensitivity.MetaParameterButton.Visible = false;
            GUIUtils.SetUpLabels(m_sliderSensitivity.Controls, null);
        }

        private void SetupNoiseThresholdSlider()
        {
            m_sliderNoiseThreshold.SetRealRange(0.0f, 1.0f);
            m_sliderNoiseThreshold.DisabledRandomRange();
            m_sliderNoiseThreshold.ValueChanged += M_sliderNoiseThreshold_ValueChanged;
            m_sliderNoiseThreshold.AutomationCurveButton.Visible = false;
            m_sliderNoiseThreshold.MetaParameterButton.Visible = false;
            GUIUtils.SetUpLabels(m_sliderNoiseThreshold.Controls, null);
        }

        /// <summary>
        /// None has no setting to edit, so both sliders are reset to 0 under their locks, then
        /// disabled along with Apply.
        /// </summary>
        private void SetupNoneCurveMode()
        {
            m_sensitivitySliderLock = true;
            m_sliderSensitivity.SetRealValue(0.0f);
            m_sensitivitySliderLock = false;

            m_noiseThresholdLock = true;
            m_sliderNoiseThreshold.SetRealValue(0.0f);
            m_noiseThresholdLock = false;

            m_sliderSensitivity.Enabled = false;
            m_sliderNoiseThreshold.Enabled = false;
            m_btnApply.Enabled = false;
        }

        /// <summary>
        /// Amplitude shows sensitivity as 0 and disables it; only the noise floor is loaded from
        /// the setting and stays editable.
        /// </summary>
        private void SetupAmplitudeCurveMode()
        {
            m_sensitivitySliderLock = true;
            m_sliderSensitivity.SetRealValue(0.0f);
            m_sensitivitySliderLock = false;
            m_sliderSensitivity.Enabled = false;

            m_sliderNoiseThreshold.Enabled = true;
            m_noiseThresholdLock = true;
            // The cast needs the Amplitude entry of SettingDictionary to be an
            // AmplitudeAnalysisSetting; any other type throws InvalidCastException.
            var noiseAndWarpSetting = (AmplitudeAnalysisSetting)m_curveParameter.SettingDictionary[m_curveParameter.CurveType];
            m_sliderNoiseThreshold.SetRealValue(noiseAndWarpSetting.NoiseFloor);
            m_noiseThresholdLock = false;

            m_btnApply.Enabled = true;
        }

        /// <summary>
        /// Pitch loads both sliders from its PitchAnalysisSetting and enables both sliders and
        /// Apply.
        /// </summary>
        private void SetupPitchCurveMode()
        {
            var pitchSetting = (PitchAnalysisSetting)m_curveParameter.SettingDictionary[m_curveParameter.CurveType];

            m_sliderSensitivity.Enabled = true;
            m_sensitivitySliderLock = true;
            m_sliderSensitivity.SetRealValue(pitchSetting.Sensitivity);
            m_sensitivitySliderLock = false;

            m_sliderNoiseThreshold.Enabled = true;
            m_noiseThresholdLock = true;
            m_sliderNoiseThreshold.SetRealValue(pitchSetting.NoiseFloor);
            m_noiseThresholdLock = false;

            m_btnApply.Enabled = true;
        }

        private void SetupNoisinessCurveMode()
        {
            // Same as Pitch, with the cast requiring a NoisinessAnalysisSetting.
            var noisinessSetting = (NoisinessAnalysisSetting)m_curveParameter.SettingDictionary[m_curveParameter.CurveType];
            
            m_sliderSensitivity.Enabled = true;
            m_sensitivitySliderLock = true;
            m_sliderSensitivity.SetRealValue(noisinessSetting.Sensitivity);
            m_sensitivitySliderLock = false;

            m_sliderNoiseThreshold.Enabled = true;
            m_noiseThresholdLock = true;
            m_sliderNoiseThreshold.SetRealValue(noisinessSetting.NoiseFloor);
            m_noiseThresholdLock = false;

            m_btnApply.Enabled = true;
        }

        private void SetupCurveMode()
        {
            switch (m_curveParameter.CurveType)
            {
                case CurveParameter.CurveAnalysisType.None:
                    SetupNoneCurveMode();
                    break;
                case CurveParameter.CurveAnalysisType.Amplitude:
                    SetupAmplitudeCurveMode();
                    break;
                case CurveParameter.CurveAnalysisType.Pitch:
                    SetupPitchCurveMode();
                    break;
                case CurveParameter.CurveAnalysisType.Noisiness:
                    SetupNoisinessCurveMode();
                    break;
                // Any other value leaves the sliders and Apply as they are.
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws 21 evenly spaced vertical lines and 11 horizontal ones, so the first and last
        /// lines sit on the panel edges. For a 662 by 220 client area, x steps by 661 / 20 = 33.05
        /// from 0 to 661, and y steps by 219 / 10 = 21.9 from 0 to 219.
        /// </summary>
        private void DrawGrid(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.Default;
            var viewSize = m_pnlView.ClientSize;
            // Alpha 32 keeps the grid lines faint beneath the curve.
            using (var pen = new Pen(Color.FromArgb(32, SystemColors.ControlLightLight), 1.0f))
            {
                var axis = new List<float>();
                float split = 20.0f;
                float intervalx = (viewSize.Width - 1) / split;
                // The <= test makes the loop inclusive, so the last line lands on Width - 1.
                for (int i = 0; i <= split; i++)
                {
                    axis.Add(i * intervalx);
                }
                foreach (var item in axis)
                {
                    g.DrawLine(pen, item, 0, item, viewSize.Height - 1);
                }
                // The list is cleared and reused for the horizontal positions.
                axis.Clear();

                split = 10.0f;
                float intervaly = (viewSize.Height - 1) / split;
                for (int i = 0; i <= split; i++)
                {
                    axis.Add(i * intervaly);
                }
                foreach (var item in axis)
                {
                    g.DrawLine(pen, 0, item, viewSize.Width - 1, item);
                }
            }
        }

        private void DrawCurve(Graphics g)
        {
            // The curve values, source path and type all go to the static
            // GameSynthCurveModulePanel.DrawCurve, which draws with this yellow 3-pixel pen.
            var values = m_curveParameter.Curve;
            using (var pen = new Pen(Color.Yellow, 3.0f))
            {
                pen.LineJoin = LineJoin.Round;
                GameSynthCurveModulePanel.DrawCurve(g, m_pnlView.ClientSize, m_curveParameter.AudioSourcePath, m_curveParameter.CurveType
                                                    , values, pen);
            }
            // Refreshing the parent panel here redraws it every time this view paints.
            m_panel.Refresh();
        }

        private void DrawFrame(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.Default;
            var rectOfPanel = m_pnlView.ClientRectangle;
            // DrawRectangle covers one pixel beyond its width and height, so shrinking both by one
            // keeps the border inside the client area.
            rectOfPanel.Width -= 1;
            rectOfPanel.Height -= 1;
            g.DrawRectangle(Pens.Black, rectOfPanel);
        }

        /// <summary>
        /// The last index handled; it stays -1 until SetupCurveTypeComboBox stores the initial
        /// selection.
        /// </summary>
        private int m_idxBeforeCurveType = -1;
        private void UpdateCurveType(int index)
        {
            // The index is clamped to 0 to 3 before mapping, so -1 becomes None and 7 becomes
            // Noisiness.
            switch (Math.Max(Math.Min(index, 3), 0))
            {
                case 0: m_curveParameter.CurveType = CurveParameter.CurveAnalysisType.None; break;
                case 1: m_curveParameter.CurveType = CurveParameter.CurveAnalysisType.Amplitude; break;
                case 2: m_curveParameter.CurveType = CurveParameter.CurveAnalysisType.Pitch; break;
                case 3: m_curveParameter.CurveType = CurveParameter.CurveAnalysisType.Noisiness; break;
            }
            // The order matters: the sliders load the new type's setting first, the analysis then
            // runs with that setting, and only after that is the display curve rebuilt and the
            // view repainted.
            SetupCurveMode();
            StartAnalysis();
            m_curveParameter.UpdateDisplayCurve();
            m_pnlView.Refresh();
        }

        /// <summary>設定に合わせて表示を更新する</summary>
        private void UpdateView()
        {
            // Reruns the analysis with the settings the sliders have written, then repaints.
            StartAnalysis();
            m_pnlView.Refresh();
        }

        /// <summary>現在のパラメータに合わせて解析を行う</summary>
        private void StartAnalysis()
        {
            // Makes the current type's entry the active AnalysisSettings before the worker is
            // created.
            m_curveParameter.AnalysisSettings = m_curveParameter.SettingDictionary[m_curveParameter.CurveType];
            using (var f = new ProgressForm())
            {
                f.Caption = "Analyzing...";
                f.Reports = new List<string>() { "File name" };
                f.DisplayTime = true;
                // The field is passed by ref, so the worker's constructor may assign to
                // m_curveParameter.
                f.WorkerObject = new CurveFeatureExtractionWorker(ref m_curveParameter);
                // ShowDialog(this) shows the progress form modally over this form and returns only
                // after it closes; the using block then disposes it.
                f.ShowDialog(this);
            }
        }

        /// <summary>敏感度のスライダーが変更されたときに呼ばれる</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        /// <param name="randomMin">The random minimum.</param>
        /// <param name="randomMax">The random maximum.</param>
        private void M_sliderSensitivity_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            // Reads the value through sender.GetValue, writes it into the current type's setting
            // and flags that type's curve for an update; no analysis runs until Apply is pressed
            // or the type changes.
            if (!m_sensitivitySliderLock)
            {
                m_curveParameter.SettingDictionary[m_curveParameter.CurveType].Sensitivity = sender.GetValue();
                m_curveParameter.CurveDictionary[m_curveParameter.CurveType].NeedUpdate = true;
            }
        }

        /// <summary>ノイズフロアのスライダーが変更されたときに呼ばれる</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        /// <param name="randomMin">The random minimum.</param>
        /// <param name="randomMax">The random maximum.</param>
        private void M_sliderNoiseThreshold_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            if (!m_noiseThresholdLock)
            {
                // Like the sensitivity handler, this only writes the value and sets NeedUpdate for
                // the current type.
                m_curveParameter.SettingDictionary[m_curveParameter.CurveType].NoiseFloor = sender.GetValue();
                m_curveParameter.CurveDictionary[m_curveParameter.CurveType].NeedUpdate = true;
            }
        }

        /// <summary>カーブの表示用のビューが再描画された時に呼ばれる</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PaintEventArgs" /> instance containing the event data.</param>
        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            // The grid is drawn at default smoothing, the curve with HighQuality anti-aliasing,
            // and the frame last at default again, so the frame sits on top.
            DrawGrid(e.Graphics);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            DrawCurve(e.Graphics);
            e.Graphics.SmoothingMode = SmoothingMode.Default;
            DrawFrame(e.Graphics);
        }

        /// <summary>カーブコンボボックスのインデックスが変わった時に呼ばれる</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="index">The index.</param>
        private void m_cmbCurveType_IndexChanged(GameSynthComboBox sender, int index)
        {
            // Re-selecting the current index does nothing, so no new analysis starts; the index is
            // recorded either way.
            if (m_idxBeforeCurveType != index) { UpdateCurveType(index); }
            m_idxBeforeCurveType = index;
        }

        // 適用ボタンが押されたときに呼ばれる
        /// <summary>Handles the Click event of the m_btnApply control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void m_btnApply_Click(object sender, EventArgs e)
        {
            // Apply runs UpdateView, which reruns the analysis with the current slider settings
            // and repaints.
            UpdateView();
        }
    }
}
