/*
 * Edits the deflector sample of a Whoosh patch: it shows the sample's spectrum, lets a file be
 * picked or dropped, plays it back and mirrors the Loop, Reverse and Pitched options into the
 * patch. Event handlers are attached only in OnLoad, so nothing reacts before the control loads. A
 * dropped file is handed to the selector, and a WaveFileChanged event from the selector leads to
 * analysis. Successful analysis stores the path in the "Deflector Analysis" parameter, and failure
 * clears the selector. Playback is tagged with a fixed identifier so the play button and
 * EnabledChanged handlers can tell whether this panel's sample is the one playing.
 */
namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Whooshエディタのドロップトーンタブで使用する、デフレクタのサンプルを編集するパネルを提供します。
    /// </summary>
    public partial class WhooshDeflectorsSampleEditPanel : UserControl
    {
        /// <summary>
        /// サンプル再生の識別子
        /// </summary>
        private const string userData = "PlaybackDeflectorsWaveFile";

        /// <summary>
        /// チェックボックス値の設定でチェックボックスイベントを発生させないフラグ
        /// </summary>
        private bool m_bNotRaiseCheckedChangedEvent;

        /// <summary>
        /// 選択中のサンプルファイル名を表すプロパティ値を取得します。
        /// </summary>
        public string WaveFilePath { get { return m_selectorDeflectorsWaveFile.WaveFilePath; } }

        /// <summary>
        /// デフレクタのサンプル編集用パネルを作成します。
        /// </summary>
        public WhooshDeflectorsSampleEditPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// コントロールがロードされた時に呼び出されます。
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetupSpectralDisplay();
            SetupWaveFileSelector();
            SetupCheckBoxes();

            base.OnLoad(e);
        }

        /// <summary>
        /// 指定したファイルパスをセレクトコンボボックスに設定します。
        /// </summary>
        /// <param name="waveFilePath">サンプルWAVファイルのパス</param>
        public void SetWaveFilePath(string waveFilePath)
        {
            m_selectorDeflectorsWaveFile.WaveFilePath = waveFilePath;
        }

        /// <summary>
        /// プレイボタンの画像を指定した状態で設定します。
        /// </summary>
        /// <param name="setPlaybackButton">プレイボタンがtrue、ストップボタンがfalse</param>
        public void SetPlayButtonImages(bool setPlaybackButton)
        {
            m_selectorDeflectorsWaveFile.SetPlayButtonImages(setPlaybackButton);
        }

        /// <summary>
        /// 指定したサンプルを解析し、表示を更新します。
        /// </summary>
        /// <param name="waveFileName">解析するサンプルファイルの名前</param>
        public void AnalyzeSpectrum(string waveFileName)
        {
            // On failure the selector path is cleared, the patch parameter is left unchanged, and
            // the display paints its drop hint again.
            if (!m_spectralDisplay.AnalyzeSpectrum(waveFileName))
            {
                SetWaveFilePath(string.Empty);
                return;
            }

            // デフレクタの波形ファイルの解析に成功した場合、設定する
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Deflector Analysis"), waveFileName);
        }

        /// <summary>
        /// パッチのパラメータ値から、チェックボックス値を設定し直します。
        /// </summary>
        public void ResetCheckBoxValue()
        {
            // While the flag is set, the CheckedChanged handlers skip writing, so values loaded
            // from the patch are not written straight back to it.
            m_bNotRaiseCheckedChangedEvent = true;              // チェックボックス値の更新の際は、チェックボックスイベントが発生しないようにする

            if (Globals.Patch is GameSynth.Data.WhooshPatch)
            {
                // A missing or non-bool value yields null and leaves that checkbox as it is; for
                // patches other than WhooshPatch no checkbox is touched.
                bool? val = Globals.Patch.Parameter_GetValue("Sample Loop") as bool?;
                if (val.HasValue)
                {
                    m_chkLoop.Checked = val.Value;
                }

                val = Globals.Patch.Parameter_GetValue("Sample Reverse") as bool?;
                if (val.HasValue)
                {
                    m_chkReverse.Checked = val.Value;
                }

                val = Globals.Patch.Parameter_GetValue("Sample Pitched") as bool?;
                if (val.HasValue)
                {
                    m_chkPitched.Checked = val.Value;
                }
            }

            m_bNotRaiseCheckedChangedEvent = false;
        }

        /// <summary>
        /// スペクトルディスプレイを初期化します。
        /// </summary>
        private void SetupSpectralDisplay()
        {
            // Deflector Wave
            m_spectralDisplay.GridHorizontalLineCount = 3;
            // These values replace the designer's single grid line in each direction and its
            // AlphaValue of 128.
            m_spectralDisplay.GridVerticalLineCount = 9;
            m_spectralDisplay.FillColor = Color.Cyan;
            m_spectralDisplay.AlphaValue = 64;
            m_spectralDisplay.SkipOnDragDropMethod = true;
            m_spectralDisplay.Paint += new PaintEventHandler(m_spectralDisplay_Paint);
            m_spectralDisplay.DragDrop += new DragEventHandler(m_spectralDisplay_DragDrop);
        }

        /// <summary>
        /// サンプル選択ボタンを初期化します。
        /// </summary>
        private void SetupWaveFileSelector()
        {
            // Deflector Wave
            m_selectorDeflectorsWaveFile.SizeChanged += new EventHandler(m_selectorDeflectorsWaveFile_SizeChanged);
            // WaveFileChanged drives spectrum analysis and PlayButtonClick toggles playback; both
            // use the selector's own handler type, which passes the selector itself.
            m_selectorDeflectorsWaveFile.WaveFileChanged += new WhooshEditorWaveFileSelector.WhooshEditorWaveFileSelectorEventHandler(m_selectorDeflectorsWaveFile_WaveFileChanged);
            m_selectorDeflectorsWaveFile.PlayButtonClick += new WhooshEditorWaveFileSelector.WhooshEditorWaveFileSelectorEventHandler(m_selectorDeflectorsWaveFile_PlayButtonClick);
            m_selectorDeflectorsWaveFile.EnabledChanged += new EventHandler(m_selectorDeflectorsWaveFile_EnabledChanged);
        }

        /// <summary>
        /// チェックボックスを初期化します。
        /// </summary>
        private void SetupCheckBoxes()
        {
            m_chkLoop.CheckedChanged += new EventHandler(m_chkLoop_CheckedChanged);
            m_chkReverse.CheckedChanged += new EventHandler(m_chkReverse_CheckedChanged);
            m_chkPitched.CheckedChanged += new EventHandler(m_chkPitched_CheckedChanged);
        }

        /// <summary>
        /// サンプルファイル再生終了時に呼び出されます。
        /// </summary>
        private void FinishedSamplePlayback()
        {
            // サンプルファイル再生を停止する
            Globals.Playback.StopSignal();
            // This runs both as the playback-finished callback and when a click stops this sample
            // early, so the play image is restored either way.
            m_selectorDeflectorsWaveFile.SetPlayButtonImages(true);
        }

        /// <summary>
        /// 選択中のサンプルファイルを再生開始します
        /// </summary>
        /// <param name="userData">サンプル再生の識別文字列</param>
        private void PlaybackSample(string userData)
        {
            // 再生中の可能性があるので、ストップしておく
            PlaybackExt.InvokePlaybackFinishedCallback(Globals.Playback);

            // A file that fails to read plays nothing and leaves the button image unchanged.
            WaveFile waveFile = new WaveFile(m_selectorDeflectorsWaveFile.WaveFilePath);

            if (waveFile.ReadAll() == WaveFile.Result.Success)
            {
                AudioFile audioFile = AudioUtils.ToAudioFile(waveFile);

                // The userData parameter hides the constant of the same name; the one caller
                // passes that constant, so the playback can later be matched against
                // Globals.Playback.UserData.
                Globals.Playback.PlaySignal(audioFile,
                    // サンプル再生終了後に呼び出されるメソッド
                    new Playback.PlaybackFinishedCallback(FinishedSamplePlayback),
                    userData);

                // サンプル再生中はストップボタンを表示する
                m_selectorDeflectorsWaveFile.SetPlayButtonImages(false);
            }
        }

        /// <summary>
        /// スペクトルディスプレイの描画を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spectralDisplay_Paint(object sender, PaintEventArgs e)
        {
            // 枠
            e.Graphics.DrawRectangle(
                Pens.Black,
                0,0,
                m_spectralDisplay.Width -1, m_spectralDisplay.Height -1);
            // サンプルファイル名が空文字の場合、「ドロップしてください」の文字を描画する
            if (string.IsNullOrEmpty(m_selectorDeflectorsWaveFile.WaveFilePath))
            {
                // The hint appears only while the selector has no path, so it returns whenever the
                // path is cleared.
                GUIUtils.DrawTransparentBigText(e.Graphics, "Drop a sample here", Font.FontFamily, m_spectralDisplay.Size);
            }
        }

        /// <summary>
        /// ドラッグ＆ドロップが行われた際に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_spectralDisplay_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] f = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (f != null)
                {
                    // Only a single dropped file is accepted; several files, or data that is not a
                    // string array, change nothing.
                    if (f.Length == 1)
                    {
                        m_selectorDeflectorsWaveFile.WaveFilePath = f[0];
                    }
                }
            }
        }

        /// <summary>
        /// サイズが変更された時に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_selectorDeflectorsWaveFile_SizeChanged(object sender, EventArgs e)
        {
            m_selectorDeflectorsWaveFile.Refresh();     //スプリッタ移動がうまく再描画されないので.
        }

        /// <summary>
        /// 選択サンプルが変更された時に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        private void m_selectorDeflectorsWaveFile_WaveFileChanged(WhooshEditorWaveFileSelector sender)
        {
            AnalyzeSpectrum(sender.WaveFilePath);
        }

        /// <summary>
        /// プレイボタンがクリックされた時に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        private void m_selectorDeflectorsWaveFile_PlayButtonClick(WhooshEditorWaveFileSelector sender)
        {
            // A click while this panel's sample plays acts as stop; if playback with another
            // identifier is running, this sample is started instead.
            if (Globals.Playback.EngineMode == Playback.Mode.PlayBack
                && Globals.Playback.UserData.Equals(userData))
            {   // サンプル再生中ならば、関連するストップボタン押下と同じ処理を行う
                FinishedSamplePlayback();
                return;
            }

            PlaybackSample(userData);
        }

        /// <summary>
        /// Enabledの値が変更された時に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_selectorDeflectorsWaveFile_EnabledChanged(object sender, EventArgs e)
        {
            // サンプル再生中の場合のみ適用
            if (Globals.Playback.EngineMode == Playback.Mode.PlayBack
                && Globals.Playback.UserData.Equals(userData))
            {   // 再生中のサンプルを停止する
                // Either an enable or a disable while this sample plays reaches the click
                // handler's stop branch, since the same condition holds there.
                m_selectorDeflectorsWaveFile_PlayButtonClick(m_selectorDeflectorsWaveFile);
            }
        }

        /// <summary>
        /// ループチェックボックスの値が変更された時に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkLoop_CheckedChanged(object sender, EventArgs e)
        {
            // Each checkbox writes its own patch parameter only outside ResetCheckBoxValue and
            // only for a WhooshPatch; the parameter index is looked up by name on every change.
            if (!m_bNotRaiseCheckedChangedEvent && Globals.Patch is GameSynth.Data.WhooshPatch)
            {
                Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Sample Loop"),
                    m_chkLoop.Checked);

            }
        }

        /// <summary>
        /// リバースチェックボックスの値が変更された時に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkReverse_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_bNotRaiseCheckedChangedEvent && Globals.Patch is GameSynth.Data.WhooshPatch)
            {
                Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Sample Reverse"),
                    m_chkReverse.Checked);
            }
        }

        /// <summary>
        /// ピッチチェックボックスの値が変更された時に呼び出されます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkPitched_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_bNotRaiseCheckedChangedEvent && Globals.Patch is GameSynth.Data.WhooshPatch)
            {
                Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Sample Pitched"),
                    m_chkPitched.Checked);
            }
        }
    }
}
