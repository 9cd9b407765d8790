/*
 * Draws a strip of command buttons arranged as groups of sub groups, and turns mouse input into
 * button states and events. Each paint lays out active buttons: left-aligned groups stack from the
 * left edge, right-aligned ones from the right edge. The Position stored on each button during
 * painting is what the mouse handlers and GetButtonScreenBounds later hit-test against. Mouse move
 * sets Hover, mouse down sets Selected, mouse up raises CommandTriggered and moves the button to
 * Normal or On, and leaving the control clears Hover and Selected.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using GameSynth;

#endregion Using Directives

namespace GameSynth.Controls
{
    /// <summary>
    /// The panel at the bottom of the form with all the buttons
    /// </summary>
    public class ControlPanel : UserControl
    {
        #region GUIDesignerVariables

        private System.ComponentModel.IContainer components;

        #endregion GUIDesignerVariables

        #region Member Variables

        /// <summary>
        /// Kept in insertion order. A group's index here is the Group value in CommandEventArgs,
        /// and the last entry gets no separator bar when painted.
        /// </summary>
        private List<CommandGroup> m_groups = new List<CommandGroup>();

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// 
        public ControlPanel()
        {
            InitializeComponent();

            // With UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer, all drawing happens
            // in OnPaint into a buffer, which limits flicker from the Refresh call in each mouse
            // handler. ResizeRedraw repaints on resize, so right-aligned positions, which depend
            // on Width, are recomputed.
            SetStyle( ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                ControlStyles.Selectable | ControlStyles.UserMouse |
                ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true );
        }

        /// <summary>
        /// Load the buttons
        /// </summary>
        protected override void OnLoad( EventArgs e )
        {
            if( DesignMode )
                return;

            Assembly a = Assembly.GetEntryAssembly();

            base.OnLoad( e );
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Draw the background
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            if( DesignMode )
                return;

            Graphics g = e.Graphics;

            // Both ends of the gradient use the same colour, so the background is a flat fill.
            LinearGradientBrush backgroundBrush = new LinearGradientBrush(
                ClientRectangle, Colors.PanelBackground,
                Colors.PanelBackground, 90f );

            g.FillRectangle( backgroundBrush, ClientRectangle );
            backgroundBrush.Dispose();

            // Calculate button positions
            int lastLeftButtonPos = 0, lastRightButtonPos = Width;
            // One pixel: the height of the underline at the bottom, also subtracted when centring
            // buttons vertically.
            int border = 1;
            Rectangle underLineRect = ClientRectangle;
            // Only Y is moved and Height is kept, so the rectangle runs past the bottom edge and
            // only its top row lies inside the control.
            underLineRect.Y = underLineRect.Bottom - border;
            g.FillRectangle( new SolidBrush( Colors.CommandPanelUnderLine ), underLineRect );

            // Init button vars
            int spacer = 0;
            // Width reserved for a slot with no bitmap. This keeps sub groups of one group the
            // same overall width.
            int mDefWidth = 88;

            if (m_groups == null)
                return;

            // Cycle through groups drawing active buttons
            foreach( CommandGroup group in m_groups )
            {
                // Inactive sub groups are skipped entirely and take up no space.
                foreach( CommandSubGroup subGroup in group.SubGroups )
                {
                    if( subGroup.Active )
                    {
                        // Loops to the widest sub group's count, not this sub group's. For sub
                        // groups of 3 and 1 buttons, the 1-button sub group draws its button and
                        // then reserves two empty slots of 88 pixels.
                        for( int i = 0; i < group.MaxButtons; i++ )
                        {
                            // Get button and bitmap
                            CommandButton cmdButton = null;
                            Bitmap cmdBitmap = null;

                            // Check if button exists
                            if( i < subGroup.Buttons.Count )
                            {
                                cmdButton = subGroup.Buttons[ i ];
                                // May be null when no bitmap was loaded for the button's current
                                // state, for example On for a non-switch button. The slot is then
                                // treated as a gap.
                                cmdBitmap = cmdButton.GetBitmap();
                            }

                            if( cmdBitmap != null )
                            {
                                // Vertically centred above the underline. With Height 79 and a
                                // 40-pixel bitmap, y = (79 - 40) / 2 - 1 = 18. A right-aligned
                                // 88-pixel button at Width 943 gets x = 943 - 88 = 855.
                                if( group.GroupAlignment == CommandGroup.Alignment.Left )
                                    cmdButton.Position = new Point( lastLeftButtonPos,
                                        ( Height - cmdBitmap.Height ) / 2 - border );
                                else
                                    cmdButton.Position = new Point( lastRightButtonPos -
                                        cmdBitmap.Width,
                                        ( Height - cmdBitmap.Height ) / 2 - border );

                                g.DrawImage( cmdBitmap, new Rectangle( cmdButton.Position,
                                    new Size( cmdBitmap.Width, cmdBitmap.Height ) ) );

                                // Moves the cursor for the group's side past this button. spacer
                                // is 0, so buttons sit edge to edge.
                                if( group.GroupAlignment == CommandGroup.Alignment.Left )
                                    lastLeftButtonPos += ( spacer +
                                        cmdBitmap.Width );
                                else
                                    lastRightButtonPos -= ( spacer +
                                        cmdBitmap.Width );
                            }
                            else
                            {
                                // Empty slot: the cursor still moves by the default width, and no
                                // Position is assigned to any button.
                                if( group.GroupAlignment == CommandGroup.Alignment.Left )
                                    lastLeftButtonPos += ( spacer + mDefWidth );
                                else
                                    lastRightButtonPos -= ( spacer + mDefWidth );
                            }
                            
                        }
                    }
                }
                
                // A 6-pixel gap follows every group, even one with no active sub group.
                if( group.GroupAlignment == CommandGroup.Alignment.Left )
                    lastLeftButtonPos += 6;
                else
                    lastRightButtonPos -= 6;

                // Fills that gap with a separator for every group except the last. Its x comes
                // from the left cursor for both alignments.
                if( this.m_groups[ m_groups.Count - 1 ] != group )
                    g.FillRectangle( new SolidBrush( Color.FromArgb( 72, 75, 78 ) ),
                        lastLeftButtonPos - 6, 0, 6, Height );
            }

            // Called after the custom drawing, so any Paint event handlers draw on top of the
            // buttons.
            base.OnPaint( e );
        }

        /// <summary>
        /// Mark buttons as hovered on mouse move
        /// </summary>
        protected override void OnMouseMove( MouseEventArgs e )
        {
            if( DesignMode )
                return;

            if (m_groups == null)
                return;

            // Make sure something hasn't been clicked
            foreach( CommandGroup group in m_groups )
            {
                // First pass: while any active button is Selected, such as between mouse down and
                // mouse up, hover tracking and the Refresh below are skipped.
                foreach( CommandSubGroup subGroup in group.SubGroups )
                {
                    if( subGroup.Active )
                    {
                        foreach( CommandButton button in subGroup.Buttons )
                        {
                            if( button.State == CommandButton.ButtonState.Selected )
                                return;
                        }
                    }
                }
            }

            // Check if mouse is hovered over a button
            foreach( CommandGroup group in m_groups )
            {
                foreach( CommandSubGroup subGroup in group.SubGroups )
                {
                    if( subGroup.Active )
                    {
                        foreach( CommandButton button in subGroup.Buttons )
                        {
                            // Only Normal and Hover buttons change here. Disabled, Selected and On
                            // keep their state.
                            if( button.State == CommandButton.ButtonState.Normal ||
                                button.State == CommandButton.ButtonState.Hover )
                            {
                                // Hit-tests against the Position set by the last paint and the
                                // size of the button's normal-state bitmap.
                                if( button.IsOver( e.Location ) )
                                {
                                    button.State = CommandButton.ButtonState.Hover;

                                    // Fires on every move while the pointer is over the button,
                                    // not only on entry. Indices come from IndexOf, so they match
                                    // the first occurrence of each object in its list.
                                    if( CommandButtonMouseEnter != null )
                                    {
                                        CommandButtonMouseEnter( this,
                                            new CommandEventArgs(
                                            m_groups.IndexOf( group ),
                                            group.SubGroups.IndexOf( subGroup ),
                                            subGroup.Buttons.IndexOf( button ) ) );
                                    }
                                }
                                else
                                    button.State = CommandButton.ButtonState.Normal;
                            }
                        }
                    }
                }
            }

            // Repaints right away so the hover bitmaps show during the move.
            Refresh();

            base.OnMouseMove( e );
        }

        /// <summary>
        /// Mark buttons as selected on mouse down
        /// </summary>
        protected override void OnMouseDown( MouseEventArgs e )
        {
            if( DesignMode )
                return;

            if (m_groups == null)
                return;

            foreach( CommandGroup group in m_groups )
            {
                foreach( CommandSubGroup subGroup in group.SubGroups )
                {
                    if( subGroup.Active )
                    {
                        foreach( CommandButton button in subGroup.Buttons )
                        {
                            // Every Normal or Hover button under the pointer becomes Selected.
                            // Which mouse button was pressed is not checked.
                            if( button.State == CommandButton.ButtonState.Normal ||
                                button.State == CommandButton.ButtonState.Hover )
                            {
                                if( button.IsOver( e.Location ) )
                                    button.State = CommandButton.ButtonState.Selected;
                            }
                        }
                    }
                }
            }

            Refresh();

            base.OnMouseDown( e );
        }

        /// <summary>
        /// Mark buttons as hovered on mouse up and fire event
        /// </summary>
        protected override void OnMouseUp( MouseEventArgs e )
        {
            if( DesignMode )
                return;

            if (m_groups == null)
                return;

            // Index loops so the event arguments can carry the group, sub group and button
            // positions directly.
            for( int group = 0; group < m_groups.Count; group++ )
            {
                CommandGroup g = m_groups[ group ];

                for( int subGroup = 0; subGroup < g.SubGroups.Count; subGroup++ )
                {
                    CommandSubGroup s = g.SubGroups[ subGroup ];

                    if( s.Active )
                    {
                        for( int button = 0; button < s.Buttons.Count; button++ )
                        {
                            CommandButton b = s.Buttons[ button ];

                            // Needs no hit test: any Selected button fires on release, even if the
                            // pointer has moved off it but is still inside the control.
                            if( b.State == CommandButton.ButtonState.Selected )
                            {
                                // Raised before the state changes, so handlers still see the
                                // button as Selected.
                                if( CommandTriggered != null )
                                {
                                    CommandTriggered( this, new CommandEventArgs(
                                        group, subGroup, button ) );
                                }

                                // A switch button stays On. On is neither Normal nor Hover, so the
                                // mouse handlers ignore it until SetButtonState changes it.
                                if( b.IsSwitch )
                                    b.State = CommandButton.ButtonState.On;
                                else
                                    b.State = CommandButton.ButtonState.Normal;
                            }
                        }
                    }
                }
            }

            Refresh();

            base.OnMouseUp( e );
        }

        /// <summary>
        /// Mark all buttons as normal
        /// </summary>
        protected override void OnMouseLeave( EventArgs e )
        {
            if( DesignMode )
                return;

            if (m_groups == null)
                return;

            // Make sure nothing is selected
            foreach( CommandGroup group in m_groups )
            {
                foreach( CommandSubGroup subGroup in group.SubGroups )
                {
                    if( subGroup.Active )
                    {
                        foreach( CommandButton button in subGroup.Buttons )
                        {
                            // Resetting Selected here means OnMouseUp will no longer find that
                            // button, so no command fires for it.
                            if( button.State == CommandButton.ButtonState.Selected ||
                                button.State == CommandButton.ButtonState.Hover )
                            {
                                button.State = CommandButton.ButtonState.Normal;
                            }
                        }
                    }
                }
            }

            Refresh();

            base.OnMouseLeave( e );
        }

        #endregion Events

        #region Public Methods

        /// <summary>
        /// Adds a command group to the subgroup's collection
        /// </summary>
        /// <param name="group">The command group to add</param>
        public void AddGroup( CommandGroup group )
        {
            // Does not repaint. The group appears on the next paint.
            m_groups.Add( group );
        }

        #endregion Public Methods

        #region Set Button State

        /// <summary>
        /// Sets a button to a certain state
        /// </summary>
        /// <param name="group">Group index of the button</param>
        /// <param name="button">Button index of the button</param>
        /// <param name="state">State to set the button to</param>
        public void SetButtonState( int group, int subGroup, int button,
            CommandButton.ButtonState state )
        {
            // Changes state without repainting. Indices are passed to List indexers, so
            // out-of-range values throw ArgumentOutOfRangeException.
            m_groups[ group ].SubGroups[ subGroup ].Buttons[ button ].State = state;
        }

        #endregion Set Button State

        #region Switch Sub Group

        /// <summary>
        /// Switches to another sub group of buttons
        /// </summary>
        /// <param name="group">Group index to toggle</param>
        /// <param name="subGroup">Sub group index to switch to</param>
        public void SwitchToSubGroup( int group, int subGroup )
        {
            if( DesignMode )
                return;

            // Activates the chosen index and deactivates all others in the group. An out-of-range
            // subGroup leaves none active. Button states are left unchanged.
            for( int index = 0; index < m_groups[ group ].SubGroups.Count; index++ )
            {
                if( index == subGroup )
                    m_groups[ group ].SubGroups[ index ].Active = true;
                else
                    m_groups[ group ].SubGroups[ index ].Active = false;
            }

            Refresh();
        }

        #endregion Switch Sub Group

        #region Get Button Screen Bounds

        public Rectangle GetButtonScreenBounds( int group, int subGroup, int button )
        {
            // Uses the Position from the last paint. Before any paint this is Point.Empty, which
            // maps to the control's top-left corner on screen.
            Point p = m_groups[ group ].SubGroups[ subGroup ].Buttons[ button ].Position;
            p = PointToScreen( p );

            // Size follows the bitmap for the button's current state. Empty when that bitmap is
            // null.
            Bitmap bmp = m_groups[ group ].SubGroups[ subGroup ].Buttons[ button ].GetBitmap();
            return new Rectangle( p, bmp != null ? bmp.Size : Size.Empty );
        }

        #endregion Get Button Screen Bounds

        #region CommandTriggered Delegate/Event

        public delegate void CommandEventHandler( object sender, CommandEventArgs e );

        /// <summary>
        /// Carries a button's indices into m_groups, its group's SubGroups and its sub group's
        /// Buttons.
        /// </summary>
        public class CommandEventArgs : EventArgs
        {
            public CommandEventArgs( int group, int subGroup, int button )
            {
                m_group = group;
                m_subGroup = subGroup;
                m_button = button;
            }

            #region Member Variables

            private int m_group;
            private int m_subGroup;
            private int m_button;

            #endregion Member Variables

            #region Properties

            public int Group
            {
                get { return m_group; }
                set { m_group = value; }
            }

            public int SubGroup
            {
                get { return m_subGroup; }
                set { m_subGroup = value; }
            }

            public int Button
            {
                get { return m_button; }
                set { m_button = value; }
            }

            #endregion Properties
        }

        /// <summary>
        /// Raised from OnMouseUp for each Selected button in an active sub group.
        /// </summary>
        public event CommandEventHandler CommandTriggered;
        /// <summary>
        /// Raised from OnMouseMove each time the pointer moves over a Normal or Hover button.
        /// </summary>
        public event CommandEventHandler CommandButtonMouseEnter;

        #endregion CommandTriggered Delegate/Event

        #region Dispose

        /// <summary>
        /// Disposes all used assets
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer container only when it has been created and disposal is
            // explicit.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion Dispose

        #region This method was generated by Visual Studio.NET GUI designer

        /// <summary>
        /// Sets the design-time size of 943 by 79 and double buffering. The constructor's SetStyle
        /// call runs after this.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ControlPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Silver;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ControlPanel";
            this.Size = new System.Drawing.Size(943, 79);
            this.ResumeLayout(false);

        }

        #endregion This method was generated by Visual Studio.NET GUI designer
    }
}
