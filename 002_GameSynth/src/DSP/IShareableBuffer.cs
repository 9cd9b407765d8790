namespace GameSynth.DSP
{
    /// <summary>
    /// A sample buffer that several readers can share.
    /// </summary>
    public interface IShareableBuffer
    {
        float ReadSamples(float index);
        int Size { get; }
        void Clear();
        void Init(float[] data);
        void Release();
    }
}
