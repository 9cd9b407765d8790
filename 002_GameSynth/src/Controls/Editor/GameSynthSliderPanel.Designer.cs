namespace GameSynth.Controls.Editor
{
	partial class GameSynthSliderPanel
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameSynthSliderPanel));
			this.m_lblParameterName = new System.Windows.Forms.Label();
			this.m_lblValue = new System.Windows.Forms.Label();
			this.m_slider = new GameSynth.GameSynthRandomRangeSlider();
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
			this.m_lblParameterName.TabIndex = 0;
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
			this.m_lblValue.TabIndex = 1;
			this.m_lblValue.Text = "label1";
			this.m_lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_slider
			// 
			this.m_slider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_slider.ColorOfRandomArea = System.Drawing.Color.FromArgb(255, 246, 0);
			this.m_slider.ColorOfSlideArea = System.Drawing.Color.FromArgb(14, 14, 27);
			this.m_slider.ColorOfValueArea = System.Drawing.Color.FromArgb(87, 87, 96);
			this.m_slider.DisplayValue = 0F;
			this.m_slider.DisplayValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
			this.m_slider.IncrementalValueForRandom = 0.1F;
			this.m_slider.InnerValue = 0F;
			this.m_slider.LargeIncrementalValue = 0.5F;
			this.m_slider.Location = new System.Drawing.Point(46, 15);
			this.m_slider.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.m_slider.MaximumRandomValue = 1F;
			this.m_slider.Name = "m_slider";
			this.m_slider.RandomValue = 0F;
			this.m_slider.Size = new System.Drawing.Size(104, 22);
			this.m_slider.SlidableAreaHeight = 6;
			this.m_slider.SmallIncrementalValue = 0.1F;
			this.m_slider.TabIndex = 4;
			this.m_slider.ThumbColor = System.Drawing.Color.Black;
			this.m_slider.ThumbHeight = 22;
			this.m_slider.ThumbImage = ((System.Drawing.Image)(resources.GetObject("m_slider.ThumbImage")));
			this.m_slider.ThumbWidth = 22;
			// 
			// GameSynthSliderPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.m_slider);
			this.Controls.Add(this.m_lblValue);
			this.Controls.Add(this.m_lblParameterName);
			this.DoubleBuffered = true;
			this.Name = "GameSynthSliderPanel";
			this.Size = new System.Drawing.Size(150, 37);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label m_lblParameterName;
		private System.Windows.Forms.Label m_lblValue;
		private GameSynthRandomRangeSlider m_slider;
	}
}
