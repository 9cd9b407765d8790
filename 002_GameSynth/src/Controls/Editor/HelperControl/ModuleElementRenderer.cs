/*
 * Draws the modular patch editor with GDI+: wires between plugs, module bodies with type-colored
 * bands, names, icons, pins, drop shadows and a dotted ghost outline. Plug positions come from two
 * dictionaries keyed by module ID, which the constructor stores by reference. Geometry is built in
 * patch coordinates in a caller-supplied GraphicsPath and then transformed by the shared matrix
 * before drawing. Costly bitmaps are cached: shadows per module type name, scaled icons per icon
 * key and zoom, and the infinite symbol per zoom. DrawModuleBody runs the per-module sequence, and
 * every step resets and reuses the same path, so its contents never survive a call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using tsugiAudioExporter;

namespace GameSynth.Controls.Editor.HelperControl {
  /// <summary>
  /// Owns no Graphics; each drawing method receives the target Graphics and a scratch path from the
  /// caller, and the finalizer disposes the cached bitmaps.
  /// </summary>
  public class ModuleElementRenderer {
    /// <summary>
    /// Used as the pen width for the top and bottom bands, which are drawn 5 units inside each
    /// edge, so each band covers the 10 units next to that edge.
    /// </summary>
    private const int HEIGHT_MODULE_TYPE_COLOR_LABEL = 10;
    /// <summary>
    /// Passed as the style argument of GraphicsPath.AddString; with the size below it is measured
    /// before the matrix is applied, so the text scales with zoom.
    /// </summary>
    private const int FONT_STYLE_MODULE_NAME = 2;
    private const int FONT_SIZE_MODULE_NAME = 20;
    private static readonly Color COLOR_MODULE_BODY = Color.FromArgb(45, 48, 51);
    private static readonly Color COLOR_MODULE_DISABLED_BODY = Color.FromArgb(22, 24, 25);
    /// <summary>
    /// Per module ID, a list of (plug name, top-left corner of the pin square in patch
    /// coordinates); the center is that corner plus half the pin size.
    /// </summary>
    private readonly Dictionary<Guid, List<Tuple<string, PointF>>> m_dicInputPlugPosition;
    private readonly Dictionary<Guid, List<Tuple<string, PointF>>> m_dicOutputPlugPosition;
    private readonly float m_pinSize;
    /// <summary>
    /// Stored by reference, so any later change the caller makes to this matrix applies to every
    /// subsequent draw.
    /// </summary>
    private readonly Matrix m_matrix;
    private FontFamily m_fontFamily = new FontFamily("Arial");
    private StringFormat m_moduleNameStringFormat;
    /// <summary>
    /// Keyed by Type.Name, so every module of one type shares a single shadow shape; a hit hands
    /// out a clone that the caller disposes.
    /// </summary>
    private Dictionary<string, Bitmap> m_dicShadowBitmap;
    /// <summary>
    /// Outer key comes from GetSmallIconsDictionaryKey, inner key is the zoom; entries are only
    /// ever added.
    /// </summary>
    private Dictionary<string, Dictionary<PointF, Bitmap>> m_scaledModuleIconDictionary = 
      new Dictionary<string, Dictionary<PointF, Bitmap>>();
    /// <summary>
    /// Keyed by zoom alone, because the symbol image is the same for every module.
    /// </summary>
    private Dictionary<PointF, Bitmap> m_scaledInfiniteSymbolDictionary = 
      new Dictionary<PointF, Bitmap>();

    public float PinSize { get { return m_pinSize; } }

    public ModuleElementRenderer(Dictionary<Guid, List<Tuple<string, PointF>>> dicInputPlugPos, Dictionary<Guid, List<Tuple<string, PointF>>> dicOutputPlugPos,
                                 float pinSize, Matrix matrix) {
      this.m_dicInputPlugPosition = dicInputPlugPos;
      this.m_dicOutputPlugPosition = dicOutputPlugPos;
      this.m_pinSize = pinSize;
      this.m_matrix = matrix;

      // Near alignment with vertical centering places the name at the left of its rectangle, at
      // the module's mid-height.
      this.m_moduleNameStringFormat = new StringFormat();
      this.m_moduleNameStringFormat.Alignment = StringAlignment.Near;
      this.m_moduleNameStringFormat.LineAlignment = StringAlignment.Center;

      this.m_dicShadowBitmap = new Dictionary<string, Bitmap>();
    }

    /// <summary>
    /// Each loop snapshots its keys with ToArray, because writing values back through the indexer
    /// while enumerating the live key collection would invalidate the enumerator.
    /// </summary>
    ~ModuleElementRenderer() {
      if (this.m_dicShadowBitmap != null) {
        foreach (var key in this.m_dicShadowBitmap.Keys.ToArray()) {
          this.m_dicShadowBitmap[key].Dispose();
          this.m_dicShadowBitmap[key] = null;
        }
      }

      if (this.m_scaledInfiniteSymbolDictionary != null) {
        foreach (var dic in this.m_scaledModuleIconDictionary) {
          foreach (var point in dic.Value.Keys.ToArray()) {
            dic.Value[point].Dispose();
            dic.Value[point] = null;
          }
        }
      }

      if (this.m_scaledInfiniteSymbolDictionary != null) {
        foreach (var point in this.m_scaledInfiniteSymbolDictionary.Keys.ToArray()) {
          this.m_scaledInfiniteSymbolDictionary[point].Dispose();
          this.m_scaledInfiniteSymbolDictionary[point] = null;
        }
      }
    }

    /// <summary>
    /// Returns without drawing if either module has no plug list; Single throws if the plug name is
    /// missing or appears twice in that list.
    /// </summary>
    public void DrawPlugToPlugWire(Graphics g, GraphicsPath gPath, Wire wire) {
      if (!this.m_dicOutputPlugPosition.ContainsKey(wire.SourceModule)) {
        return;
      }

      if (!this.m_dicInputPlugPosition.ContainsKey(wire.DestModule)) {
        return;
      }

      PointF start = this.GetPlugCenterPoint(
        this.m_dicOutputPlugPosition[wire.SourceModule].Single(t => t.Item1 == wire.SourcePlug).Item2);
      PointF end = this.GetPlugCenterPoint(
        this.m_dicInputPlugPosition[wire.DestModule].Single(t => t.Item1 == wire.DestPlug).Item2);

      this.DrawWire(g, gPath, start, end, wire);
    }

    /// <summary>
    /// The curve passes through a control point at 33% of the X span and 40% of the Y span: start
    /// (0,0) and end (300,100) give (99,40), with tension 0.5.
    /// </summary>
    public void DrawWire(Graphics g, GraphicsPath gPath, PointF start, PointF end, Wire wire = null) {
      PointF[] cornerPoints = new PointF[3];
      cornerPoints[0] = start;
      cornerPoints[2] = end;
      cornerPoints[1].X = start.X + ((end.X - start.X) * 0.33f);
      cornerPoints[1].Y = start.Y + ((end.Y - start.Y) * 0.40f);

      gPath.Reset();
      gPath.AddCurve(cornerPoints, 0.5f);
      // The path is moved to screen space; the pen also carries the matrix, so stroke widths scale
      // with zoom as well.
      gPath.Transform(this.m_matrix);

      // Two passes, a 4-wide black stroke and then a 2-wide dark gray stroke over it, leave a thin
      // black outline on each side of the wire.
      using (var pen = new Pen(Color.Black, 4)) {
        pen.Transform = this.m_matrix;
        pen.StartCap = LineCap.Round;
        pen.EndCap = LineCap.Round;
        g.DrawPath(pen, gPath);
        pen.Color = Color.FromArgb(30, 30, 30);
        pen.Width = 2;
        g.DrawPath(pen, gPath);
        if (wire != null) {
          // A clone is stored because the caller's gPath is reset by the next drawing call; the
          // stored path is in transformed coordinates.
          wire.WirePath = (GraphicsPath)gPath.Clone();
        }
      }
    }

    /// <summary>
    /// Same curve shape as DrawWire, but drawn in the Graphics' own coordinates without the matrix,
    /// using a private path that is disposed afterwards.
    /// </summary>
    public void DrawWireForSignalAnalysis(Graphics g, PointF start, PointF end) {
      PointF[] cornerPoints = new PointF[3];
      cornerPoints[0] = start;
      cornerPoints[2] = end;
      cornerPoints[1].X = start.X + ((end.X - start.X) * 0.33f);
      cornerPoints[1].Y = start.Y + ((end.Y - start.Y) * 0.40f);

      using (var path = new GraphicsPath(FillMode.Winding)) {
        path.AddCurve(cornerPoints, 0.5f);
        using (var pen = new Pen(Color.Goldenrod, 4)) {
          pen.StartCap = LineCap.Round;
          pen.EndCap = LineCap.Round;
          g.DrawPath(pen, path);
          pen.DashStyle = DashStyle.Dash;
          pen.Color = Color.Yellow;
          pen.Width = 2;
          g.DrawPath(pen, path);
        }
      }
    }

    /// <summary>
    /// Builds the shadow silhouette at the origin: a rectangle of the module's size plus the output
    /// pin circles shifted relative to the module corner; input pins are not included.
    /// </summary>
    public void DrawModuleShadow(Graphics g, GraphicsPath gPath, RectangleF moduleRect, Guid moduleId, Type moduleType) {
      gPath.Reset();
      gPath.StartFigure();
      gPath.AddRectangle(new RectangleF(0, 0, moduleRect.Width, moduleRect.Height));
      if (this.m_dicOutputPlugPosition.ContainsKey(moduleId)) {
        foreach (var output in this.m_dicOutputPlugPosition[moduleId]) {
          gPath.AddEllipse(output.Item2.X - moduleRect.X, output.Item2.Y - moduleRect.Y, this.m_pinSize, this.m_pinSize);
        }
      }
      gPath.CloseFigure();

      // Returns early when the silhouette bounds round to zero width or height, since no shadow
      // bitmap exists then.
      using (var bitmap = GetModuleBodyShadowBitmap(gPath, moduleType)) {
        if (bitmap == null) {
          return;
        }
        gPath.Reset();
        // The fill area is the shadow bitmap's size, which exceeds the module: a 100x50 silhouette
        // yields a 104x54 shadow, so it spills 4 units right and down.
        gPath.AddRectangle(new RectangleF(moduleRect.X, moduleRect.Y, bitmap.Width, bitmap.Height));
        gPath.Transform(this.m_matrix);
        gPath.FillMode = FillMode.Winding;

        using (var textureBrush = new TextureBrush(bitmap)) {
          textureBrush.WrapMode = WrapMode.Clamp;
          // Translating a clone of the matrix by the module position puts the bitmap's pixel (0,0)
          // at the module's top-left corner; Clamp stops the texture from tiling.
          Matrix currentMatrix = this.m_matrix.Clone();
          currentMatrix.Translate(moduleRect.X, moduleRect.Y);
          textureBrush.Transform = currentMatrix;
          g.FillPath(textureBrush, gPath);
        }
      }
    }

    /// <summary>
    /// Order matters: background, type bands, selection outline, then name with icon, and pins last
    /// so they sit on top.
    /// </summary>
    public void DrawModuleBody(Graphics g, GraphicsPath gPath, RectangleF moduleRect, ModuleInstance moduleInstance, PointF zoom) {
      gPath.Reset();
      gPath.AddRectangle(moduleRect);
      gPath.Transform(this.m_matrix);
      this.DrawModuleBodyBackground(g, gPath, moduleInstance);

      using (var pen = new Pen(GetModuleTypeColor(moduleInstance), HEIGHT_MODULE_TYPE_COLOR_LABEL)) {
        pen.Transform = this.m_matrix;

        gPath.Reset();
        gPath.AddLine(moduleRect.Left, moduleRect.Top + 5, moduleRect.Right, moduleRect.Top + 5);
        gPath.StartFigure();
        gPath.AddLine(moduleRect.Left, moduleRect.Bottom - 5, moduleRect.Right, moduleRect.Bottom - 5);
        gPath.CloseFigure();
        gPath.Transform(this.m_matrix);
        // The bands are drawn without antialiasing; DrawModuleName switches SmoothingMode again
        // afterwards.
        g.SmoothingMode = SmoothingMode.Default;
        g.DrawPath(pen, gPath);
      }

      if (moduleInstance.Selected) {
        gPath.Reset();
        gPath.AddRectangle(moduleRect);
        gPath.Transform(this.m_matrix);
        using (var pen = new Pen(Color.White, 2)) {
          pen.Transform = this.m_matrix;
          g.DrawPath(pen, gPath);
        }
      }
      this.DrawModuleName(g, gPath, moduleInstance, moduleRect, zoom);
      this.DrawPin(g, gPath, moduleInstance);
    }

    /// <summary>
    /// Builds a soft black shadow. The output rectangle is the union of the source and the source
    /// shifted by (2,2) and inflated by 2: source (0,0,100,50) gives (0,0,104,54). Both bitmaps are
    /// treated as 4 bytes per pixel with alpha in byte 3, matching the default 32bpp ARGB layout of
    /// new Bitmap(w,h).
    /// </summary>
    public Bitmap GetShadowBitmap(Bitmap sourceBitmap, Rectangle rectSource) {
      Bitmap bitmap = null;
      Point ptOffset = new Point(2, 2);
      Rectangle rectOffSet = rectSource;
      rectOffSet.Offset(ptOffset);
      int scaleRadius = 2;
      Rectangle rectBlurEffect = rectOffSet;
      rectBlurEffect.Inflate(scaleRadius, scaleRadius);

      Rectangle rectShadow = Rectangle.Union(rectSource, rectBlurEffect);
      Point ptSourceOffset = new Point(rectShadow.X - rectSource.X, rectShadow.Y - rectSource.Y);
      bitmap = new Bitmap(rectShadow.Width, rectShadow.Height);
      unsafe {
        BitmapData shadowBitmapData = bitmap.LockBits(new Rectangle(0, 0, rectShadow.Width, rectShadow.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
        BitmapData sourceBitmapData = sourceBitmap.LockBits(rectSource, ImageLockMode.ReadWrite, sourceBitmap.PixelFormat);
        byte* shadowBuffer = (byte*)shadowBitmapData.Scan0 + (rectBlurEffect.Y - rectShadow.Y) * shadowBitmapData.Stride + (rectBlurEffect.X - rectShadow.X) * 4;
        // The source pointer starts 4 rows and 4 columns before Scan0 so that pTopRow matches
        // source row y-4, the top of the window; rows and columns outside the source are skipped
        // by the bounds checks while the pointers still advance.
        byte* sourceBuffer = (byte*)sourceBitmapData.Scan0 + (-scaleRadius - scaleRadius) * sourceBitmapData.Stride + (-scaleRadius - scaleRadius) * 4;

        // 5x5 window, so 25 samples. Out-of-range samples add nothing but still count in the
        // divisor, which fades the edges: a pixel with one opaque sample gets 255/25 = 10, while a
        // fully covered one gets 255.
        int nAreaSize = (1 + scaleRadius * 2) * (1 + scaleRadius * 2);
        Color color = Color.Black;
        float fOpacity = (float)color.A / 255;

        int shadowStride = shadowBitmapData.Stride;
        int sourceStride = sourceBitmapData.Stride;
        for (int y = 0; y < rectBlurEffect.Height; y++) {
          byte* pDest = shadowBuffer;
          byte* rowStart = sourceBuffer;
          for (int x = 0; x < rectBlurEffect.Width; x++) {
            int nTotalAlpha = 0;
            byte* pTopRow = rowStart;
            // The window spans rows y-4..y and columns x-4..x, ending at the output pixel, so the
            // blur trails down and to the right.
            for (int row = y - scaleRadius - scaleRadius; row <= y; row++) {
              if (row >= 0 && row < rectSource.Height) {
                byte* pTopPixel = pTopRow;
                for (int col = x - scaleRadius - scaleRadius; col <= x; col++) {
                  if (col >= 0 && col < rectSource.Width) {
                    nTotalAlpha += pTopPixel[3];
                  }
                  pTopPixel += 4;
                }
              }
              pTopRow += sourceStride;
            }
            pDest[0] = color.B;
            pDest[1] = color.G;
            pDest[2] = color.R;
            // Integer division happens before scaling by the opacity, which is 1 for opaque black.
            pDest[3] = (byte)((nTotalAlpha / nAreaSize) * fOpacity);
            pDest += 4;
            rowStart += 4;
          }
          shadowBuffer += shadowStride;
          sourceBuffer += sourceStride;
        }
        sourceBitmap.UnlockBits(sourceBitmapData);
        bitmap.UnlockBits(shadowBitmapData);
      }

      return bitmap;
    }

    /// <summary>
    /// Outline only, with no fill: a 1-wide dotted gray pen over the transformed rectangle.
    /// </summary>
    public void DrawGhostModuleBody(Graphics g, GraphicsPath gPath, RectangleF ghostModuleRect) {
      gPath.Reset();
      gPath.AddRectangle(ghostModuleRect);
      gPath.Transform(this.m_matrix);

      using (var pen = new Pen(Color.Gray, 1)) {
        pen.DashStyle = DashStyle.Dot;
        pen.Transform = this.m_matrix;
        g.DrawPath(pen, gPath);
      }
    }

    /// <summary>
    /// The caller owns the returned bitmap: a cache hit returns a clone, and a miss stores a clone
    /// and returns the original. Null is returned only when the bounds round to zero size.
    /// </summary>
    private Bitmap GetModuleBodyShadowBitmap(GraphicsPath baseGraphicsPath, Type moduleType) {
      Bitmap bitmap = null;
      if (this.m_dicShadowBitmap.ContainsKey(moduleType.Name)) {
        bitmap = (Bitmap)this.m_dicShadowBitmap[moduleType.Name].Clone();
      }
      else {
        Rectangle rect = Rectangle.Round(baseGraphicsPath.GetBounds());
        if (rect.Width == 0 || rect.Height == 0) {
          return bitmap;
        }
        // A negative origin is moved to 0 and the size is grown by the same amount: bounds
        // (-3,0,100,50) become (0,0,103,50).
        if (rect.X <= 0) {
          rect.Width += Math.Abs(rect.X);
          rect.X = 0;
        }
        if (rect.Y <= 0) {
          rect.Height += Math.Abs(rect.Y);
          rect.Y = 0;
        }
        using (Bitmap b = new Bitmap(rect.Width, rect.Height)) {
          using (Graphics g = Graphics.FromImage(b)) {
            g.Clear(Color.Transparent);
            g.FillPath(Brushes.Black, baseGraphicsPath);
          }
          bitmap = GetShadowBitmap(b, rect);
        }
        this.m_dicShadowBitmap.Add(moduleType.Name, (Bitmap)bitmap.Clone());
      }
      return bitmap;
    }

    /// <summary>
    /// A disabled module gets the normal body color, so its bands show in that color over the
    /// darker disabled body.
    /// </summary>
    private Color GetModuleTypeColor(ModuleInstance moduleInstance) {
      if (!moduleInstance.Enabled) {
        return COLOR_MODULE_BODY;
      }


      Color moduleTypeColor = Color.Transparent;
      // Only the attribute declared directly on the module's runtime class is read; with no
      // attribute or an unlisted type the color stays Transparent and the bands are invisible.
      var attribute = moduleInstance.Module.GetType().GetCustomAttributes(typeof(ModuleAttribute), false);
      if (attribute.Length == 1) {
        switch (((ModuleAttribute)attribute.First()).Type) {
          case ModuleType.AudioGenerator:
            moduleTypeColor = Color.FromArgb(105, 210, 120); // Green
            break;

          case ModuleType.AudioProcessor:
            moduleTypeColor = Color.FromArgb(220, 80, 80); // Red
            break;

          case ModuleType.ControlGenerator:
            moduleTypeColor = Color.FromArgb(100, 175, 210); // Blue
            break;

          case ModuleType.EventGenerator:
            moduleTypeColor = Color.FromArgb(220, 125, 80); // Orange
            break;

          case ModuleType.Output:
            moduleTypeColor = Color.FromArgb(220, 195, 80); // Yellow
            break;
        }
      }

      return moduleTypeColor;
    }

    /// <summary>
    /// The icon square is inset 20 from the left and 15 from the top, with height equal to the
    /// module height minus 30 and equal width: a 200x80 module at (0,0) gives (20,15,50,50).
    /// </summary>
    private void DrawModuleName(Graphics g, GraphicsPath gPath, ModuleInstance moduleInstance, RectangleF moduleRect, PointF zoom) {
      g.SmoothingMode = SmoothingMode.None;
      g.InterpolationMode = InterpolationMode.High;

      RectangleF textRect = moduleRect;
      textRect.X += 20;
      textRect.Y += 15;
      textRect.Height = moduleRect.Height - 30;
      textRect.Width = textRect.Height;
      DrawIcon(g, gPath, moduleInstance, textRect, zoom);

      // The text takes the rest of the width and the full module height; in that example this is
      // (70,0,130,80), so vertical centering uses the whole module.
      textRect.X = textRect.Right;
      textRect.Width = moduleRect.Right - textRect.X;
      textRect.Y = moduleRect.Y;
      textRect.Height = moduleRect.Height;

      g.InterpolationMode = InterpolationMode.Default;
      g.SmoothingMode = SmoothingMode.AntiAlias;
      gPath.Reset();

      var moduleName = moduleInstance.Module.Name;
      gPath.AddString(moduleName, this.m_fontFamily, FONT_STYLE_MODULE_NAME, FONT_SIZE_MODULE_NAME, textRect, this.m_moduleNameStringFormat);
      gPath.Transform(this.m_matrix);
      if (moduleInstance.Enabled) {
        g.FillPath(Brushes.White, gPath);
      }
      else {
        // A disabled name is filled with 30% of white, which is (int)(255*0.3) = 76 for each
        // channel.
        var colorRatio = 0.30f;
        var color = Color.FromArgb(
            (int)(Color.White.R * colorRatio), (int)(Color.White.G * colorRatio), (int)(Color.White.B * colorRatio));
        using (var brush = new SolidBrush(color)) {
          g.FillPath(brush, gPath);
        }
      }

      // textRect.Right equals the module's right edge here, so the symbol is half the resource's
      // size, its right side 5 units inside the module, and its top 15 below the module's top.
      textRect.X = textRect.Right - Properties.Resources.GSMI_Symbol_Infinite.Width / 2 - 5f;
      textRect.Y = moduleRect.Y + 15;
      textRect.Width = Properties.Resources.GSMI_Symbol_Infinite.Width / 2;
      textRect.Height = Properties.Resources.GSMI_Symbol_Infinite.Height / 2;
      DrawInfiniteSymbol(g, gPath, moduleInstance, textRect, zoom);
    }

    /// <summary>
    /// The screen rectangle comes from the path bounds under the matrix. Only the zoom is cached,
    /// so panning changes just the position, and the cached image is drawn at its own pixel size.
    /// </summary>
    private void DrawIcon(Graphics g, GraphicsPath gPath, ModuleInstance moduleInstance, RectangleF iconRect, PointF zoom) {
      gPath.Reset();
      gPath.AddRectangle(iconRect);
      RectangleF scaledIconRect = gPath.GetBounds(this.m_matrix);

      var key = GetSmallIconsDictionaryKey(moduleInstance);

      if (!this.m_scaledModuleIconDictionary.ContainsKey(key)) {
        this.m_scaledModuleIconDictionary.Add(key, new Dictionary<PointF, Bitmap>());
      }

      Bitmap scaledIcon;
      if (!this.m_scaledModuleIconDictionary[key].ContainsKey(zoom)) {
        // On a miss, the module bitmap is rendered once at the truncated screen size with bicubic
        // filtering; a clone is cached because the using block disposes the original.
        using (Bitmap newScaledModuleIcon = new Bitmap((int)scaledIconRect.Width, (int)scaledIconRect.Height)) {
          using (Graphics newGraphics = Graphics.FromImage(newScaledModuleIcon)) {
            newGraphics.SmoothingMode = SmoothingMode.HighQuality;
            newGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            newGraphics.Clear(Color.Transparent);
            newGraphics.DrawImage(moduleInstance.Module.Bitmap, 0, 0, newScaledModuleIcon.Width, newScaledModuleIcon.Height);
          }
          this.m_scaledModuleIconDictionary[key].Add(zoom, (Bitmap)newScaledModuleIcon.Clone());
        }
      }

      scaledIcon = this.m_scaledModuleIconDictionary[key][zoom];
      if (moduleInstance.Enabled) {
        g.DrawImage(scaledIcon, scaledIconRect.X, scaledIconRect.Y, scaledIcon.Width, scaledIcon.Height);
      }
      else {
        // The darkened copy is made on every draw of a disabled module and disposed right after
        // drawing.
        using (var disabledScaledIconBitmap = GetDisabledColorIcon(scaledIcon)) {
          g.DrawImage(
            disabledScaledIconBitmap, scaledIconRect.X, scaledIconRect.Y,
            disabledScaledIconBitmap.Width, disabledScaledIconBitmap.Height);
        }
      }
    }

    /// <summary>
    /// Draws only for modules whose IsInfinite() returns true, using the same scale-once-per-zoom
    /// caching as DrawIcon.
    /// </summary>
    private void DrawInfiniteSymbol(Graphics g, GraphicsPath gPath, ModuleInstance moduleInstance, RectangleF iconRect, PointF zoom) {
      if (moduleInstance.IsInfinite()) {
        gPath.Reset();
        gPath.AddRectangle(iconRect);
        RectangleF scaledIconRect = gPath.GetBounds(this.m_matrix);

        if (!this.m_scaledInfiniteSymbolDictionary.ContainsKey(zoom)) {
          using (Bitmap newScaledModuleIcon = new Bitmap((int)scaledIconRect.Width, (int)scaledIconRect.Height)) {
            using (Graphics newGraphics = Graphics.FromImage(newScaledModuleIcon)) {
              newGraphics.SmoothingMode = SmoothingMode.HighQuality;
              newGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
              newGraphics.Clear(Color.Transparent);
              newGraphics.DrawImage(Properties.Resources.GSMI_Symbol_Infinite, 0, 0, newScaledModuleIcon.Width, newScaledModuleIcon.Height);
            }
            this.m_scaledInfiniteSymbolDictionary.Add(zoom, (Bitmap)newScaledModuleIcon.Clone());
          }
        }

        var scaledInfiniteIcon = this.m_scaledInfiniteSymbolDictionary[zoom];
        if (moduleInstance.Enabled) {
          g.DrawImage(
            scaledInfiniteIcon, scaledIconRect.X, scaledIconRect.Y,
            scaledInfiniteIcon.Width, scaledInfiniteIcon.Height);
        }
        else {
          using (var disabledScaledIconBitmap = GetDisabledColorIcon(scaledInfiniteIcon)) {
            g.DrawImage(
              disabledScaledIconBitmap, scaledIconRect.X, scaledIconRect.Y,
              disabledScaledIconBitmap.Width, disabledScaledIconBitmap.Height);
          }
        }
      }
    }

    /// <summary>
    /// The suffix is the display name at index Value in the enum parameter's m_valueNames, so
    /// switching the selection creates a separate cache entry instead of reusing a scaled icon from
    /// the previous selection.
    /// </summary>
    private string GetSmallIconsDictionaryKey(ModuleInstance moduleInstance) {
      string key = moduleInstance.Module.Name;
      // 名前が同じ場合でもシェイプ等の違いでアイコンと保存場所を分けるように加工
      if (moduleInstance.Module is Oscillator) {
        // Each module class reads its own parameter name: Shape, Comparison, Operation, Filter or
        // Type.
        EnumParameter enumParam = ((EnumParameter)moduleInstance.Module.Parameters["Shape"]);
        key += enumParam.m_valueNames[Convert.ToInt32(enumParam.Value)].ToString();
      }
      else if (moduleInstance.Module is LFO) {
        EnumParameter enumParam = ((EnumParameter)moduleInstance.Module.Parameters["Shape"]);
        key += enumParam.m_valueNames[Convert.ToInt32(enumParam.Value)].ToString();
      }
      else if (moduleInstance.Module is Comparator) {
        EnumParameter enumParam = ((EnumParameter)moduleInstance.Module.Parameters["Comparison"]);
        key += enumParam.m_valueNames[Convert.ToInt32(enumParam.Value)].ToString();
      }
      else if (moduleInstance.Module is Arithmetic) {
        EnumParameter enumParam = ((EnumParameter)moduleInstance.Module.Parameters["Operation"]);
        key += enumParam.m_valueNames[Convert.ToInt32(enumParam.Value)].ToString();
      }
      else if (moduleInstance.Module is EQFilter) {
        EnumParameter enumParam = ((EnumParameter)moduleInstance.Module.Parameters["Filter"]);
        key += enumParam.m_valueNames[Convert.ToInt32(enumParam.Value)].ToString();
      }
      else if (moduleInstance.Module is BiquadFilter) {
        EnumParameter enumParam = ((EnumParameter)moduleInstance.Module.Parameters["Type"]);
        key += enumParam.m_valueNames[Convert.ToInt32(enumParam.Value)].ToString();
      }
      else if (moduleInstance.Module is LogicGate) {
        EnumParameter enumParam = ((EnumParameter)moduleInstance.Module.Parameters["Type"]);
        key += enumParam.m_valueNames[Convert.ToInt32(enumParam.Value)].ToString();
      }
      else if (moduleInstance.Module is Rectifier) {
        EnumParameter enumParam = ((EnumParameter)moduleInstance.Module.Parameters["Type"]);
        key += enumParam.m_valueNames[Convert.ToInt32(enumParam.Value)].ToString();
      }

      return key;
    }

    /// <summary>
    /// Groups ellipses by fill color so each color takes one FillPath. Each plug type must map to a
    /// distinct color that is not White or either body color, otherwise Dictionary.Add throws.
    /// </summary>
    private void DrawPin(Graphics g, GraphicsPath gPath, ModuleInstance moduleInstance) {
      Dictionary<Color, List<RectangleF>> dicPlugRect = new Dictionary<Color, List<RectangleF>>();
      
      foreach (ModulePlug.PlugType plugType in Enum.GetValues(typeof(ModulePlug.PlugType))) {
        dicPlugRect.Add(this.GetPinColor(plugType), new List<RectangleF>());
      }
      // Buckets only receive adds, so enumeration follows insertion order: plug-type colors are
      // filled first, and the inner circles in these later buckets are painted over them.
      dicPlugRect.Add(Color.White, new List<RectangleF>());
      dicPlugRect.Add(COLOR_MODULE_DISABLED_BODY, new List<RectangleF>());
      dicPlugRect.Add(COLOR_MODULE_BODY, new List<RectangleF>());

      this.AddPlugRectangles(this.m_dicInputPlugPosition, moduleInstance, true, dicPlugRect);
      this.AddPlugRectangles(this.m_dicOutputPlugPosition, moduleInstance, false, dicPlugRect);

      g.InterpolationMode = InterpolationMode.Default;
      g.SmoothingMode = SmoothingMode.AntiAlias;
      foreach (var item in dicPlugRect) {
        gPath.Reset();
        foreach (var rect in item.Value) {
          gPath.StartFigure();
          gPath.AddEllipse(rect);
          gPath.CloseFigure();
        }
        // An empty bucket still yields an empty path, and filling it draws nothing.
        gPath.Transform(this.m_matrix);

        using (var brush = new SolidBrush(item.Key)) {
          g.FillPath(brush, gPath);
        }
      }
    }

    /// <summary>
    /// Indexes the position dictionary by module ID directly, so it throws if the module has no
    /// entry there.
    /// </summary>
    private void AddPlugRectangles(Dictionary<Guid, List<Tuple<string, PointF>>> dicPlugPosition,
                                   ModuleInstance moduleInstance, bool isInputPlug, Dictionary<Color, List<RectangleF>> dicPlugRectangle) {
      var plugModuleDescription = isInputPlug ? moduleInstance.Module.Inputs : moduleInstance.Module.Outputs;
      foreach (var plug in dicPlugPosition[moduleInstance.ID]) {
        Color color = GetPinColor(plugModuleDescription[plug.Item1].Type, moduleInstance);
        dicPlugRectangle[color].Add(new RectangleF(plug.Item2, new SizeF(this.m_pinSize, this.m_pinSize)));
        // Standard-shaped plugs also get an inner disc: white when enabled, body color when
        // disabled, over the disabled-color outer disc that GetPinColor returns then.
        if (plugModuleDescription[plug.Item1].PlugShaper.IsStandard()) {
          if (moduleInstance.Enabled) {
            dicPlugRectangle[Color.White].Add(GetPinWhiteCircleRectangle(plug.Item2));
          }
          else {
            dicPlugRectangle[COLOR_MODULE_BODY].Add(GetPinWhiteCircleRectangle(plug.Item2));
          }
        }
      }
    }

    private RectangleF GetPinWhiteCircleRectangle(PointF basePoint) {
      return ModuleElementRenderer.GetPinInnerEllipeRectangle(basePoint, this.m_pinSize);
    }

    /// <summary>
    /// The inner disc is 75% of the pin, centered: pinSize 12 gives 9, inset 1.5 on each side.
    /// </summary>
    public static RectangleF GetPinInnerEllipeRectangle(PointF basePoint, float pinSize) {
      float pinInnerSize = pinSize * 0.75f;
      float x = basePoint.X + (pinSize / 2) - (pinInnerSize / 2);
      float y = basePoint.Y + (pinSize / 2) - (pinInnerSize / 2);
      return new RectangleF(x, y, pinInnerSize, pinInnerSize);
    }

    /// <summary>
    /// A disabled instance overrides the plug type; a null instance, as in DrawPin's bucket setup,
    /// always gives the type color. Unlisted types give Transparent.
    /// </summary>
    private Color GetPinColor(ModulePlug.PlugType type, ModuleInstance moduleInstance = null) {
      if (moduleInstance != null && !moduleInstance.Enabled) {
        return COLOR_MODULE_DISABLED_BODY;
      }
      Color color = Color.Transparent;
      switch (type) {
        case ModulePlug.PlugType.Audio:
          color = Color.FromArgb(0, 100, 0); // Dark Green
          break;

        case ModulePlug.PlugType.Control:
          color = Color.Blue;
          break;

        case ModulePlug.PlugType.Trigger:
          color = Color.Red;
          break;
      }
      return color;
    }

    /// <summary>
    /// PointF is a struct, so only the local copy is shifted and the caller's stored position stays
    /// unchanged.
    /// </summary>
    private PointF GetPlugCenterPoint(PointF basePoint) {
      basePoint.X += (this.m_pinSize / 2);
      basePoint.Y += (this.m_pinSize / 2);
      return basePoint;
    }

    /// <summary>
    /// Fills the path that DrawModuleBody has already transformed, choosing the normal or the
    /// darker disabled body color.
    /// </summary>
    private void DrawModuleBodyBackground(Graphics g, GraphicsPath gPath, ModuleInstance moduleInstance) {
      if (moduleInstance.Enabled) {
        using (var brush = new SolidBrush(COLOR_MODULE_BODY)) {
          g.FillPath(brush, gPath);
        }
      }
      else {
        using (var brush = new SolidBrush(COLOR_MODULE_DISABLED_BODY)) {
          g.FillPath(brush, gPath);
        }
      }
    }

    /// <summary>
    /// The color matrix halves R, G and B and keeps alpha: (200,100,50,255) becomes
    /// (100,50,25,255). The caller disposes the returned bitmap.
    /// </summary>
    private Bitmap GetDisabledColorIcon(Image source) {
      var disabledIconBitmap = new Bitmap(source.Width, source.Height);
      using (Graphics g = Graphics.FromImage(disabledIconBitmap)) {
        g.Clear(Color.Transparent);

        float fDarkenValue = 0.5f;
        ColorMatrix matrix = new ColorMatrix();
        matrix.Matrix00 = fDarkenValue;
        matrix.Matrix11 = fDarkenValue;
        matrix.Matrix22 = fDarkenValue;
        matrix.Matrix33 = 1f;
        matrix.Matrix44 = 1f;
        ImageAttributes atts = new ImageAttributes();
        atts.SetColorMatrix(matrix);
        g.DrawImage(
          source, new Rectangle(0, 0, disabledIconBitmap.Width, disabledIconBitmap.Height),
          0, 0, disabledIconBitmap.Width, disabledIconBitmap.Height, GraphicsUnit.Pixel, atts);
      }
      return disabledIconBitmap;
    }
  }
}
