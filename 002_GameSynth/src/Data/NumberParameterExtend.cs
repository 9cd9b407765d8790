/*
 * Draws a randomised value for a NumberParameter around its current value, scaled by the
 * patch-wide RandomPlay level. The value is moved into the parameter's inner range, a window of
 * ±range around it is clipped to 0..1, and the draw is mapped back to display units.
 * HasRandomRange repeats the same range formula to report whether randomisation applies.
 */
using System;
using System.Linq;

namespace GameSynth.Data {
    /// <summary>
    /// NumberParameterの拡張メソッド
    /// </summary>
    public static class NumberParameterExtend {
        /// <summary>
        /// Duration with pitchで(-1x :Now 1x] :Past [1x-1 -1x], ランダム幅が[0 1x]で、ランダム位相が[1 -1]に設定されている時に今値が0の場合に途中に無音区間が入らないように再生幅の最小単位を定める。（単位はms）
        /// </summary>
        public const float MINIMUM_VALUE_OF_RANDOM_RANGE_OF_DURATION_WITH_INIFINITY = 0.01f;

        /// <summary>
        /// ランダム再生レベルまたはランダム幅が0の時 現在値をリターン<br/>
        /// </summary>
        public static float GetRandomValue(this NumberParameter me) {
            var val = Convert.ToSingle(me.Value);
            var randomLevel = Globals.Patch.RandomPlay / 100f;//[0 2]
            if (randomLevel == 0 || me.RandomRange == 0)
                return val;
            var innerValue = (float)AudioUtils.DisplayValueToInnerValue(val, me.m_scale, me.m_minValue, me.m_maxValue);
            // range is RandomRange times the level, capped at half the level. With RandomPlay 100
            // and RandomRange 0.2, range is 0.2, so an inner value of 0.9 gives bounds 0.7 and 1.
            var range = (float)Math.Min(0.5f * randomLevel/*ランダム値で1周分位相を動かさせないため*/, Math.Max(0, me.RandomRange * randomLevel));//ランダム性の割合
            /* CAST UNSAFE TO SAFE RANGE */
            var lowerBound = (float)Math.Max(0f, Math.Min(innerValue, innerValue - range));
            var upperBound = (float)Math.Min(1, Math.Max(innerValue, innerValue + range));
            var randomValue = (float)AudioUtils.InnerValueToDisplayValue((float)MathUtils.Remap(Globals.Random.NextDouble(), 0, 1/*ランダム性*/, lowerBound, upperBound), me.m_scale, me.m_minValue, me.m_maxValue);
            // On this scale, a zero draw is replaced by the minimum step whenever range is
            // nonzero.
            if(me.m_scale == NumberParameter.Scale.DurationWithInfinity && randomValue == 0 && range != 0)
                randomValue = MINIMUM_VALUE_OF_RANDOM_RANGE_OF_DURATION_WITH_INIFINITY;
            return randomValue;
        }
        public static bool HasRandomRange(this NumberParameter me) {
            var randomLevel = Globals.Patch.RandomPlay / 100f;//[0 2]
            return (float)Math.Min(0.5f * randomLevel/*ランダム値で1周分位相を動かさせないため*/, Math.Max(0, me.RandomRange * randomLevel)) != 0;//ランダム性の割合
        }
    }
}
