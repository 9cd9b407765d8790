using System;

namespace GameSynth.Controls.Mixing
{
    /// <summary>
    /// Extension methods for the send modes.
    /// </summary>
    public static class SendModesEx
    {
        #region Static methods

        #region ValueToFriendlyText
        /// <summary>
        /// Converts SendMode enum value into friendly text.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static string ToFriendlyText(this GameSynth.Data.Mixing.Send.Modes mode)
        {
            // These labels also act as identifiers. Drawing and hit testing match buttons by this
            // text, so each mode needs distinct text. Any other mode throws.
            if (mode == Data.Mixing.Send.Modes.PostFader)
            {
                return "Post";
            }
            else if (mode == Data.Mixing.Send.Modes.PreFader)
            {
                return "Pre";
            }
            else
            {
                throw new ArgumentException();
            }
        }
        #endregion Value2String
        #endregion // Static methods
    }
}
