using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GameSynth.Controls;

namespace GameSynth
{
	partial class SequenceEventListPresetForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label m_lblType;
		private GameSynth.Controls.GameSynthComboBox m_cmbType;
		private GameSynthDoubleBufferedPanel m_pnlParameterParent;
		private GameSynthButton m_btnOk;
		private GameSynthButton m_btnCancel;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SequenceEventListPresetForm ) );
			this.m_lblType = new System.Windows.Forms.Label();
			this.m_cmbType = new GameSynth.Controls.GameSynthComboBox();
			this.m_pnlParameterParent = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
			this.m_btnOk = new GameSynth.Controls.GameSynthButton();
			this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
			this.SuspendLayout();
			// 
			// m_lblType
			// 
			this.m_lblType.Location = new System.Drawing.Point( 9, 33 );
			this.m_lblType.Margin = new System.Windows.Forms.Padding( 3 );
			this.m_lblType.Name = "m_lblType";
			this.m_lblType.Size = new System.Drawing.Size( 31, 21 );
			this.m_lblType.TabIndex = 0;
			this.m_lblType.Text = "Type";
			this.m_lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_cmbType
			// 
			this.m_cmbType.BorderColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 45 ) ) ) ), ( ( int )( ( ( byte )( 45 ) ) ) ), ( ( int )( ( ( byte )( 45 ) ) ) ) );
			this.m_cmbType.ButtonHot = ( ( System.Drawing.Image )( resources.GetObject( "m_cmbType.ButtonHot" ) ) );
			this.m_cmbType.ButtonNormal = ( ( System.Drawing.Image )( resources.GetObject( "m_cmbType.ButtonNormal" ) ) );
			this.m_cmbType.ButtonPressed = ( ( System.Drawing.Image )( resources.GetObject( "m_cmbType.ButtonPressed" ) ) );
			this.m_cmbType.ButtonSurfacePressed = ( ( System.Drawing.Image )( resources.GetObject( "m_cmbType.ButtonSurafacePressed" ) ) );
			this.m_cmbType.ButtonSurfaceHot = ( ( System.Drawing.Image )( resources.GetObject( "m_cmbType.ButtonSurfaceHot" ) ) );
			this.m_cmbType.ButtonSurfaceNormal = ( ( System.Drawing.Image )( resources.GetObject( "m_cmbType.ButtonSurfaceNormal" ) ) );
			this.m_cmbType.DropDownHeight = 100;
			this.m_cmbType.Font = new System.Drawing.Font( "Calibri", 9F );
			this.m_cmbType.ForeColor = System.Drawing.Color.Black;
			this.m_cmbType.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
			this.m_cmbType.ItemHotForeColor = System.Drawing.Color.Black;
			this.m_cmbType.ItemNormalForeColor = System.Drawing.Color.Bisque;
			this.m_cmbType.Location = new System.Drawing.Point( 46, 33 );
			this.m_cmbType.Name = "m_cmbType";
			this.m_cmbType.PopUpBackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 73 ) ) ) ), ( ( int )( ( ( byte )( 77 ) ) ) ), ( ( int )( ( ( byte )( 80 ) ) ) ) );
			this.m_cmbType.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
			this.m_cmbType.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
			this.m_cmbType.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
			this.m_cmbType.ScrollBarMinimumThumbHight = 10;
			this.m_cmbType.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
			this.m_cmbType.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
			this.m_cmbType.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
			this.m_cmbType.SelectedIndex = -1;
			this.m_cmbType.Size = new System.Drawing.Size( 150, 21 );
			this.m_cmbType.TabIndex = 1;
			this.m_cmbType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_cmbType.TextBackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 152 ) ) ) ), ( ( int )( ( ( byte )( 152 ) ) ) ), ( ( int )( ( ( byte )( 157 ) ) ) ) );
			// 
			// m_pnlParameterParent
			// 
			this.m_pnlParameterParent.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_pnlParameterParent.BackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 50 ) ) ) ), ( ( int )( ( ( byte )( 50 ) ) ) ), ( ( int )( ( ( byte )( 50 ) ) ) ) );
			this.m_pnlParameterParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_pnlParameterParent.Location = new System.Drawing.Point( 9, 60 );
			this.m_pnlParameterParent.Name = "m_pnlParameterParent";
			this.m_pnlParameterParent.Size = new System.Drawing.Size( 220, 103 );
			this.m_pnlParameterParent.TabIndex = 2;
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding( 3, 3, 7, 7 );
			this.m_btnOk.ForeDisabledImage = ( ( System.Drawing.Image )( resources.GetObject( "m_btnOk.ForeDisabledImage" ) ) );
			this.m_btnOk.ForeHotImage = ( ( System.Drawing.Image )( resources.GetObject( "m_btnOk.ForeHotImage" ) ) );
			this.m_btnOk.ForeNomalImage = ( ( System.Drawing.Image )( resources.GetObject( "m_btnOk.ForeNomalImage" ) ) );
			this.m_btnOk.ForePressedImage = ( ( System.Drawing.Image )( resources.GetObject( "m_btnOk.ForePressedImage" ) ) );
			this.m_btnOk.Image = ( ( System.Drawing.Image )( resources.GetObject( "m_btnOk.Image" ) ) );
			this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
			this.m_btnOk.Location = new System.Drawing.Point( 93, 169 );
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size( 65, 19 );
			this.m_btnOk.TabIndex = 3;
			this.m_btnOk.Text = "gameSynthButton1";
			this.m_btnOk.UseVisualStyleBackColor = true;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding( 3, 3, 7, 7 );
			this.m_btnCancel.ForeDisabledImage = ( ( System.Drawing.Image )( resources.GetObject( "m_btnCancel.ForeDisabledImage" ) ) );
			this.m_btnCancel.ForeHotImage = ( ( System.Drawing.Image )( resources.GetObject( "m_btnCancel.ForeHotImage" ) ) );
			this.m_btnCancel.ForeNomalImage = ( ( System.Drawing.Image )( resources.GetObject( "m_btnCancel.ForeNomalImage" ) ) );
			this.m_btnCancel.ForePressedImage = ( ( System.Drawing.Image )( resources.GetObject( "m_btnCancel.ForePressedImage" ) ) );
			this.m_btnCancel.Image = ( ( System.Drawing.Image )( resources.GetObject( "m_btnCancel.Image" ) ) );
			this.m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point( 164, 169 );
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size( 65, 19 );
			this.m_btnCancel.TabIndex = 4;
			this.m_btnCancel.Text = "gameSynthButton2";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// SequenceEventListPresetForm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.m_btnCancel;
			this.Caption = "Preset";
			this.ClientSize = new System.Drawing.Size( 238, 197 );
			this.Controls.Add( this.m_btnCancel );
			this.Controls.Add( this.m_btnOk );
			this.Controls.Add( this.m_pnlParameterParent );
			this.Controls.Add( this.m_cmbType );
			this.Controls.Add( this.m_lblType );
			this.DrawIconBackground = false;
			this.DrawSpecialIcon = false;
			this.Font = new System.Drawing.Font( "Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
			this.Name = "SequenceEventListPresetForm";
			this.Padding = new System.Windows.Forms.Padding( 6, 30, 6, 6 );
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "SequenceEventListPresetForm";
			this.ResumeLayout( false );

		}
	}
}
