/*
 * Shows the spectral content of a wave file as a bar chart over a background grid. The file comes
 * either from a single-file drag and drop or from a direct call to AnalyzeSpectrum.
 * AnalyzeSpectrum reads the samples and computes band values, scaled so the largest is 1. It
 * stores one bar size per band in m_testBarSizeList, which OnPaint then draws in FillColor with
 * AlphaValue as the fill's alpha. When the global patch is a WhooshPatch, the path and sample data
 * are also written into its spectral model.
 */
#region Includes

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Sanford.Multimedia.Midi;

using GameSynth.DSP;
using GameSynth.Data;

#endregion

namespace GameSynth.Controls
{
    public class SpectralDisplay : UserControl
    {
        /// <summary>
        /// Stays null until AnalyzeSpectrum runs, so only the grid is painted before then; each
        /// entry holds a bar's width and height as fractions (0 to 1) of the control size.
        /// </summary>
        private List<SizeF> m_testBarSizeList;
        private IContainer components;

        private Color m_fillColor = Color.Cyan;
        /// <summary>
        /// Used as the alpha of the fill color at paint time, so it must stay within 0 to 255 for
        /// Color.FromArgb.
        /// </summary>
        private int m_alphaValue = 128;

        #region Properties

        public uint GridHorizontalLineCount { get; set; }
        public uint GridVerticalLineCount { get; set; }
        public bool SkipOnDragDropMethod { get; set; }

        public Color FillColor
        {
            get { return m_fillColor;}
            set { m_fillColor = value;}
        }

        public int AlphaValue
        {
            get { return m_alphaValue;}
            set { m_alphaValue = value; }
        }

        #endregion

        #region Initialization

        public SpectralDisplay()
        {
            InitializeComponent();

            // ResizeRedraw repaints on every resize, which is needed because the grid and bars are
            // laid out relative to the control size.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.DoubleBuffered = true;

            GridHorizontalLineCount = 1;
            GridVerticalLineCount = 1;

            this.SkipOnDragDropMethod = false;
        }

        #endregion

        #region Event Handling

        protected override void OnDragEnter(DragEventArgs  e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string []fileList = e.Data.GetData(DataFormats.FileDrop) as string[];
                // Exactly one file gets the copy effect; zero or several get None. Data that is
                // not a file drop keeps whatever effect it arrived with.
                if(fileList != null && fileList.Length == 1)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }

            base.OnDragEnter(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            // With SkipOnDragDropMethod set, no analysis runs here, but base.OnDragDrop is still
            // called, so DragDrop event subscribers can handle the file themselves.
            if (!SkipOnDragDropMethod && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileList = e.Data.GetData(DataFormats.FileDrop) as string[];
                if(fileList != null && fileList.Length == 1)
                {
                    AnalyzeSpectrum(fileList[0]);
                }
            }

            base.OnDragDrop(e);
        }

        #endregion

        #region Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            GUIUtils.DrawBackgroundGrid(e.Graphics, this.Size, GridHorizontalLineCount, GridVerticalLineCount);

            if(m_testBarSizeList != null)
            {
                MixTargetControl.DrawBars(e.Graphics, Color.FromArgb(m_alphaValue, m_fillColor), m_fillColor, m_testBarSizeList, this.Size);
            }
            
            base.OnPaint(e);
        }

        //******************************************************************************
        // Name:        AnalyzeSpectrum()
        // 
        // Description: Perform audio analysis on the specified file to find the spectral
        //              content and update the displayed status.
        //******************************************************************************
        public bool AnalyzeSpectrum(string path)
        {
            WaveFile inputFile;

            // A null or empty path clears the chart to an empty bar list and returns true without
            // touching the patch.
            if(path == null || path == string.Empty)
            {
                m_testBarSizeList = new List<SizeF>();
                this.Refresh();
                return true;
            }

            // Read the selected file
            inputFile = new WaveFile(path);
            // On a read failure the error is shown and false is returned before the wait cursor is
            // set.
            if(inputFile.ReadAll() != WaveFile.Result.Success)
            {
                GameSynthMessageBox.Show(Globals.MainForm, inputFile.GetLastResultText(), "Error",
                                         GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return false;
            }

            // Show the hour glass for this
            this.Cursor = Cursors.WaitCursor;
            
            // Normalize the contents of the input file
            GameSynth.DSP.Converter.Normalize(inputFile.Data);

            // Analyze the spectral content of the file
            float[] bandData = Spectrum.CalculateSpectralBands(new AudioFile() { Channels = 1, Data = inputFile.Data, Frames = inputFile.Frames, SampleRate = inputFile.SampleRate });

            // Normalize the band values between 0 and 1 (the bar drawing code assumes that max == 1)
            float bandMax = 0;
            foreach(float currentBand in bandData)
            {
                if(currentBand > bandMax)
                    bandMax = currentBand;
            }

            // Prevent divide by zero exceptions
            if(bandMax != 0)
            {
                for(int i = 0; i < bandData.Length; i++)
                    bandData[i] = bandData[i] / bandMax;
            }

            // A new list replaces the previous bars rather than adding to them.
            m_testBarSizeList = new List<SizeF>();

            // Calculate the width of each bar as a fraction of the control width
            float barWidth = (float)Width / (float)bandData.Length;

            // Now convert that into a normalized (0 to 1) fraction of the control size
            barWidth = barWidth / Width;

            // Setup the list of bands for drawing
            for(int i = 0; i < bandData.Length; i++)
            {
                m_testBarSizeList.Add(new SizeF(barWidth, bandData[i]));
            }

            // Refresh repaints immediately, so the new bars show before the patch is updated.
            this.Refresh();

            // Update the corresponding whoosh patch entry (if possible)
            WhooshPatch whooshPatch = Globals.Patch as WhooshPatch;
            if(whooshPatch != null)
            {
                whooshPatch.SpectralModel.SpectrumSourceFile = path;
                whooshPatch.SpectralModel.Spectrum = inputFile.Data;
            }

            this.Cursor = Cursors.Default;

            return true;
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting AllowDrop is what lets the drag-enter and drop handlers above receive events at
        /// all.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AllowDrop = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.Name = "SpectralDisplay";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
