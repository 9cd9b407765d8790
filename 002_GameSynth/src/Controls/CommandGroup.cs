#region Using declarations

using System.Collections.Generic;

#endregion Using declarations

namespace GameSynth.Controls
{
    /// <summary>
    /// A group of command buttons
    /// </summary>
    public class CommandGroup
    {
        #region Member Variables

        /// <summary>
        /// Each sub-group is an alternative set of buttons for the same strip slots; ControlPanel
        /// draws only the active ones.
        /// </summary>
        private List<CommandSubGroup> m_subGroups = new
            List<CommandSubGroup>();
        private Alignment m_alignment;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public CommandGroup()
        {
        }

        public CommandGroup(Alignment alignment)
        {
            this.m_alignment = alignment;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the buttons in the group
        /// </summary>
        public List<CommandSubGroup> SubGroups
        {
            get { return m_subGroups; }
            set { m_subGroups = value; }
        }

        /// <summary>
        /// Gets maximum number of buttons in any sub group
        /// </summary>
        public uint MaxButtons
        {
            get
            {
                // An empty group gives 0, so it takes up no button slots and only adds the gap
                // that follows each group.
                uint max = 0;
                foreach (CommandSubGroup sub in m_subGroups)
                {
                    if (sub.Buttons.Count > max)
                        max = (uint)sub.Buttons.Count;
                }
                return max;
            }
        }

        /// <summary>
        /// Gets or sets the group's alignment
        /// </summary>
        public Alignment GroupAlignment
        {
            get { return m_alignment; }
            set { m_alignment = value; }
        }

        #endregion Properties

        #region Enumerators

        /// <summary>
        /// Left groups are laid out from the left edge moving right; Right groups are laid out from
        /// the right edge moving left.
        /// </summary>
        public enum Alignment
        {
            Left, Right
        }

        #endregion Enumerators
    }
}
