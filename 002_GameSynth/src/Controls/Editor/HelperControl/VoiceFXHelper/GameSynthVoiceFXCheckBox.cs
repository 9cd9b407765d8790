/*
 * Extends GameSynthCheckBox with VoiceFX images for the hot, normal and pressed checked states,
 * taken from project resources, plus a free-form ParameterName string that the control itself
 * never reads.
 */
namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
    using Properties;

    public class GameSynthVoiceFXCheckBox : GameSynthCheckBox
    {
        public GameSynthVoiceFXCheckBox()
        {
            this.ForeCheckedHot = Resources.GSCHK_VoiceFX_Default_Hot_Checked;
            this.ForeCheckedNormal = Resources.GSCHK_VoiceFX_Default_Normal_Checked;
            this.ForeCheckedPressed = Resources.GSCHK_VoiceFX_Default_Pressed_Checked;
        }

        /// <summary>
        /// コントロールに関連づいているパラメータ名を格納する
        /// </summary>
        public string ParameterName
        {
            get;
            set;
        }
    }
}
