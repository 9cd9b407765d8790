/*
 * Check box cell drawn entirely from images the caller supplies, not from the system glyph. Seven
 * image slots can be set, and Clone gives each copy its own duplicates of them. Paint picks the
 * checked or unchecked normal image from the bool value and stretches it over the whole cell.
 * ThreeState is off and new rows start at false, so the value is expected to be a plain bool.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls.CustomDataGridViewItems {
    public class FullImageCheckBoxCell : DataGridViewCheckBoxCell {
        private Image m_imgUncheckedNormal;
        private Image m_imgUncheckedHot;
        private Image m_imgUncheckedPressed;
        private Image m_imgCheckedNormal;
        private Image m_imgCheckedHot;
        private Image m_imgCheckedPressed;
        private Image m_imgDisabled;

        /// <summary>
        /// 選択中にチェックボックスの上にマウスカーソルが来た時の画像
        /// </summary>
        public Image CheckedHotImage {
            get {
                return this.m_imgCheckedHot;
            }
            set {
                this.m_imgCheckedHot = value;
            }
        }

        /// <summary>
        /// 選択中の通常状態の画像
        /// </summary>
        public Image CheckedNormalImage {
            get {
                return this.m_imgCheckedNormal;
            }
            set {
                this.m_imgCheckedNormal = value;
            }
        }

        /// <summary>
        /// 選択中にチェックボックスを押下している時の画像
        /// </summary>
        public Image CheckedPressedImage {
            get {
                return this.m_imgCheckedPressed;
            }
            set {
                this.m_imgCheckedPressed = value;
            }
        }

        /// <summary>
        /// 無効状態の画像
        /// </summary>
        public Image DisabledImage {
            get {
                return this.m_imgDisabled;
            }
            set {
                this.m_imgDisabled = value;
            }
        }

        /// <summary>
        /// チェックされていないときにチェックボックスの上にマウスカーソルが来た時の画像
        /// </summary>
        public Image UncheckedHotImage {
            get {
                return this.m_imgUncheckedHot;
            }
            set {
                this.m_imgUncheckedHot = value;
            }
        }

        /// <summary>
        /// チェックされていないときの通常状態の画像
        /// </summary>
        public Image UncheckedNormalImage {
            get {
                return this.m_imgUncheckedNormal;
            }
            set {
                this.m_imgUncheckedNormal = value;
            }
        }

        /// <summary>
        /// チェックされていないときにチェックボックスを押下している時の画像
        /// </summary>
        public Image UncheckedPressedImage {
            get {
                return this.m_imgUncheckedPressed;
            }
            set {
                this.m_imgUncheckedPressed = value;
            }
        }


        /// <summary>
        /// New rows start unchecked, which matches the two-state setup in the constructor.
        /// </summary>
        public override object DefaultNewRowValue {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// チェック状態
        /// </summary>
        public bool Checked {
            // Unboxes Value directly, so reading this throws if Value is null or holds anything
            // other than a bool.
            get {
                return (bool)this.Value;
            }
        }

        public FullImageCheckBoxCell()
            : base() {
            // Two-state only, so the value is true or false and never indeterminate.
            this.ThreeState = false;
        }

        // 一応ちゃんとプロパティ通りの振る舞いをさせておこう
        protected override Rectangle GetContentBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex) {
            // The base rectangle is replaced outright: it is moved to 0,0 and sized to the cell's
            // current size for the row, via GetSize.
            var rect = base.GetContentBounds(graphics, cellStyle, rowIndex);
            rect.Location = new Point(0, 0);
            rect.Size = this.GetSize(rowIndex);

            return rect;
        }

        // あんまりよくわかってないが、一応GetContentBounds()を呼び出す形でうまいことやってくれている
        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize) {
            // constraintSize is ignored; the preferred size is the cell's own size, taken from
            // GetContentBounds.
            var rect = GetContentBounds(graphics, cellStyle, rowIndex);

            return rect.Size;
        }
        
        public override object Clone() {
            // Each non-null image is cloned, not shared, so disposing one cell's images leaves its
            // copies intact; null slots are skipped.
            var cloned = (FullImageCheckBoxCell)base.Clone();

            if (this.CheckedHotImage != null) {
                cloned.CheckedHotImage = (Image)this.CheckedHotImage.Clone();
            }
            if (this.CheckedNormalImage != null) {
                cloned.CheckedNormalImage = (Image)this.CheckedNormalImage.Clone();
            }
            if (this.CheckedPressedImage != null) {
                cloned.CheckedPressedImage = (Image)this.CheckedPressedImage.Clone();
            }
            if (this.DisabledImage != null) {
                cloned.DisabledImage = (Image)this.DisabledImage.Clone();
            }
            if (this.UncheckedHotImage != null) {
                cloned.UncheckedHotImage = (Image)this.UncheckedHotImage.Clone();
            }
            if (this.UncheckedNormalImage != null) {
                cloned.UncheckedNormalImage = (Image)this.UncheckedNormalImage.Clone();
            }
            if (this.UncheckedPressedImage != null) {
                cloned.UncheckedPressedImage = (Image)this.UncheckedPressedImage.Clone();
            }

            return cloned;
        }
        
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            // The background goes down first, in the selection colour when the cell is selected,
            // so the border and image are drawn over it.
            using (var brush = new SolidBrush((elementState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor)) {
                graphics.FillRectangle(brush, cellBounds);
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border) {
                base.PaintBorder(graphics, cellBounds, cellBounds, cellStyle, advancedBorderStyle);
            }


            // A null value draws no image. Otherwise the value is cast to bool, which throws for
            // any other type, and the chosen normal image is stretched over the full cell bounds,
            // border included. If that image is missing, only the background and border show.
            if (value != null) {
                var img = (bool)value ? m_imgCheckedNormal : m_imgUncheckedNormal;
                if (img != null) {
                    graphics.DrawImage(img, cellBounds);
                }
            }
        }
    }
}
