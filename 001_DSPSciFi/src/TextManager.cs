using System;
using System.Collections.Generic;
using GameSynth.Export.DSPSeriesExporter;

namespace DSP_SciFi
{
    /// <summary>
    /// Central lookup for all user-facing text, held in one table per language and keyed by SFText.
    /// </summary>
    static class TextManager
    {
        /// <summary>
        /// Both tables are null until Initialize runs, and any Get before that throws.
        /// </summary>
        private static Dictionary<SFText, string> m_textsEN;
        private static Dictionary<SFText, string> m_textsJP;

        /// <summary>
        /// Words that mark a parameter as driving the loudness of a sound.
        /// </summary>
        private static readonly string[] m_amplitudeWords = { "amplitude", "gain", "volume", "level", "loudness" };

        /// <summary>
        /// Must run before any control loads, since their Load handlers fetch texts. Calling it
        /// again rebuilds both tables from scratch.
        /// </summary>
        public static void Initialize()
        {
            // The logger may not exist yet when this runs, so it is checked first.
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Initializing text manager.");

            // Dictionary.Add throws on a repeated key, so a key entered twice in one table stops
            // initialization.
            m_textsEN = new Dictionary<SFText, string>();
            m_textsJP = new Dictionary<SFText, string>();

            // Errors
            m_textsEN.Add(SFText.ERROR, "Error");
            // Line breaks use Environment.NewLine, so multi-line texts split the same way in every
            // dialog.
            m_textsEN.Add(SFText.ERROR_NOAUDIO, "Unable to access the audio output." + Environment.NewLine + "Please make sure that your headphones or speakers are connected.");
            m_textsEN.Add(SFText.CONFIRM_CLOSE, "Do you really want to exit DSP Sci-Fi?");
            m_textsEN.Add(SFText.CONFIRM_CLOSE_TITLE, "Confirm exit");
            m_textsEN.Add(SFText.ERROR_PDF, "Please make sure that a PDF reader is installed on your machine.");
            m_textsEN.Add(SFText.ERROR_PDF_TITLE, "Unable to open the manual");
            m_textsEN.Add(SFText.LOAD_PARAM_TITLE, "Load the parameters of a sound");
            // Filters are description|pattern pairs separated by bars. Both languages must keep
            // the same number of bars, because an odd number of parts makes the file dialog throw.
            m_textsEN.Add(SFText.LOAD_PARAM_FILTER, "DSP Sci-Fi files (*.scifi)|*.scifi|All files (*.*)|*.*");
            m_textsEN.Add(SFText.LOAD_PARAM_ERROR, "Unable to load");
            m_textsEN.Add(SFText.SAVE_PARAM_TITLE, "Save the parameters of the current sound");
            m_textsEN.Add(SFText.SAVE_PARAM_FILTER, "DSP Sci-Fi files (*.scifi)|*.scifi|All files (*.*)|*.*");
            m_textsEN.Add(SFText.SAVE_PARAM_ERROR, "Unable to save");
            m_textsEN.Add(SFText.SAVE_WAVE_TITLE, "Save the sound as a wave file");
            m_textsEN.Add(SFText.SAVE_WAVE_FILTER, "Wave file (*.wav)|*.wav|All files (*.*)|*.*");
            m_textsEN.Add(SFText.EDITOR_MISSING, "You have to select a sound editor in the Settings window.");
            m_textsEN.Add(SFText.EDITOR_NOTFOUND, "Could not find the sound editor specified." + Environment.NewLine +
                "Please make sure one is selected in the settings window" + Environment.NewLine +
                "and that the path is correct.");
            m_textsEN.Add(SFText.EDITOR_ERROR, "Could not run the sample editor.");
            // Settings
            m_textsEN.Add(SFText.SETTINGS_PARAM_FOLDER_TITLE, "Select the default folder for sound parameters.");
            m_textsEN.Add(SFText.SETTINGS_RENDER_FOLDER_TITLE, "Select the default folder for rendered audio files.");
            m_textsEN.Add(SFText.SETTINGS_SNAP_FOLDER_TITLE, "Select the default folder for snapped audio files.");
            m_textsEN.Add(SFText.SETTINGS_EDITOR_PATH_TITLE, "Select a sound editor");
            // Same pair format, used by the editor path dialog of the settings panel.
            m_textsEN.Add(SFText.SETTINGS_EDITOR_PATH_FILTER, "Executables|*.exe|All files|*.*");
            m_textsEN.Add(SFText.SETTINGS_LABEL_SOUNDFOLDER, "Sound parameters folder");
            m_textsEN.Add(SFText.SETTINGS_LABEL_RENDERINGFOLDER, "Rendering audio folder");
            m_textsEN.Add(SFText.SETTINGS_LABEL_SNAPPINGFOLDER, "Snapping audio folder");
            m_textsEN.Add(SFText.SETTINGS_LABEL_EDITORPATH, "Audio editor path");
            m_textsEN.Add(SFText.SETTINGS_LABEL_UNITYFOLDER, "Unity projects folder");
            m_textsEN.Add(SFText.SETTINGS_LABEL_LANGUAGE, "Language");
            m_textsEN.Add(SFText.SETTINGS_LABEL_SAMPLERATE, "Sample rate");
            m_textsEN.Add(SFText.SETTINGS_LABEL_BITDEPTH, "Bit depth");
            m_textsEN.Add(SFText.SETTINGS_LABEL_DEFAULTCATEGORY, "Default category");
            // Appended right after the number in the settings panel: 24 gives "24-bit" here and
            // "24ビット" in Japanese.
            m_textsEN.Add(SFText.SETTINGS_COMBO_BIT, "-bit");
            m_textsEN.Add(SFText.SETTINGS_COMBO_ENGLISH, "English");
            m_textsEN.Add(SFText.SETTINGS_COMBO_JAPANESE, "Japanese");
            m_textsEN.Add(SFText.SNAP_FOLDER_NOTFOUND, "Unable to locate the Snap folder." + Environment.NewLine +
                "Please check the path in the Settings window.");
            m_textsEN.Add(SFText.SNAP_SUBFOLDER_CANTCREATE, "Unable to create the Snap subfolder." + Environment.NewLine +
                "Please check your access rights.");

            // Rendering
            m_textsEN.Add(SFText.RENDER_DURATION_MESSAGE, "This sound is infinite. Enter the duration for which you want to render it:");
            m_textsEN.Add(SFText.RENDER_DURATION_TEXT, "Duration");
            m_textsEN.Add(SFText.RENDER_DURATION_UNIT, "second(s)");
            m_textsEN.Add(SFText.RENDER_DURATION_INVALID, "Please enter a valid duration.");
            // The numbers in this text must match the range DurationControl checks, 0.1 to 60
            // seconds.
            m_textsEN.Add(SFText.RENDER_DURATION_RANGE, "Please enter a duration between 0.1 and 60 seconds.");

            // Randomization
            m_textsEN.Add(SFText.RANDOM_NORENDER, "No randomizations have been set." + Environment.NewLine +
                "Impossible to render multiple variations.");

            // Easter egg : quotes
            m_textsEN.Add(SFText.QUOTES_ALLREAD, "Congratulations, you have launched DSP Sci-Fi 100 times and read all the quotes!");

            // Settings strings for Unity
            m_textsEN.Add(SFText.UNITY_LABEL_ASSETSFOLDER, "Unity assets folder");
            m_textsEN.Add(SFText.UNITY_LABEL_BASENAME, "Sound base name");
            m_textsEN.Add(SFText.UNITY_LABEL_STARTINGINDEX, "Starting index");
            m_textsEN.Add(SFText.UNITY_LABEL_NUMSOUNDS, "Number of sounds");
            m_textsEN.Add(SFText.UNITY_LABEL_FORCETOMONO, "Force to mono");
            m_textsEN.Add(SFText.UNITY_LABEL_NORMALIZE, "Normalize");
            m_textsEN.Add(SFText.UNITY_LABEL_LOADBKGND, "Load in background");
            m_textsEN.Add(SFText.UNITY_LABEL_LOADTYPE, "Load type");
            m_textsEN.Add(SFText.UNITY_LABEL_PRELOAD, "Preload audio data");
            m_textsEN.Add(SFText.UNITY_LABEL_FORMAT, "Compression format");
            m_textsEN.Add(SFText.UNITY_LABEL_QUALITY, "Quality");
            m_textsEN.Add(SFText.UNITY_LABEL_SRATESETTING, "Sample rate setting");
            m_textsEN.Add(SFText.UNITY_LABEL_NEWSRATE, "New value");
            m_textsEN.Add(SFText.UNITY_LABEL_GENERATESCRIPT, "Generate script");
            m_textsEN.Add(SFText.UNITY_LABEL_SCRIPTPATH, "File path");
            // Unity export errors
            m_textsEN.Add(SFText.UNITY_ERROR_CANTFINDASSETSFOLDER, "Cannot find the Assets folder.");
            m_textsEN.Add(SFText.UNITY_ERROR_NOASSETSINPATH, "The project's assets folder must contain 'Assets' in its path.");
            m_textsEN.Add(SFText.UNITY_ERROR_NOSCRIPTPATH, "You need to specify the path of the script file.");
            m_textsEN.Add(SFText.UNITY_ASSETSFOLDER_TITLE, "Select the assets folder for the sounds.");
            m_textsEN.Add(SFText.UNITY_SCRIPTPATH_TITLE, "Select the name of the script.");
            // Same pair format, used by the Unity script path dialog.
            m_textsEN.Add(SFText.UNITY_SCRIPTPATH_FILTER, "Script files (*.cs)|*.cs|All files (*.*)|*.*");

            // JAPANESE

            m_textsJP.Add(SFText.ERROR, "エラー");
            m_textsJP.Add(SFText.ERROR_NOAUDIO, "オーディオ出力にアクセスできません。" + Environment.NewLine +
                "お使いのスピーカーもしくはヘッドホンが接続されているかご確認ください。");
            m_textsJP.Add(SFText.CONFIRM_CLOSE, "DSP Sci-Fiを終了しますか？");
            m_textsJP.Add(SFText.CONFIRM_CLOSE_TITLE, "終了");
            m_textsJP.Add(SFText.ERROR_PDF, "PDFリーダーがお使いのPCにインストールされていません。");
            m_textsJP.Add(SFText.ERROR_PDF_TITLE, "マニュアルを開けません。");
            m_textsJP.Add(SFText.LOAD_PARAM_TITLE, "サウンドのパラメータをロードします。");
            m_textsJP.Add(SFText.LOAD_PARAM_FILTER, "DSP Sci-Fiファイル (*.scifi)|*.scifi|すべてのファイル (*.*)|*.*");
            m_textsJP.Add(SFText.LOAD_PARAM_ERROR, "ロードできません。");
            m_textsJP.Add(SFText.SAVE_PARAM_TITLE, "現在のサウンドのパラメータを保存します。");
            m_textsJP.Add(SFText.SAVE_PARAM_FILTER, "DSP Sci-Fiファイル (*.scifi)|*.scifi|すべてのファイル (*.*)|*.*");
            m_textsJP.Add(SFText.SAVE_PARAM_ERROR, "セーブできません。");
            m_textsJP.Add(SFText.SAVE_WAVE_TITLE, "サウンドをwaveファイルとして保存します。");
            m_textsJP.Add(SFText.SAVE_WAVE_FILTER, "Waveファイル (*.wav)|*.wav|すべてのファイル(*.*)|*.*");
            m_textsJP.Add(SFText.EDITOR_MISSING, "設定ウィンドウにてお使いのサウンドエディタを設定してください。");
            m_textsJP.Add(SFText.EDITOR_NOTFOUND, "特定のサウンドエディタが見つかりませんでした。" + Environment.NewLine +
                "設定ウィンドウにてエディタが設定されているかチェックしてください。" + Environment.NewLine +
                "また、設定パスが正しいことをご確認ください。");
            m_textsJP.Add(SFText.EDITOR_ERROR, "サンプルエディタを起動できません");
            // Settings
            m_textsJP.Add(SFText.SETTINGS_PARAM_FOLDER_TITLE, "サウンドパラメーターのデフォルトフォルダを選択してください");
            m_textsJP.Add(SFText.SETTINGS_RENDER_FOLDER_TITLE, "書き出されるサウンドファイルのデフォルトフォルダを選択してください");
            m_textsJP.Add(SFText.SETTINGS_SNAP_FOLDER_TITLE, "スナップサウンドファイルのデフォルトフォルダを選択してください");
            m_textsJP.Add(SFText.SETTINGS_EDITOR_PATH_TITLE, "サウンドエディタを選択してください");
            m_textsJP.Add(SFText.SETTINGS_EDITOR_PATH_FILTER, "実行ファイル|*.exe|すべてのファイル|*.*");
            m_textsJP.Add(SFText.SETTINGS_LABEL_SOUNDFOLDER, "サウンドパラメーターフォルダ");
            m_textsJP.Add(SFText.SETTINGS_LABEL_RENDERINGFOLDER, "書き出しサウンドフォルダ");
            m_textsJP.Add(SFText.SETTINGS_LABEL_SNAPPINGFOLDER, "スナップ書き出しサウンドフォルダ");
            m_textsJP.Add(SFText.SETTINGS_LABEL_EDITORPATH, "サウンドエディタパス");
            m_textsJP.Add(SFText.SETTINGS_LABEL_UNITYFOLDER, "Unityプロジェクトフォルダ");
            m_textsJP.Add(SFText.SETTINGS_LABEL_LANGUAGE, "言語");
            m_textsJP.Add(SFText.SETTINGS_LABEL_SAMPLERATE, "サンプルレート");
            m_textsJP.Add(SFText.SETTINGS_LABEL_BITDEPTH, "ビット深度");
            m_textsJP.Add(SFText.SETTINGS_LABEL_DEFAULTCATEGORY, "初期表示カテゴリ");
            m_textsJP.Add(SFText.SETTINGS_COMBO_BIT, "ビット");
            m_textsJP.Add(SFText.SETTINGS_COMBO_ENGLISH, "英語");
            m_textsJP.Add(SFText.SETTINGS_COMBO_JAPANESE, "日本語");
            m_textsJP.Add(SFText.SNAP_FOLDER_NOTFOUND, "スナップ書き出しのフォルダを特定できませんでした。" + Environment.NewLine +
                "設定ウィンドウのパスに間違いがないかご確認ください");
            m_textsJP.Add(SFText.SNAP_SUBFOLDER_CANTCREATE, "スナップサブフォルダを作成できませんでした。" + Environment.NewLine +
                "アクセスが正しいかご確認ください");

            // Rendering
            m_textsJP.Add(SFText.RENDER_DURATION_MESSAGE, "この効果音は無限長タイプです。 書き出し時間を設定してください");
            m_textsJP.Add(SFText.RENDER_DURATION_TEXT, "長さ");
            m_textsJP.Add(SFText.RENDER_DURATION_UNIT, "秒");
            m_textsJP.Add(SFText.RENDER_DURATION_INVALID, "有効な長さを入力してください");
            // Same numbers as the English text, and both follow the DurationControl check.
            m_textsJP.Add(SFText.RENDER_DURATION_RANGE, "0.1から60秒までの時間を入力してください。");

            // Randomization
            m_textsJP.Add(SFText.RANDOM_NORENDER, "ランダム化設定が設けられていないため、" + Environment.NewLine +
                "複数バリエーションを書き出すことができません。");

            // Easter egg : quotes
            m_textsJP.Add(SFText.QUOTES_ALLREAD, "ソフトウェアが100回立ち上がり、全ての名言が表示されました！");

            // Settings strings for Unity
            m_textsJP.Add(SFText.UNITY_LABEL_ASSETSFOLDER, "UnityのAssetsフォルダ");
            m_textsJP.Add(SFText.UNITY_LABEL_BASENAME, "サウンドのベースネーム");
            m_textsJP.Add(SFText.UNITY_LABEL_STARTINGINDEX, "開始インデックス");
            m_textsJP.Add(SFText.UNITY_LABEL_NUMSOUNDS, "サウンドファイル数");
            m_textsJP.Add(SFText.UNITY_LABEL_FORCETOMONO, "モノラル音にする");
            m_textsJP.Add(SFText.UNITY_LABEL_NORMALIZE, "ノーマライズ");
            m_textsJP.Add(SFText.UNITY_LABEL_LOADBKGND, "バックグラウンドでロード");
            m_textsJP.Add(SFText.UNITY_LABEL_LOADTYPE, "ロードタイプ");
            m_textsJP.Add(SFText.UNITY_LABEL_PRELOAD, "プリロード");
            m_textsJP.Add(SFText.UNITY_LABEL_FORMAT, "圧縮形式");
            m_textsJP.Add(SFText.UNITY_LABEL_QUALITY, "品質");
            m_textsJP.Add(SFText.UNITY_LABEL_SRATESETTING, "サンプルレート設定");
            m_textsJP.Add(SFText.UNITY_LABEL_NEWSRATE, "レート");
            m_textsJP.Add(SFText.UNITY_LABEL_GENERATESCRIPT, "スクリプトを生成する");
            m_textsJP.Add(SFText.UNITY_LABEL_SCRIPTPATH, "ファイルパス");
            // Unity export errors
            m_textsJP.Add(SFText.UNITY_ERROR_CANTFINDASSETSFOLDER, "Assetsフォルダが見つかりません。");
            m_textsJP.Add(SFText.UNITY_ERROR_NOASSETSINPATH, "プロジェクトフォルダは、Assetsと命名された" + Environment.NewLine +
                "フォルダを含んでいる必要があります。");
            m_textsJP.Add(SFText.UNITY_ERROR_NOSCRIPTPATH, "スクリプトを書き出すフォルダを選択してください。");
            m_textsJP.Add(SFText.UNITY_ASSETSFOLDER_TITLE, "サウンドファイルの書き出し先フォルダを選択してください。");
            m_textsJP.Add(SFText.UNITY_SCRIPTPATH_TITLE, "スクリプトファイル名を入力してください。");
            m_textsJP.Add(SFText.UNITY_SCRIPTPATH_FILTER, "Scriptファイル (*.cs)|*.cs|すべてのファイル (*.*)|*.*");

            // Only the totals are compared, so every key added to one table must also be added to
            // the other. Get indexes the table directly and throws KeyNotFoundException for a key
            // missing in the current language.
            if (m_textsEN.Count != m_textsJP.Count)
                throw new Exception("not the same number of strings in all languages!");
        }

        /// <summary>
        /// Only logs. The tables stay filled, so Get still works afterwards.
        /// </summary>
        public static void Terminate()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Terminating text manager.");
        }

        /// <summary>
        /// Returns the text in the language currently chosen in the settings.
        /// </summary>
        public static string Get(SFText text)
        {
            // The language is read on every call, so a settings change affects every text fetched
            // afterwards. Texts already on screen keep the old language.
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return m_textsEN[text];
                case Settings.Language.Japanese:
                    return m_textsJP[text];
            }

            // Reached only for a language value outside the two handled ones.
            return null;
        }

        /// <summary>
        /// Names come from the sound data, not from the tables, so they need no SFText key.
        /// </summary>
        public static string GetName(Sound sound)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    // English ignores NameJP entirely.
                    return sound.Name;
                case Settings.Language.Japanese:
                    // An empty Japanese name falls back to the English one.
                    if (sound.NameJP != "")
                        return sound.NameJP;
                    else
                        return sound.Name;
            }

            return null;
        }

        public static string GetName(DSPSection section)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return section.Name;
                case Settings.Language.Japanese:
                    // Same fallback as for sounds.
                    if (section.NameJP != "")
                        return section.NameJP;
                    else
                        return section.Name;
            }

            return null;
        }

        public static string GetName(DSPParameter parameter)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return parameter.Name;
                case Settings.Language.Japanese:
                    // Same fallback as for sounds.
                    if (parameter.NameJP != "")
                        return parameter.NameJP;
                    else
                        return parameter.Name;
            }

            return null;
        }

        /// <summary>
        /// Returns the list held by the parameter itself, not a copy.
        /// </summary>
        public static List<string> GetEnumStrings(DSPParameter parameter)
        {
            switch (Globals.Settings.LanguageUsed)
            {
                case Settings.Language.English:
                    return parameter.Strings;
                case Settings.Language.Japanese:
                    if (parameter.StringsJP.Count > 0)
                        return parameter.StringsJP;
                    else
                        return parameter.Strings;
            }

            return null;
        }

        /// <summary>
        /// True when the English name of the parameter speaks of its loudness (amplitude, gain,
        /// volume, level), whatever the language shown.
        /// </summary>
        public static bool HasAmplitudeRelatedName(DSPParameter parameter)
        {
            // ToLower makes the match ignore case, so every entry in m_amplitudeWords must be
            // lowercase.
            string name = parameter.Name.ToLower();
            // This is a substring match. "Master Gain" becomes "master gain" and matches "gain",
            // and "Envelope Levels" also matches through "level".
            foreach (string word in m_amplitudeWords)
            {
                if (name.Contains(word))
                    return true;
            }

            return false;
        }
    }
}
