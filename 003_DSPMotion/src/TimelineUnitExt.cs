/*
 * Gives each Timeline.Unit a lowercase display label, such as "25 fps" for FPS_25. A value outside
 * the enum, for example a cast integer 99, yields an empty string.
 */
namespace DSP_Motion
{
	internal static class TimelineUnitExt
	{
		public static string ToFriendlyString(this DSP_Motion.Timeline.Unit unit)
		{
			switch (unit)
			{
				case Timeline.Unit.Seconds:
					return "seconds";
				case Timeline.Unit.Samples:
					return "samples";
				case Timeline.Unit.FPS_60:
					return "60 fps";
				case Timeline.Unit.FPS_30:
					return "30 fps";
				case Timeline.Unit.FPS_25:
					return "25 fps";
				case Timeline.Unit.FPS_24:
					return "24 fps";
				case Timeline.Unit.FPS_Custom:
					return "custom fps";
				default:
					return "";
			}
		}
	}
}
