namespace DSP_SciFi
{
    /// <summary>
    /// The engine's themed image button under this program's name, with this program's kinds.
    /// The kind only tags the button: its images come from the designer.
    /// </summary>
    public class SFButton : GameSynth.Controls.GameSynthButton
    {
        public new enum ButtonKind { OK, Cancel, Browse }

        public new ButtonKind Kind { get; set; }
    }
}
