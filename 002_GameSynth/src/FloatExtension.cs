/*
 * Formats a float in current-culture "N" form with the given number of decimal places, e.g.
 * 1234.5f with 2 gives "1,234.50" under en-US.
 */
using System.Globalization;
using GameSynth;

namespace GameSynth
{
    /// <summary>コントローラーに使用する値かどうかの検証を開発するタイミングで追加するかもしれないメソッド</summary>
    public static class FloatExtension
    {
        /// <summary>コントローラーに使用できる形式の文字列に変換する</summary>
        public static string ToControllerConfigString(this float me, int digits)
        {
            return me.ToString("N" + digits, CultureInfo.CurrentCulture);
        }
    }
}
