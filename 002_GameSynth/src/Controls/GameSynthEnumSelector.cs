/*
 * Shows one bitmap button for each value name of an EnumParameter and keeps exactly one of them
 * marked as the parameter's current value. Initialize loads a Normal, Selected and Hover image per
 * value from the project resources, lays the buttons out left to right (wrapping after
 * ButtonsPerRow buttons when that is positive) and fixes the control's size to fit. Mouse handlers
 * move buttons between the three states, write the chosen index into the parameter's Value and
 * repaint; OnPaint draws each button with the image for its state. Initialize must run before
 * SelectedIndex or Reset, because both use the button list and the stored parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Controls
{
    public partial class GameSynthEnumSelector : UserControl
    {
        /// <summary>
        /// One clickable cell: its three images, its fixed placement and its current display state,
        /// which the outer control changes and OnPaint reads.
        /// </summary>
        public class EnumButton
        {
            public readonly Bitmap m_bmpNormal;
            public readonly Bitmap m_bmpSelected;
            public readonly Bitmap m_bmpHover;

            public readonly Point m_position = Point.Empty;
            public readonly Size m_size = Size.Empty;

            /// <summary>
            /// Computed once in the constructor from position and size, and used only for hit
            /// testing in IsOver.
            /// </summary>
            public readonly Rectangle m_rect = Rectangle.Empty;

            public enum ButtonState
            {
                Normal,
                Selected,
                Hover,
            };

            private ButtonState m_state;
            public ButtonState State
            {
                get { return m_state; }
                set { m_state = value; }
            }

            public bool IsOver(Point mouse)
            {
                return m_rect.Contains(mouse);
            }

            public EnumButton(Bitmap normal, Bitmap selected, Bitmap hover, Point position, Size size)
            {
                m_bmpNormal = normal;
                m_bmpSelected = selected;
                m_bmpHover = hover;
                m_position = position;
                m_size = size;

                m_rect = new Rectangle(m_position, m_size);
            }
        };

        /// <summary>
        /// Filled by Initialize in the order of the parameter's value names, so a button's list
        /// index is the enum value written to the parameter.
        /// </summary>
        private List<EnumButton> m_buttons = new List<EnumButton>();
        private Size m_buttonSize = Size.Empty;
        /// <summary>
        /// Zero or negative means no wrapping, so all buttons go in one row.
        /// </summary>
        private int m_buttonsPerRow = -1;

        private int m_interspaceX = 0;
        private int m_interspaceY = 0;

        private int m_marginLeft = 0;
        private int m_marginRight = 0;
        private int m_marginTop = 0;
        private int m_marginBottom = 0;

        /// <summary>
        /// -1 means no selection.
        /// </summary>
        private int m_selectedIndex = -1;

        private EnumParameter m_parameter;

        public int ButtonsPerRow
        {
            get { return m_buttonsPerRow; }
            set { m_buttonsPerRow = value; }
        }

        public int InterspaceX
        {
            get { return m_interspaceX; }
            set { m_interspaceX = value; }
        }

        public int InterspaceY
        {
            get { return m_interspaceY; }
            set { m_interspaceY = value; }
        }

        public int MarginLeft
        {
            get { return m_marginLeft; }
            set { m_marginLeft = value; }
        }

        public int MarginRight
        {
            get { return m_marginRight; }
            set { m_marginRight = value; }
        }

        public int MarginTop
        {
            get { return m_marginTop; }
            set { m_marginTop = value; }
        }

        public int MarginBottom
        {
            get { return m_marginBottom; }
            set { m_marginBottom = value; }
        }

        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            // Setting -1 only clears the Selected state and leaves the parameter's Value as it
            // was; any other value must be a valid button index once buttons exist.
            set
            {
                m_selectedIndex = value;
                ClearButtonStates(EnumButton.ButtonState.Selected);
                if (m_selectedIndex != -1 && m_buttons.Count != 0)
                {
                    m_buttons[m_selectedIndex].State = EnumButton.ButtonState.Selected;
                    m_parameter.Value = m_selectedIndex;
                }
                this.Refresh();
            }
        }

        public GameSynthEnumSelector()
        {
            InitializeComponent();
            // User painting together with AllPaintingInWmPaint and OptimizedDoubleBuffer means
            // everything is drawn in OnPaint into a back buffer, so swapping images on hover does
            // not flicker.
            this.SetStyle(ControlStyles.UserPaint |
                                        ControlStyles.ResizeRedraw |
                                        ControlStyles.FixedHeight |
                                        ControlStyles.Selectable |
                                        ControlStyles.UserMouse |
                                        ControlStyles.SupportsTransparentBackColor |
                                        ControlStyles.AllPaintingInWmPaint |
                                        ControlStyles.OptimizedDoubleBuffer, true);

        }

        public void Initialize(string patchName, EnumParameter param)
        {
            string korrigierteDatei = string.Empty;
            // Resource names are built as patchName_paramName_value_State with spaces in the
            // parameter name turned into underscores, e.g. patch "Lead", parameter "Wave Shape",
            // value "Saw" gives "Lead_Wave_Shape_Saw_Normal".
            string korrigierterName = param.Name.Replace(' ', '_');
            
            m_parameter = param;
            // x and y track the top-left corner of the next button; they start inside the left and
            // top margins.
            int x = m_marginLeft;
            int y = m_marginTop;
            
            int maxHeight = 0;
            int width = 0;
            int height = 0;

            int numButtonsInCurrentRow = 0;

            int buttonWidth = 0;
            int buttonHeight = 0;

            int numButtons = 0;
            int currentIndex = 0;

            foreach (string korrigierterWert in param.m_valueNames)
            {
                korrigierteDatei = patchName + "_" + korrigierterName + "_" + korrigierterWert + "_";

                Bitmap bmpNormal = GetBitmapFromResources(korrigierteDatei + "Normal");
                Bitmap bmpSelected = GetBitmapFromResources(korrigierteDatei + "Selected");
                Bitmap bmpHover = GetBitmapFromResources(korrigierteDatei + "Hover");
                
                // Only the first value's Normal image sets the size, so every button uses that
                // width and height and later images are scaled into it when drawn.
                if (buttonWidth == 0)
                {
                    buttonWidth = bmpNormal.Width;
                    buttonHeight = bmpNormal.Height;
                }

                // Because buttonHeight is set only once, maxHeight ends up equal to the first
                // image's height.
                if(maxHeight < buttonHeight)
                {
                    maxHeight = buttonHeight;
                }
                
                EnumButton newButton = new EnumButton(bmpNormal,
                                            bmpSelected,
                                            bmpHover,
                                            new Point(x, y),
                                            new Size(buttonWidth, buttonHeight)
                                            );

                // The button whose index equals the parameter's default value starts in the
                // Selected state.
                if (currentIndex == Convert.ToInt32(param.DefaultValue))
                {
                    newButton.State = EnumButton.ButtonState.Selected;
                }

                m_buttons.Add(newButton);

                x += buttonWidth + m_interspaceX;

                currentIndex++;

                ++numButtons;
                ++numButtonsInCurrentRow;

                // After the last button of a full row, x goes back to the left margin and y moves
                // down one button height plus the vertical gap.
                if (m_buttonsPerRow > 0 && numButtonsInCurrentRow == m_buttonsPerRow)
                {
                    numButtonsInCurrentRow = 0;
                    x = m_marginLeft;
                    y += buttonHeight + m_interspaceY;
                }
            }

            // Single row: x stands one gap past the last button, so that gap is taken back. For
            // example, five 40-pixel buttons with a gap of 4 and margins of 2 give x = 2 + 5·44 =
            // 222 and width = 222 − 4 + 2 = 220.
            if (m_buttonsPerRow < 1)
            {
                height = maxHeight + m_marginTop + m_marginBottom;

                width = x - m_interspaceX + m_marginRight;
            }
            else
            {
                // For example, 5 values at 3 per row with 40×20 buttons, gaps of 4 and margins of
                // 2 give 2 rows, height = 2+2+20·2+4·1 = 48 and width = 2+2+40·3+4·2 = 132.
                int numRows = (int)Math.Ceiling((float)param.m_valueNames.Length / (float)m_buttonsPerRow);

                height = m_marginTop + m_marginBottom + buttonHeight * numRows + m_interspaceY * (numRows-1);

                // With fewer values than one row holds, the width follows the buttons actually
                // placed rather than a full row.
                if (param.m_valueNames.Length < m_buttonsPerRow)
                {
                    width = x - m_interspaceX + m_marginRight;
                }
                else
                {
                    width = m_marginLeft + m_marginRight + buttonWidth * m_buttonsPerRow + m_interspaceX * (m_buttonsPerRow-1);
                }
            }

            // Setting the minimum and maximum to the same size stops later layout from resizing
            // the control away from the computed grid.
            this.Size = new Size(width, height);
            this.MinimumSize = Size;
            this.MaximumSize = Size;

            this.AutoSize = false;
        }

        Bitmap GetBitmapFromResources(string name)
        {
            // ResourceManager.GetObject looks the image up by name in the project's resources, so
            // each value must have all three images under the names built in Initialize.
            return (Bitmap)Properties.Resources.ResourceManager.GetObject(name);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only Normal or Hover buttons react, so clicking the button that is already selected
            // changes nothing and raises no Click.
            for (int i = 0; i < m_buttons.Count; ++i)
            {
                EnumButton thisButton = m_buttons[i];
                if (thisButton.State == EnumButton.ButtonState.Normal ||
                    thisButton.State == EnumButton.ButtonState.Hover)
                {
                    if (thisButton.IsOver(e.Location))
                    {
                        // The old selection is cleared first so that only one button is Selected;
                        // the parameter is updated before Refresh and OnClick, so Click handlers
                        // see the new Value.
                        ClearButtonStates(EnumButton.ButtonState.Selected);
                        thisButton.State = EnumButton.ButtonState.Selected;
                        m_selectedIndex = i;

                        m_parameter.Value = i;

                        this.Refresh();
                        this.OnClick(new EventArgs());
                        break;
                    }
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            foreach (EnumButton thisButton in m_buttons)
            {
                // Only a Normal button can become Hover, so moving within the hovered button or
                // over the selected one does not repaint. The hover stays until another Normal
                // button is entered or the mouse leaves the control.
                if (thisButton.State == EnumButton.ButtonState.Normal && thisButton.IsOver(e.Location))
                {
                    //clear hover states
                    ClearButtonStates(EnumButton.ButtonState.Hover);
                    thisButton.State = EnumButton.ButtonState.Hover;
                    this.Refresh();

                    break;
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            foreach (EnumButton thisButton in m_buttons)
            {
                // Mouse moves keep at most one button in Hover, so the loop can stop at the first
                // one it finds.
                if (thisButton.State == EnumButton.ButtonState.Hover)
                {
                    thisButton.State = EnumButton.ButtonState.Normal;
                    this.Refresh();
                    break;
                }
            }

            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            foreach (EnumButton thisButton in m_buttons)
            {
                // Each image is drawn into its button's rectangle, so images larger or smaller
                // than the first value's image are scaled to that size.
                switch (thisButton.State)
                {
                    case EnumButton.ButtonState.Normal:
                        g.DrawImage(thisButton.m_bmpNormal, new Rectangle(thisButton.m_position, thisButton.m_size));
                        break;
                    case EnumButton.ButtonState.Selected:
                        g.DrawImage(thisButton.m_bmpSelected, new Rectangle(thisButton.m_position, thisButton.m_size));
                        break;
                    case EnumButton.ButtonState.Hover:
                        g.DrawImage(thisButton.m_bmpHover, new Rectangle(thisButton.m_position, thisButton.m_size));
                        break;
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Only buttons currently in the given state go back to Normal; buttons in other states are
        /// left alone.
        /// </summary>
        public void ClearButtonStates(EnumButton.ButtonState state)
        {
            foreach (EnumButton thisButton in m_buttons)
            {
                if (thisButton.State == state)
                {
                    thisButton.State = EnumButton.ButtonState.Normal;
                }
            }
        }

        /// <summary>
        /// Swaps in a new parameter object and selects selectedIndex, which must be a valid index
        /// into the buttons built by Initialize. That index is also written to the new parameter's
        /// Value.
        /// </summary>
        public void Reset(EnumParameter param, short selectedIndex)
        {
            ClearButtonStates(EnumButton.ButtonState.Selected);
            m_buttons[selectedIndex].State = EnumButton.ButtonState.Selected;
            m_parameter = param;

            m_selectedIndex = selectedIndex;
            
            m_parameter.Value = selectedIndex;

            this.Refresh();
        }
    }
}
