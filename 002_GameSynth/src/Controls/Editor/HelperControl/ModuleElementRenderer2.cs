/*
 * Builds and draws pre-rendered drop-shadow images for every concrete module type in the running
 * assembly. A static constructor runs once and, for each qualifying type, makes a temporary module
 * and renders four bitmaps. Each bitmap goes through the same steps: GetShadowBitmap fills the
 * module's rectangle plus one circle per output in black, ApplyBlur turns that mask into an
 * offset, box-blurred black shadow, and CreateModuleModyImage copies the result. DrawModule then
 * finds the cached images by the module's runtime type, maps their area through the view matrix,
 * skips modules outside the clip bounds, and stretches the chosen variant into the transformed
 * bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Reflection;

using GameSynth;
using GameSynth.Data.Patches.Modular;
using Module = GameSynth.Data.Patches.Modular.Module;

namespace GameSynth.Controls.Editor.HelperControl
{
    public class ModuleElementRenderer2
    {
        /// <summary>
        /// Holds the four bitmaps made for one module type; DrawModule picks one from the
        /// instance's Enabled and Selected flags.
        /// </summary>
        private struct ModuleBodyImages
        {
            public Bitmap Normal;
            public Bitmap Selected;
            public Bitmap Disabled;
            public Bitmap DisabledSelected;
        }

        /// <summary>
        /// Keyed by concrete module type and filled only by the static constructor, so every
        /// renderer instance shares the same bitmaps.
        /// </summary>
        private static Dictionary<Type, ModuleBodyImages> m_s_dicModuleBodyImages;
        
        /// <summary>
        /// Scratch path that DrawModule resets on each call, so no geometry from the previous
        /// module is left in it.
        /// </summary>
        private GraphicsPath m_gPath;

        #region Static Operations

        static ModuleElementRenderer2()
        {
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            m_s_dicModuleBodyImages = new Dictionary<Type, ModuleBodyImages>();
            // Every type in the executing assembly is scanned, so only module classes compiled
            // into this assembly get images.
            var arrModule = Assembly.GetExecutingAssembly().GetTypes();
            foreach (var moduleType in arrModule)
            {
                if (moduleType.IsAbstract)
                    continue;
                
                // The non-inherited lookup means the attribute must sit on the class itself, not
                // on a base class.
                if (moduleType.GetCustomAttributes(typeof(Data.Patches.Modular.ModuleAttribute), false).Length == 1)
                {
                    // Only a direct base of Module or PolyphonicModule qualifies; a class two
                    // levels down gets no images and DrawModule skips it.
                    if (moduleType.BaseType == typeof(Module) ||
                        moduleType.BaseType == typeof(PolyphonicModule))
                    {
                        // Activator.CreateInstance needs an accessible parameterless constructor
                        // and throws otherwise, which fails the static constructor for the whole
                        // class.
                        var tempModule = (Module)Activator.CreateInstance(moduleType);
                        m_s_dicModuleBodyImages.Add(moduleType, new ModuleBodyImages() 
                        {
                            Normal = CreateModuleModyImage(tempModule, false, false),
                            Selected = CreateModuleModyImage(tempModule, true, false),
                            Disabled = CreateModuleModyImage(tempModule, false, true),
                            DisabledSelected = CreateModuleModyImage(tempModule, true, false),
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Copies the blurred shadow into a new bitmap of the same size; the shadow bitmap is
        /// disposed when the using block ends, so the returned copy is the only result.
        /// </summary>
        private static Bitmap CreateModuleModyImage(Module module, bool selected,bool disabled)
        {
            Bitmap resultBitmap = null;

            using (var shadowBitmap = GetShadowBitmap(module))
            {
                resultBitmap = new Bitmap(shadowBitmap.Width, shadowBitmap.Height);
                using (var g = Graphics.FromImage(resultBitmap))
                {
                    g.Clear(Color.Transparent);
                    g.DrawImage(shadowBitmap, 0, 0, shadowBitmap.Width, shadowBitmap.Height);
                }
            }
            return resultBitmap;
        }

        /// <summary>
        /// Returns a blurred shadow of the module outline: the rectangle of module.Size plus a
        /// circle of diameter 10 at each output.
        /// </summary>
        private static Bitmap GetShadowBitmap(Module module)
        {
            Bitmap resultBitmap = null;
            // Winding fill keeps the areas where the circles overlap the rectangle filled, so the
            // shape fills as one silhouette.
            using (GraphicsPath path = new GraphicsPath(FillMode.Winding))
            {
                path.Reset();
                path.StartFigure();
                path.AddRectangle(new RectangleF(0, 0, module.Size.Width, module.Size.Height));

                const float EllipseDiameter = 10;
                const float RectangleToLength = EllipseDiameter / 2;
                foreach (var output in module.Outputs)
                {
                    // Output positions are fractions of the module size; for example, a 100x50
                    // module with an output at (1, 0.5) gets a circle centred on (100, 25), which
                    // widens the bounds to x = 105.
                    float x = module.Size.Width * output.Value.Position.X;
                    float y = module.Size.Height * output.Value.Position.Y;
                    path.AddEllipse(x - RectangleToLength, y - RectangleToLength, EllipseDiameter, EllipseDiameter);
                }
                // Circles that stick out past the rectangle widen the bounds. The path is shifted
                // by their negative origin so that the filled bitmap starts at 0,0.
                Rectangle boundingRect = Rectangle.Round(path.GetBounds());
                using (var shift = new Matrix())
                {
                    shift.Translate(-boundingRect.X, -boundingRect.Y);
                    path.Transform(shift);
                }
                boundingRect.Location = Point.Empty;
                // A module with zero size and no outputs gives zero bounds, and the Bitmap
                // constructor throws on a zero width or height.
                using (Bitmap bitmap = new Bitmap(boundingRect.Width, boundingRect.Height))
                {
                    using (Graphics g1 = Graphics.FromImage(bitmap))
                    {
                        g1.Clear(Color.Transparent);
                        g1.FillPath(Brushes.Black, path);
                    }
                    resultBitmap = ApplyBlur(bitmap, boundingRect);
                }
            }
            return resultBitmap;
        }

        /// <summary>
        /// Makes a black shadow of sourceBitmap shifted by 2 pixels and box-blurred with radius 2.
        /// Because rectSource starts at 0,0 here, a W x H source gives a (W+4) x (H+4) result; each
        /// result pixel (x, y) averages source alpha over columns x-4..x and rows y-4..y.
        /// </summary>
        private static unsafe Bitmap ApplyBlur(Bitmap sourceBitmap, Rectangle rectSource)
        {
            Bitmap resultBitmap = null;
            var pointOffset = new Point(2, 2);
            var rectShadow = rectSource;
            rectShadow.Offset(pointOffset);
            int iBlurRadius = 2;
            var rectShadowBlurred = rectShadow;
            rectShadowBlurred.Inflate(iBlurRadius, iBlurRadius);
            // The region covers the unshifted source and the shifted, inflated shadow; with a
            // source at 0,0 it is (0, 0, W+4, H+4).
            var rectDrawRegion = Rectangle.Union(rectSource, rectShadowBlurred);
            var pointContentOffset = new Point(rectDrawRegion.X - rectSource.X, rectDrawRegion.Y - rectSource.Y);
            resultBitmap = new Bitmap(rectDrawRegion.Width, rectDrawRegion.Height);
            BitmapData destBitmapData = resultBitmap.LockBits(
                new Rectangle(0, 0, rectDrawRegion.Width, rectDrawRegion.Height),
                ImageLockMode.ReadWrite,
                resultBitmap.PixelFormat);
            BitmapData sourceBitmapData = sourceBitmap.LockBits(
                rectSource,
                ImageLockMode.ReadWrite,
                sourceBitmap.PixelFormat);
            // The blurred shadow rectangle and the draw region share their origin here, so pDest
            // begins at the first destination pixel.
            byte* pDest = (byte*)destBitmapData.Scan0 + (rectShadowBlurred.Y - rectDrawRegion.Y) * destBitmapData.Stride + (rectShadowBlurred.X - rectDrawRegion.X) * 4;
            // The source pointer starts 4 rows up and 4 pixels left of Scan0, so walking right and
            // down lands on the top-left of each 5x5 window; it is read only after the range
            // checks below.
            byte* pSource = (byte*)sourceBitmapData.Scan0 + (-iBlurRadius - iBlurRadius) * sourceBitmapData.Stride + (-iBlurRadius - iBlurRadius) * 4;
            // A 5x5 window, so the divisor is 25.
            int iDivisor = (1 + iBlurRadius + iBlurRadius) * (1 + iBlurRadius + iBlurRadius);
            Color shadowColor = Color.Black;
            float alpha = shadowColor.A / (float)255;
            int iDestRightOffset = destBitmapData.Stride;
            int iSourceRightOffset = sourceBitmapData.Stride;
            for (int y = 0; y < rectShadowBlurred.Height; y++)
            {
                byte* pTempDest = pDest;
                byte* pTempSource = pSource;
                for (int x = 0; x < rectShadowBlurred.Width; x++)
                {
                    int iSum = 0;
                    byte* pTempSource2 = pTempSource;
                    for (int offsetY = y - iBlurRadius - iBlurRadius; offsetY <= y; offsetY++)
                    {
                        // Rows outside the source add nothing to the sum, which fades the shadow
                        // toward its edges.
                        if (offsetY >= 0 && offsetY < rectSource.Height)
                        {
                            byte* pTempSource3 = pTempSource2;
                            for (int offsetX = x - iBlurRadius - iBlurRadius; offsetX <= x; offsetX++)
                            {
                                if (offsetX >= 0 && offsetX < rectSource.Width)
                                {
                                    // In 32bpp ARGB memory the bytes run B, G, R, A, so index 3 is
                                    // the alpha of the filled mask.
                                    iSum += pTempSource3[3];
                                }
                                pTempSource3 += 4;
                            }
                        }
                        pTempSource2 += iSourceRightOffset;
                    }
                    pTempDest[0] = shadowColor.B;
                    pTempDest[1] = shadowColor.G;
                    pTempDest[2] = shadowColor.R;
                    // The integer division happens first: a window that is fully covered gives
                    // 25*255/25 = 255, and a window with only one covered pixel gives 255/25 = 10.
                    pTempDest[3] = (byte)((iSum / iDivisor) * alpha);
                    pTempDest += 4;
                    pTempSource += 4;
                }
                pDest += iDestRightOffset;
                pSource += iSourceRightOffset;
            }
            sourceBitmap.UnlockBits(sourceBitmapData);
            resultBitmap.UnlockBits(destBitmapData);
            return resultBitmap;
        }

        #endregion Static Operations

        #region Public Operations

        public ModuleElementRenderer2()
        {
            m_gPath = new GraphicsPath();
        }

        /// <summary>
        /// Finalizer of an instance. It releases only this instance's path; the shared static
        /// images stay available to every other renderer.
        /// </summary>
        ~ModuleElementRenderer2()
        {
            m_gPath.Dispose();
            m_gPath = null;
        }

        #endregion Public Operations

        #region Public Operations

        /// <summary>
        /// Draws the cached shadow for the module's runtime type at its position; types with no
        /// cached images draw nothing.
        /// </summary>
        public void DrawModule(Graphics g, Matrix matrix, ModuleInstance moduleInstance)
        {
            var type = moduleInstance.Module.GetType();
            if (m_s_dicModuleBodyImages.ContainsKey(type))
            {
                // The rectangle is in module coordinates and sized by the image, so the padding
                // added by the outputs and the blur is included.
                var gristRect = new RectangleF(moduleInstance.Position, m_s_dicModuleBodyImages[type].Normal.Size);
                m_gPath.Reset();
                m_gPath.AddRectangle(gristRect);
                m_gPath.Transform(matrix);

                // Clipping
                if (!g.ClipBounds.IntersectsWith(m_gPath.GetBounds()))
                    return;

                // The enabled state picks the image pair and the selection state picks the image
                // within it; the image is stretched into the axis-aligned bounds of the
                // transformed rectangle.
                if (moduleInstance.Enabled)
                {
                    if (moduleInstance.Selected)
                    {
                        g.DrawImage(m_s_dicModuleBodyImages[type].Selected, m_gPath.GetBounds());
                    }
                    else
                    {
                        g.DrawImage(m_s_dicModuleBodyImages[type].Normal, m_gPath.GetBounds());
                    }
                }
                else
                {
                    if (moduleInstance.Selected)
                        g.DrawImage(m_s_dicModuleBodyImages[type].DisabledSelected, m_gPath.GetBounds());
                    else
                        g.DrawImage(m_s_dicModuleBodyImages[type].Disabled, m_gPath.GetBounds());
                }
            }
        }

        #endregion Public Operations
    }
}
