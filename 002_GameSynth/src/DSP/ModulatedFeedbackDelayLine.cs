/*
 * Lets Modulator set how far every tap's read position advances per Tick, instead of one.
 */
namespace GameSynth.DSP
{
    class ModulatedFeedbackDelayLine : TappedDelayLines
    {
        public float Modulator
        {
            get;
            set;
        }

        public override float Tick(float x)
        {
            this.m_inc = Modulator;
            return base.Tick(x);
        }
    }
}
