#region Using declarations

using System;
using System.Drawing;
using System.Reflection;

#endregion Using declarations

namespace GameSynth.Controls
{
    /// <summary>
    /// A glyphed button for a command
    /// </summary>
    public class CommandButton
    {
        #region Member Variables

        /// <summary>
        /// The button's bitmaps
        /// </summary>
        private Bitmap[] m_bitmaps = new Bitmap[5];

        /// <summary>
        /// Current state of the button
        /// </summary>
        private ButtonState m_state = ButtonState.Normal;

        /// <summary>
        /// Button's position (controlled by ControlPanel)
        /// </summary>
        private Point m_position = Point.Empty;

        private bool    m_bIsSwitch = false;
        private int     m_group;
        private int     m_subGroup;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public CommandButton()
        {
        }

        /// <summary>
        /// Construct the button's bitmaps
        /// </summary>
        /// <param name="normal">Bitmap in normal state</param>
        /// <param name="hover">Bitmap in hover state</param>
        /// <param name="selected">Bitmap in selected state</param>
        /// <param name="disabled">Bitmap in disabled state</param>
        /// <param name="on">Bitmap in on state (switch buttons only)</param>
        public CommandButton(string normal, string hover, string selected, string disabled, string on, int group, int subGroup )
        {
            // Bitmaps are read from resources embedded in the entry assembly, so the image names
            // must match manifest resource names there.
            Assembly a = Assembly.GetEntryAssembly();

            // An empty name leaves that state's slot null, and GetBitmap then returns null for
            // that state.
            if( normal != "" )
            {
                m_bitmaps[ 0 ] = new Bitmap( a.GetManifestResourceStream(
                    GetBitmapPath( normal ) ) );
            }

            if( hover != "" )
            {
                m_bitmaps[ 1 ] = new Bitmap( a.GetManifestResourceStream(
                    GetBitmapPath( hover ) ) );
            }

            if( selected != "" )
            {
                m_bitmaps[ 2 ] = new Bitmap( a.GetManifestResourceStream(
                    GetBitmapPath( selected ) ) );
            }

            if( disabled != "" )
            {
                m_bitmaps[ 3 ] = new Bitmap( a.GetManifestResourceStream(
                    GetBitmapPath( disabled ) ) );
            }

            // Supplying an "on" image is what makes the button a switch; OnMouseUp then leaves it
            // in the On state after a click.
            if( on != "" )
            {
                m_bitmaps[ 4 ] = new Bitmap( a.GetManifestResourceStream(
                    GetBitmapPath( on ) ) );
                m_bIsSwitch = true;
            }     

            // The group and subGroup arguments are stored for the grouping logic.
            m_group = group;
            m_subGroup = subGroup;
                      
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the button's current state
        /// </summary>
        public ButtonState State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// Gets or sets the button's position (controlled by ControlPanel)
        /// </summary>
        public Point Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        public int Group
        {
            get
            {
                return m_group;
            }
            set
            {
                m_group = value;
            }
        }
        public int SubGroup
        {
            get
            {
                return m_subGroup;
            }
            set
            {
                m_subGroup = value;
            }
        }

        public bool IsSwitch
        {
            get
            {
                return this.m_bIsSwitch;
            }
            set
            {
                m_bIsSwitch = value;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Gets the string path of a command button bitmap
        /// </summary>
        /// <param name="name">Name of the bitmap</param>
        /// <returns>The full string path of the bitmap name</returns>
        private static string GetBitmapPath( string name )
        {
            return "GameSynth.Bitmaps.CommandButtons." + name + ".png";
        }

        /// <summary>
        /// Gets the bitmap corresponding to the current state
        /// </summary>
        /// <returns></returns>
        public Bitmap GetBitmap()
        {
            // The enum value is used as the array index, so the order of ButtonState must match
            // the slot order filled by the constructor (0 normal to 4 on).
            return m_bitmaps[ (int)m_state ];
        }

        /// <summary>
        /// Determines if mouse is over the button
        /// </summary>
        /// <param name="mouse">The mouse position</param>
        /// <returns>True if over the button</returns>
        public bool IsOver( Point mouse )
        {
            // The hit area always uses the normal bitmap's size whatever the current state, so a
            // button without a normal image cannot be hit-tested.
            Rectangle rect = new Rectangle(
                m_position, new Size(
                m_bitmaps[ 0 ].Width,
                m_bitmaps[ 0 ].Height ) );

            return rect.Contains( mouse );
        }

        #endregion Public Methods

        #region Enumerators

        /// <summary>
        /// Button states
        /// </summary>
        public enum ButtonState
        {
            /// <summary>
            /// Declaration order matters: each value doubles as an index into the bitmap array.
            /// </summary>
            Normal, Hover, Selected, Disabled, On
        }

        #endregion Enumerators
    }
}
