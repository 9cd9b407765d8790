namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// Links one module input to an output of another instance; -1 in either field means unset.
    /// </summary>
    public class InputInstance
    {
        private int m_sourceInstance = -1;
        public int SourceInstance
        {
            get { return m_sourceInstance; }
            set { m_sourceInstance = value; }
        }

        private int m_sourceOutput = -1;
        public int SourceOutput
        {
            get { return m_sourceOutput; }
            set { m_sourceOutput = value; }
        }
    }
}
