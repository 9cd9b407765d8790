/*
 * Draws a grid cell stacked in three 20-pixel bands, a destination bus name, a horizontal level
 * slider and a pair of Pre/Post radio buttons, and turns mouse input on them into level and mode
 * changes. The cell stores no level or mode itself: it asks its owner through GetSendLevel and
 * GetSendMode on every paint and reports user changes through UpdateSendLevel and UpdateSendMode.
 * A left press on the slider stores the cell in the static UpdateSliderValueTarget, which painting
 * and click handling in every cell check to turn off hover highlights and radio clicks during a
 * drag, and FinishedValueUpdate applies the final position and clears it. Painting and hit testing
 * take their geometry from the same band helpers.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using GameSynth.Data.Mixing;

#endregion // Using directives


namespace GameSynth.Controls.Mixing
{
    /// <summary>
    /// Represents a cell of a column in MixerSendsPanel.
    /// </summary>
    /// <remarks>
    /// The setter of the CellTemplate method should check
    /// whether the given object is an instance
    /// of MixerSendCell.
    /// </remarks>
    public class MixerSendCell : DataGridViewCell
    {
        #region Public types

        #region Events

        /// <summary>
        /// The cell reads GetSendLevel's result as a fraction of the slider track and ignores the
        /// value returned by UpdateSendLevel; with several subscribers only the last handler's
        /// return value reaches the cell.
        /// </summary>
        public delegate float SendLevelEventHandler(MixerSendCell sender,
            MixerSendCellEventArgs e);
        public event SendLevelEventHandler GetSendLevel;
        public event SendLevelEventHandler UpdateSendLevel;

        /// <summary>
        /// Identifies the cell to the owner by column index, row index and destination bus name.
        /// </summary>
        public class MixerSendCellEventArgs : EventArgs
        {
            public int ColumnIndex { get; private set; }
            public int RowIndex { get; private set; }
            public string DestinationBusName { get; private set; }

            public MixerSendCellEventArgs(int idxColumn, int idxRow, string destBusName)
            {
                this.ColumnIndex = idxColumn;
                this.RowIndex = idxRow;
                this.DestinationBusName = destBusName;
            }
        }

        /// <summary>
        /// Level is always within 0.0 to 1.0 as computed by UpdateSliderValue.
        /// </summary>
        public class UpdateSendLevelEventArgs : MixerSendCellEventArgs
        {
            public float Level { get; private set; }

            public UpdateSendLevelEventArgs(int idxColumn, int idxRow,
                string destBusName, float level)
                : base(idxColumn, idxRow, destBusName)
            {
                this.Level = level;
            }
        }

        #region SendMode

        /// <summary>
        /// GetSendMode must return PreFader or PostFader, because ToFriendlyText throws
        /// ArgumentException for any other value, and the value UpdateSendMode returns is ignored.
        /// </summary>
        public delegate Send.Modes SendModeEventHandler(MixerSendCell sender,
            MixerSendCellEventArgs e);
        public event SendModeEventHandler GetSendMode;
        public event SendModeEventHandler UpdateSendMode;

        public class UpdateSendModeEventArgs : MixerSendCellEventArgs
        {
            public Send.Modes Mode { get; private set; }

            public UpdateSendModeEventArgs(int idxColumn, int idxRow,
                string destBusName, Send.Modes mode)
                : base(idxColumn, idxRow, destBusName)
            {
                this.Mode = mode;
            }
        }

        #endregion // SendMode

        #endregion // Events

        #endregion // Public types

        #region Public properties
        /// <summary>
        /// Set only through SetBusName; drawn in the label band and passed in every event argument.
        /// </summary>
        public string DestinationBusName { get; private set; }
        #endregion // Public properties

        #region Constants
        /// <summary>
        /// Three bands of HEIGHT_OF_SECTION, label, slider and radio buttons, give 3 × 20 = 60.
        /// </summary>
        public const int HEIGHT = 60;
        public const int HEIGHT_OF_SECTION = 20;
        #endregion // Constants

        #region Constructors

        public MixerSendCell()
        {
            // Do nothing
        }

        #endregion // Constructors

        #region User-interface painting methods

        /// <summary>
        /// Ignores value, formattedValue and paintParts; all content comes from DestinationBusName
        /// and the Get events. The same background colour is passed on so the slider and button
        /// highlights are derived from it.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds,
            Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            //----------------------------
            // Anti-aliasing OFF!!!
            //----------------------------
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;

            //----------------------------
            // Draw cell background
            //----------------------------
            Color cellBackColor;
            // A selected cell gets the grid background scaled by 0.9; an unselected cell under the
            // cursor gets 0.85, but only when no slider drag is in progress; any other cell uses
            // the plain background.
            if ((cellState & DataGridViewElementStates.Selected) ==
                DataGridViewElementStates.Selected)
            {
                cellBackColor = GUIUtils.GetColorFromColor(
                    this.DataGridView.BackgroundColor, 0.9f);
            }
            else if (UpdateSliderValueTarget == null &&
                cellBounds.Contains(this.DataGridView.PointToClient(
                Cursor.Position)) == true)
            {
                cellBackColor = GUIUtils.GetColorFromColor(
                    this.DataGridView.BackgroundColor, 0.85f);
            }
            else
            {
                cellBackColor = this.DataGridView.BackgroundColor;
            }

            using (SolidBrush backBrush = new SolidBrush(cellBackColor))
            {
                graphics.FillRectangle(backBrush, cellBounds);
            }

            //----------------------------
            // Draw destination bus name
            //----------------------------
            TextRenderer.DrawText(
                graphics,
                this.DestinationBusName,
                this.DataGridView.Font,
                this.GetLabelAreaRectangle(cellBounds),
                cellStyle.ForeColor,
                TextFormatFlags.WordEllipsis
                | TextFormatFlags.VerticalCenter
                );

            //----------------------------
            // Anti-aliasing ON!!!
            //----------------------------
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            //----------------------------
            // Draw slider
            //----------------------------
            this.DrawSlider(graphics, cellBounds, cellBackColor);

            //----------------------------
            // Draw radio buttons
            //----------------------------
            this.DrawRadioButtons(graphics, cellBounds, cellBackColor);
        }

        /// <summary>
        /// SIZE_BUTTON is both the radio circle diameter and the total side margin of the slider
        /// track, half on each side; WIDTH_THUMB keeps the thumb image inside the band.
        /// </summary>
        public const int WIDTH_THUMB = 10;
        public const int SIZE_BUTTON = 10;

        /// <summary>
        /// Painting reads Cursor.Position directly instead of a stored hover state, so the cell is
        /// invalidated on enter, move and leave to keep the highlights in step with the mouse.
        /// </summary>
        protected override void OnMouseEnter(int rowIndex)
        {
            this.DataGridView.InvalidateCell(this);

            base.OnMouseEnter(rowIndex);
        }

        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            this.DataGridView.InvalidateCell(this);

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            this.DataGridView.InvalidateCell(this);

            base.OnMouseLeave(rowIndex);
        }

        /// <summary>
        /// Shared by every cell; non-null only while a slider drag is in progress, set in
        /// OnMouseDown and cleared only by FinishedValueUpdate.
        /// </summary>
        public static MixerSendCell UpdateSliderValueTarget
        {
            get;
            private set;
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // Determine whether clicking on slider
            if (e.Button == MouseButtons.Left)
            {
                // Applies the level at the press point at once; true only when the press is inside
                // the slider band and an UpdateSendLevel handler exists.
                bool doTrackingSlider = this.UpdateSliderValue();
                if (doTrackingSlider == true)
                {
                    // This is passed to all slider cells
                    MixerSendCell.UpdateSliderValueTarget = this;
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Radio clicks are handled only when someone listens to UpdateSendMode and no cell is
        /// being dragged; otherwise the click goes to the base handler.
        /// </summary>
        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // Determine whether clicking on radio button
            if (e.Button == MouseButtons.Left &&
                this.UpdateSendMode != null &&
                MixerSendCell.UpdateSliderValueTarget == null)
            {
                // Mouse point relative to the grid
                Point ptMouse = this.DataGridView.PointToClient(Cursor.Position);

                // Rebuilds the same layout as DrawRadioButtons: Pre starts at the band's left edge
                // and Post starts at Pre's right edge, so if the text Pre measures 20 pixels, Pre
                // covers x to x + 30 and Post starts at x + 30.
                Rectangle rectButtons = this.GetRadioButtonAreaRectanble();
                Rectangle rectButton = this.GetRadioButtonRectangle(rectButtons,
                    Send.Modes.PreFader.ToFriendlyText());

                if (rectButton.Contains(ptMouse) == true)
                {
                    this.UpdateSendMode(this, new UpdateSendModeEventArgs(
                        this.ColumnIndex, this.RowIndex, this.DestinationBusName,
                        Send.Modes.PreFader));

                    this.DataGridView.InvalidateCell(this);

                    return;
                }

                int x = rectButton.Right;
                rectButton = this.GetRadioButtonRectangle(rectButtons,
                    Send.Modes.PostFader.ToFriendlyText());
                rectButton.X = x;

                if (rectButton.Contains(ptMouse) == true)
                {
                    this.UpdateSendMode(this, new UpdateSendModeEventArgs(
                        this.ColumnIndex, this.RowIndex, this.DestinationBusName,
                        Send.Modes.PostFader));

                    this.DataGridView.InvalidateCell(this);

                    return;
                }
            }

            base.OnMouseClick(e);
        }
        #endregion // User-interface painting methods

        /// <summary>
        /// Does not invalidate the cell; the new name appears on the next paint.
        /// </summary>
        public void SetBusName(string busName)
        {
            this.DestinationBusName = busName;
        }

        /// <summary>
        /// Drops all four event subscriptions so the cell stops calling back into its owner.
        /// </summary>
        public void ReleaseResources()
        {
            this.GetSendLevel = null;
            this.UpdateSendLevel = null;
            this.GetSendMode = null;
            this.UpdateSendMode = null;
        }

        /// <summary>
        /// Maps the cursor's x position to a level: for a cell at X 0 and 101 wide the slider is
        /// 100 wide and the track runs from 5 to 95, so x 50 gives (50 - 5) / 90 = 0.5, x at or
        /// below 5 gives 0 and x at or above 95 gives 1. Passing true skips the band check, so
        /// during a drag the level follows the cursor outside the band, clamped at both ends.
        /// </summary>
        public bool UpdateSliderValue(bool ignoreCheckSliderAreaContains = false)
        {
            // Mouse point relative to the grid
            Point ptMouse = this.DataGridView.PointToClient(Cursor.Position);

            if (ignoreCheckSliderAreaContains == false)
            {
                // Determine whether clicking on slider area
                Rectangle rectSlider = this.GetSliderRectangle();
                if (rectSlider.Contains(ptMouse) == false)
                {
                    return false;
                }
            }

            //----------------------------
            // Handling mouse click event
            //----------------------------
            if (this.UpdateSendLevel != null)
            {
                Rectangle rectSlidable = GetSlidableAreaRectangle(
                    this.GetSliderRectangle());

                if (ptMouse.X <= rectSlidable.Left)
                {
                    this.UpdateSendLevel(this,
                        new UpdateSendLevelEventArgs(this.ColumnIndex,
                            this.RowIndex, this.DestinationBusName, 0.0f));
                }
                else if (ptMouse.X >= rectSlidable.Right)
                {
                    this.UpdateSendLevel(this,
                        new UpdateSendLevelEventArgs(this.ColumnIndex,
                            this.RowIndex, this.DestinationBusName, 1.0f));
                }
                else
                {
                    this.UpdateSendLevel(this,
                        new UpdateSendLevelEventArgs(this.ColumnIndex,
                            this.RowIndex, this.DestinationBusName,
                            (float)(ptMouse.X - rectSlidable.Left) / rectSlidable.Width));
                }

                this.DataGridView.InvalidateCell(this);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Works on the stored drag target, which may be a different cell from this one, so it must
        /// be called only while a drag is in progress; it applies the final cursor position with no
        /// band check and then ends the drag.
        /// </summary>
        public void FinishedValueUpdate()
        {
            MixerSendCell.UpdateSliderValueTarget.UpdateSliderValue(true);
            MixerSendCell.UpdateSliderValueTarget = null;
        }

        #region Drawing User-Interface methods

        /// <summary>
        /// Without bounds it uses the cell's current display rectangle, which lets mouse handlers
        /// hit test outside painting with the same layout.
        /// </summary>
        private Rectangle GetLabelAreaRectangle(Rectangle? cellBounds = null)
        {
            if (cellBounds == null)
            {
                cellBounds = this.DataGridView.GetCellDisplayRectangle(
                    base.ColumnIndex, base.RowIndex, false);
            }

            Rectangle rect = cellBounds.Value;
            rect.Height = HEIGHT_OF_SECTION;

            return rect;
        }

        /// <summary>
        /// The second band; one pixel narrower than the cell.
        /// </summary>
        private Rectangle GetSliderRectangle(Rectangle? cellBounds = null)
        {
            Rectangle rect = this.GetLabelAreaRectangle(cellBounds);
            rect.Y += HEIGHT_OF_SECTION;
            rect.Height = HEIGHT_OF_SECTION;

            // Margin
            --rect.Width;

            return rect;
        }

        /// <summary>
        /// Insets the track by SIZE_BUTTON / 2 on each side and moves Y to the band's vertical
        /// middle, so Top is the track's centre line: a band at Y 20 gives a line at y 30. Height
        /// is left as it was.
        /// </summary>
        private Rectangle GetSlidableAreaRectangle(Rectangle rectSlider)
        {
            // Margin
            rectSlider.X += SIZE_BUTTON / 2;
            rectSlider.Width -= SIZE_BUTTON;

            // Vertical adjustment
            rectSlider.Y += rectSlider.Height / 2;

            return rectSlider;
        }

        // Draw slider, including its thumb and background.
        private void DrawSlider(Graphics g, Rectangle cellBounds, Color backColor)
        {
            // Anti-aliasing is off while the highlight and the lines are drawn and HighQuality is
            // restored at the end, which matches the state Paint set before the call.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;

            // The highlight spans the full cell width, while the slider rectangle is one pixel
            // narrower.
            int cellBoundsWidth = cellBounds.Width;
            cellBounds = this.GetSliderRectangle(cellBounds);

            // Mouse point relative to the grid
            Point ptMouse = this.DataGridView.PointToClient(Cursor.Position);

            //
            // Highlights slider area
            //
            if ((UpdateSliderValueTarget == this) ||
                ((UpdateSliderValueTarget == null) &&
                (cellBounds.Contains(ptMouse) == true)))
            {
                // Highlights while this cell is being dragged, or on hover when no drag is in
                // progress, so a drag in another cell shows no hover.
                using (SolidBrush brushForSliderArea = new SolidBrush(
                    GUIUtils.GetColorFromColor(backColor, 1.5f)))
                {
                    Rectangle rectHighlight = cellBounds;
                    rectHighlight.Width = cellBoundsWidth;

                    g.FillRectangle(brushForSliderArea, rectHighlight);
                }
            }

            Rectangle rectSlidable = this.GetSlidableAreaRectangle(cellBounds);

            //
            // Draw track
            //
            using (Pen penSlider = new Pen(Color.Black, 5))
            {
                g.DrawLine(penSlider,
                    rectSlidable.Left, rectSlidable.Top,
                    rectSlidable.Right, rectSlidable.Top);
            }

            //
            // Set thumb
            //
            if (this.GetSendLevel != null)
            {
                // The level is fetched on every paint; the coloured value line covers that
                // fraction of the track, drawn one pixel in from each end.
                float level = this.GetSendLevel(this,
                    new MixerSendCellEventArgs(
                        this.ColumnIndex, this.RowIndex, this.DestinationBusName));

                RectangleF rectValue = (RectangleF)rectSlidable;
                rectValue.Width = rectSlidable.Width * level;
                rectValue.Inflate(-1, 0);

                using (Pen penValue = new Pen(MixerForm.COLOR_OF_SLIDER_VALUE, 3))
                {
                    g.DrawLine(penValue,
                        rectValue.Left, rectValue.Top,
                        rectValue.Right, rectValue.Top);
                }

                // The thumb moves across the band width minus its own width, so a 100-pixel band
                // at level 0.5 puts the thumb at offset 45, covering 45 to 55.
                rectValue = new RectangleF(cellBounds.Left, cellBounds.Top,
                    MixerSendCell.WIDTH_THUMB, MixerSendCell.HEIGHT_OF_SECTION);
                rectValue.X += (cellBounds.Width - MixerSendCell.WIDTH_THUMB) * level;

                g.DrawImage(MixerSendCell.UpdateSliderValueTarget == this ?
                    Properties.Resources.GS_Mixer_Slider_Thumb_Vert_Hot :
                    Properties.Resources.GS_Mixer_Slider_Thumb_Vert_Normal,
                    rectValue);
            }

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        }

        /// <summary>
        /// The third band; it keeps the slider's one-pixel narrower width.
        /// </summary>
        private Rectangle GetRadioButtonAreaRectanble(
            Rectangle? cellBounds = null)
        {
            Rectangle rect = this.GetSliderRectangle(cellBounds);
            rect.Y += HEIGHT_OF_SECTION;

            return rect;
        }

        /// <summary>
        /// Width is the circle size plus the measured text width, and X is always the band's left
        /// edge, so callers shift the second button themselves.
        /// </summary>
        private Rectangle GetRadioButtonRectangle(
            Rectangle rectButtons, string text)
        {
            Rectangle bounds = new Rectangle(
                rectButtons.X, rectButtons.Y, 0, rectButtons.Height);

            bounds.Width = MixerSendCell.SIZE_BUTTON +
                TextRenderer.MeasureText(text,
                this.DataGridView.Font).Width;

            return bounds;
        }

        /// <summary>
        /// This layout must match the hit tests in OnMouseClick, which rebuild the same two
        /// rectangles.
        /// </summary>
        private void DrawRadioButtons(Graphics g, Rectangle cellBounds,
            Color backColor)
        {
            cellBounds = this.GetRadioButtonAreaRectanble(cellBounds);

            string text = Send.Modes.PreFader.ToFriendlyText();
            Rectangle boundsBtn1 = this.GetRadioButtonRectangle(
                cellBounds, text);
            this.DrawRadioButton(g, boundsBtn1, text, backColor);

            text = Send.Modes.PostFader.ToFriendlyText();
            int x = boundsBtn1.Right;
            Rectangle boundsBtn2 = this.GetRadioButtonRectangle(
                cellBounds, text);
            boundsBtn2.X = x;
            this.DrawRadioButton(g, boundsBtn2, text, backColor);
        }

        /// <summary>
        /// The hover highlight is a pill built from a left half-circle, a middle rectangle and a
        /// right half-circle, each inset 3 pixels vertically, and it shows only when no drag is in
        /// progress.
        /// </summary>
        private void DrawRadioButton(Graphics g, Rectangle bounds, string text,
            Color backColor)
        {
            // Mouse point relative to the grid
            Point ptMouse = this.DataGridView.PointToClient(Cursor.Position);

            using (SolidBrush brushForButtonArea = new SolidBrush(
                GUIUtils.GetColorFromColor(backColor, 1.5f)))
            {
                //
                // Highlights radio button area
                //
                if ((bounds.Contains(ptMouse) == true) &&
                    (MixerSendCell.UpdateSliderValueTarget == null))
                {
                    using (System.Drawing.Drawing2D.GraphicsPath gp =
                        new System.Drawing.Drawing2D.GraphicsPath(
                        System.Drawing.Drawing2D.FillMode.Winding))
                    {
                        Rectangle rect = new Rectangle(
                            bounds.X, bounds.Y, bounds.Height - 6, bounds.Height);
                        rect.Inflate(0, -3);
                        gp.AddPie(rect, 90, 180);

                        rect = new Rectangle(
                            bounds.X + bounds.Height / 2 - 6, bounds.Y,
                            bounds.Width - bounds.Height + 12, bounds.Height);
                        rect.Inflate(0, -3);
                        gp.AddRectangle(rect);

                        rect = new Rectangle(
                            bounds.Right - bounds.Height + 6, bounds.Y,
                            bounds.Height - 6, bounds.Height);
                        rect.Inflate(0, -3);
                        gp.AddPie(rect, 270, 180);

                        g.FillPath(brushForButtonArea, gp);
                    }
                }

                //
                // Draws radio button
                //
                Rectangle rectButton = new Rectangle(bounds.X, bounds.Y,
                    SIZE_BUTTON, bounds.Height);
                // Centres the 10-pixel circle vertically, so a 20-pixel band puts it 5 pixels
                // below the band top.
                rectButton.Y = rectButton.Y + rectButton.Height / 2 - SIZE_BUTTON / 2;
                rectButton.Height = SIZE_BUTTON;

                // The same brush is reused for the circle and the inner dot by changing its
                // colour.
                brushForButtonArea.Color = Color.FromArgb(14, 15, 15);
                g.FillEllipse(brushForButtonArea, rectButton);

                if (this.GetSendMode != null)
                {
                    string modeText = this.GetSendMode(this,
                        new MixerSendCellEventArgs(
                            this.ColumnIndex, this.RowIndex, this.DestinationBusName)).ToFriendlyText();
                    // The inner dot is drawn when the owner's current mode gives the same friendly
                    // text as this button's label, inset 2 pixels inside the circle.
                    if (modeText == text)
                    {
                        Rectangle rectInner = rectButton;
                        rectInner.Inflate(-2, -2);

                        brushForButtonArea.Color = Color.FromArgb(204, 132, 0);
                        g.FillEllipse(brushForButtonArea, rectInner);
                    }
                }

                //
                // Draws text
                //
                rectButton.X = rectButton.Right;
                // The label fills the rest of the button width to the right of the circle.
                rectButton.Y = bounds.Y;
                rectButton.Width = bounds.Width - SIZE_BUTTON;
                rectButton.Height = bounds.Height;

                TextRenderer.DrawText(g, text, this.DataGridView.Font,
                    rectButton, Color.White, TextFormatFlags.VerticalCenter);
            }
        }
        #endregion // Drawing User-Interface methods
    }
}
