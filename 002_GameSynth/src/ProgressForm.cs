/*
 * A progress dialog that runs a Worker on a BackgroundWorker and shows report lines, elapsed time
 * and a percentage bar. Before the form loads, callers set Reports (one label row is built per
 * entry), DisplayTime and EnableVisiblityTimer, which CreateControls reads in OnLoad. They also
 * set WorkerObject, which DoWork calls once the form is shown. The worker receives the form itself
 * and pushes progress through Update or OnUpdateProgress, which marshal PercentMethod onto the UI
 * thread. When the worker returns, RunWorkerCompleted stops the timers and closes the form;
 * Aborted, Failed and SuspendByCancelWindow tell the caller how it ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GameSynth.Controls;

namespace GameSynth
{
    /// <summary>
    /// 進捗表示用のフォーム.
    /// </summary>
    public partial class ProgressForm : GameSynthFormBase
    {
        #region Delegates
        /// <summary>
        /// 進行度合をフォームに反映するデリゲート.
        /// </summary>
        public delegate void PercentUpdate();
        #endregion Delegates

        #region Variables
        /// <summary>
        /// 表示までの時間(ミリ秒).
        /// </summary>
        private uint FormDelayMilliseconds = 1000;

        /// <summary>
        /// 経過時間を表示するか.
        /// </summary>
        private bool m_bDisplayTime = true;
        /// <summary>
        /// 進行度合の文字列を持ち、一括で実際のコントロールに反映する為のデリゲート.
        /// </summary>
        public PercentUpdate PercentDelegate;
        /// <summary>
        /// 中止されたか.
        /// </summary>
        private bool m_bAborted = false;
        /// <summary>
        /// 失敗したか.
        /// </summary>
        private bool m_bFailed = false;
        /// <summary>
        /// 進行度.
        /// </summary>
        private ushort m_percentage;
        /// <summary>
        /// 経過時間を内部的に格納しておく変数(ミリ秒).
        /// </summary>
        private uint m_time;
        /// <summary>
        /// 処理開始直前のTickCountの値.
        /// </summary>
        private int m_beforeTickCount;
        /// <summary>
        /// 経過時間を計測するタイマー.
        /// </summary>
        private HiPerfTimer m_timer = new HiPerfTimer();
        /// <summary>
        /// 処理概要の文字(メッセージ)のリスト.
        /// </summary>
        private List<string> m_reports = new List<string>();
        /// <summary>
        /// 処理概要の文字のリスト.
        /// </summary>
        private List<string> m_reportTexts = new List<string>();
        /// <summary>
        /// 処理概要の文字を表示するラベルのリスト.
        /// </summary>
        private List<Label> m_reportLabels = new List<Label>();
        /// <summary>
        /// 経過時間を表示するラベル.
        /// </summary>
        private Label m_lblTime;
        /// <summary>
        /// 進行度合を表示するラベル.
        /// </summary>
        private Label m_lblPercentage;
        /// <summary>
        /// 進行度合を表示するプログレスバー.
        /// </summary>
        private cylerelProgressBar m_progressBar;
        /// <summary>
        /// 中止ボタン
        /// </summary>
        private GameSynthButton m_btnCancel;
        /// <summary>
        /// 実行するワーカーオブジェクト.
        /// </summary>
        private Worker m_worker;
        /// <summary>
        /// ウィンドウの表示までに数秒の遅延を設けるか.
        /// </summary>
        private bool m_bEnableVisiblityTimer;
        /// <summary>
        /// 処理をキャンセルするためのオブジェクト.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;
        #endregion Variables

        #region Properties

        /// <summary>
        /// 失敗したか.
        /// </summary>
        public bool Failed
        {
            get
            {
                return m_bFailed;
            }
            set
            {
                m_bFailed = value;
            }
        }

        /// <summary>
        /// 中止されたか.
        /// </summary>
        public bool Aborted
        {
            get
            {
                return m_bAborted;
            }
        }

        /// <summary>
        /// 処理概要の文字のリスト.
        /// </summary>
        public List<string> Reports
        {
            get
            {
                return m_reports;
            }
            set
            {
                m_reports = value;
            }
        }

        /// <summary>
        /// 経過時間を表示するか.
        /// </summary>
        public bool DisplayTime
        {
            get
            {
                return m_bDisplayTime;
            }
            set
            {
                m_bDisplayTime = value;
            }
        }

        /// <summary>
        /// 実行するワーカーオブジェクト.
        /// </summary>
        public Worker WorkerObject
        {
            get
            {
                return m_worker;
            }
            set
            {
                m_worker = value;
            }
        }

        /// <summary>
        /// ウィンドウの表示までに数秒の遅延を設けるか.
        /// </summary>
        public bool EnableVisiblityTimer
        {
            get
            {
                return m_bEnableVisiblityTimer;
            }
            set
            {
                m_bEnableVisiblityTimer = value;
            }
        }
        /// <summary>
        /// 処理をキャンセルするためのオブジェクト.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return this.m_cancellationTokenSource;
            }
            set
            {
                this.m_cancellationTokenSource = value;
            }
        } 

        /// <summary>
        /// キャンセルウィンドウが原因の実行を停止
        /// </summary>
        public bool SuspendByCancelWindow { get; private set; }

        #endregion Properties

        #region Constructors
		/// <summary>
        /// コンストラクタ.
        /// </summary>
        public ProgressForm()
		{
			InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
            this.m_backgroundWorker.WorkerSupportsCancellation = true;

            this.m_percentage = 0;

			// Kept as a field so that the single delegate instance can be passed to Invoke on
			// every progress update.
			PercentDelegate = new PercentUpdate(PercentMethod);
        }
        #endregion Constructors

        #region OverrideMethods
        /// <summary>
        /// ロードイベント
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnLoad(EventArgs e)
        {
            // The controls are built here rather than in the constructor, so settings made between
            // construction and Show take effect.
            CreateControls();

            base.OnLoad(e);
        }

        /// <summary>
        /// 表示時のイベント
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // 経過時間の計測を開始
            this.m_beforeTickCount = Environment.TickCount;
            // Timing and the worker start only after the form is shown, so every label and the bar
            // exist before the first progress update reaches PercentMethod.
            this.m_timer.Start();
            // 表示用タイマーを動作開始
            this.m_visibleTimer.Start();

            // ワーカーを実行
            this.m_backgroundWorker.RunWorkerAsync();
        }

		#endregion OverrideMethods

        #region Methods

        /// <summary>
		/// 今までに設定してきた文字列を、フォームに反映する.
		/// </summary>
		public void PercentMethod()
		{
            // The loop bound is the number of report names. m_reportLabels and m_reportTexts were
            // filled with one entry per name in CreateControls, so all three lists share indices.
            for (int i = 0; i < this.m_reports.Count; i++)
            {
                this.m_reportLabels[i].Text = m_reportTexts[i];

                // A value label that runs past the window edge is shortened by the overflow. For
                // example, Right 560 on a 541 px window gives diff = 560 - 541 + 6 = 25 px to
                // trim.
                if (this.m_reportLabels[i].Right >= this.Width)
                {
                    // true : (ラベルの右端-ウィンドウ右端) + 6(余白)
                    int diff = this.m_reportLabels[i].Right - this.Width + 6;
                    try
                    {
                        // Whether or not the text is a rooted path, it is shortened from the end.
                        // IsPathRooted can throw ArgumentException on a string with invalid path
                        // characters, and the catch below covers that case.
                        if (Path.IsPathRooted(this.m_reportTexts[i]))
                        {
                            this.m_reportLabels[i].Text = this.GetEndEllipsisString(this.m_reportLabels[i].Text, this.m_reportLabels[i].Font, diff);
                        }
                        else
                        {
                            this.m_reportLabels[i].Text = this.GetEndEllipsisString(this.m_reportLabels[i].Text, this.m_reportLabels[i].Font, diff);
                        }
                    }
                    catch (ArgumentException)
                    {
                        this.m_reportLabels[i].Text = this.GetEndEllipsisString(this.m_reportLabels[i].Text, this.m_reportLabels[i].Font, diff);
                    }
                }
            }

            this.m_lblPercentage.Text = m_percentage + " %";

            // The bar's range is 0 to 1000, so a percentage of 37 becomes 370.
            int barPercentage = m_percentage * 10;   // Value: 0 ～ 1000
            this.m_progressBar.Value = barPercentage;
		}

        /// <summary>
        /// 進行度合の更新イベント.
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        public void OnUpdateProgress(object sender, ProgressUpdateEventArgs e)
        {
            // The result is truncated toward zero, so 3 of 8 tasks gives 37.5, stored as 37.
            ushort percent = (ushort)((float)(e.NumTasks) * 100F / e.TotalTasks);
            // The array's initial contents are overwritten at once. Slot 0 carries the task name
            // and slot 1 the file name, so Reports must hold at least two entries for these to
            // fit.
            string[] strings = new string[]{"task", "file"};
            strings[0] = e.Task;
            strings[1] = e.Filename;

            Update(strings, percent);
        }
        
        /// <summary>
        /// 進行状況を更新する
        /// </summary>
        /// <param name="reports">処理概要の文字のリスト</param>
        /// <param name="percentage">進行度</param>
        public void Update(string[] reports, ushort percentage)
        {
            // Each entry lands in the report slot of the same index, so reports must not be longer
            // than the Reports list used when the controls were built, or the indexer throws.
            for (int i = 0; i < reports.Length; i++)
            {
                this.m_reportTexts[i] = reports[i];
            }

            m_percentage = percentage;
            // This calls the progress handler directly rather than through
            // BackgroundWorker.ReportProgress. The null event data is never read, because the
            // handler only invokes PercentDelegate.
            this.m_backgroundWorker_ProgressChanged(this, null);
        }

        /// <summary>
        /// 文字列の中央部分を省略する
        /// </summary>
        /// <param name="target">対象の文字列</param>
        /// <param name="font">フォント</param>
        /// <param name="diff">ラベルの右端から、ウィンドウの右端までの距離</param>
        /// <returns>省略した文字列</returns>
        private string GetPathEllipsisString(string target, Font font, int diff)
        {
            // The goal width is the current rendered width minus the overflow, and the loop keeps
            // going until the text measures strictly narrower than that.
            Size s = TextRenderer.MeasureText(target, font);
            int width = s.Width - diff;

            string texts = target;
            // On each pass the previous "..." is stripped, the character at the middle index is
            // dropped, and "..." is inserted there. For example, "abcdef" becomes "abc...ef", then
            // "ab...ef".
            do
            {
                if (texts.Contains("..."))
                {
                    texts = texts.Replace("...", string.Empty);
                }

                // 文字を消すインデックス
                int removeIndex = texts.Length / 2;
                texts = texts.Remove(removeIndex, 1);
                texts = texts.Insert(removeIndex, "...");

                s = TextRenderer.MeasureText(texts, font);
            } while (s.Width >= width);

            return texts;
        }

        /// <summary>
        /// 文字列の最後部分を省略する
        /// </summary>
        /// <param name="target">対象の文字列</param>
        /// <param name="font">フォント</param>
        /// <param name="diff">ラベルの右端から、ウィンドウの右端までの距離</param>
        /// <returns>省略した文字列</returns>
        private string GetEndEllipsisString(string target, Font font, int diff)
        {
            // The same width goal as the middle variant applies, but characters are removed from
            // the end.
            Size s = TextRenderer.MeasureText(target, font);
            int width = s.Width - diff;

            string texts = target;
            do
            {
                if (texts.Contains("..."))
                {
                    // Remove with a single index cuts everything from the last "..." onward,
                    // leaving the bare text before one more character is dropped.
                    texts = texts.Remove(texts.LastIndexOf("..."));
                }

                // One character is removed per pass, so the text shrinks by one character plus a
                // fresh "..." until it fits.
                texts = texts.Remove(texts.Length - 1);
                texts += "...";

                s = TextRenderer.MeasureText(texts, font);
            } while (s.Width >= width);

            return texts;
        }

        /// <summary>
        /// コントロールを作成する
        /// </summary>
        private void CreateControls()
        {
            // Rows are laid out top to bottom, 20 px apart, starting at y = 30. For example, two
            // reports plus Time fill rows 30, 50 and 70, leaving offsetY at 90; the extra 10 puts
            // the bar at y = 100 and the cancel button at y = 135.
            int offsetX = 10;
            int offsetY = 30;

            foreach (string str in this.m_reports)
            {
                // The caption shows the report name with a colon, and its value label sits
                // immediately to its right. Only the value label is kept for later updates.
                Label l = this.AddLabel(offsetX, offsetY, str + ":");
                Label t = this.AddLabel(offsetX + l.Width, offsetY, "---");

                this.m_reportLabels.Add(t);
                // Every value starts as "---" until the first Update replaces it.
                this.m_reportTexts.Add("---");

                offsetY += 20;
            }

            if (this.m_bDisplayTime)
            {
                Label l = this.AddLabel(offsetX, offsetY, "Time:");
                // m_lblTime is assigned only when DisplayTime is true, which is why the timer tick
                // checks it for null.
                m_lblTime = this.AddLabel(offsetX + l.Width, offsetY, "---");
                offsetY += 20;
            }

            offsetY += 10;

            m_progressBar = new cylerelProgressBar();
            m_progressBar.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            m_progressBar.Location = new System.Drawing.Point(12, offsetY);
            m_progressBar.Name = "m_progressBar";
            m_progressBar.Size = new System.Drawing.Size(467, 18);
            m_progressBar.TabIndex = 3;
            m_progressBar.Minimum = 0;
            // A maximum of 1000 matches the scaling by 10 in PercentMethod.
            m_progressBar.Maximum = 1000;
            m_progressBar.BarColor1 = Color.FromArgb(252, 255, 6);
            this.Controls.Add(m_progressBar);

            m_lblPercentage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_lblPercentage.AutoSize = false;
            m_lblPercentage.Location = new System.Drawing.Point(485, offsetY + 1);
            // Only the control's name differs from the field name; nothing else in this form looks
            // the control up by name.
            m_lblPercentage.Name = "m_labelPercentage";
            m_lblPercentage.Size = new System.Drawing.Size(39, 13);
            m_lblPercentage.TabIndex = 4;
            m_lblPercentage.Text = "0 %";
            m_lblPercentage.ForeColor = this.ForeColor;
            m_lblPercentage.Font = this.Font;
            Controls.Add(m_lblPercentage);
            offsetY += 35;

            this.m_btnCancel.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            m_btnCancel.Location = new System.Drawing.Point(233, offsetY);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(75, 23);
            m_btnCancel.TabIndex = 6;
            m_btnCancel.Kind = GameSynthButton.ButtonKind.Cancel;
            m_btnCancel.Click += new EventHandler(m_btnCancel_Click);
            Controls.Add(m_btnCancel);

            // フォームの最大サイズをボタンの右下より50px大きくする
            this.MaximumSize = new Size(1000, m_btnCancel.Bottom + 50);

            // 閉じるボタンの右下の座標にウィンドウサイズを調整
            this.ClientSize = new Size(
                541,
                this.m_btnCancel.Bottom + 12);

            // The delay is 1000 ms. If the worker finishes sooner, RunWorkerCompleted closes the
            // form while it is still transparent, so short jobs never appear.
            this.m_initialDelayTimer.Interval = (int)FormDelayMilliseconds;
            if (this.m_bEnableVisiblityTimer)
            {
                this.Opacity = 0;
                this.m_initialDelayTimer.Enabled = true;
            }
        }

        /// <summary>
        /// 文字列を左端に設定するラベルをフォームに追加する.
        /// </summary>
        /// <param name="offsetX">X座標</param>
        /// <param name="offsetY">Y座標</param>
        /// <param name="text">文字列</param>
        private Label AddLabel(int offsetX, int offsetY, string text)
        {
            System.Windows.Forms.Label l = new System.Windows.Forms.Label();

            l.AutoSize = true;
            l.Location = new System.Drawing.Point(offsetX, offsetY);
            l.Name = "label";
            l.Size = new System.Drawing.Size(350, 13);
            l.TabIndex = 2;
            l.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            l.Text = text;
            l.ForeColor = this.ForeColor;
            l.Font = this.Font;

            this.Controls.Add(l);
            return l;
        }
        #endregion Methods

        #region Events

        /// <summary>
        /// 中止ボタン操作時のイベントメソッド.
        /// ユーザにより処理の中止が要求される.
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // This flag stays true only while the confirmation box is open, so other code can tell
            // that the run is paused by this prompt.
            this.SuspendByCancelWindow = true;
            if (GameSynthMessageBox.Show(
                    this, "Are you sure you want to abort this operation ?",
                    "GameSynth",
                    GameSynthMessageBox.Buttons.OkCancel,
                    GameSynthMessageBox.Types.Question) == DialogResult.OK)
            {
                // ワーカーのキャンセル処理
                if (this.m_cancellationTokenSource != null)
                {
                    // Passing true makes the first exception thrown by a registered cancellation
                    // callback propagate immediately out of Cancel.
                    this.m_cancellationTokenSource.Cancel(true);
                }
                // CancelAsync only sets CancellationPending. The form stays open until the worker
                // returns and RunWorkerCompleted closes it.
                this.m_backgroundWorker.CancelAsync();

                this.m_bAborted = true; // 完了処理を行わない
            }
            this.SuspendByCancelWindow = false;
        }

        /// <summary>
        /// m_backgroundWorkerのRunWorkerAsyncで呼ばれ、ワーカーの処理を実行するメソッド.
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void m_backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a thread-pool thread. An exception thrown here reaches
            // RunWorkerCompleted as e.Error.
            this.m_worker.Process(this);
        }

        /// <summary>
		/// 進捗度合をフォームに反映させるイベントメソッド.
		/// Invokeで進捗用のデリゲートを実行.
		/// </summary>
		/// <param name="sender">オブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void m_backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// Invoke runs PercentMethod on the UI thread and blocks the caller until it
				// finishes. Any exception, including one raised while the form is closing, is
				// swallowed.
				this.Invoke(PercentDelegate);
			}
			catch
			{
			}
		}

        /// <summary>
        /// ワーカーが作業を完了したときに発生するイベント.
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void m_backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag is only ever set to true here, never cleared, so a value of true set
            // earlier by a caller through Failed survives a successful run.
            if (e.Error != null)
            {
                this.m_bFailed = true;
            }
            this.m_visibleTimer.Stop();
            this.m_timer.Stop();
            // フォームを閉じる
            this.Close();
        }

        /// <summary>
        /// 経過時間の表示を更新するイベント
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void m_visibleTimer_Tick(object sender, EventArgs e)
        {
            // 表示を更新
            this.m_time += (uint)(Environment.TickCount - this.m_beforeTickCount);
            // Subtracting tick counts in int and casting to uint still yields the correct elapsed
            // time when TickCount wraps around between ticks.
            TimeSpan ts = TimeSpan.FromMilliseconds(this.m_time);
            if (this.m_lblTime != null)
            {
                // The format is hours:minutes:seconds:milliseconds, so 83,456 ms shows as
                // 00:01:23:456. Whole days are not included in the hours field.
                this.m_lblTime.Text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D3}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);
            }

            // 前回取得した時間を更新
            this.m_beforeTickCount = Environment.TickCount;
        }

        /// <summary>
        /// ウィンドウの表示までの初期ディレイ
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void m_initialDelayTimer_Tick(object sender, EventArgs e)
        {
            // The timer is disabled on its first tick, so the fade-in happens only once.
            this.m_initialDelayTimer.Enabled = false;

            if (this.m_bEnableVisiblityTimer)
            {
                // This undoes the transparency set in CreateControls so the window becomes
                // visible.
                this.Opacity = 100;
            }
        }
        #endregion Events
    }
}
