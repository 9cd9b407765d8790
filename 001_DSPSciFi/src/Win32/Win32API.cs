using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

// DSP Motion compiles this file too (DSP_MOTION), in its own namespace and with its own name
// for the constants class.
#if DSP_MOTION
namespace DSP_Motion.Win32
#else
namespace DSP_SciFi.Win32
#endif
{
    /// <summary>
    /// Window style values used by the layered windows.
    /// </summary>
#if DSP_MOTION
    public static class Win32Const
#else
    public static class Constants
#endif
    {
        public const int WS_EX_LAYERED = 0x80000;
    }

    /// <summary>
    /// The user32/gdi32 calls that push a composed 32-bit bitmap to a layered window. Where the
    /// host has no such entry points (Mono on Linux), each member does the same work in managed
    /// code: a memory DC remembers the bitmap selected into it, and UpdateLayeredWindow shows that
    /// bitmap as the form's background, with the form's region cut from the bitmap's alpha.
    /// </summary>
    public static class Win32API
    {
        public const byte AC_SRC_OVER = 0x00;
        public const byte AC_SRC_ALPHA = 0x01;
        public const int ULW_ALPHA = 0x00000002;

        [StructLayout(LayoutKind.Sequential)]
        public struct Win32Point
        {
            public int x;
            public int y;

            public Win32Point(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Win32Size
        {
            public int cx;
            public int cy;

            public Win32Size(int cx, int cy)
            {
                this.cx = cx;
                this.cy = cy;
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        #region Native entry points
        [DllImport("user32.dll", EntryPoint = "GetDC", ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr NativeGetDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true)]
        private static extern int NativeReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr NativeCreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC", ExactSpelling = true, SetLastError = true)]
        private static extern bool NativeDeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject", ExactSpelling = true)]
        private static extern IntPtr NativeSelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", ExactSpelling = true, SetLastError = true)]
        private static extern bool NativeDeleteObject(IntPtr hObject);

        [DllImport("user32.dll", EntryPoint = "UpdateLayeredWindow", ExactSpelling = true, SetLastError = true)]
        private static extern bool NativeUpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Win32Point pptDst, ref Win32Size psize, IntPtr hdcSrc, ref Win32Point pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

        [DllImport("user32.dll", EntryPoint = "GetCaretPos")]
        private static extern bool NativeGetCaretPos(out Point lpPoint);

        // Under Mono, Bitmap.GetHbitmap hands out a GDI+ image; this frees it.
        [DllImport("gdiplus.dll")]
        private static extern int GdipDisposeImage(IntPtr image);
        #endregion

        #region Managed state
        /// <summary>
        /// Set once a Windows entry point is found missing; from then on every member works in
        /// managed code.
        /// </summary>
        private static bool m_bManaged = false;
        private static readonly IntPtr m_screenDC = new IntPtr(1);
        private static long m_nextDC = 16;
        private static readonly object m_lock = new object();
        // Memory DC -> object selected into it.
        private static readonly Dictionary<IntPtr, IntPtr> m_memoryDCs = new Dictionary<IntPtr, IntPtr>();
        // Window handle -> bitmap it shows, and the region cut from that bitmap.
        private static readonly Dictionary<IntPtr, Bitmap> m_windowBitmaps = new Dictionary<IntPtr, Bitmap>();
        private static readonly Dictionary<IntPtr, List<Rectangle>> m_windowShapes = new Dictionary<IntPtr, List<Rectangle>>();
        #endregion

        public static IntPtr GetDC(IntPtr hWnd)
        {
            if (!m_bManaged)
            {
                try { return NativeGetDC(hWnd); }
                catch (EntryPointNotFoundException) { m_bManaged = true; }
                catch (DllNotFoundException) { m_bManaged = true; }
            }
            return m_screenDC;
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            if (!m_bManaged)
            {
                try { return NativeReleaseDC(hWnd, hDC); }
                catch (EntryPointNotFoundException) { m_bManaged = true; }
                catch (DllNotFoundException) { m_bManaged = true; }
            }
            return 1;
        }

        public static IntPtr CreateCompatibleDC(IntPtr hDC)
        {
            if (!m_bManaged)
            {
                try { return NativeCreateCompatibleDC(hDC); }
                catch (EntryPointNotFoundException) { m_bManaged = true; }
                catch (DllNotFoundException) { m_bManaged = true; }
            }
            lock (m_lock)
            {
                IntPtr memDC = new IntPtr(++m_nextDC);
                m_memoryDCs[memDC] = IntPtr.Zero;
                return memDC;
            }
        }

        public static bool DeleteDC(IntPtr hdc)
        {
            if (!m_bManaged)
            {
                try { return NativeDeleteDC(hdc); }
                catch (EntryPointNotFoundException) { m_bManaged = true; }
                catch (DllNotFoundException) { m_bManaged = true; }
            }
            lock (m_lock)
            {
                return m_memoryDCs.Remove(hdc);
            }
        }

        public static IntPtr SelectObject(IntPtr hDC, IntPtr hObject)
        {
            if (!m_bManaged)
            {
                try { return NativeSelectObject(hDC, hObject); }
                catch (EntryPointNotFoundException) { m_bManaged = true; }
                catch (DllNotFoundException) { m_bManaged = true; }
            }
            lock (m_lock)
            {
                IntPtr previous;
                if (!m_memoryDCs.TryGetValue(hDC, out previous))
                {
                    return IntPtr.Zero;
                }
                m_memoryDCs[hDC] = hObject;
                return previous;
            }
        }

        public static bool DeleteObject(IntPtr hObject)
        {
            if (!m_bManaged)
            {
                try { return NativeDeleteObject(hObject); }
                catch (EntryPointNotFoundException) { m_bManaged = true; }
                catch (DllNotFoundException) { m_bManaged = true; }
            }
            if (hObject == IntPtr.Zero)
            {
                return false;
            }
            return GdipDisposeImage(hObject) == 0;
        }

        /// <summary>
        /// Managed path: the window takes the position and size given, shows the bitmap selected
        /// into hdcSrc as its background, and its region becomes the bitmap's opaque part (alpha of
        /// at least half). The bitmap is kept per window handle until the next update.
        /// </summary>
        public static bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Win32Point pptDst, ref Win32Size psize, IntPtr hdcSrc, ref Win32Point pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags)
        {
            if (!m_bManaged)
            {
                try { return NativeUpdateLayeredWindow(hwnd, hdcDst, ref pptDst, ref psize, hdcSrc, ref pprSrc, crKey, ref pblend, dwFlags); }
                catch (EntryPointNotFoundException) { m_bManaged = true; }
                catch (DllNotFoundException) { m_bManaged = true; }
            }

            Form form = Control.FromHandle(hwnd) as Form;
            IntPtr hBitmap;
            lock (m_lock)
            {
                if (form == null || !m_memoryDCs.TryGetValue(hdcSrc, out hBitmap) || hBitmap == IntPtr.Zero)
                {
                    return false;
                }
            }

            Bitmap bitmap = Image.FromHbitmap(hBitmap);
            if (pprSrc.x != 0 || pprSrc.y != 0 || bitmap.Width != psize.cx || bitmap.Height != psize.cy)
            {
                Bitmap part = bitmap.Clone(new Rectangle(pprSrc.x, pprSrc.y, psize.cx, psize.cy), PixelFormat.Format32bppArgb);
                bitmap.Dispose();
                bitmap = part;
            }

            // Place and size the window as the layered update does
            Point location = new Point(pptDst.x, pptDst.y);
            if (form.Location != location)
            {
                form.Location = location;
            }
            Size size = new Size(psize.cx, psize.cy);
            if (form.Size != size)
            {
                form.Size = size;
            }

            // Shape of the window
            List<Rectangle> shape = GetOpaqueRectangles(bitmap);
            List<Rectangle> previousShape;
            lock (m_lock)
            {
                m_windowShapes.TryGetValue(hwnd, out previousShape);
                m_windowShapes[hwnd] = shape;
            }
            if (previousShape == null || !SameRectangles(previousShape, shape))
            {
                GraphicsPath path = new GraphicsPath();
                if (shape.Count > 0)
                {
                    path.AddRectangles(shape.ToArray());
                }
                form.Region = new Region(path);
            }

            // Whole-window alpha
            double opacity = pblend.SourceConstantAlpha / 255.0;
            if (form.Opacity != opacity)
            {
                form.Opacity = opacity;
            }

            // Show the bitmap
            Bitmap previousBitmap;
            bool firstUpdate;
            lock (m_lock)
            {
                firstUpdate = !m_windowBitmaps.TryGetValue(hwnd, out previousBitmap);
                m_windowBitmaps[hwnd] = bitmap;
            }
            if (firstUpdate)
            {
                form.HandleDestroyed += (sender, e) => ForgetWindow(hwnd);
            }
            form.BackgroundImageLayout = ImageLayout.None;
            form.BackgroundImage = bitmap;
            if (previousBitmap != null)
            {
                previousBitmap.Dispose();
            }
            form.Invalidate(true);

            return true;
        }

        private static void ForgetWindow(IntPtr hwnd)
        {
            lock (m_lock)
            {
                m_windowBitmaps.Remove(hwnd);
                m_windowShapes.Remove(hwnd);
            }
        }

        /// <summary>
        /// Managed path: the caret is taken at the end of the selection start of the focused text
        /// control of the active form, in that control's client coordinates.
        /// </summary>
        public static bool GetCaretPos(out Point lpPoint)
        {
            if (!m_bManaged)
            {
                try { return NativeGetCaretPos(out lpPoint); }
                catch (EntryPointNotFoundException) { m_bManaged = true; }
                catch (DllNotFoundException) { m_bManaged = true; }
            }

            lpPoint = Point.Empty;
            Control control = Form.ActiveForm;
            foreach (Form form in Application.OpenForms)
            {
                if (control == null && form.ContainsFocus)
                {
                    control = form;
                }
            }
            while (control is ContainerControl && ((ContainerControl)control).ActiveControl != null)
            {
                control = ((ContainerControl)control).ActiveControl;
            }
            if (control == null || control is Form)
            {
                return false;
            }

            string text = control.Text;
            int caret = text.Length;
            if (control is TextBoxBase)
            {
                caret = ((TextBoxBase)control).SelectionStart;
            }
            else if (control is ComboBox)
            {
                caret = ((ComboBox)control).SelectionStart;
            }
            caret = Math.Max(0, Math.Min(caret, text.Length));

            Size textSize = TextRenderer.MeasureText(text.Substring(0, caret), control.Font, Size.Empty, TextFormatFlags.NoPadding);
            lpPoint = new Point(caret == 0 ? 0 : textSize.Width, 0);
            return true;
        }

        /// <summary>
        /// Rectangles covering the pixels of alpha 128 or more: runs of each row, with identical
        /// consecutive rows joined into one rectangle.
        /// </summary>
        private static List<Rectangle> GetOpaqueRectangles(Bitmap bitmap)
        {
            List<Rectangle> result = new List<Rectangle>();
            Rectangle bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData data = bitmap.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[bitmap.Width];
            List<Rectangle> open = new List<Rectangle>();

            try
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row, 0, bitmap.Width);

                    List<Rectangle> runs = new List<Rectangle>();
                    int x = 0;
                    while (x < row.Length)
                    {
                        if (((row[x] >> 24) & 0xFF) >= 128)
                        {
                            int start = x;
                            while (x < row.Length && ((row[x] >> 24) & 0xFF) >= 128)
                            {
                                x++;
                            }
                            runs.Add(new Rectangle(start, y, x - start, 1));
                        }
                        else
                        {
                            x++;
                        }
                    }

                    bool sameAsAbove = runs.Count == open.Count;
                    for (int i = 0; sameAsAbove && i < runs.Count; i++)
                    {
                        sameAsAbove = runs[i].X == open[i].X && runs[i].Width == open[i].Width;
                    }

                    if (sameAsAbove)
                    {
                        for (int i = 0; i < open.Count; i++)
                        {
                            Rectangle r = open[i];
                            r.Height++;
                            open[i] = r;
                        }
                    }
                    else
                    {
                        result.AddRange(open);
                        open = runs;
                    }
                }
                result.AddRange(open);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            return result;
        }

        private static bool SameRectangles(List<Rectangle> a, List<Rectangle> b)
        {
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
