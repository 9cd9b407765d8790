/*
 * Defines a DataGridView cell that draws an effect name over a flat background taken from the
 * grid's BackgroundColor. The colour is shaded differently when the cell is selected or under the
 * mouse. The text comes from the EffectName property, not the cell value. After drawing, an
 * optional ExtraPaint callback can add more. Entering or leaving the cell with the mouse
 * invalidates it so the hover shade updates. The column type accepts only this cell type as its
 * template.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Controls.Mixing
{
    public class MixerEffectCell : DataGridViewCell
    {
        /// <summary>
        /// The painted text comes from this property, and the cell's value and formattedValue are
        /// ignored by Paint.
        /// </summary>
        public string EffectName { get { return m_effectName; } set { m_effectName = value; } }

        public override object DefaultNewRowValue { get { return string.Empty; } }

        public bool AllowHotBackgroundColor { get; set; }

        private string m_effectName = string.Empty;

        /// <summary>
        /// Called after the background and text are drawn, with the cell, the Graphics, the row
        /// index and the cell bounds.
        /// </summary>
        public Action<MixerEffectCell, Graphics, int, Rectangle> ExtraPaint { get; set; }

        public MixerEffectCell()
        {
            this.AllowHotBackgroundColor = true;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // 기본 색 설정
            Color backColor = this.DataGridView.BackgroundColor;

            // A selected cell uses factor 0.9 in GUIUtils.GetColorFromColor. An unselected cell
            // uses 0.85 only when hover shading is allowed and the cursor is inside both the cell
            // bounds and the grid's client area. Otherwise the grid colour is used unchanged.
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                backColor = GUIUtils.GetColorFromColor(backColor, 0.9f);
            }
            else if( this.AllowHotBackgroundColor  && cellBounds.Contains(this.DataGridView.PointToClient(Cursor.Position))) // cellState 값이 DataGridViewElementStates.None값일때도 cellBounds값이 갱신이 안됨! 그래서 이런짓을 해야됨
            {
                if (this.DataGridView.ClientRectangle.Contains(this.DataGridView.PointToClient(Cursor.Position)))
                {
                    backColor = GUIUtils.GetColorFromColor(backColor, 0.85f);
                }
            }

            // Draw background
            using (SolidBrush backColorBrush = new SolidBrush(backColor))
            {
                graphics.FillRectangle(backColorBrush, cellBounds);
            }

            // Draw text
            TextRenderer.DrawText(graphics, m_effectName, this.DataGridView.Font, cellBounds, cellStyle.ForeColor, TextFormatFlags.VerticalCenter);

            if (this.ExtraPaint != null)
            {
                this.ExtraPaint(this, graphics, rowIndex, cellBounds);
            }
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            // Invalidating on enter and leave forces Paint to check the cursor position again,
            // which updates the hover shade.
            this.DataGridView.InvalidateCell(this);

            base.OnMouseEnter(rowIndex);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            this.DataGridView.InvalidateCell(this);

            base.OnMouseLeave(rowIndex);
        }
    }

    public class MixerEffectCellColumn : DataGridViewColumn
    {
        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                // Rejects any template that is not a MixerEffectCell with InvalidCastException, so
                // every cell in this column paints as an effect cell.
                if (!(value is MixerEffectCell))
                {
                    throw new InvalidCastException("CellTemplate type is only MixerEffectCell");
                }

                base.CellTemplate = value;
            }
        }

        public MixerEffectCellColumn()
        {
            this.CellTemplate = new MixerEffectCell();
        }
    }
}
