/*
 * Keeps two fixed tables of user-facing strings, one English and one Japanese, both keyed by
 * MOText, and returns the entry for the language in Globals.Settings.LanguageUsed. Initialize must
 * run before any lookup: it builds both tables from scratch and throws if they end up with
 * different sizes. The GetName overloads choose between the Name and NameJP of categories, sounds,
 * exporter sections and parameters, and fall back to the English name when the Japanese one is
 * empty. GetFileName joins two such names into one name for a file. Every lookup reads the
 * language setting when it is called, so a language change applies on the next call without
 * rebuilding the tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using DSPSeriesExporter = GameSynth.Export.DSPSeriesExporter;

namespace DSP_Motion
{
    /// <summary>
    /// Static, so the tables are shared process-wide and every form reads the same strings. There
    /// is no locking, so Initialize is expected to finish before other code starts calling Get.
    /// </summary>
    static class TextManager
    {
        /// <summary>
        /// English strings by key. This field is null until Initialize runs, so calling Get or
        /// reading it earlier throws a NullReferenceException.
        /// </summary>
        private static Dictionary<MOText, string> m_textsEN;
        /// <summary>
        /// Japanese strings by key. It must hold an entry for every key that the English table has,
        /// because Get indexes it directly with no fallback to English.
        /// </summary>
        private static Dictionary<MOText, string> m_textsJP;

        /// <summary>
        /// Fills both tables in two passes, first all English entries and then all Japanese ones,
        /// with the same keys in the same grouped order, and finishes with a size check.
        /// Dictionary.Add throws an ArgumentException if a key is added twice, so a copy-pasted
        /// line with an unchanged key stops start-up here rather than silently overwriting an
        /// entry.
        /// </summary>
        public static void Initialize()
        {
            // The logger is checked for null because this may run before Globals.Logger has been
            // assigned; the text tables do not depend on it.
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Initializing text manager.");

            // New dictionaries are created on each call, so calling Initialize a second time
            // replaces the tables instead of failing on duplicate keys in the old ones.
            m_textsEN = new Dictionary<MOText, string>();
            m_textsJP = new Dictionary<MOText, string>();
            // Errors
            m_textsEN.Add(MOText.ERROR, "Error");
            // Environment.NewLine splits the message into lines for a message box, using the line
            // break of the platform the program runs on.
            m_textsEN.Add(MOText.ERROR_NOAUDIO, "Unable to access the audio output." + Environment.NewLine + "Please make sure that your headphones or speakers are connected.");
            m_textsEN.Add(MOText.CONFIRM_CLOSE, "Do you really want to exit DSP Motion?");
            m_textsEN.Add(MOText.CONFIRM_CLOSE_TITLE, "Confirm exit");
            m_textsEN.Add(MOText.ERROR_PDF, "Please make sure that a PDF reader is installed on your machine.");
            m_textsEN.Add(MOText.ERROR_PDF_TITLE, "Unable to open the manual");
            m_textsEN.Add(MOText.ERROR_NOCURVE, "You need to draw a curve first to perform this operation.");
            m_textsEN.Add(MOText.LOAD_PARAM_TITLE, "Load the parameters of a sound");
            // Filter strings come as pairs of description and pattern joined by '|', which is the
            // layout that Windows Forms file dialogs take. An odd number of parts would make the
            // dialog reject the filter, so any edit must keep the parts in pairs.
            m_textsEN.Add(MOText.LOAD_PARAM_FILTER, "DSP Motion files (*.motion)|*.motion|All files (*.*)|*.*");
            m_textsEN.Add(MOText.LOAD_PARAM_ERROR, "Unable to load");
            m_textsEN.Add(MOText.SAVE_PARAM_TITLE, "Save the parameters of the current sound");
            // This holds the same text as the load filter but has its own key, so the open and
            // save dialogs can be changed one without the other. Both language tables need
            // matching entries.
            m_textsEN.Add(MOText.SAVE_PARAM_FILTER, "DSP Motion files (*.motion)|*.motion|All files (*.*)|*.*");
            m_textsEN.Add(MOText.SAVE_PARAM_ERROR, "Unable to save");
            m_textsEN.Add(MOText.SAVE_WAVE_TITLE, "Save the sound as a wave file");
            m_textsEN.Add(MOText.SAVE_WAVE_FILTER, "Wave file (*.wav)|*.wav|All files (*.*)|*.*");
            m_textsEN.Add(MOText.EDITOR_MISSING, "You have to select a sound editor in the Settings window.");
            // Long messages are built by concatenating several lines with explicit breaks; the
            // Japanese entry for this key uses the same three-line layout.
            m_textsEN.Add(MOText.EDITOR_NOTFOUND, "Could not find the sound editor specified." + Environment.NewLine +
                "Please make sure one is selected in the settings window" + Environment.NewLine +
                "and that the path is correct.");
            m_textsEN.Add(MOText.EDITOR_ERROR, "Could not run the sample editor.");
            // Licensing
            m_textsEN.Add(MOText.LICENSE_INVALID, "The license is invalid.");
            m_textsEN.Add(MOText.LICENSE_NOKEY, "Licensing validation has failed. No license key was available.");
            // All licensing failure messages share the same first line and add a cause on the
            // second. Callers pick the key for the cause, and this table only supplies the
            // wording.
            m_textsEN.Add(MOText.LICENSE_TAMPERED, "Licensing validation has failed." + Environment.NewLine +
                "The licensing DLL has been tampered with.");
            m_textsEN.Add(MOText.LICENSE_FORMAT, "Licensing validation has failed." + Environment.NewLine +
                "The license key is not of the correct format. Please try entering the key again.");
            m_textsEN.Add(MOText.LICENSE_PRODUCT, "Licensing validation has failed." + Environment.NewLine +
                "The license key is not valid for DSP Motion." +
                " Please check that you are entering the license key for the correct Cylerel product.");
            m_textsEN.Add(MOText.LICENSE_VERSION, "Licensing validation has failed." + Environment.NewLine +
                "The license key is not valid for this version of DSP Motion.");
            m_textsEN.Add(MOText.LICENSE_TYPEKEY, "Please type or paste your DSP Motion license key:");
            m_textsEN.Add(MOText.LICENSE_ENTERKEY, "Please enter a license key.");
            m_textsEN.Add(MOText.LICENSE_ENTERKEY_TITLE, "Confirm license");
            m_textsEN.Add(MOText.LICENSE_NOCONNECTION, "Could not connect to the license server." +
                " Please make sure your are connected to the Internet");
            m_textsEN.Add(MOText.LICENSE_NOKILLSWITCH, "The license server could not validate your license key." + Environment.NewLine +
                "This may be due to server maintenance." + Environment.NewLine +
                "Please try again and contact licensing@vendor.example if the problem persists.");
            // Settings
            m_textsEN.Add(MOText.SETTINGS_PARAM_FOLDER_TITLE, "Select the default folder for sound parameters.");
            m_textsEN.Add(MOText.SETTINGS_RENDER_FOLDER_TITLE, "Select the default folder for rendered audio files.");
            m_textsEN.Add(MOText.SETTINGS_SNAP_FOLDER_TITLE, "Select the default folder for snapped audio files.");
            m_textsEN.Add(MOText.SETTINGS_EDITOR_PATH_TITLE, "Select a sound editor");
            m_textsEN.Add(MOText.SETTINGS_EDITOR_PATH_FILTER, "Executables|*.exe|All files|*.*");
            m_textsEN.Add(MOText.SETTINGS_LABEL_SOUNDFOLDER, "Sound parameters folder");
            m_textsEN.Add(MOText.SETTINGS_LABEL_RENDERINGFOLDER, "Rendering audio folder");
            m_textsEN.Add(MOText.SETTINGS_LABEL_SNAPPINGFOLDER, "Snapping audio folder");
            m_textsEN.Add(MOText.SETTINGS_LABEL_EDITORPATH, "Audio editor path");
            m_textsEN.Add(MOText.SETTINGS_LABEL_UNITYFOLDER, "Unity projects folder");
            m_textsEN.Add(MOText.SETTINGS_LABEL_LANGUAGE, "Language");
            m_textsEN.Add(MOText.SETTINGS_LABEL_SAMPLERATE, "Sample rate");
            m_textsEN.Add(MOText.SETTINGS_LABEL_BITDEPTH, "Bit depth");
            m_textsEN.Add(MOText.SETTINGS_LABEL_DEFAULTMOTION, "Default motion");
            m_textsEN.Add(MOText.SETTINGS_LABEL_MOTIONSELECTION, "Motion selection");
            m_textsEN.Add(MOText.SETTINGS_LABEL_VISUALIZER, "Visualizer");
            // This entry is a fragment with a leading hyphen, not a full label, so the Japanese
            // entry for the same key is a fragment too.
            m_textsEN.Add(MOText.SETTINGS_COMBO_BIT, "-bit");
            m_textsEN.Add(MOText.SETTINGS_COMBO_KEEPSOUND, "Keep the same sound");
            m_textsEN.Add(MOText.SETTINGS_COMBO_JUMPLASTSOUND, "Jump to last sound edited");
            m_textsEN.Add(MOText.SETTINGS_COMBO_NONE, "None");
            m_textsEN.Add(MOText.SETTINGS_COMBO_WAVEFORM, "Waveform");
            m_textsEN.Add(MOText.SETTINGS_COMBO_WAVEFORMELLIPSES, "Waveform Ellipses");
            m_textsEN.Add(MOText.SETTINGS_COMBO_WAVEFORMPLANES, "Waveform Planes");
            m_textsEN.Add(MOText.SETTINGS_COMBO_WAVEFORMTRIANGLES, "Waveform Triangles");
            m_textsEN.Add(MOText.SETTINGS_COMBO_SPECTRALBARS, "Spectral Bars");
            m_textsEN.Add(MOText.SETTINGS_COMBO_SPECTRALLINES, "Spectral Lines");
            m_textsEN.Add(MOText.SETTINGS_COMBO_SPECTRALTRIANGLES, "Spectral Triangles");
            m_textsEN.Add(MOText.SETTINGS_COMBO_FULLSPECTRUM, "Full Spectrum");
            m_textsEN.Add(MOText.SETTINGS_COMBO_HARMONICS, "Harmonics");
            m_textsEN.Add(MOText.SETTINGS_COMBO_DIAMONDS, "Diamonds");
            m_textsEN.Add(MOText.SETTINGS_COMBO_HEXAGONS, "Hexagons");
            m_textsEN.Add(MOText.SETTINGS_COMBO_CIRCLES, "Circles");
            m_textsEN.Add(MOText.SETTINGS_COMBO_ENGLISH, "English");
            m_textsEN.Add(MOText.SETTINGS_COMBO_JAPANESE, "Japanese");
            // Folder errors put the problem on the first line and what the user should check on
            // the second, and the Japanese entries keep that two-line shape.
            m_textsEN.Add(MOText.SNAP_FOLDER_NOTFOUND, "Unable to locate the Snap folder." + Environment.NewLine +
                "Please check the path in the Settings window.");
            m_textsEN.Add(MOText.SNAP_SUBFOLDER_CANTCREATE, "Unable to create the Snap subfolder." + Environment.NewLine +
                "Please check your access rights.");

            // Rendering
            m_textsEN.Add(MOText.RENDER_DURATION_MESSAGE, "This sound is infinite. Enter the duration for which you want to render it:");
            m_textsEN.Add(MOText.RENDER_DURATION_TEXT, "Duration");
            m_textsEN.Add(MOText.RENDER_DURATION_UNIT, "second(s)");
            m_textsEN.Add(MOText.RENDER_DURATION_INVALID, "Please enter a valid duration.");
            // The 0.1 and 60 second bounds exist here only as message text, in both languages. If
            // the accepted range changes, both entries need the same edit or the message will
            // state the wrong numbers.
            m_textsEN.Add(MOText.RENDER_DURATION_RANGE, "Please enter a duration between 0.1 and 60 seconds.");
            m_textsEN.Add(MOText.RENDER_RENDERING, "Rendering the sound files.");

            // Randomization
            m_textsEN.Add(MOText.RANDOM_NONE, "No random ranges are defined and no random choice buttons are pressed."
                + " Please set some randomizations or click on the FULL button.");
            // This message is a separate key from RANDOM_NONE, so the two cases can be worded
            // differently. Each needs an entry in both tables.
            m_textsEN.Add(MOText.RANDOM_NORENDER, "No randomizations have been set." + Environment.NewLine +
                "Impossible to render multiple variations.");

            // Easter egg : quotes
            m_textsEN.Add(MOText.QUOTES_ALLREAD, "Congratulations, you have launched DSP Motion 100 times and read the whole bestiary!");

            // Settings strings for Unity
            m_textsEN.Add(MOText.UNITY_LABEL_ASSETSFOLDER, "Unity assets folder");
            m_textsEN.Add(MOText.UNITY_LABEL_BASENAME, "Sound base name");
            m_textsEN.Add(MOText.UNITY_LABEL_STARTINGINDEX, "Starting index");
            m_textsEN.Add(MOText.UNITY_LABEL_NUMSOUNDS, "Number of sounds");
            m_textsEN.Add(MOText.UNITY_LABEL_FORCETOMONO, "Force to mono");
            m_textsEN.Add(MOText.UNITY_LABEL_NORMALIZE, "Normalize");
            m_textsEN.Add(MOText.UNITY_LABEL_LOADBKGND, "Load in background");
            m_textsEN.Add(MOText.UNITY_LABEL_LOADTYPE, "Load type");
            m_textsEN.Add(MOText.UNITY_LABEL_PRELOAD, "Preload audio data");
            m_textsEN.Add(MOText.UNITY_LABEL_FORMAT, "Compression format");
            m_textsEN.Add(MOText.UNITY_LABEL_QUALITY, "Quality");
            m_textsEN.Add(MOText.UNITY_LABEL_SRATESETTING, "Sample rate setting");
            m_textsEN.Add(MOText.UNITY_LABEL_NEWSRATE, "New value");
            m_textsEN.Add(MOText.UNITY_LABEL_GENERATESCRIPT, "Generate script");
            m_textsEN.Add(MOText.UNITY_LABEL_LANGUAGE, "Language");
            m_textsEN.Add(MOText.UNITY_LABEL_SCRIPTPATH, "File path");
            // Unity export errors
            m_textsEN.Add(MOText.UNITY_ERROR_CANTFINDASSETSFOLDER, "Cannot find the Assets folder.");
            // The message states a rule about the folder path containing 'Assets'. Only the
            // wording lives here, and any check of the rule is done by whoever requests this key.
            m_textsEN.Add(MOText.UNITY_ERROR_NOASSETSINPATH, "The project's assets folder must contain 'Assets' in its path.");
            m_textsEN.Add(MOText.UNITY_ERROR_NOSCRIPTPATH, "You need to specify the path of the script file.");
            m_textsEN.Add(MOText.UNITY_ASSETSFOLDER_TITLE, "Select the assets folder for the sounds.");
            m_textsEN.Add(MOText.UNITY_SCRIPTPATH_TITLE, "Select the name of the script.");
            m_textsEN.Add(MOText.UNITY_SCRIPTPATH_FILTER, "Script files (*.cs)|*.cs|All files (*.*)|*.*");


            // Errors
            m_textsEN.Add(MOText.DRAWING_MAX_DURATION, "You reached the maximum drawing duration allowed.");

            // JAPANESE

            m_textsJP.Add(MOText.ERROR, "エラー");
            // The Japanese section repeats the English keys group by group in the same order.
            // Keeping the order makes it easy to spot a key that was added to one language but not
            // the other, which the count check at the end only catches by total.
            m_textsJP.Add(MOText.ERROR_NOAUDIO, "オーディオ出力にアクセスできません。" + Environment.NewLine +
                "お使いのスピーカーもしくはヘッドホンが接続されているかご確認ください。");
            m_textsJP.Add(MOText.CONFIRM_CLOSE, "DSP Motionを終了しますか？");
            m_textsJP.Add(MOText.CONFIRM_CLOSE_TITLE, "終了");
            m_textsJP.Add(MOText.ERROR_PDF, "PDFリーダーがお使いのPCにインストールされていません。");
            m_textsJP.Add(MOText.ERROR_PDF_TITLE, "マニュアルを開けません。");
            m_textsJP.Add(MOText.ERROR_NOCURVE, "この操作を行う前にスケッチパッドに線を描いてください。");
            m_textsJP.Add(MOText.LOAD_PARAM_TITLE, "サウンドのパラメータをロードします。");
            m_textsJP.Add(MOText.LOAD_PARAM_FILTER, "DSP Motionファイル (*.motion)|*.motion|すべてのファイル (*.*)|*.*");
            m_textsJP.Add(MOText.LOAD_PARAM_ERROR, "ロードできません。");
            m_textsJP.Add(MOText.SAVE_PARAM_TITLE, "現在のサウンドのパラメータを保存します。");
            m_textsJP.Add(MOText.SAVE_PARAM_FILTER, "DSP Motionファイル (*.motion)|*.motion|すべてのファイル (*.*)|*.*");
            m_textsJP.Add(MOText.SAVE_PARAM_ERROR, "セーブできません。");
            m_textsJP.Add(MOText.SAVE_WAVE_TITLE, "サウンドをwaveファイルとして保存します。");
            m_textsJP.Add(MOText.SAVE_WAVE_FILTER, "Waveファイル (*.wav)|*.wav|すべてのファイル(*.*)|*.*");
            m_textsJP.Add(MOText.EDITOR_MISSING, "設定ウィンドウにてお使いのサウンドエディタを設定してください。");
            m_textsJP.Add(MOText.EDITOR_NOTFOUND, "特定のサウンドエディタが見つかりませんでした。" + Environment.NewLine +
                "設定ウィンドウにてエディタが設定されているかチェックしてください。" + Environment.NewLine +
                "また、設定パスが正しいことをご確認ください。");
            m_textsJP.Add(MOText.EDITOR_ERROR, "サンプルエディタを起動できません");
            // Licensing
            m_textsJP.Add(MOText.LICENSE_INVALID, "ライセンスキーが正しくありません");
            m_textsJP.Add(MOText.LICENSE_NOKEY, "ライセンス認証に失敗しました。有効なキーではありません");
            m_textsJP.Add(MOText.LICENSE_TAMPERED, "ライセンス認証に失敗しました。" + Environment.NewLine +
                "ライセンスdllが改竄された可能性があります。");
            m_textsJP.Add(MOText.LICENSE_FORMAT, "ライセンス認証に失敗しました。" + Environment.NewLine +
                "ライセンスキーのフォーマットが正しくありません。" + Environment.NewLine +
                "正しいキーを再度入力してください。");
            m_textsJP.Add(MOText.LICENSE_PRODUCT, "ライセンス認証に失敗しました。" + Environment.NewLine +
                "キーがDSP Motionのものではありません。" + Environment.NewLine +
                "Tsugi製品のキーを正しく入力しているかご確認ください");
            m_textsJP.Add(MOText.LICENSE_VERSION, "ライセンス認証に失敗しました。" + Environment.NewLine +
                "ライセンスキーがDSP Motionのバージョンと一致しません。");
            m_textsJP.Add(MOText.LICENSE_TYPEKEY, "DSP Motionのライセンスキーをコピー、入力してください");
            m_textsJP.Add(MOText.LICENSE_ENTERKEY, "ライセンスキーを入力してください");
            m_textsJP.Add(MOText.LICENSE_ENTERKEY_TITLE, "ライセンス");
            m_textsJP.Add(MOText.LICENSE_NOCONNECTION, "ライセンスサーバーに接続できませんでした。インターネットに接続していることを確認してください。");
            m_textsJP.Add(MOText.LICENSE_NOKILLSWITCH, "ライセンスサーバーはライセンスキーを検証できませんでした。" + Environment.NewLine +
                "サーバーのメンテナンスが原因である可能性があります。" + Environment.NewLine +
                "もう一度やり直して問題が解決しない場合は、licensing@vendor.exampleにお問合せください。");
            // Settings
            m_textsJP.Add(MOText.SETTINGS_PARAM_FOLDER_TITLE, "サウンドパラメーターのデフォルトフォルダを選択してください");
            m_textsJP.Add(MOText.SETTINGS_RENDER_FOLDER_TITLE, "書き出されるサウンドファイルのデフォルトフォルダを選択してください");
            m_textsJP.Add(MOText.SETTINGS_SNAP_FOLDER_TITLE, "スナップサウンドファイルのデフォルトフォルダを選択してください");
            m_textsJP.Add(MOText.SETTINGS_EDITOR_PATH_TITLE, "サウンドエディタを選択してください");
            m_textsJP.Add(MOText.SETTINGS_EDITOR_PATH_FILTER, "実行ファイル|*.exe|すべてのファイル|*.*");
            m_textsJP.Add(MOText.SETTINGS_LABEL_SOUNDFOLDER, "サウンドパラメーターフォルダ");
            m_textsJP.Add(MOText.SETTINGS_LABEL_RENDERINGFOLDER, "書き出しサウンドフォルダ");
            m_textsJP.Add(MOText.SETTINGS_LABEL_SNAPPINGFOLDER, "スナップ書き出しサウンドフォルダ");
            m_textsJP.Add(MOText.SETTINGS_LABEL_EDITORPATH, "サウンドエディタパス");
            m_textsJP.Add(MOText.SETTINGS_LABEL_UNITYFOLDER, "Unityプロジェクトフォルダ");
            m_textsJP.Add(MOText.SETTINGS_LABEL_LANGUAGE, "言語");
            m_textsJP.Add(MOText.SETTINGS_LABEL_SAMPLERATE, "サンプルレート");
            m_textsJP.Add(MOText.SETTINGS_LABEL_BITDEPTH, "ビット深度");
            m_textsJP.Add(MOText.SETTINGS_LABEL_DEFAULTMOTION, "初期表示モーション");
            m_textsJP.Add(MOText.SETTINGS_LABEL_MOTIONSELECTION, "モーション変更設定");
            m_textsJP.Add(MOText.SETTINGS_LABEL_VISUALIZER, "ビジュアライザー");
            m_textsJP.Add(MOText.SETTINGS_COMBO_BIT, "ビット");
            m_textsJP.Add(MOText.SETTINGS_COMBO_KEEPSOUND, "同一サウンド");
            m_textsJP.Add(MOText.SETTINGS_COMBO_JUMPLASTSOUND, "最後に編集したサウンド");
            m_textsJP.Add(MOText.SETTINGS_COMBO_NONE, "無し");
            m_textsJP.Add(MOText.SETTINGS_COMBO_WAVEFORM, "通常の波形");
            m_textsJP.Add(MOText.SETTINGS_COMBO_WAVEFORMELLIPSES, "楕円波形");
            m_textsJP.Add(MOText.SETTINGS_COMBO_WAVEFORMPLANES, "四角波形");
            m_textsJP.Add(MOText.SETTINGS_COMBO_WAVEFORMTRIANGLES, "三角波形");
            m_textsJP.Add(MOText.SETTINGS_COMBO_SPECTRALBARS, "スペクトルバー");
            m_textsJP.Add(MOText.SETTINGS_COMBO_SPECTRALLINES, "スペクトルライン");
            m_textsJP.Add(MOText.SETTINGS_COMBO_SPECTRALTRIANGLES, "スペクトル三角");
            m_textsJP.Add(MOText.SETTINGS_COMBO_FULLSPECTRUM, "フルスペクトラム");
            m_textsJP.Add(MOText.SETTINGS_COMBO_HARMONICS, "ハーモニック");
            m_textsJP.Add(MOText.SETTINGS_COMBO_DIAMONDS, "ダイアモンド");
            m_textsJP.Add(MOText.SETTINGS_COMBO_HEXAGONS, "ヘキサゴン");
            m_textsJP.Add(MOText.SETTINGS_COMBO_CIRCLES, "同心円");
            m_textsJP.Add(MOText.SETTINGS_COMBO_ENGLISH, "英語");
            m_textsJP.Add(MOText.SETTINGS_COMBO_JAPANESE, "日本語");
            m_textsJP.Add(MOText.SNAP_FOLDER_NOTFOUND, "スナップ書き出しのフォルダを特定できませんでした。" + Environment.NewLine +
                "設定ウィンドウのパスに間違いがないかご確認ください");
            m_textsJP.Add(MOText.SNAP_SUBFOLDER_CANTCREATE, "スナップサブフォルダを作成できませんでした。" + Environment.NewLine +
                "アクセスが正しいかご確認ください");

            // Rendering
            m_textsJP.Add(MOText.RENDER_DURATION_MESSAGE, "この効果音は無限長タイプです。 書き出し時間を設定してください");
            m_textsJP.Add(MOText.RENDER_DURATION_TEXT, "長さ");
            m_textsJP.Add(MOText.RENDER_DURATION_UNIT, "秒");
            m_textsJP.Add(MOText.RENDER_DURATION_INVALID, "有効な長さを入力してください");
            m_textsJP.Add(MOText.RENDER_DURATION_RANGE, "0.1から60秒までの時間を入力してください。");
            m_textsJP.Add(MOText.RENDER_RENDERING, "サウンドファイルを書き出ししています...");

            // Randomization
            m_textsJP.Add(MOText.RANDOM_NONE, "ランダム幅、およびランダム選択が設定されていません。" + Environment.NewLine +
                "手動でランダム幅を設けるかFULLボタンを押してからお試しください。");
            m_textsJP.Add(MOText.RANDOM_NORENDER, "ランダム化設定が設けられていないため、" + Environment.NewLine +
                "複数バリエーションを書き出すことができません。");

            // Easter egg : quotes
            m_textsJP.Add(MOText.QUOTES_ALLREAD, "ソフトウェアが100回立ち上がり、全てのクリーチャー図鑑が表示されました！");

            // Settings strings for Unity
            m_textsJP.Add(MOText.UNITY_LABEL_ASSETSFOLDER, "UnityのAssetsフォルダ");
            m_textsJP.Add(MOText.UNITY_LABEL_BASENAME, "サウンドのベースネーム");
            m_textsJP.Add(MOText.UNITY_LABEL_STARTINGINDEX, "開始インデックス");
            m_textsJP.Add(MOText.UNITY_LABEL_NUMSOUNDS, "サウンドファイル数");
            m_textsJP.Add(MOText.UNITY_LABEL_FORCETOMONO, "モノラル音にする");
            m_textsJP.Add(MOText.UNITY_LABEL_NORMALIZE, "ノーマライズ");
            m_textsJP.Add(MOText.UNITY_LABEL_LOADBKGND, "バックグラウンドでロード");
            m_textsJP.Add(MOText.UNITY_LABEL_LOADTYPE, "ロードタイプ");
            m_textsJP.Add(MOText.UNITY_LABEL_PRELOAD, "プリロード");
            m_textsJP.Add(MOText.UNITY_LABEL_FORMAT, "圧縮形式");
            m_textsJP.Add(MOText.UNITY_LABEL_QUALITY, "品質");
            m_textsJP.Add(MOText.UNITY_LABEL_SRATESETTING, "サンプルレート設定");
            m_textsJP.Add(MOText.UNITY_LABEL_NEWSRATE, "レート");
            m_textsJP.Add(MOText.UNITY_LABEL_GENERATESCRIPT, "スプリプトを生成する");
            m_textsJP.Add(MOText.UNITY_LABEL_LANGUAGE, "言語");
            m_textsJP.Add(MOText.UNITY_LABEL_SCRIPTPATH, "ファイルパス");
            // Unity export errors
            m_textsJP.Add(MOText.UNITY_ERROR_CANTFINDASSETSFOLDER, "Assetsフォルダが見つかりません。");
            m_textsJP.Add(MOText.UNITY_ERROR_NOASSETSINPATH, "プロジェクトフォルダは、Assetsと命名された" + Environment.NewLine +
                "フォルダを含んでいる必要があります。");
            m_textsJP.Add(MOText.UNITY_ERROR_NOSCRIPTPATH, "スクリプトを書き出すフォルダを選択してください。");
            m_textsJP.Add(MOText.UNITY_ASSETSFOLDER_TITLE, "サウンドファイルの書き出し先フォルダを選択してください。");
            m_textsJP.Add(MOText.UNITY_SCRIPTPATH_TITLE, "スクリプトファイル名を入力してください。");
            m_textsJP.Add(MOText.UNITY_SCRIPTPATH_FILTER,               "Scriptファイル (*.cs)|*.cs|すべてのファイル (*.*)|*.* ");

            // Errors
            m_textsJP.Add(MOText.DRAWING_MAX_DURATION, "ストローク時間が最大に達しました。");

            // The check compares only the sizes of the two tables, once both are full. For
            // example, one new English key with no Japanese line gives one more English entry than
            // Japanese entries and throws here at start-up. A key that is missing from both
            // tables, or a swapped pair, passes this check and fails later in Get with a
            // KeyNotFoundException.
            if (m_textsEN.Count != m_textsJP.Count)
                throw new Exception("not the same number of strings in all languages!");
        }

        /// <summary>
        /// Only logs. The tables are left in place, so Get still returns strings after this call.
        /// </summary>
        public static void Terminate()
        {
            // The logger is checked for null again, so terminating in any order relative to logger
            // shutdown does not throw.
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Terminating text manager.");
        }

        /// <summary>
        /// Looks up the key in the table for the current language. The dictionary indexer throws a
        /// KeyNotFoundException for a key that has no entry. There is no fallback to English, which
        /// is why both tables must have the same keys.
        /// </summary>
        public static string Get(MOText text)
        {
            // The language is read on every call rather than cached, so a change in the settings
            // applies to the next string fetched. Strings already shown on screen keep their old
            // text.
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return m_textsEN[text];
                case Settings.Language.Japanese:
                    return m_textsJP[text];
            }

            // This is reached only when LanguageUsed is neither English nor Japanese. Callers then
            // get null, not an exception.
            return null;
        }

        /// <summary>
        /// Returns NameJP directly for Japanese with no empty check. This differs from the sound,
        /// section and parameter overloads, so a category without a Japanese name shows as empty in
        /// Japanese.
        /// </summary>
        public static string GetName(Category category)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return category.Name;
                case Settings.Language.Japanese:
                    return category.NameJP;
            }

            // This returns null for a language outside the two that are handled. GetFileName would
            // then concatenate an empty string in its place, because string concatenation treats
            // null as empty.
            return null;
        }

        /// <summary>
        /// Sounds may leave the Japanese name empty, and the English name is then shown even when
        /// Japanese is selected.
        /// </summary>
        public static string GetName(Sound sound)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return sound.Name;
                case Settings.Language.Japanese:
                    // Only an exact empty string triggers the fallback; any other value, including
                    // whitespace, is returned as the Japanese name.
                    if (sound.NameJP != "")
                        return sound.NameJP;
                    else
                        return sound.Name;
            }

            return null;
        }

        /// <summary>
        /// Same rule as for sounds, applied to a section object of the exporter: use NameJP when it
        /// is not empty, and otherwise use Name.
        /// </summary>
        public static string GetName(DSPSeriesExporter.DSPSection section)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return section.Name;
                case Settings.Language.Japanese:
                    // The fallback is chosen per section, so a list may mix Japanese and English
                    // names when only some sections have translations.
                    if (section.NameJP != "")
                        return section.NameJP;
                    else
                        return section.Name;
            }

            return null;
        }

        /// <summary>
        /// Builds the name from the localized names, so the same sound gets a different file name
        /// depending on the language setting at the time of the call.
        /// </summary>
        public static string GetFileName(Category category, Sound sound)
        {
            // Joins with an underscore, then replaces every '/' with '-', because a '/' would be
            // read as a folder separator in a path. For example, category "Impacts" and sound
            // "Hit/Soft" give "Impacts_Hit-Soft". Other characters that are not allowed in file
            // names are left as they are.
            return (GetName(category) + "_" + GetName(sound)).Replace('/', '-');
        }

        /// <summary>
        /// Same fallback rule as for sounds and sections: the English name is used when the
        /// Japanese one is empty.
        /// </summary>
        public static string GetName(DSPSeriesExporter.DSPParameter parameter)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return parameter.Name;
                case Settings.Language.Japanese:
                    // An empty NameJP means no translation, so the English parameter name is shown
                    // in the Japanese interface.
                    if (parameter.NameJP != "")
                        return parameter.NameJP;
                    else
                        return parameter.Name;
            }

            return null;
        }

        /// <summary>
        /// Returns the display strings of a parameter's choices. The list chosen depends on the
        /// language, and the fallback is decided for the whole list, not for each item.
        /// </summary>
        public static List<string> GetEnumStrings(DSPSeriesExporter.DSPParameter parameter)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return parameter.Strings;
                case Settings.Language.Japanese:
                    // Emptiness is tested by Count, so a Japanese list with entries is returned
                    // even if it has fewer items than the English list. Callers that index by
                    // choice number rely on the two lists lining up.
                    if (parameter.StringsJP.Count > 0)
                        return parameter.StringsJP;
                    else
                        return parameter.Strings;
            }

            // This is reached only for a language that is not handled, and callers then get null
            // instead of a list.
            return null;
        }
    }
}
