/*
 * Shows the amplitude envelope of a WAV file as a filled column graph inside a user control. A
 * file dropped on the control, or a path passed to AnalyzeEnvelope, is read through WaveFile and
 * normalized. AmplitudeEnvelope.Extract then reduces it to an envelope, which is normalized again
 * and handed to the current WhooshPatch when there is one. Render draws the background and the
 * envelope once into an off-screen bitmap, and OnPaint only copies that bitmap. So a change to the
 * envelope, the colors or the size becomes visible only after ForceRedraw or AnalyzeEnvelope
 * rebuilds the bitmap. The background comes from the RenderBackground event, from BackgroundImage,
 * or from a two-color gradient.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GameSynth.DSP;
using GameSynth.Data;



namespace GameSynth.Controls
{
    public class EnvelopeDisplay : UserControl
    {
        private Color m_edgeColor = Color.Black;
        private Color m_signalColor1 = Color.Aqua;
        private Color m_signalColor2 = Color.Aqua;
        private Color m_backColor1 = Color.LightSteelBlue;
        private Color m_backColor2 = Color.LightSlateGray;
        private float m_backAngle = 90;

        /// <summary>
        /// Envelope samples set by AnalyzeEnvelope or by the Envelope property. Null means Render
        /// paints only the background.
        /// </summary>
        private float[] m_envelope = null;
        /// <summary>
        /// Cached picture that OnPaint copies to the screen; only Render produces it, and while it
        /// is null OnPaint draws nothing from it.
        /// </summary>
        private Bitmap m_bitmap = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// When a handler is attached it replaces the built-in background completely. The handler
        /// draws onto the bitmap's Graphics, which covers Width by Height, before any envelope is
        /// drawn over it.
        /// </summary>
        public event EnvelopeDisplayRenderBackgroundEventHandler RenderBackground;
        public delegate void EnvelopeDisplayRenderBackgroundEventHandler(EnvelopeDisplay sender, Graphics g);

        public EnvelopeDisplay()
        {
            InitializeComponent();
            GridHorizontalLineCount = 1;
            GridVerticalLineCount = 1;
            SkipOnDragDropMethod = false;
        }

        #region Methods
            
            /// <summary>
            /// Offers a copy effect only when exactly one file is dragged and its extension is .wav
            /// in any letter case. In every other case the effect is left as it arrived.
            /// </summary>
            protected override void OnDragEnter(DragEventArgs e)
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
                {
                    string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (files != null && files.Length == 1 && Path.GetExtension(files[0]).ToUpper() == ".WAV")
                    {
                        // Masking with AllowedEffect yields None when the drag source does not
                        // permit copying.
                        e.Effect = e.AllowedEffect & DragDropEffects.Copy;
                    }
                }
                base.OnDragEnter(e);
            }

            /// <summary>
            /// The extension check is made only in OnDragEnter; here any single dropped path goes
            /// to AnalyzeEnvelope. When SkipOnDragDropMethod is set, the owner handles the drop
            /// through the DragDrop event that the base call raises.
            /// </summary>
            protected override void OnDragDrop(DragEventArgs e)
            {
                if (!(SkipOnDragDropMethod) && e.Data.GetDataPresent(DataFormats.FileDrop) == true)
                {
                    string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (files != null && files.Length == 1)
                    {                        
                        AnalyzeEnvelope(files[0]);
                    }
                }
                base.OnDragDrop(e);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // The bitmap already holds the background and the envelope at control size, so
                // painting is a single copy at the origin.
                if (m_bitmap != null)
                {
                    e.Graphics.DrawImage(m_bitmap, 0, 0);
                }
                base.OnPaint(e);
            }

            public void ForceRedraw()
            {
                // Rebuilds the picture from the current envelope at the current control size,
                // which is needed after Envelope, colors or size change. Render receives a fixed
                // rate of 44100 here.
                m_bitmap = Render(m_envelope, 44100f);

                Refresh();
            }

            /// <summary>
            /// Returns true after clearing or after a successful load, and false when the file
            /// cannot be read. On failure an error box is shown and the previous envelope and
            /// picture stay as they were.
            /// </summary>
            public bool AnalyzeEnvelope(string path)
            {
                // A null or empty path clears the display: the envelope is dropped, and Render,
                // given null data, paints only the background. The patch's envelope model is not
                // touched in this case.
                if (path == null || path == string.Empty)
                {
                    if (m_bitmap != null)
                    {
                        m_bitmap.Dispose();                        
                    }
                    m_bitmap = null;
                    m_envelope = null;

                    m_bitmap = Render(m_envelope, 0);

                    Refresh();

                    return true;
                }

                WaveFile wavFile = new WaveFile(path);
                if (wavFile.ReadAll() != WaveFile.Result.Success)
                {                    
                    GameSynthMessageBox.Show(Globals.MainForm, 
                         wavFile.GetLastResultText(), "Error",
                         GameSynthMessageBox.Buttons.Ok,
                         GameSynthMessageBox.Types.Error);
                    Refresh();
                    return false;
                }
                // The wait cursor covers the analysis and rendering below and is set back to the
                // default only at the end of the successful path.
                Cursor = Cursors.WaitCursor;
                
                // The raw samples are normalized before extraction. The envelope is normalized
                // again because Render scales each value directly by the control height.
                Converter.Normalize(wavFile.Data);
                m_envelope = AmplitudeEnvelope.Extract(
                    wavFile.Data, wavFile.SampleRate,
                    0.020f, 0.100f);
                Converter.Normalize(m_envelope);

                m_bitmap = Render(m_envelope, wavFile.SampleRate);

                Refresh();

                // Only a WhooshPatch takes the result. It receives the same array instance that
                // this control keeps, together with the source path.
                WhooshPatch patch = Globals.Patch as WhooshPatch;
                if (patch != null)
                {
                    patch.EnvelopeModel.EnvelopeSourceFile = path;
                    patch.EnvelopeModel.EnvelopeSignal = m_envelope;
                }

                Cursor = Cursors.Default;
                return true;
            }

            /// <summary>
            /// Builds a new bitmap of the control's current size, painting the background first. If
            /// data is not null, it then draws one vertical column per pixel of width. SignalPeaks
            /// reduces the data to a minimum and a maximum per column, and the larger magnitude of
            /// the two sets that column's height.
            /// </summary>
            private Bitmap Render(float[] data, float sampleRate)
            {
                Bitmap ret = new Bitmap(Width, Height);
                Graphics g = Graphics.FromImage(ret);
                Rectangle clipRect = new Rectangle(0, 0, Width, Height);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                    
                // Render background
                if (RenderBackground != null)
                {
                    RenderBackground(this, g);
                }
                else if (BackgroundImage != null)
                {
                    // The image is drawn over the parent's back color when there is a parent, so
                    // transparent parts of the image show the surrounding color.
                    if (Parent != null)
                    {
                        g.Clear(Parent.BackColor);
                    }
                    else
                    {
                        g.Clear(BackColor);
                    }
                    g.DrawImage(BackgroundImage, 0, 0, Width, Height);
                }
                else
                {
                    // Default background: BackColor1 blends into BackColor2 at an angle of
                    // BackAngle degrees across the whole control.
                    LinearGradientBrush backBrush = new LinearGradientBrush(clipRect, BackColor1, BackColor2, BackAngle);
                    g.FillRectangle(backBrush, clipRect);
                    backBrush.Dispose();
                }


                // Render signal
                if (data == null)
                {
                    // With no data, the returned bitmap holds only the background.
                    g.Dispose();
                    return ret;
                }


                // Setup
                uint start = 0;
                uint end = (uint)(data.Length - 1);
                // start and end span the whole array and are passed by reference, so SignalPeaks
                // can adjust them.
                SignalPeaks peaks = new SignalPeaks(new Signal(data, sampleRate), (uint)clipRect.Width, ref start, ref end);
                uint lineCount = (uint)peaks.Min.Length;

                if (peaks.Min.Length == lineCount)
                {
                    // The rendering part
                    Point[] topLine = new Point[lineCount];
                    Point[] bottomLine = new Point[lineCount];

                    for (int i = 0; i < lineCount; i++)
                    {
                        // make line
                        float val = (float)Math.Max(Math.Abs(peaks.Min[i]), Math.Abs(peaks.Max[i]));
                        topLine[i].X = bottomLine[i].X = clipRect.Left + i;
                        topLine[i].Y = clipRect.Bottom - 1;
                        // Columns grow upward from the bottom row. For example, with Height 138
                        // and val 0.5, the column top is at 137 - (int)(0.5 * 137) = 69.
                        bottomLine[i].Y = ((clipRect.Bottom - 1) - (int)(val * (clipRect.Height - 1)));
                        
                        // draw gradient line
                        LinearGradientBrush lineBrush = new LinearGradientBrush(new Point(clipRect.Width / 2, 0), new Point(clipRect.Width / 2, clipRect.Height - 1), SignalColor1, SignalColor2);
                        // The brush's gradient spans the full control height rather than the
                        // single column. So a given row has the same color in every column, and
                        // short columns show only the SignalColor2 end.
                        Pen linePen = new Pen(lineBrush);
                        g.DrawLine(linePen, topLine[i], bottomLine[i]);
                        linePen.Dispose();
                        lineBrush.Dispose();
                    }

                    // draw both edges of data
                    g.DrawLines(new Pen(EdgeColor, 1.0f), topLine);
                    // The previous outline runs along the bottom row through topLine; this one
                    // traces the envelope's upper edge through bottomLine, both in EdgeColor.
                    g.DrawLines(new Pen(EdgeColor, 1.0f), bottomLine);
                }
                else
                {
                    PointF[] topLine = new PointF[peaks.Min.Length];
                    PointF[] bottomLine = new PointF[peaks.Max.Length];

                    for (int i = 0; i < topLine.Length; i++)
                    {
                        float val = (float)Math.Max(Math.Abs(peaks.Min[i]), Math.Abs(peaks.Max[i]));
                        topLine[i].X = bottomLine[i].X = i * (float)lineCount / (topLine.Length - 1);
                        topLine[i].Y = 0f;
                        bottomLine[i].Y = clipRect.Bottom + (int)(val * (clipRect.Height - 1));

                        LinearGradientBrush lineBrush = new LinearGradientBrush(new Point(clipRect.Width / 2, 0), new Point(clipRect.Width / 2, clipRect.Height - 1), SignalColor1, SignalColor2);
                        Pen linePen = new Pen(lineBrush);
                        g.DrawLine(linePen, topLine[i], bottomLine[i]);
                        linePen.Dispose();
                        lineBrush.Dispose();
                    }
                    g.DrawLines(new Pen(EdgeColor, 1.0f), topLine);
                    g.DrawLines(new Pen(EdgeColor, 1.0f), bottomLine);
                }

                g.Dispose();
                return ret;
            }
        #endregion        

        #region Properties
                       
            /// <summary>
            /// Gets or sets the data to render
            /// </summary>
            public float[] Envelope
            {
                get
                {
                    return m_envelope;
                }
                set
                {
                    // Only stores the array; the picture changes after ForceRedraw.
                    m_envelope = value;
                }
            }

            /// <summary>
            /// Gets or sets the color for rendering
            /// the signal giving the envelope's shape
            /// </summary>
            public Color SignalColor1
            {
                get
                {
                    return m_signalColor1;
                }
                set
                {
                    // Like the other color and angle setters, this takes effect only at the next
                    // Render.
                    m_signalColor1 = value;
                }
            }

            /// <summary>
            /// Gets or sets the color for rendering
            /// the signal giving the envelope's shape
            /// </summary>
            public Color SignalColor2
            {
                get
                {
                    return m_signalColor2;
                }
                set
                {
                    m_signalColor2 = value;
                }
            }

            /// <summary>
            /// Gets or sets the background color
            /// </summary>
            public Color BackColor1
            {
                get
                {
                    return m_backColor1;
                }
                set
                {
                    m_backColor1 = value;
                }
            }

            /// <summary>
            /// Gets or sets the background color
            /// </summary>
            public Color BackColor2
            {
                get
                {
                    return m_backColor2;
                }
                set
                {
                    m_backColor2 = value;
                }
            }

            /// <summary>
            /// Gets or sets the angle of the gradient (if any).
            /// </summary>
            public float BackAngle
            {
                get
                {
                    return m_backAngle;
                }
                set
                {
                    m_backAngle = value;
                }
            }

            /// <summary>
            /// Gets or sets the color of the outline around the 
            /// edges of the data
            /// </summary>
            public Color EdgeColor
            {
                get
                {
                    return m_edgeColor;
                }
                set
                {
                    m_edgeColor = value;
                }
            }

            /// <summary>
            /// Gets or sets the number of horizontal lines in the grid.
            /// The number of intersections will be:
            /// (Horizontal Lines) x (Vertical Lines)
            /// </summary>
            public uint GridHorizontalLineCount { get; set; }

            /// <summary>
            /// Gets or sets the number of vertical lines in the grid.
            /// The number of intersections will be:
            /// (Horizontal Lines) x (Vertical Lines)
            /// </summary>
            public uint GridVerticalLineCount { get; set; }
                    
            /// <summary>
            /// Gets or sets a value indicating whether a drag and drop
            /// file event is passed to this control.
            /// One can set this to true and do their own handling of a
            /// drag/drop file event should they need to.
            /// </summary>
            public bool SkipOnDragDropMethod { get; set; }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Double buffering keeps the bitmap copy in OnPaint from flickering; the default size is
        /// 150 by 138.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EnvelopeDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.DoubleBuffered = true;
            this.Name = "EnvelopeDisplay";
            this.Size = new System.Drawing.Size(150, 138);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
