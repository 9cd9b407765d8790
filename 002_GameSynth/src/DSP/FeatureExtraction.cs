/*
 * Turns audio into control curves and onset events with the tsugiFeatureExtractionCSharp
 * OfflineAnalyzer. CalculateCurve picks a path for each CurveParameter: reuse the data cached in
 * its dictionary, thin out the raw waveform, or run an amplitude, noisiness or pitch analysis,
 * then normalize, cache and publish the result through Curve. Each analysis first cuts its input
 * to 60 seconds with TrimTo60Seconds and passes on a ProgressCallback whose true return cancels.
 * Each maps the native result code (0 success, 1 invalid parameter, 2 cancelled, other unknown) to
 * a result, a message box or silence. The two Worker classes run curve calculation or onset
 * detection on a Task and block until it ends, relaying progress to a ProgressForm.
 */
using GameSynth.Data;
using static GameSynth.Data.Patches.Modular.Sequencer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using tsugiFeatureExtractionCSharp;

namespace GameSynth.DSP
{
    /// <summary>
    /// 
    /// ユーティリティ
    /// 
    /// </summary>
    public class FeatureExtraction
    {
        #region Worker


        /// <summary>
        /// Runs CalculateCurve for one CurveParameter under a ProgressForm; the finished curve is
        /// not returned by the worker but lands in the parameter's Curve and CurveDictionary.
        /// </summary>
        public class CurveFeatureExtractionWorker : Worker
        {
            private CurveParameter m_curveParameter;
            /// <summary>
            /// Non-null only while Process runs, so UpdateProgress does nothing before or after it.
            /// </summary>
            private ProgressForm m_progressForm;

            public CurveParameter CurveParameterForExtraction
            {
                get { return m_curveParameter; }
                set { m_curveParameter = value; }
            }


            public CurveFeatureExtractionWorker(ref CurveParameter parameter)
            {
                CurveParameterForExtraction = parameter;
            }


            /// <summary>
            /// Progress callback for the analysis: it returns true to stop the work once the form
            /// was cancelled or aborted, and otherwise shows the source path and a percentage, e.g.
            /// p = 0.37 shows 37; with no form attached it never stops the work.
            /// </summary>
            private bool UpdateProgress(float p)
            {
                if (m_progressForm == null) return false;

                if (m_progressForm.SuspendByCancelWindow || m_progressForm.Aborted)
                {
                    return true;
                }

                m_progressForm.Update(new string[] { CurveParameterForExtraction.AudioSourcePath }, (ushort)(p * 100.0f));

                return false;
            }


            public override void Process(ProgressForm progressForm)
            {
                // The form is stored before the Task starts so callbacks raised on the task thread
                // can reach it, and it is cleared after Wait so later callbacks leave it alone;
                // the same form is also passed as owner for any message boxes. The calling thread
                // blocks until the calculation ends, then sleeps another 500 ms.
                m_progressForm = progressForm;
                Task task = new Task(() => { CalculateCurve(m_curveParameter, UpdateProgress, progressForm); });
                task.Start();
                task.Wait();

                m_progressForm = null;
                System.Threading.Thread.Sleep(500);
            }
        }

        /**
         * オンセット検出のワーカー
         */
        public class OnsetDetectionWorker : Worker
        {
            private WaveFile m_waveFile;
            private string m_filename;
            private ProgressForm m_progressForm;
            private float m_sensitivity;
            private float m_noiseThreshold;
            /// <summary>
            /// Minimum gap between detected events, in seconds.
            /// </summary>
            private float m_shortestEvent;
            /// <summary>
            /// Result of the last Process; null before Process runs, and also when detection failed
            /// or was cancelled.
            /// </summary>
            private List<SequencerEvent> m_eventList;

            public List<SequencerEvent> EventList { get { return m_eventList; } }

            /**
             * コンストラクタ
             */
            public OnsetDetectionWorker(WaveFile waveFile, string filename, float sensitivity, float noiseThreshold, float shortestEvent)
            {
                m_waveFile = waveFile;
                m_filename = filename;
                m_eventList = null;

                // Sensitivity and noise threshold are held in [0.0001, 1], so a 0 from the caller
                // becomes 0.0001; OnsetDetection clamps them again to [0, 1].
                m_sensitivity = MathUtils.Clamp(sensitivity, 0.0001f, 1.0f);
                m_noiseThreshold = MathUtils.Clamp(noiseThreshold, 0.0001f, 1.0f);
                // shortestEvent arrives in milliseconds: 50 becomes 0.05 s, which DetectEvent
                // later turns into a sample count.
                m_shortestEvent = shortestEvent / 1000.0f;
            }


            /**
             * コールバック
             * @param p 0.0~1.0を取る進捗度
             * @return true: 中断, false: 継続
             */
            private bool UpdateProgress(float p)
            {
                // Same contract as the curve worker's callback, but shows the file name given to
                // the constructor.
                if (m_progressForm == null) return false;

                if (m_progressForm.SuspendByCancelWindow || m_progressForm.Aborted)
                {
                    return true;  // Abort
                }

                m_progressForm.Update(new string[] { m_filename }, (ushort)(p * 100.0f));

                return false;
            }


            /**
             * 進捗付き処理
             * @param progressForm 進捗ウインドウ
             */
            public override void Process(ProgressForm progressForm)
            {
                m_progressForm = progressForm;

                // The out argument assigns m_eventList from the task thread; EventList is safe to
                // read only after Wait returns.
                Task task = new Task(() => { OnsetDetection(m_waveFile, out m_eventList, UpdateProgress, progressForm, (double)m_sensitivity, (double)m_shortestEvent, (double)m_noiseThreshold); });
                task.Start();
                task.Wait();

                m_progressForm = null;
                System.Threading.Thread.Sleep(500);
            }
        }

        #endregion


        #region Feature Extraction

        /**
          * 指定されたパラメータに基づいて、特徴抽出を行う(Android, Unityサウンド用)
          * @param paramCurve 特徴パラメータ
          * @param callback 進捗状況を返すコールバック関数
          * @param owner 最上位ウインドウ
          * @return 特徴パラメータ抽出の結果
          */
        public static float[] CalculateCurve(
            CurveParameter paramCurve,
            ProgressCallback callback = null,
            Form owner = null)
        {
            // A null parameter returns null without ever calling the callback.
            if (paramCurve == null)
                return null;

            float[] curve = null;

            if (callback == null)
            {
                callback = delegate (float v) { return false; };  // 中断しないダミー
            }

            // With no source wave only the curve already stored for the current CurveType can be
            // used; if the first progress call asks to stop, the previous Curve is returned
            // untouched.
            if (paramCurve.SourceAudioWaveFile == null)  // Assetのみ
            {
                // 進捗
                if (callback(0))
                {
                    return paramCurve.Curve;  // 中断
                }

                curve = paramCurve.CurveDictionary[paramCurve.CurveType].Data;
                paramCurve.Curve = curve;

                // 進捗
                callback(1);

                return curve;
            }
            else  // WaveFile
            {
                // This entry decides whether analysis reruns: when NeedUpdate is false its stored
                // data is reused exactly as in the asset-only path.
                CurveParameter.CurveData data = paramCurve.CurveDictionary[paramCurve.CurveType];

                // 更新不要なら中断
                if (!data.NeedUpdate)
                {
                    // 進捗
                    if (callback(0))
                    {
                        return paramCurve.Curve;  // 中断
                    }

                    curve = data.Data;
                    paramCurve.Curve = curve;

                    // 進捗
                    callback(1);

                    return curve;
                }


                // None means the raw waveform: GetWaveForm thins it out and the result is cached
                // without the normalization applied to analysed curves below.
                if (paramCurve.CurveType == (int)(CurveParameter.CurveAnalysisType.None))
                {
                    // 進捗
                    if (callback(0))
                    {
                        return paramCurve.Curve;  // 中断
                    }

                    curve = GetWaveForm(paramCurve.SourceAudioWaveFile, owner);
                    paramCurve.CurveDictionary[paramCurve.CurveType] = new CurveParameter.CurveData(curve, false);

                    // 進捗
                    paramCurve.Curve = curve;
                    callback(1);

                    return curve;
                }
                else if (paramCurve.CurveType == CurveParameter.CurveAnalysisType.Amplitude)
                {
                    // Each helper fills curve through its out argument; normalization happens
                    // afterwards, not inside the helpers.
                    GetAmplitudeCurve(ref paramCurve, out curve, callback, owner);
                }
                else if (paramCurve.CurveType == CurveParameter.CurveAnalysisType.Noisiness)
                {
                    GetNoisinessCurve(ref paramCurve, out curve, callback, owner);
                }
                else if (paramCurve.CurveType == CurveParameter.CurveAnalysisType.Pitch)
                {
                    GetPitchCurve(ref paramCurve, out curve, callback, owner);
                }

                // When a helper leaves curve null, or CurveType matches no branch, a one-element
                // zero curve is returned and the dictionary entry keeps NeedUpdate set, so the
                // next call analyses again.
                if (curve != null)
                {
                    Converter.Normalize(curve);

                    paramCurve.CurveDictionary[paramCurve.CurveType] = new CurveParameter.CurveData(curve, false);
                }
                else
                {
                    curve = new float[] { 0.0f };
                }

                paramCurve.Curve = curve;

                return curve;
            }
        }


        /**
         * 60sより長かったら60sまで削る
         */
        public static float[] TrimTo60Seconds(WaveFile waveFile, Form owner = null)
        {
            float[] data;
            // Sixty seconds of frames at the file's rate, e.g. 48000 Hz gives 2,880,000.
            uint maximumFrame = waveFile.SampleRate * 60;
            if (waveFile.Frames > maximumFrame)
            {
                // The notice is shown only when an owner form is given; the trimming happens
                // either way.
                if (owner != null)
                    GameSynthMessageBox.Show(owner, "Files that are longer than 60s will be trimmed.", "The file is too long", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Information);

                data = new float[maximumFrame];

                // Copies the first maximumFrame entries of Data, indexing Data directly by frame.
                for (uint i = 0; i < maximumFrame; ++i)
                {
                    data[i] = waveFile.Data[i];
                }
            }
            else
            {
                // Short files return the WaveFile's own Data array, not a copy, so writing into
                // the result changes the file's samples.
                data = waveFile.Data;
            }

            return data;
        }


        /**
         * Waveform特徴パラメータを取得する
         */
        public static float[] GetWaveForm(WaveFile waveFile, Form owner = null)
        {
            // Div Number Of Points To 1000
            float[] buf = TrimTo60Seconds(waveFile, owner);

            float[] curve;
            // Longer buffers are thinned to exactly 1000 points with the integer stride buf.Length
            // / 1000: 2,880,000 samples give a stride of 2880, while 1500 samples give a stride of
            // 1 and the curve holds the first 1000 samples.
            if (buf.Length > 1000)
            {
                int src = 0;
                int dest = 0;

                int incremStep = buf.Length / 1000;
                curve = new float[1000];
                while (dest < curve.Length && src < buf.Length)
                {
                    // Every point is clamped to [-1, 1], so louder samples appear flat at the
                    // limits.
                    curve[dest++] = MathUtils.Clamp(buf[src], -1.0f, 1.0f);
                    src += incremStep;
                }
            }
            else
            {
                curve = new float[buf.Length];
                for (int i = 0; i < buf.Length; ++i)
                {
                    curve[i] = MathUtils.Clamp(buf[i], -1.0f, 1.0f);
                }
            }

            return curve;
        }


        /**
         * AmplitudeCurveを取得する
         */
        public static void GetAmplitudeCurve(
            ref CurveParameter paramCurve,
            out float[] curveData,
            ProgressCallback callback,
            Form owner = null)
        {
            // AnalysisSettings must be an AmplitudeAnalysisSetting; otherwise the as cast yields
            // null and building the native setting throws NullReferenceException.
            AmplitudeAnalysisSetting analysisSettings = paramCurve.AnalysisSettings as AmplitudeAnalysisSetting;
            float[] buffer = TrimTo60Seconds(paramCurve.SourceAudioWaveFile, owner);

            uint sampleRate = paramCurve.SourceAudioWaveFile.SampleRate;
            // The native setting takes the frame size, the hop converted from seconds to samples
            // (0.01 s at 44100 Hz gives 441) and the noise floor scaled by 0.34; using disposes it
            // after the analysis.
            using (tsugiFeatureExtractionCSharp.AmplitudeAnalysisSetting setting = new tsugiFeatureExtractionCSharp.AmplitudeAnalysisSetting(
                analysisSettings.FrameSize,
                (uint)(analysisSettings.IntervalInSecond * sampleRate),
                analysisSettings.NoiseFloor * 0.34))
            {
                String errorMessage;

                switch (OfflineAnalyzer.FollowAmplitude(buffer, out curveData, setting, callback, out errorMessage))
                {
                    case 0:
                        // 最初と最後のデータを0として、
                        // それ以外で0.00001未満のら0にする
                        int i = 0;
                        // This step needs at least two values: i leaves the loop at Length - 1, so
                        // the last assignment hits the final element. The result is not normalized
                        // here; CalculateCurve does that.
                        curveData[i++] = 0.0f;
                        for (; i < curveData.Length - 1; ++i)
                        {
                            if (curveData[i] < 0.00001)
                            {
                                curveData[i] = 0.0f;
                            }
                        }
                        curveData[i] = 0.0f;
                        break;

                    case 1:
                        // Invalid Parameter
                        if (owner != null)
                            GameSynthMessageBox.Show(owner, errorMessage, "Cannot use this file", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        break;

                    case 2:
                        // Caceled
                        break;

                    default:
                        // Unknown Error
                        if (owner != null)
                            GameSynthMessageBox.Show(owner, "An unknown error has occurred", "Unknown error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        break;
                }
            }
        }

        /**
         * AmplitudeCurveを取得する
         */
        public static float[] GetAmplitudeCurve(
            float[] audioData,
            uint sampleRate,
            AmplitudeAnalysisSetting analysisSettings,
            ProgressCallback callback = null,
            Form owner = null)
        {
            if (callback == null)
            {
                callback = delegate (float v) { return false; };  // 中断しないダミー
            }
            // Same conversion as the ref overload, but this overload normalizes on success and
            // returns the curve itself; its message boxes have empty captions.
            tsugiFeatureExtractionCSharp.AmplitudeAnalysisSetting nativeSetting = new tsugiFeatureExtractionCSharp.AmplitudeAnalysisSetting(
                analysisSettings.FrameSize,
                (uint)(analysisSettings.IntervalInSecond * sampleRate),
                analysisSettings.NoiseFloor * 0.34);

            String errorMessage;
            float[] curveData = null;
            switch (OfflineAnalyzer.FollowAmplitude(audioData, out curveData, nativeSetting, callback, out errorMessage))
            {
                case 0:
                    {
                        // 最初と最後のデータを0として、
                        // それ以外で0.00001未満のら0にする
                        int i = 0;
                        curveData[i++] = 0.0f;
                        for (; i < curveData.Length - 1; ++i)
                        {
                            if (curveData[i] < 0.00001)
                            {
                                curveData[i] = 0.0f;
                            }
                        }
                        curveData[i] = 0.0f;
                        // Normalization is applied only on success, after the edge and small-value
                        // zeroing.
                        Converter.Normalize(curveData);
                        break;
                    }

                case 1:
                    // Invalid Parameter
                    if (owner != null)
                        GameSynthMessageBox.Show(owner, errorMessage, "", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    break;

                case 2:
                    // Caceled
                    break;

                default:
                    // Unknown Error
                    if (owner != null)
                        GameSynthMessageBox.Show(owner, "An unknown error has occurred", "", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    break;
            }

            // On codes 1, 2 or any other, the return is whatever the analyzer wrote to the out
            // argument.
            return curveData;
        }


        /**
         * Noisiness特徴パラメータを取得する
         */
        public static void GetNoisinessCurve(
            ref CurveParameter paramCurve,
            out float[] curveData,
            ProgressCallback callback,
            Form owner = null)
        {
            // AnalysisSettings must be a NoisinessAnalysisSetting, for the same reason as in
            // GetAmplitudeCurve.
            NoisinessAnalysisSetting analysisSettings = paramCurve.AnalysisSettings as NoisinessAnalysisSetting;
            float[] buffer = TrimTo60Seconds(paramCurve.SourceAudioWaveFile, owner);

            uint sampleRate = paramCurve.SourceAudioWaveFile.SampleRate;
            // Unlike amplitude, sensitivity is passed through unchanged, and a successful result
            // gets no edge or small-value zeroing.
            using (tsugiFeatureExtractionCSharp.NoisinessAnalysisSetting setting = new tsugiFeatureExtractionCSharp.NoisinessAnalysisSetting(
                analysisSettings.FrameSize,
                (uint)(analysisSettings.IntervalInSecond * sampleRate),
                analysisSettings.Sensitivity,
                analysisSettings.NoiseFloor * 0.34))  // 誤差修正
            {
                String errorMessage;
                switch (OfflineAnalyzer.GetNoisiness(buffer, out curveData, setting, callback, out errorMessage))
                {
                    case 1:
                        // Invalid Parameter
                        if (owner != null)
                            GameSynthMessageBox.Show(owner, errorMessage, "Cannot use this file", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        break;

                    case 0:
                        break;

                    case 2:
                        // Caceled
                        break;

                    default:
                        // Unknown Error
                        if (owner != null)
                            GameSynthMessageBox.Show(owner, "An unknown error has occurred", "Unknown error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        break;
                }
            }
        }

        /**
         * Noisiness特徴パラメータを取得する
         */
        public static float[] GetNoisinessCurve(
            float[] audioData,
            uint sampleRate,
            NoisinessAnalysisSetting analysisSettings,
            ProgressCallback callback = null,
            Form owner = null)
        {
            if (callback == null)
            {
                callback = delegate (float v) { return false; };  // 中断しないダミー
            }
            // Mirrors the ref overload, then normalizes on success and returns the array.
            tsugiFeatureExtractionCSharp.NoisinessAnalysisSetting nativeSetting = new tsugiFeatureExtractionCSharp.NoisinessAnalysisSetting(
                analysisSettings.FrameSize,
                (uint)(analysisSettings.IntervalInSecond * sampleRate),
                analysisSettings.Sensitivity,
                analysisSettings.NoiseFloor * 0.34); // ノイズ誤差修正
            String errorMessage;
            float[] curveData = null;
            switch (OfflineAnalyzer.GetNoisiness(audioData, out curveData, nativeSetting, callback, out errorMessage))
            {
                case 0:
                    Converter.Normalize(curveData);
                    break;

                case 1:
                    // Invalid Parameter
                    if (owner != null)
                        GameSynthMessageBox.Show(owner, errorMessage, "", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    break;

                case 2:
                    // Caceled
                    break;

                default:
                    // Unknown Error
                    if (owner != null)
                        GameSynthMessageBox.Show(owner, "An unknown error has occurred", "", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    break;
            }

            return curveData;
        }


        /**
         * Pitch特徴パラメータを取得する
         */
        public static void GetPitchCurve(
            ref CurveParameter paramCurve,
            out float[] curveData,
            ProgressCallback callback,
            Form owner = null)
        {
            // AnalysisSettings must be a PitchAnalysisSetting, for the same reason as in
            // GetAmplitudeCurve.
            PitchAnalysisSetting analysisSettings = paramCurve.AnalysisSettings as PitchAnalysisSetting;
            float[] buffer = TrimTo60Seconds(paramCurve.SourceAudioWaveFile, owner);


            uint sampleRate = paramCurve.SourceAudioWaveFile.SampleRate;
            // Pitch analysis also takes the sample rate and the pitch range, and the user
            // sensitivity is mapped onto 0.6 to 1.0 as s * 0.4 + 0.6: 0 gives 0.6, 0.5 gives 0.8,
            // 1 gives 1.0.
            using (tsugiFeatureExtractionCSharp.PitchAnalysisSetting setting = new tsugiFeatureExtractionCSharp.PitchAnalysisSetting(
                analysisSettings.FrameSize,
                (uint)(analysisSettings.IntervalInSecond * sampleRate),
                sampleRate,
                analysisSettings.MinPitch,
                analysisSettings.MaxPitch,
                analysisSettings.Sensitivity * 0.4 + 0.6,
                analysisSettings.NoiseFloor * 0.34))
            {
                String errorMessage;
                switch (OfflineAnalyzer.GetPitchWithProgress(buffer, out curveData, setting, callback, out errorMessage))
                {
                    case 1:
                        // Invalid Parameter
                        if (owner != null)
                            GameSynthMessageBox.Show(owner, errorMessage, "Cannot use this file", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        break;

                    case 0:
                        break;

                    case 2:
                        // Cancellation is silent and leaves curveData as the analyzer wrote it.
                        break;

                    default:
                        // Unknown Error
                        if (owner != null)
                            GameSynthMessageBox.Show(owner, "An unknown error has occurred", "Unknown error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        break;
                }
            }
        }

        /**
         * Pitch特徴パラメータを取得する
         */
        public static float[] GetPitchCurve(
            float[] audioData,
            uint sampleRate,
            PitchAnalysisSetting pitchSetting,
            ProgressCallback callback = null,
            Form owner = null)
        {
            if (callback == null)
            {
                callback = delegate (float v) { return false; };  // 中断しないダミー
            }
            // Here sensitivity maps onto 0.7 to 1.0 as s * 0.3 + 0.7, so 0.5 gives 0.85; the curve
            // is normalized on success and returned.
            tsugiFeatureExtractionCSharp.PitchAnalysisSetting nativeSetting = new tsugiFeatureExtractionCSharp.PitchAnalysisSetting(
                pitchSetting.FrameSize,
                (uint)(pitchSetting.IntervalInSecond * sampleRate),
                sampleRate,
                pitchSetting.MinPitch,
                pitchSetting.MaxPitch,
                pitchSetting.Sensitivity * 0.3 + 0.7,
                pitchSetting.NoiseFloor * 0.34);
            String errorMessage;
            float[] curveData = null;
            switch (OfflineAnalyzer.GetPitchWithProgress(audioData, out curveData, nativeSetting, callback, out errorMessage))
            {
                case 0:
                    Converter.Normalize(curveData);
                    break;

                case 1:
                    // Invalid Parameter
                    if (owner != null)
                        GameSynthMessageBox.Show(owner, errorMessage, "", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    break;

                case 2:
                    // Caceled
                    break;

                default:
                    // Unknown Error
                    if (owner != null)
                        GameSynthMessageBox.Show(owner, "An unknown error has occurred", "", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    break;
            }

            return curveData;
        }


        /**
         * @param data inputData
         * @return filteredData 中央値フィルタ後のデータ
         */
        public static float[] MedianFilter(float[] data)
        {
            // Arrays shorter than 10 are returned as the same array, unfiltered.
            if (data.Length < 10)
                return data;

            // Scratch window reused for every position; the output goes into a new array, so the
            // input stays unchanged.
            float[] sortList = new float[5];
            float[] sortData = new float[data.Length];
            // i is the window start; the window covers i .. i + 4, centred on i + 2, so the centre
            // runs over every index from 0 to Length - 1, with positions outside the array treated
            // as 0.
            for (int i = -2; i < data.Length - 2; ++i)
            {
                // Zero samples stay zero instead of taking the median of their neighbours.
                if (data[i + 2] != 0.0f)
                {
                    // create sortList
                    for (int j = i; j < i + 5; ++j)
                    {
                        if (j >= 0 && j < data.Length)
                            sortList[j - i] = data[j];
                        else
                            sortList[j - i] = 0.0f;
                    }

                    // sort list
                    for (int j = 0; j < 3; ++j)
                    {
                        // Three passes of selection sort move the three largest values to slots 4,
                        // 3 and 2, which leaves the median of five in slot 2: the window [3, 0, 5,
                        // 1, 4] ends as [1, 0, 3, 4, 5] and yields 3.
                        int max = 0;
                        for (int k = 1; k < 5 - j; ++k)
                        {
                            if (sortList[k] > sortList[max])
                            {
                                max = k;
                            }
                        }

                        float t = sortList[4 - j];
                        sortList[4 - j] = sortList[max];
                        sortList[max] = t;
                    }

                    // set middle
                    sortData[i + 2] = sortList[2];
                }
                else
                {
                    sortData[i + 2] = 0.0f;
                }
            }

            return sortData;
        }

        /**
         * 外部の波形データからのオンセット検出
         */
        public static void OnsetDetection(WaveFile waveFile,
            out List<SequencerEvent> detectedEvents,
            ProgressCallback callback = null,
            Form owner = null,
            double sensitivity = 0.92,
            double minIntervalInSecond = 0.01,
            double noiseThreshold = 0.05)
        {
            if (callback == null)
            {
                callback = delegate (float fool) { return false; };  // 中断しないダミー
            }

            // The empty list is replaced by DetectEvent's result, which is null on failure or
            // cancellation.
            detectedEvents = new List<SequencerEvent>();

            // sensitivity, limitedTime, noiseThreshold を補正
            sensitivity = MathUtils.Clamp(sensitivity, 0.0, 1.0);
            // The gap is capped at one hour.
            minIntervalInSecond = MathUtils.Clamp(minIntervalInSecond, 0.0, 3600.0);
            noiseThreshold = MathUtils.Clamp(noiseThreshold, 0.0, 1.0);

            // 60秒判定
            float[] buffer = TrimTo60Seconds(waveFile, owner);

            // The analyzer receives the frame count through the file's SampleRate, even when the
            // buffer was trimmed.
            detectedEvents = DetectEvent(buffer, waveFile.SampleRate, sensitivity, minIntervalInSecond, noiseThreshold, callback, owner);
        }
        private static List<SequencerEvent> DetectEvent(float[] data, float sampleRate,
            double sensitivity, double minIntervalInSecond, double noiseThreshold,
            ProgressCallback callback,
            Form owner)
        {
            // The frame size of 4096 and hop of 2048 are fixed; the minimum gap goes from seconds
            // to samples, so 0.05 s at 44100 Hz gives 2205.
            EventDetectionAnalysisSetting setting = new EventDetectionAnalysisSetting(
                4096,
                2048,
                sensitivity,
                (uint)(minIntervalInSecond * sampleRate),
                noiseThreshold);
            string errorMessage;
            tsugiFeatureExtractionCSharp.Event[] dataOut;

            switch (OfflineAnalyzer.GetEvents(
                data,
                out dataOut,
                setting,
                callback,
                out errorMessage))
            {
                case 0:
                    List<SequencerEvent> detectedEvents = new List<SequencerEvent>();
                    foreach (tsugiFeatureExtractionCSharp.Event e in dataOut)
                    {
                        // Event times come back in samples and are stored in milliseconds: 22050
                        // at 44100 Hz becomes 500; the event's value goes into Value1.
                        detectedEvents.Add(new SequencerEvent()
                        {
                            Time = (uint)((float)e.Time / sampleRate * 1000.0f),
                            Value1 = (float)e.Value
                        });
                    }
                    return detectedEvents;
                case 1:
                    // Invalid Parameter
                    if (owner != null)
                        GameSynthMessageBox.Show(owner, errorMessage, "Cannot use this file", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    break;

                case 2:
                    // Caceled
                    break;

                default:
                    // Unknown Error
                    if (owner != null)
                        GameSynthMessageBox.Show(owner, "An unknown error has occurred", "Error has occurred in analysis", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    break;
            }

            // Every non-success code ends here with null.
            return null;
        }

        /**
         * DownMixing
         * @param data 入力波形データ
         * @param numOfChannel チャンネル(2 or 1)
         * @return Downmixした波形データ
         */
        private static float[] DownMix(float[] data, int numOfChannel)
        {
            // Averages interleaved channels per frame: the stereo pair 0.2, 0.4 becomes 0.3.
            // Integer division drops any trailing partial frame.
            long frames = data.Length / numOfChannel;
            float[] downMixed = new float[frames];

            for (long i = 0; i < frames; ++i)
            {
                downMixed[i] = data[i * numOfChannel];
                for (long j = 1; j < numOfChannel; ++j)
                {
                    downMixed[i] += data[i * numOfChannel + j];
                }
                downMixed[i] /= numOfChannel;
            }

            return downMixed;
        }

        #endregion
    }
}
