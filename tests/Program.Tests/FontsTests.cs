using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using GameSynth;
using Xunit;

namespace Program.Tests
{
	public class FontsTests : IClassFixture<GameSynthFixture>
	{
		private GameSynthFixture m_fixture;

		public FontsTests(GameSynthFixture fixture)
		{
			m_fixture = fixture;
		}

		/// <summary>The rows that a text drawn in black on white inks: an empty box inks as many for a hyphen as for an H.</summary>
		private static int InkedRows(Font font, string text)
		{
			using (Bitmap bitmap = new Bitmap(200, 200))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				g.DrawString(text, font, Brushes.Black, 10, 10);
				return Enumerable.Range(0, bitmap.Height).Count(y => Enumerable.Range(0, bitmap.Width).Any(x => bitmap.GetPixel(x, y).R < 128));
			}
		}

		[Fact]
		public void EachProgramsFontsDrawGlyphsNotBoxes()
		{
			// GameSynth's family as its main window loaded it; every font of DSP Sci-Fi's and DSP Motion's font managers as their Main loads them
			DSP_SciFi.FontManager.Initialize();
			DSP_Motion.FontManager.Initialize();
			m_fixture.Ui(() =>
			{
				foreach (Font font in new[] { new Font(GUIUtils.FONT_FAMILY_DICTIONARY["NotoSans"], 10) }
					.Concat(typeof(DSP_SciFi.FontManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Concat(typeof(DSP_Motion.FontManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
						.Where(field => field.FieldType == typeof(Font)).Select(field => (Font)field.GetValue(null))))
					Assert.True(InkedRows(font, "-") * 2 < InkedRows(font, "H"), font.Name + " " + font.Size);
			});
		}
	}
}
