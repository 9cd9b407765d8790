using System;

namespace GameSynth
{
    /// <summary>
    /// Two-dimensional gradient (Perlin) noise in -1..1.
    /// </summary>
    public static class Perlin
    {
        private static readonly int[] s_perm = BuildPermutation();

        private static int[] BuildPermutation()
        {
            // Fixed seed, so a given point always gives the same value.
            Random random = new Random(0);
            int[] p = new int[256];
            for (int i = 0; i < 256; i++)
                p[i] = i;
            // A Fisher-Yates shuffle, so with the fixed seed the permutation is the same on every
            // run.
            for (int i = 255; i > 0; i--)
            {
                int j = random.Next(i + 1);
                int tmp = p[i];
                p[i] = p[j];
                p[j] = tmp;
            }
            // The table is doubled so that s_perm[xi + 1] + yi + 1, at most 255 + 255 + 1 = 511,
            // needs no second wrap.
            int[] perm = new int[512];
            for (int i = 0; i < 512; i++)
                perm[i] = p[i & 255];
            return perm;
        }

        private static float Fade(float t)
        {
            // 6t^5 - 15t^4 + 10t^3 goes from 0 to 1 with zero first and second slopes at both
            // ends, so neighbouring cells join smoothly. Fade(0.5) = 0.5.
            return t * t * t * (t * (t * 6f - 15f) + 10f);
        }

        private static float Grad(int hash, float x, float y)
        {
            // The low three bits pick one of eight gradients.
            switch (hash & 7)
            {
                case 0: return x + y;
                case 1: return -x + y;
                case 2: return x - y;
                case 3: return -x - y;
                case 4: return x;
                case 5: return -x;
                case 6: return y;
                default: return -y;
            }
        }

        public static float Noise(float x, float y)
        {
            // Floor rather than a cast, so -0.25 gives cell -1 with offset 0.75. Masking then maps
            // -1 to 255, and the noise repeats every 256 units.
            int xi = (int)Math.Floor(x);
            int yi = (int)Math.Floor(y);
            float xf = x - xi;
            float yf = y - yi;
            xi &= 255;
            yi &= 255;

            float u = Fade(xf);
            float v = Fade(yf);

            int aa = s_perm[s_perm[xi] + yi];
            int ab = s_perm[s_perm[xi] + yi + 1];
            int ba = s_perm[s_perm[xi + 1] + yi];
            int bb = s_perm[s_perm[xi + 1] + yi + 1];

            float x1 = MathUtils.Lerp(Grad(aa, xf, yf), Grad(ba, xf - 1f, yf), u);
            float x2 = MathUtils.Lerp(Grad(ab, xf, yf - 1f), Grad(bb, xf - 1f, yf - 1f), u);
            // Diagonal gradients reach at most 1 in magnitude over a cell's interior.
            return MathUtils.Clamp(MathUtils.Lerp(x1, x2, v), -1f, 1f);
        }
    }
}
