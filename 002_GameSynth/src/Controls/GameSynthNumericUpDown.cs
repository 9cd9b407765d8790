/*
 * A Windows Forms numeric spinner that draws its own two-line border and a pair of gradient
 * up/down buttons beside an embedded borderless text box. The number is held as a double, and
 * every assignment through Value clamps it to Minimum/Maximum, rounds it, rewrites the text box
 * and raises ValueChanged. Button clicks, the held-button repeat timer and the Up/Down keys in the
 * text box all step the number through Value. Typed text comes back through the text box's
 * ValueCheck event, where it is parsed and then assigned. OnLoad must run before the text box
 * takes part, because it wires the text box handlers and adds the box as a child. OnSizeChanged
 * recomputes the inset work space, the button rectangles and the text box bounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using System.Drawing.Drawing2D;
using System.Globalization;

namespace GameSynth.Controls
{
    /// <summary>
    /// Without a message, the attribute only makes the compiler warn wherever the class is used.
    /// </summary>
    [Obsolete]
    public class GameSynthNumericUpDown : UserControl
    {
        /// <summary>
        /// Outer border colour, drawn as a one-pixel rectangle on the client edge in
        /// OnPaintBackground; m_borderColor2 is drawn one pixel further in.
        /// </summary>
        private Color m_borderColor1 = Color.FromArgb(43, 43, 43);
        private Color m_borderColor2 = Color.FromArgb(152, 152, 157);

        //コントロールの描画可能な領域を格納
        private Rectangle m_workSpace = Rectangle.Empty;

        //上下ボタン描画クラスの作成
        private UpDownButtons m_upDownButtons = new UpDownButtons();

        //ボタンの幅
        private int m_buttonWidth = 14;

        /// <summary>
        /// Background and triangle colours passed to UpDownButtons on every paint. The up button
        /// runs colour 1 to 2 from top to bottom, and the down button runs in reverse. In each
        /// triangle, the tip row uses triangle colour 1 and the base row uses colour 2.
        /// </summary>
        private Color m_buttonBackgroundColor1 = Color.FromArgb(109, 109, 116);
        private Color m_buttonBackgroundColor2 = Color.FromArgb(93, 93, 100);
        private Color m_buttonTriangleColor1 = Color.FromArgb(201, 201, 204);
        private Color m_buttonTriangleColor2 = Color.FromArgb(223, 223, 225);

        /// <summary>
        /// Child text box that shows and edits the number; it only joins Controls in OnLoad.
        /// </summary>
        private NumericTextBox m_textBox = new NumericTextBox();
        /// <summary>
        /// Horizontal gap left between the text box's right edge and the button column in
        /// OnSizeChanged.
        /// </summary>
        private readonly int m_textBoxMargin = 2;

        //タイマーオブジェクト
        private Timer m_timer;
        /// <summary>
        /// Current auto-repeat delay in milliseconds; StartTimer resets it to 500 and
        /// AccelerateTimer shrinks it on each tick.
        /// </summary>
        private int m_timerInterval;

        //入力可能な最大値
        private double m_maximumValue = 100;


        //上下ボタンを押すごとに加算する値
        private double m_increment = 1;

        //値格納用
        private double m_value;

        private Point m_mousePosition = Point.Empty;

        /// <summary>
        /// Chooses the rounding in the Value setter: true rounds to whole numbers, false rounds to
        /// m_digit places.
        /// </summary>
        private bool m_bInteger=true;

        /// <summary>
        /// When true, releasing Enter in the text box moves focus on through GoNextControl.
        /// </summary>
        private bool m_bGoToNextControlByEnterKeyDown=true;

        /// <summary>
        /// Lower bound for Value; being an unset double field, it starts at 0.
        /// </summary>
        private double m_minimumvalue;

        /// <summary>
        /// Decimal places used both for rounding non-integer values and for the "N" display format.
        /// </summary>
        private int m_digit = 2; 

        /// <summary>
        /// When true, the text is written with the "N" format, which pads to m_digit places and
        /// inserts the culture's group separators.
        /// </summary>
        private bool m_bShowDecimalPlaces = false;

        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components;

        //数値の変化を伝えるイベント
        public event ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// The text box exists through its field initialiser before this body runs, so the
        /// overridden BackColor and ForeColor setters below can forward to it.
        /// </summary>
        public GameSynthNumericUpDown()
        {
            InitializeComponent();

            // Double buffering keeps the synchronous Refresh calls in the mouse handlers from
            // flickering.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);

            // Goes through the BackColor override, so the text box gets the same background.
            BackColor = Color.FromArgb(152, 152, 157);
            ForeColor = Color.Black;
        }

        /// <summary>
        /// 枠線色１を取得・設定
        /// </summary>
        public Color BorderColor1
        {
            get { return m_borderColor1; }
            // Storing does not invalidate; the new colour appears on the next repaint.
            set { m_borderColor1 = value; }
        }

        /// <summary>
        /// 枠線色２を取得・設定
        /// </summary>
        public Color BorderColor2
        {
            get { return m_borderColor2; }
            set { m_borderColor2 = value; }
        }

        /// <summary>
        /// ボタンの幅を取得または設定します。
        /// ボタンの幅は高さの1/2になるのでセットしてもリサイズされない場合もあります。
        /// </summary>
        public int ButtonWidth
        {
            get { return m_buttonWidth; }
            // The stored width is used only when OnLoad or OnSizeChanged next lays out the buttons
            // and shrinks the text box; setting it alone moves nothing.
            set { m_buttonWidth = value; }
        }

        /// <summary>
        /// ボタンの背景色その１を取得または設定します。
        /// グラデーションさせるため、２色必要です。
        /// </summary>
        public Color ButtonBackgroundColor1
        {
            get { return m_buttonBackgroundColor1; }
            // Like the other colour setters, this stores without repainting.
            set { m_buttonBackgroundColor1 = value; }
        }

        /// <summary>
        /// ボタンの背景色その２を取得または設定します。
        /// グラデーションさせるため、２色必要です。
        /// </summary>
        public Color ButtonBackgroundColor2
        {
            get { return m_buttonBackgroundColor2; }
            set { m_buttonBackgroundColor2 = value; }
        }

        /// <summary>
        /// ボタンに描かれる三角形の１色目を取得または設定します。
        /// </summary>
        public Color ButtonTriangleColor1
        {
            get { return m_buttonTriangleColor1; }
            set { m_buttonTriangleColor1 = value; }
        }

        /// <summary>
        /// ボタンに描かれる三角形の２色目を取得または設定します。
        /// </summary>
        public Color ButtonTriangleColor2
        {
            get { return m_buttonTriangleColor2; }
            set { m_buttonTriangleColor2 = value; }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Sharing the background makes the text box blend into the inset area inside the
                // border.
                base.BackColor = value;

                //テキストボックスの背景色もセット
                m_textBox.BackColor = value;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                m_textBox.ForeColor = value;
            }
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // A new font changes the text box height, and the OnResize call below recomputes
                // this control's height from it.
                base.Font = value;
                m_textBox.Font = value;
                OnResize(EventArgs.Empty);
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_textBox.ReadOnly;
            }
            set
            {
                // Only typing is blocked; the buttons, arrow keys and timer still change Value.
                m_textBox.ReadOnly = value;
            }
        }

        public HorizontalAlignment TextAlign
        {
            get
            {
                return m_textBox.TextAlign;
            }
            set
            {
                m_textBox.TextAlign = value;
            }
        }

        /// <summary>
        /// 値を取得または設定します。
        /// </summary>
        public double Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // The value is clamped first and rounded second. With Maximum 100, 123.6 becomes
                // 100. With IsInteger false and 2 digits, 3.14159 becomes 3.14. With IsInteger
                // true, 2.5 becomes 2, because Math.Round rounds midpoints to even.
                m_value = value;
                if (m_value > m_maximumValue)
                {
                    m_value = m_maximumValue;
                }
                else if (m_value < m_minimumvalue)
                {
                    m_value = m_minimumvalue;
                }

                if (!m_bInteger)
                    m_value = System.Math.Round(m_value, m_digit);
                else
                    m_value = System.Math.Round(m_value, 0);

                if (m_bShowDecimalPlaces)
                {
                     // With 2 digits under a culture that uses "." and ",", the value 1234.5 is
                     // shown as "1,234.50".
                     m_textBox.Text = m_value.ToString("N" + m_digit.ToString(), CultureInfo.CurrentCulture);//表示形式がゴチャゴチャしないように。
                }
                else 
                {
                    m_textBox.Text = m_value.ToString(CultureInfo.CurrentCulture);

                }
              
                                
                // Raised on every assignment, including when the number does not change.
                if (ValueChanged != null)
                {
                    ValueChanged(this, m_value);
                }
            }
        }

        public double Maximum
        {
            get
            {
                return m_maximumValue;
            }
            set
            {
                // The current number is reassigned only if it now lies above the new limit, so
                // ValueChanged fires only in that case.
                m_maximumValue = value;
                if (m_value > m_maximumValue)
                {
                    Value = m_maximumValue;
                }
            }
        }

        public double Minimum
        {
            get
            {
                return m_minimumvalue;
            }
            set
            {
                // This mirrors Maximum: a reassignment and event happen only when the current
                // number falls below the new limit.
                m_minimumvalue = value;
                if (m_value < m_minimumvalue)
                {
                    Value = m_minimumvalue;
                }
            }
        }


        public double Increment
        {
            get
            {
                return m_increment;
            }
            set
            {
                // Step size used by the buttons, the Up/Down keys and each repeat-timer tick.
                m_increment = value;
            }
        }

        public bool CallValueChangedEventDuringInput
        {
            get
            {
                return m_textBox.CallValueChangedEventDuringInput;
            }
            set
            {
                // When true, the text box raises ValueCheck on every text change, so the number is
                // parsed and assigned while the user types.
                m_textBox.CallValueChangedEventDuringInput = value;
            }
        }

        public bool IsInteger
        {
            get { return m_bInteger; }
            // Only affects later assignments; the current number is not re-rounded when this
            // changes.
            set { m_bInteger = value; }
        }
        
        public bool GoToNextControlByEnterKeyDown
        {
            get { return m_bGoToNextControlByEnterKeyDown; }
            set { m_bGoToNextControlByEnterKeyDown = value; }
        }

        public int DigitsForNotIntegerValue
        {
            get { return m_digit; }
            // Like IsInteger, this applies from the next Value assignment onward.
            set { m_digit = value; }
        }

        public bool ShowDecimalPlaces
        {
            get { return m_bShowDecimalPlaces; }
            set
            {
                m_bShowDecimalPlaces = value;

                // Reassigning the current number rewrites the text in the new format at once, and
                // it also raises ValueChanged.
                this.Value = this.m_value;
            }
        }
        

        protected override void OnLoad(EventArgs e)
        {
            // Lays out the buttons from the current client size, then wires the text box events,
            // so typing has no effect before this runs.
            UpdateWorkSpace();

            m_upDownButtons.UpdateBounds(m_workSpace, m_buttonWidth);

            m_textBox.BackColor = this.BackColor;

            m_textBox.ValueCheck += new ValueCheckEventHandler(m_textBox_ValueCheck);

            m_textBox.KeyUp += new KeyEventHandler(m_textBox_KeyUp);

            m_textBox.PreviewKeyDown += new PreviewKeyDownEventHandler(m_textBox_PreviewKeyDown);

            this.Controls.Add(m_textBox);

            
            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the buttons are drawn here. The border comes from OnPaintBackground, and the
            // text box paints itself.
            m_upDownButtons.DrawUpDownButtons(e.Graphics, m_buttonBackgroundColor1, m_buttonBackgroundColor2, m_buttonTriangleColor1, m_buttonTriangleColor2);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            using (Pen borderPen = new Pen(m_borderColor1))
            {

                Rectangle borderRectangle = this.ClientRectangle;
                // DrawRectangle covers Width+1 by Height+1 pixels, hence the decrement. A 100x20
                // client gets an outer rectangle (0,0,99,19) and an inner one (1,1,97,17).
                borderRectangle.Width--;
                borderRectangle.Height--;
                e.Graphics.DrawRectangle(borderPen, borderRectangle);

                borderPen.Color = m_borderColor2;
                borderRectangle.X++;
                borderRectangle.Y++;
                borderRectangle.Width -= 2;
                borderRectangle.Height -= 2;
                e.Graphics.DrawRectangle(borderPen, borderRectangle);
            }
        }

        /// <summary>
        /// サイズ変更時に此処でコントロール高さを決定します
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnResize(EventArgs e)
        {
            // Height is always forced to the text box height plus 2 pixels of border on each side,
            // overriding any height set elsewhere.
            this.Height = m_textBox.Height + 4;
            base.OnResize(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Hover state is updated only while no repeat timer runs, so the pressed look stays
            // during auto-repeat.
            if (m_timer == null || m_timer.Enabled == false)
            {//タイマーオブジェクトが生成されていないか無効になっていたらボタンの状態をマウスで判定
                m_upDownButtons.CheckButtonState(e.Location, MouseButtonEvetKind.MouseMove);
                this.Refresh();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            //マウスの現在位置から上下ボタンのいずれがが押されたかを判定
            ButtonKind downButton = m_upDownButtons.CheckDownButton(e.Location);

            // One step is applied immediately, and the timer starts repeating after its first 500
            // ms interval.
            if (downButton == ButtonKind.Up)
            {
                Value = m_value + m_increment;
                //上下ボタン押し続けてアップダウンするタイマーを開始
                StartTimer(downButton);

            }
            else if (downButton == ButtonKind.Down)
            {
                Value = m_value - m_increment;
                //上下ボタン押し続けてアップダウンするタイマーを開始
                StartTimer(downButton);
            }

            //マウスのクリック時の状態をマウスをクリックしたものとして画像を更新
            m_upDownButtons.CheckButtonState(e.Location, MouseButtonEvetKind.MouseDown);
            // Refresh repaints synchronously, so the pressed border shows before any tick.
            this.Refresh();

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            //マウスのクリック解除時にタイマー生成済の場合はタイマーを廃棄
            StopTimer();

            //マウスの状態を再チェック
            m_upDownButtons.CheckDownButton(e.Location);

            // The hit test result is discarded, so the pressed look lasts until the next mouse
            // move recomputes the state.
            base.OnMouseUp(e);
        }

        //コントロールにフォーカスが移ったらTextBoxもフォーカスする（テキストボックスの領域が一回り小さいので）
        protected override void OnGotFocus(EventArgs e)
        {
            // The text box is inset by the border and is the part that accepts keys, so focus is
            // handed on to it.
            m_textBox.Focus();
            base.OnGotFocus(e);
        }

        //コントロールの有効フラグを子にも反映させます
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            if (m_upDownButtons != null)
            {
                // The button helper draws a grey overlay when disabled; Refresh repaints it now.
                m_upDownButtons.Enabled = this.Enabled;
                this.Refresh();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Example: a 60x20 client gives work space (2,2,56,16). The buttons start at x =
            // 2+56-14-1 = 43. The text box width becomes 56-(14+2) = 40, so it spans x 2 to 41.
            UpdateWorkSpace();

            //上下ボタンの場所を決定
            m_upDownButtons.UpdateBounds(m_workSpace, m_buttonWidth);

            //テキストボックスの場所と大きさを決定
            m_textBox.Bounds = m_workSpace;
            m_textBox.Width -= (m_buttonWidth + m_textBoxMargin);
            m_textBox.Top = 2;
            
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// コントロールの描画可能な部分を決める。
        /// </summary>
        private void UpdateWorkSpace()
        {
            // Each side is inset 2 pixels, matching the two one-pixel border lines drawn in
            // OnPaintBackground.
            m_workSpace = this.ClientRectangle;

            m_workSpace.X += 2;
            m_workSpace.Y += 2;
            m_workSpace.Width -= 4;
            m_workSpace.Height -= 4;
        }

        #region タイマー関連

        /// <summary>
        /// The direction handler is attached only when a timer is created. StopTimer nulls the
        /// timer on mouse up, so each press gets a fresh timer with the matching handler.
        /// </summary>
        private void StartTimer(ButtonKind downButton)
        {
            //タイマーがなければ生成
            if (m_timer == null)
            {
                m_timer = new Timer();

                if (downButton == ButtonKind.Up)
                {
                    m_timer.Tick += new EventHandler(m_timer_Tick_ValueUp);
                }
                else
                {
                    m_timer.Tick += new EventHandler(m_timer_Tick_ValueDown);
                }
            }

            //デフォルトのインターバル時間を設定
            m_timerInterval = 500;
            m_timer.Interval = m_timerInterval;

            m_timer.Start();
        }

        private void StopTimer()
        {
            if (m_timer != null)
            {
                // Disposing and nulling the timer lets OnMouseMove's null check resume hover
                // tracking and forces StartTimer to rebuild it.
                m_timer.Stop();
                m_timer.Dispose();
                m_timer = null;
            }
        }

        private void AccelerateTimer()
        {
            // Integer arithmetic cuts the delay to 70% per tick: 500, 350, 245, 171, 119, 83, 58
            // and so on. It is held at 1 ms once 1*7/10 truncates to 0.
            m_timerInterval *= 7;
            m_timerInterval /= 10;

            //最小値は1ｍ秒
            if (m_timerInterval < 1) m_timerInterval = 1;
            m_timer.Interval = m_timerInterval;
        }

        /// <summary>
        /// フォーム上の次のコントロールへフォーカスを移します。
        /// </summary>
        /// <param name="ctrl">コントロール</param>
        private void GoNextControl(Control ctrl)
        {
            // The search walks up the parents until it reaches a Form, then focuses the tab-order
            // successor of the Form's direct child on that path. If this control sits inside a
            // panel, focus goes past the whole panel. If no successor exists, nothing happens.
            if (ctrl.Parent is Form)
            {
                if ((ctrl.Parent.GetNextControl(ctrl, true)) != null)
                {
                    ((ctrl.Parent.GetNextControl(ctrl, true))).Focus();
                    return;
                }
            }
            else
            {
                GoNextControl(((ctrl.Parent)));
            }
        }

        /// <summary>
        /// Each tick steps the number and then shortens the next interval. Value's clamping stops
        /// the number at a bound while ticks continue until mouse up.
        /// </summary>
        void m_timer_Tick_ValueDown(object sender, EventArgs e)
        {
            Value = m_value - m_increment;
            AccelerateTimer();
        }

        void m_timer_Tick_ValueUp(object sender, EventArgs e)
        {
            Value = m_value + m_increment;
            AccelerateTimer();
        }

        #endregion

        #region テキストボックスのイベント

        /// <summary>
        /// Marking Up and Down as input keys delivers them to the text box instead of letting the
        /// form treat them as navigation. Each key down steps once, including keyboard auto-repeat.
        /// </summary>
        private void m_textBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            //キー入力をコントロールで処理するものとしてマーク
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                e.IsInputKey = true;
            }

            switch (e.KeyCode)
            {
                case Keys.Up:
                    Value = m_value + m_increment;
                    break;

                case Keys.Down:
                    Value = m_value - m_increment;
                    break;
            }
        }

        private void m_textBox_KeyUp(object sender, KeyEventArgs e)
        {
            //テキストボックス上でエンターキーを押したら次コントロールに遷移するフラグがあれば処理
            if (e.KeyCode == Keys.Return && m_bGoToNextControlByEnterKeyDown)
            {
                GoNextControl(this);
            }
        }

        private void m_textBox_ValueCheck(string valueText)
        {
            // The separator is normalised so that both "." and "," work as decimal points. Under a
            // "." culture, "1,5" becomes "1.5"; under a "," culture, "1.5" becomes "1,5".
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                valueText = valueText.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                valueText = valueText.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
            
            double parsedValue;
            // Only a leading sign and a decimal point are allowed, so group separators make the
            // parse fail. A failed parse leaves the number and text as they were.
            if (double.TryParse(valueText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out parsedValue))
            {
                m_value = parsedValue;
                if (m_value > m_maximumValue)
                {
                    m_value = m_maximumValue;
                    // The clamped text is written here with plain ToString, then Value below
                    // rounds, reformats and raises ValueChanged.
                    m_textBox.Text = m_value.ToString();
                }
                else if (m_value < m_minimumvalue)
                {
                    m_value = m_minimumvalue;
                    m_textBox.Text = m_value.ToString();
                }

                Value = m_value;
            }
        }
        #endregion

        #region Generated Code

        protected override void Dispose( bool disposing )
        {
            // Only managed components are released, and only on an explicit Dispose.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }

            }
            base.Dispose( disposing );
        }
		
        /// <summary>
        /// デザイナサポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        /// <summary>
        /// 上下ボタンのクラス
        /// </summary>
        private class UpDownButtons
        {

            /// <summary>
            /// 現在操作されているボタンの種類を示す
            /// </summary>
            private ButtonState m_buttonState;
            
            /// <summary>
            /// 上下ボタンを有効にするフラグ
            /// </summary>
            public bool Enabled
            {
                // Read by DrawTriangles, which greys both buttons out when this is false.
                get { return m_bEnabled; }
                set { m_bEnabled = value; }
            }

            /// <summary>
            /// 上ボタンのサイズと位置
            /// </summary>
            private RectangleF m_upButtonBounds = RectangleF.Empty;

            /// <summary>
            /// 下ボタンのサイズと位置
            /// </summary>
            private RectangleF m_downButtonBounds = RectangleF.Empty;

            /// <summary>
            /// 上下ボタンを有効にするフラグ
            /// </summary>
            private bool m_bEnabled = true;

            /// <summary>
            /// 上下ボタンのコントロールクラスのコンストラクタ
            /// </summary>
            public UpDownButtons()
            {
            }

            /// <summary>
            /// 上下ボタンの描画をする
            /// </summary>
            /// <param name="g">描画用のグラフィックオブジェクト</param>
            /// <param name="bg1">背景色１</param>
            /// <param name="bg2">背景色２</param>
            /// <param name="t1">三角色１</param>
            /// <param name="t2">三角色２</param>
            public void DrawUpDownButtons(Graphics g, Color bg1, Color bg2, Color t1, Color t2)
            {
                //ボタンの背景を描画
                using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(m_upButtonBounds, bg1, bg2, LinearGradientMode.Vertical))
                {
                    // The up button shades from bg1 at the top to bg2, and the down button below
                    // runs back from bg2 to bg1.
                    g.FillRectangle(backgroundBrush, m_upButtonBounds);
                }

                using (LinearGradientBrush backgroundBursh = new LinearGradientBrush(m_downButtonBounds, bg2, bg1, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(backgroundBursh, m_downButtonBounds);
                }

                // Triangles, state-dependent borders and the disabled overlay are drawn last so
                // they sit on top of the gradients.
                DrawTriangles(g, t1, t2);
            }

            /// <summary>
            /// 上下ボタンの大きさを更新する
            /// </summary>
            /// <param name="parentWorkSpace">上下ボタンを貼付けるコントロールの描画領域</param>
            /// <param name="buttonWidth">ボタンの幅</param>
            public void UpdateBounds(Rectangle parentWorkSpace, int buttonWidth)
            {
                // The column is buttonWidth wide, sits one pixel left of the work space's right
                // edge and starts at y = 2. Its height is the work space height minus 1, split in
                // halves. A 16-pixel work space gives two 7.5-pixel halves, with the down half
                // starting at 9.5.
                RectangleF wholeButtonBounds = new RectangleF(0, 2, buttonWidth, parentWorkSpace.Height - 1);
                wholeButtonBounds.X = parentWorkSpace.X + parentWorkSpace.Width - buttonWidth - 1;

                m_upButtonBounds = new RectangleF(wholeButtonBounds.X, wholeButtonBounds.Y, wholeButtonBounds.Width, wholeButtonBounds.Height / 2);
                m_downButtonBounds = new RectangleF(wholeButtonBounds.X, m_upButtonBounds.Bottom, wholeButtonBounds.Width, m_upButtonBounds.Height);
            }

            /// <summary>
            /// マウスの下にどのボタンがあるかチェックして返す
            /// </summary>
            /// <param name="mousePos">マウス座標</param>
            /// <returns>down or up ボタン</returns>
            public ButtonKind CheckDownButton(Point mousePos)
            {
                // The up rectangle is tested first. A point in neither rectangle yields None,
                // which OnMouseDown ignores for stepping.
                if (m_upButtonBounds.Contains(mousePos))
                {
                    return ButtonKind.Up;
                }
                else if (m_downButtonBounds.Contains(mousePos))
                {
                    return ButtonKind.Down;
                }

                return ButtonKind.None;
            }

            /// <summary>
            /// マウスの状態からボタンの状態を記録
            /// </summary>
            /// <param name="mousePos">マウスの座標</param>
            /// <param name="kind">マウスのイベントの種類</param>
            public void CheckButtonState(Point mousePos, MouseButtonEvetKind kind)
            {
                // Only MouseDown and MouseMove change the state; any other kind leaves the
                // previous state in place.
                ButtonKind mouseHandle = CheckDownButton(mousePos);

                if (kind == MouseButtonEvetKind.MouseDown)
                {
                    if (mouseHandle == ButtonKind.Up)
                    {
                        m_buttonState = ButtonState.UpDown;
                    }
                    else if (mouseHandle == ButtonKind.Down)
                    {
                        m_buttonState = ButtonState.DownDown;
                    }
                    else
                    {
                        m_buttonState = ButtonState.Normal;
                    }
                }
                else if (kind == MouseButtonEvetKind.MouseMove)
                {
                    if (mouseHandle == ButtonKind.Up)
                    {
                        m_buttonState = ButtonState.UpHot;
                    }
                    else if (mouseHandle == ButtonKind.Down)
                    {
                        m_buttonState = ButtonState.DownHot;
                    }
                    else
                    {
                        m_buttonState = ButtonState.Normal;
                    }
                }
            }

            #region private method

            /// <summary>
            /// 上下ボタンの三角を描く
            /// </summary>
            /// <param name="g">描画用のグラフィックオブジェクト</param>
            /// <param name="t1">角の色1</param>
            /// <param name="t2">角の色2</param>
            private void DrawTriangles(Graphics g, Color t1, Color t2)
            {
                // The middle brush averages each channel of the two colours. With the default
                // colours (201,201,204) and (223,223,225), it gives (212,212,214) at full opacity.
                using (SolidBrush b1 = new SolidBrush(t1), b2 = new SolidBrush(Color.FromArgb((t1.R + t2.R) / 2, (t1.G + t2.G) / 2, (t1.B + t2.B) / 2)), b3 = new SolidBrush(t2))
                {

                    PointF wk = PointF.Empty;

                    // Rows of 1, 3 and 5 pixels are drawn downward from just above the up button's
                    // centre, forming a triangle that points up. The down button uses the same
                    // rows in reverse order.
                    wk.X = m_upButtonBounds.X + m_upButtonBounds.Width / 2;
                    wk.Y = m_upButtonBounds.Y + m_upButtonBounds.Height / 2;

                    g.FillRectangle(b1, wk.X, wk.Y - 1, 1, 1);
                    g.FillRectangle(b2, wk.X - 1, wk.Y, 3, 1);
                    g.FillRectangle(b3, wk.X - 2, wk.Y + 1, 5, 1);


                    wk.X = m_downButtonBounds.X + m_downButtonBounds.Width / 2;
                    wk.Y = m_downButtonBounds.Y + m_downButtonBounds.Height / 2;

                    g.FillRectangle(b3, wk.X - 2, wk.Y - 2, 5, 1);
                    g.FillRectangle(b2, wk.X - 1, wk.Y - 1, 3, 1);
                    g.FillRectangle(b1, wk.X, wk.Y, 1, 1);
                }

                //上下ボタンの枠を描く
                using (Pen p = new Pen(Color.FromArgb(76, 87, 101), 1.0f))
                {
                    // In Normal state both borders share the base pen colour. In a pressed or
                    // hover state, the other button is drawn first, then the pen changes colour
                    // for the active button.
                    switch (m_buttonState)
                    {
                        case ButtonState.Normal:
                            g.DrawRectangle(p, m_upButtonBounds.X, m_upButtonBounds.Y, m_upButtonBounds.Width, m_upButtonBounds.Height);
                            g.DrawRectangle(p, m_downButtonBounds.X, m_downButtonBounds.Y, m_downButtonBounds.Width, m_downButtonBounds.Height);
                            break;

                        case ButtonState.UpDown:
                            g.DrawRectangle(p, m_downButtonBounds.X, m_downButtonBounds.Y, m_downButtonBounds.Width, m_downButtonBounds.Height);

                            p.Color = Color.FromArgb(134, 152, 151);
                            g.DrawRectangle(p, m_upButtonBounds.X, m_upButtonBounds.Y, m_upButtonBounds.Width, m_upButtonBounds.Height);
                            break;

                        case ButtonState.DownDown:
                            g.DrawRectangle(p, m_upButtonBounds.X, m_upButtonBounds.Y, m_upButtonBounds.Width, m_upButtonBounds.Height);

                            p.Color = Color.FromArgb(134, 152, 151);
                            g.DrawRectangle(p, m_downButtonBounds.X, m_downButtonBounds.Y, m_downButtonBounds.Width, m_downButtonBounds.Height);
                            break;

                        case ButtonState.UpHot:
                            g.DrawRectangle(p, m_downButtonBounds.X, m_downButtonBounds.Y, m_downButtonBounds.Width, m_downButtonBounds.Height);

                            p.Color = Color.FromArgb(98, 118, 117);
                            g.DrawRectangle(p, m_upButtonBounds.X, m_upButtonBounds.Y, m_upButtonBounds.Width, m_upButtonBounds.Height);
                            break;

                        case ButtonState.DownHot:
                            g.DrawRectangle(p, m_upButtonBounds.X, m_upButtonBounds.Y, m_upButtonBounds.Width, m_upButtonBounds.Height);

                            p.Color = Color.FromArgb(98, 118, 117);
                            g.DrawRectangle(p, m_downButtonBounds.X, m_downButtonBounds.Y, m_downButtonBounds.Width, m_downButtonBounds.Height);
                            break;
                    }
                }

                //上下ボタンのコントロールが無効になっているときにした色抜きの矩形を描画
                if (!m_bEnabled)
                {
                    // Alpha 80 grey is drawn over both buttons, which dims them while leaving them
                    // visible.
                    using (SolidBrush transparentBrush = new SolidBrush(Color.FromArgb(80, Color.Gray)))
                    {
                        g.FillRectangle(transparentBrush, m_upButtonBounds);
                        g.FillRectangle(transparentBrush, m_downButtonBounds);
                    }
                }

            }

           

            #endregion
        }
      
        /// <summary>
        /// 数字入力専用のテキストボックス
        /// </summary>
        private class NumericTextBox : TextBox
        {
            #region Events

            /// <summary>
            /// Backing delegate for ValueCheck. It is raised on lost focus, on every control
            /// character, and on each text change when the during-input flag is set.
            /// </summary>
            private ValueCheckEventHandler m_valueCheckEvent;

            /// <summary>
            /// テキストボックスのフォーカスが外れた時の入力漏れを知らせるイベント
            /// </summary>
            public event ValueCheckEventHandler ValueCheck
            {
                add { m_valueCheckEvent += value;  }
                remove { m_valueCheckEvent -= value; }
            }
	
            #endregion

            #region TextBox events declare

            private bool m_bCallValueChangedEventDuringInput;

            /// <summary>
            /// バリューチェンジドイベントを起こす
            /// </summary>
            public bool CallValueChangedEventDuringInput
            {
                get { return m_bCallValueChangedEventDuringInput; }
                set { m_bCallValueChangedEventDuringInput = value; }
            }

            #endregion

            /// <summary>
            /// 入力を許可する文字
            /// </summary>
            private char[] m_premitChars = new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '.',','};

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public NumericTextBox()
            {
                this.SetStyle(ControlStyles.FixedWidth | ControlStyles.FixedHeight, true);
                this.SetStyle(ControlStyles.Selectable, false);

                // With no native border, the parent's two drawn lines are the only frame around
                // the text.
                this.BorderStyle = BorderStyle.None;

                this.AcceptsReturn = true;

                this.ForeColor = Color.Black;
            }


            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    // This is WM_CHAR. Returning before base.WndProc drops a rejected character,
                    // so it never reaches the text.
                    case 0x102: //キー入力時
                        if (m_premitChars != null && m_premitChars.Length > 0)
                        {//数字入力以外はキャンセル
                            KeyPressEventArgs e = new KeyPressEventArgs((char)(int)m.WParam);
                            OnChar(e);
                            if (e.Handled) return;            

                        }
                        break;

                    // This is WM_PASTE. Returning here replaces the native paste entirely with the
                    // filtered OnPaste.
                    case 0x302: //貼り付け
                        if (m_premitChars != null && m_premitChars.Length > 0)
                        {
                            OnPaste(new EventArgs());

                            return;
                        }
                        break;

                }

                base.WndProc(ref m);
            }

            /// <summary>
            /// フォーカスが外れた時の処理
            /// </summary>
            /// <param name="e"></param>
            protected override void OnLostFocus(EventArgs e)
            {
                // Leaving the box is what commits typed text to the parent's Value when
                // during-input notification is off.
                if (m_valueCheckEvent != null)
                {
                    m_valueCheckEvent(this.Text);
                }

                base.OnLostFocus(e);
            }

            /// <summary>
            /// テキストボックスの内容が変わった時の処理
            /// </summary>
            /// <param name="e"></param>
            protected override void OnTextChanged(EventArgs e)
            {
                base.OnTextChanged(e);

                if (m_bCallValueChangedEventDuringInput)
                {//入力ごとにイベントを起こすようにフラグが指定されていたら通知
                    if (m_valueCheckEvent != null)
                    {
                        m_valueCheckEvent(this.Text);
                    }
                }
            }

            protected virtual void OnChar(KeyPressEventArgs e)
            {

                // Control characters such as Backspace raise ValueCheck before the key takes
                // effect, so the handler sees the text as it was before the key. Apart from Enter,
                // they are then passed on unchanged.
                if (Char.IsControl(e.KeyChar))
                {//コントロールキー
                    if (m_valueCheckEvent != null)
                    {//コントロールキーを押したらイベントを起こす。
                        m_valueCheckEvent(this.Text);
                    }

                    if (e.KeyChar == '\r')
                    {
                        // Swallowing the carriage return keeps a newline out of the text; Enter is
                        // still seen by KeyUp.
                        e.Handled = true;
                    }

                    return;
                }

                if (!HasPremitChars(e.KeyChar, m_premitChars))
                {
                    e.Handled = true;
                }
            }

            protected virtual void OnPaste(EventArgs e)
            {
                string stCntData = Clipboard.GetDataObject().GetData(DataFormats.Text) as string;

                if (stCntData != null)
                {
                    // The filtered text replaces the current selection. When the filter returns an
                    // empty string, the paste only deletes what was selected.
                    base.SelectedText = GetPremitedString(stCntData, m_premitChars);
                }
            }

            private static bool HasPremitChars(char chTarget, char[] chPremits)
            {
                foreach (char chPremit in chPremits)
                {
                    if (chTarget == chPremit)
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Filtering is all or nothing: "1.5" passes whole, but "12a3" returns an empty string
            /// at the first disallowed character.
            /// </summary>
            private static string GetPremitedString(string stTarget, char[] chPremits)
            {
                string stResult = string.Empty;

                foreach (char c in stTarget)
                {
                    if (HasPremitChars(c, chPremits))
                    {
                        stResult += c.ToString();
                    }
                    else
                    {
                        stResult = string.Empty;
                        break;
                    }
                }
                return stResult;
            }

        }

        #region 列挙型

        /// <summary>
        /// None is returned by hit tests that miss both buttons.
        /// </summary>
        private enum ButtonKind
        {
            Up = 0,
            Down,
            None
        }

        /// <summary>
        /// Hot means hovered and Down means pressed, for the up or down button respectively; Normal
        /// is the default and draws both borders alike.
        /// </summary>
        private enum ButtonState
        {
            Normal = 0,
            UpHot,
            UpDown,
            DownHot,
            DownDown
        }

        private enum MouseButtonEvetKind
        {
            /// <summary>
            /// MouseUp has no branch in CheckButtonState, so passing it leaves the state unchanged.
            /// </summary>
            MouseUp =0,
            MouseDown,
            MouseMove
        }
        #endregion

        /// <summary>
        /// Handlers receive the control itself and the already clamped and rounded number.
        /// </summary>
        public delegate void ValueChangedEventHandler(GameSynthNumericUpDown sender, double value);

        /// <summary>
        /// Carries the raw text box string, before separator normalisation or parsing.
        /// </summary>
        private delegate void ValueCheckEventHandler(string valueText);
    }

}
