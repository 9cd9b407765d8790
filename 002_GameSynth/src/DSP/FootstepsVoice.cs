/*
 * Declares the shared vocabulary of footstep voices: movement, surface, shoe and processing-mode
 * enums, the abstract members each voice provides, and static helpers. The helpers map enums to
 * display strings and back, returning a fixed default for anything unmatched. They also give each
 * surface an integer threshold. Derived voices supply the duration and the last amplitude, and
 * initialize themselves from a caller-supplied Random and FootstepsBuilderData.
 */
using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// A generic class for the footsteps voice used for converting the footsteps profile to a sound
    /// </summary>
    public abstract class FootstepsVoice : PolyphonicVoice
    {
        /// <summary>
        /// Possible movements
        /// </summary>
        public enum Movement
        {
            Walk, Run, Jump, Upstairs, Downstairs
        }

        public enum Surfaces
        {
            Carpet, Concrete, Grass, Gravel, Leaves, Metal, Mud, Sand, Snow, Wood
        }

        public enum Shoes
        {
            Bare, Boots, HighHeels, Dress, Slippers, Sneakers
        }

        public enum ProcessingMode
        {
            Quality,
            Speed
        }

        /// <summary>
        /// Must equal the number of Surfaces members, currently 10; adding a surface also needs new
        /// cases in the string and threshold helpers.
        /// </summary>
        public const int SURFACE_COUNT = 10;

        public ProcessingMode Mode = ProcessingMode.Quality;

        public abstract float GetDuration();
        public abstract float LastAmplitude { get; }
        public abstract void Init(Random random, FootstepsBuilderData data);

        public static string MovementToString(Movement movement)
        {
            switch (movement)
            {
                case Movement.Walk:
                    return "Walk";
                case Movement.Run:
                    return "Run";
                case Movement.Jump:
                    return "Jump";
                case Movement.Upstairs:
                    return "Upstairs";
                case Movement.Downstairs:
                    return "Downstairs";
            }
            // Reached only for values outside the enum, for example (Movement)7.
            return "Walk";
        }

        public static Movement StringToMovement(string movement)
        {
            // Matches are exact and case-sensitive; null or unknown text gives Walk.
            if (movement == "Walk") return Movement.Walk;
            else if (movement == "Run") return Movement.Run;
            else if (movement == "Jump") return Movement.Jump;
            else if (movement == "Upstairs") return Movement.Upstairs;
            else if (movement == "Downstairs") return Movement.Downstairs;
            else return Movement.Walk;
        }

        public static string MaterialToString(Surfaces material)
        {
            switch (material)
            {
                case Surfaces.Concrete:
                    return "Concrete";
                case Surfaces.Wood:
                    return "Wood";
                case Surfaces.Grass:
                    return "Grass";
                case Surfaces.Snow:
                    return "Snow";
                case Surfaces.Gravel:
                    return "Gravel";
                case Surfaces.Mud:
                    return "Mud";
                case Surfaces.Metal:
                    return "Metal";
                case Surfaces.Leaves:
                    return "Leaves";
                case Surfaces.Carpet:
                    return "Carpet";
                case Surfaces.Sand:
                    return "Sand";
            }
            // Out-of-range values fall back to Concrete, which is also the default of
            // StringToSurfaces.
            return "Concrete";
        }

        public static Surfaces StringToSurfaces(string name)
        {
            // Exact, case-sensitive match on the names MaterialToString produces; anything else,
            // including null, becomes Concrete.
            if (name == "Concrete") return Surfaces.Concrete;
            else if (name == "Wood") return Surfaces.Wood;
            else if (name == "Grass") return Surfaces.Grass;
            else if (name == "Snow") return Surfaces.Snow;
            else if (name == "Gravel") return Surfaces.Gravel;
            else if (name == "Mud") return Surfaces.Mud;
            else if (name == "Metal") return Surfaces.Metal;
            else if (name == "Leaves") return Surfaces.Leaves;
            else if (name == "Carpet") return Surfaces.Carpet;
            else if (name == "Sand") return Surfaces.Sand;
            else return Surfaces.Concrete;
        }

        public static string ShoesToString(Shoes material)
        {
            switch (material)
            {
                case Shoes.Sneakers:
                    return "Sneakers";
                case Shoes.Dress:
                    // Some display names differ from the enum names: Dress, HighHeels and Bare
                    // become "Dress shoes", "High heels" and "Bare feet".
                    return "Dress shoes";
                case Shoes.Boots:
                    return "Boots";
                case Shoes.HighHeels:
                    return "High heels";
                case Shoes.Slippers:
                    return "Slippers";
                case Shoes.Bare:
                    return "Bare feet";
            }

            return "Sneakers";
        }

        public static Shoes StringToShoes(string name)
        {
            // Accepts every string ShoesToString returns, plus the spellings LeatherShoes,
            // HighHeels and Bare, so a round trip keeps the value. The enum name Dress is not
            // accepted and, like null or unknown text, gives Sneakers.
            if (name == "Sneakers") return Shoes.Sneakers;
            else if (name == "LeatherShoes") return Shoes.Dress;
            else if (name == "Dress shoes") return Shoes.Dress;
            else if (name == "Boots") return Shoes.Boots;
            else if (name == "High heels") return Shoes.HighHeels;
            else if (name == "HighHeels") return Shoes.HighHeels;
            else if (name == "Slippers") return Shoes.Slippers;
            else if (name == "Bare feet") return Shoes.Bare;
            else if (name == "Bare") return Shoes.Bare;

        	return Shoes.Sneakers;
        }

        public static int GetHighQualityProcessingThreshold(Surfaces surfaces)
        {
            // Gravel and Mud get 1, Metal 2, Concrete 5, and every other surface 3.
            switch (surfaces)
            {
                case Surfaces.Carpet:
                    return 3;
                case Surfaces.Concrete:
                    return 5;
                case Surfaces.Grass:
                    return 3;
                case Surfaces.Gravel:
                    return 1;
                case Surfaces.Leaves:
                    return 3;
                case Surfaces.Metal:
                    return 2;
                case Surfaces.Mud:
                    return 1;
                case Surfaces.Sand:
                    return 3;
                case Surfaces.Snow:
                    return 3;
                case Surfaces.Wood:
                    return 3;
            }
            // Values outside the enum get 3.
            return 3;
        }
    }
}
