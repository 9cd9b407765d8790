/*
 * Odd-polynomial wave shaper: each input x becomes an odd polynomial in x, so the output keeps the
 * sign symmetry of the input.
 */
namespace GameSynth.DSP
{
    /// <summary>
    /// 奇数次の多項式によるWaveShaper。ソフトクリッピングで奇数倍の高調波生成により倍音を付加する
    /// </summary>
    public class WaveShaping
    {
        /// <summary>
        /// 多項式の係数
        /// </summary>
        public static readonly float[] WaveShapeCoeff = new float[4] { 16.163780f, -6.0362997f, 1.0344695f, 0.6174587f };

        /// <summary>
        /// Function of WaveShaping
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static float OddHarmonics(float x)
        {
            float y = 0f;
            float y_sq = x * x;
            // Walking the coefficients from the end while x climbs by odd powers gives y = c[3]·x
            // + c[2]·x³ + c[1]·x⁵ + c[0]·x⁷, so the first array entry weights the highest power.
            for (int i = WaveShapeCoeff.Length - 1; i > -1; i--)
            {
                y += WaveShapeCoeff[i] * x;
                x *= y_sq;
            }
            return y;
        }
    }
}
