/*
 * Empty marker types: an abstract base and a PC subclass.
 */
namespace GameSynth.Data
{
    public abstract class EncodingOptions { }
    
    public class PCEncodingOptions : EncodingOptions { }
}
