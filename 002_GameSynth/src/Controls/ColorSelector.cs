/*
 * Shows a fixed-size row of colour swatches that can be selected with a left click, hovered, or
 * cleared through a right-click menu. Initialize must run after the margins and interspace are
 * set, because it loads the three frame bitmaps, builds one ColorButton per colour and sizes the
 * control from those values. Each button keeps its own state and colour. The mouse handlers change
 * these and repaint, and OnPaint draws every button from them. Owners learn of changes through the
 * ColorPickerSelected and ColorCleared events, and can copy or restore all colours with GetColors
 * and SetColors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace GameSynth.Controls
{
	public partial class ColorSelector : System.Windows.Forms.UserControl
	{
		#region members

		/// <summary>
		/// Raised after a left click selects a button; by then SelectedIndex already holds the
		/// clicked index.
		/// </summary>
		public delegate void ColorPickerSelectedHandler();
		public event         ColorPickerSelectedHandler ColorPickerSelected;

		/// <summary>
		/// Raised after one button or all buttons are reset to Color.Empty from the context menu.
		/// </summary>
		public delegate void ColorClearedHandler();
		public event         ColorClearedHandler ColorCleared;

		#endregion

		#region members

		/// <summary>
		/// Buttons in left-to-right order; a button's list index is the index used by
		/// SelectedIndex, SetButtonColor and the colour arrays.
		/// </summary>
		List<ColorButton> m_buttons = new List<ColorButton>();
		Size              m_buttonSize = Size.Empty;

		int m_interspace,
			m_marginLeft, m_marginRight, m_marginTop, m_marginBottom;

		Bitmap m_bmpNormal, m_bmpSelected, m_bmpHover;

		/// <summary>
		/// Fill for buttons that are disabled or have no colour.
		/// </summary>
		Color COLOR_EMPTY = Color.FromArgb(86, 90, 92);

		/// <summary>
		/// -1 means no button; the right-clicked index is kept so the Clear menu item knows which
		/// button to reset.
		/// </summary>
		int m_selectedIndex = -1, m_rightClickedIndex = -1;

		#endregion

		#region members accessors

		public int Interspace
		{
			get { return m_interspace; }
			set { m_interspace = value; }
		}

		public int MarginLeft
		{
			get { return m_marginLeft; }
			set { m_marginLeft = value;	}
		}
		
		public int MarginRight
		{
			get { return m_marginRight; }
			set { m_marginRight = value;	}
		}
		
		public int MarginTop
		{
			get { return this.m_marginTop; }
			set { this.m_marginTop = value;	}
		}
		
		public int MarginBottom
		{
			get { return m_marginBottom; }
			set { m_marginBottom = value;	}
		}

		/// <summary>
		/// The setter only stores the index and repaints; it does not change any button's state,
		/// and painting reads states, not this index.
		/// </summary>
		public int SelectedIndex
		{
			get { return m_selectedIndex; }
			set { m_selectedIndex = value; Refresh(); }
		}

		#endregion

		public ColorSelector() : base()
		{
			InitializeComponent();

			SetStyle(ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw
				| ControlStyles.Selectable
				| ControlStyles.SupportsTransparentBackColor
				| ControlStyles.UserMouse
				| ControlStyles.FixedHeight,
				true);
		}

		/// <summary>
		/// Reads the margins and interspace as they are now, so later changes to them do not move
		/// existing buttons.
		/// </summary>
		public void Initialize(uint numColors)
		{
			string prefix = "GSBTN_Footsteps_ColorBox_";

			m_bmpNormal   = GetBitmapFromResources(prefix + "Normal");
			m_bmpSelected = GetBitmapFromResources(prefix + "Selected");
			m_bmpHover    = GetBitmapFromResources(prefix + "Hover");

			// lay out the buttons in a row and size the control to fit them
			Point position    = new Point(m_marginLeft, m_marginTop);
			// Height comes from the normal frame bitmap, so that resource must load for layout to
			// work.
			int   totalHeight = m_bmpNormal.Height, totalWidth = 0;

			for(uint i = 0; i < numColors; ++i)
			{
				Size size = new Size(m_bmpNormal.Width, m_bmpNormal.Height);

				ColorButton button = new ColorButton(position, size);
				m_buttons.Add(button);

				position.X += m_bmpNormal.Width + m_interspace;
			}
			
			totalHeight += m_marginTop + m_marginBottom;
			// The last step added a trailing interspace, so it is taken back off; e.g. left margin
			// 4, width 20, interspace 2 and three colours give X = 70, so the width is 68 plus the
			// right margin.
			totalWidth = position.X - m_interspace + m_marginRight;

			Size = new Size(totalWidth, totalHeight);
			// Pinning minimum and maximum to the computed size keeps layout from stretching the
			// row.
			MinimumSize = Size;
			MaximumSize = Size;
			AutoSize = false;

			// Goes through the property so the new control is repainted with nothing selected.
			SelectedIndex = -1;
		}

		private Bitmap GetBitmapFromResources(string name)
		{
			return (Bitmap)GameSynth.Properties.Resources.ResourceManager.GetObject(name);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			for(int i = 0; i < m_buttons.Count; ++i)
			{
				ColorButton button = m_buttons[i];
				// Disabled buttons fall outside this test and ignore clicks.
				if(button.State == ColorButton.ButtonState.Normal
					|| button.State == ColorButton.ButtonState.Hover
					|| button.State == ColorButton.ButtonState.Selected)
				{
					if(button.IsOver(e.Location))
					{
						if(e.Button == MouseButtons.Left)
						{
							// Drops any earlier selection, which also resets the stored index,
							// before the new index is recorded.
							ClearButtonStates(ColorButton.ButtonState.Selected);
							button.State = ColorButton.ButtonState.Selected;
							m_selectedIndex = i;
							Refresh();

							if(ColorPickerSelected != null)
								ColorPickerSelected();
						}
						else if(e.Button == MouseButtons.Right)
						{
							m_rightClickedIndex = i;

							// Context Menu for this.
							NewGameSynthContextMenuStrip cms = new NewGameSynthContextMenuStrip();

							NewGameSynthToolStripMenuItem clearToolStripMenuItem = new NewGameSynthToolStripMenuItem("Clear");
							clearToolStripMenuItem.Click += new EventHandler(OnClearItem_Click);
							cms.Items.Add(clearToolStripMenuItem);

							NewGameSynthToolStripMenuItem clearAllMenuItem = new NewGameSynthToolStripMenuItem("Clear All");
							clearAllMenuItem.Click += new EventHandler(OnClearAllItem_Click);
							cms.Items.Add(clearAllMenuItem);

							cms.Show(this, new Point(e.X, e.Y));
						}

						// Buttons do not overlap, so the search stops at the first hit.
						break;
					}
				}
			}

			base.OnMouseDown(e);
		}

		/// <summary>
		/// Acts on the index saved by the last right click.
		/// </summary>
		protected void OnClearItem_Click(object sender, EventArgs e)
		{
			if(m_rightClickedIndex != -1)
			{
				m_buttons[m_rightClickedIndex].Color = Color.Empty;
				Refresh();
				if(ColorCleared != null)
					ColorCleared();
			}
		}

		protected void OnClearAllItem_Click(object sender, EventArgs e)
		{
			foreach(ColorButton button in m_buttons)
			{
				button.Color = Color.Empty;
			}
			Refresh();
			if(ColorCleared != null)
				ColorCleared();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			foreach(ColorButton button in m_buttons)
			{
				// Only Normal buttons take the hover look, so a selected button keeps its selected
				// frame under the mouse.
				if(button.State == ColorButton.ButtonState.Normal && button.IsOver(e.Location))
				{
					// Clearing resets the selected index, so it is kept and restored around the call.
					int selectedIndex = m_selectedIndex;
					ClearButtonStates(ColorButton.ButtonState.Hover);
					m_selectedIndex = selectedIndex;
					button.State = ColorButton.ButtonState.Hover;
					Refresh();
					break;
				}
			}

			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			foreach(ColorButton button in m_buttons)
			{
				// At most one button is hovered at a time, so the first match is enough.
				if(button.State == ColorButton.ButtonState.Hover)
				{
					button.State = ColorButton.ButtonState.Normal;
					Refresh();
					break;
				}
			}

			base.OnMouseLeave(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// smooth milled corners
			Graphics gfx = e.Graphics;
			gfx.SmoothingMode = SmoothingMode.HighQuality;

			foreach(ColorButton button in m_buttons)
			{
				Rectangle rect = new Rectangle(button.m_position, button.m_size);

				Color innerColor;
				// Colour fill goes first and the frame bitmap is drawn over it; Disabled has no
				// case in the switch below, so disabled buttons show only the fill.
				if(button.State == ColorButton.ButtonState.Disabled || button.Color.IsEmpty)
				{
					innerColor = COLOR_EMPTY;
				}
				else
				{
					innerColor = button.Color;
				}
				using(SolidBrush brush = new SolidBrush(innerColor))
				{
					// inner fill
					gfx.FillRectangle(brush, rect);
				}

				// outter border image
				switch(button.State)
				{
				case ColorButton.ButtonState.Normal:
					gfx.DrawImage(m_bmpNormal, rect);
					break;
				case ColorButton.ButtonState.Selected:
					gfx.DrawImage(m_bmpSelected, rect);
					break;
				case ColorButton.ButtonState.Hover:
					gfx.DrawImage(m_bmpHover, rect);
					break;
				}
			}

			base.OnPaint(e);
		}

		/// <summary>
		/// Every button is forced to Normal or Disabled, which also drops any selected or hover
		/// look; the stored selected index is left as it was.
		/// </summary>
		public void Enable(bool enabled)
		{
			Enabled = enabled;
			
			foreach(ColorButton button in m_buttons)
			{
				button.State = enabled ? ColorButton.ButtonState.Normal : ColorButton.ButtonState.Disabled;
			}
			
			Refresh();
		}

		#region accessors

		/// <summary>
		/// Out-of-range indices are ignored.
		/// </summary>
		public void SetButtonColor(int index, Color color)
		{
			if(index >= 0 && index < m_buttons.Count)
			{
				m_buttons[index].Color = color;
				Refresh();
			}
		}

		#endregion

		#region copy and restore functions for instrument editing
		public Color[] GetColors()
		{
			Color[] colors = new Color[m_buttons.Count];
			for(int i = 0; i < m_buttons.Count; ++i)
			{
				colors[i] = m_buttons[i].Color;
			}
			return colors;
		}

		/// <summary>
		/// Copies only as many colours as both sides have; buttons past the end of a shorter array
		/// keep their colours.
		/// </summary>
		public void SetColors(Color[] colors)
		{
			if(colors == null)
				return;

			int count = Math.Min(m_buttons.Count, colors.Length);
			for(int i = 0; i < count; ++i)
			{
				if(colors != null)
					m_buttons[i].Color = colors[i];
				else
					m_buttons[i].Color = Color.Empty;
			}

			Refresh();
		}
		#endregion

		/// <summary>
		/// Only buttons in the given state go back to Normal, but the selected index is always
		/// reset to -1.
		/// </summary>
		public void ClearButtonStates(ColorButton.ButtonState state)
		{
			foreach(ColorButton button in m_buttons)
			{
				if(button.State == state)
					button.State = ColorButton.ButtonState.Normal;
			}
			m_selectedIndex = -1;
			Refresh();
		}

		#region ColorButton
		/// <summary>
		/// Internal class for keeping track of individual buttons.
		/// </summary>
		public class ColorButton
		{
			#region clickable area
			public readonly Point      m_position = Point.Empty;
			public readonly Size       m_size     = Size.Empty;
			/// <summary>
			/// Computed once in the constructor, so a button's hit area never moves.
			/// </summary>
			public readonly Rectangle  m_rect     = Rectangle.Empty;
			#endregion

			#region members

			ButtonState m_state = ButtonState.Normal;
			Color m_color = Color.Empty;

			public enum ButtonState
			{
				Disabled = 0,
				Normal,
				Selected,
				Hover,
			};

			#endregion

			#region members accessors

			public Color Color
			{
				get { return m_color; }
				set { m_color = value; }
			}

			public ButtonState State
			{
				get { return m_state; }
				set { m_state = value; }
			}

			#endregion

			public ColorButton (Point position, Size size)
			{
				m_position = position;
				m_size     = size;
				m_rect     = new Rectangle(m_position, m_size);
			}

			/// <summary>
			/// Rectangle.Contains counts the left and top edges as inside and the right and bottom
			/// edges as outside.
			/// </summary>
			public bool IsOver(Point mouse)
			{
				return m_rect.Contains(mouse);
			}
		};
		#endregion
	}
}
