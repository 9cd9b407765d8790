/*
 * Defines a per-surface stereo stage: Init once with the sample rate, Update with the step's
 * parameters, and Process on each left/right sample pair in place. One static method picks the
 * processor for a surface. The other builds and initialises a processor for every Surfaces value.
 */
using System.Collections.Generic;

namespace GameSynth.DSP
{
    internal abstract class FootstepsPostProcessor
    {
        public abstract void Init(float sampleRate);
        public abstract void Update(FootstepsBuilderData data, ShoesData shoesData);
        public abstract void Process(ref float left, ref float right);

        public static FootstepsPostProcessor GetFootstepsPostProcessor(FootstepsVoice.Surfaces surfaces)
        {
            // Only Metal gets a processor that changes the signal. Every other surface, and any
            // unlisted value, gets a bypass that leaves samples unchanged.
            switch (surfaces)
            {
                case FootstepsVoice.Surfaces.Carpet:
                    return new BypassPostProcessor();
                case FootstepsVoice.Surfaces.Concrete:
                    return new BypassPostProcessor();
                case FootstepsVoice.Surfaces.Grass:
                    return new BypassPostProcessor();
                case FootstepsVoice.Surfaces.Gravel:
                    return new BypassPostProcessor();
                case FootstepsVoice.Surfaces.Leaves:
                    return new BypassPostProcessor();
                case FootstepsVoice.Surfaces.Metal:
                    return new MetalPostProcessor();
                case FootstepsVoice.Surfaces.Mud:
                    return new BypassPostProcessor();
                case FootstepsVoice.Surfaces.Sand:
                    return new BypassPostProcessor();
                case FootstepsVoice.Surfaces.Snow:
                    return new BypassPostProcessor();
                case FootstepsVoice.Surfaces.Wood:
                    return new BypassPostProcessor();
                default:
                    return new BypassPostProcessor();
            }
        }

        public static Dictionary<FootstepsVoice.Surfaces, FootstepsPostProcessor> GetAllFootstepsPostProcessor(float sampleRate)
        {
            var dic = new Dictionary<FootstepsVoice.Surfaces, FootstepsPostProcessor>();
            // Enum.GetValues yields every declared Surfaces value, so the map has one entry per
            // value. Each processor is initialised here, so callers receive it ready for Update
            // and Process.
            foreach (System.Enum surfaces in System.Enum.GetValues(typeof(FootstepsVoice.Surfaces)))
            {
                var postProc = GetFootstepsPostProcessor((FootstepsVoice.Surfaces)surfaces);
                postProc.Init(sampleRate);
                dic.Add((FootstepsVoice.Surfaces)surfaces, postProc);
            }

            return dic;
        }
    }
}
