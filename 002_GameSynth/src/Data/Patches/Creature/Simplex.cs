using System;
using System.Linq;

namespace GameSynth.Data.Patches.Creature
{
    /// <summary>
    /// 2D simplex noise. Init must run before Simplex1, because gradP entries stay null until then.
    /// </summary>
    public class Simplex
    {
        class vec2
        {
            public float x;
            public float y;
            public vec2(float _x, float _y) { x = _x; y = _y; }
        }

        /// <summary>
        /// Tables are doubled to 512 so indices like ii + 1 + perm[jj + 1] (at most 255 + 1 + 255 =
        /// 511) never need wrapping.
        /// </summary>
        private UInt32[] perm = new UInt32[512];
        private vec2[] gradP = new vec2[512];

        private vec2[] grad3 = {
            new vec2(1,1), new vec2(-1,1), new vec2(1,-1), new vec2(-1,-1),
            new vec2(1,0), new vec2(-1,0), new vec2(1,0), new vec2(-1,0),
            new vec2(0,1), new vec2(0,-1), new vec2(0,1), new vec2(0,-1)
        };

        private UInt32 [] p = { 151,160,137,91,90,15,
            131,13,201,95,96,53,194,233,7,225,140,36,103,30,69,142,8,99,37,240,21,10,23,
            190, 6,148,247,120,234,75,0,26,197,62,94,252,219,203,117,35,11,32,57,177,33,
            88,237,149,56,87,174,20,125,136,171,168,68,175,74,165,71,134,139,48,27,166,
            77,146,158,231,83,111,229,122,60,211,133,230,220,105,92,41,55,46,245,40,244,
            102,143,54, 65,25,63,161,1,216,80,73,209,76,132,187,208,89,18,169,200,196,
            135,130,116,188,159,86,164,100,109,198,173,186,3,64,52,217,226,250,124,123,
            5,202,38,147,118,126,255,82,85,212,207,206,59,227,47,16,58,17,182,189,28,42,
            223,183,170,213,119,248,152, 2,44,154,163,70,221,153,101,155,167,43,172,9,
            129,22,39,253,19,98,108,110,79,113,224,232,178,185,112,104,218,246,97,228,
            251,34,242,193,238,210,144,12,191,179,162,241,81,51,145,235,249,14,239,107,
            49,192,214, 31,181,199,106,157,184,84,204,176,115,121,50,45,127,4,150,254,
            138,236,205,93,222,114,67,29,24,72,243,141,128,195,78,66,215,61,156,180
        };

        private float F2;
        private float G2;

        /// <summary>
        /// Dots the specified a.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        private static float dot2(vec2 a, float x, float y)
        {
            return a.x * x + a.y * y;
        }


        /// <summary>
        /// Initializes the specified seed.
        /// </summary>
        /// <param name="seed">The seed.</param>
        public void Init(UInt32 seed)
        {
            // A seed below 256 copies its low byte into the high byte, e.g. 5 becomes 0x0505 =
            // 1285, so both masks use seed bits.
            if (seed < 256)
            {
                seed |= seed << 8;
            }

            for (UInt32 i = 0; i < 256; i++)
            {
                UInt32 v;
                // Odd entries are XORed with the low seed byte and even entries with the high
                // byte. XOR keeps each value in 0..255 and changes it whenever the seed byte is nonzero.
                if ((i & 1) != 0)
                    v = p[i] ^ (seed & 255);
                else
                    v = p[i] ^ ((seed >> 8) & 255);

                perm[i] = perm[i + 256] = v;
                // v % 12 picks one of the 12 gradient directions.
                gradP[i] = gradP[i + 256] = grad3[v % 12];
            }

            // F2 is about 0.366 and G2 is about 0.211. These skew and unskew between the input
            // grid and the triangle grid.
            F2 = 0.5f * ((float)Math.Sqrt(3) - 1);
            G2 = (3 - (float)Math.Sqrt(3)) / 6;
        }

        /// <summary>
        /// Simplex1s the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns></returns>
        public float Simplex1(float x)
        {
            // Samples the 2D field along the line (1.2x, -0.7x), so one input gives one noise
            // value.
            return Simplex2(x * 1.2f, -x * 0.7f);
        }

        /// <summary>
        /// Simplex2s the specified xin.
        /// </summary>
        /// <param name="xin">The xin.</param>
        /// <param name="yin">The yin.</param>
        /// <returns></returns>
        private float Simplex2(float xin, float yin)
        {
            float n0, n1, n2; // Noise contributions from the three corners
            
            // Skew the input space to determine which simplex cell we're in
            float s = (xin + yin) * F2; // Hairy factor for 2D
            // Floor rather than a cast keeps negative coordinates in the right cell, e.g. -0.3
            // gives -1, not 0.
            int i = (int)Math.Floor(xin + s);
            int j = (int)Math.Floor(yin + s);

            float t = (i + j) * G2;
            float x0 = xin - i + t; // The x,y distances from the cell origin, unskewed.
            float y0 = yin - j + t;
            
            // For the 2D case, the simplex shape is an equilateral triangle.
            // Determine which simplex we are in.
            int i1, j1; // Offsets for second (middle) corner of simplex in (i,j) coords
            if (x0 > y0)
            {
                i1 = 1; j1 = 0; // lower triangle, XY order: (0,0)->(1,0)->(1,1)
            }
            else
            {
                i1 = 0; j1 = 1; // upper triangle, YX order: (0,0)->(0,1)->(1,1)
            } 
        // A step of (1,0) in (i,j) means a step of (1-c,-c) in (x,y), and
        // a step of (0,1) in (i,j) means a step of (-c,1-c) in (x,y), where
        // c = (3-sqrt(3))/6
      
            float x1 = x0 - i1 + G2; // Offsets for middle corner in (x,y) unskewed coords
            float y1 = y0 - j1 + G2;
            float x2 = x0 - 1 + 2 * G2; // Offsets for last corner in (x,y) unskewed coords
            float y2 = y0 - 1 + 2 * G2;

            // Work out the hashed gradient indices of the three simplex corners
            int ii = i & 255;
            // Masking keeps indices in 0..255 for negative cells too, e.g. -1 & 255 = 255.
            int jj = j & 255;
            vec2 gi0 = gradP[ii + (int)perm[jj]];
            vec2 gi1 = gradP[ii + i1 + (int)perm[jj + j1]];
            vec2 gi2 = gradP[ii + 1 + (int)perm[jj + 1]];

            // Calculate the contribution from the three corners

            float t0 = 0.5f - x0 * x0 - y0 * y0;
            // A corner farther than sqrt(0.5) from the point contributes nothing.
            if (t0 < 0)
            {
                n0 = 0;
            }
            else
            {
                // Squaring twice gives a t^4 falloff, which reaches zero smoothly at the radius.
                t0 *= t0;
                n0 = t0 * t0 * dot2(gi0, x0, y0);  // (x,y) of grad3 used for 2D gradient
            }

            float t1 = 0.5f - x1 * x1 - y1 * y1;
            if (t1 < 0)
            {
                n1 = 0;
            }
            else
            {
                t1 *= t1;
                n1 = t1 * t1 * dot2(gi1, x1, y1);
            }

            float t2 = 0.5f - x2 * x2 - y2 * y2;
            if (t2 < 0)
            {
                n2 = 0;
            }
            else
            {
                t2 *= t2;
                n2 = t2 * t2 * dot2(gi2, x2, y2);
            }

            // Add contributions from each corner to get the final noise value.
            // The result is scaled to return values in the interval [-1,1].
            return 70.0f * (n0 + n1 + n2);
        }
    }
}
