using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;


namespace GameSynth.Controls.Editor.HelperControl
{
    public class RetroRangePanel : UserControl
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Variables
        Dictionary<Control, float> m_dicValues;
        Dictionary<Control, string> m_dicParameterNames;
        float m_tempValue = float.MinValue;
        int m_beforeMouseYPosition = int.MinValue;
        #endregion Variables

        #region Constructors
        public RetroRangePanel()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Events
        protected override void OnLoad(EventArgs e)
        {
            m_btnRandom.Click += new EventHandler(m_btnRandom_Click);
            m_btnClear.Click += new EventHandler(m_btnClear_Click);

            SetupPanels();
            SetUpCheckBox();

            this.m_tableLayout.BackColor = Color.White;

            base.OnLoad(e);
        }

        public void ResetValuesFromPatch()
        {
            var patch = Globals.Patch as Data.RetroPatch;
            if (patch != null)
            {
                foreach (var c in m_dicParameterNames)
                {
                    m_dicValues[c.Key] = (float)patch.Parameter_GetValue(c.Value);
                    UpdatePanelBackColor(c.Key, m_dicValues[c.Key]);
                }

                this.m_chkRandomizeModurations.Checked = Convert.ToBoolean(patch.Parameter_GetValue("RandomizeModulations"));
            }
        }
        #endregion Events

        #region Methods
        private void SetupPanels()
        {
            this.m_dicParameterNames = new Dictionary<Control, string>();
            this.m_dicParameterNames.Add(m_pnlEnv1Amp, Data.RetroPatch.Modulation.AmpEnv1.ToString());
            this.m_dicParameterNames.Add(m_pnlEnv1Filter, Data.RetroPatch.Modulation.FilterEnv1.ToString());
            this.m_dicParameterNames.Add(m_pnlEnv1Pan, Data.RetroPatch.Modulation.PanEnv1.ToString());
            this.m_dicParameterNames.Add(m_pnlEnv1Pitch, Data.RetroPatch.Modulation.PitchEnv1.ToString());
            this.m_dicParameterNames.Add(m_pnlEnv2Amp, Data.RetroPatch.Modulation.AmpEnv2.ToString());
            this.m_dicParameterNames.Add(m_pnlEnv2Filter, Data.RetroPatch.Modulation.FilterEnv2.ToString());
            this.m_dicParameterNames.Add(m_pnlEnv2Pan, Data.RetroPatch.Modulation.PanEnv2.ToString());
            this.m_dicParameterNames.Add(m_pnlEnv2Pitch, Data.RetroPatch.Modulation.PitchEnv2.ToString());
            this.m_dicParameterNames.Add(m_pnlLfo1Amp, Data.RetroPatch.Modulation.AmpLfo1.ToString());
            this.m_dicParameterNames.Add(m_pnlLfo1Filter, Data.RetroPatch.Modulation.FilterLfo1.ToString());
            this.m_dicParameterNames.Add(m_pnlLfo1Pan, Data.RetroPatch.Modulation.PanLfo1.ToString());
            this.m_dicParameterNames.Add(m_pnlLfo1Pitch, Data.RetroPatch.Modulation.PitchLfo1.ToString());
            this.m_dicParameterNames.Add(m_pnlLfo2Amp, Data.RetroPatch.Modulation.AmpLfo2.ToString());
            this.m_dicParameterNames.Add(m_pnlLfo2Filter, Data.RetroPatch.Modulation.FilterLfo2.ToString());
            this.m_dicParameterNames.Add(m_pnlLfo2Pan, Data.RetroPatch.Modulation.PanLfo2.ToString());
            this.m_dicParameterNames.Add(m_pnlLfo2Pitch, Data.RetroPatch.Modulation.PitchLfo2.ToString());

            this.m_dicValues = new Dictionary<Control, float>();
            var patch = Globals.Patch as Data.RetroPatch;

            foreach (Control c in this.m_dicParameterNames.Keys.ToList())
            {
                var panel = c as GameSynthDoubleBufferedPanel;
                if (panel != null)
                {
                    panel.ChangeSelectableState(true);
                    panel.TabStop = true;
                    panel.Cursor = Cursors.SizeNS;
                    panel.GotFocus += new EventHandler(pnl_GotFocus);
                    panel.LostFocus += new EventHandler(pnl_LostFocus);
                    panel.Paint += new PaintEventHandler(pnl_Paint);
                    panel.MouseEnter += new EventHandler(pnl_MouseEnter);
                    panel.MouseLeave += new EventHandler(pnl_MouseLeave);
                    panel.MouseDown += new MouseEventHandler(pnl_MouseDown);
                    panel.MouseMove += new MouseEventHandler(pnl_MouseMove);
                    panel.PreviewKeyDown += new PreviewKeyDownEventHandler(pnl_PreviewKeyDown);

                    float value = 0f;
                    if (patch != null)
                    {
                        value = (float)patch.Parameter_GetValue(m_dicParameterNames[c]);
                    }
                    this.m_dicValues.Add(c, value);
                    SetValueToPatch(c);
                    UpdatePanelBackColor(c, value);
                }
            }
        }

        private void SetUpCheckBox()
        {
            var patch = Globals.Patch as Data.RetroPatch;
            if (patch != null)
            {
                this.m_chkRandomizeModurations.Checked = Convert.ToBoolean(patch.Parameter_GetValue("RandomizeModulations"));
            }

            this.m_chkRandomizeModurations.CheckedChanged += new EventHandler(m_chkRandomizeModurations_CheckedChanged);
        }

        private void UpdatePanelBackColor(Control ctrl, float t)
        {
            ctrl.BackColor = GUIUtils.ColorLerp(COLOR_LOWEST, COLOR_HIGHEST, t);
        }

        private void SetValueToPatch(Control ctrl)
        {
            var patch = Globals.Patch as Data.RetroPatch;
            if (patch != null)
            {
                patch.Parameter_SetValue( patch.Parameter_GetIndex(this.m_dicParameterNames[ctrl]), this.m_dicValues[ctrl]);
            }
        }
        #endregion Methods

        #region Events
        private void m_btnRandom_Click(object sender, EventArgs e)
        {
            var random = new Random();
            int max = m_dicValues.Count;
            for (int i = 0; i < max; i++)
            {
                var c = m_dicValues.Keys.ToArray()[i];
                m_dicValues[c] = (float)random.NextDouble();
                SetValueToPatch(c);
                UpdatePanelBackColor(c, m_dicValues[c]);
            }
        }

        private void m_btnClear_Click(object sender, EventArgs e)
        {
            int max = m_dicValues.Count;
            for (int i = 0; i < max; i++)
            {
                var c = m_dicValues.Keys.ToArray()[i];
                m_dicValues[c] = 0f;
                SetValueToPatch(c);
                UpdatePanelBackColor(c, m_dicValues[c]);
            }
        }

        private void pnl_GotFocus(object sender, EventArgs e)
        {
            var ctrl = sender as GameSynthDoubleBufferedPanel;
            if (ctrl != null)
            {
                ctrl.Refresh();
            }
        }

        private void pnl_LostFocus(object sender, EventArgs e)
        {
            var ctrl = sender as GameSynthDoubleBufferedPanel;
            if (ctrl != null)
            {
                ctrl.Refresh();
            }
        }

        private void pnl_Paint(object sender, PaintEventArgs e)
        {
            var ctrl = sender as GameSynthDoubleBufferedPanel;
            if (ctrl != null)
            {
                var r = ctrl.ClientRectangle;
                r.Width--;
                r.Height--;

                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;

                if (ctrl.ClientRectangle.Contains(ctrl.PointToClient(Cursor.Position)))
                {
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                }

                if (ctrl.Focused)
                {
                    using (var dottedPen = new Pen(Color.White))
                    {
                        dottedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        e.Graphics.DrawRectangle(dottedPen, r);
                    }
                }
            }
        }

        private void pnl_MouseEnter(object sender, EventArgs e)
        {
            var ctrl = sender as GameSynthDoubleBufferedPanel;
            if (ctrl != null)
            {
                ctrl.Refresh();
            }
        }

        private void pnl_MouseLeave(object sender, EventArgs e)
        {
            var ctrl = sender as GameSynthDoubleBufferedPanel;
            if (ctrl != null)
            {
                ctrl.Refresh();
            }
        }

        private void pnl_MouseDown(object sender, MouseEventArgs e)
        {
            var ctrl = sender as GameSynthDoubleBufferedPanel;
            if (ctrl != null)
            {
                ctrl.Focus();

                this.m_tempValue = this.m_dicValues[ctrl];
            }

            this.m_beforeMouseYPosition = Cursor.Position.Y;
        }

        private void pnl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var ctrl = sender as GameSynthDoubleBufferedPanel;
                if (ctrl != null)
                {
                    if (e.Y < 0)
                    {
                        this.m_dicValues[ctrl] = this.m_tempValue + (float)(Math.Abs(e.Y) / 250f);
                    }
                    else if (e.Y > ctrl.Height)
                    {
                        this.m_dicValues[ctrl] = this.m_tempValue - (float)((e.Y - ctrl.Height) / 250f);
                    }

                    this.m_dicValues[ctrl] = Math.Max(0, Math.Min(1f, this.m_dicValues[ctrl]));
                    SetValueToPatch(ctrl);
                    UpdatePanelBackColor(ctrl, this.m_dicValues[ctrl]);
                }
            }
        }

        private void pnl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl != null)
            {
                float oldValue = m_dicValues[ctrl];
                e.IsInputKey = true;
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        oldValue += 0.1f;
                        break;
                    case Keys.Down:
                        oldValue -= 0.1f;
                        break;
                    case Keys.Home:
                        oldValue = 1f;
                        break;
                    case Keys.End:
                        oldValue = 0f;
                        break;
                    default:
                        e.IsInputKey = false;
                        break;
                }
                oldValue = Math.Max(0, Math.Min(1f, oldValue));
                this.m_dicValues[ctrl] = oldValue;
                SetValueToPatch(ctrl);
                UpdatePanelBackColor(ctrl, oldValue);
            }
        }

        private void m_chkRandomizeModurations_CheckedChanged(object sender, EventArgs e)
        {
            var patch = Globals.Patch as Data.RetroPatch;
            if (patch != null)
            {
                patch.Parameter_SetValue(patch.Parameter_GetIndex("RandomizeModulations"), this.m_chkRandomizeModurations.Checked);
            }

            if (this.m_chkRandomizeModurations.MouseEnterd)
            {
                if (!this.m_chkRandomizeModurations.Checked)
                {
                    this.m_chkRandomizeModurations.Image = this.m_chkRandomizeModurations.ForeUncheckedHot;
                }
            }
        }
        #endregion Events

        #region Main
        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.m_lblEnv2 = new System.Windows.Forms.Label();
            this.m_lblLfo2 = new System.Windows.Forms.Label();
            this.m_lblEnv1 = new System.Windows.Forms.Label();
            this.m_lblPan = new System.Windows.Forms.Label();
            this.m_lblFilter = new System.Windows.Forms.Label();
            this.m_lblAmp = new System.Windows.Forms.Label();
            this.m_lblPitch = new System.Windows.Forms.Label();
            this.m_lblLfo1 = new System.Windows.Forms.Label();
            this.m_pnlLfo1Pitch = new GameSynthDoubleBufferedPanel();
            this.m_pnlLfo1Amp = new GameSynthDoubleBufferedPanel();
            this.m_pnlLfo1Filter = new GameSynthDoubleBufferedPanel();
            this.m_pnlLfo1Pan = new GameSynthDoubleBufferedPanel();
            this.m_pnlLfo2Pan = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnv1Pan = new GameSynthDoubleBufferedPanel();
            this.m_pnlLfo2Filter = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnv1Filter = new GameSynthDoubleBufferedPanel();
            this.m_pnlLfo2Amp = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnv1Amp = new GameSynthDoubleBufferedPanel();
            this.m_pnlLfo2Pitch = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnv1Pitch = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnv2Pan = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnv2Filter = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnv2Amp = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnv2Pitch = new GameSynthDoubleBufferedPanel();
            this.m_pnlButtons = new GameSynthDoubleBufferedPanel();
            this.m_chkRandomizeModurations = new GameSynthCheckBox();
            this.m_btnClear = new GameSynthButton();
            this.m_btnRandom = new GameSynthButton();
            this.m_tableLayout.SuspendLayout();
            this.m_pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayout
            // 
            this.m_tableLayout.ColumnCount = 5;
            this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 78F));
            this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tableLayout.Controls.Add(this.m_pnlLfo1Pitch, 1, 1);
            this.m_tableLayout.Controls.Add(this.m_pnlLfo1Amp, 2, 1);
            this.m_tableLayout.Controls.Add(this.m_pnlLfo1Filter, 3, 1);
            this.m_tableLayout.Controls.Add(this.m_pnlLfo1Pan, 4, 1);
            this.m_tableLayout.Controls.Add(this.m_pnlLfo2Pan, 4, 2);
            this.m_tableLayout.Controls.Add(this.m_pnlEnv1Pan, 4, 3);
            this.m_tableLayout.Controls.Add(this.m_pnlLfo2Filter, 3, 2);
            this.m_tableLayout.Controls.Add(this.m_pnlEnv1Filter, 3, 3);
            this.m_tableLayout.Controls.Add(this.m_pnlLfo2Amp, 2, 2);
            this.m_tableLayout.Controls.Add(this.m_pnlEnv1Amp, 2, 3);
            this.m_tableLayout.Controls.Add(this.m_pnlLfo2Pitch, 1, 2);
            this.m_tableLayout.Controls.Add(this.m_pnlEnv1Pitch, 1, 3);
            this.m_tableLayout.Controls.Add(this.m_pnlEnv2Pan, 4, 4);
            this.m_tableLayout.Controls.Add(this.m_pnlEnv2Filter, 3, 4);
            this.m_tableLayout.Controls.Add(this.m_pnlEnv2Amp, 2, 4);
            this.m_tableLayout.Controls.Add(this.m_pnlEnv2Pitch, 1, 4);
            this.m_tableLayout.Controls.Add(this.m_lblEnv2, 0, 4);
            this.m_tableLayout.Controls.Add(this.m_lblLfo2, 0, 2);
            this.m_tableLayout.Controls.Add(this.m_lblEnv1, 0, 3);
            this.m_tableLayout.Controls.Add(this.m_lblPan, 4, 0);
            this.m_tableLayout.Controls.Add(this.m_lblFilter, 3, 0);
            this.m_tableLayout.Controls.Add(this.m_lblAmp, 2, 0);
            this.m_tableLayout.Controls.Add(this.m_lblPitch, 1, 0);
            this.m_tableLayout.Controls.Add(this.m_lblLfo1, 0, 1);
            this.m_tableLayout.Controls.Add(this.m_pnlButtons, 0, 0);
            this.m_tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tableLayout.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_tableLayout.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.m_tableLayout.Location = new System.Drawing.Point(0, 0);
            this.m_tableLayout.Name = "m_tableLayout";
            this.m_tableLayout.RowCount = 5;
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.m_tableLayout.Size = new System.Drawing.Size(630, 488);
            this.m_tableLayout.TabIndex = 0;
            this.m_tableLayout.TabStop = true;
            // 
            // m_lblEnv2
            // 
            this.m_lblEnv2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_lblEnv2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblEnv2.ForeColor = System.Drawing.Color.White;
            this.m_lblEnv2.Location = new System.Drawing.Point(0, 374);
            this.m_lblEnv2.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblEnv2.Name = "m_lblEnv2";
            this.m_lblEnv2.Size = new System.Drawing.Size(78, 114);
            this.m_lblEnv2.TabIndex = 8;
            this.m_lblEnv2.Text = "Env 2";
            this.m_lblEnv2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblLfo2
            // 
            this.m_lblLfo2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_lblLfo2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblLfo2.ForeColor = System.Drawing.Color.White;
            this.m_lblLfo2.Location = new System.Drawing.Point(0, 148);
            this.m_lblLfo2.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblLfo2.Name = "m_lblLfo2";
            this.m_lblLfo2.Size = new System.Drawing.Size(78, 113);
            this.m_lblLfo2.TabIndex = 6;
            this.m_lblLfo2.Text = "LFO 2";
            this.m_lblLfo2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblEnv1
            // 
            this.m_lblEnv1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_lblEnv1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblEnv1.ForeColor = System.Drawing.Color.White;
            this.m_lblEnv1.Location = new System.Drawing.Point(0, 261);
            this.m_lblEnv1.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblEnv1.Name = "m_lblEnv1";
            this.m_lblEnv1.Size = new System.Drawing.Size(78, 113);
            this.m_lblEnv1.TabIndex = 7;
            this.m_lblEnv1.Text = "Env 1";
            this.m_lblEnv1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblPan
            // 
            this.m_lblPan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_lblPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblPan.ForeColor = System.Drawing.Color.White;
            this.m_lblPan.Location = new System.Drawing.Point(492, 0);
            this.m_lblPan.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblPan.Name = "m_lblPan";
            this.m_lblPan.Size = new System.Drawing.Size(138, 35);
            this.m_lblPan.TabIndex = 4;
            this.m_lblPan.Text = "Pan";
            this.m_lblPan.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_lblFilter
            // 
            this.m_lblFilter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_lblFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblFilter.ForeColor = System.Drawing.Color.White;
            this.m_lblFilter.Location = new System.Drawing.Point(354, 0);
            this.m_lblFilter.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblFilter.Name = "m_lblFilter";
            this.m_lblFilter.Size = new System.Drawing.Size(138, 35);
            this.m_lblFilter.TabIndex = 3;
            this.m_lblFilter.Text = "Filter";
            this.m_lblFilter.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_lblAmp
            // 
            this.m_lblAmp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_lblAmp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblAmp.ForeColor = System.Drawing.Color.White;
            this.m_lblAmp.Location = new System.Drawing.Point(216, 0);
            this.m_lblAmp.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblAmp.Name = "m_lblAmp";
            this.m_lblAmp.Size = new System.Drawing.Size(138, 35);
            this.m_lblAmp.TabIndex = 2;
            this.m_lblAmp.Text = "Amp";
            this.m_lblAmp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_lblPitch
            // 
            this.m_lblPitch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_lblPitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblPitch.ForeColor = System.Drawing.Color.White;
            this.m_lblPitch.Location = new System.Drawing.Point(78, 0);
            this.m_lblPitch.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblPitch.Name = "m_lblPitch";
            this.m_lblPitch.Size = new System.Drawing.Size(138, 35);
            this.m_lblPitch.TabIndex = 1;
            this.m_lblPitch.Text = "Pitch";
            this.m_lblPitch.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_lblLfo1
            // 
            this.m_lblLfo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_lblLfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblLfo1.ForeColor = System.Drawing.Color.White;
            this.m_lblLfo1.Location = new System.Drawing.Point(0, 35);
            this.m_lblLfo1.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblLfo1.Name = "m_lblLfo1";
            this.m_lblLfo1.Size = new System.Drawing.Size(78, 113);
            this.m_lblLfo1.TabIndex = 5;
            this.m_lblLfo1.Text = "LFO 1";
            this.m_lblLfo1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_pnlLfo1Pitch
            // 
            this.m_pnlLfo1Pitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo1Pitch.Location = new System.Drawing.Point(79, 36);
            this.m_pnlLfo1Pitch.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlLfo1Pitch.Name = "m_pnlLfo1Pitch";
            this.m_pnlLfo1Pitch.Size = new System.Drawing.Size(137, 112);
            this.m_pnlLfo1Pitch.TabIndex = 9;
            this.m_pnlLfo1Pitch.TabStop = true;
            // 
            // m_pnlLfo1Amp
            // 
            this.m_pnlLfo1Amp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo1Amp.Location = new System.Drawing.Point(217, 36);
            this.m_pnlLfo1Amp.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlLfo1Amp.Name = "m_pnlLfo1Amp";
            this.m_pnlLfo1Amp.Size = new System.Drawing.Size(137, 112);
            this.m_pnlLfo1Amp.TabIndex = 10;
            this.m_pnlLfo1Amp.TabStop = true;
            // 
            // m_pnlLfo1Filter
            // 
            this.m_pnlLfo1Filter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo1Filter.Location = new System.Drawing.Point(355, 36);
            this.m_pnlLfo1Filter.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlLfo1Filter.Name = "m_pnlLfo1Filter";
            this.m_pnlLfo1Filter.Size = new System.Drawing.Size(137, 112);
            this.m_pnlLfo1Filter.TabIndex = 11;
            this.m_pnlLfo1Filter.TabStop = true;
            // 
            // m_pnlLfo1Pan
            // 
            this.m_pnlLfo1Pan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo1Pan.Location = new System.Drawing.Point(493, 36);
            this.m_pnlLfo1Pan.Margin = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.m_pnlLfo1Pan.Name = "m_pnlLfo1Pan";
            this.m_pnlLfo1Pan.Size = new System.Drawing.Size(136, 112);
            this.m_pnlLfo1Pan.TabIndex = 12;
            this.m_pnlLfo1Pan.TabStop = true;
            // 
            // m_pnlLfo2Pan
            // 
            this.m_pnlLfo2Pan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo2Pan.Location = new System.Drawing.Point(493, 149);
            this.m_pnlLfo2Pan.Margin = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.m_pnlLfo2Pan.Name = "m_pnlLfo2Pan";
            this.m_pnlLfo2Pan.Size = new System.Drawing.Size(136, 112);
            this.m_pnlLfo2Pan.TabIndex = 16;
            this.m_pnlLfo2Pan.TabStop = true;
            // 
            // m_pnlEnv1Pan
            // 
            this.m_pnlEnv1Pan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnv1Pan.Location = new System.Drawing.Point(493, 262);
            this.m_pnlEnv1Pan.Margin = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.m_pnlEnv1Pan.Name = "m_pnlEnv1Pan";
            this.m_pnlEnv1Pan.Size = new System.Drawing.Size(136, 112);
            this.m_pnlEnv1Pan.TabIndex = 20;
            this.m_pnlEnv1Pan.TabStop = true;
            // 
            // m_pnlLfo2Filter
            // 
            this.m_pnlLfo2Filter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo2Filter.Location = new System.Drawing.Point(355, 149);
            this.m_pnlLfo2Filter.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlLfo2Filter.Name = "m_pnlLfo2Filter";
            this.m_pnlLfo2Filter.Size = new System.Drawing.Size(137, 112);
            this.m_pnlLfo2Filter.TabIndex = 15;
            this.m_pnlLfo2Filter.TabStop = true;
            // 
            // m_pnlEnv1Filter
            // 
            this.m_pnlEnv1Filter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnv1Filter.Location = new System.Drawing.Point(355, 262);
            this.m_pnlEnv1Filter.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlEnv1Filter.Name = "m_pnlEnv1Filter";
            this.m_pnlEnv1Filter.Size = new System.Drawing.Size(137, 112);
            this.m_pnlEnv1Filter.TabIndex = 19;
            this.m_pnlEnv1Filter.TabStop = true;
            // 
            // m_pnlLfo2Amp
            // 
            this.m_pnlLfo2Amp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo2Amp.Location = new System.Drawing.Point(217, 149);
            this.m_pnlLfo2Amp.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlLfo2Amp.Name = "m_pnlLfo2Amp";
            this.m_pnlLfo2Amp.Size = new System.Drawing.Size(137, 112);
            this.m_pnlLfo2Amp.TabIndex = 14;
            this.m_pnlLfo2Amp.TabStop = true;
            // 
            // m_pnlEnv1Amp
            // 
            this.m_pnlEnv1Amp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnv1Amp.Location = new System.Drawing.Point(217, 262);
            this.m_pnlEnv1Amp.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlEnv1Amp.Name = "m_pnlEnv1Amp";
            this.m_pnlEnv1Amp.Size = new System.Drawing.Size(137, 112);
            this.m_pnlEnv1Amp.TabIndex = 18;
            this.m_pnlEnv1Amp.TabStop = true;
            // 
            // m_pnlLfo2Pitch
            // 
            this.m_pnlLfo2Pitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLfo2Pitch.Location = new System.Drawing.Point(79, 149);
            this.m_pnlLfo2Pitch.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlLfo2Pitch.Name = "m_pnlLfo2Pitch";
            this.m_pnlLfo2Pitch.Size = new System.Drawing.Size(137, 112);
            this.m_pnlLfo2Pitch.TabIndex = 13;
            this.m_pnlLfo2Pitch.TabStop = true;
            // 
            // m_pnlEnv1Pitch
            // 
            this.m_pnlEnv1Pitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnv1Pitch.Location = new System.Drawing.Point(79, 262);
            this.m_pnlEnv1Pitch.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.m_pnlEnv1Pitch.Name = "m_pnlEnv1Pitch";
            this.m_pnlEnv1Pitch.Size = new System.Drawing.Size(137, 112);
            this.m_pnlEnv1Pitch.TabIndex = 17;
            this.m_pnlEnv1Pitch.TabStop = true;
            // 
            // m_pnlEnv2Pan
            // 
            this.m_pnlEnv2Pan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnv2Pan.Location = new System.Drawing.Point(493, 375);
            this.m_pnlEnv2Pan.Margin = new System.Windows.Forms.Padding(1);
            this.m_pnlEnv2Pan.Name = "m_pnlEnv2Pan";
            this.m_pnlEnv2Pan.Size = new System.Drawing.Size(136, 112);
            this.m_pnlEnv2Pan.TabIndex = 24;
            this.m_pnlEnv2Pan.TabStop = true;
            // 
            // m_pnlEnv2Filter
            // 
            this.m_pnlEnv2Filter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnv2Filter.Location = new System.Drawing.Point(355, 375);
            this.m_pnlEnv2Filter.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
            this.m_pnlEnv2Filter.Name = "m_pnlEnv2Filter";
            this.m_pnlEnv2Filter.Size = new System.Drawing.Size(137, 112);
            this.m_pnlEnv2Filter.TabIndex = 23;
            this.m_pnlEnv2Filter.TabStop = true;
            // 
            // m_pnlEnv2Amp
            // 
            this.m_pnlEnv2Amp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnv2Amp.Location = new System.Drawing.Point(217, 375);
            this.m_pnlEnv2Amp.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
            this.m_pnlEnv2Amp.Name = "m_pnlEnv2Amp";
            this.m_pnlEnv2Amp.Size = new System.Drawing.Size(137, 112);
            this.m_pnlEnv2Amp.TabIndex = 22;
            this.m_pnlEnv2Amp.TabStop = true;
            // 
            // m_pnlEnv2Pitch
            // 
            this.m_pnlEnv2Pitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnv2Pitch.Location = new System.Drawing.Point(79, 375);
            this.m_pnlEnv2Pitch.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
            this.m_pnlEnv2Pitch.Name = "m_pnlEnv2Pitch";
            this.m_pnlEnv2Pitch.Size = new System.Drawing.Size(137, 112);
            this.m_pnlEnv2Pitch.TabIndex = 21;
            this.m_pnlEnv2Pitch.TabStop = true;
            // 
            // m_pnlButtons
            // 
            this.m_pnlButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_pnlButtons.Controls.Add(this.m_chkRandomizeModurations);
            this.m_pnlButtons.Controls.Add(this.m_btnClear);
            this.m_pnlButtons.Controls.Add(this.m_btnRandom);
            this.m_pnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlButtons.ForeColor = System.Drawing.Color.White;
            this.m_pnlButtons.Location = new System.Drawing.Point(0, 0);
            this.m_pnlButtons.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlButtons.Name = "m_pnlButtons";
            this.m_pnlButtons.Size = new System.Drawing.Size(78, 35);
            this.m_pnlButtons.TabIndex = 0;
            // 
            // m_chkRandomizeModurations
            // 
            this.m_chkRandomizeModurations.DrawFocusedRectangle = true;
            this.m_chkRandomizeModurations.DrawText = false;
            this.m_chkRandomizeModurations.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkRandomizeModurations.ForeCheckedHot = global::GameSynth.Properties.Resources.GSCHK_RetroRandomApply_Pressed;
            this.m_chkRandomizeModurations.ForeCheckedNormal = global::GameSynth.Properties.Resources.GSCHK_RetroRandomApply_Pressed;
            this.m_chkRandomizeModurations.ForeCheckedPressed = global::GameSynth.Properties.Resources.GSCHK_RetroRandomApply_Pressed;
            this.m_chkRandomizeModurations.ForeDisabled = global::GameSynth.Properties.Resources.GSCHK_RetroRandomApply_Disabled;
            this.m_chkRandomizeModurations.ForeUncheckedHot = global::GameSynth.Properties.Resources.GSCHK_RetroRandomApply_Hot;
            this.m_chkRandomizeModurations.ForeUncheckedNormal = global::GameSynth.Properties.Resources.GSCHK_RetroRandomApply_Normal;
            this.m_chkRandomizeModurations.ForeUncheckedPressed = global::GameSynth.Properties.Resources.GSCHK_RetroRandomApply_Pressed;
            this.m_chkRandomizeModurations.Image = global::GameSynth.Properties.Resources.GSCHK_RetroRandomApply_Normal;
            this.m_chkRandomizeModurations.Location = new System.Drawing.Point(52, 9);
            this.m_chkRandomizeModurations.Margin = new System.Windows.Forms.Padding(0);
            this.m_chkRandomizeModurations.Name = "m_chkRandomizeModurations";
            this.m_chkRandomizeModurations.Size = new System.Drawing.Size(26, 26);
            this.m_chkRandomizeModurations.TabIndex = 2;
            this.m_chkRandomizeModurations.Text = "gameSynthCheckBox1";
            this.m_chkRandomizeModurations.UseVisualStyleBackColor = true;
            // 
            // m_btnClear
            // 
            this.m_btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClear.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClear.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnClear.ForeDisabledImage = global::GameSynth.Properties.Resources.GSWP_Clear_Disabled;
            this.m_btnClear.ForeHotImage = global::GameSynth.Properties.Resources.GSWP_Clear_Hot;
            this.m_btnClear.ForeNomalImage = global::GameSynth.Properties.Resources.GSWP_Clear_Normal;
            this.m_btnClear.ForePressedImage = global::GameSynth.Properties.Resources.GSWP_Clear_Pressed;
            this.m_btnClear.Image = global::GameSynth.Properties.Resources.GSWP_Clear_Normal;
            this.m_btnClear.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnClear.Location = new System.Drawing.Point(26, 9);
            this.m_btnClear.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Size = new System.Drawing.Size(26, 26);
            this.m_btnClear.TabIndex = 1;
            this.m_btnClear.Text = "gameSynthButton1";
            this.m_btnClear.UseVisualStyleBackColor = true;
            // 
            // m_btnRandom
            // 
            this.m_btnRandom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnRandom.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRandom.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnRandom.ForeDisabledImage = global::GameSynth.Properties.Resources.GSWP_Random_Disabled;
            this.m_btnRandom.ForeHotImage = global::GameSynth.Properties.Resources.GSWP_Random_Hot;
            this.m_btnRandom.ForeNomalImage = global::GameSynth.Properties.Resources.GSWP_Random_Normal;
            this.m_btnRandom.ForePressedImage = global::GameSynth.Properties.Resources.GSWP_Random_Pressed;
            this.m_btnRandom.Image = global::GameSynth.Properties.Resources.GSWP_Random_Normal;
            this.m_btnRandom.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRandom.Location = new System.Drawing.Point(0, 9);
            this.m_btnRandom.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnRandom.Name = "m_btnRandom";
            this.m_btnRandom.Size = new System.Drawing.Size(26, 26);
            this.m_btnRandom.TabIndex = 0;
            this.m_btnRandom.Text = "gameSynthButton1";
            this.m_btnRandom.UseVisualStyleBackColor = true;
            // 
            // RetroRangePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_tableLayout);
            this.DoubleBuffered = true;
            this.Name = "RetroRangePanel";
            this.Size = new System.Drawing.Size(630, 488);
            this.m_tableLayout.ResumeLayout(false);
            this.m_pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_tableLayout;
        private System.Windows.Forms.Label m_lblPitch;
        private System.Windows.Forms.Label m_lblAmp;
        private System.Windows.Forms.Label m_lblFilter;
        private System.Windows.Forms.Label m_lblPan;
        private GameSynthButton m_btnRandom;
        private System.Windows.Forms.Label m_lblEnv2;
        private System.Windows.Forms.Label m_lblLfo1;
        private System.Windows.Forms.Label m_lblLfo2;
        private System.Windows.Forms.Label m_lblEnv1;
        private GameSynthDoubleBufferedPanel m_pnlLfo1Pitch;
        private GameSynthDoubleBufferedPanel m_pnlLfo2Pitch;
        private GameSynthDoubleBufferedPanel m_pnlLfo1Pan;
        private GameSynthDoubleBufferedPanel m_pnlLfo1Filter;
        private GameSynthDoubleBufferedPanel m_pnlLfo1Amp;
        private GameSynthDoubleBufferedPanel m_pnlLfo2Pan;
        private GameSynthDoubleBufferedPanel m_pnlLfo2Filter;
        private GameSynthDoubleBufferedPanel m_pnlLfo2Amp;
        private GameSynthDoubleBufferedPanel m_pnlEnv2Pitch;
        private GameSynthDoubleBufferedPanel m_pnlEnv2Amp;
        private GameSynthDoubleBufferedPanel m_pnlEnv2Filter;
        private GameSynthDoubleBufferedPanel m_pnlEnv2Pan;
        private GameSynthDoubleBufferedPanel m_pnlEnv1Pitch;
        private GameSynthDoubleBufferedPanel m_pnlEnv1Amp;
        private GameSynthDoubleBufferedPanel m_pnlEnv1Filter;
        private GameSynthDoubleBufferedPanel m_pnlEnv1Pan;
        private GameSynthDoubleBufferedPanel m_pnlButtons;
        private GameSynthButton m_btnClear;
        private GameSynthCheckBox m_chkRandomizeModurations;

        #region 変数
        public static readonly Color COLOR_LOWEST = Color.FromArgb(43, 47, 50);
        public static readonly Color COLOR_HIGHEST = SystemColors.ControlLight;
        #endregion 変数

        #endregion
    }
}
