/*
 * A horizontal strip of model-selection buttons between two scroll arrows. Each AddButton variant
 * wraps a synthesizer name, patch type and editor type in an InnerButton panel, adds it to a
 * non-wrapping flow panel and hooks its MouseDown. The Type-based variants instantiate the model
 * to compose the three state images. Selecting by left click, by name or by function key marks one
 * button Selected, scrolls it into view, repaints, and raises SynthesizerSelected with that
 * button's name and types. The click and key paths skip the event when Globals.Patch already has
 * the chosen type.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using GameSynth.Data;

namespace GameSynth.Controls
{
    /// <summary>
    /// 使用可能なサウンドモデルの一覧をボタン形式で表示するコントロール
    /// </summary>
    public class SoundModelSelectorV2 : UserControl
    {
    	/// <summary>
    	/// 機能ボタン一個当たりのサイズ
    	/// </summary>
        private static readonly Size SIZE_BUTTON = new Size(150, 76);
        /// <summary>
        /// 選択ボタンの画像のパディング
        /// </summary>
        private static readonly Point POS_IMAGE = new Point(15, 4);
        /// <summary>
        /// 選択ボタンの画像のサイズ
        /// </summary>
        private static readonly Size SIZE_IMAGE = new Size(120, 52);


		#region Event&Delegate
		/// <summary>
		/// モデル選択変更時に呼ばれるイベントデリゲート
		/// </summary>
        public delegate void SoundModelSelectorV2SelectSoundModelEventHandler(SoundModelSelectorV2 sender, string synthesizerName, Type patchType, Type editorType);

		/// <summary>
		/// モデル選択変更時のイベントデリゲートに渡される型
		/// </summary>
        public event SoundModelSelectorV2SelectSoundModelEventHandler SynthesizerSelected;
		#endregion
		
        

        /// <summary>
        /// ボタンの状態
        /// </summary>
        enum ButtonState
        {
            /// <summary>
            /// Default enum value, so new buttons start unselected. Hover moves a button only
            /// between Normal and Hot, so a Selected button keeps its look while hovered.
            /// </summary>
            Normal,
            Hot,
            Selected
        }

        /// <summary>
        /// 機能ボタン内に設置されている機能選択ボタンを表すクラス
        /// </summary>
        private class InnerButton : System.Windows.Forms.Panel
        {
        	/// <summary>
        	/// モデル名を参照
        	/// </summary>
        	public string SynthesizerName{ get; private set; }
        	
        	/// <summary>
        	/// モデルのPatchの型を参照
        	/// </summary>
            public Type PatchType { get; private set; }
            
            /// <summary>
            /// モデルのEditorの型を参照
            /// </summary>
            public Type EditorType { get; private set; }
            
            /// <summary>
            /// 機能ボタンのボタンの状態を参照
            /// </summary>
            public ButtonState CurrentButtonState
            {
                // Setting this does not repaint; callers refresh the selector afterwards, and
                // Control.Refresh also invalidates child controls.
                get { return this.m_buttonState; }
                set { this.m_buttonState = value; }
            }

            private ButtonState m_buttonState;
            private Image m_imgNormal;
            private Image m_imgHot;
            private Image m_imgPressed;


            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="synthesizerName">モデル名</param>
            /// <param name="patchType"></param>
            /// <param name="editorType"></param>
            /// <param name="width"></param>
            /// <param name="height"></param>
            /// <param name="normalImage"></param>
            /// <param name="hotImage"></param>
            /// <param name="pressedImage"></param>
            public InnerButton(string synthesizerName, Type patchType, Type editorType, int width, int height,
                                Bitmap normalImage, Bitmap hotImage, Bitmap pressedImage)
            {
                // Images are kept as given and stretched to the button size when painted; every
                // caller here passes the 150x76 SIZE_BUTTON.
                this.SynthesizerName = synthesizerName;

                this.PatchType = patchType;
                this.EditorType = editorType;

                this.m_imgNormal = normalImage;
                this.m_imgHot = hotImage;
                this.m_imgPressed = pressedImage;

                this.Size = new Size(width, height);
                // Zero margin places buttons exactly one SIZE_BUTTON.Width apart, matching the
                // per-button arithmetic in m_btnScrollRight_Click.
                this.Margin = System.Windows.Forms.Padding.Empty;
                this.DoubleBuffered = true;
            }

            //--イベント--
            //-------------------------------------------------------------------

            /// <summary>
            /// ペイントイベント
            /// </summary>
            /// <param name="e">イベント引数</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                // Draws the image for the current state, stretched over the whole panel, before
                // base painting.
                switch (this.m_buttonState)
                {
                    case ButtonState.Normal:
                        e.Graphics.DrawImage(this.m_imgNormal, 0, 0, this.Width, this.Height);
                        break;

                    case ButtonState.Hot:
                        e.Graphics.DrawImage(this.m_imgHot, 0, 0, this.Width, this.Height);
                        break;

                    case ButtonState.Selected:
                        e.Graphics.DrawImage(this.m_imgPressed, 0, 0, this.Width, this.Height);
                        break;
                }
                base.OnPaint(e);
            }

            /// <summary>
            /// マウスが上にかぶさり押されていない時
            /// </summary>
            /// <param name="e"></param>
            protected override void OnMouseEnter(EventArgs e)
            {
                // On hover only Normal becomes Hot, so hovering a Selected button keeps the
                // pressed image.
                if (this.m_buttonState == ButtonState.Normal)
                {
                    this.m_buttonState = ButtonState.Hot;
                    this.Refresh();
                }
                base.OnMouseEnter(e);
            }

            /// <summary>
            /// マウスがこのインナーボタンから離れた時
            /// </summary>
            /// <param name="e"></param>
            protected override void OnMouseLeave(EventArgs e)
            {
                // Mirrors OnMouseEnter: only Hot reverts, so leaving a Selected button keeps it
                // selected.
                if (this.m_buttonState == ButtonState.Hot)
                {
                    this.m_buttonState = ButtonState.Normal;
                    this.Refresh();
                }
                base.OnMouseLeave(e);
            }
        }

        /// <summary>
        /// The one button in Selected state, or null. Every selection path resets the previous
        /// button to Normal before replacing it.
        /// </summary>
        private InnerButton m_selectedButton;

        private System.ComponentModel.IContainer components;
        private SoundModelScrollButton m_btnScrollLeft;
        private System.Windows.Forms.FlowLayoutPanel m_pnlModels;
        private SoundModelScrollButton m_btnScrollRight;

        //--コンストラクタ--
        //-------------------------------------------------------------------

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SoundModelSelectorV2()
        {
            this.InitializeComponent();
        }

        //--システム系メソッド--
        //-------------------------------------------------------------------

        protected override void OnLoad(System.EventArgs e)
        {
            // Scroll handlers are attached at load time rather than in InitializeComponent, so the
            // arrows do nothing before the control loads.
            this.m_btnScrollLeft.Click += new System.EventHandler(this.m_btnScrollLeft_Click);
            this.m_btnScrollRight.Click += new System.EventHandler(this.m_btnScrollRight_Click);

            base.OnLoad(e);
        }

		/// <summary>
		/// 機能選択ボタンを追加
		/// </summary>
		public void AddButton(string synthesizerName, Type patchType, Type editorType, 
		                      Bitmap imgNormal, Bitmap imgHot, Bitmap imgPressed)
        {
            // Uses images supplied by the caller. This overload is the only one that also
            // registers the model in Globals.ModelsInfo.
            InnerButton button = new InnerButton(synthesizerName, patchType, editorType,
                                                SIZE_BUTTON.Width, SIZE_BUTTON.Height, imgNormal, imgHot, imgPressed);

            //--ボタン追加
            this.m_pnlModels.Controls.Add(button);
            // All buttons share one MouseDown handler, which tells them apart by sender.
            button.MouseDown += new MouseEventHandler(this.innerButton_MouseDown);
            //--モデル情報追加
            Globals.ModelsInfo.Add(new ModelInformation(synthesizerName, patchType, editorType));
        }
        
        /// <summary>
        /// Editorを指定してボタンを追加するメソッド
        /// 内部でボタン表示用の画像を作成する
        /// </summary>
        /// <param name="modelType"></param>
        /// <param name="editorType"></param>
        public void AddButton(Type modelType, Type editorType)
        {
        	// Creates an instance only to read its Name and ModelPicture. Activator.CreateInstance
        	// throws if modelType lacks a public parameterless constructor, and a type that isn't
        	// a Patch yields null and adds nothing.
        	var model = Activator.CreateInstance(modelType) as Patch;
        	
        	if(model != null){
	        	// The three images are composed from the same picture and name over the normal,
	        	// hot and selected base artwork.
	        	var button = new InnerButton(
					model.Name, modelType, editorType,
					SIZE_BUTTON.Width, SIZE_BUTTON.Height,
					this.CreateButtonImage(model.ModelPicture,
			                               model.Name,
			                               Properties.Resources.GS_ModelButtonBase_Normal),
					this.CreateButtonImage(model.ModelPicture,
			                               model.Name,
			                               Properties.Resources.GS_ModelButtonBase_Hot),
					this.CreateButtonImage(model.ModelPicture,
			                               model.Name,
			                               Properties.Resources.GS_ModelButtonBase_Selected));
			
	            this.m_pnlModels.Controls.Add(button);
	            button.MouseDown += new MouseEventHandler(this.innerButton_MouseDown);
        	}
        }
        
        
        /// <summary>
        /// Same steps as AddButton(Type, Type), but pairs the model with EmptyEditor instead of an
        /// editor chosen by the caller.
        /// </summary>
        public void AddButtonWithDummyEditor(Type modelType)
        {
        	var model = Activator.CreateInstance(modelType) as Patch;
        	
        	if(model != null){
	        	var button = new InnerButton(
					model.Name, modelType, typeof(EmptyEditor),
					SIZE_BUTTON.Width, SIZE_BUTTON.Height,
					this.CreateButtonImage(model.ModelPicture,
			                               model.Name,
			                               Properties.Resources.GS_ModelButtonBase_Normal),
					this.CreateButtonImage(model.ModelPicture,
			                               model.Name,
			                               Properties.Resources.GS_ModelButtonBase_Hot),
					this.CreateButtonImage(model.ModelPicture,
			                               model.Name,
			                               Properties.Resources.GS_ModelButtonBase_Selected));
			
	            this.m_pnlModels.Controls.Add(button);
	            button.MouseDown += new MouseEventHandler(this.innerButton_MouseDown);
        	}
        }

        /// <summary>
        /// モデル名で指定した機能選択ボタンにフォーカスを移動させる
        /// </summary>
        /// <param name="synthesizerName"></param>
        public void SelectButton(string synthesizerName)
        {
            // Clears the current selection first, so a name with no matching button leaves nothing
            // selected and raises no event.
            if (this.m_selectedButton != null)
            {
                this.m_selectedButton.CurrentButtonState = ButtonState.Normal;
            }
            this.m_selectedButton = null;

            // The loop doesn't stop at a match. If several buttons share the name, each is
            // selected in turn, the event fires for each, and the last one stays selected. Unlike
            // the key and mouse paths, the event fires even when Globals.Patch already has this
            // patch type.
            foreach (Control item in this.m_pnlModels.Controls)
            {
                InnerButton ib = item as InnerButton;
                if (ib != null && ib.SynthesizerName == synthesizerName)
                {
                    if (this.m_selectedButton != null)
                    {
                        this.m_selectedButton.CurrentButtonState = ButtonState.Normal;
                    }
                    this.m_selectedButton = ib;
                    this.m_selectedButton.CurrentButtonState = ButtonState.Selected;
                    this.m_pnlModels.ScrollControlIntoView(item);
                    this.Refresh();

                    if (this.SynthesizerSelected != null)
                    {
                        this.SynthesizerSelected(this, this.m_selectedButton.SynthesizerName, 
                                                 this.m_selectedButton.PatchType, 
                                                 this.m_selectedButton.EditorType);
                    }
                }
            }
        }

		/// <summary>
		/// 上から順にF1, F2と対応している
		/// </summary>
        public void SelectButtonFromFunctionKey(Keys key)
        {
            List<Keys> keyList = new List<Keys>(){
            	Keys.F1,Keys.F2,Keys.F3,Keys.F4,Keys.F5,
            	Keys.F6,Keys.F7,Keys.F8,Keys.F9,Keys.F10,
            	Keys.F11,Keys.F12,Keys.F13,Keys.F14,Keys.F15,
            	Keys.F16,Keys.F17,Keys.F18,Keys.F19,Keys.F20,
            	Keys.F21,Keys.F22,Keys.F23,Keys.F24
            };
            // Only F1 to F24 are accepted; any other key returns without touching the selection.
            if(keyList.Contains(key) == false) {
            	return;
            }
            
            // The key name minus its F gives the one-based number; e.g. F7 becomes "7" and index
            // 6, so index ranges from 0 to 23.
            var index = int.Parse(key.ToString().Replace("F", ""))-1;
            // Children are looked up by position in the order they were added, and keys beyond the
            // button count are ignored.
            if (index < this.m_pnlModels.Controls.Count)
            {
                InnerButton ib = this.m_pnlModels.Controls[index] as InnerButton;
                if (ib != null)
                {
                    if (this.m_selectedButton != null)
                    {
                        this.m_selectedButton.CurrentButtonState = ButtonState.Normal;
                    }
                    this.m_selectedButton = ib;
                    this.m_selectedButton.CurrentButtonState = ButtonState.Selected;
                    this.m_pnlModels.ScrollControlIntoView(this.m_selectedButton);
                    this.Refresh();

                    if (this.SynthesizerSelected != null)
                    {
                        // Skips the event when the current global patch already has the selected
                        // type, so reselecting the active model raises nothing, although the
                        // button still shows as selected.
                        if (Globals.Patch == null || !Globals.Patch.GetType().Equals(this.m_selectedButton.PatchType))
                        {
	                        this.SynthesizerSelected(
	                            this,
	                            this.m_selectedButton.SynthesizerName, 
	                            this.m_selectedButton.PatchType,
	                            this.m_selectedButton.EditorType);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 機能選択ボタン用の画像を作成する
        /// </summary>
        /// <param name="modelImage">選択ボタンの写真</param>
        /// <param name="modelName">選択ボタンの名称</param>
        /// <param name="baseImage">選択ボタンのベース（ボタンの形）</param>
        Bitmap CreateButtonImage(Image modelImage, string modelName, Image baseImage)
        {
            // Returns a new bitmap the size of the base artwork. It draws the base, then the model
            // picture in the 120x52 box at (15, 4), then the name centred in the strip below.
            Bitmap baseBmp = new Bitmap(baseImage.Width, baseImage.Height);
            
            using (var g = Graphics.FromImage(baseBmp))
            {
            	//選択ボタンのベース（ボタンの形）を描画
                g.DrawImage(baseImage, 0, 0, baseBmp.Width, baseBmp.Height);
                //機能選択ボタンの画像を右上に描画
                g.DrawImage(modelImage, new Rectangle(SoundModelSelectorV2.POS_IMAGE, SoundModelSelectorV2.SIZE_IMAGE));
                
                //モデル名を下に表示
				using (Font f = new Font(GUIUtils.FONT_FAMILY_DICTIONARY["NotoSans"], 10f, FontStyle.Regular)) {
	                // The strip runs from just below the picture to the bottom edge; for a 76-high
	                // base it starts at 56 and is 20 high.
	                Rectangle strRect = new Rectangle(0,
	                                        			SoundModelSelectorV2.POS_IMAGE.Y + SoundModelSelectorV2.SIZE_IMAGE.Height,
	                                        			baseBmp.Width,
	                                        			baseBmp.Height - (POS_IMAGE.Y + SIZE_IMAGE.Height));
					
					baseBmp.GetPixel(SoundModelSelectorV2.POS_IMAGE.X + 5, strRect.Y + 2);
                  
	                //ズレ調整
	                var strSize = g.MeasureString(modelName, f);
	                // Centres the measured text. For a 150-wide base and text measuring 60x16, x =
	                // 75 - 30 = 45 and y = 56 + (10 - 8) = 58.
	                var x = baseImage.Width / 2f - (strSize.Width/2);
					var y = strRect.Top + ((strRect.Height/2f)-(strSize.Height/2f));
					
					g.DrawString(modelName, f, Brushes.White, x, y);
				}
            }

            return baseBmp;
        }

        /// <summary>
        /// 左矢印ボタンがクリックされた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnScrollLeft_Click(object sender, EventArgs e)
        {
            // Does nothing when the panel has no horizontal scrolling.
            if (this.m_pnlModels.HorizontalScroll.Enabled == true)
            {
                // Moves back one button width, floored at 0, then clamped into the scrollbar's
                // range; e.g. 200 becomes 50 and 100 becomes 0.
                int hScroll = Math.Max(0, this.m_pnlModels.HorizontalScroll.Value - SIZE_BUTTON.Width);
                hScroll = Math.Max(this.m_pnlModels.HorizontalScroll.Minimum, 
                                    Math.Min(this.m_pnlModels.HorizontalScroll.Maximum, hScroll));
                
                this.m_pnlModels.HorizontalScroll.Value = hScroll;
                this.m_pnlModels.HorizontalScroll.Value = hScroll; // 2linesはなんとコードを見てもよくわからなかった。
            }
        }

        /// <summary>
        /// 右矢印ボタンがクリックされた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnScrollRight_Click(object sender, EventArgs e)
        {
            if (this.m_pnlModels.HorizontalScroll.Enabled == true)
            {
                // Moves forward one button width, but no further than the width of all buttons
                // minus the panel width. With a 255-wide panel and 4 buttons the cap is |255 -
                // 600| = 345, so 300 becomes 345.
                int hScroll = Math.Min(Math.Abs(this.m_pnlModels.Width - (SIZE_BUTTON.Width * this.m_pnlModels.Controls.Count)), 
                                        this.m_pnlModels.HorizontalScroll.Value + SIZE_BUTTON.Width);
                hScroll = Math.Max(this.m_pnlModels.HorizontalScroll.Minimum, 
                                    Math.Min(this.m_pnlModels.HorizontalScroll.Maximum, hScroll));
                
                this.m_pnlModels.HorizontalScroll.Value = hScroll;
                this.m_pnlModels.HorizontalScroll.Value = hScroll; // 2linesはなんとコードを見てもよくわからなかった。
            }
        }

        /// <summary>
        /// 機能選択for this.m_selectedButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void innerButton_MouseDown(object sender, MouseEventArgs e)
        {
        	//左クリックでのみ選択
            if (e.Button == MouseButtons.Left)
            {
                // Follows the same selection steps as SelectButtonFromFunctionKey, including the
                // check against Globals.Patch before raising the event.
                var ib = sender as InnerButton;
                if (ib != null)
                {
                    if (this.m_selectedButton != null)
                    {
                        this.m_selectedButton.CurrentButtonState = ButtonState.Normal;
                    }

                    this.m_selectedButton = ib;
                    this.m_selectedButton.CurrentButtonState = ButtonState.Selected;
                    // Scrolls a partly hidden button fully onto the panel.
                    this.m_pnlModels.ScrollControlIntoView(ib);
                    this.Refresh();

                    if (this.SynthesizerSelected != null)
                    {
                        if (Globals.Patch == null || !Globals.Patch.GetType().Equals(this.m_selectedButton.PatchType))
                        {
	                        this.SynthesizerSelected(
	                            this, this.m_selectedButton.SynthesizerName, this.m_selectedButton.PatchType,
	                            this.m_selectedButton.EditorType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal; base.Dispose then handles
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Lays out the 293x76 control. The scroll buttons dock to the left and right edges at 19
        /// pixels wide, and the flow panel sits between them at x 19, anchored on all sides, with
        /// wrapping off and auto-scroll on. MinimumSize and MaximumSize pin the height at 76, while
        /// the panel is 96 high. Each scroll button's state images come from the project resources.
        /// </summary>
        void InitializeComponent()
        {
            this.m_pnlModels = new System.Windows.Forms.FlowLayoutPanel();
            this.m_btnScrollRight = new GameSynth.Controls.SoundModelScrollButton();
            this.m_btnScrollLeft = new GameSynth.Controls.SoundModelScrollButton();
            this.SuspendLayout();
            // 
            // m_pnlModels
            // 
            this.m_pnlModels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlModels.AutoScroll = true;
            this.m_pnlModels.Location = new System.Drawing.Point(19, 0);
            this.m_pnlModels.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlModels.Name = "m_pnlModels";
            this.m_pnlModels.Size = new System.Drawing.Size(255, 96);
            this.m_pnlModels.TabIndex = 1;
            this.m_pnlModels.WrapContents = false;
            // 
            // m_btnScrollRight
            // 
            this.m_btnScrollRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_btnScrollRight.Image = global::GameSynth.Properties.Resources.SMSSBTN_Right_Normal;
            this.m_btnScrollRight.ImageDisabled = global::GameSynth.Properties.Resources.SMSSBTN_Right_Disabled;
            this.m_btnScrollRight.ImageHot = global::GameSynth.Properties.Resources.SMSSBTN_Right_Hot;
            this.m_btnScrollRight.ImageNormal = global::GameSynth.Properties.Resources.SMSSBTN_Right_Normal;
            this.m_btnScrollRight.ImagePressed = global::GameSynth.Properties.Resources.SMSSBTN_Right_Pressed;
            this.m_btnScrollRight.Location = new System.Drawing.Point(274, 0);
            this.m_btnScrollRight.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.m_btnScrollRight.Name = "m_btnScrollRight";
            this.m_btnScrollRight.Size = new System.Drawing.Size(19, 76);
            this.m_btnScrollRight.TabIndex = 2;
            this.m_btnScrollRight.Text = "soundModelScrollButton1";
            this.m_btnScrollRight.UseVisualStyleBackColor = true;
            // 
            // m_btnScrollLeft
            // 
            this.m_btnScrollLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_btnScrollLeft.Image = global::GameSynth.Properties.Resources.SMSSBTN_Left_Normal;
            this.m_btnScrollLeft.ImageDisabled = global::GameSynth.Properties.Resources.SMSSBTN_Left_Disabled;
            this.m_btnScrollLeft.ImageHot = global::GameSynth.Properties.Resources.SMSSBTN_Left_Hot;
            this.m_btnScrollLeft.ImageNormal = global::GameSynth.Properties.Resources.SMSSBTN_Left_Normal;
            this.m_btnScrollLeft.ImagePressed = global::GameSynth.Properties.Resources.SMSSBTN_Left_Pressed;
            this.m_btnScrollLeft.Location = new System.Drawing.Point(0, 0);
            this.m_btnScrollLeft.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.m_btnScrollLeft.Name = "m_btnScrollLeft";
            this.m_btnScrollLeft.Size = new System.Drawing.Size(19, 76);
            this.m_btnScrollLeft.TabIndex = 0;
            this.m_btnScrollLeft.Text = "soundModelScrollButton1";
            this.m_btnScrollLeft.UseVisualStyleBackColor = true;
            // 
            // SoundModelSelectorV2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_btnScrollRight);
            this.Controls.Add(this.m_pnlModels);
            this.Controls.Add(this.m_btnScrollLeft);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MaximumSize = new System.Drawing.Size(2000, 76);
            this.MinimumSize = new System.Drawing.Size(50, 76);
            this.Name = "SoundModelSelectorV2";
            this.Size = new System.Drawing.Size(293, 76);
            this.ResumeLayout(false);
        }
    }
}
