/*
 * Edits a list of values from 0 to 1 as a row of equal-width vertical bars, one per enabled entry,
 * under a name label. The panel paints the first NumberOfEnableBars entries of the list it was
 * given. A left-button press or drag sets the bar under the pointer from the pointer's height,
 * writes the value straight into that list, raises ValueChanged and repaints. Paint and mouse
 * handlers on the inner view are attached in OnLoad, together with a GUIUtils colour setup for the
 * view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace GameSynth.Controls.Editor
{
    public class GameSynthVocoderNumberListPanel : UserControl
    {
        public delegate void GameSynthVocoderNumberListPanelEventHandler(GameSynthVocoderNumberListPanel sender);

        /// <summary>
        /// Raised with the panel as sender each time a mouse event lands on a bar; the new value is
        /// already in Values.
        /// </summary>
        public event GameSynthVocoderNumberListPanelEventHandler ValueChanged;

        /// <summary>
        /// Write-only; sets how many leading list entries are drawn and editable, and repaints at
        /// once. It must not exceed the list's count, since drawing indexes the list directly.
        /// </summary>
        public int NumberOfEnableBars
        {
            set
            {
                m_numberOfEnableBars = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Returns the same list instance the constructor received, so edits are visible to whoever
        /// passed it in.
        /// </summary>
        public List<float> Values
        {
            get
            {
                return m_listValues;
            }
        }

        /// <summary>
        /// Filled in OnLoad by GUIUtils.SetColorsToSpecialModuleControls.
        /// </summary>
        private Color m_gridLineColor = Color.Transparent;

        private SolidBrush m_brushBarDisable;
        /// <summary>
        /// Translucent yellow fill below a bar's value, topped by a 2-pixel yellow line.
        /// </summary>
        private SolidBrush m_brushBarFill;
        private Pen m_penBarTop;

        private int m_numberOfEnableBars;
        private List<float> m_listValues;

        public GameSynthVocoderNumberListPanel()
        {
            InitializeComponent();

            CreateBrushesAndPens();
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// The list is kept by reference, not copied.
        /// </summary>
        public GameSynthVocoderNumberListPanel(string parameterName, int initialEnableBarCount, List<float> values)
        {
            InitializeComponent();
            m_lblName.Text = parameterName;
            m_numberOfEnableBars = initialEnableBarCount;
            m_listValues = values;

            CreateBrushesAndPens();
            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// The GDI brushes and pen are released here, when the panel is finalized.
        /// </summary>
        ~GameSynthVocoderNumberListPanel()
        {
            ReleaseBrushesAndPens();
        }

        /// <summary>
        /// Handlers go on the inner view, so mouse coordinates are relative to it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            GUIUtils.SetColorsToSpecialModuleControls(this.BackColor, out m_gridLineColor, m_pnlView);
            m_pnlView.Paint += new PaintEventHandler(m_pnlView_Paint);
            m_pnlView.MouseDown += new MouseEventHandler(m_pnlView_MouseDown);
            m_pnlView.MouseMove += new MouseEventHandler(m_pnlView_MouseMove);
            base.OnLoad(e);
        }

        private void DrawBars(Graphics g)
        {
            float barWidth = GetBarWidth();
            float left = 0.0f;
            for (int i = 0; i < m_numberOfEnableBars; i++)
            {
                RectangleF barRect = new RectangleF(left, 1, barWidth, m_pnlView.Height - 1);
                // With a 101-pixel view the bar starts at y 1 with height 100, and a value of 0.25
                // gives top = 99 × 0.75 + 1 = 75.25; 1 puts the top at y 1 and 0 at y 100, and the
                // fill runs from the top to the bottom.
                float top = (float)((barRect.Height - 1) * (1 - m_listValues[i]) + 1);
                g.FillRectangle(m_brushBarFill, barRect.Left, top, barRect.Width, barRect.Height - top);
                g.DrawLine(m_penBarTop, barRect.Left, top, barRect.Right, top);
                g.DrawRectangle(Pens.Black, barRect.X, barRect.Y - 1.0F, barRect.Width, barRect.Height + 1.0F);
                left += barWidth;
            }
        }

        /// <summary>
        /// Splits the view width evenly in floating point; a 130-pixel view with 8 bars gives 16.25
        /// pixels each.
        /// </summary>
        private float GetBarWidth()
        {
            return (float)m_pnlView.Width / (float)m_numberOfEnableBars;
        }

        private void CreateBrushesAndPens()
        {
            m_brushBarDisable = new SolidBrush(Color.FromArgb(128, Color.Black));
            m_brushBarFill = new SolidBrush(Color.FromArgb(64, Color.Yellow));
            m_penBarTop = new Pen(Color.Yellow, 2.0f);
        }

        private void ReleaseBrushesAndPens()
        {
            m_brushBarDisable.Dispose();
            m_brushBarDisable = null;
            m_brushBarFill.Dispose();
            m_brushBarFill = null;
            m_penBarTop.Dispose();
            m_penBarTop = null;
        }

        /// <summary>
        /// Only the bar's x range matters, because the hit test uses the view's vertical middle, so
        /// dragging above or below the view still edits the bar under the pointer's x.
        /// </summary>
        private void UpdateValue(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                float barWidth = GetBarWidth();
                float left = 0.0f;
                for (int i = 0; i < m_numberOfEnableBars; i++)
                {
                    RectangleF barRect = new RectangleF(left, 0, barWidth, m_pnlView.Height);
                    if (barRect.Contains(e.X, m_pnlView.Height / 2))
                    {
                        // Value is 1 minus y over the view height, clamped: with height 100, y 25
                        // gives 0.75, y -10 gives 1 and y 150 gives 0.
                        m_listValues[i] = (float)Math.Max(0, Math.Min(1, 1 - ((float)e.Y / (float)m_pnlView.Height)));
                        if (ValueChanged != null)
                        {
                            ValueChanged(this);
                        }
                        // Only the first bar containing x changes; a point right of the last bar
                        // changes nothing but still repaints.
                        break;
                    }
                    left = left + barWidth;
                }
                this.Refresh();
            }
        }

        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            DrawBars(e.Graphics);
            // The outer frame is drawn after the bars so it stays on top.
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, m_pnlView.Width - 1, m_pnlView.Height - 1);
        }

        private void m_pnlView_MouseDown(object sender, MouseEventArgs e)
        {
            this.UpdateValue(e);
        }

        /// <summary>
        /// A move edits only while the left button is held, which UpdateValue checks, so dragging
        /// across bars sets each one in turn.
        /// </summary>
        private void m_pnlView_MouseMove(object sender, MouseEventArgs e)
        {
            this.UpdateValue(e);
        }

        #region Windows Form

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Shows the parameter name, docked at the top.
        /// </summary>
        private System.Windows.Forms.Label m_lblName;
        /// <summary>
        /// Double-buffered view where the bars are drawn and edited; anchored on all sides, it
        /// stretches with the panel, whose height is fixed at 115.
        /// </summary>
        private GameSynthDoubleBufferedPanel m_pnlView;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_pnlView = new GameSynthDoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblName.Location = new System.Drawing.Point(0, 0);
            this.m_lblName.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(130, 14);
            this.m_lblName.TabIndex = 1;
            this.m_lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_pnlView
            // 
            this.m_pnlView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlView.Location = new System.Drawing.Point(0, 15);
            this.m_pnlView.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.m_pnlView.Name = "m_pnlView";
            this.m_pnlView.Size = new System.Drawing.Size(130, 100);
            this.m_pnlView.TabIndex = 2;
            // 
            // GameSynthVocoderNumberListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlView);
            this.Controls.Add(this.m_lblName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MaximumSize = new System.Drawing.Size(1000, 115);
            this.MinimumSize = new System.Drawing.Size(0, 115);
            this.Name = "GameSynthVocoderNumberListPanel";
            this.Size = new System.Drawing.Size(130, 115);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
