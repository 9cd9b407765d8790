/*
 * Formats the control's decimal Value in current-culture "N" form using its DecimalPlaces, e.g.
 * 3.14159 with 2 places gives "3.14", with group separators for large values.
 */
using System.Globalization;
using System.Windows.Forms;
using GameSynth.Controls;

namespace GameSynth
{
    /// <summary>数値表示用のincludeのNumericUpDowの拡張機能を開発するタイミングで追加するかもしれないメソッド</summary>
    public static class GameSynthNumeriUpDonwExtension
    {
        /// <summary>小数点以下の値を表記した文字列を取得する</summary>
        public static string ToFormattingString(this GameSynthNumericUpDownV2 me)
        {
            decimal value = me.Value;
            return value.ToString("N" + me.DecimalPlaces.ToString(), CultureInfo.CurrentCulture);
        }
    }
}
