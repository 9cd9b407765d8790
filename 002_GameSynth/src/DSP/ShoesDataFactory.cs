/*
 * Builds the synthesis parameters for one footstep from a surface, a shoe type, a movement and a
 * FootstepsBuilderData holding Scuff, Pitch, SpeedScale, ToeDelaySample and related inputs.
 * GetShoesData picks a branch by surface, then by shoe, and usually then by movement. A typical
 * leaf builds a fresh ShoesData from a per-surface, per-shoe base method, whose envelopes,
 * amplitudes and filter settings are formulas of those inputs, then passes it through
 * ApplyToShoesData with a MovementData of scale factors. Sand, mud and leaves have separate public
 * methods that fill FootstepsSand, FootstepsMud and FootstepsLeaves InitData objects, first by
 * shoe and then by movement. Nothing is cached between calls, and each call builds new objects.
 */
using System;
using System.Windows.Forms;
namespace GameSynth.DSP
{
    /// <summary>
    /// All members are static and no fields exist, so the class is used without an instance and
    /// calls do not depend on one another's order.
    /// </summary>
    class ShoesDataFactory
    {
        /// <summary>
        /// Entry point for the ShoesData-based surfaces. Each surface branch picks a shoe builder,
        /// which picks a movement builder. Mud and Leaves return null here; this file builds those
        /// surfaces through GetFootstepsMudInitData and GetLeavesInitData, and callers of this
        /// method must handle the null. Carpet and any surface value not listed share the default
        /// branch, so an unexpected value yields carpet parameters instead of an exception.
        /// </summary>
        public static ShoesData GetShoesData(
            FootstepsVoice.Surfaces surfaces,
            FootstepsVoice.Shoes shoes,
            FootstepsVoice.Movement movement,
            FootstepsBuilderData data)
        {
            switch (surfaces)
            {
                case FootstepsVoice.Surfaces.Concrete:
                    return GetConcrete(shoes, movement, data);
                case FootstepsVoice.Surfaces.Wood:
                    return GetWood(shoes, movement, data);
                case FootstepsVoice.Surfaces.Grass:
                    return GetGrass(shoes, movement, data);
                case FootstepsVoice.Surfaces.Snow:
                    return GetSnow(shoes, movement, data);
                case FootstepsVoice.Surfaces.Gravel:
                    return GetGravel(shoes, movement, data);
                case FootstepsVoice.Surfaces.Mud:
                    // Mud has no ShoesData form. The null tells the caller to use the mud InitData
                    // path.
                    return null;
                case FootstepsVoice.Surfaces.Metal:
                    return GetMetal(shoes, movement, data);
                case FootstepsVoice.Surfaces.Leaves:
                    // Leaves are handled the same way as mud: null here, with parameters built by
                    // GetLeavesInitData.
                    return null;
                case FootstepsVoice.Surfaces.Carpet:
                // Carpet is stacked on the default label, so any surface value without its own
                // case is synthesized as carpet.
                default:
                    return GetCarpet(shoes, movement, data);
            }
        }

        #region carpet

        /// <summary>
        /// Second dispatch level for carpet. The shoe decides which base builder the movement
        /// methods below call. An unlisted shoe value is treated as sneakers, the same as Sneakers
        /// itself.
        /// </summary>
        private static ShoesData GetCarpet(FootstepsVoice.Shoes shoes,
            FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Sneakers:
                    return GetSneakersOnCarpetMovement(movement, data);
                case FootstepsVoice.Shoes.Dress:
                    return GetDressShoesOnCarpetMovement(movement, data);
                case FootstepsVoice.Shoes.Boots:
                    return GetBootsOnCarpetMovement(movement, data);
                case FootstepsVoice.Shoes.HighHeels:
                    return GetHighHeelsOnCarpetMovement(movement, data);
                case FootstepsVoice.Shoes.Slippers:
                    return GetSlippersOnCarpetMovement(movement, data);
                case FootstepsVoice.Shoes.Bare:
                    return GetBarefeetOnCarpetMovement(movement, data);
                default:
                    return GetSneakersOnCarpetMovement(movement, data);

            }
        }
        /// <summary>
        /// Gets the carpet sneakers data.
        /// </summary>
        private static ShoesData GetCarpetSneakersData(FootstepsBuilderData data)
        {
            // Only 40 percent of data.Scuff reaches the carpet sneaker formulas. Scuff 1 gives
            // scuff 0.4 and, on the next line, a breakpoint offset of 0.4 × 0.07 = 0.028.
            float scuff = data.Scuff * 0.4f;
            float scuffScaleForTime = scuff * 0.07f;
            // The heel filter frequency rises linearly with Pitch. Pitch 1 gives 140, Pitch 2
            // gives 240.
            float heelFc = 40 + 100 * data.Pitch;
            ShoesData temp = new ShoesData();
            // Each envelope holds 12 values in alternating slots. The even slots grow along the
            // array, and every one after the first gets the scuff offset. The odd slots are fixed
            // numbers, and the last is 0. A larger Scuff therefore moves all later breakpoints by
            // the same amount without changing the values between them.
            temp.HeelEnv =   new float[]{0.009f, 0.135668f, 0.014f + scuffScaleForTime, 1.4f, 0.015f + scuffScaleForTime, 0.534422f, 0.033f +scuffScaleForTime, 0.046161f,0.06f + scuffScaleForTime, 0.035522f, 0.171f + scuffScaleForTime, 0f};
            // Unlike most builders in this file, every toe breakpoint after the first shifts by
            // the single offset scuffScaleForTime. None of them gets a doubled offset.
            temp.ToeEnv = new float[] { 0.001f, 0.475156f, 0.002f + scuffScaleForTime, 1f, 0.029f + scuffScaleForTime, 0.053476f, 0.061f + scuffScaleForTime, 0.02613f,0.1115f + scuffScaleForTime, 0.006136f, 0.224f + scuffScaleForTime, 0f};
            // Scales the caller's toe delay and rounds to the nearest sample by adding 0.5 before
            // truncating. With ToeDelaySample 1000 and Scuff 1, scuff is 0.4, the factor is 0.6,
            // and ToeDly becomes (int)(600.5) = 600.
            temp.ToeDly = (int)(data.ToeDelaySample * (1f - scuff) + 0.5f);
            // The heel amplitude falls as Pitch rises. Pitch 1 gives 5.5 and Pitch 2 gives 2.75.
            // This is float division, so a Pitch of 0 yields Infinity rather than an exception.
            temp.HeelAmp = 5.5f / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            // The heel Q shrinks with scuff. It is 0.507 at Scuff 0, 0.107 at Scuff 1, and reaches
            // 0 near Scuff 1.27.
            temp.HeelQ = 0.507f - scuff;
            // The toe amplitude falls with scuff, Pitch and SpeedScale, plus a floor of 0.1. Scuff
            // 0.5, Pitch 1 and SpeedScale 1 give scuff 0.2, then (1.395 − 0.2769) / 1 / 1 + 0.1 ≈
            // 1.218.
            temp.ToeAmp = (1.395f - scuff * 1.3846f) / data.Pitch / data.SpeedScale + 0.1f;
            // The toe cutoff grows with scuff through the factor scuff × 0.9 + 0.1. At Pitch 1 it
            // is 790 × 0.1 = 79 for Scuff 0 and 790 × 0.46 = 363.4 for Scuff 1.
            temp.ToeFc = (540f + 250f * data.Pitch) * (scuff * 0.9f + 0.1f);
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 0.4f;
            return temp;
        }

        /// <summary>
        /// Carpet high-heel base data. Scuff is scaled down to 3.4 percent, so these parameters
        /// change very little across the Scuff range, while Pitch drives both filters.
        /// </summary>
        private static ShoesData GetCarpetHighHeelsData(FootstepsBuilderData data)
        {
            // Scuff 1 gives only 0.034 here. The breakpoint offset on the next line is then
            // 0.00136 and the doubled one 0.00272.
            float scuff = data.Scuff * 0.034f;
            float scuffScaleForTime = scuff * 0.04f;
            // The doubled offset is applied only to the last two toe breakpoints, so the toe tail
            // stretches twice as fast as the rest of either envelope.
            float scuff2 = scuffScaleForTime * 2f;
            // The delay scale uses the square of the already small scuff. At Scuff 1 it is 1 −
            // 0.001156 ≈ 0.9988, so ToeDelaySample 1000 becomes (int)(998.96 + 0.5) = 999.
            float speedScaling = (1f - scuff * scuff);
            float heelFc = 90 + 130 * data.Pitch;
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0042f, 0.2061485f, 0.005f + scuffScaleForTime, 1f, 0.009f + scuffScaleForTime, 0.29276f, 0.0165f + scuffScaleForTime, 0.114250f, 0.057f + scuffScaleForTime, 0.004557f, 0.073f + scuffScaleForTime, 0.0f };
            temp.ToeEnv = new float[] { 0.0036f, 0.404954f, 0.005f + scuffScaleForTime, 1f, 0.0092f + scuffScaleForTime, 0.306316f, 0.0139f + scuffScaleForTime, 0.125286f, 0.049f + scuff2, 0.003860f, 0.078f + scuff2, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScaling * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = (4f - scuff * 0.365f) / data.Pitch;
            // The heel cutoff is the local heelFc plus 200 × scuff. At Pitch 1 and Scuff 1 that is
            // 220 + 6.8 = 226.8.
            temp.HeelFc = heelFc + 200 * scuff;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 1.4f - scuff * 0.5f + data.Pitch * 0.1f;
            // Three terms sum here: a speed term, a scuff-over-pitch term and a 0.1 floor. At
            // Scuff 0 and SpeedScale 1 the result is 0.6 whatever the Pitch.
            temp.ToeAmp = 0.5f / data.SpeedScale + scuff / data.Pitch + 0.1f;
            // Derived from the unshifted local heelFc, not from temp.HeelFc, so the 200 × scuff
            // heel shift is not inherited. Pitch 1 and Scuff 1 give 198 + 5.1 = 203.1.
            temp.ToeFc = (heelFc * 0.9f + scuff*150);
            temp.ToeType = Biquad.Type.Lowpass;
            // The toe Q loses only 0.0165 per unit of the scaled scuff, so in practice Pitch alone
            // moves it: 0.6 at Pitch 1.
            temp.ToeQ = 0.5f - scuff*0.0165f + data.Pitch * 0.1f;
            return temp;
        }

        /// <summary>
        /// Carpet dress-shoe base data. The breakpoints use scuff at 4 percent, but the delay,
        /// amplitudes, Q and toe cutoff read data.Scuff at full strength.
        /// </summary>
        private static ShoesData GetCarpetDressShoesData(FootstepsBuilderData data)
        {
            float scuff = data.Scuff * 0.04f;
            // Twice the scaled scuff. It offsets only the last two toe breakpoints, while the heel
            // and the earlier toe points use scuff itself.
            float scuffScaleForTime = scuff * 2f;
            // Uses the raw data.Scuff. At Scuff 1 the factor becomes 0.6 × 0.9 + 0.1 = 0.64, so
            // ToeDelaySample 1000 becomes 640.
            float speedScaling = (1f - data.Scuff * 0.4f);
            float heelFc = 128.5f + 107f * data.Pitch;
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0031f, 0.430055f, 0.0042f + scuff, 1f, 0.007f + scuff, 0.193627f, 0.0215f + scuff, 0.036f, 0.06f + scuff, 0.017001f, 0.078f + scuff, 0f };
            temp.ToeEnv = new float[] { 0.001f, 0.388462f, 0.0019f + scuff, 1f, 0.005f + scuff, 0.1298993f, 0.054f + scuff, 0.0182f, 0.07f + scuffScaleForTime, 0.0081f, 0.115f + scuffScaleForTime, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScaling * 0.9f + 0.1f) + 0.5f);
            // At Pitch 1 the heel amplitude falls from 3.66 at Scuff 0 to 2.0 at Scuff 1.
            temp.HeelAmp = (3.66f - data.Scuff * 1.66f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 1.78f - data.Scuff * 0.893f + 0.2f * data.Pitch;
            // The first term shrinks with both Pitch and SpeedScale. The second adds 0.2 × Scuff
            // regardless of either.
            temp.ToeAmp = 2.85f / data.Pitch / data.SpeedScale + 0.1f * data.Scuff * 2f;
            // Pitch multiplies the whole toe cutoff. Scuff 1 and Pitch 2 give (55 + 100) × 2 =
            // 310.
            temp.ToeFc = (data.Scuff * 55f + 100f) * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            // Starts at 1.18, loses up to 0.423 with scuff, and gains 0.1 per unit of Pitch.
            temp.ToeQ = 1.18f - data.Scuff * 0.423f + 0.1f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Carpet boot base data. Scuff is scaled to 7 percent, and the toe cutoff depends on Pitch
        /// twice, once through heelFc and once directly.
        /// </summary>
        private static ShoesData GetCarpetBootsData(FootstepsBuilderData data)
        {
            float scuff = data.Scuff * 0.07f;
            // The breakpoint offset is two thirds of the scaled scuff, for example 0.0462 at Scuff
            // 1. The doubled form below extends only the last two toe breakpoints.
            float scuffScaleForTime = scuff * 0.66f;
            float scuffScaleForTime2 = scuffScaleForTime * 2f;
            // At Scuff 1 this is 0.93, so the delay factor is 0.937 and ToeDelaySample 1000
            // becomes 937.
            float speedScaling = 1f - scuff;
            float heelFc = 85f + 90f * data.Pitch;
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0005f, 0.378777f, 0.0021f + scuffScaleForTime, 1, 0.008f + scuffScaleForTime, 0.205437f, 0.05f + scuffScaleForTime, 0.0265f, 0.139f + scuffScaleForTime, 0.0076910f, 0.184f + scuffScaleForTime, 0.0f };
            temp.ToeEnv = new float[] { 0.001f, 0.221964f, 0.0071f + scuffScaleForTime, 1, 0.011f + scuffScaleForTime, 0.117272f, 0.089f + scuffScaleForTime, 0.01132f, 0.165f + scuffScaleForTime2, 0.005163f, 0.194f + scuffScaleForTime2, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScaling * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude barely moves with scuff: at Pitch 1 it goes from 4.06 at Scuff 0
            // to about 3.80 at Scuff 1.
            temp.HeelAmp = (4.06f - scuff * 3.76f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 0.75f - scuff * 0.323f + 0.6f * data.Pitch;
            // Scuff adds to the toe amplitude here, unlike the heel. Pitch divides it and 0.1 is
            // added last.
            temp.ToeAmp = (1.5f + scuff) / data.Pitch + 0.1f;
            // heelFc already grows with Pitch and is multiplied by Pitch again. Scuff 0 gives 175
            // × 0.66 = 115.5 at Pitch 1, but 265 × 0.66 × 2 = 349.8 at Pitch 2.
            temp.ToeFc = (heelFc * 0.66f) * data.Pitch + (scuff * 200);
            temp.ToeType = Biquad.Type.Lowpass;
            // Pitch raises the toe Q by 0.4 per unit, after a small scuff reduction from 0.88.
            temp.ToeQ = 0.88f - scuff * 0.373f + 0.4f * data.Pitch;
            return temp;
        }
      
        /// <summary>
        /// Carpet slipper base data. It differs from the shoe builders above by using a high-shelf
        /// heel filter with a fixed gain and Q, and by setting the three Mod fields.
        /// </summary>
        private static ShoesData GetCarpetSlippersData(FootstepsBuilderData data)
        {
            // Three separate breakpoint offsets. The heel uses 0.037 × Scuff, the toe 0.063 ×
            // Scuff, and the toe tail twice that, 0.126 × Scuff.
            float scuffScaleForTime = data.Scuff * 0.037f;
            float scuffScaleForTime2 = data.Scuff * 0.063f;
            float scuffScaleForTime3 = scuffScaleForTime2 * 2f;
            // The full Scuff is subtracted, so at Scuff 1 the delay factor drops to 0.1 and
            // ToeDelaySample 1000 becomes 100.
            float speedScaling = (1f - data.Scuff);
            // Pitch 1 gives 1050. ToeFc and ModFreq below are both derived from this value.
            float heelFc = 460f + 590f * data.Pitch;
            ShoesData temp = new ShoesData();
            // The second level slot is 4 rather than 1, so this heel envelope's largest level is
            // four times the peak used by the shoe envelopes above.
            temp.HeelEnv = new float[] { 0.002f, 0.018f, 0.00832258f + scuffScaleForTime, 4f, 0.018f + scuffScaleForTime, 0.183643f, 0.055f + scuffScaleForTime, 0.10497f, 0.08f + scuffScaleForTime, 0.0572f, 0.15f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.032f, 0.088462f, 0.1032258f + scuffScaleForTime2, 1f, 0.118f + scuffScaleForTime2, 0.155693f, 0.135f + scuffScaleForTime2, 0.039784f, 0.158f + scuffScaleForTime3, 0.01072f, 0.24f + scuffScaleForTime3, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScaling * 0.9f + 0.1f) + 0.5f);
            // Scuff reduces the heel amplitude through the divisor. It is 4.3 / 0.75 ≈ 5.73 at
            // Scuff 0 and 4.3 / 1.63 ≈ 2.64 at Scuff 1. Pitch plays no part.
            temp.HeelAmp = 4.3f / (0.75f + data.Scuff * 0.88f);
            temp.HeelFc = heelFc;
            // The heel uses a Highshelf filter type, and only such builders also set HeelGain in
            // this method. The gain of −69 and the Q of 8.194 stay fixed for every input.
            temp.HeelType = Biquad.Type.Highshelf;
            temp.HeelGain = -69.0f;
            temp.HeelQ = 8.194f;
            // The toe amplitude rises with scuff, from 0.1 at Scuff 0 to 1.0 at Scuff 1, the
            // opposite direction to the heel.
            temp.ToeAmp = data.Scuff * 0.9f + 0.1f;
            // heelFc already contains Pitch and is multiplied by it again. At Pitch 1 this is 1050
            // / 4.8 = 218.75.
            temp.ToeFc = heelFc / 4.8f * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 0.856f;
            // At Pitch 1 this gives 1050 × 0.78 = 819. ModOffset and ModDepth below are fixed at
            // 1.
            temp.ModFreq = heelFc * 0.78f;
            temp.ModOffset = 1f;
            temp.ModDepth = 1f;
            return temp;
        }

        /// <summary>
        /// Carpet barefoot base data. It is built like the slipper data above, with a high-shelf
        /// heel, fixed gain and Q, and Mod fields, but with a much smaller effect of scuff on
        /// timing.
        /// </summary>
        private static ShoesData GetCarpetBarefeetData(FootstepsBuilderData data)
        {
            // This 0.3 × Scuff value seeds the other offsets. The heel breakpoints shift by only
            // 0.006 × Scuff, the toe by 0.0138 × Scuff and the toe tail by 0.0276 × Scuff.
            float scuffScaleForTime = data.Scuff * 0.3f;
            float scuffScaleForTime2 = scuffScaleForTime * 0.02f;
            float scuffScaleForTime3 = scuffScaleForTime * 0.046f;
            float scuffScaleForTime4 = scuffScaleForTime3 * 2f;
            // At Scuff 1 this is 0.7, giving a delay factor of 0.73, so ToeDelaySample 1000
            // becomes 730.
            float speedScaling = (1f - scuffScaleForTime);
            float heelFc = 435f + 80f * data.Pitch;
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.010432f, 0.012529f, 0.0132258f + scuffScaleForTime2, 4f, 0.02f + scuffScaleForTime2, 0.183643f, 0.055f + scuffScaleForTime2, 0.10497f, 0.07f + scuffScaleForTime2, 0.0572f, 0.15f + scuffScaleForTime2, 0f };
            temp.ToeEnv = new float[] { 0.005032f, 0.52529f, 0.11032258f + scuffScaleForTime3, 1f, 0.118f + scuffScaleForTime3, 0.155693f, 0.135f + scuffScaleForTime3, 0.039784f, 0.168f + scuffScaleForTime4, 0.01072f, 0.25f + scuffScaleForTime4, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScaling * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude barely changes: 3 / 0.7 ≈ 4.29 at Scuff 0 and 3 / 0.724 ≈ 4.14 at
            // Scuff 1.
            temp.HeelAmp = 3.0f / (0.7f + scuffScaleForTime * 0.08f);
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Highshelf;
            temp.HeelGain = -64.0f;
            temp.HeelQ = 4.194f;
            // The toe amplitude has a floor of 0.2 and rises by 0.0204 per unit of Scuff.
            temp.ToeAmp = scuffScaleForTime * 0.068f + 0.2f;
            // At Pitch 1, heelFc is 515, so the toe cutoff is 128.75. Pitch enters once more
            // through this multiplication.
            temp.ToeFc = heelFc / 4f * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 0.1456f;
            // Pitch 1 gives 515 × 0.8 = 412.
            temp.ModFreq = heelFc * 0.8f;
            temp.ModOffset = 1f;
            temp.ModDepth = 1f;
            return temp;
        }

        #region sneakers
        /// <summary>
        /// Third dispatch level. A movement value without its own case is built as walking, and
        /// every movement switch in this file that returns ShoesData uses the same walking
        /// fallback.
        /// </summary>
        private static ShoesData GetSneakersOnCarpetMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSneakersWalkingOnCarpet(data);
                case FootstepsVoice.Movement.Run:
                    return GetSneakersRunningOnCarpet(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSneakersJumpOnCarpet(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSneakersUpstairsOnCarpet(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSneakersDownstairsOnCarpet(data);
                default:
                    return GetSneakersWalkingOnCarpet(data);
            }
        }

        /// <summary>
        /// Walking on carpet sets both amplitude scales to 2 and the attack and delay scales to 1.
        /// Carpet dress shoes, boots and slippers use these same five values, so their walks differ
        /// only by base builder. The frequency and Q scale fields are not set, so they keep the
        /// values MovementData gives them.
        /// </summary>
        private static ShoesData GetSneakersWalkingOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            // The base parameters are built first and handed to ApplyToShoesData. Its return value
            // replaces result, so carpet sneaker movements differ only through the MovementData
            // fields.
            ShoesData result = GetCarpetSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Running raises HeelAmpScale to 2.5 and HeelAtkScale to 1.12, and lowers the toe values
        /// to 0.3 amplitude, 0.8 attack and 0.7 delay. Dress shoes, boots and slippers on carpet
        /// run with the same numbers.
        /// </summary>
        private static ShoesData GetSneakersRunningOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f,
                HeelAtkScale = 1.12f,
                ToeAmpScale = 0.3f,
                ToeAtkScale = 0.8f,
                ToeDlyScale = 0.7f,
            };
            ShoesData result = GetCarpetSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Unlike sneaker walking, running and stairs, the jump sets all nine fields, adding heel
        /// and toe frequency and Q scales. Its ToeDlyScale of 2.52 is the largest among carpet
        /// sneaker movements.
        /// </summary>
        private static ShoesData GetSneakersJumpOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.9f,
                HeelAtkScale = 0.8f,
                HeelFreqScale = 0.96f,
                HeelQScale = 1.2f,
                ToeAmpScale = 0.88f,
                ToeAtkScale = 0.7f,
                ToeFreqScale = 0.8f,
                ToeQScale = 1.19f,
                ToeDlyScale = 2.52f,
            };

            ShoesData result = GetCarpetSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Climbing stairs sets ToeAmpScale to 0.02 and ToeDlyScale to 0.15, with a heel amplitude
        /// scale of 2.4. Upstairs dress shoes, boots and slippers on carpet repeat these values.
        /// </summary>
        private static ShoesData GetSneakersUpstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.4f,
                HeelAtkScale = 1f,
                ToeAmpScale = 0.02f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.15f,
            };
            ShoesData result = GetCarpetSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Uses the same amplitude, attack and delay scales as the upstairs method above, and adds
        /// HeelFreqScale 0.74 and ToeFreqScale 0.5. Those two fields are the only difference
        /// between the two stair directions for carpet sneakers.
        /// </summary>
        private static ShoesData GetSneakersDownstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.4f,
                HeelAtkScale = 1f,
                HeelFreqScale = 0.74f,
                ToeAmpScale = 0.02f,
                ToeAtkScale = 1f,
                ToeFreqScale = 0.5f,
                ToeDlyScale = 0.15f,
            };

            ShoesData result = GetCarpetSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion sneakers
        #region dress
        /// <summary>
        /// Movement switch for dress shoes on carpet. Each case feeds GetCarpetDressShoesData
        /// through its own MovementData.
        /// </summary>
        private static ShoesData GetDressShoesOnCarpetMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetDressShoesWalkingOnCarpet(data);
                case FootstepsVoice.Movement.Run:
                    return GetDressShoesRunningOnCarpet(data);
                case FootstepsVoice.Movement.Jump:
                    return GetDressShoesJumpOnCarpet(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetDressShoesUpstairsOnCarpet(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetDressShoesDownstairsOnCarpet(data);
                default:
                    return GetDressShoesWalkingOnCarpet(data);
            }
        }

        /// <summary>
        /// Same five scale values as carpet sneaker walking. The output differs only because
        /// GetCarpetDressShoesData supplies the base.
        /// </summary>
        private static ShoesData GetDressShoesWalkingOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetCarpetDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Standard carpet running scales: heel louder at 2.5, toe at 0.3 with a 0.7 delay scale,
        /// applied to the dress-shoe base.
        /// </summary>
        private static ShoesData GetDressShoesRunningOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f,
                HeelAtkScale = 1.12f,
                ToeAmpScale = 0.3f,
                ToeAtkScale = 0.8f,
                ToeDlyScale = 0.7f,
            };

            ShoesData result = GetCarpetDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The dress-shoe jump uses equal heel and toe frequency scales of 0.85 and a ToeAmpScale
        /// of 3.5, with ToeAtkScale 1.66 and ToeDlyScale 1.57. The heel Q scale of 1.34 is the
        /// largest field set on the heel side here.
        /// </summary>
        private static ShoesData GetDressShoesJumpOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 0.98f,
                HeelFreqScale = 0.85f,
                HeelQScale = 1.34f,
                ToeAmpScale = 3.5f,
                ToeAtkScale = 1.66f,
                ToeFreqScale = 0.85f,
                ToeQScale = 0.9f,
                ToeDlyScale = 1.57f,
            };

            ShoesData result = GetCarpetDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The stair climb uses the carpet upstairs set shared with sneakers, boots and slippers:
        /// heel 2.4, toe amplitude 0.02, toe delay 0.15.
        /// </summary>
        private static ShoesData GetDressShoesUpstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.4f,
                HeelAtkScale = 1f,
                ToeAmpScale = 0.02f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.15f,
            };

            ShoesData result = GetCarpetDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Going down in dress shoes keeps a much louder toe than going up, with ToeAmpScale 1.5
        /// against 0.02 and a heel amplitude scale of 1.85. No frequency scales are set.
        /// </summary>
        private static ShoesData GetDressShoesDownstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.85f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1.5f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.15f,
            };

            ShoesData result = GetCarpetDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion dress
        #region boots
        /// <summary>
        /// Movement switch for boots on carpet. Each case feeds GetCarpetBootsData through its own
        /// MovementData.
        /// </summary>
        private static ShoesData GetBootsOnCarpetMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBootsWalkingOnCarpet(data);
                case FootstepsVoice.Movement.Run:
                    return GetBootsRunningOnCarpet(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBootsJumpOnCarpet(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBootsUpstairsOnCarpet(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBootsDownstairsOnCarpet(data);
                default:
                    return GetBootsWalkingOnCarpet(data);
            }
        }

        /// <summary>
        /// The shared carpet walking scales, applied here to the boot base data.
        /// </summary>
        private static ShoesData GetBootsWalkingOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetCarpetBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared carpet running scales, applied to the boot base data.
        /// </summary>
        private static ShoesData GetBootsRunningOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f,
                HeelAtkScale = 1.12f,
                ToeAmpScale = 0.3f,
                ToeAtkScale = 0.8f,
                ToeDlyScale = 0.7f,
            };

            ShoesData result = GetCarpetBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The boot jump moves the two filters in opposite directions, with HeelFreqScale 1.45 and
        /// ToeFreqScale 0.45. It also lowers both Q scales, to 0.64 and 0.36, and raises
        /// ToeAmpScale to 3.9 with a 1.87 toe delay scale.
        /// </summary>
        private static ShoesData GetBootsJumpOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.9f,
                HeelAtkScale = 0.78f,
                HeelFreqScale = 1.45f,
                HeelQScale = 0.64f,
                ToeAmpScale = 3.9f,
                ToeAtkScale = 0.64f,
                ToeFreqScale = 0.45f,
                ToeQScale = 0.36f,
                ToeDlyScale = 1.87f,
            };

            ShoesData result = GetCarpetBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared carpet upstairs scales, applied to the boot base data.
        /// </summary>
        private static ShoesData GetBootsUpstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.4f,
                HeelAtkScale = 1f,
                ToeAmpScale = 0.02f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.15f,
            };

            ShoesData result = GetCarpetBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Boots descending on carpet reuse the dress-shoe downstairs heel values but set
        /// ToeAmpScale to 7.5. That is the largest toe amplitude scale among the carpet movement
        /// methods.
        /// </summary>
        private static ShoesData GetBootsDownstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.85f,
                HeelAtkScale = 1f,
                ToeAmpScale = 7.5f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.15f,
            };

            ShoesData result = GetCarpetBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion boots
        #region high_heels
        /// <summary>
        /// Movement switch for high heels on carpet. Each case feeds GetCarpetHighHeelsData through
        /// its own MovementData.
        /// </summary>
        private static ShoesData GetHighHeelsOnCarpetMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetHighHeelsWalkingOnCarpet(data);
                case FootstepsVoice.Movement.Run:
                    return GetHighHeelsRunningOnCarpet(data);
                case FootstepsVoice.Movement.Jump:
                    return GetHighHeelsJumpOnCarpet(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetHighHeelsUpstairsOnCarpet(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetHighHeelsDownstairsOnCarpet(data);
                default:
                    return GetHighHeelsWalkingOnCarpet(data);
            }
        }

        /// <summary>
        /// The carpet walking scales, plus HeelFreqScale 0.8 and ToeFreqScale 0.7. These two
        /// frequency values recur in the high-heel run below.
        /// </summary>
        private static ShoesData GetHighHeelsWalkingOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                HeelFreqScale = 0.8f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeFreqScale = 0.7f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetCarpetHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The carpet running amplitude, attack and delay scales, with the same 0.8 and 0.7
        /// frequency scales as high-heel walking.
        /// </summary>
        private static ShoesData GetHighHeelsRunningOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f,
                HeelAtkScale = 1.12f,
                HeelFreqScale = 0.8f,
                ToeAmpScale = 0.3f,
                ToeAtkScale = 0.8f,
                ToeFreqScale = 0.7f,
                ToeDlyScale = 0.7f,
            };

            ShoesData result = GetCarpetHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The high-heel jump keeps the heel subdued, with HeelAmpScale 1.2 and HeelQScale 1. The
        /// toe rises to an amplitude scale of 4.5 with ToeQScale 1.5 and a 1.457 toe delay scale.
        /// </summary>
        private static ShoesData GetHighHeelsJumpOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.2f,
                HeelAtkScale = 1f,
                HeelFreqScale = 0.8f,
                HeelQScale = 1f,
                ToeAmpScale = 4.5f,
                ToeAtkScale = 1.1f,
                ToeFreqScale = 0.8f,
                ToeQScale = 1.5f,
                ToeDlyScale = 1.457f,
            };

            ShoesData result = GetCarpetHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The high-heel climb uses a heel amplitude scale of 2.3 and a HeelFreqScale of 0.9. The
        /// toe amplitude scale is 0.017, slightly lower than the 0.02 used by other carpet shoes
        /// going upstairs.
        /// </summary>
        private static ShoesData GetHighHeelsUpstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.3f,
                HeelAtkScale = 1f,
                HeelFreqScale = .9f,
                ToeAmpScale = 0.017f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.15f,
            };

            ShoesData result = GetCarpetHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The high-heel descent sets all nine fields. Q scales sit near 1 (1.01 and 0.99), the
        /// frequency scales are 0.7 and 0.65, and ToeDlyScale is 0.154.
        /// </summary>
        private static ShoesData GetHighHeelsDownstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.3f,
                HeelAtkScale = 0.98f,
                HeelFreqScale = 0.7f,
                HeelQScale = 1.01f,
                ToeAmpScale = 0.05f,
                ToeAtkScale = 1.09f,
                ToeFreqScale = 0.65f,
                ToeQScale = 0.99f,
                ToeDlyScale = 0.154f,
            };

            ShoesData result = GetCarpetHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion high_heels
        #region bare

        /// <summary>
        /// Movement switch for bare feet on carpet. Each case feeds GetCarpetBarefeetData through
        /// its own MovementData.
        /// </summary>
        private static ShoesData GetBarefeetOnCarpetMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBarefeetWalkingOnCarpet(data);
                case FootstepsVoice.Movement.Run:
                    return GetBarefeetRunningOnCarpet(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBarefeetJumpOnCarpet(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBarefeetUpstairsOnCarpet(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBarefeetDownstairsOnCarpet(data);
                default:
                    return GetBarefeetWalkingOnCarpet(data);
            }
        }

        /// <summary>
        /// The barefoot walk keeps the usual amplitude scales of 2 but sets the attack scales below
        /// 1, at 0.7 for the heel and 0.6 for the toe.
        /// </summary>
        private static ShoesData GetBarefeetWalkingOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 0.7f,
                ToeAmpScale = 2f,
                ToeAtkScale = 0.6f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetCarpetBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Barefoot running sets nine fields with a ToeDlyScale of 2.7, much larger than the 0.7
        /// that shod feet use when running on carpet. The same nine values are used for barefoot
        /// running on concrete.
        /// </summary>
        private static ShoesData GetBarefeetRunningOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.2f,
                HeelAtkScale = 0.7f,
                HeelFreqScale = 0.8f,
                HeelQScale = 1.1f,
                ToeAmpScale = 0.9f,
                ToeAtkScale = 0.7f,
                ToeFreqScale = 0.38f,
                ToeQScale = 0.8f,
                ToeDlyScale = 2.7f,
            };

            ShoesData result = GetCarpetBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }



        /// <summary>
        /// The barefoot jump doubles the heel frequency scale and sets HeelQScale to 1.9. The toe
        /// gets an amplitude scale of 6, a frequency scale of 0.5 and a delay scale of 2.02.
        /// </summary>
        private static ShoesData GetBarefeetJumpOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 0.6f,
                HeelFreqScale = 2f,
                HeelQScale = 1.9f,
                ToeAmpScale = 6f,
                ToeAtkScale = 0.5f,
                ToeFreqScale = 0.5f,
                ToeQScale = 0.9f,
                ToeDlyScale = 2.02f,
            };

            ShoesData result = GetCarpetBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Both stair directions for bare feet set HeelQScale 4.9 and ToeQScale 1.9. This climb
        /// raises the heel frequency scale to 1.1 and lowers the toe frequency scale to 0.8.
        /// </summary>
        private static ShoesData GetBarefeetUpstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.4f,
                HeelAtkScale = 0.6f,
                HeelQScale = 4.9f,
                HeelFreqScale = 1.1f,
                ToeAmpScale = 0.02f,
                ToeAtkScale = 0.5f,
                ToeQScale = 1.9f,
                ToeFreqScale = 0.8f,
                ToeDlyScale = 0.15f,

            };

            ShoesData result = GetCarpetBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent keeps the same Q scales as the climb but lowers the frequency scales to 0.6
        /// and 0.55. ToeDlyScale is 0.135 and ToeAmpScale 0.06.
        /// </summary>
        private static ShoesData GetBarefeetDownstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.2f,
                HeelAtkScale = 0.6f,
                HeelQScale = 4.9f,
                HeelFreqScale = 0.6f,
                ToeAmpScale = 0.06f,
                ToeAtkScale = 0.5f,
                ToeQScale = 1.9f,
                ToeFreqScale = 0.55f,
                ToeDlyScale = 0.135f,
            };

            ShoesData result = GetCarpetBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }
        #endregion bare
        #region slippers
        /// <summary>
        /// Movement switch for slippers on carpet. Each case feeds GetCarpetSlippersData through
        /// its own MovementData.
        /// </summary>
        private static ShoesData GetSlippersOnCarpetMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSlippersWalkingOnCarpet(data);
                case FootstepsVoice.Movement.Run:
                    return GetSlippersRunningOnCarpet(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSlippersJumpOnCarpet(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSlippersUpstairsOnCarpet(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSlippersDownstairsOnCarpet(data);
                default:
                    return GetSlippersWalkingOnCarpet(data);
            }
        }

        /// <summary>
        /// The shared carpet walking scales, applied to the slipper base, which has the high-shelf
        /// heel and Mod settings.
        /// </summary>
        private static ShoesData GetSlippersWalkingOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetCarpetSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared carpet running scales, applied to the slipper base.
        /// </summary>
        private static ShoesData GetSlippersRunningOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f,
                HeelAtkScale = 1.12f,
                ToeAmpScale = 0.3f,
                ToeAtkScale = 0.8f,
                ToeDlyScale = 0.7f,
            };

            ShoesData result = GetCarpetSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The slipper jump matches the sneaker jump's HeelAmpScale of 2.9 but lowers both
        /// frequency scales, to 0.7 and 0.4, and sets both Q scales to 0.9. ToeDlyScale is 1.82.
        /// </summary>
        private static ShoesData GetSlippersJumpOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.9f,
                HeelAtkScale = 0.77f,
                HeelFreqScale = 0.7f,
                HeelQScale = 0.9f,
                ToeAmpScale = 2.4f,
                ToeAtkScale = 0.8f,
                ToeFreqScale = 0.4f,
                ToeQScale = 0.9f,
                ToeDlyScale = 1.82f,
            };

            ShoesData result = GetCarpetSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared carpet upstairs scales, applied to the slipper base.
        /// </summary>
        private static ShoesData GetSlippersUpstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.4f,
                HeelAtkScale = 1f,
                ToeAmpScale = 0.02f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.15f,
            };

            ShoesData result = GetCarpetSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The slipper descent keeps more toe than the climb, with ToeAmpScale 0.22, and sets
        /// frequency scales of 0.7 and 0.6. Its ToeDlyScale of 0.12 is the smallest among the
        /// slipper movements on carpet.
        /// </summary>
        private static ShoesData GetSlippersDownstairsOnCarpet(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.1f,
                HeelAtkScale = 1f,
                HeelFreqScale = 0.7f,
                ToeAmpScale = 0.22f,
                ToeAtkScale = 1f,
                ToeFreqScale = 0.6f,
                ToeDlyScale = 0.12f,
            };

            ShoesData result = GetCarpetSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion slippers
        #endregion
        #region concrete

        /// <summary>
        /// Shoe switch for concrete. Any shoe value outside the six listed is built with the
        /// sneaker movements.
        /// </summary>
        private static ShoesData GetConcrete(FootstepsVoice.Shoes shoes,
            FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Sneakers:
                    return GetSneakersOnConcreteMovement(movement, data);
                case FootstepsVoice.Shoes.Dress:
                    return GetDressShoesOnConcreteMovement(movement, data);
                case FootstepsVoice.Shoes.Boots:
                    return GetBootsOnConcreteMovement(movement, data);
                case FootstepsVoice.Shoes.HighHeels:
                    return GetHighHeelsOnConcreteMovement(movement, data);
                case FootstepsVoice.Shoes.Slippers:
                    return GetSlippersOnConcreteMovement(movement, data);
                case FootstepsVoice.Shoes.Bare:
                    return GetBarefeetOnConcreteMovement(movement, data);
                default:
                    return GetSneakersOnConcreteMovement(movement, data);

            }
        }
        private static ShoesData GetConcreteSneakersData(FootstepsBuilderData data)
        {
            // Three breakpoint offsets: 0.003 × Scuff for the heel, 0.006 × Scuff for the toe, and
            // twice that for the last two toe points.
            float scuffScalesForTime = data.Scuff * 0.003f;
            float scuffScalesForTime2 = data.Scuff * 0.006f;
            float scuffScalesForTime3 = scuffScalesForTime2 * 2f;
            // Scuff only trims the delay here. At Scuff 1 the factor is 0.9 × 0.9 + 0.1 = 0.91, so
            // ToeDelaySample 1000 becomes 910.
            float speedScales = 1f - data.Scuff * 0.1f;
            // A quadratic scuff term used by all three toe formulas. It is 0.02 at Scuff 1 and
            // 0.005 at Scuff 0.5, so scuff barely moves the toe.
            float scuffScalesForFreq = data.Scuff * data.Scuff * 0.02f;
            // Pitch 1 gives 300. ModFreq below is then 300 × 0.45 = 135.
            float heelFc = 150 + 150 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0026f, 0.135668f, 0.0045f + scuffScalesForTime, 1f, 0.008f + scuffScalesForTime, 0.174422f, 0.019f + scuffScalesForTime, 0.046161f, 0.055f + scuffScalesForTime, 0.0035522f, 0.11f + scuffScalesForTime, 0f };
            temp.ToeEnv = new float[] { 0.007f, 0.275156f, 0.011f + scuffScalesForTime2, 1f, 0.021f + scuffScalesForTime2, 0.07476f, 0.063f + scuffScalesForTime2, 0.02613f, 0.1135f + scuffScalesForTime3, 0.0006136f, 0.18f + scuffScalesForTime3, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScales * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude falls 10 percent from Scuff 0 to Scuff 1 and is divided by Pitch.
            temp.HeelAmp = (4f - data.Scuff * 0.4f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.ModFreq = heelFc * 0.45f;
            temp.HeelType = Biquad.Type.Lowpass;
            // Scuff takes at most about 0.05 off the heel Q, while Pitch adds 0.4 per unit. Scuff
            // 0 and Pitch 1 give 2.07.
            temp.HeelQ = 1.67f - data.Scuff * 0.05093f + 0.4f * data.Pitch;
            temp.ToeAmp = (1.0867f - scuffScalesForFreq * 0.063f) / data.Pitch;
            // With the quadratic term at most 0.02 near Scuff 1, the toe cutoff stays close to 120
            // × Pitch.
            temp.ToeFc = (15.5f * scuffScalesForFreq + 120f) * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 1.45f - scuffScalesForFreq * 0.073f + 0.4f * data.Pitch;
            // ModOffset is 1 and ModDepth 0 for concrete sneakers, whereas several other concrete
            // builders tie ModOffset to scuff.
            temp.ModOffset = 1f;
            temp.ModDepth = 0f;

            return temp;
        }

      
        /// <summary>
        /// Concrete high-heel base data. The heel cutoff gets a small scuff shift, and the scuff
        /// value also lowers ModOffset.
        /// </summary>
        private static ShoesData GetConcreteHighHeelsData(FootstepsBuilderData data)
        {
            float scuffScalesForTime = data.Scuff * 0.002f;
            float scuffScalesForTime2 = scuffScalesForTime * 2f;
            float scuffScalesForFreq = data.Scuff;
            // The delay reduction is quadratic in scuff. At Scuff 1 the factor is 0.91, while
            // Scuff 0.5 gives 0.975 × 0.9 + 0.1 = 0.9775.
            float speedScales = 1f - data.Scuff * data.Scuff * 0.1f;
            float heelFc = 230 + 185 * data.Pitch;// High Heels

            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.00316f, 0.1061485f, 0.0057f + scuffScalesForTime, 1f, 0.01045f + scuffScalesForTime, 0.19276f, 0.0175f + scuffScalesForTime, 0.014250f, 0.057f + scuffScalesForTime, 0.004557f, 0.073f + scuffScalesForTime, 0.0f };
            temp.ToeEnv = new float[] { 0.0027f, 0.34954f, 0.0043f + scuffScalesForTime, 1f, 0.0069f + scuffScalesForTime, 0.206316f, 0.0309f + scuffScalesForTime, 0.025286f, 0.069f + scuffScalesForTime2, 0.003860f, 0.098f + scuffScalesForTime2, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScales * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = (4f - data.Scuff * 0.365f) / data.Pitch;
            // The heel cutoff adds 20 × Scuff to the local value. ModFreq on the next line uses
            // the unshifted heelFc, so Pitch 1 gives 415 × 0.9 = 373.5 at any Scuff.
            temp.HeelFc = heelFc + 20 * data.Scuff;
            temp.ModFreq = heelFc * 0.9f;
            temp.HeelType = Biquad.Type.Lowpass;
            // The heel Q falls from 2.2 at Scuff 0 to 1.25 at Scuff 1, with no Pitch term.
            temp.HeelQ = 2.2f - data.Scuff * 0.95f;
            // The first term grows as SpeedScale drops. The second adds Scuff divided by Pitch, so
            // scuff raises the toe amplitude here.
            temp.ToeAmp = 0.4f / data.SpeedScale + data.Scuff / data.Pitch;
            // The toe cutoff is absolute rather than tied to heelFc. Pitch 1 and Scuff 1 give 190
            // + 165 + 15 = 370.
            temp.ToeFc = 190 + 165 * data.Pitch + data.Scuff * 15;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 2.3f - data.Scuff * 0.0665f;
            // ModOffset drops from 1 at Scuff 0 to 0 at Scuff 1. ModDepth is held at 0.
            temp.ModOffset = 1f - data.Scuff;
            temp.ModDepth = 0.0f;
            return temp;
        }
        /// <summary>
        /// Concrete dress-shoe base data. Timing offsets are small, and scuff mainly changes
        /// amplitudes, Q values and ModOffset.
        /// </summary>
        private static ShoesData GetConcreteDressShoesData(FootstepsBuilderData data)
        {
            float scuffScalesForTime = data.Scuff * 0.006f;
            float scuffScalesForTime2 = scuffScalesForTime * 2f;
            float speedScales = 1f - data.Scuff * 0.1f;
            // Pitch 1 gives 262. ModFreq below is 262 × 0.588 ≈ 154.06.
            float heelFc = 115 + 147 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0031f, 0.430055f, 0.0042f + scuffScalesForTime, 1f, 0.007f + scuffScalesForTime, 0.153627f, 0.0215f + scuffScalesForTime, 0.036f, 0.06f + scuffScalesForTime, 0.017001f, 0.078f + scuffScalesForTime, 0f };
            temp.ToeEnv = new float[] { 0.001f, 0.388462f, 0.0019f + scuffScalesForTime, 1f, 0.005f + scuffScalesForTime, 0.098993f, 0.054f + scuffScalesForTime, 0.0182f, 0.07f + scuffScalesForTime2, 0.0081f, 0.115f + scuffScalesForTime2, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScales * 0.9f + 0.1f) + 0.5f);
            // The raw Scuff is subtracted. At Pitch 1 the heel amplitude is 3.66 at Scuff 0 and
            // 2.66 at Scuff 1.
            temp.HeelAmp = (3.66f - data.Scuff) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.ModFreq = heelFc * 0.588f;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 1.78f - data.Scuff * 0.2893f + 0.2f * data.Pitch;
            // Scuff raises the toe amplitude, the opposite of the heel. Scuff 1 and Pitch 1 give
            // 1.8.
            temp.ToeAmp = (0.8f + data.Scuff) / data.Pitch;
            // The scuff term adds up to 40.5 before Pitch scales everything. Scuff 1 and Pitch 1
            // give 220.5.
            temp.ToeFc = (data.Scuff * 40.5f + 180f) * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 0.8f - data.Scuff * 0.13f + 0.1f * data.Pitch;
            // As in the high-heel builder, ModOffset goes from 1 to 0 as Scuff goes from 0 to 1.
            temp.ModOffset = 1f - data.Scuff;
            temp.ModDepth = 0.0f;
            return temp;
        }
        /// <summary>
        /// Concrete boot base data. It has the loudest heel constant among the concrete builders,
        /// and ModFreq follows scuff.
        /// </summary>
        private static ShoesData GetConcreteBootsData(FootstepsBuilderData data)
        {
            float scuffScalesForTime = data.Scuff * 0.003f;
            float scuffScalesForTime2 =  scuffScalesForTime * 2f;
            float speedScales = 1f - data.Scuff * 0.1f;
            // Pitch 1 gives 230. The toe cutoff below reuses it scaled by 1.001.
            float heelFc = 100 + 130 * data.Pitch;

            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.002f, 0.378777f, 0.0035f + scuffScalesForTime, 1f, 0.0055f + scuffScalesForTime, 0.25437f, 0.01f + scuffScalesForTime, 0.023798f, 0.065f + scuffScalesForTime, 0.0118691f, 0.083f + scuffScalesForTime, 0f };
            temp.ToeEnv = new float[] { 0.0014f, 0.221964f, 0.003f + scuffScalesForTime, 1f, 0.005f + scuffScalesForTime, 0.227272f, 0.0085f + scuffScalesForTime, 0.04236300f, 0.065f + scuffScalesForTime2, 0.016163f, 0.092f + scuffScalesForTime2, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScales * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude is 6.06 / Pitch at Scuff 0, and scuff removes up to 10 percent of
            // it.
            temp.HeelAmp = (6.06f - data.Scuff * 0.606f) / data.Pitch;
            temp.HeelFc = heelFc;
            // The Mod frequency rises with scuff. At Pitch 1, Scuff 0 gives 230 × 0.588 ≈ 135.24
            // and Scuff 1 gives 230 × 0.688 ≈ 158.24.
            temp.ModFreq = heelFc * (0.588f + data.Scuff * 0.1f);
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 1.28f - data.Scuff * 0.05893f + 0.3f * data.Pitch;
            temp.ToeAmp = 2.73f / data.Pitch;
            // The toe cutoff sits just above the heel's and adds 17 per unit of Scuff. Scuff 0 and
            // Pitch 1 give 230.23.
            temp.ToeFc = data.Scuff * 17f + heelFc * 1.001f;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 2.2f - data.Scuff * 0.073f + 0.1f * data.Pitch;
            temp.ModOffset = 1f - data.Scuff;
            temp.ModDepth = 0.0f;
            return temp;
        }
        /// <summary>
        /// Concrete slipper base data. The formulas match the concrete sneaker builder, but the
        /// heel cutoff is lower, the Q values are smaller, and the second and third heel and toe
        /// breakpoints come later.
        /// </summary>
        private static ShoesData GetConcreteSlippersData(FootstepsBuilderData data)
        {
            float scuffScalesForTime = data.Scuff * 0.003f;
            float scuffScalesForTime2 = data.Scuff * 0.006f;
            float scuffScalesForTime3 = scuffScalesForTime2 * 2f;
            float speedScales = 1f - data.Scuff * 0.1f;
            float scuffScalesForFreq = data.Scuff * data.Scuff * 0.02f;
            // Pitch 1 gives 140, less than half of the concrete sneaker value of 300. ModFreq
            // below is then 63.
            float heelFc = 50 + 90 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0026f, 0.135668f, 0.0045f + scuffScalesForTime, 1f, 0.018f + scuffScalesForTime, 0.174422f , 0.029f + scuffScalesForTime, 0.046161f , 0.055f + scuffScalesForTime, 0.0035522f, 0.11f + scuffScalesForTime, 0f };
            temp.ToeEnv = new float[] { 0.007f, 0.275156f, 0.021f + scuffScalesForTime2, 1f, 0.041f + scuffScalesForTime2, 0.07476f, 0.063f + scuffScalesForTime2, 0.02613f, 0.1135f + scuffScalesForTime3, 0.0006136f, 0.18f + scuffScalesForTime3, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScales * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = (4f - data.Scuff * 0.4f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.ModFreq = heelFc * 0.45f;
            temp.HeelType = Biquad.Type.Lowpass;
            // The heel Q gains only 0.14 per unit of Pitch, against 0.4 in the sneaker builder. At
            // Scuff 0 and Pitch 1 it is 0.81.
            temp.HeelQ = 0.67f - data.Scuff * 0.05093f + 0.14f * data.Pitch;
            temp.ToeAmp = (1.0867f - scuffScalesForFreq * 0.063f) / data.Pitch;
            temp.ToeFc = (15.5f * scuffScalesForFreq + 120f) * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            // The toe Q is likewise lower than in the sneaker builder. At Pitch 1 it starts at
            // 0.65 and barely moves with scuff, since the quadratic term is at most 0.02.
            temp.ToeQ = 0.45f - scuffScalesForFreq * 0.073f + 0.2f * data.Pitch;
            temp.ModOffset = 1f;
            temp.ModDepth = 0f;

            return temp;
        }
        /// <summary>
        /// Concrete barefoot base data. It uses a high-shelf heel with fixed gain and Q, a
        /// band-pass toe whose amplitude is driven only by scuff, and a nonzero ModDepth.
        /// </summary>
        private static ShoesData GetConcreteBarefeetData(FootstepsBuilderData data)
        {
            float scuffScalesForTime = data.Scuff * 0.0016f;
            float scuffScalesForTime2 = data.Scuff * 0.0036f;
            float scuffScalesForTime3 = scuffScalesForTime2 * 2f;
            float speedScales = 1f - data.Scuff * 0.1f;
            float heelFc = 400 + 340 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            // The heel's second level slot is 4, so the heel envelope's largest level is four
            // times the toe envelope's peak of 1.
            temp.HeelEnv = new float[] { 0.009432f, 0.012529f, 0.01032258f + scuffScalesForTime, 4f, 0.018f + scuffScalesForTime, 0.195693f, 0.045f + scuffScalesForTime, 0.069784f, 0.06f + scuffScalesForTime, 0.01072f, 0.1f + scuffScalesForTime, 0f };
            temp.ToeEnv = new float[] { 0.005032f, 0.52529f, 0.01032258f + scuffScalesForTime2, 1f, 0.018f + scuffScalesForTime2 , 0.155693f, 0.135f + scuffScalesForTime2, 0.039784f, 0.168f + scuffScalesForTime3, 0.01072f, 0.25f + scuffScalesForTime3, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScales * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude does not depend on Pitch. It falls from 3.9 at Scuff 0 to about
            // 3.42 at Scuff 1.
            temp.HeelAmp = 3.9f / (1f + data.Scuff * 0.14f);
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Highshelf;
            temp.HeelGain = -38.0f;
            temp.HeelQ = 0.94f;
            // The toe amplitude is 0 at Scuff 0 and only 0.01 at Scuff 1, so the toe adds nothing
            // when there is no scuff.
            temp.ToeAmp = data.Scuff * 0.01f;
            // Pitch 1 and Scuff 0 give 740 × 0.3 = 222. Each unit of Scuff adds 45.
            temp.ToeFc = heelFc * 0.3f + data.Scuff * 45f;
            temp.ToeType = Biquad.Type.Bandpass;
            temp.ToeQ = 0.626f;
            temp.ModFreq = heelFc * 0.35f;
            temp.ModOffset = 1f;
            // The only concrete builder with a nonzero ModDepth. ModFreq above is 740 × 0.35 = 259
            // at Pitch 1.
            temp.ModDepth = 0.4f;
            return temp;
        }

        #region sneakers
        /// <summary>
        /// Movement switch for sneakers on concrete. Each case feeds GetConcreteSneakersData
        /// through its own MovementData.
        /// </summary>
        private static ShoesData GetSneakersOnConcreteMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSneakersWalkingOnConcrete(data);
                case FootstepsVoice.Movement.Run:
                    return GetSneakersRunningOnConcrete(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSneakersJumpOnConcrete(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSneakersUpstairsOnConcrete(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSneakersDownstairsOnConcrete(data);
                default:
                    return GetSneakersWalkingOnConcrete(data);
            }
        }

        /// <summary>
        /// Every field set in this walk is 1, so concrete sneaker walking is shaped mainly by
        /// GetConcreteSneakersData. The frequency and Q scales are not set.
        /// </summary>
        private static ShoesData GetSneakersWalkingOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };
            
            ShoesData result = GetConcreteSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The concrete sneaker run shortens the heel attack scale to 0.7 and moves the filters
        /// apart, with HeelFreqScale 0.9 and ToeFreqScale 1.1. ToeDlyScale is 0.9.
        /// </summary>
        private static ShoesData GetSneakersRunningOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.1f,
                HeelAtkScale = 0.7f,
                HeelFreqScale = 0.9f,
                ToeAmpScale = 0.8f,
                ToeAtkScale = 0.8f,
                ToeFreqScale = 1.1f,
                ToeDlyScale = 0.9f,

            };
           
            ShoesData result = GetConcreteSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;


        }

        /// <summary>
        /// The concrete sneaker jump has a heel amplitude scale of 4.6 and a toe frequency scale of
        /// 1.5. Its ToeDlyScale of 1.29 is the only one above 1 for concrete sneakers.
        /// </summary>
        private static ShoesData GetSneakersJumpOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 4.6f,
                HeelAtkScale = 0.6f,
                HeelFreqScale = 0.7f,
                ToeAmpScale = 1.7f,
                ToeAtkScale = 0.6f,
                ToeFreqScale = 1.5f,
                ToeDlyScale = 1.29f,
            };
            
             ShoesData result = GetConcreteSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The climb lengthens the heel attack scale to 1.56 and sets ToeFreqScale 1.03. It keeps
        /// the toe at 0.63 amplitude and 0.45 delay, louder and later than the 0.02 and 0.15 used
        /// on carpet.
        /// </summary>
        private static ShoesData GetSneakersUpstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.571f,
                HeelAtkScale = 1.56f,
                ToeAmpScale = 0.63f,
                ToeAtkScale = 0.795f,
                ToeFreqScale = 1.03f,
                ToeDlyScale = 0.45f,
            };
          
            ShoesData result = GetConcreteSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// This descent uses exactly the seven values of the concrete dress-shoe descent. The heel
        /// frequency scale is 1.23, and the toe attack scale of 1.56 stands out against a short
        /// heel attack of 0.595.
        /// </summary>
        private static ShoesData GetSneakersDownstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.971f,
                HeelAtkScale = .595f,
                HeelFreqScale = 1.23f,
                ToeAmpScale = 0.33f,
                ToeAtkScale = 1.56f,
                ToeFreqScale = 0.9f,
                ToeDlyScale = 0.25f,
            };

            {
                 // The extra braces around these lines only open a nested block. The MovementData
                 // pass works as in the other leaf methods.
                 ShoesData result = GetConcreteSneakersData(data);
                result = moveData.ApplyToShoesData(result);

                return result;

            }
        }
        #endregion sneakers

        #region dress
        /// <summary>
        /// Movement switch for dress shoes on concrete. Each case feeds GetConcreteDressShoesData
        /// through its own MovementData.
        /// </summary>
        private static ShoesData GetDressShoesOnConcreteMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetDressShoesWalkingOnConcrete(data);
                case FootstepsVoice.Movement.Run:
                    return GetDressShoesRunningOnConcrete(data);
                case FootstepsVoice.Movement.Jump:
                    return GetDressShoesJumpOnConcrete(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetDressShoesUpstairsOnConcrete(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetDressShoesDownstairsOnConcrete(data);
                default:
                    return GetDressShoesWalkingOnConcrete(data);
            }
        }

        /// <summary>
        /// Concrete dress shoes walk with the carpet walking values: amplitude scales of 2 and all
        /// other set scales at 1.
        /// </summary>
        private static ShoesData GetDressShoesWalkingOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetConcreteDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Concrete dress shoes run with the same five scales as carpet running.
        /// </summary>
        private static ShoesData GetDressShoesRunningOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f,
                HeelAtkScale = 1.12f,
                ToeAmpScale = 0.3f,
                ToeAtkScale = 0.8f,
                ToeDlyScale = 0.7f,
            };

            ShoesData result = GetConcreteDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The dress-shoe jump matches the sneaker jump's HeelAmpScale of 4.6. It lowers HeelQScale
        /// to 0.64 and raises ToeFreqScale to 1.75, with a toe delay scale of 1.57.
        /// </summary>
        private static ShoesData GetDressShoesJumpOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 4.6f,
                HeelAtkScale = 0.58f,
                HeelFreqScale = 0.85f,
                HeelQScale = 0.64f,
                ToeAmpScale = 2f,
                ToeAtkScale = 0.96f,
                ToeFreqScale = 1.75f,
                ToeQScale = 0.77f,
                ToeDlyScale = 1.57f,
            };

            ShoesData result = GetConcreteDressShoesData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Climbing uses the carpet upstairs values: toe amplitude 0.02 and toe delay 0.15.
        /// </summary>
        private static ShoesData GetDressShoesUpstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.4f,
                HeelAtkScale = 1f,
                ToeAmpScale = 0.02f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.15f,
            };

            ShoesData result = GetConcreteDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The dress-shoe descent uses the same seven numbers as the concrete sneaker descent.
        /// </summary>
        private static ShoesData GetDressShoesDownstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.971f,
                HeelAtkScale = 0.595f,
                HeelFreqScale = 1.23f,
                ToeAmpScale = 0.33f,
                ToeAtkScale = 1.56f,
                ToeFreqScale = 0.9f,
                ToeDlyScale = 0.25f,
            };

            ShoesData result = GetConcreteDressShoesData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion dress
        #region boots
        /// <summary>
        /// Movement switch for boots on concrete. Each case feeds GetConcreteBootsData through its
        /// own MovementData.
        /// </summary>
        private static ShoesData GetBootsOnConcreteMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBootsWalkingOnConcrete(data);
                case FootstepsVoice.Movement.Run:
                    return GetBootsRunningOnConcrete(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBootsJumpOnConcrete(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBootsUpstairsOnConcrete(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBootsDownstairsOnConcrete(data);
                default:
                    return GetBootsWalkingOnConcrete(data);
            }
        }

        /// <summary>
        /// The boot walk uses a heel amplitude scale of 3, a toe amplitude scale of 1.3 and a
        /// ToeDlyScale of 0.8.
        /// </summary>
        private static ShoesData GetBootsWalkingOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1.3f,
                ToeAtkScale = 1f,
                ToeDlyScale = 0.8f,
            };

            ShoesData result = GetConcreteBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Running in boots raises the heel amplitude scale to 4.5 and the toe amplitude scale to
        /// 2.3. Its ToeDlyScale of 1.17 is above the walking value, unlike most run methods in this
        /// file.
        /// </summary>
        private static ShoesData GetBootsRunningOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 4.5f,
                HeelAtkScale = 1.12f,
                ToeAmpScale = 2.3f,
                ToeAtkScale = 0.8f,
                ToeDlyScale = 1.17f,
            };

            ShoesData result = GetConcreteBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The boot jump has a ToeAmpScale of 8, the largest among the concrete movement methods,
        /// and a ToeDlyScale of 2.187. Both Q scales are below 1, at 0.74 and 0.46.
        /// </summary>
        private static ShoesData GetBootsJumpOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 4.7f,
                HeelAtkScale = 0.78f,
                HeelFreqScale = 0.85f,
                HeelQScale = 0.74f,
                ToeAmpScale = 8f,
                ToeAtkScale = 0.64f,
                ToeFreqScale = 0.95f,
                ToeQScale = 0.46f,
                ToeDlyScale = 2.187f,
            };

            ShoesData result = GetConcreteBootsData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The boot climb sets a heel amplitude scale of 3.54 and a HeelFreqScale of 1.39. The toe
        /// is cut to 0.15 amplitude and 0.11 delay.
        /// </summary>
        private static ShoesData GetBootsUpstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.54f,
                HeelAtkScale = 0.9f,
                HeelFreqScale = 1.39f,
                ToeAmpScale = 0.15f,
                ToeAtkScale = 0.8f,
                ToeFreqScale = 0.8f,
                ToeDlyScale = 0.11f,
            };

            ShoesData result = GetConcreteBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent keeps the climb's amplitude and delay scales but changes the attack and
        /// frequency scales. HeelAtkScale is 1.2, HeelFreqScale 0.9 and ToeFreqScale 1.1.
        /// </summary>
        private static ShoesData GetBootsDownstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.54f,
                HeelAtkScale = 1.2f,
                HeelFreqScale = 0.9f,
                ToeAmpScale = 0.15f,
                ToeAtkScale = 0.8f,
                ToeFreqScale = 1.1f,
                ToeDlyScale = 0.11f,
            };

            ShoesData result = GetConcreteBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion boots
        #region high_heels
        /// <summary>
        /// Movement switch for high heels on concrete. Each case feeds GetConcreteHighHeelsData
        /// through its own MovementData.
        /// </summary>
        private static ShoesData GetHighHeelsOnConcreteMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetHighHeelsWalkingOnConcrete(data);
                case FootstepsVoice.Movement.Run:
                    return GetHighHeelsRunningOnConcrete(data);
                case FootstepsVoice.Movement.Jump:
                    return GetHighHeelsJumpOnConcrete(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetHighHeelsUpstairsOnConcrete(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetHighHeelsDownstairsOnConcrete(data);
                default:
                    return GetHighHeelsWalkingOnConcrete(data);
            }
        }

        /// <summary>
        /// Every high-heel movement on concrete sets a heel amplitude scale near 1, 0.85 here. The
        /// walk also raises HeelFreqScale to 1.37 and keeps the toe at an amplitude scale of 0.15.
        /// </summary>
        private static ShoesData GetHighHeelsWalkingOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = .85f,
                HeelAtkScale = .6f,
                HeelFreqScale = 1.37f,
                ToeAmpScale = .15f,
                ToeFreqScale = .9f,
                ToeAtkScale = .7f,
                ToeDlyScale = .8f,

            };

            ShoesData result = GetConcreteHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The run keeps the walk's heel amplitude and attack scales but raises HeelFreqScale to
        /// 1.57. Compared with walking, it lifts ToeAmpScale to 0.25 and ToeAtkScale to 0.8 and
        /// lowers ToeDlyScale to 0.7.
        /// </summary>
        private static ShoesData GetHighHeelsRunningOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = .85f,
                HeelAtkScale = .6f,
                HeelFreqScale = 1.57f,
                ToeAmpScale = .25f,
                ToeFreqScale = .9f,
                ToeAtkScale = .8f,
                ToeDlyScale = .7f,
            };

            ShoesData result = GetConcreteHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);   
            return result;
        }

        /// <summary>
        /// The high-heel jump is the only concrete high-heel method that sets Q scales, both at or
        /// below 0.5. Its ToeDlyScale is 1.257.
        /// </summary>
        private static ShoesData GetHighHeelsJumpOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.05f,
                HeelAtkScale = .6f,
                HeelFreqScale = 1.5f,
                HeelQScale = .5f,
                ToeAmpScale = .445f,
                ToeAtkScale = 1.1f,
                ToeFreqScale = .7f,
                ToeQScale = .4f,
                ToeDlyScale = 1.257f,
            };

            ShoesData result = GetConcreteHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The climb nearly removes the toe, with ToeAmpScale 0.015 and ToeDlyScale 0.15, and
        /// repeats the run's HeelFreqScale of 1.57.
        /// </summary>
        private static ShoesData GetHighHeelsUpstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.05f,
                HeelAtkScale = .8f,
                HeelFreqScale = 1.57f,
                ToeAmpScale = .015f,
                ToeFreqScale = .9f,
                ToeAtkScale = 1f,
                ToeDlyScale = .15f,
            };

            ShoesData result = GetConcreteHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The descent shares the climb's toe amplitude and delay scales but uses HeelFreqScale
        /// 1.087 and ToeFreqScale 1.3.
        /// </summary>
        private static ShoesData GetHighHeelsDownstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.05f,
                HeelAtkScale = .7f,
                HeelFreqScale = 1.087f,
                ToeAmpScale = .015f,
                ToeAtkScale = 1f,
                ToeFreqScale = 1.3f,
                ToeDlyScale = .15f,
            };

            ShoesData result = GetConcreteHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion high_heels
        #region bare

        /// <summary>
        /// Movement switch for bare feet on concrete. Each case feeds GetConcreteBarefeetData
        /// through its own MovementData.
        /// </summary>
        private static ShoesData GetBarefeetOnConcreteMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBarefeetWalkingOnConcrete(data);
                case FootstepsVoice.Movement.Run:
                    return GetBarefeetRunningOnConcrete(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBarefeetJumpOnConcrete(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBarefeetUpstairsOnConcrete(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBarefeetDownstairsOnConcrete(data);
                default:
                    return GetBarefeetWalkingOnConcrete(data);
            }
        }

        /// <summary>
        /// The barefoot walk lowers the heel frequency scale to 0.6 and gives the toe an amplitude
        /// scale of 2.9. Its ToeDlyScale is 1.5.
        /// </summary>
        private static ShoesData GetBarefeetWalkingOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.1f,
                HeelAtkScale = .6f,
                HeelFreqScale = .6f,
                ToeAmpScale = 2.9f,
                ToeFreqScale = .8f,
                ToeAtkScale = .9f,
                ToeDlyScale = 1.5f,

            };

            ShoesData result = GetConcreteBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }

        /// <summary>
        /// The barefoot run uses the same nine values as barefoot running on carpet, applied to the
        /// concrete barefoot base.
        /// </summary>
        private static ShoesData GetBarefeetRunningOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.2f,
                HeelAtkScale = .7f,
                HeelFreqScale = .8f,
                HeelQScale = 1.1f,
                ToeAmpScale = .9f,
                ToeAtkScale = .7f,
                ToeFreqScale = .38f,
                ToeQScale = .8f,
                ToeDlyScale = 2.7f,
            };

            ShoesData result = GetConcreteBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The barefoot jump shares its frequency, Q, attack and delay scales with the carpet
        /// barefoot jump. HeelAmpScale is 2.5 instead of 2 and ToeAmpScale 3.9 instead of 6.
        /// </summary>
        private static ShoesData GetBarefeetJumpOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f,
                HeelAtkScale = .6f,
                HeelFreqScale = 2f,
                HeelQScale = 1.9f,
                ToeAmpScale = 3.9f,
                ToeAtkScale = .5f,
                ToeFreqScale = .5f,
                ToeQScale = .9f,
                ToeDlyScale = 2.02f,
            };

            ShoesData result = GetConcreteBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;        
        }

        /// <summary>
        /// The climb sets Q scales of 4.9 and 1.9 with no frequency scales. The toe amplitude scale
        /// is 0.02.
        /// </summary>
        private static ShoesData GetBarefeetUpstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.4f,
                HeelAtkScale = .6f,
                HeelQScale = 4.9f,
                ToeAmpScale = .02f,
                ToeQScale = 1.9f,
                ToeAtkScale = .5f,
                ToeDlyScale = .15f,

            };

            ShoesData result = GetConcreteBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent sets no Q scales but raises HeelFreqScale to 1.73. Its heel amplitude scale
        /// of 2.1071 and heel attack scale of 0.495 differ from the sneaker descent values.
        /// </summary>
        private static ShoesData GetBarefeetDownstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.1071f,
                HeelAtkScale = .495f,
                HeelFreqScale = 1.73f,
                ToeAmpScale = .31f,
                ToeAtkScale = 1.56f,
                ToeFreqScale = .6f,
                ToeDlyScale = .25f,
            };

            ShoesData result = GetConcreteBarefeetData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }
        #endregion bare
        #region slippers
        /// <summary>
        /// Movement switch for slippers on concrete. Each case feeds GetConcreteSlippersData
        /// through its own MovementData.
        /// </summary>
        private static ShoesData GetSlippersOnConcreteMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSlippersWalkingOnConcrete(data);
                case FootstepsVoice.Movement.Run:
                    return GetSlippersRunningOnConcrete(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSlippersJumpOnConcrete(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSlippersUpstairsOnConcrete(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSlippersDownstairsOnConcrete(data);
                default:
                    return GetSlippersWalkingOnConcrete(data);
            }
        }

        /// <summary>
        /// None of the concrete slipper movements set frequency or Q scales. This walk uses the
        /// standard values of 2 for amplitude and 1 elsewhere.
        /// </summary>
        private static ShoesData GetSlippersWalkingOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,

            };

            ShoesData result = GetConcreteSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The slipper run shortens the heel attack scale to 0.7 but raises the toe attack scale to
        /// 1.1. ToeAmpScale is 1.3 and ToeDlyScale 0.9.
        /// </summary>
        private static ShoesData GetSlippersRunningOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.2f,
                HeelAtkScale = .7f,
                ToeAmpScale = 1.3f,
                ToeAtkScale = 1.1f,
                ToeDlyScale = .9f,
            };

            ShoesData result = GetConcreteSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The slipper jump has the largest heel amplitude scale in this group, 3.8. The toe keeps
        /// a 0.9 delay scale.
        /// </summary>
        private static ShoesData GetSlippersJumpOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.8f,
                HeelAtkScale = .87f,
                ToeAmpScale = 2.4f,
                ToeAtkScale = .6f,
                ToeDlyScale = .9f,
            };

            ShoesData result = GetConcreteSlippersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Unlike the other concrete climbs, slippers keep a loud toe going upstairs, with
        /// ToeAmpScale 2.8 and ToeDlyScale 0.8.
        /// </summary>
        private static ShoesData GetSlippersUpstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.5f,
                HeelAtkScale = .87f,
                ToeAmpScale = 2.8f,
                ToeAtkScale = .7f,
                ToeDlyScale = .8f,
            };

            ShoesData result = GetConcreteSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The slipper descent likewise keeps the toe, with amplitude scale 2 and delay scale 0.82,
        /// and sets a heel amplitude scale of 2.9.
        /// </summary>
        private static ShoesData GetSlippersDownstairsOnConcrete(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.9f,
                HeelAtkScale = .87f,
                ToeAmpScale = 2f,
                ToeAtkScale = .64f,
                ToeDlyScale = .82f,
            };

            ShoesData result = GetConcreteSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }







        #endregion slippers

        #endregion

        #region sand
        /// <summary>
        /// Gets the init data of a FootstepsSand instance
        /// </summary>
        public static FootstepsSand.InitData GetSandInitData(FootstepsVoice.Shoes shoes, FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            // The base values depend only on Scuff and Pitch before the shoe and movement switches
            // adjust them. Scuff 0.5 gives Duration 0.169, HighAttack 0.875, LowAttack 0.825 and
            // QScale 1 / 0.9 ≈ 1.11.
            FootstepsSand.InitData initData = new FootstepsSand.InitData()
            {
                Duration = data.Scuff * 0.06f + 0.139f,
                HighAttack = 0.75f + data.Scuff * 0.25f,
                LowAttack = 0.65f + data.Scuff * 0.35f,
                LowDelay = 0.12f,
                HighToLowRatio = 0.84f,
                PitchScale = data.Pitch,
                QScale = 1f / (0.75f + data.Scuff * 0.3f),
                UseImpact = false,
                ImpactAmplitude = 1f,
                ScuffAmplitude = 1f,
                ImpactFrequency = 60f,
            };

            // Shoe adjustments run before movement adjustments, so the movement multipliers act on
            // values already changed here. A shoe value with no case keeps the base values, with
            // UseImpact false.
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Bare:
                    // PitchScale already equals data.Pitch, so multiplying by 0.5 × Pitch makes it
                    // 0.5 × Pitch². Pitch 2 gives 2. Each shoe branch has the same Pitch-squared
                    // form with its own constant.
                    initData.PitchScale *= 0.5f * data.Pitch;
                    initData.HighToLowRatio *= 0.15f;
                    initData.HighAttack *= 0.9f + data.Scuff * 0.2f;
                    initData.LowAttack *= 0.9f + data.Scuff * 0.2f;
                    break;
                case FootstepsVoice.Shoes.Boots:
                    initData.PitchScale *= 0.26f * data.Pitch;
                    initData.HighToLowRatio *= 0.25f;
                    // Boots replace the scuff-based QScale with a fixed 1.7, so Scuff no longer
                    // affects QScale for boots.
                    initData.QScale = 1.7f;
                    initData.ScuffAmplitude = 1.8f;
                    // The attack multipliers here are well below 1. At Scuff 0.5, LowAttack
                    // becomes 0.825 × 0.21 ≈ 0.173.
                    initData.LowAttack *= 0.2f + data.Scuff * 0.02f;
                    initData.HighAttack *= 0.35f + data.Scuff * 0.02f;
                    initData.ImpactFrequency = 110f;
                    initData.ImpactAmplitude = 1.5f;
                    // ImpactAttack and ImpactDuration are assigned only in the branches that
                    // enable the impact. Bare and Slippers leave them at whatever value InitData
                    // starts with.
                    initData.ImpactAttack = 0.5f;
                    initData.ImpactDuration = 0.04f;
                    initData.UseImpact = true;
                    break;
                case FootstepsVoice.Shoes.HighHeels:
                    initData.PitchScale *= 0.35f * data.Pitch;
                    initData.HighToLowRatio *= 0.35f;
                    initData.HighAttack *= 0.3f + data.Scuff * 0.02f;
                    initData.LowAttack *= 0.7f + data.Scuff * 0.02f;
                    initData.ScuffAmplitude = 1.01f;
                    initData.UseImpact = true;
                    initData.ImpactFrequency = 38.6f;
                    initData.ImpactAmplitude = 0.7295f;
                    initData.ImpactAttack = 0.14f;
                    initData.ImpactDuration = 0.061f;
                    break;
                case FootstepsVoice.Shoes.Dress:
                    initData.PitchScale *= 0.3194f * data.Pitch;
                    initData.HighToLowRatio *= 0.2725f;
                    initData.HighAttack *= 0.8f + data.Scuff * 0.12f;
                    // The low attack for dress shoes falls to 0.07 + 0.12 × Scuff times the base.
                    // At Scuff 0 that is 0.65 × 0.07 ≈ 0.046.
                    initData.LowAttack *= 0.07f + data.Scuff * 0.12f;
                    initData.ScuffAmplitude = 1.198f + data.Scuff * 0.1f;
                    initData.Duration *= 0.95f + data.Scuff * 0.1f;
                    initData.UseImpact = true;
                    initData.ImpactFrequency = 167.6f;
                    initData.ImpactAmplitude = 1.065f - data.Scuff * 0.1f;
                    initData.ImpactAttack = 0.08f + data.Scuff * 0.02f;
                    initData.ImpactDuration = 0.0151f;
                    break;
                case FootstepsVoice.Shoes.Slippers:
                    // Slippers are the only shoe that changes LowDelay, lengthening it from 0.12
                    // to about 0.328 before the movement adjustments.
                    initData.Duration *= 0.982f;
                    initData.PitchScale *= 0.6f * data.Pitch;
                    initData.HighToLowRatio *= 0.1325f;
                    initData.QScale *= 0.9f;
                    initData.HighAttack *= 0.9f + data.Scuff * 0.2f;
                    initData.LowAttack *= 0.9f + data.Scuff * 0.2f;
                    initData.LowDelay *= 2.73f;
                    break;
                case FootstepsVoice.Shoes.Sneakers:
                    initData.PitchScale *= 0.24f * data.Pitch;
                    initData.HighToLowRatio *= 0.2725f;
                    initData.ScuffAmplitude = 0.8f;
                    initData.HighAttack *= 0.9f + data.Scuff * 0.2f;
                    initData.LowAttack *= 0.9f + data.Scuff * 0.2f;
                    initData.UseImpact = true;
                    initData.ImpactFrequency = 140f;
                    initData.ImpactAmplitude = 0.27f;
                    initData.ImpactAttack = 0.22f;
                    initData.ImpactDuration = 0.03f;
                    break;
            }

            // The movement adjustments multiply the shoe-adjusted values. For sneakers running at
            // Scuff 0.5, Duration becomes 0.169 × 0.74 ≈ 0.125. A movement value with no case
            // leaves the shoe result as is.
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    initData.Duration *= 0.9f;
                    break;
                case FootstepsVoice.Movement.Run:
                    initData.Duration *= 0.74f;
                    break;
                case FootstepsVoice.Movement.Jump:
                    // The jump lengthens Duration by 1.25 + 0.1 × Scuff, so Scuff 0.5 gives a
                    // factor of 1.3.
                    initData.Duration *= 1.25f + data.Scuff * 0.1f;
                    initData.PitchScale *= 0.8238f;
                    initData.HighAttack *= 0.3f;
                    initData.LowAttack *= 0.8f;
                    initData.ImpactAmplitude *= 0.7f;
                    initData.ScuffAmplitude *= 1.6f;
                    break;
                case FootstepsVoice.Movement.Upstairs:
                    initData.Duration *= 0.8f;
                    initData.LowDelay *= 1.1f;
                    initData.HighAttack *= 0.32f;
                    initData.LowAttack *= 1.38f;
                    initData.PitchScale *= 1.096f;
                    // Both stair directions turn the impact on for every shoe, including Bare and
                    // Slippers, whose shoe branches left it off. Their ImpactAttack is then scaled
                    // from the value InitData starts with.
                    initData.UseImpact = true;
                    // Multiplies whatever ImpactAttack the shoe branch left. For boots upstairs
                    // that is 0.5 × 0.56 = 0.28.
                    initData.ImpactAttack *= 0.56f;
                    initData.ImpactAmplitude *= 1.089f;
                    initData.ScuffAmplitude *= 1.2f;
                    break;
                case FootstepsVoice.Movement.Downstairs:
                    initData.Duration *= 0.78f;
                    initData.LowDelay *= 1.4f;
                    initData.HighAttack *= 0.26f;
                    initData.LowAttack *= 1.2f;
                    initData.PitchScale *= 0.69f;
                    initData.UseImpact = true;
                    initData.ImpactAttack *= 0.36f;
                    initData.ImpactAmplitude *= 1.095f;
                    initData.ScuffAmplitude *= 1.4f;
                    break;
            }

            return initData;
        }
        #endregion
        #region snow

        /// <summary>
        /// Shoe switch for snow. Any shoe value outside the six listed is built with the sneaker
        /// movements.
        /// </summary>
        private static ShoesData GetSnow(FootstepsVoice.Shoes shoes,
            FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Sneakers:
                    return GetSneakersOnSnowMovement(movement, data);
                case FootstepsVoice.Shoes.Dress:
                    return GetDressShoesOnSnowMovement(movement, data);
                case FootstepsVoice.Shoes.Boots:
                    return GetBootsOnSnowMovement(movement, data);
                case FootstepsVoice.Shoes.HighHeels:
                    return GetHighHeelsOnSnowMovement(movement, data);
                case FootstepsVoice.Shoes.Slippers:
                    return GetSlippersOnSnowMovement(movement, data);
                case FootstepsVoice.Shoes.Bare:
                    return GetBarefeetOnSnowMovement(movement, data);
                default:
                    return GetSneakersOnSnowMovement(movement, data);

            }


        }

        private static ShoesData GetSnowSneakersData(FootstepsBuilderData data)
        {
            // Snow timing reacts strongly to scuff. Scuff 1 adds 0.06 to the heel breakpoints, 0.1
            // to the toe and 0.2 to the last two toe points.
            float scuffScaleForTime = data.Scuff * 0.06f;
            float scuffScale2 = data.Scuff * 0.1f;
            float scuffScale4 = scuffScale2 * 2f;
            // At Scuff 1 the delay factor is 0.1, so ToeDelaySample 1000 becomes 100.
            float speedScale = 1f - data.Scuff;

            // Pitch 1 gives 1000, and the toe cutoff below is 1001.
            float heelFc = 480f + 520f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.05f, 0.091435f, 0.071f + scuffScaleForTime, 1f, 0.075f + scuffScaleForTime, 0.671237f, 0.0955f + scuffScaleForTime, 0.406f, 0.119f + scuffScaleForTime, 0.142211f, 0.13f + scuffScaleForTime, 0f };
            sd.ToeEnv = new float[] { 0.078f, 0.354073f, 0.081f + scuffScale2, 1f, 0.085f + scuffScale2, 0.394286f, 0.194f + scuffScale2, 0.3045f, 0.306f + scuffScale4, 0.215942f, 0.317f + scuffScale4, 0.0f };
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude is 0.63 at Scuff 0 and 0.03 at Scuff 1. It reaches 0 at Scuff
            // 1.05, and there is no Pitch division here.
            sd.HeelAmp = (1.05f - data.Scuff) * 0.6f;
            sd.HeelFc = heelFc;
            sd.HeelType = Biquad.Type.Lowpass;
            // Snow builders set HeelGain and ToeGain even though the filter type is Lowpass. Both
            // gains rise by 4 per unit of Scuff, from −29 and −32.
            sd.HeelGain = -29f + data.Scuff * 4f;
            sd.HeelQ = 0.4f - data.Scuff * 0.1f;
            // The toe amplitude depends only on SpeedScale: 0.168 × 0.6 = 0.1008 at SpeedScale 1.
            sd.ToeAmp = 0.168f / data.SpeedScale * 0.6f;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Lowpass;
            sd.ToeGain = -32f + data.Scuff * 4f;
            sd.ToeQ = 0.21f - data.Scuff * 0.1f;
            // Unlike the concrete builders, ModFreq here is a small fixed multiple of Pitch, 12 at
            // Pitch 1, rather than a fraction of heelFc.
            sd.ModFreq = 12f * data.Pitch;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }

        /// <summary>
        /// Snow high-heel base data. The structure matches the snow sneaker builder, with slightly
        /// higher cutoffs, earlier envelopes and quieter amplitudes.
        /// </summary>
        private static ShoesData GetSnowHighHeelsData(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.06f;
            float scuffScale2 = data.Scuff * 0.1f;
            float scuffScale4 = scuffScale2 * 2f;
            float speedScale = 1f - data.Scuff;
            // Pitch 1 gives 1040, compared with 1000 for snow sneakers.
            float heelFc = 500f + 540f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.04f, 0.091435f, 0.051f + scuffScaleForTime, 1f, 0.065f + scuffScaleForTime, 0.471237f, 0.0955f + scuffScaleForTime, 0.306f, 0.119f + scuffScaleForTime, 0.0142211f, 0.13f + scuffScaleForTime, 0f};
            sd.ToeEnv = new float[] { 0.039f, 0.754073f, 0.041f + scuffScale2, 1f, 0.043f + scuffScale2, 0.494286f, 0.154f + scuffScale2, 0.220450f, 0.166f + scuffScale4, 0.1715942f, 0.187f + scuffScale4, 0f};
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude is 0.42 at Scuff 0 and reaches 0 at Scuff 1.
            sd.HeelAmp = (1f - data.Scuff) * 0.42f;
            sd.HeelFc = heelFc;
            sd.ModFreq = 10f * data.Pitch;
            sd.HeelType = Biquad.Type.Lowpass;
            sd.HeelGain = -29f + data.Scuff * 4f;
            sd.HeelQ = 0.4f - data.Scuff * 0.1f;
            // The toe amplitude is 0.116 × 0.6 = 0.0696 divided by SpeedScale.
            sd.ToeAmp = 0.116f / data.SpeedScale * 0.6f;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Lowpass;
            sd.ToeGain = -32f + data.Scuff * 4f;
            sd.ToeQ = 0.21f - data.Scuff * 0.1f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }

        private static ShoesData GetSnowDressShoesData(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.06f;
            float scuffScale2 = data.Scuff * 0.1f;
            float scuffScale4 = scuffScale2 * 2f;
            float speedScale = 1f - data.Scuff;
            float heelFc = 500f + 540f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.072f, 0.291435f, 0.092f + scuffScaleForTime, 1f, 0.094f + scuffScaleForTime, 0.671237f, 0.1355f + scuffScaleForTime, 0.406f, 0.149f + scuffScaleForTime, 0.142211f, 0.16f + scuffScaleForTime, 0.0f};
            sd.ToeEnv = new float[] { 0.080f, 0.454073f, 0.093f + scuffScale2, 1f, 0.097f + scuffScale2, 0.4286f, 0.124f + scuffScale2, 0.3545f, 0.21f + scuffScale4, 0.25942f, 0.28f + scuffScale4, 0f};
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            sd.HeelAmp = (1f - data.Scuff) * 0.42f;
            sd.HeelFc = heelFc;
            sd.ModFreq = 10f * data.Pitch;
            sd.HeelType = Biquad.Type.Lowpass;
            sd.HeelGain = -31f + data.Scuff * 9f + data.Pitch * 1.2f;
            sd.HeelQ = 0.4f - data.Scuff * 0.1f;
            sd.ToeAmp = 0.155f / data.SpeedScale * 0.6f;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Lowpass;
            sd.ToeGain = -35f + data.Scuff * 11f + data.Pitch * 1.2f;
            sd.ToeQ = 0.21f - data.Scuff * 0.1f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }

        /// <summary>
        /// Snow boot base data. It is built like the snow sneaker data, but scuff stretches the
        /// timing a little less and reduces the Q values a little more.
        /// </summary>
        private static ShoesData GetSnowBootsData(FootstepsBuilderData data)
        {
            // The breakpoint offsets are 0.055 × Scuff for the heel and 0.068 × Scuff for the toe,
            // with 0.136 × Scuff on the last two toe points.
            float scuffScaleForTime = data.Scuff * 0.055f;
            float scuffScale2 = data.Scuff * 0.068f;
            float scuffScale4 = scuffScale2 * 2f;
            float speedScale = 1f - data.Scuff;
            float heelFc = 500f + 540f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.015f, 0.591435f, 0.051f + scuffScaleForTime, 1f, 0.085f + scuffScaleForTime, 0.671237f, 0.09955f + scuffScaleForTime, 0.360f, 0.139f + scuffScaleForTime, 0.142211f, 0.19f + scuffScaleForTime, 0f};
            sd.ToeEnv = new float[] { 0.020f, 0.454073f, 0.033f + scuffScale2, 1f, 0.057f + scuffScale2, 0.4286f, 0.124f + scuffScale2, 0.2545f, 0.21f + scuffScale4, 0.205942f, 0.26f + scuffScale4, 0f};
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            sd.HeelAmp = (1f - data.Scuff) * 0.42f;
            sd.HeelFc = heelFc;
            sd.ModFreq = 10f * data.Pitch;
            sd.HeelType = Biquad.Type.Lowpass;
            // This gain depends on Pitch as well as Scuff. Scuff 0 and Pitch 1 give −31 + 1.2 =
            // −29.8.
            sd.HeelGain = -31f + data.Scuff * 9f + data.Pitch * 1.2f;
            sd.HeelQ = 0.4f - data.Scuff * 0.15f;
            sd.ToeAmp = 0.15f / data.SpeedScale * 0.6f;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Lowpass;
            sd.ToeGain = -35f + data.Scuff * 11f + data.Pitch * 1.2f;
            // The toe Q drops from 0.21 at Scuff 0 to 0.05 at Scuff 1.
            sd.ToeQ = 0.21f - data.Scuff * 0.16f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }

        /// <summary>
        /// Snow slipper base data. Its breakpoint offset has a constant part, so the envelopes are
        /// shifted even at Scuff 0.
        /// </summary>
        private static ShoesData GetSnowSlippersData(FootstepsBuilderData data)
        {
            float scuff = data.Scuff;
            // Scuff 0 already gives an offset of 0.035, and Scuff 1 gives 0.125. The heel and toe
            // share this value, and the toe tail uses twice it.
            float scuffScaleForTime = data.Scuff * 0.09f + 0.035f;
            float scuff2 = scuffScaleForTime * 2f;
            float speedScale = 1f - data.Scuff;
            float heelFc = 400f + 540f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.002f, 0.008f, 0.007f + scuffScaleForTime, 1f, 0.04f + scuffScaleForTime, 0.073627f, 0.08f + scuffScaleForTime, 0.0536f, 0.13f + scuffScaleForTime, 0.0017001f, 0.15f + scuffScaleForTime, 0f };
            sd.ToeEnv = new float[] { 0.032f, 0.088462f, 0.039f + scuffScaleForTime, 1f, 0.044f + scuffScaleForTime, 0.13898993f, 0.115f + scuffScaleForTime, 0.11582f, 0.2f + scuff2, 0.09281f, 0.26f + scuff2, 0f };
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude is (1 − Scuff) × 0.33, which is 0.33 at Scuff 0 and 0 at Scuff 1.
            sd.HeelAmp = (1f - data.Scuff) * 0.55f * 0.6f;
            sd.HeelFc = heelFc;
            sd.ModFreq = 10f * data.Pitch;
            sd.HeelType = Biquad.Type.Lowpass;
            sd.HeelGain = -29f + data.Scuff * 4f;
            sd.HeelQ = 0.4f - data.Scuff * 0.1f;
            // The toe amplitude is 0.0515 × 0.6 ≈ 0.0309 divided by SpeedScale, the quietest toe
            // constant among the snow builders used by the movement methods.
            sd.ToeAmp = 0.0515f / data.SpeedScale * 0.6f;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Lowpass;
            sd.ToeGain = -32f + data.Scuff * 4f;
            sd.ToeQ = 0.21f - data.Scuff * 0.1f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }

        private static ShoesData GetSnowBarefeetData(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.06f;
            float scuffScale2 = data.Scuff * 0.1f;
            float scuffScale4 = scuffScale2 * 2f;
            float speedScale = 1f - data.Scuff;
            float heelFc = 500f + 540f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.040f, 0.091435f, 0.051f + scuffScaleForTime, 1f, 0.065f + scuffScaleForTime, 0.4712370f, 0.0955f + scuffScaleForTime, 0.3060f, 0.119f + scuffScaleForTime, 0.0142211f, 0.13f + scuffScaleForTime, 0.0f };
            sd.ToeEnv = new float[] { 0.0039f, 0.754073f, 0.0041f + scuffScale2, 1f, 0.0043f + scuffScale2, 0.494286f, 0.0124f + scuffScale2, 0.22045f, 0.0136f + scuffScale4, 0.1715942f, 0.0157f + scuffScale4, 0f};
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            sd.HeelAmp = (1f - data.Scuff) * 0.3f;
            sd.HeelFc = heelFc;
            sd.ModFreq = 10f * data.Pitch;
            sd.HeelType = Biquad.Type.Lowpass;
            sd.HeelGain = -29f + data.Scuff * 4f;
            sd.HeelQ = 0.4f - data.Scuff * 0.1f;
            sd.ToeAmp = 0.001f / data.SpeedScale;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Lowpass;
            sd.ToeGain = -32f + data.Scuff * 4f;
            sd.ToeQ = 0.21f - data.Scuff * 0.1f;
            return sd;
        }

        #region sneakers
        /// <summary>
        /// Movement switch for sneakers on snow. Each case feeds GetSnowSneakersData through its
        /// own MovementData.
        /// </summary>
        private static ShoesData GetSneakersOnSnowMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSneakersWalkingOnSnow(data);
                case FootstepsVoice.Movement.Run:
                    return GetSneakersRunningOnSnow(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSneakersJumpOnSnow(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSneakersUpstairsOnSnow(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSneakersDownstairsOnSnow(data);
                default:
                    return GetSneakersWalkingOnSnow(data);
            }
        }

        /// <summary>
        /// Every snow sneaker movement sets HeelFreqScale above 1, here 2.5. The walk also sets
        /// ToeFreqScale 0.77 and lengthens both attack scales, to 1.27 and 1.4.
        /// </summary>
        private static ShoesData GetSneakersWalkingOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = .9f,
                HeelAtkScale = 1.27f,
                HeelFreqScale = 2.5f,
                ToeAmpScale = .9f,
                ToeAtkScale = 1.4f, 
                ToeFreqScale = .77f, 
                ToeDlyScale = 1f, 
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The snow run raises HeelFreqScale to 2.8 and ToeFreqScale to 1.287. It shortens the heel
        /// attack scale to 0.87 while the toe attack scale stays long at 1.3.
        /// </summary>
        private static ShoesData GetSneakersRunningOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale =1.29f,
                HeelAtkScale = .87f,
                HeelFreqScale = 2.8f,
                ToeAmpScale = .7f,
                ToeAtkScale = 1.3f,
                ToeFreqScale = 1.287f,
                ToeDlyScale = .89f, 
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The snow jump pairs a heel amplitude scale of 2.1 with a toe frequency scale of 2.87 and
        /// a toe attack scale of 2.274. ToeDlyScale is 0.6.
        /// </summary>
        private static ShoesData GetSneakersJumpOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.1f, 
                HeelAtkScale = 1.217f, 
                HeelFreqScale = 2.8f, 
                ToeAmpScale = 1f, 
                ToeAtkScale = 2.274f, 
                ToeFreqScale =2.87f, 
                ToeDlyScale = .6f, 
                        };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The climb lowers ToeAmpScale to 0.3 and keeps ToeDlyScale near 1, at 0.94. Its frequency
        /// scales are 1.797 and 1.9.
        /// </summary>
        private static ShoesData GetSneakersUpstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.85f, 
                HeelAtkScale = .77f, 
                HeelFreqScale = 1.797f, 
                ToeAmpScale = .3f, 
                ToeAtkScale =.55f,
                ToeFreqScale = 1.9f, 
                ToeDlyScale =.94f,  
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent is close to the climb but slightly quieter and longer: ToeAmpScale 0.24 and
        /// ToeDlyScale 0.975.
        /// </summary>
        private static ShoesData GetSneakersDownstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.75f,
                HeelAtkScale = .87f,
                HeelFreqScale = 1.387f,
                ToeAmpScale = .24f,
                ToeAtkScale =.65f,
                ToeFreqScale = 1.5f, 
                ToeDlyScale = .975f,       
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }
        #endregion sneakers
        /// <summary>
        /// Movement switch for dress shoes on snow. Each case below starts from
        /// GetSnowSneakersData, so dress shoes on snow differ from snow sneakers only through these
        /// MovementData values.
        /// </summary>
        private static ShoesData GetDressShoesOnSnowMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetDressShoesWalkingOnSnow(data);
                case FootstepsVoice.Movement.Run:
                    return GetDressShoesRunningOnSnow(data);
                case FootstepsVoice.Movement.Jump:
                    return GetDressShoesJumpOnSnow(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetDressShoesUpstairsOnSnow(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetDressShoesDownstairsOnSnow(data);
                default:
                    return GetDressShoesWalkingOnSnow(data);
            }
        }

        /// <summary>
        /// The dress-shoe walk on snow uses a heel amplitude scale of 3 and a toe amplitude scale
        /// of 1.6. HeelFreqScale is 1.96 and ToeFreqScale 0.65.
        /// </summary>
        private static ShoesData GetDressShoesWalkingOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3f,
                HeelAtkScale = .9f,
                HeelFreqScale = 1.96f,
                ToeAmpScale = 1.6f,
                ToeAtkScale = 1.25f,
                ToeFreqScale = .65f, 
                ToeDlyScale = 1f,      
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// This run sets ToeAmpScale 7 with ToeDlyScale 0.1, so the toe is both much louder and
        /// much earlier than in the dress-shoe walk on snow.
        /// </summary>
        private static ShoesData GetDressShoesRunningOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5846f,
                HeelAtkScale = .6882f,
                HeelFreqScale = 1.6f,
                ToeAmpScale = 7f,
                ToeAtkScale = .56f,
                ToeFreqScale =.75f,
                ToeDlyScale = .1f,
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The jump sets ToeAtkScale 2.85, the longest toe attack scale among the dress-shoe snow
        /// movements, and a HeelFreqScale of 2.596.
        /// </summary>
        private static ShoesData GetDressShoesJumpOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.7f,
                HeelAtkScale = .77f,
                HeelFreqScale = 2.596f,
                ToeAmpScale = 1.6f,
                ToeAtkScale = 2.85f,
                ToeFreqScale = 1.35f, 
                ToeDlyScale = .34f, 
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);
                       
            return result;
        }
  
        /// <summary>
        /// The climb keeps the walk's amplitude scales of 3 and 1.6 and a ToeDlyScale of 1. It
        /// raises ToeFreqScale to 1.85.
        /// </summary>
        private static ShoesData GetDressShoesUpstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3f,
                HeelAtkScale = .6f,
                HeelFreqScale = 2.35f,
                ToeAmpScale = 1.6f,
                ToeAtkScale = 1.45f,
                ToeFreqScale = 1.85f, 
                ToeDlyScale = 1f,        
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent shares the climb's amplitude and delay scales. It uses HeelFreqScale 1.8,
        /// ToeFreqScale 1.35 and attack scales of 0.7 and 1.55.
        /// </summary>
        private static ShoesData GetDressShoesDownstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3f,
                HeelAtkScale = .7f,
                HeelFreqScale = 1.8f,
                ToeAmpScale = 1.6f,
                ToeAtkScale = 1.55f,
                ToeFreqScale = 1.35f,
                ToeDlyScale = 1f,
                        };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }
        #region boots
        /// <summary>
        /// Movement switch for boots on snow. Each case feeds GetSnowBootsData through its own
        /// MovementData.
        /// </summary>
        private static ShoesData GetBootsOnSnowMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBootsWalkingOnSnow(data);
                case FootstepsVoice.Movement.Run:
                    return GetBootsRunningOnSnow(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBootsJumpOnSnow(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBootsUpstairsOnSnow(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBootsDownstairsOnSnow(data);
                default:
                    return GetBootsWalkingOnSnow(data);
            }
        }

        /// <summary>
        /// The boot walk on snow lowers ToeFreqScale to 0.45 and lengthens ToeAtkScale to 1.9.
        /// HeelFreqScale is about 2.5.
        /// </summary>
        private static ShoesData GetBootsWalkingOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.2f,
                HeelAtkScale = .9f,
                HeelFreqScale = 2.498f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1.9f,
                ToeFreqScale = .45f,
                ToeDlyScale = 1f,    
            };

            ShoesData result = GetSnowBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The boot run on snow sets ToeDlyScale 0.14. Its frequency scales of 1.98 and 0.35
        /// continue the walk's split between heel and toe.
        /// </summary>
        private static ShoesData GetBootsRunningOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.5f,
                HeelAtkScale = .7f,
                HeelFreqScale = 1.98f,
                ToeAmpScale = .8f,
                ToeAtkScale = 1.2f,
                ToeFreqScale = .35f,
                ToeDlyScale = .14f,         
            };

            ShoesData result = GetSnowBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The boot jump has a heel amplitude scale of 3.3 and the longest toe attack scale in this
        /// group, 3.14. ToeFreqScale is 2.28.
        /// </summary>
        private static ShoesData GetBootsJumpOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.3f,
                HeelAtkScale = .5f,
                HeelFreqScale = 1.1f,
                ToeAmpScale = 1.9f,
                ToeAtkScale = 3.14f,
                ToeFreqScale = 2.28f,
                ToeDlyScale = .65f, 
            };

            ShoesData result = GetSnowBootsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The climb raises ToeFreqScale to 3.17 and ToeAtkScale to 2.26. The heel attack scale is
        /// 0.495.
        /// </summary>
        private static ShoesData GetBootsUpstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.971f,
                HeelAtkScale = .495f,
                HeelFreqScale = 1.2f,
                ToeAmpScale = .543f,
                ToeAtkScale = 2.26f,
                ToeFreqScale = 3.17f,
                ToeDlyScale = .25f, 
            };

            ShoesData result = GetSnowBootsData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The descent keeps a ToeDlyScale of 0.25 like the climb, with ToeFreqScale 2.9 and
        /// ToeAtkScale 2.93.
        /// </summary>
        private static ShoesData GetBootsDownstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.75f,
                HeelAtkScale = .712f,
                HeelFreqScale = 1.1f,
                ToeAmpScale = .31f,
                ToeAtkScale = 2.93f,
                ToeFreqScale = 2.9f, 
                ToeDlyScale = .25f, 
            };

            ShoesData result = GetSnowBootsData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }
        #endregion boots
        #region high_heels
        /// <summary>
        /// Movement switch for high heels on snow. Each case feeds GetSnowHighHeelsData through its
        /// own MovementData.
        /// </summary>
        private static ShoesData GetHighHeelsOnSnowMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetHighHeelsWalkingOnSnow(data);
                case FootstepsVoice.Movement.Run:
                    return GetHighHeelsRunningOnSnow(data);
                case FootstepsVoice.Movement.Jump:
                    return GetHighHeelsJumpOnSnow(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetHighHeelsUpstairsOnSnow(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetHighHeelsDownstairsOnSnow(data);
                default:
                    return GetHighHeelsWalkingOnSnow(data);
            }
        }

        /// <summary>
        /// The high-heel walk on snow has a heel amplitude scale of 3.1 and a ToeFreqScale of
        /// 2.7915, high against the heel's 1.59.
        /// </summary>
        private static ShoesData GetHighHeelsWalkingOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.1f, 
                HeelAtkScale = .84f, 
                HeelFreqScale = 1.59f, 
                ToeAmpScale = 1.07f, 
                ToeAtkScale = 1.798f, 
                ToeFreqScale = 2.7915f,
                ToeDlyScale = 1f,  
                      };

            ShoesData result = GetSnowHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The run has the largest heel amplitude scale in this group, 3.692, with ToeDlyScale 0.6.
        /// </summary>
        private static ShoesData GetHighHeelsRunningOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.692f, 
                HeelAtkScale = .6882f, 
                HeelFreqScale = 1.3823f, 
                ToeAmpScale = .894f, 
                ToeAtkScale = 1.76f, 
                ToeFreqScale = 2.58f,
                ToeDlyScale = .6f,  
            };

            ShoesData result = GetSnowHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The jump lengthens the heel attack scale to 1.1881 and raises ToeFreqScale to 2.9, with
        /// ToeDlyScale 0.35.
        /// </summary>
        private static ShoesData GetHighHeelsJumpOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f, 
                HeelAtkScale = 1.1881f, 
                HeelFreqScale =1.7485f, 
                ToeAmpScale =  1.7f, 
                ToeAtkScale = 1.74f, 
                ToeFreqScale = 2.9f, 
                ToeDlyScale = .35f, 
                      };
           
            ShoesData result = GetSnowHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The climb lowers ToeFreqScale to 1.899 and keeps ToeDlyScale at 0.35, as in the jump.
        /// </summary>
        private static ShoesData GetHighHeelsUpstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.75f, 
                HeelAtkScale = .712f,
                HeelFreqScale = 1.5f,
                ToeAmpScale =.95f,
                ToeAtkScale =1.73f,
                ToeFreqScale = 1.899f,
                ToeDlyScale = .35f, 
                        };

            ShoesData result = GetSnowHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The descent raises HeelFreqScale to 2.06 and ToeAmpScale to 1.846, while lowering
        /// ToeFreqScale to 1.099.
        /// </summary>
        private static ShoesData GetHighHeelsDownstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.342f, 
                HeelAtkScale = .495f, 
                HeelFreqScale = 2.06f, 
                ToeAmpScale = 1.846f, 
                ToeAtkScale = 1.6f, 
                ToeFreqScale = 1.099f, 
                ToeDlyScale = .315f, 
                      };
            
            ShoesData result = GetSnowHighHeelsData(data);
            result = moveData.ApplyToShoesData(result);
                      return result;
        }
        #endregion high_heels
        #region bare
        /// <summary>
        /// Movement switch for bare feet on snow. Each case below starts from GetSnowSneakersData,
        /// so bare feet on snow differ from snow sneakers only through these MovementData values.
        /// </summary>
        private static ShoesData GetBarefeetOnSnowMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBarefeetWalkingOnSnow(data);
                case FootstepsVoice.Movement.Run:
                    return GetBarefeetRunningOnSnow(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBarefeetJumpOnSnow(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBarefeetUpstairsOnSnow(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBarefeetDownstairsOnSnow(data);
                default:
                    return GetBarefeetWalkingOnSnow(data);
            }
        }

        /// <summary>
        /// The barefoot walk on snow sets ToeAmpScale 0.1 and a ToeFreqScale of 3.2. Both attack
        /// scales are above 1.
        /// </summary>
        private static ShoesData GetBarefeetWalkingOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.12f,
                HeelAtkScale = 1.4f,
                HeelFreqScale = 2.39f,
                ToeAmpScale = .1f,
                ToeAtkScale = 1.59f,
                ToeFreqScale = 3.2f,
                ToeDlyScale = 1f, 
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
         }

        /// <summary>
        /// The barefoot run raises ToeAmpScale to 0.4 and ToeAtkScale to 2.3, and sets ToeDlyScale
        /// to 0.2.
        /// </summary>
        private static ShoesData GetBarefeetRunningOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.25f,
                HeelAtkScale = 1.2f,
                HeelFreqScale = 2.59f,
                ToeAmpScale = .4f,
                ToeAtkScale = 2.3f,
                ToeFreqScale = 3.2f,
                ToeDlyScale = .2f,
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The barefoot jump has the highest ToeFreqScale in this group, 3.7, with ToeDlyScale 0.4.
        /// </summary>
        private static ShoesData GetBarefeetJumpOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.4f,
                HeelAtkScale = 1.08f,
                HeelFreqScale = 2.49f,
                ToeAmpScale = .37f,
                ToeAtkScale = 1.572f,
                ToeFreqScale = 3.7f,
                ToeDlyScale = .4f, 
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The climb has the highest HeelFreqScale in this group, 3.59. It lowers ToeFreqScale to
        /// 1.2.
        /// </summary>
        private static ShoesData GetBarefeetUpstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.15f,
                HeelAtkScale = 1.2f,
                HeelFreqScale = 3.59f,
                ToeAmpScale = .4f,
                ToeAtkScale = 2.3f,
                ToeFreqScale = 1.2f,
                ToeDlyScale = .2f, 
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent returns ToeFreqScale to 3.2, with HeelFreqScale 2.29 and HeelAmpScale 1.35.
        /// </summary>
        private static ShoesData GetBarefeetDownstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.35f,
                HeelAtkScale = 1.1f,
                HeelFreqScale = 2.29f,
                ToeAmpScale = .4f,
                ToeAtkScale = 2.2f,
                ToeFreqScale = 3.2f,
                ToeDlyScale = .2f, 
            };

            ShoesData result = GetSnowSneakersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion bare
        #region slippers
        /// <summary>
        /// Movement switch for slippers on snow. Each case feeds GetSnowSlippersData through its
        /// own MovementData.
        /// </summary>
        private static ShoesData GetSlippersOnSnowMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSlippersWalkingOnSnow(data);
                case FootstepsVoice.Movement.Run:
                    return GetSlippersRunningOnSnow(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSlippersJumpOnSnow(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSlippersUpstairsOnSnow(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSlippersDownstairsOnSnow(data);
                default:
                    return GetSlippersWalkingOnSnow(data);
            }
        }

        /// <summary>
        /// The slipper walk on snow sets HeelFreqScale 2.5 but no toe frequency scale. Both
        /// amplitude scales are 2.
        /// </summary>
        private static ShoesData GetSlippersWalkingOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1.03f,
                HeelFreqScale = 2.5f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,                
            };

            ShoesData result = GetSnowSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The slipper run shortens the heel attack scale to 0.5882 and the toe delay scale to 0.2.
        /// Like the walk, it sets no toe frequency scale.
        /// </summary>
        private static ShoesData GetSlippersRunningOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.846f,
                HeelAtkScale = .5882f,
                HeelFreqScale = 2.1f,
                ToeAmpScale = 1.94f,
                ToeAtkScale = .76f,
                ToeDlyScale = .2f,
            };

            ShoesData result = GetSnowSlippersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The jump adds ToeFreqScale 2.14 and lengthens ToeAtkScale to 2.472. HeelFreqScale is
        /// 2.89.
        /// </summary>
        private static ShoesData GetSlippersJumpOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.8f,
                HeelAtkScale = 1.08f,
                HeelFreqScale = 2.89f,
                ToeAmpScale = 1.08f,
                ToeAtkScale = 2.472f,
                ToeFreqScale = 2.14f,
                ToeDlyScale = .4f,
            };

            ShoesData result = GetSnowSlippersData(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The climb shortens ToeAtkScale to 0.3 and keeps ToeAmpScale at 2. ToeDlyScale is 0.6.
        /// </summary>
        private static ShoesData GetSlippersUpstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.1f,
                HeelAtkScale = .6f,
                HeelFreqScale = 1.95f,
                ToeAmpScale = 2f,
                ToeAtkScale = .3f,
                ToeFreqScale = 1.4f,
                ToeDlyScale = .6f,
            };

            ShoesData result = GetSnowSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent has the highest ToeFreqScale among the slipper snow movements, 2.9.
        /// ToeDlyScale is 0.7.
        /// </summary>
        private static ShoesData GetSlippersDownstairsOnSnow(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = .57f,
                HeelFreqScale = 1.52f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1.1f,
                ToeFreqScale = 2.9f, 
                ToeDlyScale = .7f,                
            };

            ShoesData result = GetSnowSlippersData(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }
        #endregion slippers
        #endregion
        #region grass

        /// <summary>
        /// Shoe switch for grass. Each shoe method builds the finished ShoesData in one step, with
        /// no MovementData pass and no per-movement method.
        /// </summary>
        private static ShoesData GetGrass(FootstepsVoice.Shoes shoes,
            FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Sneakers:
                    return GetSneakersOnGrassData(movement, data);
                case FootstepsVoice.Shoes.Dress:
                    return GetDressShoesOnGrassData(movement, data);
                case FootstepsVoice.Shoes.Boots:
                    return GetBootsOnGrassData(movement, data);
                case FootstepsVoice.Shoes.HighHeels:
                    return GetHighHeelsOnGrassData(movement, data);
                case FootstepsVoice.Shoes.Slippers:
                    return GetSlippersOnGrassData(movement, data);
                case FootstepsVoice.Shoes.Bare:
                    return GetBarefeetOnGrassData(movement, data);
                default:
                    return GetSneakersOnGrassData(movement, data);

            }
        }

        private static ShoesData GetSneakersOnGrassData(FootstepsVoice.Movement movement,
          FootstepsBuilderData data)
        {
            // Grass sneakers use the same breakpoint offsets as snow sneakers: 0.06 × Scuff for
            // the heel, 0.1 × Scuff for the toe, and 0.2 × Scuff on the last two toe points.
            float scuffScaleForTime = data.Scuff * 0.06f;
            float scuffScaleForTime2 = data.Scuff * 0.1f;
            float scuffScaleForTime3 = scuffScaleForTime2 * 2f;
            float speedScale = 1f - data.Scuff;
            // Pitch 1 gives 150, much lower than the snow cutoffs, and both filters are high-shelf
            // types.
            float heelFc = 10f + 140f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.05f, 0.091435f, 0.071f + scuffScaleForTime, 1f, 0.075f + scuffScaleForTime, 0.671237f, 0.0955f + scuffScaleForTime, 0.406f, 0.119f + scuffScaleForTime, 0.142211f, 0.13f + scuffScaleForTime, 0f };
            sd.ToeEnv = new float[] { 0.078f, 0.354073f, 0.081f + scuffScaleForTime2, 1f, 0.085f + scuffScaleForTime2, 0.394286f, 0.194f + scuffScaleForTime2, 0.3045f, 0.306f + scuffScaleForTime3, 0.215942f, 0.317f + scuffScaleForTime3, 0f};
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude is 2 − Scuff, with no Pitch or SpeedScale term: 2 at Scuff 0 and
            // 1 at Scuff 1.
            sd.HeelAmp = 2f - data.Scuff;
            sd.HeelFc = heelFc;
            sd.ModFreq = 12f * data.Pitch;
            sd.HeelType = Biquad.Type.Highshelf;
            sd.HeelGain = -29f + data.Scuff * 4f;
            // The heel Q falls from 3.5 to 1.5 as Scuff goes from 0 to 1. The toe Q below falls
            // from 3.7 to 1.7.
            sd.HeelQ = 3.5f - data.Scuff * 2f;
            // The toe amplitude depends only on SpeedScale: 0.33 at SpeedScale 1.
            sd.ToeAmp = 0.33f / data.SpeedScale;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Highshelf;
            sd.ToeGain = -32f + data.Scuff * 4f;
            sd.ToeQ = 3.7f - data.Scuff * 2f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }
        private static ShoesData GetDressShoesOnGrassData(FootstepsVoice.Movement movement,
          FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.06f;
            float scuffScaleForTime2 = data.Scuff * 0.1f;
            float scuffScaleForTime3 = scuffScaleForTime2 * 2f;
            float speedScale = 1f - data.Scuff;
            // There is no constant term, so the cutoff is 220 × Pitch and becomes 0 when Pitch is
            // 0.
            float heelFc = 220f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.072f, 0.291435f, 0.092f + scuffScaleForTime, 1f, 0.094f + scuffScaleForTime, 0.671237f, 0.1355f + scuffScaleForTime, 0.406f, 0.149f + scuffScaleForTime, 0.142211f, 0.16f + scuffScaleForTime, 0f};
            sd.ToeEnv = new float[] { 0.080f, 0.454073f, 0.093f + scuffScaleForTime2, 1f, 0.097f + scuffScaleForTime2, 0.4286f, 0.124f + scuffScaleForTime2, 0.3545f, 0.21f + scuffScaleForTime3, 0.25942f, 0.28f + scuffScaleForTime3, 0f };
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            sd.HeelAmp = 2f - data.Scuff;
            sd.HeelFc = heelFc;
            sd.ModFreq = 10f * data.Pitch;
            sd.HeelType = Biquad.Type.Highshelf;
            sd.HeelGain = -31f + data.Scuff * 9f + data.Pitch * 1.2f;
            // Scuff changes the heel Q strongly: 8 at Scuff 0 and 1.3 at Scuff 1.
            sd.HeelQ = 8f - data.Scuff * 6.7f;
            sd.ToeAmp = 0.33f / data.SpeedScale;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Highshelf;
            sd.ToeGain = -35f + data.Scuff * 11f + data.Pitch * 1.2f;
            // The toe Q also drops sharply, from 6.7 to 0.9.
            sd.ToeQ = 6.7f - data.Scuff * 5.8f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }
        private static ShoesData GetBootsOnGrassData(FootstepsVoice.Movement movement,
          FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.09f;
            float scuffScaleForTime2 = data.Scuff * 0.055f;
            // This offset is not doubled, so the last two toe breakpoints move by the same 0.055 ×
            // Scuff as the earlier toe points.
            float scuffScaleForTime3 = scuffScaleForTime2;
            float speedScale = 1f - data.Scuff;
            float heelFc = 220f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.03f, 0.591435f, 0.071f + scuffScaleForTime, 1f, 0.085f + scuffScaleForTime, 0.671237f, 0.09955f + scuffScaleForTime, 0.36f, 0.139f + scuffScaleForTime, 0.1042211f, 0.17f + scuffScaleForTime, 0f};
            sd.ToeEnv = new float[] { 0.04f, 0.454073f, 0.053f + scuffScaleForTime2, 1f, 0.057f + scuffScaleForTime2, 0.4286f, 0.124f + scuffScaleForTime2, 0.2545f, 0.21f + scuffScaleForTime3, 0.105942f, 0.28f + scuffScaleForTime3, 0.0f };
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            sd.HeelAmp = 2f - data.Scuff;
            sd.HeelFc = heelFc;
            sd.ModFreq = 10f * data.Pitch;
            sd.HeelType = Biquad.Type.Highshelf;
            sd.HeelGain = -31f + data.Scuff * 9f + data.Pitch * 1.2f;
            // The boot heel Q drops from 4 to 1.3 over Scuff 0 to 1, and the toe Q below from 3.7
            // to 0.9.
            sd.HeelQ = 4f - data.Scuff * 2.7f;
            sd.ToeAmp = 0.33f / data.SpeedScale;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Highshelf;
            sd.ToeGain = -35f + data.Scuff * 11f + data.Pitch * 1.2f;
            sd.ToeQ = 3.7f - data.Scuff * 2.8f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }
        private static ShoesData GetHighHeelsOnGrassData(FootstepsVoice.Movement movement,
          FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.06f;
            float scuffScaleForTime2 = data.Scuff * 0.1f;
            float scuffScaleForTime3 = scuffScaleForTime2 * 2f;
            float speedScale = 1f - data.Scuff;
            // Pitch 1 gives 210, the highest grass cutoff at that Pitch.
            float heelFc = 10f + 200f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.04f, 0.091435f, 0.051f + scuffScaleForTime, 1f, 0.065f + scuffScaleForTime, 0.471237f, 0.0955f + scuffScaleForTime, 0.306f, 0.119f + scuffScaleForTime, 0.0142211f, 0.13f + scuffScaleForTime, 0f};
            sd.ToeEnv = new float[] { 0.039f, 0.754073f, 0.041f + scuffScaleForTime2, 1f, 0.043f + scuffScaleForTime2, 0.494286f, 0.154f + scuffScaleForTime2, 0.220450f, 0.166f + scuffScaleForTime3, 0.1715942f, 0.187f + scuffScaleForTime3, 0f };
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            sd.HeelAmp = 2f - data.Scuff;
            sd.HeelFc = heelFc;
            sd.ModFreq = 10f * data.Pitch;
            sd.HeelType = Biquad.Type.Highshelf;
            sd.HeelGain = -29f + data.Scuff * 4f;
            // The high-heel Q values start higher than the sneaker ones, at 6.5 and 6.7, and drop
            // by 2 at Scuff 1.
            sd.HeelQ = 6.5f - data.Scuff * 2f;
            sd.ToeAmp = 0.33f / data.SpeedScale;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Highshelf;
            sd.ToeGain = -32f + data.Scuff * 4f;
            sd.ToeQ = 6.7f - data.Scuff * 2f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }
        /// <summary>
        /// The grass slipper filter, gain, amplitude and Mod settings repeat the grass sneaker
        /// ones. The difference is in the envelopes, which start quieter and use a single 0.1 ×
        /// Scuff offset for both heel and toe.
        /// </summary>
        private static ShoesData GetSlippersOnGrassData(FootstepsVoice.Movement movement,
          FootstepsBuilderData data)
        {
            float scuff = data.Scuff;
            float scuffScaleForTime = data.Scuff * 0.1f;
            float scuff2 = scuffScaleForTime * 2f;
            float speedScale = 1f - data.Scuff;
            float heelFc = 10f + 140f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.002f, 0.008f, 0.027f + scuffScaleForTime, 1f, 0.06f + scuffScaleForTime, 0.073627f, 0.08f + scuffScaleForTime, 0.0536f, 0.13f + scuffScaleForTime, 0.0017001f, 0.15f + scuffScaleForTime, 0f};
            sd.ToeEnv = new float[] { 0.032f, 0.088462f, 0.059f + scuffScaleForTime, 1f, 0.074f + scuffScaleForTime, 0.13898993f, 0.115f + scuffScaleForTime, 0.11582f, 0.2f + scuff2, 0.09281f, 0.26f + scuff2, 0f};
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            sd.HeelAmp = 2f - data.Scuff;
            sd.HeelFc = heelFc;
            sd.ModFreq = 12f * data.Pitch;
            sd.HeelType = Biquad.Type.Highshelf;
            sd.HeelGain = -29f + data.Scuff * 4f;
            sd.HeelQ = 3.5f - data.Scuff * 2f;
            sd.ToeAmp = 0.33f / data.SpeedScale;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Highshelf;
            sd.ToeGain = -32f + data.Scuff * 4f;
            sd.ToeQ = 3.7f - data.Scuff * 2f;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }
        private static ShoesData GetBarefeetOnGrassData(FootstepsVoice.Movement movement,
          FootstepsBuilderData data)
        {
            // Both offsets have constant parts, so at Scuff 0 the heel breakpoints already move by
            // 0.01 and the toe by 0.02. The last two toe points move by 0.04.
            float scuffScaleForTime = data.Scuff * 0.06f + 0.01f;
            float scuffScale2 = data.Scuff * 0.1f + 0.02f;
            float scuffScale4 = scuffScale2 * 2f;
            float speedScale = 1f - data.Scuff;
            float heelFc = 10f + 190f * data.Pitch;
            ShoesData sd = new ShoesData();
            sd.HeelEnv = new float[] { 0.0094320f, 0.0125290f, 0.01032258f + scuffScaleForTime, 1f, 0.021f + scuffScaleForTime, 0.4956930f, 0.045f + scuffScaleForTime, 0.369784f, 0.06f + scuffScaleForTime, 0.01072f, 0.1f + scuffScaleForTime, 0f };
            sd.ToeEnv = new float[] { 0.005032f, 0.52529f, 0.01032258f + scuffScale2, 1f, 0.018f + scuffScale2, 0.155693f, 0.135f + scuffScale2, 0.079784f, 0.268f + scuffScale4, 0.02072f, 0.3f + scuffScale4, 0.0f };
            sd.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // The barefoot heel is slightly louder than the shod ones: 2.1 − Scuff.
            sd.HeelAmp = 2.1f - data.Scuff;
            sd.HeelFc = heelFc;
            sd.HeelType = Biquad.Type.Highshelf;
            sd.HeelGain = -29f + data.Scuff * 4f;
            sd.HeelQ = 3f - data.Scuff * 1.5f;
            sd.ToeAmp = 0.33f / data.SpeedScale;
            sd.ToeFc = heelFc * 1.001f;
            sd.ToeType = Biquad.Type.Highshelf;
            // The toe gain rises by 4.8 per unit of Scuff, a little faster than the heel gain's 4.
            sd.ToeGain = -32f + data.Scuff * 4.8f;
            sd.ToeQ = 2.4f - data.Scuff * 1.3f;
            sd.ModFreq = 12f * data.Pitch;
            sd.ModOffset = 1f;
            sd.ModDepth = 0f;
            return sd;
        }
        #endregion grass
        #region gravel

        /// <summary>
        /// Shoe switch for gravel. Each shoe has a one-argument base builder and a two-argument
        /// movement dispatcher with the same name. C# picks between them by argument count.
        /// </summary>
        private static ShoesData GetGravel(FootstepsVoice.Shoes shoes,
            FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Sneakers:
                    return GetSneakersOnGravelMovement(movement, data);
                case FootstepsVoice.Shoes.Dress:
                    return GetDressShoesOnGravelMovement(movement, data);
                case FootstepsVoice.Shoes.Boots:
                    return GetBootsOnGravelMovement(movement, data);
                case FootstepsVoice.Shoes.HighHeels:
                    return GetHighHeelsOnGravelMovement(movement, data);
                case FootstepsVoice.Shoes.Slippers:
                    return GetSlippersOnGravelMovement(movement, data);
                case FootstepsVoice.Shoes.Bare:
                    return GetBarefeetOnGravelMovement(movement, data);
                default:
                    return GetSneakersOnGravelMovement(movement, data);

            }


        }


        /// <summary>
        /// Gravel sneaker base data. Both filters are band-pass, and both amplitudes are fixed at
        /// 1, so scuff and Pitch act through timing, cutoff and Q only.
        /// </summary>
        private static ShoesData GetSneakersOnGravelMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuff2 = data.Scuff * 0.06f;
            float scuff4 = scuff2 * 2f;
            // At Scuff 1 the delay factor is 0.1, so ToeDelaySample 1000 becomes 100.
            float speedScale = 1f - data.Scuff;
            float scuffScaleForFreq = data.Scuff * data.Scuff;
            float heelFc = 150 + 150 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0026f, 0.135668f, 0.0045f + scuffScaleForTime, 1f, 0.008f + scuffScaleForTime, 0.104422f, 0.019f + scuffScaleForTime, 0.046161f, 0.055f + scuffScaleForTime, 0.0035522f, 0.11f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.007f, 0.275156f, 0.011f + scuff2, 1f, 0.021f + scuff2, 0.07476f, 0.063f + scuff2, 0.02613f, 0.1135f + scuff4, 0.0006136f, 0.18f + scuff4, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = 1f;
            temp.HeelFc = heelFc;
            temp.ModFreq = heelFc * 0.45f;
            temp.HeelType = Biquad.Type.Bandpass;
            // The heel Q is 1.237 at Scuff 0 and Pitch 1, and loses about 0.51 by Scuff 1.
            temp.HeelQ = 0.937f - data.Scuff * 0.5093f + 0.3f * data.Pitch;
            temp.ToeAmp = 1f;
            // The quadratic scuff term widens the toe cutoff range. Pitch 1 gives 120 at Scuff 0,
            // 158.75 at Scuff 0.5 and 275 at Scuff 1.
            temp.ToeFc = (155f * scuffScaleForFreq + 120f) * data.Pitch;
            temp.ToeType = Biquad.Type.Bandpass;
            // The toe Q falls with Scuff squared: 1.335 at Scuff 0 and Pitch 1, and 0.905 at Scuff
            // 1.
            temp.ToeQ = 1.035f - scuffScaleForFreq * 0.43f + 0.3f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Gravel dress-shoe base data. Timing shifts by 0.03 × Scuff, and the toe cutoff depends
        /// linearly on Scuff.
        /// </summary>
        private static ShoesData GetDressShoesOnGravelMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuffScaleForTime2 = scuffScaleForTime * 2f;
            float speedScale = 1f - data.Scuff;
            // Pitch 1 gives 372, so ModFreq below is about 218.7.
            float heelFc = 175 + 197 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0031f, 0.430055f, 0.0042f + scuffScaleForTime, 1f, 0.007f + scuffScaleForTime, 0.153627f, 0.0215f + scuffScaleForTime, 0.036f, 0.06f + scuffScaleForTime, 0.017001f, 0.078f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.001f, 0.388462f, 0.0019f + scuffScaleForTime, 1f, 0.005f + scuffScaleForTime, 0.098993f, 0.054f + scuffScaleForTime, 0.0182f, 0.07f + scuffScaleForTime2, 0.0081f, 0.115f + scuffScaleForTime2, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = 1f;
            temp.HeelFc = heelFc;
            temp.ModFreq = heelFc * 0.588f;
            temp.HeelType = Biquad.Type.Bandpass;
            temp.HeelQ = 0.937f - data.Scuff * 0.5093f + 0.3f * data.Pitch;
            temp.ToeAmp = 1f;
            // The toe cutoff grows steeply with Scuff. At Pitch 1 it is 220 at Scuff 0 and 675 at
            // Scuff 1.
            temp.ToeFc = (455f * data.Scuff + 220f) * data.Pitch;
            temp.ToeType = Biquad.Type.Bandpass;
            temp.ToeQ = 1.035f - data.Scuff * 0.43f + 0.3f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Gravel boot base data. It uses the lowest gravel heel cutoff, and ModFreq grows with
        /// Scuff.
        /// </summary>
        private static ShoesData GetBootsOnGravelMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuffScaleForTime2 = scuffScaleForTime * 2f;
            float speedScale = 1f - data.Scuff;
            // Pitch 1 gives 140.
            float heelFc = 60 + 80 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0013f, 0.378777f, 0.00215f + scuffScaleForTime, 1f, 0.0085f + scuffScaleForTime, 0.25437f, 0.02f + scuffScaleForTime, 0.043798f, 0.085f + scuffScaleForTime, 0.0118691f, 0.1283f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.0014f, 0.221964f, 0.0046f + scuffScaleForTime, 1f, 0.015f + scuffScaleForTime, 0.227272f, 0.0185f + scuffScaleForTime, 0.042363f, 0.075f + scuffScaleForTime2, 0.016163f, 0.1192f + scuffScaleForTime2, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = 1f;
            temp.HeelFc = heelFc;
            // At Pitch 1, ModFreq is 140 × 0.588 ≈ 82.3 at Scuff 0 and 140 × 1.588 ≈ 222.3 at
            // Scuff 1.
            temp.ModFreq = heelFc * (0.588f + data.Scuff);
            temp.HeelType = Biquad.Type.Bandpass;
            temp.HeelQ = 0.537f - data.Scuff * 0.2293f + 0.2f * data.Pitch;
            temp.ToeAmp = 1f;
            // The toe cutoff starts just above the heel's, 140.14 at Pitch 1, and adds 170 per
            // unit of Scuff.
            temp.ToeFc = data.Scuff * 170f + heelFc * 1.001f;
            temp.ToeType = Biquad.Type.Bandpass;
            temp.ToeQ = 0.735f - data.Scuff * 0.33f + 0.2f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Gravel high-heel base data. Scuff has only a small effect on timing and delay, and the
        /// toe envelope peaks at 0.6 rather than 1.
        /// </summary>
        private static ShoesData GetHighHeelsOnGravelMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.002f;
            float scuffScaleForTime2 = scuffScaleForTime * 2f;
            float scuffScaleForFreq = data.Scuff;
            // The delay reduction is tiny. At Scuff 1 the factor is 0.98 × 0.9 + 0.1 = 0.982, so
            // ToeDelaySample 1000 becomes 982.
            float speedScales = 1f - data.Scuff * data.Scuff * 0.02f;
            float heelFc = 300 + 255 * data.Pitch;// High Heels

            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0040f, 0.1061485f, 0.0050f + scuffScaleForTime, 1f, 0.0065f + scuffScaleForTime, 0.159276f, 0.0135f + scuffScaleForTime, 0.014250f, 0.057f + scuffScaleForTime, 0.004557f, 0.073f + scuffScaleForTime, 0.0f };
            temp.ToeEnv = new float[] { 0.001f, 0.34954f, 0.0020f + scuffScaleForTime, 0.6f, 0.0039f + scuffScaleForTime, 0.183160f, 0.0109f + scuffScaleForTime, 0.025286f, 0.069f + scuffScaleForTime2, 0.003860f, 0.098f + scuffScaleForTime2, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScales * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = 1f;
            // The heel cutoff adds 20 × Scuff. ModFreq at the end of the method uses the unshifted
            // heelFc, 555 × 0.9 = 499.5 at Pitch 1.
            temp.HeelFc = heelFc + 20 * data.Scuff;
            temp.HeelType = Biquad.Type.Bandpass;
            temp.HeelQ = 0.937f - data.Scuff * 0.05093f + 0.3f * data.Pitch;
            temp.ToeAmp = 1f;
            // The toe cutoff is absolute, not tied to heelFc: 370 at Pitch 1 and Scuff 1.
            temp.ToeFc = 190 + 165 * data.Pitch + data.Scuff * 15;
            temp.ToeType = Biquad.Type.Bandpass;
            temp.ToeQ = 1.035f - data.Scuff * 0.043f + 0.3f * data.Pitch;
            temp.ModFreq = heelFc * 0.9f;
            return temp;
        }

        /// <summary>
        /// Gravel slipper base data. Heel and toe share a single 0.006 × Scuff offset, doubled for
        /// the last two toe points.
        /// </summary>
        private static ShoesData GetSlippersOnGravelMovement(FootstepsBuilderData data)
        {
            float scuff = data.Scuff;

            float scuff6 = data.Scuff * 0.006f;
            float scuff12 = scuff6 * 2f;
            // At Scuff 1 this is 0.8, so the delay factor is 0.82 and ToeDelaySample 1000 becomes
            // 820.
            float speedScale = 1f - data.Scuff * 0.2f;
            float scuffScaleForFreq = data.Scuff * data.Scuff * 0.02f;
            // Pitch 1 gives 330, so ModFreq below is 148.5.
            float heelFc = 130 + 200 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0020f, 0.008f, 0.007f + scuff6, 1f, 0.04f + scuff6, 0.073627f, 0.08f + scuff6, 0.0536f, 0.13f + scuff6, 0.0017001f, 0.15f + scuff6, 0.0f };
            temp.ToeEnv = new float[] { 0.032f, 0.088462f, 0.039f + scuff6, 1f, 0.044f + scuff6, 0.13898993f , 0.115f + scuff6, 0.11582f, 0.2f + scuff12, 0.09281f, 0.26f + scuff12, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = 1f;
            temp.HeelFc = heelFc;
            temp.ModFreq = heelFc * 0.45f;
            temp.HeelType = Biquad.Type.Bandpass;
            temp.HeelQ = 0.937f - data.Scuff * 0.05093f + 0.3f * data.Pitch;
            temp.ToeAmp = 1f;
            // The quadratic term is at most 0.02 near Scuff 1, so the toe cutoff stays at about
            // 120 × Pitch.
            temp.ToeFc = (15.5f * scuffScaleForFreq + 120f) * data.Pitch;
            temp.ToeType = Biquad.Type.Bandpass;
            temp.ToeQ = 1.035f - scuffScaleForFreq * 0.043f + 0.3f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Gravel barefoot base data. Both envelope peaks are about 0.2, and the toe cutoff grows
        /// with Scuff squared.
        /// </summary>
        private static ShoesData GetBarefeetOnGravelMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuff2 = data.Scuff * 0.06f;
            float scuff4 = scuff2 * 2f;
            float speedScale = 1f - data.Scuff;
            float scuffScaleForFreq = data.Scuff * data.Scuff;

            // Pitch 1 gives 270, so ModFreq below is 121.5.
            float heelFc = 150 + 120 * data.Pitch;
            ShoesData temp = new ShoesData();
            
            // The heel envelope's largest level is 0.201 and the toe's below is 0.2, about a fifth
            // of the peak used by the other gravel envelopes.
            temp.HeelEnv = new float[] { 0.009432f, 0.012529f, 0.02732258f + scuffScaleForTime, 0.201f, 0.041f + scuffScaleForTime, 0.195693f, 0.055f + scuffScaleForTime, 0.069784f, 0.068f + scuffScaleForTime, 0.01072f, 0.13f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.005032f, 0.105058f, 0.07032258f + scuff2, 0.2f, 0.088f + scuff2, 0.031138599f, 0.135f + scuff2, 0.0079568f, 0.168f + scuff4, 0.002144f, 0.25f + scuff4, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            temp.HeelAmp = 1f;
            temp.HeelFc = heelFc;
            temp.ModFreq = heelFc * 0.45f;
            temp.HeelType = Biquad.Type.Bandpass;
            temp.HeelQ = 0.937f - data.Scuff * 0.5093f + 0.3f * data.Pitch;
            temp.ToeAmp = 1f;
            // At Pitch 1 the toe cutoff is 120 at Scuff 0 and 235 at Scuff 1.
            temp.ToeFc = (115f * scuffScaleForFreq + 120f) * data.Pitch;
            temp.ToeType = Biquad.Type.Bandpass;
            temp.ToeQ = 1.035f - scuffScaleForFreq * 0.43f + 0.3f * data.Pitch;
            
            return temp;
        }
        /// <summary>
        /// Movement dispatcher for sneakers on gravel. The one-argument overload above supplies the
        /// base data for each case.
        /// </summary>
        private static ShoesData GetSneakersOnGravelMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSneakersWalkingOnGravel(data);
                case FootstepsVoice.Movement.Run:
                    return GetSneakersRunningOnGravel(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSneakersJumpOnGravel(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSneakersUpstairsOnGravel(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSneakersDownstairsOnGravel(data);
                default:
                    return GetSneakersWalkingOnGravel(data);
            }
        }

        /// <summary>
        /// Every field set in this walk is 1. The five gravel shoes besides dress shoes use this
        /// walk and the four movements below with identical values.
        /// </summary>
        private static ShoesData GetSneakersWalkingOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f, 
            };

            ShoesData result = GetSneakersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The gravel run shortens the toe attack scale to 0.176 and the toe delay scale to 0.2.
        /// The heel amplitude scale is 1.4823.
        /// </summary>
        private static ShoesData GetSneakersRunningOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.4823f,
                HeelAtkScale = .9882f,
                ToeAmpScale = .787f,
                ToeAtkScale = .176f,
                ToeDlyScale = .2f,
            };

            ShoesData result = GetSneakersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The gravel jump quiets the heel to an amplitude scale of 0.3 while raising the toe to
        /// 2.1. ToeDlyScale is 0.3.
        /// </summary>
        private static ShoesData GetSneakersJumpOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                 HeelAmpScale = .3f,
                HeelAtkScale = .7f,
                ToeAmpScale = 2.1f,
                ToeAtkScale = .8f,
                ToeDlyScale = .3f,
            };

            ShoesData result = GetSneakersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The gravel climb cuts ToeAmpScale to 0.11 and ToeDlyScale to 0.095, the smallest delay
        /// scale on gravel.
        /// </summary>
        private static ShoesData GetSneakersUpstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.175f,
                HeelAtkScale = .812f,
                ToeAmpScale = .11f,
                ToeAtkScale = .73f,
                ToeDlyScale = .095f, 
            };

            ShoesData result = GetSneakersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent sets a heel amplitude scale of 1.771 and a ToeDlyScale of 0.105, with
        /// ToeAmpScale 0.33.
        /// </summary>
        private static ShoesData GetSneakersDownstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.771f,
                HeelAtkScale = .695f,
                ToeAmpScale = .33f,
                ToeAtkScale = .76f,
                ToeDlyScale = .105f,
            };

            ShoesData result = GetSneakersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        #region high_heels
        /// <summary>
        /// Movement dispatcher for high heels on gravel. Each case feeds the one-argument
        /// GetHighHeelsOnGravelMovement base.
        /// </summary>
        private static ShoesData GetHighHeelsOnGravelMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetHighHeelsWalkingOnGravel(data);
                case FootstepsVoice.Movement.Run:
                    return GetHighHeelsRunningOnGravel(data);
                case FootstepsVoice.Movement.Jump:
                    return GetHighHeelsJumpOnGravel(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetHighHeelsUpstairsOnGravel(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetHighHeelsDownstairsOnGravel(data);
                default:
                    return GetHighHeelsWalkingOnGravel(data);
            }
        }

        /// <summary>
        /// The same neutral walking values as sneakers on gravel, applied to the high-heel base.
        /// </summary>
        private static ShoesData GetHighHeelsWalkingOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,

            };

            ShoesData result = GetHighHeelsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel run scales, applied to the high-heel base.
        /// </summary>
        private static ShoesData GetHighHeelsRunningOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                 HeelAmpScale = 1.4823f,
                HeelAtkScale = .9882f,
                ToeAmpScale = .787f,
                ToeAtkScale = .176f,
                ToeDlyScale = .2f,
            };

            ShoesData result = GetHighHeelsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel jump scales: a quiet heel at 0.3 and a toe at 2.1.
        /// </summary>
        private static ShoesData GetHighHeelsJumpOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                 HeelAmpScale = .3f,
                HeelAtkScale = .7f,
                ToeAmpScale = 2.1f,
                ToeAtkScale = .8f,
                ToeDlyScale = .3f,
            };

            ShoesData result = GetHighHeelsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel climb scales: ToeAmpScale 0.11 and ToeDlyScale 0.095.
        /// </summary>
        private static ShoesData GetHighHeelsUpstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.175f,
                HeelAtkScale = .812f,
                ToeAmpScale = .11f,
                ToeAtkScale = .73f,
                ToeDlyScale = .095f, 
            };

            ShoesData result = GetHighHeelsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel descent scales, applied to the high-heel base.
        /// </summary>
        private static ShoesData GetHighHeelsDownstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.771f,
                HeelAtkScale = .695f,
                ToeAmpScale = .33f,
                ToeAtkScale = .76f,
                ToeDlyScale = .105f,
            };

            ShoesData result = GetHighHeelsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion high_heels
        #region boots
        /// <summary>
        /// Movement dispatcher for boots on gravel. Each case feeds the one-argument
        /// GetBootsOnGravelMovement base.
        /// </summary>
        private static ShoesData GetBootsOnGravelMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBootsWalkingOnGravel(data);
                case FootstepsVoice.Movement.Run:
                    return GetBootsRunningOnGravel(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBootsJumpOnGravel(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBootsUpstairsOnGravel(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBootsDownstairsOnGravel(data);
                default:
                    return GetBootsWalkingOnGravel(data);
            }
        }

        /// <summary>
        /// The neutral gravel walking scales, applied to the boot base.
        /// </summary>
        private static ShoesData GetBootsWalkingOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetBootsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel run scales, applied to the boot base.
        /// </summary>
        private static ShoesData GetBootsRunningOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.4823f,
                HeelAtkScale = .9882f,
                ToeAmpScale = .787f,
                ToeAtkScale = .176f,
                ToeDlyScale = .2f,
            };

            ShoesData result = GetBootsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel jump scales, applied to the boot base.
        /// </summary>
        private static ShoesData GetBootsJumpOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = .3f,
                HeelAtkScale = .7f,
                ToeAmpScale = 2.1f,
                ToeAtkScale = .8f,
                ToeDlyScale = .3f,
            };

            ShoesData result = GetBootsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel climb scales, applied to the boot base.
        /// </summary>
        private static ShoesData GetBootsUpstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.175f,
                HeelAtkScale = .812f,
                ToeAmpScale = .11f,
                ToeAtkScale = .73f,
                ToeDlyScale = .095f,
            };

            ShoesData result = GetBootsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel descent scales, applied to the boot base.
        /// </summary>
        private static ShoesData GetBootsDownstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.771f,
                HeelAtkScale = .695f,
                ToeAmpScale = .33f,
                ToeAtkScale = .76f,
                ToeDlyScale = .105f,
            };

            ShoesData result = GetBootsOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion boots
        #region dress
        /// <summary>
        /// Movement dispatcher for dress shoes on gravel. Each case feeds the one-argument
        /// GetDressShoesOnGravelMovement base.
        /// </summary>
        private static ShoesData GetDressShoesOnGravelMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetDressShoesWalkingOnGravel(data);
                case FootstepsVoice.Movement.Run:
                    return GetDressShoesRunningOnGravel(data);
                case FootstepsVoice.Movement.Jump:
                    return GetDressShoesJumpOnGravel(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetDressShoesUpstairsOnGravel(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetDressShoesDownstairsOnGravel(data);
                default:
                    return GetDressShoesWalkingOnGravel(data);
            }
        }

        /// <summary>
        /// The neutral gravel walking scales, applied to the dress-shoe base.
        /// </summary>
        private static ShoesData GetDressShoesWalkingOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetDressShoesOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel run scales, applied to the dress-shoe base.
        /// </summary>
        private static ShoesData GetDressShoesRunningOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.4823f,
                HeelAtkScale = .9882f,
                ToeAmpScale = .787f,
                ToeAtkScale = .176f,
                 ToeDlyScale = .2f,
            };

            ShoesData result = GetDressShoesOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The only gravel movement that departs from the shared set. It uses heel amplitude 0.5,
        /// heel attack 0.8, toe amplitude 2.6, toe attack 0.9 and toe delay 0.4 instead of 0.3,
        /// 0.7, 2.1, 0.8 and 0.3.
        /// </summary>
        private static ShoesData GetDressShoesJumpOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                 HeelAmpScale = .5f,
                HeelAtkScale = .8f,
                ToeAmpScale = 2.6f,
                ToeAtkScale = .9f,
                ToeDlyScale = .4f,
            };

            ShoesData result = GetDressShoesOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel climb scales, applied to the dress-shoe base.
        /// </summary>
        private static ShoesData GetDressShoesUpstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.175f,
                HeelAtkScale = .812f,
                ToeAmpScale = .11f,
                ToeAtkScale = .73f,
                ToeDlyScale = .095f,
            };

            ShoesData result = GetDressShoesOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel descent scales, applied to the dress-shoe base.
        /// </summary>
        private static ShoesData GetDressShoesDownstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.771f,
                HeelAtkScale = .695f,
                ToeAmpScale = .33f,
                ToeAtkScale = .76f,
                ToeDlyScale = .105f,
            };

            ShoesData result = GetDressShoesOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion dress
        #region slippers
        /// <summary>
        /// Movement dispatcher for slippers on gravel. Each case feeds the one-argument
        /// GetSlippersOnGravelMovement base.
        /// </summary>
        private static ShoesData GetSlippersOnGravelMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSlippersWalkingOnGravel(data);
                case FootstepsVoice.Movement.Run:
                    return GetSlippersRunningOnGravel(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSlippersJumpOnGravel(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSlippersUpstairsOnGravel(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSlippersDownstairsOnGravel(data);
                default:
                    return GetSlippersWalkingOnGravel(data);
            }
        }

        /// <summary>
        /// The neutral gravel walking scales, applied to the slipper base.
        /// </summary>
        private static ShoesData GetSlippersWalkingOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
                
            };

            ShoesData result = GetSlippersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel run scales, applied to the slipper base.
        /// </summary>
        private static ShoesData GetSlippersRunningOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.4823f,
                HeelAtkScale = .9882f,
                ToeAmpScale = .787f,
                ToeAtkScale = .176f,
                ToeDlyScale = .2f,
            };

            ShoesData result = GetSlippersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel jump scales, applied to the slipper base.
        /// </summary>
        private static ShoesData GetSlippersJumpOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = .3f,
                HeelAtkScale = .7f,
                ToeAmpScale = 2.1f,
                ToeAtkScale = .8f,
                ToeDlyScale = .3f,
            };

            ShoesData result = GetSlippersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel climb scales, applied to the slipper base.
        /// </summary>
        private static ShoesData GetSlippersUpstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.175f,
                HeelAtkScale = .812f,
                ToeAmpScale = .11f,
                ToeAtkScale = .73f,
                ToeDlyScale = .095f,
            };

            ShoesData result = GetSlippersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel descent scales, applied to the slipper base.
        /// </summary>
        private static ShoesData GetSlippersDownstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.771f,
                HeelAtkScale = .695f,
                ToeAmpScale = .33f,
                ToeAtkScale = .76f,
                ToeDlyScale = .105f,
            };
            ShoesData result = GetSlippersOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion slippers
        #region bare
        /// <summary>
        /// Movement dispatcher for bare feet on gravel. Each case feeds the one-argument
        /// GetBarefeetOnGravelMovement base.
        /// </summary>
        private static ShoesData GetBarefeetOnGravelMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBarefeetWalkingOnGravel(data);
                case FootstepsVoice.Movement.Run:
                    return GetBarefeetRunningOnGravel(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBarefeetJumpOnGravel(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBarefeetUpstairsOnGravel(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBarefeetDownstairsOnGravel(data);
                default:
                    return GetBarefeetWalkingOnGravel(data);
            }
        }

        /// <summary>
        /// The neutral gravel walking scales, applied to the barefoot base with its low envelope
        /// peaks.
        /// </summary>
        private static ShoesData GetBarefeetWalkingOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,

            };

            ShoesData result = GetBarefeetOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }

        /// <summary>
        /// The shared gravel run scales, applied to the barefoot base.
        /// </summary>
        private static ShoesData GetBarefeetRunningOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.4823f,
                HeelAtkScale = .9882f,
                ToeAmpScale = .787f,
                ToeAtkScale = .176f,
                ToeDlyScale = .2f,
            };

            ShoesData result = GetBarefeetOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel jump scales, applied to the barefoot base.
        /// </summary>
        private static ShoesData GetBarefeetJumpOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = .3f,
                HeelAtkScale = .7f,
                ToeAmpScale = 2.1f,
                ToeAtkScale = .8f,
                ToeDlyScale = .3f,
            };

            ShoesData result = GetBarefeetOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The shared gravel climb scales, applied to the barefoot base.
        /// </summary>
        private static ShoesData GetBarefeetUpstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.175f,
                HeelAtkScale = .812f,
                ToeAmpScale = .11f,
                ToeAtkScale = .73f,
                ToeDlyScale = .095f,
            };

            ShoesData result = GetBarefeetOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The shared gravel descent scales, applied to the barefoot base.
        /// </summary>
        private static ShoesData GetBarefeetDownstairsOnGravel(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.771f,
                HeelAtkScale = .695f,
                ToeAmpScale = .33f,
                ToeAtkScale = .76f,
                ToeDlyScale = .105f,
            };

            ShoesData result = GetBarefeetOnGravelMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }
        #endregion bare
        #endregion

        #region mud
        /// <summary>
        /// Returns a FootstepsMud.InitData instance aligned with the given shoes and movement
        /// </summary>
        public static FootstepsMud.InitData GetFootstepsMudInitData(FootstepsVoice.Movement movement, FootstepsVoice.Shoes shoes, FootstepsBuilderData data)
        {
            // Starts from a default InitData. The shoe method then sets the envelopes and adjusts
            // AmplitudeInDB, Density and Frequency relative to InitData's starting values. The
            // parameters here come in movement-then-shoes order, the reverse of GetSandInitData
            // and GetLeavesInitData.
            FootstepsMud.InitData initData = new FootstepsMud.InitData();
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Bare:
                    GetBarefeetOnMudMovement(initData, data);
                    break;
                case FootstepsVoice.Shoes.Boots:
                    GetBootsOnMudMovement(initData, data);
                    break;
                case FootstepsVoice.Shoes.HighHeels:
                    GetHighHeelsOnMudMovement(initData, data);
                    break;
                case FootstepsVoice.Shoes.Dress:
                    GetDressShoesOnMudMovement(initData, data);
                    break;
                case FootstepsVoice.Shoes.Slippers:
                    GetSlippersOnMudMovement(initData, data);
                    break;
                case FootstepsVoice.Shoes.Sneakers:
                    GetSneakersOnMudMovement(initData, data);
                    break;
                default:
                    GetSneakersOnMudMovement(initData, data); // should never be the case
                    break;
            }
            // The movement adjustments run after the shoe adjustments and rescale them. A movement
            // value with no case keeps the shoe result unchanged.
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    initData.RescaleHeelAttack(0.9f);
                    initData.RescaleToeAttack(1.1f);
                    break;
                case FootstepsVoice.Movement.Run:
                    initData.RescaleHeelAttack(1.1f);
                    initData.RescaleToeAttack(0.9f);
                    // The running envelope factor grows with scuff: 0.85 at Scuff 0 and 0.95 at
                    // Scuff 0.5.
                    initData.RescaleEnvelope(0.85f + 0.2f * data.Scuff);
                    initData.Frequency *= 0.94f;
                    initData.Density *= 0.93f;
                    break;
                case FootstepsVoice.Movement.Jump:
                    initData.RescaleHeelAttack(1.21f);
                    initData.RescaleToeAttack(1.81f);
                    // Slippers get a smaller jump envelope factor than the other shoes. At Scuff
                    // 0.5 it is 1.3 for slippers and 2.05 for the rest.
                    initData.RescaleEnvelope(
                        (0.2f * data.Scuff) + (shoes == FootstepsVoice.Shoes.Slippers ? 1.2f : 1.95f)
                    );
                    initData.Frequency *= 1.4f;
                    initData.Density *= 1.31f;

                    break;
                case FootstepsVoice.Movement.Upstairs:
                    initData.RescaleHeelAttack(1.9f);
                    initData.RescaleToeAttack(0.18f);
                    initData.RescaleEnvelope(0.9975f + 0.2f * data.Scuff);
                    initData.ScaleToeEnvelope(1.1f);
                    initData.ToePitchScale = 0.35f;
                    // This write and the next one to data happen after the shoe branch has already
                    // read data, so they do not change the envelopes built for this InitData.
                    data.Pitch *= 0.9f;
                    // Rounds to the nearest sample. ToeDelaySample 1000 becomes (int)(650.5) =
                    // 650, and the downstairs branch below gives 550.
                    data.ToeDelaySample = (int)(data.ToeDelaySample * 0.65f + .5f);
                    break;
                case FootstepsVoice.Movement.Downstairs:
                    initData.RescaleHeelAttack(1.2f);
                    initData.RescaleToeAttack(0.08f);
                    initData.RescaleEnvelope(0.9875f + 0.2f * data.Scuff);
                    initData.ToePitchScale = 0.45f;
                    data.Pitch *= 0.82f;
                    data.ToeDelaySample = (int)(data.ToeDelaySample * 0.55f + .5f);
                    break;
            }
            return initData;
        }

        /// <summary>
        /// Each shoe method replaces both envelopes. It then adjusts level, density and frequency
        /// relative to whatever InitData held before the call, so calling it twice would stack
        /// those adjustments.
        /// </summary>
        private static void GetSneakersOnMudMovement(FootstepsMud.InitData initData, FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuff2 = data.Scuff * 0.06f;
            float scuff4 = scuff2 * 2.0f;

            initData.HeelEnv = new float[] { 0.0026f, 0.135668f, 0.0045f + scuffScaleForTime, 1.0f, 0.008f + scuffScaleForTime, 0.104422f, 0.019f + scuffScaleForTime, 0.046161f, 0.055f + scuffScaleForTime, 0.0035522f, 0.11f + scuffScaleForTime, 0.0f };
            initData.ToeEnv = new float[] { 0.007f, 0.275156f, 0.011f + scuff2, 1.0f, 0.021f + scuff2, 0.07476f, 0.063f + scuff2, 0.02613f, 0.1135f + scuff4, 0.0006136f, 0.18f + scuff4, 0.0f };
            // Called after HeelEnv and ToeEnv are assigned, so it sees the new sneaker arrays. It
            // also comes before any movement rescale in GetFootstepsMudInitData.
            initData.RescaleEnvelope(0.9f);
            // Adds 9.5 to the existing level, and Density below drops by 50. These are offsets
            // from InitData's starting values, not absolute settings.
            initData.AmplitudeInDB = initData.AmplitudeInDB + 9.5f;
            initData.Density -= 50;
            initData.Frequency *= 1.31f;
        }

        private static void GetDressShoesOnMudMovement(FootstepsMud.InitData initData, FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuffScaleForTime2 = scuffScaleForTime * 2.0f;

            initData.HeelEnv = new float[] { 0.0031f, 0.430055f, 0.0042f + scuffScaleForTime, 1.0f, 0.007f + scuffScaleForTime, 0.153627f, 0.0215f + scuffScaleForTime, 0.036f, 0.06f + scuffScaleForTime, 0.017001f, 0.078f + scuffScaleForTime, 0.0f };
            initData.ToeEnv = new float[] { 0.001f, 0.388462f, 0.0019f + scuffScaleForTime, 1.0f, 0.005f + scuffScaleForTime, 0.098993f, 0.054f + scuffScaleForTime, 0.0182f, 0.07f + scuffScaleForTime2, 0.0081f, 0.115f + scuffScaleForTime2, 0.0f };
            // Dress shoes get the strongest shrink among the mud shoes apart from high heels,
            // 0.72, and a +13 level offset.
            initData.RescaleEnvelope(0.72f);
            initData.AmplitudeInDB = initData.AmplitudeInDB + 13; ;
            initData.Density -= 20;
            initData.Frequency *= 0.99f;
        }

        private static void GetBootsOnMudMovement(FootstepsMud.InitData initData, FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuffScaleForTime2 = scuffScaleForTime * 2.0f;

            initData.HeelEnv = new float[] { 0.002f, 0.378777f, 0.0035f + scuffScaleForTime, 1.0f, 0.0055f + scuffScaleForTime, 0.25437f, 0.01f + scuffScaleForTime, 0.023798f, 0.065f + scuffScaleForTime, 0.0118691f, 0.083f + scuffScaleForTime, 0.0f };
            initData.ToeEnv = new float[] { 0.0014f, 0.221964f, 0.003f + scuffScaleForTime, 1.0f, 0.005f + scuffScaleForTime, 0.227272f, 0.0085f + scuffScaleForTime, 0.042363f, 0.065f + scuffScaleForTime2, 0.016163f, 0.092f + scuffScaleForTime2, 0.0f };
            // Boots enlarge the envelope by 1.187. They also get the largest level offset among
            // the mud shoes, +14.5, and add 99 to Density.
            initData.RescaleEnvelope(1.187f);
            initData.AmplitudeInDB = initData.AmplitudeInDB + 14.5f;
            initData.Density = initData.Density + 99;
            initData.Frequency *= 0.8f;
        }

        private static void GetHighHeelsOnMudMovement(FootstepsMud.InitData initData, FootstepsBuilderData data)
        {
            float scuff = data.Scuff * 0.02f;
            float scuff2 = scuff * 2.0f;

            // The high-heel heel envelope's largest level is 1.1 and the toe's 0.99, and both
            // tails end later than in the shoe envelopes built elsewhere in this file.
            initData.HeelEnv = new float[] { 0.004f, 0.1061485f, 0.005f + scuff, 1.1f, 0.0065f + scuff, 0.19276f, 0.0135f + scuff, 0.01425f, 0.057f + scuff, 0.004557f, 0.1273f + scuff, 0.0f };
            initData.ToeEnv = new float[] { 0.003f, 0.34954f, 0.0042f + scuff, 0.99f, 0.0059f + scuff, 0.206316f, 0.0309f + scuff, 0.025286f, 0.069f + scuff2, 0.00386f, 0.1298f + scuff2, 0.0f };
            // High heels get the smallest shrink factor among the mud shoes, 0.6182, and scale
            // Density by 1.199 instead of offsetting it.
            initData.RescaleEnvelope(0.6182f);
            initData.AmplitudeInDB = initData.AmplitudeInDB + 12f; ;
            initData.Density *= 1.199f;
            initData.Frequency *= 0.95f;
        }

        private static void GetSlippersOnMudMovement(FootstepsMud.InitData initData, FootstepsBuilderData data)
        {
            float scuff = data.Scuff;
            float scuff2 = data.Scuff * 0.01f;
            float scuff4 = scuff2 * 2.0f;

            initData.HeelEnv = new float[] { 0.0094f, 0.18f, 0.0125f + scuff2, 1f, 0.0145f + scuff2, 0.243627f, 0.016f + scuff2, 0.00236f, 0.0325f + scuff2, 0.00017001f, 0.06f + scuff2, 0.0f };
            // The slipper toe envelope peaks at only 0.1, so the toe is about a tenth of the
            // heel's level before any other scaling.
            initData.ToeEnv = new float[] { 0.032f, 0.088462f, 0.039f + scuff2, 0.1f, 0.044f + scuff2, 0.013898993f, 0.115f + scuff2, 0.011582f, 0.2f + scuff4, 0.009281f, 0.26f + scuff4, 0.0f };
            initData.RescaleEnvelope(1.182f);
            initData.AmplitudeInDB = initData.AmplitudeInDB + 7.5f;
            // Slippers add the most density among the mud shoes, +120, and lower Frequency by 15
            // percent.
            initData.Density += 120;
            initData.Frequency *= 0.85f;
        }

        private static void GetBarefeetOnMudMovement(FootstepsMud.InitData initData, FootstepsBuilderData data)
        {
            float scuff = data.Scuff * 0.016f;
            float scuff2 = data.Scuff * 0.036f;
            float scuff4 = scuff2 * 2.0f;

            initData.HeelEnv = new float[] { 0.009432f, 0.012529f, 0.01232258f + scuff, 1.15f, 0.018f + scuff, 0.2195693f, 0.045f + scuff, 0.069784f, 0.06f + scuff, 0.01072f, 0.1f + scuff, 0.0f };
            // The toe envelope's largest level is 2.39, more than twice the heel's 1.15.
            initData.ToeEnv = new float[] { 0.005032f, 0.52529f, 0.01532258f + scuff2, 2.39f, 0.021f + scuff2, 0.155693f, 0.165f + scuff2, 0.039784f, 0.178f + scuff4, 0.01072f, 0.26f + scuff4, 0.0f };
            initData.RescaleEnvelope(0.95f);
            // Bare feet are the only mud case that lowers the level, by 12, while scaling Density
            // by 1.078.
            initData.AmplitudeInDB = initData.AmplitudeInDB - 12f;
            initData.Density *= 1.078f;
            initData.Frequency *= 0.8f;
        }
        #endregion

        #region wood
        /// <summary>
        /// Shoe switch for wood. Each shoe has a one-argument base builder and a two-argument
        /// movement dispatcher sharing a name.
        /// </summary>
        private static ShoesData GetWood(FootstepsVoice.Shoes shoes,
            FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Sneakers:
                    return GetSneakersOnWoodMovement(movement, data);
                case FootstepsVoice.Shoes.Dress:
                    return GetDressShoesOnWoodMovement(movement, data);
                case FootstepsVoice.Shoes.Boots:
                    return GetBootsOnWoodMovement(movement, data);
                case FootstepsVoice.Shoes.HighHeels:
                    return GetHighHeelsOnWoodMovement(movement, data);
                case FootstepsVoice.Shoes.Slippers:
                    return GetSlippersOnWoodMovement(movement, data);
                case FootstepsVoice.Shoes.Bare:
                    return GetBarefeetOnWoodMovement(movement, data);
                default:
                    return GetSneakersOnWoodMovement(movement, data);

            }
        }

        /// <summary>
        /// Wood sneaker base data. It uses low-pass filters with high Q values that scuff lowers
        /// sharply, and a heel amplitude driven by a speed term.
        /// </summary>
        private static ShoesData GetSneakersOnWoodMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuff2 = data.Scuff * 0.06f;
            float scuff4 = scuff2 * 2f;
            float speedScale = 1f - data.Scuff;
            float scuffScaleForFreq = data.Scuff * data.Scuff;
            // Pitch 1 gives 230.
            float heelFc = 110 + 120 * data.Pitch;
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0020f, 0.135668f, 0.005f + scuffScaleForTime, 1.0f, 0.008f + scuffScaleForTime, 0.104422f, 0.039f + scuffScaleForTime, 0.046161f, 0.075f + scuffScaleForTime, 0.0035522f, 0.13f + scuffScaleForTime, 0.0f };
            temp.ToeEnv = new float[] { 0.0038f, 0.275156f, 0.015f + scuff2, 1.0f, 0.021f + scuff2, 0.27476f, 0.083f + scuff2, 0.02613f, 0.1335f + scuff4, 0.0006136f, 0.2f + scuff4, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // Scuff shrinks the heel amplitude through speedScale. At Pitch 1 it is (1 + 3.2) =
            // 4.2 at Scuff 0 and 1 at Scuff 1.
            temp.HeelAmp = (1f + speedScale*3.2f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            // The heel Q is about 7.84 at Scuff 0 and Pitch 1, and about 2.74 at Scuff 1.
            temp.HeelQ = 5.937f - data.Scuff * 5.093f + 1.9f * data.Pitch;
            temp.ToeAmp = 0.4835f / data.Pitch;
            // The toe cutoff barely follows Pitch: 185 at Pitch 1 and 195 at Pitch 2.
            temp.ToeFc = 175 + 10f * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            // The toe Q falls with Scuff squared: 8.05 at Scuff 0 and Pitch 1, and 3.84 at Scuff
            // 1.
            temp.ToeQ = 6.05f - scuffScaleForFreq * 4.21f + 2f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Wood dress-shoe base data. Its Q values start even higher than the wood sneaker ones and
        /// drop further with scuff.
        /// </summary>
        private static ShoesData GetDressShoesOnWoodMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime2 = data.Scuff * 0.03f;
            // The envelopes use this 0.06 × Scuff offset, and twice it on the last two toe points.
            float scuffScaleForTime = data.Scuff * 0.06f;
            float scuff2 = scuffScaleForTime * 2f;
            float speedScale = 1f - data.Scuff;
            float scuffScaleForFreq  = data.Scuff * data.Scuff;
            float heelFc = 130 + 95 * data.Pitch;
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.003f, 0.430055f, 0.0045f + scuffScaleForTime, 1f, 0.007f + scuffScaleForTime, 0.153627f, 0.0315f + scuffScaleForTime, 0.036f, 0.09f + scuffScaleForTime, 0.0190010f, 0.13f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.001f, 0.388462f, 0.002f + scuffScaleForTime, 1.0f, 0.008f + scuffScaleForTime, 0.098993f, 0.084f + scuffScaleForTime, 0.0182f, 0.115f + scuff2, 0.0081f, 0.135f + scuff2, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // At Pitch 1 the heel amplitude is 4 at Scuff 0 and 1 at Scuff 1.
            temp.HeelAmp = (1f + speedScale*3f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            // At Pitch 1 the heel Q is 11.837 at Scuff 0 and about 2.13 at Scuff 1.
            temp.HeelQ = 9.937f - data.Scuff * 9.7093f + 1.9f * data.Pitch;
            // The toe amplitude falls with both Pitch and SpeedScale: 0.85 at 1 and 1, and 0.425
            // if either is 2.
            temp.ToeAmp = 0.85f / data.Pitch / data.SpeedScale;
            temp.ToeFc = 60 + 110f * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            // At Pitch 1 the toe Q is 10.55 at Scuff 0 and about 2.36 at Scuff 1.
            temp.ToeQ = 8.55f - scuffScaleForFreq * 8.193f + 2f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Wood boot base data. Scuff is not read anywhere here, so only Pitch, SpeedScale and
        /// ToeDelaySample change the result.
        /// </summary>
        private static ShoesData GetBootsOnWoodMovement(FootstepsBuilderData data)
        {
            float heelFc = 113 + 100 * data.Pitch;
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0009f, 0.211506f, 0.0035f, 1.0f, 0.0055f, 0.185437f, 0.026f, 0.05798f, 0.108f, 0.0010691f, 0.21f, 0.0f };
            temp.ToeEnv = new float[] { 0.009f, 0.17964f, 0.0106f, 1f, 0.0238f, 0.1272f, 0.0595f, 0.018363f, 0.121f, 0.006163f, 0.19f, 0f };
            // The toe delay is a fixed tenth of the input, rounded. ToeDelaySample 1000 becomes
            // (int)(100.5) = 100 at any Scuff.
            temp.ToeDly = (int)(data.ToeDelaySample * (0.1f) + 0.5f);
            // Both amplitudes are divided by Pitch and SpeedScale. At 1 and 1 the heel is 2.3 and
            // the toe 0.953.
            temp.HeelAmp = 2.3f / data.Pitch / data.SpeedScale;
            temp.HeelFc = heelFc;
            temp.ModFreq = 0.0f; ;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 5.98f + 0.6f * data.Pitch;
            temp.ToeAmp = 0.953f / data.Pitch / data.SpeedScale;
            // The toe cutoff sits 1.2 percent above the heel's: 215.556 at Pitch 1.
            temp.ToeFc = heelFc * 1.012f;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 6.9f + 0.4f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Wood high-heel base data. Scuff fades the heel out completely while making the toe
        /// louder.
        /// </summary>
        private static ShoesData GetHighHeelsOnWoodMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuffScaleForTime2 = scuffScaleForTime * 2f;
            float speedScale = 1f - data.Scuff;
            float scuffScaleForGain = data.Scuff;
            float scuffScaleForFreq = data.Scuff;
            // Pitch 1 gives 310.
            float heelFc = 85 + 225 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.001f, 0.161485f, 0.003f + scuffScaleForTime, 1f, 0.008f + scuffScaleForTime, 0.081766f, 0.0515f + scuffScaleForTime, 0.01325f, 0.127f + scuffScaleForTime, 0.003557f, 0.13f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.0013f, 0.404954f, 0.003f + scuffScaleForTime, 1f, 0.006f + scuffScaleForTime, 0.144316f, 0.089f + scuffScaleForTime, 0.014286f, 0.113f + scuffScaleForTime2, 0.00286f, 0.15f + scuffScaleForTime2, 0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude is 3 / Pitch at Scuff 0 and 0 at Scuff 1.
            temp.HeelAmp = (3f - scuffScaleForGain * 3f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 7f - data.Scuff * 1.215f + 1.4f * data.Pitch;
            // The toe amplitude rises with scuff, from 0.3 to 1.1 at Pitch 1 and SpeedScale 1.
            temp.ToeAmp = (0.3f + data.Scuff * 0.8f) / data.Pitch / data.SpeedScale;
            temp.ToeFc = 70 + 165f * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            // At Pitch 1 the toe Q is 6.7 at Scuff 0 and about 5.24 at Scuff 1.
            temp.ToeQ = 5f - data.Scuff * 1.465f + 1.7f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Wood slipper base data. The envelopes climb far above 1, the heel filter carries a fixed
        /// gain, the toe uses a band-pass filter, and ModDepth is nonzero.
        /// </summary>
        private static ShoesData GetSlippersOnWoodMovement(FootstepsBuilderData data)
        {
            // This offset is 0.23 even at Scuff 0 and 0.53 at Scuff 1. The breakpoint offsets
            // below take 3 percent of it, and 6 percent for the last two toe points.
            float scuffScaleForTime = data.Scuff * 0.3f + 0.23f;
            float scuffScale2 = scuffScaleForTime * 0.03f;
            float scuffScale4 = scuffScale2 * 2f;
            // At Scuff 0 this is 0.77, giving a delay factor of 0.793, so ToeDelaySample 1000
            // becomes 793.
            float speedScale = 1f - scuffScaleForTime;
            float scuffScaleForFreq = data.Scuff * data.Scuff;

            float heelFc = 90 + 60 * data.Pitch;
            ShoesData temp = new ShoesData();
            // The heel envelope's largest level is 9 and the toe's below is 3, much higher than
            // the peak of 1 used by most envelopes in this file.
            temp.HeelEnv = new float[] { 0.003f, 0.924f, 0.0045f + scuffScale2, 9f, 0.007f + scuffScale2, 1.1f, 0.08f + scuffScale2, 0.450f, 0.183f + scuffScale2, 0.0051f, 0.215f + scuffScale2, 0f };
            temp.ToeEnv = new float[] { 0.032f, 0.26f, 0.039f + scuffScale2, 3.0f, 0.044f + scuffScale2, 1.0f, 0.115f + scuffScale2, 0.345f, 0.15f + scuffScale4, 0.306f, 0.256f + scuffScale4, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.9f + 0.1f) + 0.5f);
            // The heel amplitude is 0.79 × 0.77 ≈ 0.608 at Scuff 0 and about 0.371 at Scuff 1.
            temp.HeelAmp = 0.79f - scuffScaleForTime * 0.79f;
            // Scuff raises the heel cutoff. At Pitch 1, heelFc 150 becomes 184.5 at Scuff 0 and
            // 229.5 at Scuff 1.
            temp.HeelFc = heelFc * (scuffScaleForTime + 1.0f);
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelGain = -42f;
            // At Scuff 0 the heel Q is about 3.29 and the toe Q below about 3.75. At Scuff 1 they
            // fall to about 2.36 and 2.64.
            temp.HeelQ = 4f - 3.1f * scuffScaleForTime;
            temp.ToeAmp = 1.65f;
            // At Pitch 1 the band-pass toe centre is 13.5 + 10 = 23.5.
            temp.ToeFc = heelFc * 0.09f + 10 * data.Pitch;
            temp.ToeType = Biquad.Type.Bandpass;
            temp.ToeQ = 4.6f - 3.7f * scuffScaleForTime; 
            temp.ModOffset = 1.0f;
            temp.ModDepth = 0.43f;
            return temp;
        }

        /// <summary>
        /// Wood barefoot base data. Scuff is not read. The local scuff is fixed at 1, so the toe
        /// delay factor is 1, and ToeDelaySample 1000 stays 1000 after rounding.
        /// </summary>
        private static ShoesData GetBarefeetOnWoodMovement(FootstepsBuilderData data)
        {
            float scuff = 1f;

            float heelFc = 135 + 110 * data.Pitch;
            ShoesData temp = new ShoesData();

            // The heel envelope's largest level is 4.7 and the toe's below is 1.4. The breakpoints
            // are fixed numbers.
            temp.HeelEnv = new float[] { 0.009432f, 0.008529f, 0.01032258f, 4.7f, 0.018f, 0.155693f, 0.045f, 0.039784f, 0.060f, 0.01072f, 0.1f, 0.0f };
            temp.ToeEnv = new float[] { 0.005032f, 0.52529f, 0.01032258f, 1.4f, 0.018f, 0.155693f, 0.135f, 0.039784f, 0.168f, 0.01072f, 0.25f, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (scuff * 0.9f + 0.1f) + 0.5f);
            // The amplitudes and filter settings that follow are constants, except the cutoff and
            // ModFreq, which come from heelFc: 245 and 85.75 at Pitch 1.
            temp.HeelAmp = 3.975f ;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Highshelf;
            temp.HeelGain = -43f;
            temp.HeelQ = 9.04f;
            temp.ToeAmp = 0.3f;
            temp.ToeFc = 106.6f;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 3.16f;
            temp.ModFreq = heelFc * 0.35f;
            temp.ModOffset = 1.0f;
            temp.ModDepth = 0.4f;
            return temp;

        }
        #region sneakers
        /// <summary>
        /// Movement dispatcher for sneakers on wood. Each case feeds the one-argument
        /// GetSneakersOnWoodMovement base.
        /// </summary>
        private static ShoesData GetSneakersOnWoodMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSneakersWalkingOnWood(data);
                case FootstepsVoice.Movement.Run:
                    return GetSneakersRunningOnWood(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSneakersJumpOnWood(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSneakersUpstairsOnWood(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSneakersDownstairsOnWood(data);
                default:
                    return GetSneakersWalkingOnWood(data);
            }
        }

        /// <summary>
        /// The standard walk of amplitude scales 2 and other set scales at 1, applied to the wood
        /// sneaker base.
        /// </summary>
        private static ShoesData GetSneakersWalkingOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetSneakersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The wood run sets a heel amplitude scale of 4.226 and ToeQScale 0.7, the only Q field it
        /// sets. ToeDlyScale is 0.2.
        /// </summary>
        private static ShoesData GetSneakersRunningOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                 HeelAmpScale=4.226f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=.94f , 
                ToeAtkScale=1.2f , 
                ToeDlyScale=.2f,
                ToeQScale=.7f,
            };

            ShoesData result = GetSneakersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The wood jump sets ToeAmpScale 9.4 and ToeDlyScale 0.45. ToeQScale is 6 only when
        /// data.Shoes is Slippers and 1 otherwise.
        /// </summary>
        private static ShoesData GetSneakersJumpOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.88f , 
                HeelAtkScale=1f , 
                ToeAmpScale=9.4f , 
                ToeAtkScale=1f ,
                ToeDlyScale = .45f,
                ToeQScale=data.Shoes== FootstepsVoice.Shoes.Slippers?6f:1f ,
            };

            ShoesData result = GetSneakersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The wood climb has a heel amplitude scale of 3.5 and a ToeDlyScale of 0.1. Both toe
        /// scales are near 1.
        /// </summary>
        private static ShoesData GetSneakersUpstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= 3.5f , 
                HeelAtkScale= 1.012f , 
                ToeAmpScale= 1.02f , 
                ToeAtkScale=  1.23f , 
                ToeDlyScale= .1f,
            };

            ShoesData result = GetSneakersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent has the smallest ToeDlyScale in this group, 0.08, and a heel amplitude scale
        /// of 3.42.
        /// </summary>
        private static ShoesData GetSneakersDownstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= 3.42f , 
                HeelAtkScale= .895f , 
                 ToeAmpScale= 1.46f , 
                 ToeAtkScale= 1.26f , 
                ToeDlyScale= .08f,
            };

            ShoesData result = GetSneakersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }
        #endregion sneakers


        #region high_heels
        /// <summary>
        /// Movement dispatcher for high heels on wood. Each case feeds the one-argument
        /// GetHighHeelsOnWoodMovement base.
        /// </summary>
        private static ShoesData GetHighHeelsOnWoodMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetHighHeelsWalkingOnWood(data);
                case FootstepsVoice.Movement.Run:
                    return GetHighHeelsRunningOnWood(data);
                case FootstepsVoice.Movement.Jump:
                    return GetHighHeelsJumpOnWood(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetHighHeelsUpstairsOnWood(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetHighHeelsDownstairsOnWood(data);
                default:
                    return GetHighHeelsWalkingOnWood(data);
            }
        }

        /// <summary>
        /// The standard walking scales, applied to the wood high-heel base.
        /// </summary>
        private static ShoesData GetHighHeelsWalkingOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetHighHeelsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same run values as sneakers on wood, including ToeQScale 0.7.
        /// </summary>
        private static ShoesData GetHighHeelsRunningOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 4.226f, 
                HeelAtkScale = .7f, 
                ToeAmpScale = .94f,
                ToeAtkScale = 1.2f,
                ToeDlyScale = .2f,
                ToeQScale = .7f,
            };

            ShoesData result = GetHighHeelsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The same jump values as sneakers on wood. ToeQScale again depends on whether data.Shoes
        /// is Slippers.
        /// </summary>
        private static ShoesData GetHighHeelsJumpOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.88f, 
                HeelAtkScale = 1f, 
                ToeAmpScale = 9.4f, 
                ToeAtkScale = 1f, 
                ToeDlyScale = .45f,
                ToeQScale = data.Shoes== FootstepsVoice.Shoes.Slippers ? 6f: 1f,
            };

            ShoesData result = GetHighHeelsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Matches the sneaker climb on wood except for the heel amplitude scale, which is 2.5
        /// instead of 3.5.
        /// </summary>
        private static ShoesData GetHighHeelsUpstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2.5f, 
                HeelAtkScale = 1.012f, 
                ToeAmpScale = 1.02f, 
                ToeAtkScale = 1.23f, 
                ToeDlyScale = .1f,
            };

            ShoesData result = GetHighHeelsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same descent values as sneakers on wood.
        /// </summary>
        private static ShoesData GetHighHeelsDownstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 3.42f, 
                HeelAtkScale = .895f,
                ToeAmpScale = 1.46f, 
                ToeAtkScale = 1.26f, 
                ToeDlyScale = .08f,
            
                      
            };

            ShoesData result = GetHighHeelsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion high_heels


        #region boots
        /// <summary>
        /// Movement dispatcher for boots on wood. Each case feeds the one-argument
        /// GetBootsOnWoodMovement base.
        /// </summary>
        private static ShoesData GetBootsOnWoodMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBootsWalkingOnWood(data);
                case FootstepsVoice.Movement.Run:
                    return GetBootsRunningOnWood(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBootsJumpOnWood(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBootsUpstairsOnWood(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBootsDownstairsOnWood(data);
                default:
                    return GetBootsWalkingOnWood(data);
            }
        }

        /// <summary>
        /// The standard walking scales, applied to the Scuff-independent boot base.
        /// </summary>
        private static ShoesData GetBootsWalkingOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetBootsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same run values as sneakers on wood.
        /// </summary>
        private static ShoesData GetBootsRunningOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                  HeelAmpScale=4.226f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=.94f , 
                ToeAtkScale=1.2f , 
                ToeDlyScale=.2f,
                ToeQScale=.7f,

            };

            ShoesData result = GetBootsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The heel and toe amplitude scales are exactly twice the sneaker jump's: 3.76 against
        /// 1.88, and 18.8 against 9.4. ToeAmpScale 18.8 is the largest amplitude scale in the file.
        /// </summary>
        private static ShoesData GetBootsJumpOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=3.76f , 
                HeelAtkScale=1f , 
                ToeAmpScale=18.8f , 
                ToeAtkScale=1f , 
                ToeDlyScale=.45f,
                ToeQScale=data.Shoes== FootstepsVoice.Shoes.Slippers?6f : 1f,
            };

            ShoesData result = GetBootsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Again twice the sneaker climb's amplitude scales, 7 and 2.04, with the same attack and
        /// delay scales.
        /// </summary>
        private static ShoesData GetBootsUpstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=7f , 
                HeelAtkScale=1.012f , 
                ToeAmpScale=2.04f , 
                ToeAtkScale=1.23f , 
                ToeDlyScale=.1f,
            };

            ShoesData result = GetBootsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Twice the sneaker descent's amplitude scales, 6.84 and 2.92, with the same attack and
        /// delay scales.
        /// </summary>
        private static ShoesData GetBootsDownstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=6.84f , 
                HeelAtkScale=.895f , 
                ToeAmpScale=2.92f , 
                ToeAtkScale=1.26f , 
                ToeDlyScale=.08f,
            };

            ShoesData result = GetBootsOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion boots
        #region dress
        /// <summary>
        /// Movement dispatcher for dress shoes on wood. Each case feeds the one-argument
        /// GetDressShoesOnWoodMovement base.
        /// </summary>
        private static ShoesData GetDressShoesOnWoodMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetDressShoesWalkingOnWood(data);
                case FootstepsVoice.Movement.Run:
                    return GetDressShoesRunningOnWood(data);
                case FootstepsVoice.Movement.Jump:
                    return GetDressShoesJumpOnWood(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetDressShoesUpstairsOnWood(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetDressShoesDownstairsOnWood(data);
                default:
                    return GetDressShoesWalkingOnWood(data);
            }
        }

        /// <summary>
        /// The standard walking scales, applied to the wood dress-shoe base.
        /// </summary>
        private static ShoesData GetDressShoesWalkingOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 2f,
                HeelAtkScale = 1f,
                ToeAmpScale = 2f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetDressShoesOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same run values as sneakers on wood.
        /// </summary>
        private static ShoesData GetDressShoesRunningOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                  HeelAmpScale=4.226f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=.94f , 
                ToeAtkScale=1.2f , 
                ToeDlyScale=.2f,
                ToeQScale=.7f,

            };

            ShoesData result = GetDressShoesOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The same jump values as sneakers on wood, including the data.Shoes check for ToeQScale.
        /// </summary>
        private static ShoesData GetDressShoesJumpOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.88f , 
                HeelAtkScale=1f , 
                ToeAmpScale=9.4f , 
                ToeAtkScale=1f , 
                ToeDlyScale=.45f,
                ToeQScale=data.Shoes== FootstepsVoice.Shoes.Slippers?6f : 1f,
            };

            ShoesData result = GetDressShoesOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The climb matches the high heels on wood, with heel amplitude scale 2.5.
        /// </summary>
        private static ShoesData GetDressShoesUpstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=2.5f , 
                HeelAtkScale=1.012f , 
                ToeAmpScale=1.02f , 
                ToeAtkScale=1.23f , 
                ToeDlyScale=.1f,
            };

            ShoesData result = GetDressShoesOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same descent values as sneakers and high heels on wood.
        /// </summary>
        private static ShoesData GetDressShoesDownstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=3.42f , 
                HeelAtkScale=.895f , 
                ToeAmpScale=1.46f , 
                ToeAtkScale=1.26f , 
                ToeDlyScale=.08f,
    
            };

            ShoesData result = GetDressShoesOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion dress
        #region slippers
        /// <summary>
        /// Movement dispatcher for slippers on wood. Each case feeds the one-argument
        /// GetSlippersOnWoodMovement base.
        /// </summary>
        private static ShoesData GetSlippersOnWoodMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSlippersWalkingOnWood(data);
                case FootstepsVoice.Movement.Run:
                    return GetSlippersRunningOnWood(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSlippersJumpOnWood(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSlippersUpstairsOnWood(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSlippersDownstairsOnWood(data);
                default:
                    return GetSlippersWalkingOnWood(data);
            }
        }

        /// <summary>
        /// The slipper walk on wood departs from the standard walk. It uses a heel amplitude scale
        /// of 1.77, a toe amplitude scale of 1.3, attack scales below 1 and ToeDlyScale 0.7.
        /// </summary>
        private static ShoesData GetSlippersWalkingOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1.77f,
                HeelAtkScale = .9f,
                ToeAmpScale = 1.3f,
                ToeAtkScale = .8f,
                ToeDlyScale = .7f,
            };

            ShoesData result = GetSlippersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
          
            return result;
        }

        /// <summary>
        /// The slipper run lowers the amplitude scales to 2.226 and 0.64. It keeps the wood run's
        /// attack, delay and ToeQScale values.
        /// </summary>
        private static ShoesData GetSlippersRunningOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                 HeelAmpScale=2.226f , 
                HeelAtkScale = .7f,
                ToeAmpScale = .64f,
                ToeAtkScale = 1.2f,
                ToeDlyScale = .2f,
                ToeQScale = .7f,

            };

            ShoesData result = GetSlippersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// On this path ToeQScale is 6 whenever data.Shoes is Slippers. The amplitude scales are
        /// lower than the sneaker jump's, at 1.3 and 3.4.
        /// </summary>
        private static ShoesData GetSlippersJumpOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.3f , 
                HeelAtkScale=1f , 
                ToeAmpScale=3.4f , 
                ToeAtkScale=1f , 
                ToeDlyScale=.45f,
                ToeQScale=data.Shoes== FootstepsVoice.Shoes.Slippers?6f : 1f,

            };

            ShoesData result = GetSlippersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The slipper climb keeps the wood attack and delay scales but sets ToeAmpScale 0.5 and
        /// HeelAmpScale 1.4.
        /// </summary>
        private static ShoesData GetSlippersUpstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.4f , 
                HeelAtkScale=1.012f , 
                ToeAmpScale=.5f , 
                ToeAtkScale=1.23f , 
                 ToeDlyScale=.1f,
            };

            ShoesData result = GetSlippersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The slipper descent uses heel and toe amplitude scales of 1.7 and 0.84 with the wood
        /// descent's delay scale of 0.08.
        /// </summary>
        private static ShoesData GetSlippersDownstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.7f , 
                HeelAtkScale=.895f , 
                ToeAmpScale=.84f , 
                ToeAtkScale=1.26f , 
                ToeDlyScale=.08f,

            };

            ShoesData result = GetSlippersOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion slippers
        #region bare
        /// <summary>
        /// Movement dispatcher for bare feet on wood. Each case feeds the one-argument
        /// GetBarefeetOnWoodMovement base.
        /// </summary>
        private static ShoesData GetBarefeetOnWoodMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBarefeetWalkingOnWood(data);
                case FootstepsVoice.Movement.Run:
                    return GetBarefeetRunningOnWood(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBarefeetJumpOnWood(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBarefeetUpstairsOnWood(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBarefeetDownstairsOnWood(data);
                default:
                    return GetBarefeetWalkingOnWood(data);
            }
        }

        private static ShoesData GetBarefeetWalkingOnWood(FootstepsBuilderData data)
        {
            // The frequency scales below depend on data.Mass through this term. Mass 0 gives 0.2,
            // so HeelFreqScale is 1.05 and ToeFreqScale 1.15. Mass 1 gives 0.1, so they are 0.95
            // and 1.05.
            float weight = 0.2f / (data.Mass + 1);

            
            // The barefoot walk uses large amplitude scales, 4.4 and 5.4, and attack scales near
            // 1.
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 4.4f, 
                HeelAtkScale= .99f, 
                HeelFreqScale= .85f + weight, 
                ToeAmpScale= 5.4f, 
                ToeAtkScale=1.01f, 
                ToeFreqScale= .95f + weight, 
                ToeDlyScale=1f,
            };

            ShoesData result = GetBarefeetOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }

        /// <summary>
        /// The same values as the sneaker run on wood, applied to the barefoot base.
        /// </summary>
        private static ShoesData GetBarefeetRunningOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                 HeelAmpScale=4.226f , 
                HeelAtkScale = .7f,
                ToeAmpScale = .94f,
                ToeAtkScale = 1.2f,
               
                ToeDlyScale = .2f,
                ToeQScale = .7f,

            };

            ShoesData result = GetBarefeetOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The same amplitude, attack and delay scales as the sneaker jump on wood. Here ToeQScale
        /// is 6 when data.Shoes holds the enum's default value and 1 otherwise.
        /// </summary>
        private static ShoesData GetBarefeetJumpOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.88f , 
                HeelAtkScale=1f , 
                ToeAmpScale=9.4f , 
                ToeAtkScale=1f , 
                ToeDlyScale=.45f,
                ToeQScale=data.Shoes== default(FootstepsVoice.Shoes)?6f : 1f,

            };

            ShoesData result = GetBarefeetOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The climb adds frequency scales of 1.2 and 1.08 to the wood climb values used by high
        /// heels and dress shoes.
        /// </summary>
        private static ShoesData GetBarefeetUpstairsOnWood(FootstepsBuilderData data)
        {
            
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=2.5f , 
                HeelAtkScale=1.012f , 
                 HeelFreqScale= 1.2f, 
                ToeAmpScale=1.02f , 
                 ToeAtkScale=1.23f,
                 ToeFreqScale= 1.08f, 
                ToeDlyScale=.1f,
            };

            ShoesData result = GetBarefeetOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The descent lowers the frequency scales to 0.8 and 0.7 and sets a heel amplitude scale
        /// of 2.42.
        /// </summary>
        private static ShoesData GetBarefeetDownstairsOnWood(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=2.42f , 
                HeelAtkScale=.895f , 
                  HeelFreqScale= .8f, 
                ToeAmpScale=1.46f , 
                ToeAtkScale=1.26f , 
                  ToeFreqScale= .7f, 
                ToeDlyScale=.08f,

            };

            ShoesData result = GetBarefeetOnWoodMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }
        #endregion bare

        #endregion

        #region metal

        /// <summary>
        /// Shoe switch for metal. Each shoe has a one-argument base builder and a two-argument
        /// movement dispatcher sharing a name.
        /// </summary>
        private static ShoesData GetMetal(
            FootstepsVoice.Shoes shoes, 
            FootstepsVoice.Movement movement, 
            FootstepsBuilderData data)
        {
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Sneakers:
                    return GetSneakersOnMetalMovement(movement, data);
                case FootstepsVoice.Shoes.Dress:
                    return GetDressShoesOnMetalMovement(movement, data);
                case FootstepsVoice.Shoes.Boots:
                    return GetBootsOnMetalMovement(movement, data);
                case FootstepsVoice.Shoes.HighHeels:
                    return GetHighHeelsOnMetalMovement(movement, data);
                case FootstepsVoice.Shoes.Slippers:
                    return GetSlippersOnMetalMovement(movement, data);
                case FootstepsVoice.Shoes.Bare:
                    return GetBarefeetOnMetalMovement(movement, data);
                default:
                    return GetSneakersOnMetalMovement(movement, data);
            }
        }

        /// <summary>
        /// Metal sneaker base data. Every envelope breakpoint has its own weight on scuff, and the
        /// toe envelope's levels depend on SpeedScale.
        /// </summary>
        private static ShoesData GetSneakersOnMetalMovement(FootstepsBuilderData data)
        {
            // Scuff is scaled to 0.23 here. This value feeds the breakpoint weights, the
            // amplitudes and the quadratic frequency term below.
            float scuffScaleForTime = data.Scuff * 0.23f;
            float speedScale = 0.23f - scuffScaleForTime;
            float scuffScaleForFreq = scuffScaleForTime * scuffScaleForTime;
            float heelFc = 160 + 100 * data.Pitch;
            ShoesData temp = new ShoesData();
            // Each breakpoint adds its own fraction of scuffScaleForTime, and the peak level 1.5 −
            // 0.5 × scuffScaleForTime drops slightly as scuff grows.
            temp.HeelEnv = new float[] 
            { 
                0.014f, 0.01f, 
                0.0152f + scuffScaleForTime * 0.01f, 1.5f - scuffScaleForTime * 0.5f,
                0.018f + scuffScaleForTime * 0.015f, 0.25f ,
                0.041f + scuffScaleForTime * 0.03f, 0.002f,
                0.077f + scuffScaleForTime * 0.01f, 0.00095f,
                0.1f +scuffScaleForTime * 0.04f, 0.0f 
            };
            // Two level slots follow SpeedScale. The peak is 0.025 + 0.181 × SpeedScale, which is
            // 0.206 at SpeedScale 1.
            temp.ToeEnv = new float[] 
            {
                0.002f, 0.001f,
                0.0032f, 0.025f + 0.181f * data.SpeedScale,
                0.007f + scuffScaleForTime * 0.004f, 0.0025f + 0.0035f * data.SpeedScale,
                0.012f + scuffScaleForTime * 0.008f, 0.03075f,
                0.021f + scuffScaleForTime * 0.04f, 0.0125f,
                0.16f + scuffScaleForTime * 0.04f, 0.0f 
            };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.3f + 0.7f) + 0.5f);
            // At Pitch 1 the heel amplitude is 4 at Scuff 0 and 3.08 at Scuff 1.
            temp.HeelAmp = (4f - scuffScaleForTime * 4f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 1.67f - scuffScaleForTime * 0.5093f + 0.4f * data.Pitch;
            // The toe amplitude is divided by both Pitch and SpeedScale. The scuff term is squared
            // and at most 0.0529, so it changes little.
            temp.ToeAmp = (1.0867f - scuffScaleForFreq * 0.63f) / data.Pitch / data.SpeedScale;
            temp.ToeFc = (155f * scuffScaleForFreq + 120f) * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 1.45f - scuffScaleForFreq * 0.73f + 0.4f * data.Pitch;
            // Pitch 1 gives heelFc 260 and ModFreq 117. ModDepth is 0.
            temp.ModFreq = heelFc * 0.45f;
            temp.ModOffset = 1f;
            temp.ModDepth = 0f;

            return temp;
        }

        /// <summary>
        /// Metal dress-shoe base data. The heel fades fully with scuff, and the toe cutoff rises
        /// with it.
        /// </summary>
        private static ShoesData GetDressShoesOnMetalMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.003f;
            float scuff2 = scuffScaleForTime * 2f;
            float speedScale = 1f - data.Scuff * 0.2f;
            float heelFc = 106 + 107 * data.Pitch;

            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0031f, 0.430055f, 0.0042f + scuffScaleForTime, 1f, 0.007f + scuffScaleForTime, 0.173627f, 0.0215f + scuffScaleForTime, 0.046f, 0.06f + scuffScaleForTime, 0.017001f, 0.1098f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.0020f, 0.388462f, 0.0039f + scuffScaleForTime, 1f, 0.005f + scuffScaleForTime, 0.098993f, 0.054f + scuffScaleForTime, 0.0382f, 0.07f + scuff2, 0.0181f, 0.175f + scuff2, 0.0f};
            // The delay factor is 0.3 × speedScale + 0.55. It is 0.85 at Scuff 0 and 0.79 at Scuff
            // 1, so ToeDelaySample 1000 becomes 850 or 790.
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.3f + 0.55f) + 0.5f);
            // The heel amplitude is 3.66 / Pitch at Scuff 0 and 0 at Scuff 1.
            temp.HeelAmp = (3.66f - data.Scuff * 3.66f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 2.78f - data.Scuff * 1.0893f + 0.2f * data.Pitch;
            temp.ToeAmp = 0.8f / data.Pitch / data.SpeedScale;
            // At Pitch 1 the toe cutoff is 220 at Scuff 0 and 675 at Scuff 1.
            temp.ToeFc = (data.Scuff * 455f + 220f) * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 1.7f - data.Scuff * 1.13f + 0.1f * data.Pitch;
            return temp;
        }

        /// <summary>
        /// Metal boot base data. The heel fades fully with scuff, and ModFreq and ModOffset are
        /// both tied to scuff.
        /// </summary>
        private static ShoesData GetBootsOnMetalMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.03f;
            float scuff2 = scuffScaleForTime * 2f;
            float speedScale = 1f - data.Scuff;
            float heelFc = 108 + 83 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0020f, 0.378777f, 0.0035f + scuffScaleForTime, 1f, 0.0055f + scuffScaleForTime, 0.25437f, 0.01f + scuffScaleForTime, 0.023798f, 0.065f + scuffScaleForTime, 0.0118691f, 0.1083f + scuffScaleForTime, 0f };
            temp.ToeEnv = new float[] { 0.0014f, 0.221964f, 0.003f + scuffScaleForTime, 1f, 0.005f + scuffScaleForTime, 0.227272f, 0.0085f + scuffScaleForTime, 0.042363f, 0.065f + scuff2, 0.016163f, 0.1092f + scuff2, 0.0f};
            // The same 0.55-based factor as the dress builder but with the full Scuff: 0.85 at
            // Scuff 0 and 0.55 at Scuff 1.
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.3f + 0.55f) + 0.5f);
            // The heel amplitude is 6.06 / Pitch at Scuff 0 and 0 at Scuff 1.
            temp.HeelAmp = (6.06f - data.Scuff * 6.06f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 1.28f - data.Scuff * 0.5893f + 0.3f * data.Pitch;
            temp.ToeAmp = 2.73f / data.Pitch / data.SpeedScale;
            // At Pitch 1 the toe cutoff starts at 191.191 and adds 170 per unit of Scuff.
            temp.ToeFc = data.Scuff * 170f + heelFc * 1.001f;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 2.2f - data.Scuff * 0.73f + 0.1f * data.Pitch;
            // At Pitch 1, heelFc is 191, so ModFreq is about 112.3 at Scuff 0 and 303.3 at Scuff
            // 1. ModOffset falls from 1 to 0 over the same range.
            temp.ModFreq = heelFc * (0.588f + data.Scuff);
            temp.ModOffset = 1f - data.Scuff;
            temp.ModDepth = 0f;
            return temp;
        }

        /// <summary>
        /// Metal high-heel base data. The heel cutoff gets a large scuff shift, and the delay
        /// reduction is quadratic in scuff.
        /// </summary>
        private static ShoesData GetHighHeelsOnMetalMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.002f;
            float scuff2 = scuffScaleForTime * 2f;
            float scuffScaleForGain = data.Scuff * data.Scuff;
            float speedScale = 1f - scuffScaleForGain;
            float heelFc = 143 + 117 * data.Pitch;

            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.001f, 0.1061485f, 0.0027f + scuffScaleForTime, 1f, 0.0048f + scuffScaleForTime, 0.15276f, 0.0135f + scuffScaleForTime, 0.016250f, 0.057f + scuffScaleForTime, 0.00557f, 0.103f + scuffScaleForTime, 0.0f };
            temp.ToeEnv = new float[] { 0.00205f, 0.34954f, 0.0035f + scuffScaleForTime, 1f, 0.0079f + scuffScaleForTime, 0.146316f, 0.0309f + scuffScaleForTime, 0.025286f, 0.079f + scuff2, 0.003860f, 0.1198f + scuff2, 0.0f };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.3f + 0.7f) + 0.5f);
            temp.HeelAmp = (4f - data.Scuff * 0.365f) / data.Pitch;
            // The heel cutoff adds 200 × Scuff: 260 to 460 at Pitch 1. ModFreq uses the unshifted
            // heelFc, 234.
            temp.HeelFc = heelFc + 200 * data.Scuff;
            temp.HeelType = Biquad.Type.Lowpass;
            // Neither Q has a Pitch term. Scuff lowers the heel Q from 2.7 to 2.425 and the toe Q
            // below from 2.05 to about 1.94.
            temp.HeelQ = 2.7f - data.Scuff * 0.275f;
            temp.ToeAmp = 0.4f / data.SpeedScale + data.Scuff / data.Pitch;
            temp.ToeFc = 190 + 165 * data.Pitch + data.Scuff * 15;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 2.05f - data.Scuff * 0.1065f;
            temp.ModFreq = heelFc * 0.9f;

            return temp;
        }

        /// <summary>
        /// Metal slipper base data. Scuff moves even the first envelope breakpoint, the toe cutoff
        /// is a fixed multiple of the heel's, and ModDepth is slightly above 0.
        /// </summary>
        private static ShoesData GetSlippersOnMetalMovement(FootstepsBuilderData data)
        {
            float heelFc = 53 + 67.5f * data.Pitch;
            // Scuff is scaled to a quarter here. It shifts only the first few breakpoints of each
            // envelope, while the later ones are fixed.
            float scuffScaleForTime = data.Scuff * 0.25f;
            float speedScale = 1f - scuffScaleForTime;
            float scuffScaleForFreq = scuffScaleForTime * scuffScaleForTime;
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[] { 0.0125f + 0.003f * scuffScaleForTime, 0.01f, 0.0153f + 0.005f * scuffScaleForTime, 1.5f - scuffScaleForTime * 0.5f, 0.029f + 0.006f * scuffScaleForTime, 0.15f, 0.067f, 0.02f, 0.147f, 0.0095f, 0.18f, 0.0f };
            temp.ToeEnv = new float[] { 0.002f + 0.003f * scuffScaleForTime, 0.001f, 0.0042f + 0.004f * scuffScaleForTime, 0.025f + 0.181f * data.SpeedScale, 0.009f, 0.0025f + 0.0035f * data.SpeedScale, 0.022f, 0.03075f, 0.071f, 0.0125f, 0.18f, 0f };
            // The delay factor is 1 − 0.075 × Scuff, so ToeDelaySample 1000 becomes 925 at Scuff
            // 1.
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.3f + 0.7f) + 0.5f);
            // The heel amplitude is 4 / Pitch at Scuff 0 and 0 at Scuff 1.
            temp.HeelAmp = (4f - data.Scuff * 4f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 1.066f + 0.4f * data.Pitch;
            temp.ToeAmp = (1.0867f - scuffScaleForFreq * 0.63f) / data.Pitch / data.SpeedScale;
            // At Pitch 1, heelFc 120.5 gives a toe cutoff of about 344.6 and a ModFreq of about
            // 54.2.
            temp.ToeFc = heelFc * 2.86f;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 0.578f + 0.4f * data.Pitch;
            temp.ModFreq = heelFc * 0.45f;
            temp.ModOffset = 1f;
            temp.ModDepth = 0.03f;
            
            return temp;
        }

        /// <summary>
        /// Metal barefoot base data. It follows the metal sneaker builder with a slightly larger
        /// scuff weight, a louder first heel level and much quieter toe levels.
        /// </summary>
        private static ShoesData GetBarefeetOnMetalMovement(FootstepsBuilderData data)
        {
            float scuffScaleForTime = data.Scuff * 0.24f;
            // Like the sneaker version, this starts at 0.23 but falls by 0.24 × Scuff. At Scuff 1
            // it is −0.01, so the delay factor is 0.697 and ToeDelaySample 1000 becomes 697.
            float speedScale = 0.23f - scuffScaleForTime;
            float scuffScaleForFreq = scuffScaleForTime * scuffScaleForTime;
            float heelFc = 130 + 70 * data.Pitch;
            
            ShoesData temp = new ShoesData();
            temp.HeelEnv = new float[]
            {
                0.014f, 0.1f,
                0.0152f + scuffScaleForTime * 0.01f, 1.5f - scuffScaleForTime * 0.5f,
                0.018f + scuffScaleForTime * 0.015f, 0.25f,
                0.041f + scuffScaleForTime * 0.03f, 0.002f,
                0.077f + scuffScaleForTime * 0.01f, 0.00095f,
                0.1f + scuffScaleForTime * 0.04f, 0f
            };
            // The toe levels are about a tenth of the metal sneaker ones. The peak is 0.025 +
            // 0.101 × SpeedScale.
            temp.ToeEnv = new float[] 
            {
                0.002f, 0.001f,
                0.0032f, 0.025f + 0.101f * data.SpeedScale,
                0.007f + scuffScaleForTime * 0.004f, 0.00025f + 0.00045f * data.SpeedScale,
                0.012f + scuffScaleForTime * 0.008f, 0.003075f,
                0.021f + scuffScaleForTime * 0.04f, 0.00125f,
                0.16f + scuffScaleForTime * 0.04f, 0f
            };
            temp.ToeDly = (int)(data.ToeDelaySample * (speedScale * 0.3f + 0.7f) + 0.5f);
            temp.HeelAmp = (4f - scuffScaleForTime * 4f) / data.Pitch;
            temp.HeelFc = heelFc;
            temp.HeelType = Biquad.Type.Lowpass;
            temp.HeelQ = 1.67f - scuffScaleForTime * 0.5093f + 0.4f * data.Pitch;
            temp.ToeAmp = (1.0867f - scuffScaleForFreq * 0.63f) / data.Pitch / data.SpeedScale;
            temp.ToeFc = (155f * scuffScaleForFreq + 120f) * data.Pitch;
            temp.ToeType = Biquad.Type.Lowpass;
            temp.ToeQ = 1.45f - scuffScaleForFreq * 0.73f + 0.4f * data.Pitch;
            // Pitch 1 gives heelFc 200 and ModFreq 90.
            temp.ModFreq = heelFc * 0.45f;
            temp.ModOffset = 1f;
            temp.ModDepth = 0f;
            return temp;
        }
        #region sneakers
        /// <summary>
        /// Movement dispatcher for sneakers on metal. Each case feeds the one-argument
        /// GetSneakersOnMetalMovement base.
        /// </summary>
        private static ShoesData GetSneakersOnMetalMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSneakersWalkingOnMetal(data);
                case FootstepsVoice.Movement.Run:
                    return GetSneakersRunningOnMetal(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSneakersJumpOnMetal(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSneakersUpstairsOnMetal(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSneakersDownstairsOnMetal(data);
                default:
                    return GetSneakersWalkingOnMetal(data);
            }
        }

        /// <summary>
        /// Every field set in this walk is 1. All six shoes on metal walk with these values.
        /// </summary>
        private static ShoesData GetSneakersWalkingOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,

            };

            ShoesData result = GetSneakersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The metal run keeps the heel amplitude scale at 1 and lengthens the heel attack scale to
        /// 1.12. It lowers the toe to 0.2 amplitude and 0.7 delay.
        /// </summary>
        private static ShoesData GetSneakersRunningOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                  HeelAmpScale=1f , 
                HeelAtkScale= 1.12f , 
                ToeAmpScale= .2f , 
                ToeAtkScale=.8f , 
                ToeDlyScale = .7f,

            };

            ShoesData result = GetSneakersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The metal jump sets a ToeAmpScale of 4 with ToeAtkScale 1.39 and ToeDlyScale 0.59.
        /// </summary>
        private static ShoesData GetSneakersJumpOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.89f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=4f , 
                ToeAtkScale=1.39f , 
                ToeDlyScale=.59f,
                      };

            
            ShoesData result = GetSneakersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The sneaker climb on metal quiets the heel to an amplitude scale of 0.35 and lengthens
        /// its attack scale to 1.1912. ToeAmpScale is 1.31.
        /// </summary>
        private static ShoesData GetSneakersUpstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= .35f , 
                HeelAtkScale=1.1912f , 
                ToeAmpScale=1.31f , 
                ToeAtkScale=.43f , 
                ToeDlyScale = .4f,
            };

            ShoesData result = GetSneakersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The sneaker descent raises the heel amplitude scale to 1.45 and lowers the toe to 0.42,
        /// with ToeDlyScale 0.25.
        /// </summary>
        private static ShoesData GetSneakersDownstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= 1.45f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=.42f , 
                ToeAtkScale=1.13f , 
                ToeDlyScale=.25f,

            };

            ShoesData result = GetSneakersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        #endregion sneakers


        #region high_heels
        /// <summary>
        /// Movement dispatcher for high heels on metal. Each case feeds the one-argument
        /// GetHighHeelsOnMetalMovement base.
        /// </summary>
        private static ShoesData GetHighHeelsOnMetalMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetHighHeelsWalkingOnMetal(data);
                case FootstepsVoice.Movement.Run:
                    return GetHighHeelsRunningOnMetal(data);
                case FootstepsVoice.Movement.Jump:
                    return GetHighHeelsJumpOnMetal(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetHighHeelsUpstairsOnMetal(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetHighHeelsDownstairsOnMetal(data);
                default:
                    return GetHighHeelsWalkingOnMetal(data);
            }
        }

        /// <summary>
        /// The neutral metal walk, applied to the high-heel base.
        /// </summary>
        private static ShoesData GetHighHeelsWalkingOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
                        };

            ShoesData result = GetHighHeelsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The high-heel run on metal differs from the shared metal run. It sets heel amplitude
        /// 1.3, heel attack 0.9, toe amplitude 0.7, toe attack 0.9 and toe delay 0.6.
        /// </summary>
        private static ShoesData GetHighHeelsRunningOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                  HeelAmpScale=1.3f , 
                HeelAtkScale= .9f , 
                ToeAmpScale=.7f , 
                ToeAtkScale=.9f , 
                ToeDlyScale=.6f,

            };

            ShoesData result = GetHighHeelsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The high-heel jump nearly removes the toe, with ToeAmpScale 0.15 and the smallest metal
        /// ToeDlyScale, 0.1. The heel amplitude scale is 1.5.
        /// </summary>
        private static ShoesData GetHighHeelsJumpOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.5f , 
                HeelAtkScale=1.12f , 
                ToeAmpScale=.15f , 
                ToeAtkScale=.4f , 
                ToeDlyScale=.1f,
            };

            ShoesData result = GetHighHeelsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// The same climb values as sneakers on metal, with the quiet 0.35 heel.
        /// </summary>
        private static ShoesData GetHighHeelsUpstairsOnMetal(FootstepsBuilderData data)
        {
            
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= .35f , 
                HeelAtkScale=1.1912f , 
                ToeAmpScale=1.31f , 
                ToeAtkScale=.43f , 
                 ToeDlyScale=.4f,
            };

            ShoesData result = GetHighHeelsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same descent values as sneakers on metal.
        /// </summary>
        private static ShoesData GetHighHeelsDownstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                  HeelAmpScale=1.45f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=.42f , 
                ToeAtkScale=1.13f , 
                ToeDlyScale=.25f,
                      };
            
            ShoesData result = GetHighHeelsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
               return result;

        }
        #endregion high_heels


        #region boots
        /// <summary>
        /// Movement dispatcher for boots on metal. Each case feeds the one-argument
        /// GetBootsOnMetalMovement base.
        /// </summary>
        private static ShoesData GetBootsOnMetalMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBootsWalkingOnMetal(data);
                case FootstepsVoice.Movement.Run:
                    return GetBootsRunningOnMetal(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBootsJumpOnMetal(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBootsUpstairsOnMetal(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBootsDownstairsOnMetal(data);
                default:
                    return GetBootsWalkingOnMetal(data);
            }
        }

        /// <summary>
        /// The neutral metal walk, applied to the boot base.
        /// </summary>
        private static ShoesData GetBootsWalkingOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
                        };

            ShoesData result = GetBootsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same run values as sneakers on metal.
        /// </summary>
        private static ShoesData GetBootsRunningOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                  HeelAmpScale=1f , 
                HeelAtkScale= 1.12f , 
                ToeAmpScale= .2f , 
                ToeAtkScale=.8f , 
                ToeDlyScale = .7f,

            };

            ShoesData result = GetBootsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

              return result;

        }

        /// <summary>
        /// The same jump values as sneakers on metal.
        /// </summary>
        private static ShoesData GetBootsJumpOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.89f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=4f , 
                ToeAtkScale=1.39f , 
                ToeDlyScale=.59f,
                      };
            
            ShoesData result = GetBootsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Boots climb with the values that sneakers use for descending on metal: heel amplitude
        /// 1.45 and toe amplitude 0.42.
        /// </summary>
        private static ShoesData GetBootsUpstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= 1.45f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=.42f , 
                ToeAtkScale=1.13f , 
                ToeDlyScale = .25f,

            };

            ShoesData result = GetBootsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Boots descend with the sneakers' metal climb values, so the 0.35 heel amplitude scale
        /// belongs to the descent here.
        /// </summary>
        private static ShoesData GetBootsDownstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= .35f , 
                HeelAtkScale=1.1912f , 
                ToeAmpScale=1.31f , 
                ToeAtkScale=.43f , 
                ToeDlyScale=.4f,
            };           
            
            ShoesData result = GetBootsOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }
        #endregion boots
        #region dress
        /// <summary>
        /// Movement dispatcher for dress shoes on metal. Each case feeds the one-argument
        /// GetDressShoesOnMetalMovement base.
        /// </summary>
        private static ShoesData GetDressShoesOnMetalMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetDressShoesWalkingOnMetal(data);
                case FootstepsVoice.Movement.Run:
                    return GetDressShoesRunningOnMetal(data);
                case FootstepsVoice.Movement.Jump:
                    return GetDressShoesJumpOnMetal(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetDressShoesUpstairsOnMetal(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetDressShoesDownstairsOnMetal(data);
                default:
                    return GetDressShoesWalkingOnMetal(data);
            }
        }

        /// <summary>
        /// The neutral metal walk, applied to the dress-shoe base.
        /// </summary>
        private static ShoesData GetDressShoesWalkingOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetDressShoesOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same run values as sneakers on metal.
        /// </summary>
        private static ShoesData GetDressShoesRunningOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                  HeelAmpScale=1f , 
                HeelAtkScale= 1.12f , 
                ToeAmpScale= .2f , 
                ToeAtkScale=.8f , 
                ToeDlyScale = .7f,
            };

            ShoesData result = GetDressShoesOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same jump values as sneakers on metal.
        /// </summary>
        private static ShoesData GetDressShoesJumpOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.89f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=4f , 
                ToeAtkScale=1.39f , 
                ToeDlyScale=.59f,
            };
            
            ShoesData result = GetDressShoesOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Like boots, dress shoes climb with the 1.45 heel amplitude values.
        /// </summary>
        private static ShoesData GetDressShoesUpstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= 1.45f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=.42f ,
                ToeAtkScale = 1.13f,
                ToeDlyScale = .25f,

            };

            ShoesData result = GetDressShoesOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Like boots, dress shoes descend with the 0.35 heel amplitude values.
        /// </summary>
        private static ShoesData GetDressShoesDownstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= .35f , 
                HeelAtkScale=1.1912f ,
                  ToeAmpScale= 1.31f,
                ToeAtkScale = .43f,
                ToeDlyScale=.4f,
            };

            ShoesData result = GetDressShoesOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion dress
        #region slippers
        /// <summary>
        /// Movement dispatcher for slippers on metal. Each case feeds the one-argument
        /// GetSlippersOnMetalMovement base.
        /// </summary>
        private static ShoesData GetSlippersOnMetalMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetSlippersWalkingOnMetal(data);
                case FootstepsVoice.Movement.Run:
                    return GetSlippersRunningOnMetal(data);
                case FootstepsVoice.Movement.Jump:
                    return GetSlippersJumpOnMetal(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetSlippersUpstairsOnMetal(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetSlippersDownstairsOnMetal(data);
                default:
                    return GetSlippersWalkingOnMetal(data);
            }
        }

        /// <summary>
        /// The neutral metal walk, applied to the slipper base.
        /// </summary>
        private static ShoesData GetSlippersWalkingOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetSlippersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same run values as sneakers on metal.
        /// </summary>
        private static ShoesData GetSlippersRunningOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1f , 
                HeelAtkScale=1.12f , 
                ToeAmpScale= .2f , 
                ToeAtkScale=.8f , 
                ToeDlyScale= .7f,
            };

            ShoesData result = GetSlippersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same jump values as sneakers on metal.
        /// </summary>
        private static ShoesData GetSlippersJumpOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.89f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=4f , 
                ToeAtkScale=1.39f , 
                ToeDlyScale=.59f,
            };

            ShoesData result = GetSlippersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Slippers climb with the 1.45 heel amplitude values, as boots and dress shoes do.
        /// </summary>
        private static ShoesData GetSlippersUpstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= 1.45f , 
                HeelAtkScale= .7f , 
                ToeAmpScale=.42f , 
                ToeAtkScale=1.13f , 
                ToeDlyScale=.25f,
            };

            ShoesData result = GetSlippersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Slippers descend with the 0.35 heel amplitude values.
        /// </summary>
        private static ShoesData GetSlippersDownstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = .35f, 
                HeelAtkScale=1.1912f , 
                ToeAmpScale=1.31f ,
                ToeAtkScale = .43f, 
                ToeDlyScale=.4f,
            };
             
            ShoesData result = GetSlippersOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }
        #endregion slippers

        #region bare
        /// <summary>
        /// Movement dispatcher for bare feet on metal. Each case feeds the one-argument
        /// GetBarefeetOnMetalMovement base.
        /// </summary>
        private static ShoesData GetBarefeetOnMetalMovement(FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    return GetBarefeetWalkingOnMetal(data);
                case FootstepsVoice.Movement.Run:
                    return GetBarefeetRunningOnMetal(data);
                case FootstepsVoice.Movement.Jump:
                    return GetBarefeetJumpOnMetal(data);
                case FootstepsVoice.Movement.Upstairs:
                    return GetBarefeetUpstairsOnMetal(data);
                case FootstepsVoice.Movement.Downstairs:
                    return GetBarefeetDownstairsOnMetal(data);
                default:
                    return GetBarefeetWalkingOnMetal(data);
            }
        }

        /// <summary>
        /// The neutral metal walk, applied to the barefoot base.
        /// </summary>
        private static ShoesData GetBarefeetWalkingOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale = 1f,
                HeelAtkScale = 1f,
                ToeAmpScale = 1f,
                ToeAtkScale = 1f,
                ToeDlyScale = 1f,
            };

            ShoesData result = GetBarefeetOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;

        }

        /// <summary>
        /// The same run values as sneakers on metal.
        /// </summary>
        private static ShoesData GetBarefeetRunningOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                  HeelAmpScale=1f , 
                HeelAtkScale= 1.12f , 
                ToeAmpScale= .2f , 
                ToeAtkScale=.8f , 
                ToeDlyScale = .7f,

            };

            ShoesData result = GetBarefeetOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// The same jump values as sneakers on metal.
        /// </summary>
        private static ShoesData GetBarefeetJumpOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale=1.89f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=4f , 
                ToeAtkScale=1.39f , 
                ToeDlyScale=.59f,
                        };

            ShoesData result = GetBarefeetOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;
        }

        /// <summary>
        /// Bare feet climb with the 1.45 heel amplitude values.
        /// </summary>
        private static ShoesData GetBarefeetUpstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= 1.45f , 
                HeelAtkScale=.7f , 
                ToeAmpScale=.42f , 
                ToeAtkScale=1.13f , 
                ToeDlyScale = .25f,
            };

            ShoesData result = GetBarefeetOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);

            return result;
        }

        /// <summary>
        /// Bare feet descend with the 0.35 heel amplitude values.
        /// </summary>
        private static ShoesData GetBarefeetDownstairsOnMetal(FootstepsBuilderData data)
        {
            MovementData moveData = new MovementData()
            {
                HeelAmpScale= .35f , 
                HeelAtkScale=1.1912f ,
                ToeAmpScale= 1.31f,
                ToeAtkScale = .43f,
                ToeDlyScale=.4f,
            };

            ShoesData result = GetBarefeetOnMetalMovement(data);
            result = moveData.ApplyToShoesData(result);
            return result;

        }
        #endregion bare

        #endregion

        #region leaves
        /// <summary>
        /// Gets the initialization data for a FootstepsLeaves instance.
        /// </summary>
        public static FootstepsLeaves.InitData GetLeavesInitData(FootstepsVoice.Shoes shoes, FootstepsVoice.Movement movement, FootstepsBuilderData data)
        {
            // Starts from InitData's own defaults. Each shoe case sets the heel frequency, Q and
            // amplitude, and some also set HeelAttack or DurationScale. Fields a case does not set
            // keep their starting values.
            FootstepsLeaves.InitData initData = new FootstepsLeaves.InitData();
            // The shoe branch runs first, and the movement branch then multiplies what it left.
            switch (shoes)
            {
                case FootstepsVoice.Shoes.Sneakers:
                    initData.HeelFrequencyScale = 0.27f;
                    initData.HeelQScale = 0.38f;
                    initData.HeelAmplitude = 0.8f;
                    break;
                case FootstepsVoice.Shoes.Dress:
                    initData.HeelFrequencyScale = 0.2370f;
                    initData.HeelQScale = 1.14940f;
                    initData.HeelAttack = 1.1f;
                    initData.HeelAmplitude = 0.8f;
                    initData.DurationScale = 0.9f;
                    break;
                case FootstepsVoice.Shoes.Boots:
                    initData.HeelFrequencyScale = 0.12930f;
                    initData.HeelQScale = 1.85f;
                    initData.HeelAmplitude = 1.15f;
                    break;
                case FootstepsVoice.Shoes.HighHeels:
                    initData.HeelFrequencyScale = 0.78f;
                    initData.HeelQScale = 2.609400f;
                    initData.HeelAmplitude = 1f;
                    initData.DurationScale = 0.8f;
                    break;
                case FootstepsVoice.Shoes.Slippers:
                    initData.HeelFrequencyScale = 0.94f;
                    initData.HeelQScale = 1.2f;
                    initData.HeelAmplitude = 0.92f;
                    initData.DurationScale = 1.27f;
                    break;
                case FootstepsVoice.Shoes.Bare:
                    initData.HeelFrequencyScale = 0.428300f;
                    initData.HeelQScale = 1.351000f;
                    initData.HeelAmplitude = 0.87f;
                    break;
                // The default branch uses the sneaker frequency and Q values but an amplitude of
                // 0.1 instead of 0.8.
                default:
                    initData.HeelFrequencyScale = 0.27f;
                    initData.HeelQScale = 0.38f;
                    initData.HeelAmplitude = 0.1f;
                    break;
            }
            // A movement value with no case leaves the shoe values as they are.
            switch (movement)
            {
                case FootstepsVoice.Movement.Walk:
                    // Walking multiplies the heel amplitude by 4, so sneakers reach 3.2.
                    initData.HeelAmplitude *= 4f;
                    break;
                case FootstepsVoice.Movement.Run:
                    // Running gives the largest amplitude factor, 8.76. Sneakers reach 7.008, and
                    // dress shoes, whose DurationScale was 0.9, end with 0.9 × 0.97 = 0.873.
                    initData.HeelAmplitude *= 8.76f;
                    initData.DurationScale *= 0.97f;
                    break;
                case FootstepsVoice.Movement.Jump:
                    initData.HeelAmplitude *= 1.8f;
                    // The jump lengthens DurationScale by 1.4. High heels go from 0.8 to 1.12.
                    initData.DurationScale *= 1.4f;
                    initData.HeelFrequencyScale *= 0.94f;
                    break;
                case FootstepsVoice.Movement.Upstairs:
                    initData.HeelFrequencyScale *= 1.13530f;
                    initData.HeelAmplitude *= 2f;
                    initData.DurationScale *= 0.9f;
                    break;
                case FootstepsVoice.Movement.Downstairs:
                    initData.HeelFrequencyScale *= 0.83530f;
                    initData.HeelAmplitude *= 1.14f;
                    initData.DurationScale *= 0.88f;
                    break;
            }
            return initData;
        }

        #endregion

    }
}
