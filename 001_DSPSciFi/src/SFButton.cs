using EngineKind = GameSynth.Controls.GameSynthButton.ButtonKind;

namespace DSP_SciFi
{
    /// <summary>
    /// The engine's themed image button under this program's name, with this program's kinds.
    /// Each kind is the engine's kind whose standard images it takes (Browse takes Open's).
    /// </summary>
    public class SFButton : GameSynth.Controls.GameSynthButton
    {
        public new enum ButtonKind { OK = (int)EngineKind.Ok, Cancel = (int)EngineKind.Cancel, Browse = (int)EngineKind.Open }

        public new ButtonKind Kind
        {
            get { return (ButtonKind)base.Kind; }
            set { base.Kind = (EngineKind)value; }
        }
    }
}
