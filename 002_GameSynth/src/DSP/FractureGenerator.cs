/*
 * Shared base for the material fracture generators: it holds the public tuning fields with their
 * defaults, and each subclass supplies Initialize, Reset and a per-sample Tick that reads them.
 */
namespace GameSynth.DSP
{
    public abstract class FractureGenerator
    {
        public enum Material
        {
            Softwood,
            Hardwood,
            NaturalFibers,
            Rubber,
            Metal
        }
        
        /// <summary>
        /// Display names listed in the same order as Material, so (int)Material indexes the
        /// matching name.
        /// </summary>
        public static readonly string[] MATERIAL_NAMES = { "Softwood", "Hardwood", "Natural fibers", "Rubber", "Metal" };
		
        public float Speed = 0.5f;
        public float Size = 0.5f;
        public float Crack = 0.5f;
        public float Fluctuation = 0.1f;
        public float Amplitude = 1.0f;
        public float Duration = 7.28f;
        public Material FractureMaterial = Material.Hardwood;

        public abstract void Initialize();
        public abstract void Reset();	
        public abstract float Tick();
    }
}
