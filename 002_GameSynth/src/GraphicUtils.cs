using System;
using System.Runtime.InteropServices;

using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace GameSynth
{
	/// <summary>
	/// Summary description for GraphicUtils.
	/// </summary>
	public class GraphicUtils
	{
        #region Fast PixelUtils

        #region Low-Level fast pixel access

        /// <summary>
        /// Returns the number of bytes per pixel.
        /// </summary>
        /// <param name="Data">Lock Status of the Image</param>
        /// <returns>Number of Bytes per pixel.</returns>
        internal static int GetPixelSize(BitmapData Data)
        {
            // check if the specified reference is not null
            if (Data == null)
            {
                throw new ArgumentNullException("Data");
            }

            // Detect the way the image data is stored in memory and return the
            // number of bytes per pixel:
            if (Data.PixelFormat == PixelFormat.Format24bppRgb)
            {
                return 3;
            }
            else if (Data.PixelFormat == PixelFormat.Format32bppArgb ||
                Data.PixelFormat == PixelFormat.Format32bppPArgb ||
                Data.PixelFormat == PixelFormat.Format32bppRgb)
            {
                return 4;
            }
            else
            {
                // This function supports just 24/32bpp pixel format. If the user 
                // calls it with another image source, then 0 is returned. The user
                // should check for this return value and, if nessecary, convert
                // the source image using the appropriate method.
                return 0;
            }
        }

        /// <summary>
        /// Returns the (x, y) Pixel at the specified memory location
        /// </summary>
        /// <param name="Data">Lock Status of the Image</param>
        /// <param name="x">x-coordinate of the pixel</param>
        /// <param name="y">y-coordinate of the pixel</param>
        /// <param name="PixelSizeInBytes">Requested Pixelformat returned by <see cref="GameSynth.GraphicUtils.GetPixelSize">GetPixelSize</see></param>
        /// <returns>The pixel at the specified location</returns>
        internal static unsafe Color GetPixel(BitmapData Data, int x, int y, int PixelSizeInBytes)
        {
            // check if BitmapData is valid
            if (Data == null)
            {
                throw new ArgumentNullException("Data");
            }

            // Set source pointer to specifed pixel
            byte* pSource = (byte*)(void*)Data.Scan0;
            // Rows start Stride bytes apart, and Stride can include padding beyond Width *
            // PixelSizeInBytes. For x = 2, y = 1, Stride = 32 and 4 bytes per pixel the offset is
            // 32 + 8 = 40. x and y must lie inside the locked area, because the offset is not
            // checked.
            pSource += y * Data.Stride + x * PixelSizeInBytes;

            // Check image format, since alpha is not always available
            if (PixelSizeInBytes == 3)
            {
                // These GDI+ formats store each pixel as B, G, R (then A), so index 2 is red. A
                // 3-byte pixel has no alpha, and this FromArgb overload makes it 255.
                return Color.FromArgb(pSource[2], pSource[1], pSource[0]);
            }
            else
            {
                return Color.FromArgb(pSource[3], pSource[2], pSource[1], pSource[0]);
            }
        }

        /// <summary>
        /// Sets the (x, y) Pixel at the specified memory location
        /// </summary>
        /// <param name="Data">Lock Status of the Image</param>
        /// <param name="x">x-coordinate of the pixel</param>
        /// <param name="y">y-coordinate of the pixel</param>
        /// <param name="PixelColor">The color for the pixel</param>
        /// <param name="PixelSizeInBytes">Requested Pixelformat returned by <see cref="GameSynth.GraphicUtils.GetPixelSize">GetPixelSize</see></param>
        internal static unsafe void SetPixel(BitmapData Data, int x, int y, Color PixelColor, int PixelSizeInBytes)
        {
            // check if BitmapData is valid
            if (Data == null)
            {
                throw new ArgumentNullException("Data");
            }

            // Set destiantion pointer to specifed pixel
            byte* pSource = (byte*)(void*)Data.Scan0;
            // Same offset rule as GetPixel: y * Stride + x * PixelSizeInBytes, with coordinates
            // kept inside the locked area.
            pSource += y * Data.Stride + x * PixelSizeInBytes;

            // Check image format, since alpha is not always available
            if (PixelSizeInBytes == 3)
            {
                pSource[2] = PixelColor.R;
                pSource[1] = PixelColor.G;
                pSource[0] = PixelColor.B;
            }
            else
            {
                // In 4-byte formats alpha sits at offset 3, after B, G and R. The channels are
                // written exactly as given.
                pSource[3] = PixelColor.A;
                pSource[2] = PixelColor.R;
                pSource[1] = PixelColor.G;
                pSource[0] = PixelColor.B;
            }

        }

        #endregion

        internal static BitmapData LockImage(Bitmap Image)
        {
            if (Image == null)
            {
                throw new ArgumentNullException("Image");
            }

            // Locks the whole bitmap read-write in its own pixel format. Every lock must be
            // released with UnlockImage before the bitmap is locked or drawn again.
            BitmapData ImageData = Image.LockBits(new Rectangle(0, 0, Image.Width, Image.Height),
                ImageLockMode.ReadWrite, Image.PixelFormat);

            return ImageData;
        }

        internal static void UnlockImage(Bitmap Image, BitmapData ImageData)
        {
            if (Image == null)
            {
                throw new ArgumentNullException("Image");
            }
            if (ImageData == null)
            {
                throw new ArgumentNullException("ImageData");
            }

            Image.UnlockBits(ImageData);
        }

        #endregion

        public static Image ChangeImageOpacity(Image originalImage, double opacity)
        {
            // Indexed bitmaps have no per-pixel alpha to scale, so the same instance comes back
            // unchanged rather than a copy.
            if ((originalImage.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
            {
                return originalImage;
            }
            Bitmap bmp = (Bitmap)originalImage.Clone();
            PixelFormat pxf = PixelFormat.Format32bppArgb;

            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // Locking as Format32bppArgb makes GDI+ hand over 4-byte B, G, R, A pixels whatever
            // the clone's own format is, so the loop below can take alpha at offset 3.
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadWrite, pxf);

            IntPtr ptr = bmpData.Scan0;

            // At 4 bytes per pixel every row is already 4-byte aligned, so the rows are contiguous
            // and Width * 4 covers one row. A 10 x 5 image gives 200 bytes.
            int numBytes = bmp.Width * bmp.Height * 4;
            byte[] argbValues = new byte[numBytes];

            Marshal.Copy(ptr, argbValues, 0, numBytes);

            for (int i = 0; i < argbValues.Length; i += 4)
            {

                // Fully transparent pixels stay at 0. opacity is meant to be 0..1, and the cast
                // truncates, so alpha 255 at 0.3 becomes 76.
                if (argbValues[i + (4 - 1)] != 0)
                {
                    argbValues[i + 3] = (byte)(argbValues[i + 3] * opacity);
                }
            }
            // Writes the scaled bytes back before UnlockBits, so they land in the clone and the
            // original image is untouched.
            Marshal.Copy(argbValues, 0, ptr, numBytes);

            bmp.UnlockBits(bmpData);
            return bmp;
        }

        /// <summary>
        /// HSB(HSV) to RGB
        /// </summary>
        /// <param name="alpha">0-255</param>
        /// <param name="hue">0-360</param>
        /// <param name="saturation">0.0-1.0</param>
        /// <param name="brightness">0.0-1.0</param>
        /// <returns>Color</returns>
        internal static Color HSB2RGB(int alpha, float hue, float saturation, float brightness)
        {

            // The max/min formulas are those of HSL lightness, which is also what
            // Color.GetBrightness returns. That lets GetHue, GetSaturation and GetBrightness
            // values be fed straight back in.
            float maxColor, midColor, minColor;

            // Zero saturation is a grey. Convert.ToInt32 rounds half to even, so brightness 0.5
            // gives 127.5, which rounds to 128.
            if (0 == saturation)
            {
                return Color.FromArgb(alpha, Convert.ToInt32(brightness * 255), Convert.ToInt32(brightness * 255), Convert.ToInt32(brightness * 255));
            }
            else
            {
                // With brightness 0.75 and saturation 0.5, max = 0.875 and min = 0.625. With
                // brightness 0.25 and saturation 0.5, max = 0.375 and min = 0.125.
                if (0.5 < brightness)
                {
                    maxColor = brightness - brightness * saturation + saturation;
                    minColor = brightness + brightness * saturation - saturation;
                }
                else
                {
                    maxColor = brightness + brightness * saturation;
                    minColor = brightness - brightness * saturation;
                }
            }

            // baseHue is the 60-degree sextant, 0..5. Hue 360 gives 6, which falls to the default
            // case like 0.
            int baseHue = (int)Math.Floor(hue / 60);
            // Moving hues of 300 or more below zero lets sextant 5 use the same subtraction as the
            // others.
            if (300 <= hue)
            {
                hue -= 360;
            }
            hue /= 60;
            // After this step hue is the position inside the sextant: in [0, 1) for even sextants
            // and in [-1, 0) for odd ones. For example, hue 90 gives 1.5 - 2 = -0.5, so mid lies
            // halfway between min and max.
            hue -= 2 * (float)Math.Floor(((baseHue + 1f) % 6f) / 2f);

            if (0 == baseHue % 2)
            {
                midColor = hue * (maxColor - minColor) + minColor;
            }
            else
            {
                midColor = minColor - hue * (maxColor - minColor);
            }

            int max = Convert.ToInt32(maxColor * 255);
            int mid = Convert.ToInt32(midColor * 255);
            int min = Convert.ToInt32(minColor * 255);

            // Each sextant assigns max, mid and min to a different R, G, B order. Sextant 0 and
            // hue 360 give red as max.
            switch (baseHue)
            {
                case 1:
                    {
                        return Color.FromArgb(alpha, mid, max, min);
                    }
                case 2:
                    {
                        return Color.FromArgb(alpha, min, max, mid);
                    }
                case 3:
                    {
                        return Color.FromArgb(alpha, min, mid, max);
                    }
                case 4:
                    {
                        return Color.FromArgb(alpha, mid, min, max);
                    }
                case 5:
                    {
                        return Color.FromArgb(alpha, max, min, mid);
                    }
                default:
                    {
                        return Color.FromArgb(alpha, max, mid, min);
                    }
            }
        }//HSB2RGB


        /// <summary>
        /// Get colors from a plugin to be displayed in parameter objects and the GateGraphObject
        /// </summary>
        internal static Color[] GetColorPalette(uint numColors, Color initialColor, Color backgroundColor)
        {
            float hue = initialColor.GetHue();
            float saturation = initialColor.GetSaturation();
            float brightness = initialColor.GetBrightness();

            Color[] colors = new Color[numColors];
            float colorDistance;
            //we need some special cases for barly visible hue dispersion
            if (colors.Length < 18)
            {
                // Fewer than 18 colors are spaced 20 degrees apart and 18 to 35 colors 10 degrees
                // apart, so small palettes stay clearly distinct. Larger palettes spread evenly
                // over 360 degrees.
                colorDistance = 20;
            }
            else
            {
                if (colors.Length < 36)
                {
                    colorDistance = 10;
                }
                else
                {
                    colorDistance = 360.0f / colors.Length;
                }
            }
            //now set the initial hue just before we start
            hue -= numColors * colorDistance / 2;
            // The start is shifted back by half the total span, and each pass adds one step before
            // use. With 5 colors at 20 degrees the hues are h-30, h-10, h+10, h+30, h+50.
            // numColors 0 gives an empty array.
            for (uint i = 0; i < colors.Length; i++)
            {
                hue += colorDistance;
                // The starting shift is at most 180 degrees, so a single wrap in either direction
                // keeps hue within 0..360. Exactly 360 is left as is, and HSB2RGB treats it like
                // 0.
                if (hue < 0)
                {
                    hue += 360;
                }
                if (hue > 360)
                {
                    hue -= 360;
                }
                colors[i] = GraphicUtils.HSB2RGB(255, hue, saturation, brightness);

            }

            return colors;

        }

        /// <summary>
        /// GetThumbnailImage needs an abort callback. Returning false means thumbnail creation is
        /// never aborted.
        /// </summary>
        public static Boolean ThumbnailCallback()
        { return false; }

        internal static List<Color> GetColorPalette(Bitmap bitmap, uint numColors)
        {
            // Scaling down to 32 x 32, regardless of aspect ratio, caps the count at 1024 pixels
            // and so at most 1024 distinct colors.
            int size = 32;
            Bitmap b = new Bitmap(bitmap.GetThumbnailImage(size, size, new Image.GetThumbnailImageAbort(GraphicUtils.ThumbnailCallback), System.IntPtr.Zero));

            Dictionary<Color, int> colorFrequency = new Dictionary<Color, int>();

            var TempBMPData = GraphicUtils.LockImage(b);
            var TempBMPPixelSize = GraphicUtils.GetPixelSize(TempBMPData);

            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    Color pixelColor = GraphicUtils.GetPixel(TempBMPData, x, y, TempBMPPixelSize);
                    if (colorFrequency.ContainsKey(pixelColor))
                    {
                        colorFrequency[pixelColor]++;
                    }
                    else
                    {
                        colorFrequency.Add(pixelColor, 1);
                    }

                }
            }

            GraphicUtils.UnlockImage(b, TempBMPData);

            b.Dispose();

            List<KeyValuePair<Color, int>> colors = new List<KeyValuePair<Color, int>>(colorFrequency);
            colors.Sort(delegate(KeyValuePair<Color, int> pair1, KeyValuePair<Color, int> pair2)
            {
                // Sorts by descending count. List.Sort is not stable, so colors with equal counts
                // come out in no fixed order.
                return pair2.Value.CompareTo(pair1.Value);
            });

            List<Color> dominantColors = new List<Color>();
            int counter = 0;
            // Returns fewer than numColors when the thumbnail has fewer distinct colors.
            while (counter < colors.Count && counter < numColors)
            {
                dominantColors.Add(colors[counter++].Key);
            }
            return dominantColors;

        }

        public static float DistanceBetweenColors(Color color1, Color color2)
        {
            var hue1 = color1.GetHue();
            var hue2 = color2.GetHue();
            var saturation1 = color1.GetSaturation();
            var saturation2 = color2.GetSaturation();
            var brightness1 = color1.GetBrightness();
            var brightness2 = color2.GetBrightness();

            // Hue difference is taken the short way round the circle and scaled to 0..1, so hues
            // 350 and 10 give 20 / 180, about 0.111. The result lies between 0 and sqrt(3).
            var h = (float)Math.Min(Math.Abs(hue2 - hue1), 360 - Math.Abs(hue2 - hue1)) / 180.0f;
            var s = Math.Abs(saturation2 - saturation1);
            var l = Math.Abs(brightness2 - brightness1);
            return (float)Math.Sqrt(h * h + s * s + l * l);

        }

        public static float DistanceBetweenColorsInCone(Color color1, Color color2)
        {

            var hue1 = color1.GetHue() * Math.PI / 180.0;
            var hue2 = color2.GetHue() * Math.PI / 180.0;
            var saturation1 = color1.GetSaturation();
            var saturation2 = color2.GetSaturation();
            var brightness1 = color1.GetBrightness();
            var brightness2 = color2.GetBrightness();

            // Places each color in a cone whose radius is saturation * brightness. The sum is a
            // squared distance with no square root, so it compares only with other results of this
            // method.
            var x = (float)(Math.Sin(hue1) * saturation1 * brightness1 - Math.Sin(hue2) * saturation2 * brightness2);
            x *= x;
            var y = (float)(Math.Cos(hue1) * saturation1 * brightness1 - Math.Cos(hue2) * saturation2 * brightness2);
            y *= y;
            var z = brightness1 - brightness2;
            z *= z;

            return (x + y + z);
        }
        /// <summary>
        /// returns the index of the nearest color in the list of candidates
        /// or -1 of there is no color at all.
        /// </summary>
        public static short GetNearestColor(Color color, Color[] candidates)
        {

            float minDistance = float.MaxValue;
            short returnValue = -1;
            for (short i = 0; i < candidates.Length; i++)
            {
                // Empty colors are skipped. The strict < keeps the earliest index when distances
                // tie, and the result stays -1 for an empty array or all-empty candidates.
                if (!candidates[i].IsEmpty)
                {
                    float distance = GraphicUtils.DistanceBetweenColors(color, candidates[i]);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        returnValue = i;
                    }
                }

            }
            return returnValue;

        }

        public static float Distance(PointF pt1, PointF pt2)
        {
            return (float)Math.Sqrt((pt2.X - pt1.X) * (pt2.X - pt1.X) + (pt2.Y - pt1.Y) * (pt2.Y - pt1.Y));
        }

        public static PointF FindFoot(float a, float b, float c, PointF pt)
        {
            // Foot of the perpendicular from pt to the line a*x + b*y + c = 0. For a = 1, b = 0, c
            // = 0 and pt (3, 4), t = -3 and the foot is (0, 4). a and b must not both be zero.
            float t = (-1) * (a * pt.X + b * pt.Y + c) / (a * a + b * b);
            float x = t * a + pt.X;
            float y = t * b + pt.Y;

            return new PointF(x, y); ;
        }

        public static bool IsInsideEllipse(PointF center, PointF point, PointF radius)
        {
            float distanceToCenter = DistanceToEllipseCenter(center, point, radius);
            // Values up to 1 count as inside, including the boundary. With center (0, 0), radius
            // (2, 1) and point (1, 0.5) the value is 0.25 + 0.25 = 0.5. A NaN value returns false.
            if (!(distanceToCenter <= 1))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static float DistanceToEllipseCenter(PointF center, PointF point, PointF radius)
        {
            // Squared offsets are divided by squared radii, so a zero radius on either axis
            // divides by zero.
            return (float)Math.Pow((double)(point.X - center.X), 2) / (float)Math.Pow((double)radius.X, 2)
                + (float)Math.Pow((double)(point.Y - center.Y), 2) / (float)Math.Pow((double)radius.Y, 2);
        }

        public static Bitmap RotateBitmap(Bitmap bitmap, float angle)
        {
            int newWidth, newHeight, x, y;
            double origWidth = bitmap.Width;
            double origHeight = bitmap.Height;
            double thetaAngle = Math.Abs(angle);

            double sinTheta = 0;
            double cosTheta = 0;

            // The new size is the bounding box of the rotated rectangle, and 0.0174532925 converts
            // degrees to radians. A 100 x 50 bitmap at 30 degrees gives 50 * 0.5 + 100 * 0.866,
            // truncated to 111 wide, and 100 * 0.5 + 50 * 0.866, truncated to 93 high.
            if (thetaAngle <= 90)
            {
                var theta = 0.0174532925 * thetaAngle;
                sinTheta = Math.Sin(theta);
                cosTheta = Math.Cos(theta);
                newWidth = (int)(origHeight * sinTheta + origWidth * cosTheta);
                newHeight = (int)(origWidth * sinTheta + origHeight * cosTheta);
                x = (newWidth - bitmap.Width) / 2;
                y = (newHeight - bitmap.Height) / 2;

            }
            else if (thetaAngle <= 180)
            {
                // Above 90 degrees the angle is folded back by 90, and width and height swap roles
                // in the formulas.
                thetaAngle -= 90;
                var theta = 0.0174532925 * thetaAngle;
                sinTheta = Math.Sin(theta);
                cosTheta = Math.Cos(theta);
                newWidth = (int)(origWidth * sinTheta + origHeight * cosTheta);
                newHeight = (int)(origHeight * sinTheta + origWidth * cosTheta);
                x = (newWidth - bitmap.Width) / 2;
                y = (newHeight - bitmap.Height) / 2;
            }
            else if (thetaAngle <= 270)
            {
                thetaAngle -= 180;
                var theta = 0.0174532925 * thetaAngle;
                sinTheta = Math.Sin(theta);
                cosTheta = Math.Cos(theta);
                newWidth = (int)(origHeight * sinTheta + origWidth * cosTheta);
                newHeight = (int)(origWidth * sinTheta + origHeight * cosTheta);
                x = (newWidth - bitmap.Width) / 2;
                y = (newHeight - bitmap.Height) / 2;
            }
            else
            {
                thetaAngle -= 270;
                var theta = 0.0174532925 * thetaAngle;
                sinTheta = Math.Sin(theta);
                cosTheta = Math.Cos(theta);
                newWidth = (int)(origWidth * sinTheta + origHeight * cosTheta);
                newHeight = (int)(origHeight * sinTheta + origWidth * cosTheta);
                x = (newWidth - bitmap.Width) / 2;
                y = (newHeight - bitmap.Height) / 2;
            }

            float w = bitmap.Width / 2.0f;
            float h = bitmap.Height / 2.0f;

            Bitmap returnBitmap = new Bitmap(newWidth, newHeight);
            returnBitmap.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
            using (Graphics g = Graphics.FromImage(returnBitmap))
            {
                // Rotates about the center of the source as drawn at (x, y), which keeps it
                // centered in the larger canvas.
                g.TranslateTransform(w + x, h + y);
                g.RotateTransform(angle);
                g.TranslateTransform(-w - x, -h - y);
                g.DrawImage(bitmap, new PointF(x, y));

            }
            return returnBitmap;
        }

        /// <summary>
        /// returns true it the line, defined by point A and B intersects the rectangle.
        /// (1) Determine if the segment overlaps the rectangle bounds in x-axis
        /// (2) Determine if the segment overlaps the rectangle bounds in y-axis
        /// (3) Evaluate the line equation and compare with the rectangle's bounds in y(x)
        /// </summary>
        /// <param name="a">Start of the line</param>
        /// <param name="b">End of the line</param>
        /// <param name="r">reactangle to evaluate</param>
        /// <returns>true if valid intersection, false otherwise</returns>
        public static bool Intersects(PointF a, PointF b, RectangleF r)
        {
            GraphicUtils.Line l = new GraphicUtils.Line(a, b);

            //test overlapping in x-axis
            if (r.Left > l.XMax || r.Right < l.XMin)
                return false;

            //test overlapping in y-axis
            if (r.Bottom < l.YMin || r.Top > l.YMax)
                return false;

            //(3) Evaluate the line equation and compare with the rectangle's bounds in y(x)
            float bottomY = l.CalculateYForX(r.Left);
            // Y of the infinite line at the rectangle's left and right edges.
            float topY = l.CalculateYForX(r.Right);

            // If the line lies on the same side of the rectangle at both edges, it misses the
            // rectangle across its whole width.
            if (r.Top > bottomY && r.Top > topY)
                return false;
            if (r.Bottom < bottomY && r.Bottom < topY)
                return false;

            return true;
        }

        //Struct used to represent a line given its slope and start/end points
        public struct Line
        {
            float xmin;
            float ymin;
            float xmax;
            float ymax;
            float x1;
            float y1;
            float m;

            public float XMin
            {
                get { return xmin; }
            }
            public float XMax
            {
                get { return xmax; }
            }
            public float YMin
            {
                get { return ymin; }
            }
            public float YMax
            {
                get { return ymax; }
            }


            public Line(PointF p1, PointF p2)
            {

                // p1.X == p2.X makes m infinite, or NaN when the two points coincide.
                m = (p2.Y - p1.Y) / (p2.X - p1.X);

                xmin = Math.Min(p1.X, p2.X);
                xmax = Math.Max(p1.X, p2.X);
                ymin = Math.Min(p1.Y, p2.Y);
                ymax = Math.Max(p1.Y, p2.Y);
                //save one of the points
                x1 = p1.X;
                y1 = p1.Y;
            }

            public float CalculateYForX(float x)
            {
                return m * (x - x1) + y1;
            }

        }//Line


    }
}
