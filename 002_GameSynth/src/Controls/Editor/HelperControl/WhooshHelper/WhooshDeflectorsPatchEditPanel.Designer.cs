using System.Drawing;
namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
	partial class WhooshDeflectorsPatchEditPanel
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhooshDeflectorsPatchEditPanel));
			this.m_lblXModDest = new System.Windows.Forms.Label();
			this.m_lblYModDest = new System.Windows.Forms.Label();
			this.m_lblPressureModDest = new System.Windows.Forms.Label();
			this.m_cmbPressureModDest = new GameSynthComboBox();
			this.m_cmbYModDest = new GameSynthComboBox();
			this.m_cmbXModDest = new GameSynthComboBox();
			this.m_lblPatchName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_lblXModDest
			// 
			this.m_lblXModDest.Font = new Font("Calibri", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.m_lblXModDest.ForeColor = Color.White;
			this.m_lblXModDest.Location = new Point(44, 41);
			this.m_lblXModDest.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
			this.m_lblXModDest.Name = "m_lblXModDest";
			this.m_lblXModDest.Size = new Size(138, 20);
			this.m_lblXModDest.TabIndex = 2;
			this.m_lblXModDest.Text = "SketchPad X Destination";
			this.m_lblXModDest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblYModDest
			// 
			this.m_lblYModDest.Font = new Font("Calibri", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.m_lblYModDest.ForeColor = Color.White;
			this.m_lblYModDest.Location = new Point(44, 72);
			this.m_lblYModDest.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
			this.m_lblYModDest.Name = "m_lblYModDest";
			this.m_lblYModDest.Size = new Size(138, 20);
			this.m_lblYModDest.TabIndex = 2;
			this.m_lblYModDest.Text = "SketchPad Y Destination";
			this.m_lblYModDest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblPressureModDest
			// 
			this.m_lblPressureModDest.Font = new Font("Calibri", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.m_lblPressureModDest.ForeColor = Color.White;
			this.m_lblPressureModDest.Location = new Point(44, 103);
			this.m_lblPressureModDest.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
			this.m_lblPressureModDest.Name = "m_lblPressureModDest";
			this.m_lblPressureModDest.Size = new Size(182, 20);
			this.m_lblPressureModDest.TabIndex = 2;
			this.m_lblPressureModDest.Text = "SketchPad Pressure Destination";
			this.m_lblPressureModDest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_cmbPressureModDest
			// 
			this.m_cmbPressureModDest.BorderColor = Color.FromArgb(45, 45, 45);
			this.m_cmbPressureModDest.ButtonHot = (Image)(resources.GetObject("m_cmbPressureModDest.ButtonHot"));
			this.m_cmbPressureModDest.ButtonNormal = (Image)(resources.GetObject("m_cmbPressureModDest.ButtonNormal"));
			this.m_cmbPressureModDest.ButtonPressed = (Image)(resources.GetObject("m_cmbPressureModDest.ButtonPressed"));
			this.m_cmbPressureModDest.ButtonSurfacePressed = (Image)(resources.GetObject("m_cmbPressureModDest.ButtonSurafacePressed"));
			this.m_cmbPressureModDest.ButtonSurfaceHot = (Image)(resources.GetObject("m_cmbPressureModDest.ButtonSurfaceHot"));
			this.m_cmbPressureModDest.ButtonSurfaceNormal = (Image)(resources.GetObject("m_cmbPressureModDest.ButtonSurfaceNormal"));
			this.m_cmbPressureModDest.DropDownHeight = 100;
			this.m_cmbPressureModDest.Font = new Font("Calibri", 9F);
			this.m_cmbPressureModDest.ForeColor = Color.Black;
			this.m_cmbPressureModDest.ItemHotBackColor = Color.BlanchedAlmond;
			this.m_cmbPressureModDest.ItemHotForeColor = Color.Black;
			this.m_cmbPressureModDest.ItemNormalForeColor = Color.Bisque;
			this.m_cmbPressureModDest.Location = new Point(230, 102);
			this.m_cmbPressureModDest.Margin = new System.Windows.Forms.Padding(0);
			this.m_cmbPressureModDest.Name = "m_cmbPressureModDest";
			this.m_cmbPressureModDest.PopUpBackColor = Color.FromArgb(73, 77, 80);
			this.m_cmbPressureModDest.ScrollBarArrowHotColor = Color.Aqua;
			this.m_cmbPressureModDest.ScrollBarArrowNormalColor = Color.AntiqueWhite;
			this.m_cmbPressureModDest.ScrollBarArrowPressedColor = Color.Aquamarine;
			this.m_cmbPressureModDest.ScrollBarMinimumThumbHight = 10;
			this.m_cmbPressureModDest.ScrollBarThumbMovingColor = Color.Beige;
			this.m_cmbPressureModDest.ScrollBarThumbNormalColor = Color.Azure;
			this.m_cmbPressureModDest.ScrollBarTrackColor = Color.AliceBlue;
			this.m_cmbPressureModDest.SelectedIndex = -1;
			this.m_cmbPressureModDest.Size = new Size(154, 21);
			this.m_cmbPressureModDest.TabIndex = 1;
			this.m_cmbPressureModDest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_cmbPressureModDest.TextBackColor = Color.FromArgb(152, 152, 157);
			// 
			// m_cmbYModDest
			// 
			this.m_cmbYModDest.BorderColor = Color.FromArgb(45, 45, 45);
			this.m_cmbYModDest.ButtonHot = (Image)(resources.GetObject("m_cmbYModDest.ButtonHot"));
			this.m_cmbYModDest.ButtonNormal = (Image)(resources.GetObject("m_cmbYModDest.ButtonNormal"));
			this.m_cmbYModDest.ButtonPressed = (Image)(resources.GetObject("m_cmbYModDest.ButtonPressed"));
			this.m_cmbYModDest.ButtonSurfacePressed = (Image)(resources.GetObject("m_cmbYModDest.ButtonSurafacePressed"));
			this.m_cmbYModDest.ButtonSurfaceHot = (Image)(resources.GetObject("m_cmbYModDest.ButtonSurfaceHot"));
			this.m_cmbYModDest.ButtonSurfaceNormal = (Image)(resources.GetObject("m_cmbYModDest.ButtonSurfaceNormal"));
			this.m_cmbYModDest.DropDownHeight = 100;
			this.m_cmbYModDest.Font = new Font("Calibri", 9F);
			this.m_cmbYModDest.ForeColor = Color.Black;
			this.m_cmbYModDest.ItemHotBackColor = Color.BlanchedAlmond;
			this.m_cmbYModDest.ItemHotForeColor = Color.Black;
			this.m_cmbYModDest.ItemNormalForeColor = Color.Bisque;
			this.m_cmbYModDest.Location = new Point(230, 71);
			this.m_cmbYModDest.Margin = new System.Windows.Forms.Padding(0);
			this.m_cmbYModDest.Name = "m_cmbYModDest";
			this.m_cmbYModDest.PopUpBackColor = Color.FromArgb(73, 77, 80);
			this.m_cmbYModDest.ScrollBarArrowHotColor = Color.Aqua;
			this.m_cmbYModDest.ScrollBarArrowNormalColor = Color.AntiqueWhite;
			this.m_cmbYModDest.ScrollBarArrowPressedColor = Color.Aquamarine;
			this.m_cmbYModDest.ScrollBarMinimumThumbHight = 10;
			this.m_cmbYModDest.ScrollBarThumbMovingColor = Color.Beige;
			this.m_cmbYModDest.ScrollBarThumbNormalColor = Color.Azure;
			this.m_cmbYModDest.ScrollBarTrackColor = Color.AliceBlue;
			this.m_cmbYModDest.SelectedIndex = -1;
			this.m_cmbYModDest.Size = new Size(154, 21);
			this.m_cmbYModDest.TabIndex = 1;
			this.m_cmbYModDest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_cmbYModDest.TextBackColor = Color.FromArgb(152, 152, 157);
			// 
			// m_cmbXModDest
			// 
			this.m_cmbXModDest.BorderColor = Color.FromArgb(45, 45, 45);
			this.m_cmbXModDest.ButtonHot = (Image)(resources.GetObject("m_cmbXModDest.ButtonHot"));
			this.m_cmbXModDest.ButtonNormal = (Image)(resources.GetObject("m_cmbXModDest.ButtonNormal"));
			this.m_cmbXModDest.ButtonPressed = (Image)(resources.GetObject("m_cmbXModDest.ButtonPressed"));
			this.m_cmbXModDest.ButtonSurfacePressed = (Image)(resources.GetObject("m_cmbXModDest.ButtonSurafacePressed"));
			this.m_cmbXModDest.ButtonSurfaceHot = (Image)(resources.GetObject("m_cmbXModDest.ButtonSurfaceHot"));
			this.m_cmbXModDest.ButtonSurfaceNormal = (Image)(resources.GetObject("m_cmbXModDest.ButtonSurfaceNormal"));
			this.m_cmbXModDest.DropDownHeight = 100;
			this.m_cmbXModDest.Font = new Font("Calibri", 9F);
			this.m_cmbXModDest.ForeColor = Color.Black;
			this.m_cmbXModDest.ItemHotBackColor = Color.BlanchedAlmond;
			this.m_cmbXModDest.ItemHotForeColor = Color.Black;
			this.m_cmbXModDest.ItemNormalForeColor = Color.Bisque;
			this.m_cmbXModDest.Location = new Point(230, 40);
			this.m_cmbXModDest.Margin = new System.Windows.Forms.Padding(0);
			this.m_cmbXModDest.Name = "m_cmbXModDest";
			this.m_cmbXModDest.PopUpBackColor = Color.FromArgb(73, 77, 80);
			this.m_cmbXModDest.ScrollBarArrowHotColor = Color.Aqua;
			this.m_cmbXModDest.ScrollBarArrowNormalColor = Color.AntiqueWhite;
			this.m_cmbXModDest.ScrollBarArrowPressedColor = Color.Aquamarine;
			this.m_cmbXModDest.ScrollBarMinimumThumbHight = 10;
			this.m_cmbXModDest.ScrollBarThumbMovingColor = Color.Beige;
			this.m_cmbXModDest.ScrollBarThumbNormalColor = Color.Azure;
			this.m_cmbXModDest.ScrollBarTrackColor = Color.AliceBlue;
			this.m_cmbXModDest.SelectedIndex = -1;
			this.m_cmbXModDest.Size = new Size(154, 21);
			this.m_cmbXModDest.TabIndex = 1;
			this.m_cmbXModDest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_cmbXModDest.TextBackColor = Color.FromArgb(152, 152, 157);
			// 
			// m_lblPatchName
			// 
			this.m_lblPatchName.Font = new Font("Calibri", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.m_lblPatchName.ForeColor = Color.White;
			this.m_lblPatchName.Location = new Point(11, 9);
			this.m_lblPatchName.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
			this.m_lblPatchName.Name = "m_lblPatchName";
			this.m_lblPatchName.Size = new Size(39, 20);
			this.m_lblPatchName.TabIndex = 2;
			this.m_lblPatchName.Text = "Patch";
			this.m_lblPatchName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WhooshDeflectorsPatchEditPanel
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_lblPressureModDest);
			this.Controls.Add(this.m_lblYModDest);
			this.Controls.Add(this.m_lblPatchName);
			this.Controls.Add(this.m_lblXModDest);
			this.Controls.Add(this.m_cmbPressureModDest);
			this.Controls.Add(this.m_cmbYModDest);
			this.Controls.Add(this.m_cmbXModDest);
			this.DoubleBuffered = true;
			this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "WhooshDeflectorsPatchEditPanel";
			this.Size = new Size(413, 159);
			this.ResumeLayout(false);
		}
		#endregion

		private GameSynthComboBox m_cmbXModDest;
		private System.Windows.Forms.Label m_lblXModDest;
		private GameSynthComboBox m_cmbYModDest;
		private System.Windows.Forms.Label m_lblYModDest;
		private GameSynthComboBox m_cmbPressureModDest;
		private System.Windows.Forms.Label m_lblPressureModDest;
		private System.Windows.Forms.Label m_lblPatchName;
	}
}
