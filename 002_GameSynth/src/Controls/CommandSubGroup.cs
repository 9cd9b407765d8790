/*
 * Holds an ordered list of command buttons and an active flag. The control panel paints, hit-tests
 * and raises events only for buttons of active sub groups, and a button's index in this list is
 * the Button value those events report.
 */
using System.Collections.Generic;

namespace GameSynth.Controls
{
    public class CommandSubGroup
    {
        #region Member Variables

        private List<CommandButton> m_buttons = new
            List<CommandButton>();
        /// <summary>
        /// Starts true, so every new sub group shows until SwitchToSubGroup turns it off.
        /// </summary>
        private bool m_bActive = true;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public CommandSubGroup()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the buttons in the group
        /// </summary>
        public List<CommandButton> Buttons
        {
            get { return m_buttons; }
            set { m_buttons = value; }
        }

        public bool Active
        {
            get
            {
                return m_bActive;
            }
            set
            {
                m_bActive = value;
            }
        }

        #endregion Properties
    }
}
