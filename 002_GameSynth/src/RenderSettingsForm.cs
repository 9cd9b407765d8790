/*
 * Collects render options and renders the current patch to one or more wave files through a worker
 * inside a progress dialog. Static fields remember the folder, channel, bit depth, starting index
 * and show-in-folder choice between instances: OnClosed saves them and the setup methods run from
 * OnLoad restore them. Render first asks for a duration, then uses a save dialog for a single file
 * or a folder picker for several files, warns before overwriting, builds RenderWavFilesParameters
 * and always closes the form afterwards.
 */
using System;
using System.Media;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using GameSynth.Controls;
using GameSynth.Workers;

using Microsoft.WindowsAPICodePack.Dialogs;

namespace GameSynth
{
	public class RenderSettingsForm : GameSynthFormBase
	{
		// types
		public delegate void RenderSettingFormEnvetHandler ( RenderSettingsForm sender );

		//---------------------------------------------------------
		// members
		//---------------------------------------------------------
		private static string				m_s_strDestinationFolder	= string.Empty;
		/// <summary>
		/// -1 means no choice saved yet; SetupComboBoxes then falls back to Mono (index 0) and 16
		/// bits (index 1).
		/// </summary>
		private static int					m_s_previousChannelIndex	= -1;
		private static int					m_s_previousBitDepthIndex	= -1;
		private static double				m_s_previousStartIndex		= 0;
		/// <summary>
		/// Indexed by the bit depth combo box's SelectedIndex, so this order must match the item
		/// strings added in SetupComboBoxes.
		/// </summary>
		private static ushort[]				m_s_bitDepths				= { 8, 16, 24, 32 };

		private static bool					m_s_bShowInFolder			= false;

		//---------------------------------------------------------
		private bool				m_bDisplayingCommonOpenFileDialog	= false;

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label m_lblBaseName;
		private System.Windows.Forms.TextBox m_txtDefaultBaseName;
		private System.Windows.Forms.Label m_lblNumberOfFiles;
		private System.Windows.Forms.Label m_lblVariation;
		private GameSynth.Controls.GameSynthButton m_btnRender;
		private GameSynth.Controls.GameSynthButton m_btnCancel;
		private System.Windows.Forms.Label m_lblIndexStart;
		private System.Windows.Forms.Label m_lblVariationUnit;
		private System.Windows.Forms.Label m_lblChannels;
		private GameSynth.Controls.GameSynthComboBox m_cmbChannels;
		private GameSynth.Controls.GameSynthNumericUpDownV2 m_nudNumberOfFiles;
		private GameSynth.Controls.GameSynthNumericUpDownV2 m_nudIndexStart;
		private GameSynth.Controls.GameSynthNumericUpDownV2 m_nudVariation;
		private GameSynth.Controls.GameSynthCheckBox m_chkAddPatchAsMetaData;
		private GameSynth.Controls.GameSynthCheckBox m_chkShowInFolder;
		private System.Windows.Forms.Label m_lblBitDepth;
		private GameSynth.Controls.GameSynthComboBox m_cmbBitDepth;
		private System.Windows.Forms.Label m_lblBitDepthUnit;

		/// <summary>
		/// Raised from the variation spinner's ValueChanged, which also fires when
		/// SetupNumericUpDown loads the patch value, if that value differs.
		/// </summary>
		public event RenderSettingFormEnvetHandler	VariationValueChanged;

		//---------------------------------------------------------
		// properties
		//---------------------------------------------------------
		public float Variation
		{
			// Returned in the spinner's own units, which the label shows as percent; the
			// multi-file render path divides it by 100 instead.
			get { return ( float )m_nudVariation.Value; }
		}

		//---------------------------------------------------------
		// constructors
		//---------------------------------------------------------
		public RenderSettingsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Only the first form reads the export path from settings; later forms start in the
			// folder last picked, because the field is static.
			if ( m_s_strDestinationFolder == string.Empty )
			{
				m_s_strDestinationFolder = Globals.Settings.AudioExportPath;
			}
		}

		//---------------------------------------------------------
		// overridden methods
		//---------------------------------------------------------
		protected override void OnLoad ( EventArgs e )
		{
			SetupTextBox();
			SetupRenderButton();
			SetupNumericUpDown();
			SetupComboBoxes();

			m_chkAddPatchAsMetaData.Visible	= false;
			// Shrinks the form by the hidden check box's height plus a 6-pixel gap, for example 20
			// + 6 = 26 pixels.
			Height							-= m_chkAddPatchAsMetaData.Height + 6;
			m_chkShowInFolder.Checked		= m_s_bShowInFolder;

			base.OnLoad( e );
		}
		
		protected override void OnPaint( PaintEventArgs e )
		{
			// The text box has no border, so a one-pixel frame is drawn just outside it: bounds
			// (202,40,200,15) become (201,39,201,16), and DrawRectangle covers x 201 to 402 and y
			// 39 to 55.
			Rectangle	rc		= m_txtDefaultBaseName.Bounds;
			--rc.X				;
			--rc.Y				;
			++rc.Width			;
			++rc.Height			;
			//
			Pen			pen		= new Pen( Colors.COLOR_TEXT_BOX_FRAME, 1 );
			//
			e.Graphics.DrawRectangle( pen, rc );
			//
			pen.Dispose();

			base.OnPaint( e );
		}

		protected override void OnClosed ( EventArgs e )
		{
			// Runs on every close, whether after a render or after Cancel, so the next form shows
			// these values.
			m_s_previousChannelIndex = m_cmbChannels.SelectedIndex			;
			m_s_previousBitDepthIndex = m_cmbBitDepth.SelectedIndex			;
			m_s_previousStartIndex = ( double )m_nudIndexStart.Value;
			m_s_bShowInFolder = m_chkShowInFolder.Checked;

			base.OnClosed( e );
		}

		//---------------------------------------------------------
		// setup methods
		//---------------------------------------------------------
		private void SetupTextBox()
		{
			m_txtDefaultBaseName.BackColor	= Colors.COLOR_TEXT_BOX_BACK	;
			m_txtDefaultBaseName.Text		= Globals.Patch.Name			;
		}

		private void SetupRenderButton()
		{
			m_btnRender.Click	+= new EventHandler( m_btnRender_Click )	;
		}

		private void SetupNumericUpDown()
		{
			m_nudNumberOfFiles.ValueChanged += new EventHandler( m_nudNumberOfFiles_ValueChanged );
			m_nudVariation.ValueChanged		+= new EventHandler( m_nudVariation_ValueChanged	);

			// The handlers are attached first, so this assignment can raise VariationValueChanged.
			m_nudVariation.Value			= ( decimal )Globals.Patch.RandomPlay;
			m_nudIndexStart.Value			= ( decimal )m_s_previousStartIndex;

			// Called after the values are set so the enabled state matches the starting file count
			// of 1.
			CheckEnableMultiRenderSettings();
		}

		private void SetupComboBoxes()
		{
			m_cmbChannels.Items.Add( "Mono"		);
			m_cmbChannels.Items.Add( "Stereo"	);
            m_cmbChannels.SelectedIndex = m_s_previousChannelIndex == -1 ? 0 : m_s_previousChannelIndex;
			//
			m_cmbBitDepth.Items.AddRange( new string[] { "8", "16", "24", "32" } );
            m_cmbBitDepth.SelectedIndex = m_s_previousBitDepthIndex == -1 ? 1 : m_s_previousBitDepthIndex;
		}

		void CheckEnableMultiRenderSettings()
		{
			// With one file the save dialog supplies the name and the variation is fixed at 0, so
			// base name, start index and variation are disabled.
			bool		b							= ( m_nudNumberOfFiles.Value != 1 );

			m_txtDefaultBaseName.Enabled			= b		;
			//
			m_nudIndexStart.Enabled				= b		;
			m_nudVariation.Enabled					= b		;
			//
			m_lblBaseName.Enabled			= b		;
			m_lblIndexStart.Enabled				= b		;
			m_lblVariation.Enabled					= b		;
		}

		//---------------------------------------------------------
		// ShowProgressBar
		//---------------------------------------------------------
		void ShowProgressBar ( RenderWavFilesParameters parameter )
		{
			// ShowDialog blocks until the progress form closes, and the using block then disposes
			// it.
			using ( ProgressForm form = new ProgressForm() )
			{
				form.Caption		= "Rendering..."					;
				form.Reports		= new System.Collections.Generic.List<string>() { "File name" };
				form.DisplayTime	= true								;

				form.WorkerObject	= new RenderWavFilesWorker( parameter ) ;

				form.ShowDialog( this );
			}
		}

		//---------------------------------------------------------
		// events
		//---------------------------------------------------------
		void m_btnRender_Click ( object sender, EventArgs e )
		{
			// Overwritten by the out parameter; a Cancel result stops here, before any file dialog
			// appears.
			float	fDurationSec = 1.0f;
			if ( RenderWavFilesWorker.ShowDurationForm( this, out fDurationSec ) == DialogResult.Cancel )
			{
				return;
			}

			if ( m_nudNumberOfFiles.Value == 1 )
			{	// show save dialog for single file rendering
				using ( SaveFileDialog saveDialog = new SaveFileDialog() )
				{
					saveDialog.Filter			= "Wave file (*.wav)|*.wav"		;
					saveDialog.FilterIndex		= 1								;
					saveDialog.Title			= "Render a wave file"			;
					saveDialog.InitialDirectory	= m_s_strDestinationFolder		;
					saveDialog.FileName			= m_txtDefaultBaseName.Text		;

					if ( saveDialog.ShowDialog( this ) == DialogResult.OK )
					{	// parameter
						// Remembers the chosen folder for the next dialog, even if rendering later
						// fails.
						m_s_strDestinationFolder = Path.GetDirectoryName( saveDialog.FileName );

						// Single-file parameters: variation 0, channel count = index + 1 (Mono 1,
						// Stereo 2), bit depth looked up from the table (index 1 gives 16).
						RenderWavFilesParameters parameter = new RenderWavFilesParameters
						(
							  Path.GetDirectoryName( saveDialog.FileName )
							, Path.GetFileName( saveDialog.FileName )
							, 0
							, ( uint )( m_cmbChannels.SelectedIndex + 1 )
							, m_s_bitDepths[ m_cmbBitDepth.SelectedIndex ]
							, fDurationSec
							, m_chkShowInFolder.Checked
						)						;

						// show progress bar
						ShowProgressBar( parameter );
					}
				}
			}
			else
			{	// show open folder dialog for mutiple render
                string strFolderPath = null;

                // When Not96DPI is false the common folder dialog is used; otherwise the classic
                // FolderBrowserDialog is used.
                if (!GUIUtils.Not96DPI)
                {
                    // Blocks a second common dialog while one is open; a repeated click beeps and
                    // leaves strFolderPath null.
                    if (m_bDisplayingCommonOpenFileDialog == false)
                    {
                        m_bDisplayingCommonOpenFileDialog = true;
                        using (CommonOpenFileDialog dialog = new CommonOpenFileDialog())
                        {
                            GUIUtils.SetUpCommonOpenFileDialog(dialog, false);
                            dialog.Title = "Select the wave files folder";

                            dialog.InitialDirectory = m_s_strDestinationFolder;
                            dialog.DefaultDirectory = m_s_strDestinationFolder;

                            // Shown with no owner window, unlike the other dialogs here.
                            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                            {
                                strFolderPath = dialog.FileName;
                            }
                        }
                        m_bDisplayingCommonOpenFileDialog = false;
                    }
                    else
                    {
                        SystemSounds.Beep.Play();
                    }
                }
                else
                {
                    using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
                    {
                        folderDialog.Description = "Select the wave files folder";
                        folderDialog.SelectedPath = m_s_strDestinationFolder;

                        if (folderDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            strFolderPath = folderDialog.SelectedPath;
                        }
                    }
                }

				// Null means no folder was chosen, so nothing is rendered and the form just
				// closes.
				if ( strFolderPath != null )
				{	// check for any files with the same name exist
					bool bFilesWithSameNameExist = false;
					// Builds each of the N output names from the base name, the loop index and the
					// starting index, and stops at the first one that already exists.
					for ( int i = 0; i < ( int )m_nudNumberOfFiles.Value; ++i )
					{
						if ( File.Exists( strFolderPath + Path.DirectorySeparatorChar + RenderWavFilesWorker.GetFileName( m_txtDefaultBaseName.Text, i, ( int )m_nudIndexStart.Value ) ) )
						{
							bFilesWithSameNameExist = true;
							break;
						}
					}

					// display the warning
					bool bContinue = true;
					if ( bFilesWithSameNameExist )
					{
						// Answering No leaves bContinue false, so nothing is rendered, but the
						// form still closes below.
						bContinue = ( GameSynthMessageBox.Show( "You will be overwriting some files (" + m_txtDefaultBaseName.Text + "_XXX.wav). Do you want to continue?", "Confirm", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question ) == DialogResult.Yes );
					}

					if ( bContinue )
					{
						m_s_strDestinationFolder = strFolderPath;

						// The variation is passed as a fraction, so 12.50 in the spinner becomes
						// 0.125.
						RenderWavFilesParameters parameter = new RenderWavFilesParameters
						(
							  strFolderPath
							, m_txtDefaultBaseName.Text
							, ( ( float )m_nudVariation.Value ) / 100
							, ( uint )( m_cmbChannels.SelectedIndex + 1 )
							, m_s_bitDepths[ m_cmbBitDepth.SelectedIndex ]
							, ( int )m_nudNumberOfFiles.Value
							, ( int )m_nudIndexStart.Value
							, fDurationSec
							, m_chkShowInFolder.Checked
						)					;

						// show progress bar
						ShowProgressBar( parameter );
					}
				}
			}
			// Reached on every path, including a cancelled file dialog or a declined overwrite, so
			// one click always ends the dialog.
			Close();
		}

		void m_nudVariation_ValueChanged ( object sender, EventArgs e )
		{
			// Without this check, raising the event with no subscribers would throw a
			// NullReferenceException.
			if ( VariationValueChanged != null )
			{
				VariationValueChanged( this );
			}
		}

		void m_nudNumberOfFiles_ValueChanged ( object sender, EventArgs e )
		{
			CheckEnableMultiRenderSettings();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose call, not from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenderSettingsForm));
			this.m_lblBaseName = new System.Windows.Forms.Label();
			this.m_txtDefaultBaseName = new System.Windows.Forms.TextBox();
			this.m_lblNumberOfFiles = new System.Windows.Forms.Label();
			this.m_lblVariation = new System.Windows.Forms.Label();
			this.m_btnRender = new GameSynth.Controls.GameSynthButton();
			this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
			this.m_lblIndexStart = new System.Windows.Forms.Label();
			this.m_lblVariationUnit = new System.Windows.Forms.Label();
			this.m_lblChannels = new System.Windows.Forms.Label();
			this.m_cmbChannels = new GameSynth.Controls.GameSynthComboBox();
			this.m_nudNumberOfFiles = new GameSynth.Controls.GameSynthNumericUpDownV2();
			this.m_nudIndexStart = new GameSynth.Controls.GameSynthNumericUpDownV2();
			this.m_nudVariation = new GameSynth.Controls.GameSynthNumericUpDownV2();
			this.m_chkAddPatchAsMetaData = new GameSynth.Controls.GameSynthCheckBox();
			this.m_chkShowInFolder = new GameSynth.Controls.GameSynthCheckBox();
			this.m_lblBitDepth = new System.Windows.Forms.Label();
			this.m_cmbBitDepth = new GameSynth.Controls.GameSynthComboBox();
			this.m_lblBitDepthUnit = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_nudNumberOfFiles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudIndexStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudVariation)).BeginInit();
			this.SuspendLayout();
			// 
			// m_lblBaseName
			// 
			this.m_lblBaseName.Location = new System.Drawing.Point(106, 40);
			this.m_lblBaseName.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblBaseName.Name = "m_lblBaseName";
			this.m_lblBaseName.Size = new System.Drawing.Size(90, 15);
			this.m_lblBaseName.TabIndex = 2;
			this.m_lblBaseName.Text = "Base name";
			this.m_lblBaseName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_txtDefaultBaseName
			// 
			this.m_txtDefaultBaseName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_txtDefaultBaseName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_txtDefaultBaseName.Location = new System.Drawing.Point(202, 40);
			this.m_txtDefaultBaseName.Name = "m_txtDefaultBaseName";
			this.m_txtDefaultBaseName.Size = new System.Drawing.Size(200, 15);
			this.m_txtDefaultBaseName.TabIndex = 3;
			// 
			// m_lblNumberOfFiles
			// 
			this.m_lblNumberOfFiles.Location = new System.Drawing.Point(106, 12);
			this.m_lblNumberOfFiles.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.m_lblNumberOfFiles.Name = "m_lblNumberOfFiles";
			this.m_lblNumberOfFiles.Size = new System.Drawing.Size(90, 22);
			this.m_lblNumberOfFiles.TabIndex = 0;
			this.m_lblNumberOfFiles.Text = "Number of files";
			this.m_lblNumberOfFiles.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblVariation
			// 
			this.m_lblVariation.Location = new System.Drawing.Point(106, 89);
			this.m_lblVariation.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblVariation.Name = "m_lblVriation";
			this.m_lblVariation.Size = new System.Drawing.Size(90, 22);
			this.m_lblVariation.TabIndex = 6;
			this.m_lblVariation.Text = "Variation";
			this.m_lblVariation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_btnRender
			// 
			this.m_btnRender.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnRender.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnRender.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnRender.ForeDisabledImage = GameSynth.Properties.Resources.GSBTN_Render_Disabled;
			this.m_btnRender.ForeHotImage = GameSynth.Properties.Resources.GSBTN_Render_Hot;
			this.m_btnRender.ForeNomalImage = GameSynth.Properties.Resources.GSBTN_Render_Normal;
			this.m_btnRender.ForePressedImage = GameSynth.Properties.Resources.GSBTN_Render_Pressed;
			this.m_btnRender.Image = GameSynth.Properties.Resources.GSBTN_Render_Normal;
			this.m_btnRender.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
			this.m_btnRender.Location = new System.Drawing.Point(266, 213);
			this.m_btnRender.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.m_btnRender.Name = "m_btnRender";
			this.m_btnRender.Size = new System.Drawing.Size(65, 19);
			this.m_btnRender.TabIndex = 16;
			this.m_btnRender.Text = "gameSynthButton1";
			this.m_btnRender.UseVisualStyleBackColor = true;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
			this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
			this.m_btnCancel.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNomalImage")));
			this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
			this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
			this.m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(337, 213);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
			this.m_btnCancel.TabIndex = 17;
			this.m_btnCancel.Text = "gameSynthButton2";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// m_lblIndexStart
			// 
			this.m_lblIndexStart.Location = new System.Drawing.Point(106, 61);
			this.m_lblIndexStart.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblIndexStart.Name = "m_lblIndexStart";
			this.m_lblIndexStart.Size = new System.Drawing.Size(90, 22);
			this.m_lblIndexStart.TabIndex = 4;
			this.m_lblIndexStart.Text = "Starting index";
			this.m_lblIndexStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblVariationUnit
			// 
			this.m_lblVariationUnit.AutoSize = true;
			this.m_lblVariationUnit.Location = new System.Drawing.Point(262, 93);
			this.m_lblVariationUnit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.m_lblVariationUnit.Name = "m_lblVariationUnit";
			this.m_lblVariationUnit.Size = new System.Drawing.Size(16, 14);
			this.m_lblVariationUnit.TabIndex = 8;
			this.m_lblVariationUnit.Text = "%";
			this.m_lblVariationUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_lblChannels
			// 
			this.m_lblChannels.Location = new System.Drawing.Point(106, 117);
			this.m_lblChannels.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblChannels.Name = "m_lblChannels";
			this.m_lblChannels.Size = new System.Drawing.Size(90, 21);
			this.m_lblChannels.TabIndex = 9;
			this.m_lblChannels.Text = "Channels";
			this.m_lblChannels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_cmbChannels
			// 
			this.m_cmbChannels.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
			this.m_cmbChannels.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonHot")));
			this.m_cmbChannels.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonNormal")));
			this.m_cmbChannels.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonPressed")));
			this.m_cmbChannels.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonSurafacePressed")));
			this.m_cmbChannels.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonSurfaceHot")));
			this.m_cmbChannels.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbChannels.ButtonSurfaceNormal")));
			this.m_cmbChannels.DropDownHeight = 100;
			this.m_cmbChannels.Font = new System.Drawing.Font("Calibri", 9F);
			this.m_cmbChannels.ForeColor = System.Drawing.Color.Black;
			this.m_cmbChannels.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
			this.m_cmbChannels.ItemHotForeColor = System.Drawing.Color.Black;
			this.m_cmbChannels.ItemNormalForeColor = System.Drawing.Color.Bisque;
			this.m_cmbChannels.Location = new System.Drawing.Point(202, 117);
			this.m_cmbChannels.Name = "m_cmbChannels";
			this.m_cmbChannels.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.m_cmbChannels.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
			this.m_cmbChannels.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
			this.m_cmbChannels.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
			this.m_cmbChannels.ScrollBarMinimumThumbHight = 10;
			this.m_cmbChannels.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
			this.m_cmbChannels.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
			this.m_cmbChannels.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
			this.m_cmbChannels.SelectedIndex = -1;
			this.m_cmbChannels.Size = new System.Drawing.Size(76, 21);
			this.m_cmbChannels.TabIndex = 10;
			this.m_cmbChannels.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_cmbChannels.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			// 
			// m_nudNumberOfFiles
			// 
			this.m_nudNumberOfFiles.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_nudNumberOfFiles.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_nudNumberOfFiles.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
			this.m_nudNumberOfFiles.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));
			this.m_nudNumberOfFiles.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));
			this.m_nudNumberOfFiles.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));
			this.m_nudNumberOfFiles.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));
			this.m_nudNumberOfFiles.Location = new System.Drawing.Point(202, 12);
			this.m_nudNumberOfFiles.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.m_nudNumberOfFiles.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_nudNumberOfFiles.Name = "m_nudNumberOfFiles";
			this.m_nudNumberOfFiles.Size = new System.Drawing.Size(60, 22);
			this.m_nudNumberOfFiles.TabIndex = 1;
			this.m_nudNumberOfFiles.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_nudNumberOfFiles.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// m_nudIndexStart
			// 
			this.m_nudIndexStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_nudIndexStart.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_nudIndexStart.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
			this.m_nudIndexStart.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));
			this.m_nudIndexStart.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));
			this.m_nudIndexStart.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));
			this.m_nudIndexStart.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));
			this.m_nudIndexStart.Location = new System.Drawing.Point(202, 61);
			this.m_nudIndexStart.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.m_nudIndexStart.Name = "m_nudIndexStart";
			this.m_nudIndexStart.Size = new System.Drawing.Size(60, 22);
			this.m_nudIndexStart.TabIndex = 5;
			this.m_nudIndexStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// m_nudVariation
			// 
			this.m_nudVariation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_nudVariation.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_nudVariation.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
			this.m_nudVariation.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));
			this.m_nudVariation.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));
			this.m_nudVariation.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));
			this.m_nudVariation.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));
			this.m_nudVariation.DecimalPlaces = 2;
			this.m_nudVariation.Location = new System.Drawing.Point(202, 89);
			this.m_nudVariation.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.m_nudVariation.Name = "m_nudVariation";
			this.m_nudVariation.Size = new System.Drawing.Size(60, 22);
			this.m_nudVariation.TabIndex = 7;
			this.m_nudVariation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// m_chkAddPatchAsMetaData
			// 
			this.m_chkAddPatchAsMetaData.AutoSize = true;
			this.m_chkAddPatchAsMetaData.DrawFocusedRectangle = true;
			this.m_chkAddPatchAsMetaData.DrawText = true;
			this.m_chkAddPatchAsMetaData.FitImage = false;
			this.m_chkAddPatchAsMetaData.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_chkAddPatchAsMetaData.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkAddPatchAsMetaData.ForeCheckedHot")));
			this.m_chkAddPatchAsMetaData.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkAddPatchAsMetaData.ForeCheckedNormal")));
			this.m_chkAddPatchAsMetaData.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkAddPatchAsMetaData.ForeCheckedPressed")));
			this.m_chkAddPatchAsMetaData.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkAddPatchAsMetaData.ForeDisabled")));
			this.m_chkAddPatchAsMetaData.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkAddPatchAsMetaData.ForeUncheckedHot")));
			this.m_chkAddPatchAsMetaData.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkAddPatchAsMetaData.ForeUncheckedNormal")));
			this.m_chkAddPatchAsMetaData.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkAddPatchAsMetaData.ForeUncheckedPressed")));
			this.m_chkAddPatchAsMetaData.Image = ((System.Drawing.Image)(resources.GetObject("m_chkAddPatchAsMetaData.Image")));
			this.m_chkAddPatchAsMetaData.Location = new System.Drawing.Point(199, 171);
			this.m_chkAddPatchAsMetaData.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.m_chkAddPatchAsMetaData.Name = "m_chkAddPatchAsMetaData";
			this.m_chkAddPatchAsMetaData.Size = new System.Drawing.Size(152, 20);
			this.m_chkAddPatchAsMetaData.TabIndex = 14;
			this.m_chkAddPatchAsMetaData.Text = "Add patch as metadata";
			this.m_chkAddPatchAsMetaData.UseVisualStyleBackColor = true;
			// 
			// m_chkShowInFolder
			// 
			this.m_chkShowInFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_chkShowInFolder.AutoSize = true;
			this.m_chkShowInFolder.DrawFocusedRectangle = true;
			this.m_chkShowInFolder.DrawText = true;
			this.m_chkShowInFolder.FitImage = false;
			this.m_chkShowInFolder.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_chkShowInFolder.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkShowInFolder.ForeCheckedHot")));
			this.m_chkShowInFolder.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkShowInFolder.ForeCheckedNormal")));
			this.m_chkShowInFolder.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkShowInFolder.ForeCheckedPressed")));
			this.m_chkShowInFolder.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkShowInFolder.ForeDisabled")));
			this.m_chkShowInFolder.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkShowInFolder.ForeUncheckedHot")));
			this.m_chkShowInFolder.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkShowInFolder.ForeUncheckedNormal")));
			this.m_chkShowInFolder.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkShowInFolder.ForeUncheckedPressed")));
			this.m_chkShowInFolder.Image = ((System.Drawing.Image)(resources.GetObject("m_chkShowInFolder.Image")));
			this.m_chkShowInFolder.Location = new System.Drawing.Point(106, 212);
			this.m_chkShowInFolder.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.m_chkShowInFolder.Name = "m_chkShowInFolder";
			this.m_chkShowInFolder.Size = new System.Drawing.Size(105, 20);
			this.m_chkShowInFolder.TabIndex = 15;
			this.m_chkShowInFolder.Text = "Show in folder";
			this.m_chkShowInFolder.UseVisualStyleBackColor = true;
			// 
			// m_lblBitDepth
			// 
			this.m_lblBitDepth.Location = new System.Drawing.Point(106, 144);
			this.m_lblBitDepth.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblBitDepth.Name = "m_lblBitDepth";
			this.m_lblBitDepth.Size = new System.Drawing.Size(90, 21);
			this.m_lblBitDepth.TabIndex = 11;
			this.m_lblBitDepth.Text = "Bit depth";
			this.m_lblBitDepth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_cmbBitDepth
			// 
			this.m_cmbBitDepth.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
			this.m_cmbBitDepth.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbBitDepth.ButtonHot")));
			this.m_cmbBitDepth.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbBitDepth.ButtonNormal")));
			this.m_cmbBitDepth.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbBitDepth.ButtonPressed")));
			this.m_cmbBitDepth.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbBitDepth.ButtonSurafacePressed")));
			this.m_cmbBitDepth.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbBitDepth.ButtonSurfaceHot")));
			this.m_cmbBitDepth.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbBitDepth.ButtonSurfaceNormal")));
			this.m_cmbBitDepth.DropDownHeight = 100;
			this.m_cmbBitDepth.Font = new System.Drawing.Font("Calibri", 9F);
			this.m_cmbBitDepth.ForeColor = System.Drawing.Color.Black;
			this.m_cmbBitDepth.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
			this.m_cmbBitDepth.ItemHotForeColor = System.Drawing.Color.Black;
			this.m_cmbBitDepth.ItemNormalForeColor = System.Drawing.Color.Bisque;
			this.m_cmbBitDepth.Location = new System.Drawing.Point(202, 144);
			this.m_cmbBitDepth.Name = "m_cmbBitDepth";
			this.m_cmbBitDepth.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.m_cmbBitDepth.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
			this.m_cmbBitDepth.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
			this.m_cmbBitDepth.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
			this.m_cmbBitDepth.ScrollBarMinimumThumbHight = 10;
			this.m_cmbBitDepth.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
			this.m_cmbBitDepth.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
			this.m_cmbBitDepth.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
			this.m_cmbBitDepth.SelectedIndex = -1;
			this.m_cmbBitDepth.Size = new System.Drawing.Size(60, 21);
			this.m_cmbBitDepth.TabIndex = 12;
			this.m_cmbBitDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_cmbBitDepth.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			// 
			// m_lblBitDepthUnit
			// 
			this.m_lblBitDepthUnit.AutoSize = true;
			this.m_lblBitDepthUnit.Location = new System.Drawing.Point(262, 147);
			this.m_lblBitDepthUnit.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.m_lblBitDepthUnit.Name = "m_lblBitDepthUnit";
			this.m_lblBitDepthUnit.Size = new System.Drawing.Size(28, 14);
			this.m_lblBitDepthUnit.TabIndex = 13;
			this.m_lblBitDepthUnit.Text = "bits";
			this.m_lblBitDepthUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// RenderSettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(411, 241);
			this.Controls.Add(this.m_chkShowInFolder);
			this.Controls.Add(this.m_chkAddPatchAsMetaData);
			this.Controls.Add(this.m_nudVariation);
			this.Controls.Add(this.m_nudIndexStart);
			this.Controls.Add(this.m_nudNumberOfFiles);
			this.Controls.Add(this.m_cmbBitDepth);
			this.Controls.Add(this.m_lblBitDepth);
			this.Controls.Add(this.m_cmbChannels);
			this.Controls.Add(this.m_lblChannels);
			this.Controls.Add(this.m_lblBitDepthUnit);
			this.Controls.Add(this.m_lblVariationUnit);
			this.Controls.Add(this.m_lblIndexStart);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnRender);
			this.Controls.Add(this.m_lblVariation);
			this.Controls.Add(this.m_lblNumberOfFiles);
			this.Controls.Add(this.m_txtDefaultBaseName);
			this.Controls.Add(this.m_lblBaseName);
			this.DrawCaption = false;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "RenderSettingsForm";
			this.Padding = new System.Windows.Forms.Padding(103, 6, 6, 6);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SpecialIconImage = ((System.Drawing.Image)(resources.GetObject("$this.SpecialIconImage")));
			this.Text = "RenderSettingsForm";
			((System.ComponentModel.ISupportInitialize)(this.m_nudNumberOfFiles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudIndexStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudVariation)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
