namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper {
	partial class GameSynthVoiceFXSliderPanel {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameSynthVoiceFXSliderPanel));
			this.m_lblParameterName = new System.Windows.Forms.Label();
			this.m_lblValue = new System.Windows.Forms.Label();
			this.m_slider = new GameSynthRandomRangeSlider();
			this.SuspendLayout();
			// 
			// m_lblParameterName
			// 
			this.m_lblParameterName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblParameterName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblParameterName.ForeColor = System.Drawing.Color.White;
			this.m_lblParameterName.Location = new System.Drawing.Point(0, 0);
			this.m_lblParameterName.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this.m_lblParameterName.Name = "m_lblParameterName";
			this.m_lblParameterName.Size = new System.Drawing.Size(50, 14);
			this.m_lblParameterName.TabIndex = 1;
			this.m_lblParameterName.Text = "label1";
			this.m_lblParameterName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblValue
			// 
			this.m_lblValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblValue.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblValue.ForeColor = System.Drawing.Color.White;
			this.m_lblValue.Location = new System.Drawing.Point(52, 0);
			this.m_lblValue.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
			this.m_lblValue.Name = "m_lblValue";
			this.m_lblValue.Size = new System.Drawing.Size(98, 14);
			this.m_lblValue.TabIndex = 2;
			this.m_lblValue.Text = "label1";
			this.m_lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_slider
			// 
			this.m_slider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_slider.ColorOfRandomArea = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(246)))), ((int)(((byte)(0)))));
			this.m_slider.ColorOfSlideArea = System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(14)))), ((int)(((byte)(27)))));
			this.m_slider.ColorOfValueArea = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(87)))), ((int)(((byte)(96)))));
			this.m_slider.DisplayValue = 0F;
			this.m_slider.DisplayValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
			this.m_slider.IncrementalValueForRandom = 0.1F;
			this.m_slider.InnerValue = 0F;
			this.m_slider.LargeIncrementalValue = 0.5F;
			this.m_slider.Location = new System.Drawing.Point(70, 15);
			this.m_slider.Margin = new System.Windows.Forms.Padding(0);
			this.m_slider.MaximumRandomValue = 1F;
			this.m_slider.Name = "m_slider";
			this.m_slider.RandomValue = 0F;
			this.m_slider.Size = new System.Drawing.Size(77, 22);
			this.m_slider.SlidableAreaHeight = 6;
			this.m_slider.SmallIncrementalValue = 0.1F;
			this.m_slider.TabIndex = 5;
			this.m_slider.ThumbColor = System.Drawing.Color.Black;
			this.m_slider.ThumbHeight = 22;
			this.m_slider.ThumbImage = ((System.Drawing.Image)(resources.GetObject("m_slider.ThumbImage")));
			this.m_slider.ThumbWidth = 22;
			// 
			// GameSynthVoiceFXSliderPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.m_slider);
			this.Controls.Add(this.m_lblValue);
			this.Controls.Add(this.m_lblParameterName);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "GameSynthVoiceFXSliderPanel";
			this.Size = new System.Drawing.Size(150, 37);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label m_lblParameterName;
		private System.Windows.Forms.Label m_lblValue;
		private GameSynthRandomRangeSlider m_slider;
	}
}
