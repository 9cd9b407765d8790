using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Builds cursors from images in managed code: the image is written as a 32-bit .cur in
    /// memory and read back by Cursor, so no native icon calls are needed.
    /// </summary>
    public static class CursorUtils
    {
        /// <summary>
        /// The offset is where the image's top-left corner lies from the mouse point, so the hot
        /// spot is the image point (-offset.Width, -offset.Height); with centerHotSpot the offset
        /// is taken from the image centre instead.
        /// </summary>
        public static Cursor CreateCursorFromImage(Image image, Size offset, bool centerHotSpot = false)
        {
            int hotX = -offset.Width;
            int hotY = -offset.Height;
            if (centerHotSpot)
            {
                hotX += image.Width / 2;
                hotY += image.Height / 2;
            }

            using (Bitmap bitmap = new Bitmap(image))
                return CreateCursor(bitmap, hotX, hotY);
        }

        public static Cursor CreateCursor(Bitmap bitmap, int hotX, int hotY)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            hotX = Math.Max(0, Math.Min(width - 1, hotX));
            hotY = Math.Max(0, Math.Min(height - 1, hotY));

            int maskStride = ((width + 31) / 32) * 4;
            int imageSize = 40 + width * height * 4 + maskStride * height;

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            // ICONDIR: reserved, type 2 (cursor), one image.
            writer.Write((ushort)0);
            writer.Write((ushort)2);
            writer.Write((ushort)1);
            // ICONDIRENTRY: a size of 256 or more is written as 0.
            writer.Write((byte)(width >= 256 ? 0 : width));
            writer.Write((byte)(height >= 256 ? 0 : height));
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((ushort)hotX);
            writer.Write((ushort)hotY);
            writer.Write(imageSize);
            writer.Write(6 + 16);

            // BITMAPINFOHEADER: the height counts the colour rows and the mask rows.
            writer.Write(40);
            writer.Write(width);
            writer.Write(height * 2);
            writer.Write((ushort)1);
            writer.Write((ushort)32);
            writer.Write(0);
            writer.Write(width * height * 4 + maskStride * height);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);

            // Colour rows bottom-up, as BGRA.
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    writer.Write(c.B);
                    writer.Write(c.G);
                    writer.Write(c.R);
                    writer.Write(c.A);
                }
            }
            // AND mask bottom-up: a set bit is a transparent pixel.
            for (int y = height - 1; y >= 0; y--)
            {
                byte[] row = new byte[maskStride];
                for (int x = 0; x < width; x++)
                {
                    if (bitmap.GetPixel(x, y).A == 0)
                        row[x / 8] |= (byte)(0x80 >> (x % 8));
                }
                writer.Write(row);
            }

            writer.Flush();
            stream.Position = 0;
            return new Cursor(stream);
        }

        /// <summary>
        /// Frees the cursor made by CreateCursor or CreateCursorFromImage.
        /// </summary>
        public static void DestroyCursor(Cursor cursor)
        {
            if (cursor != null)
                cursor.Dispose();
        }
    }
}
