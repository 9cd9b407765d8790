/*
 * A borderless startup window that shows a status line and a progress bar, which other threads may
 * update. It is centred on the first screen whose working area meets the saved last position.
 * Progress values set before the first paint are queued in the DisplayedStatus object and replayed
 * on that paint, with both paths locked on the same object. Maximize system commands are ignored,
 * and painting at any DPI other than 96 shows a message and kills the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth
{
    public class SplashScreen : Form
    {
        private IContainer components;
        private Label m_lblCurTask;
        private GameSynthProgressBar m_progressBar;

        /// <summary>
        /// Win32 message and command values matched in WndProc.
        /// </summary>
        private int WM_SYSCOMMAND   = 274;
        private int SC_MAXIMIZE     = 61488;

		public DisplayedStatus IsDisplayed { get; set; }

        public SplashScreen()
        {
            // Must be non-null before any caller locks on it.
            IsDisplayed = new DisplayedStatus(){ Displayed = false, PendingValues = new List<int>() };
            InitializeComponent();
            this.Text = "Starting " + Program.ApplicationName + "....";
        }

		protected override void OnLoad(EventArgs e)
		{
			// find the screen which contains the last known location
			foreach (Screen screen in Screen.AllScreens)
			{
				// When no screen intersects the last position, the designer's CenterScreen start
				// position stays in effect.
				if (screen.WorkingArea.IntersectsWith(Globals.Settings.LastPosition) == false)
				{
					continue;
				}

				this.StartPosition = FormStartPosition.Manual;

				// Set its position to the middle of current screen
				var p = new Point(0, 0);

				// Example: a 1920×1080 working area at (0,0) and a 600×450 form give a location of
				// (660,315).
				p.X = screen.WorkingArea.Left + (screen.WorkingArea.Width  / 2);
				p.Y = screen.WorkingArea.Top  + (screen.WorkingArea.Height / 2);
				p.X -= (this.Width / 2);
				p.Y -= (this.Height / 2);
				this.Location = p;

				break;
			}

			base.OnLoad(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Either axis differing from 96 ends the process, so nothing after this runs.
			if(e.Graphics.DpiX != 96 || e.Graphics.DpiY != 96)
			{
				MessageBox.Show("Please make sure that the size of the text in Windows is set to 100% (default).\nYou can check the size in the Display window of the Control Panel.", "Cannot start the program");
				System.Diagnostics.Process.GetCurrentProcess().Kill();
				return;
			}

			base.OnPaint(e);

			// Only the first paint replays the queue; values are applied in order, so the bar ends
			// on the last one.
			lock (IsDisplayed)
			{
				if (IsDisplayed != null && IsDisplayed.Displayed == false)
				{
					IsDisplayed.Displayed = true;

					if(IsDisplayed.PendingValues.Count > 0)
					{
						foreach (var val in IsDisplayed.PendingValues)
						{
							m_progressBar.Value = val;
						}
						IsDisplayed.PendingValues.Clear();
					}

				}
			}
		}

		protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SYSCOMMAND)
            {
                if (m.WParam.ToInt32() == SC_MAXIMIZE) return;
            }

            base.WndProc(ref m);
        }

        public string Status 
        {
            set
            {
                // Off the UI thread, the text is set later through BeginInvoke without waiting.
                if(!this.InvokeRequired)
                {
                    m_lblCurTask.Text = value;
                }
                else
                {
                    this.BeginInvoke((MethodInvoker)delegate()
                    {
                        m_lblCurTask.Text = value;
                    });
                }
            }
        }

        public void SetProgressInternal(int percent)
        {
			lock (IsDisplayed)
			{
				// Before the first paint, values are queued rather than shown.
				if(IsDisplayed.Displayed)
				{
					m_progressBar.Value = percent;
				}
				else
				{
					IsDisplayed.PendingValues.Add(percent);
				}
			}
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new 
					System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));

			this.m_lblCurTask  = new System.Windows.Forms.Label();
			this.m_progressBar = new GameSynthProgressBar();

			this.SuspendLayout();
			// 
			// m_lblCurTask
			// 
			this.m_lblCurTask.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_lblCurTask.Location = new System.Drawing.Point(3, 433);
			this.m_lblCurTask.Name = "m_lblCurTask";
			this.m_lblCurTask.Size = new System.Drawing.Size(594, 14);
			this.m_lblCurTask.TabIndex = 0;
			this.m_lblCurTask.Text = "label1";
			// 
			// m_progressBar
			// 
			this.m_progressBar.BarColor1 = System.Drawing.Color.Teal;
			this.m_progressBar.BarColor2 = System.Drawing.Color.Navy;
			this.m_progressBar.BarPadding = 1;
			this.m_progressBar.BorderColor = System.Drawing.Color.LightGray;
			this.m_progressBar.BorderThickness = 2;
			this.m_progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_progressBar.Location = new System.Drawing.Point(3, 413);
			this.m_progressBar.Maximum = 100;
			this.m_progressBar.Minimum = 0;
			this.m_progressBar.Name = "m_progressBar";
			this.m_progressBar.Size = new System.Drawing.Size(594, 20);
			this.m_progressBar.Style = GameSynthProgressBar.BarStyle.Gradient;
			this.m_progressBar.TabIndex = 1;
			this.m_progressBar.Value = 0;
			// 
			// SplashScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Black;
			this.BackgroundImage = GameSynth.Properties.Resources.GS_SS_Background;
			this.ClientSize = new System.Drawing.Size(600, 450);
			this.Controls.Add(this.m_progressBar);
			this.Controls.Add(this.m_lblCurTask);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SplashScreen";
			this.Padding = new System.Windows.Forms.Padding(3);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SplashScreen";
			this.ResumeLayout(false);

		}

		public class DisplayedStatus
		{
			public bool Displayed;
			public List<int> PendingValues;
		}
    }
}
