/*
 * Abstract voice run by PolyphonicModule: initialized when started, processed each sample, and
 * removed once IsDone reports true.
 */
namespace GameSynth.Data.Patches.Modular
{
    public abstract class Voice
    {
        private uint m_time;

        public uint Time
        {
            get { return m_time; }
            set { m_time = value; }
        }

        public abstract bool IsDone();
        
        public abstract void Init();
        
        public abstract void Terminate();
        
        public abstract float Process();
    }
}
