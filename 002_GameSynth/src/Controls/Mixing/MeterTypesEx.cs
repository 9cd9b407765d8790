using System;

using GameSynth.DSP;

namespace GameSynth.Controls.Mixing
{
	/// <summary>
	/// Cycling order for the meter scale selector, used when the meter area is clicked.
	/// </summary>
	public static class MeterTypesEx
	{
		/// <summary>
		/// Gets the next meter type.
		/// K12 -> K14 -> K20 -> RMS -> K12
		/// </summary>
		public static Meters.Type GetNext(this Meters.Type current)
		{
			switch (current)
			{
				case Meters.Type.K12: return Meters.Type.K14;
				case Meters.Type.K14: return Meters.Type.K20;
				case Meters.Type.K20: return Meters.Type.RMS;
				case Meters.Type.RMS: return Meters.Type.K12;
				// Any value outside the four known types throws.
				default: throw new ArgumentException();
			}
		}
	}
}
