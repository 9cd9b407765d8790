/*
 * Renders a waveform view of one or more signals as a gradient background, region and selection
 * bands, one vertical min/max peak line per pixel column, edge outlines, region and selection
 * borders, labels, and markers, then optionally stretches a vertical level band to fill the image.
 * Render draws into an off-screen bitmap and copies it to the caller's Graphics, while
 * GetWaveformImage returns the bitmap and skips markers. Both take peaks from parameters.Peaks
 * when set, and otherwise build a SignalPeaks and write it and its adjusted start and end offsets
 * back into parameters for later calls. Every helper maps a sample offset to a pixel column as
 * (offset - start) * width / (end - start).
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace GameSynth.Controls.SignalDisplay
{
    /// <summary>
    /// Draws waveform image for a given data
    /// </summary>
    public static class SignalDisplayRenderer
    {
        /// <summary>
        /// Draws the whole waveform for the given display parameters into g within rectangle. It
        /// may change parameters, by filling Peaks and rewriting DisplayStartOffset and
        /// DisplayEndOffset.
        /// </summary>
        public static void Render(
            Graphics g,
            Rectangle rectangle, 
            SignalDisplayParameters parameters)
        {
            //Draw the waveform image and then draw it into given graphics to reduce flickering.
            using (Bitmap bmpMem = new Bitmap(rectangle.Width, rectangle.Height))
            {
                // All drawing goes into the bitmap, and the finished image reaches g in a single
                // DrawImage call.
                using (Graphics gPaintBuffer = Graphics.FromImage(bmpMem))
                {
                    gPaintBuffer.SmoothingMode = SmoothingMode.AntiAlias;
                    // Row of the zero level, which peak values are scaled around; a height of 100
                    // gives row 50.
                    int halfHeight = rectangle.Height / 2;

                    //Background
                    using (LinearGradientBrush brushBack =
                        new LinearGradientBrush(rectangle, parameters.BackColor1, parameters.BackColor2, parameters.BackAngle))
                    {
                        // The gradient is defined over the same rectangle it fills, so BackAngle
                        // sets the gradient direction across the whole view.
                        gPaintBuffer.FillRectangle(brushBack, rectangle);
                    }

                    //Waveform
                    if (parameters.Signals == null &&
                        parameters.Peaks == null)
                    {
                        // With neither samples nor cached peaks, only the background is drawn; the
                        // bitmap is copied to g before returning. Markers are not
                        // drawn in this case.
                        gPaintBuffer.Flush();
                        g.DrawImage(bmpMem, rectangle);
                        return;
                    }

                    // One peak per pixel column is requested, so a 300-pixel-wide view asks
                    // SignalPeaks for 300 peaks.
                    uint numPeaks = (uint)rectangle.Width;
                    SignalPeaks peaks = null;
                    // Local copies are taken because the SignalPeaks constructor adjusts them by
                    // ref, and the adjusted values are the ones every later step maps with.
                    uint offsetStart = parameters.DisplayStartOffset;
                    uint offsetEnd = parameters.DisplayEndOffset;

                    //Create peaks grid
                    if (parameters.Peaks != null)
                    {
                        // Cached peaks are used as they are, together with the offsets already
                        // stored in parameters.
                        peaks = parameters.Peaks;
                    }
                    else
                    {
                        // With offsets 0 and 0 the whole signal is used. When the range holds at
                        // least numPeaks samples, the constructor sets a block length of ceil((end
                        // - start) / numPeaks), snaps start down to a multiple of it, and sets end
                        // to start plus blockLength * numPeaks, capped at the signal length. For
                        // example, length 1000, width 100 and range 253..750 give block 5 and
                        // range 250..750.
                        peaks = new SignalPeaks(parameters.Signals, numPeaks,ref offsetStart,ref offsetEnd);
                        // The adjusted range is stored so later calls that reuse the cached peaks
                        // map offsets the same way.
                        parameters.DisplayStartOffset = offsetStart;
                        parameters.DisplayEndOffset = offsetEnd;
                        // Later calls reuse these peaks for as long as parameters.Peaks stays set.
                        parameters.Peaks = peaks;
                    }

                    //Draw the axeses
                    if (parameters.DisplayStartOffset == parameters.DisplayEndOffset ||
                        parameters.DisplayStartOffset + 1 == parameters.DisplayEndOffset)
                    {
                        // The centre axis is drawn only when the stored range covers zero or one
                        // sample, for example start 10 and end 11, where there is nothing to draw
                        // as peaks.
                        using (Pen penOuter = new Pen(parameters.EdgeColor))
                        {
                            // A horizontal line across the full width at the zero-level row.
                            gPaintBuffer.DrawLine(penOuter, new Point(0, halfHeight), new Point(rectangle.Width - 1, halfHeight));
                        }
                    }

                    //Regions
                    DrawRegionsBackground(gPaintBuffer, parameters, rectangle, offsetStart, offsetEnd);

                    //Selections
                    DrawSelectionBackground(gPaintBuffer, parameters, rectangle, offsetStart, offsetEnd);

                    //Draw the peaks
                    if (peaks.Min.Length == numPeaks)
                    {
                        // Region and selection backgrounds are already painted, so peaks sit on
                        // top of them. Equal lengths mean one peak for each pixel column, so
                        // column i draws peak i directly. This includes the all-zero arrays
                        // SignalPeaks creates when its input is rejected.
                        DrawStreachedPeaks(gPaintBuffer, rectangle, parameters, peaks, numPeaks, halfHeight, offsetStart, offsetEnd);
                    }
                    else
                    {
                        // Fewer peaks than columns happens when the range holds fewer samples than
                        // there are pixels, for example 40 samples in 200 pixels. Each column then
                        // picks one of the available peaks.
                        Draw1x1PixcelPeaks(gPaintBuffer, rectangle, parameters, peaks, numPeaks, halfHeight, offsetStart, offsetEnd);
                    }

                    //Region borders
                    DrawRegionsBordersAndLabel(gPaintBuffer,rectangle,parameters,offsetStart,offsetEnd);

                    //Selection
                    DrawSelectionBorders(gPaintBuffer, rectangle, parameters, offsetStart, offsetEnd);
                    // Borders, labels and markers come after the peaks so they are drawn over the
                    // signal. Only Render draws markers.
                    DrawMarkersAndLabels(gPaintBuffer, rectangle, parameters, offsetStart, offsetEnd);

                    //Clip the image
                    if (parameters.DisplayMaxLevel != 1.0f ||
                        parameters.DisplayMinLevel != -1.0f)
                    {
                        // Levels run from -1 at the bottom to 1 at the top. This is the pixel row
                        // of DisplayMaxLevel; with height 200 and max 0.5 it is row 50.
                        float fMaxY = (1.0f - parameters.DisplayMaxLevel) / 2 * bmpMem.Height;
                        // Despite its name, this is the band height, not a row. Max 0.5 and min
                        // -0.5 at height 200 give 100 rows, so rows 50 to 150 are kept.
                        float fMinY = (parameters.DisplayMaxLevel - parameters.DisplayMinLevel) / 2 * bmpMem.Height;

                        // Clone needs a non-empty band inside the bitmap, so DisplayMaxLevel must
                        // be above DisplayMinLevel and both must stay within -1 to 1.
                        Rectangle rect = new Rectangle(0, (int)fMaxY, bmpMem.Width, (int)fMinY);
                        // A separate copy of the band is taken because it is then drawn back over
                        // the same bitmap.
                        using (Bitmap bmpClipped = bmpMem.Clone(rect, bmpMem.PixelFormat))
                        {
                            // The three points are the destination's upper-left, upper-right and
                            // lower-left corners, so the band is stretched over the full bitmap.
                            // The 100-row example above is zoomed vertically by two.
                            gPaintBuffer.DrawImage(bmpClipped,
                                new Point[] { new Point(0, 0), new Point(bmpMem.Width, 0), new Point(0, bmpMem.Height) });
                        }
                    }
                }

                // Runs after the buffer Graphics is disposed, so all drawing into the bitmap has
                // finished before it is copied into rectangle.
                g.DrawImage(bmpMem, rectangle);
            }            
        }

        /// <summary>
        /// Gets an image of the waveform
        /// </summary>
        /// <param name="size">Image size</param>
        /// <param name="parameters">Display parameters</param>
        /// <returns>The waveform image</returns>
        public static Bitmap GetWaveformImage(Size size, SignalDisplayParameters parameters)
        {
            // The caller owns the returned bitmap and must dispose it.
            Bitmap bmpMem = new Bitmap(size.Width, size.Height);

            using (Graphics gPaintBuffer = Graphics.FromImage(bmpMem))
            {
                gPaintBuffer.SmoothingMode = SmoothingMode.AntiAlias;
                int halfHeight = size.Height / 2;

                //Background
                using (LinearGradientBrush brushBack =
                    new LinearGradientBrush(new Rectangle(0, 0, size.Width, size.Height), parameters.BackColor1, parameters.BackColor2, parameters.BackAngle))
                {
                    gPaintBuffer.FillRectangle(brushBack, new Rectangle(0,0,size.Width,size.Height));
                }

                //Waveform
                if (parameters.Signals == null &&
                    parameters.Peaks == null)
                {
                    // With neither signals nor peaks, the image holds only the background.
                    return bmpMem;
                }

                // The remaining steps mirror Render and share its effects on parameters: one peak
                // per pixel column, with peaks and adjusted offsets written back.
                uint numPeaks = (uint)size.Width;
                SignalPeaks peaks = null;
                uint offsetStart = parameters.DisplayStartOffset;
                uint offsetEnd = parameters.DisplayEndOffset;

                //Create peaks grid
                if (parameters.Peaks != null)
                {
                    peaks = parameters.Peaks;
                }
                else
                {
                    peaks = new SignalPeaks(parameters.Signals, numPeaks, ref offsetStart, ref offsetEnd);
                    parameters.DisplayStartOffset = offsetStart;
                    parameters.DisplayEndOffset = offsetEnd;
                    parameters.Peaks = peaks;
                }

                //Draw the axeses
                if (parameters.DisplayStartOffset == parameters.DisplayEndOffset ||
                    parameters.DisplayStartOffset + 1 == parameters.DisplayEndOffset)
                {
                    using (Pen penOuter = new Pen(parameters.EdgeColor))
                    {
                        gPaintBuffer.DrawLine(penOuter, new Point(0, halfHeight), new Point(size.Width - 1, halfHeight));
                    }
                }

                // The bitmap's own coordinates start at the origin, so all helpers draw into a
                // rectangle at 0,0 of the requested size.
                var rect = new Rectangle(0, 0, size.Width, size.Height);

                //Regions
                DrawRegionsBackground(gPaintBuffer, parameters, rect, offsetStart, offsetEnd);

                //Selections
                DrawSelectionBackground(gPaintBuffer, parameters, rect, offsetStart, offsetEnd);

                //Draw the peaks
                if (peaks.Min.Length == numPeaks)
                {
                    DrawStreachedPeaks(gPaintBuffer, rect, parameters, peaks, numPeaks, halfHeight, offsetStart, offsetEnd);
                }
                else
                {
                    Draw1x1PixcelPeaks(gPaintBuffer, rect, parameters, peaks, numPeaks, halfHeight, offsetStart, offsetEnd);
                }

                //Region borders
                DrawRegionsBordersAndLabel(gPaintBuffer, rect, parameters, offsetStart, offsetEnd);

                //Selection
                DrawSelectionBorders(gPaintBuffer, rect, parameters, offsetStart, offsetEnd);

                //Clip the image
                if (parameters.DisplayMaxLevel != 1.0f ||
                    parameters.DisplayMinLevel != -1.0f)
                {
                    float fMaxY = (1.0f - parameters.DisplayMaxLevel) / 2 * bmpMem.Height;
                    float fMinY = (parameters.DisplayMaxLevel - parameters.DisplayMinLevel) / 2 * bmpMem.Height;

                    Rectangle rectClip = new Rectangle(0, (int)fMaxY, bmpMem.Width, (int)fMinY);
                    using (Bitmap bmpClipped = bmpMem.Clone(rectClip, bmpMem.PixelFormat))
                    {
                        gPaintBuffer.DrawImage(bmpClipped,
                            new Point[] { new Point(0, 0), new Point(bmpMem.Width, 0), new Point(0, bmpMem.Height) });
                    }
                }
            }

            // Markers are not drawn into this image, unlike Render.
            return bmpMem;
        }

        /// <summary>
        /// Draws the regions background
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="parameters">Waveform parameters</param>
        /// <param name="rectangle">Bounding rect</param>
        private static void DrawRegionsBackground(
            Graphics g,
            SignalDisplayParameters parameters,
            Rectangle rectangle,
            uint offsetStart,
            uint offsetEnd)
        {
            // With no regions nothing is drawn.
            if (parameters.Regions != null)
            {
                foreach (Segment<object> region in parameters.Regions)
                {
                    // A region is drawn only if it overlaps the half-open visible range
                    // [offsetStart, offsetEnd).
                    if (region.StartOffset < offsetEnd && 
                        region.EndOffset > offsetStart)
                    {
                        // The float cast keeps the difference signed, so a region starting before
                        // the view gives a negative left that is then clamped. With range
                        // 1000..2000, width 500 and region 800..1200, left is -100, which becomes
                        // 0, and right is 100.
                        int left = (int)(((float)region.StartOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                        if (left < 0) left = 0;
                        int right = (int)(((float)region.EndOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                        // Regions running past the view stop at the last pixel column.
                        if (right >= rectangle.Width) right = rectangle.Width - 1;

                        Rectangle rect = new Rectangle(left, 0, right - left, rectangle.Height);
                        
                        // Clamping can leave zero width, and a gradient brush cannot be built on
                        // an empty rectangle, so such regions are skipped.
                        if (rect.Height > 0 &&
                            rect.Width > 0)
                        {
                            // The gradient is laid over each region's own rectangle at 45 degrees,
                            // so every region shows the full colour sweep regardless of its width.
                            using (LinearGradientBrush brushRegion =
                                        new LinearGradientBrush(
                                            rect,
                                            parameters.RegionParameters.BackColor1,
                                            parameters.RegionParameters.BackColor2, 45))
                            {
                                g.FillRectangle(brushRegion, rect);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the selections background
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="parameters">Waveform parameters</param>
        /// <param name="rectangle">Bounding rect</param>
        private static void DrawSelectionBackground(
            Graphics g,
            SignalDisplayParameters parameters,
            Rectangle rectangle,
            uint offsetStart,
            uint offsetEnd)
        {
            // Uses the same overlap test, column mapping and clamping as the region background,
            // with selection colours.
            if (parameters.Selections != null)
            {
                foreach (Segment<object> selection in parameters.Selections)
                {
                    if (selection.StartOffset < offsetEnd &&
                        selection.EndOffset > offsetStart)
                    {
                        // Same signed mapping as for regions: a selection starting before the view
                        // gets a negative left, which is clamped to 0.
                        int left = (int)(((float)selection.StartOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                        if (left < 0) left = 0;
                        int right = (int)(((float)selection.EndOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                        if (right >= rectangle.Width) right = rectangle.Width - 1;

                        Rectangle rect = new Rectangle(left, 0, right - left, rectangle.Height);

                        // Zero-width selections after clamping are skipped for the same brush
                        // reason as regions.
                        if (rect.Height > 0 &&
                            rect.Width > 0)
                        {
                            using (LinearGradientBrush brushSelection =
                                        new LinearGradientBrush(
                                            rect,
                                            parameters.SelectionParameters.BackColor1,
                                            parameters.SelectionParameters.BackColor2, 45))
                            {
                                g.FillRectangle(brushSelection, rect);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the regions border
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="parameters">Waveform parameters</param>
        /// <param name="rectangle">Bounding rect</param>
        private static void DrawRegionsBordersAndLabel(
            Graphics g,
            Rectangle rectangle,
            SignalDisplayParameters parameters,
            uint offsetStart,
            uint offsetEnd)
        {
            if (parameters.Regions != null)
            {
                // One font, pen and brush are shared by all regions in this call. The pen and
                // brush are disposed after the loop.
                using (Font font = new Font(parameters.RegionParameters.FontName, parameters.RegionParameters.FontSize, parameters.RegionParameters.FontStyle))
                {
                    Pen penRegion = new Pen(parameters.RegionParameters.BorderColor);
                    SolidBrush brushRegionLabel = new SolidBrush(parameters.RegionParameters.LabelColor);

                    foreach (Segment<object> region in parameters.Regions)
                    {
                        if (region.StartOffset < offsetEnd &&
                            region.EndOffset > offsetStart)
                        {
                            // Columns are computed with the same mapping and clamping as the
                            // region background, so borders line up with the filled bands.
                            int left = (int)(((float)region.StartOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                            if (left < 0) left = 0;
                            int right = (int)(((float)region.EndOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                            if (right >= rectangle.Width) right = rectangle.Width - 1;

                            if (parameters.RegionParameters.DisplayBorders)
                            {
                                // One full-height line at each edge of the region.
                                g.DrawLine(penRegion, (float)left, 0, (float)left, (float)rectangle.Height);
                                g.DrawLine(penRegion, (float)right, 0, (float)right, (float)rectangle.Height);
                            }

                            if (parameters.RegionParameters.DisplayLabel)
                            {
                                // Only TopLeft and BottomLeft draw a label; any other
                                // LabelPosition value draws none.
                                switch (parameters.RegionParameters.LabelPosition)
                                {
                                    case RegionDisplayParameters.RegionLabelPosition.TopLeft:
                                        // The label is placed 4 pixels right of the left border
                                        // and 2 pixels below the top.
                                        g.DrawString(
                                            region.Label,
                                            font,
                                            brushRegionLabel,
                                            left + 4, 2);
                                        break;
                                    case RegionDisplayParameters.RegionLabelPosition.BottomLeft:
                                        // The label is placed 16 pixels above the bottom edge.
                                        g.DrawString(
                                            region.Label,
                                            font,
                                            brushRegionLabel,
                                            left + 4, rectangle.Height - 16);
                                        break;
                                }
                            }
                        }
                    }

                    penRegion.Dispose();
                    penRegion = null;
                    brushRegionLabel.Dispose();
                    brushRegionLabel = null;
                }
            }
        }

        /// <summary>
        /// Draws the selection borders
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="parameters">Waveform parameters</param>
        /// <param name="rectangle">Bounding rect</param>
        private static void DrawSelectionBorders(
            Graphics g,
            Rectangle rectangle,
            SignalDisplayParameters parameters,
            uint offsetStart,
            uint offsetEnd)
        {
            // Selection borders need both a selection list and DisplayBorders. Selections get no
            // labels.
            if (parameters.Selections != null &&
                parameters.SelectionParameters.DisplayBorders)
            {
                using (Pen penSelection = new Pen(parameters.SelectionParameters.BorderColor))
                {
                    foreach (Segment<object> selection in parameters.Selections)
                    {
                        if (selection.StartOffset < offsetEnd &&
                            selection.EndOffset > offsetStart)
                        {
                            // Same column mapping as the selection background, so the lines frame
                            // the filled band.
                            int left = (int)(((float)selection.StartOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                            if (left < 0) left = 0;
                            int right = (int)(((float)selection.EndOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                            if (right >= rectangle.Width) right = rectangle.Width - 1;

                            // Left and right edges are drawn as full-height lines.
                            g.DrawLine(penSelection, (float)left, 0, (float)left, (float)rectangle.Height);
                            g.DrawLine(penSelection, (float)right, 0, (float)right, (float)rectangle.Height);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the markers
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="parameters">Waveform parameters</param>
        /// <param name="rectangle">Bounding rect</param>
        private static void DrawMarkersAndLabels(
            Graphics g,
            Rectangle rectangle,
            SignalDisplayParameters parameters,
            uint offsetStart,
            uint offsetEnd)
        {
            // With no markers nothing is drawn.
            if (parameters.Markers != null)
            {
                using (Font font = new Font(parameters.MarkerParameters.FontName, parameters.MarkerParameters.FontSize, parameters.MarkerParameters.FontStyle))
                {
                    Pen penMarker = new Pen(parameters.MarkerParameters.MarkerColor);
                    SolidBrush brushMarkerLabel = new SolidBrush(parameters.MarkerParameters.LabelColor);

                    foreach (Segment<float> marker in parameters.Markers)
                    {
                        // Only a marker's StartOffset is used, and it must lie in [offsetStart,
                        // offsetEnd). This keeps the column between 0 and width - 1; for example,
                        // range 0..1000 at width 500 puts offset 250 at column 125.
                        if (marker.StartOffset >= offsetStart &&
                            marker.StartOffset < offsetEnd)
                        {
                            int offset = (int)(((float)marker.StartOffset - offsetStart) * rectangle.Width / (offsetEnd - offsetStart));
                            if (offset < 0) offset = 0;

                            //Line
                            g.DrawLine(penMarker, (float)offset, 0, (float)offset, (float)rectangle.Height);

                            //Label
                            if (parameters.MarkerParameters.DisplayLabel)
                            {
                                // As with regions, only TopLeft and BottomLeft draw a label.
                                switch (parameters.MarkerParameters.LabelPosition)
                                {
                                    case MarkerDisplayParameters.MarkerLabelPosition.TopLeft:
                                        // The label is placed 4 pixels right of the marker line
                                        // and 2 pixels below the top.
                                        g.DrawString(
                                            marker.Label,
                                            font,
                                            brushMarkerLabel,
                                            offset + 4, 2);
                                        break;
                                    case MarkerDisplayParameters.MarkerLabelPosition.BottomLeft:
                                        // The label is placed 16 pixels above the bottom edge.
                                        g.DrawString(
                                            marker.Label,
                                            font,
                                            brushMarkerLabel,
                                            offset + 4, rectangle.Height - 16);
                                        break;
                                }
                            }
                        }
                    }

                    penMarker.Dispose();
                    penMarker = null;
                    brushMarkerLabel.Dispose();
                    brushMarkerLabel = null;
                }
            }
        }

        /// <summary>
        /// Draws a solid colored peak
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="parameters">Signal display parameters</param>
        /// <param name="minPoint">Minimum point</param>
        /// <param name="maxPoint">Maximum point</param>
        /// <param name="isSelection">Is the peak in a selection</param>
        static void DrawSolidPeak(Graphics g, SignalDisplayParameters parameters, Point minPoint, Point maxPoint, bool isSelection, bool isRegion)
        {
            // Selection colour wins over region colour when a column is in both.
            using (Pen penSignal = new Pen(parameters.SignalColor1))
            {
                //Signal pen (can be in a selection or a region)
                if (isSelection)
                {
                    penSignal.Color = parameters.SelectionParameters.SignalColor1;
                }
                else if (isRegion)
                {
                    penSignal.Color = parameters.RegionParameters.SignalColor1;
                }
                else
                {
                    penSignal.Color = parameters.SignalColor1;
                }

                // minPoint and maxPoint share one X, so this is the vertical min-to-max line for
                // one column.
                g.DrawLine(penSignal, minPoint, maxPoint);
            }
        }

        /// <summary>
        /// Draws a gradient colored peak
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="rectangle">Bounding rectangle</param>
        /// <param name="parameters">Signal display parameters</param>
        /// <param name="minPoint">Minimum point</param>
        /// <param name="maxPoint">Maximum point</param>
        /// <param name="isSelection">Is the peak in a selection</param>
        private static void DrawGradientPeak(Graphics g, Rectangle rectangle, SignalDisplayParameters parameters, Point minPoint, Point maxPoint, bool isSelection, bool isRegion)
        {
            // The gradient spans the full view height, from SignalColor1 at the top to
            // SignalColor2 at the bottom. A pixel's colour therefore depends on its row, not on
            // the length of the peak.
            Point point1 = new Point(rectangle.Width / 2, 0);
            Point point2 = new Point(rectangle.Width / 2, rectangle.Height - 1);
            System.Drawing.Color color1 = parameters.SignalColor1;
            System.Drawing.Color color2 = parameters.SignalColor2;

            //Signal brush (can be in a selection or a region)
            if (isSelection)
            {
                color1 = parameters.SelectionParameters.SignalColor1;
                color2 = parameters.SelectionParameters.SignalColor2;
            }
            else if (isRegion)
            {
                color1 = parameters.RegionParameters.SignalColor1;
                color2 = parameters.RegionParameters.SignalColor2;
            }

            using (LinearGradientBrush brushSignal = new LinearGradientBrush(point1, point2, color1, color2))
            {
                using (Pen penSignal = new Pen(brushSignal))
                {
                    g.DrawLine(penSignal, minPoint, maxPoint);
                }
            }
        }

        /// <summary>
        /// Draws an axis centered gradient colored peak
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="rectangle">Bounding rectangle</param>
        /// <param name="parameters">Signal display parameters</param>
        /// <param name="minPoint">Minimum point</param>
        /// <param name="maxPoint">Maximum point</param>
        /// <param name="isSelection">Is the peak in a selection</param>
        private static void DrawAxisCenteredGradientPeak(Graphics g, Rectangle rectangle, SignalDisplayParameters parameters, Point minPoint, Point maxPoint, bool isSelection, bool isRegion)
        {
            // Both halves use gradients that start at the centre row, so colour1 sits at the zero
            // axis and colour2 toward the top and bottom edges.
            Point center = new Point(rectangle.Width / 2, rectangle.Height / 2);
            Point yEnd = new Point(rectangle.Width / 2, rectangle.Height - 1);
            System.Drawing.Color color1 = parameters.SignalColor1;
            System.Drawing.Color color2 = parameters.SignalColor2;

            //Signal brush (can be in a selection or a region)
            if (isSelection)
            {
                color1 = parameters.SelectionParameters.SignalColor1;
                color2 = parameters.SelectionParameters.SignalColor2;
            }
            else if (isRegion)
            {
                color1 = parameters.RegionParameters.SignalColor1;
                color2 = parameters.RegionParameters.SignalColor2;
            }

            //Min
            using (LinearGradientBrush brushSignalMin = new LinearGradientBrush(center, yEnd, color1, color2))
            {
                using (Pen penSignal = new Pen(brushSignalMin))
                {
                    g.DrawLine(penSignal, new Point(minPoint.X, rectangle.Height / 2), minPoint);
                }
            }

            //Max
            yEnd.Y = 0;
            // The end point now sits at the top row, so this gradient runs upward from the axis
            // for the maximum half.
            using (LinearGradientBrush brushSignalMax = new LinearGradientBrush(center, yEnd, color1, color2))
            {
                using (Pen penSignal = new Pen(brushSignalMax))
                {
                    // Draws from the axis up to the maximum point.
                    g.DrawLine(penSignal, new PointF((float)maxPoint.X, (float)(rectangle.Height / 2)), maxPoint);
                }
            }
        }

        /// <summary>
        /// Draws a feature-based peak
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="parameters">Signal display parameters</param>
        /// <param name="numPeaks">Peak count</param>
        /// <param name="palette">Color palette</param>
        /// <param name="minPoint">Minimum point</param>
        /// <param name="maxPoint">Maximum point</param>
        /// <param name="index">Current index</param>
        private static void DrawFeatureBasedPeak(Graphics g, SignalDisplayParameters parameters, uint numPeaks, Palette palette, Point minPoint, Point maxPoint, int index)
        {
            // The feature value is chosen from FeatureData points, whose X is a position from 0 to
            // 1 across the view. At least one point is expected.
            float feature = 0;

            // A single point gives the same feature, and so the same colour, for every column.
            if (parameters.FeatureData.Count == 1)
            {
                feature = parameters.FeatureData[0].Y;
            }
            else
            {
                // The column's position from 0 to 1; with 101 columns, column 25 is at 0.25.
                float offset = index / (float)(numPeaks - 1);
                int offsetIndex = 1;
                // Advances to the first point whose X is past the position, stopping at the last
                // point. Positions beyond the last X therefore extrapolate from the final two
                // points.
                while (offsetIndex < parameters.FeatureData.Count - 1 &&
                        parameters.FeatureData[offsetIndex].X <= offset)
                {
                    ++offsetIndex;
                }

                // Linear interpolation between the two surrounding points. For points (0, 0) and
                // (1, 10) at position 0.25, the feature is 2.5. If the first point's X is already
                // past the position, the first two points are used.
                feature = parameters.FeatureData[offsetIndex - 1].Y + (parameters.FeatureData[offsetIndex].Y - parameters.FeatureData[offsetIndex - 1].Y) * (offset - parameters.FeatureData[offsetIndex - 1].X) / (parameters.FeatureData[offsetIndex].X - parameters.FeatureData[offsetIndex - 1].X);
            }

            // The palette turns the feature value into the line colour. Selection and region tints
            // are not applied in this mode.
            using (Pen penSignal = new Pen(palette.GetColor(feature)))
            {
                g.DrawLine(penSignal, minPoint, maxPoint);
            }
        }

        /// <summary>
        /// Draws the stracehd peaks
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="rectangle">Bounding rectangle</param>
        /// <param name="parameters">Signal display parameters</param>
        /// <param name="peaks">Signal peaks</param>
        /// <param name="numPeaks">Peak count</param>
        /// <param name="halfHeight">Half of the height</param>
        private static void DrawStreachedPeaks(Graphics g, Rectangle rectangle, SignalDisplayParameters parameters, SignalPeaks peaks, uint numPeaks, int halfHeight,uint offsetStart, uint offsetEnd)
        {
            // The palette is built from FeaturePalette and only used in the FeatureBased mode.
            var palette = new Palette(parameters.FeaturePalette);

            // pts collects the minimum of each column and pts2 the maximum, for the edge outlines
            // drawn after the loop.
            Point[] pts = new Point[numPeaks];
            Point[] pts2 = new Point[numPeaks];

            for (int index = 0; index < numPeaks; index++)
            {
                pts[index].X = pts2[index].X = index;
                // A value of 1 maps to row 0, 0 to halfHeight, and -1 to twice halfHeight. With
                // halfHeight 50, a minimum of -0.4 lands on row 70.
                pts[index].Y = (int)(halfHeight - peaks.Min[index] * halfHeight);
                pts2[index].Y = (int)(halfHeight - peaks.Max[index] * halfHeight);

                // The tint checks run per column, so each column's colour follows the region and
                // selection lists.
                bool isDrawRegions = IsDrawRegions(parameters, numPeaks, offsetStart, offsetEnd, index);
                bool isDrawSelections = IsDrawSelections(parameters, numPeaks, offsetStart, offsetEnd, index);

                switch (parameters.SignalFillingMode)
                {
                    case SignalDisplayParameters.FillingMode.Solid:
                        DrawSolidPeak(g, parameters, pts[index], pts2[index], isDrawSelections, isDrawRegions);
                        break;

                    case SignalDisplayParameters.FillingMode.Gradient:
                        DrawGradientPeak(g, rectangle, parameters, pts[index], pts2[index], isDrawSelections, isDrawRegions);
                        break;

                    case SignalDisplayParameters.FillingMode.AxisCenteredGradient:
                        DrawAxisCenteredGradientPeak(g, rectangle, parameters, pts[index], pts2[index], isDrawSelections, isDrawRegions);
                        break;

                    case SignalDisplayParameters.FillingMode.FeatureBased:
                        DrawFeatureBasedPeak(g, parameters, numPeaks, palette, pts[index], pts2[index], index);
                        break;
                }
            }

            // The outlines run through all minimum and all maximum points and are drawn last, on
            // top of the column lines. DrawLines needs at least two points, so the view must be at
            // least two pixels wide.
            using (Pen penEdge = new Pen(parameters.EdgeColor))
            {
                g.DrawLines(penEdge, pts);
                g.DrawLines(penEdge, pts2);
            }
        }

        /// <summary>
        /// Check if peak should be drawn in a region
        /// </summary>
        /// <param name="parameters">Signal display parameters</param>
        /// <param name="numPeaks">Peak count</param>
        /// <param name="offsetStart">Start offset</param>
        /// <param name="offsetEnd">Stop offset</param>
        /// <param name="index">Current index</param>
        /// <returns>True if Should be drawn in a region, false otherwise</returns>
        private static bool IsDrawRegions(SignalDisplayParameters parameters, uint numPeaks, uint offsetStart, uint offsetEnd, int index)
        {
            // With no regions, no column is tinted.
            if (parameters.Regions != null)
            {
                // Converts the column to a sample offset with integer division. Range 1000..2000
                // over 500 columns puts column 100 at offset 1200.
                uint offset = (uint)((index * (offsetEnd - offsetStart)) / numPeaks + offsetStart);
                foreach (Segment<object> region in parameters.Regions)
                {
                    // Both bounds are inclusive here, unlike the half-open overlap test used for
                    // region backgrounds, so the column at EndOffset is tinted too.
                    if (offset >= region.StartOffset &&
                        offset <= region.EndOffset)
                    {
                        // The first matching region is enough to tint the column.
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Check if peak should be drawn in a selection
        /// </summary>
        /// <param name="parameters">Signal display parameters</param>
        /// <param name="numPeaks">Peak count</param>
        /// <param name="offsetStart">Start offset</param>
        /// <param name="offsetEnd">Stop offset</param>
        /// <param name="index">Current index</param>
        /// <returns>True if Should be drawn in a selection, false otherwise</returns>
        private static bool IsDrawSelections(SignalDisplayParameters parameters, uint numPeaks, uint offsetStart, uint offsetEnd, int index)
        {
            // Same column-to-offset mapping and inclusive test as IsDrawRegions, applied to
            // selections.
            if (parameters.Selections != null)
            {
                // Integer division here as well: range 0..1000 over 200 columns puts column 50 at
                // offset 250.
                uint offset = (uint)((index * (offsetEnd - offsetStart)) / numPeaks + offsetStart);
                foreach (Segment<object> selection in parameters.Selections)
                {
                    if (offset >= selection.StartOffset &&
                        offset <= selection.EndOffset)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Draws the 1 peak per pixel peaks
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="rectangle">Bounding rectangle</param>
        /// <param name="parameters">Signal display parameters</param>
        /// <param name="peaks">Signal peaks</param>
        /// <param name="numPeaks">Peak count</param>
        /// <param name="halfHeight">Half of the height</param>
        private static void Draw1x1PixcelPeaks(Graphics g, Rectangle rectangle, SignalDisplayParameters parameters, SignalPeaks peaks, uint numPeaks, int halfHeight, uint offsetStart, uint offsetEnd)
        {
            // Mirrors DrawStreachedPeaks, except that there are fewer peaks than columns, so each
            // column picks one.
            var palette = new Palette(parameters.FeaturePalette);

            Point[] pts = new Point[numPeaks];
            Point[] pts2 = new Point[numPeaks];
                        
            for (int x = 0; x < numPeaks; ++x)
            {
                // MathUtils.Remap is given column range 0..numPeaks-1 and peak range
                // 0..Min.Length-1, and its result is truncated to choose the peak for column x.
                int index = (int)MathUtils.Remap(x, 0, numPeaks - 1, 0, peaks.Min.Length - 1);
                    
                // pts.Length equals numPeaks, so X = x * W / (W - 1) spreads the points slightly
                // so the last one lands on W. With W = 200, x = 100 gives 100 and x = 199 gives
                // 200.
                pts[x].X = (int)((float)x * (float)numPeaks / ((float)pts.Length - 1));
                pts[x].Y = (int)(halfHeight - peaks.Min[index] * halfHeight);
                    
                // Same spreading as the minimum point, so both points of a column share an X.
                pts2[x].X = (int)(x * (float)numPeaks / (float)(pts2.Length - 1));
                pts2[x].Y = (int)(halfHeight - peaks.Max[index] * halfHeight);

                // Tints are decided by column index with the same offset mapping as the stretched
                // path, not by the chosen peak index.
                bool isDrawRegions = IsDrawRegions(parameters, numPeaks, offsetStart, offsetEnd, x);
                bool isDrawSelections = IsDrawSelections(parameters, numPeaks, offsetStart, offsetEnd, x);

                switch (parameters.SignalFillingMode)
                {
                    case SignalDisplayParameters.FillingMode.Solid:
                        DrawSolidPeak(g, parameters, pts[x], pts2[x], isDrawSelections, isDrawRegions);
                        break;

                    case SignalDisplayParameters.FillingMode.Gradient:
                        DrawGradientPeak(g, rectangle, parameters, pts[x], pts2[x], isDrawSelections, isDrawRegions);
                        break;

                    case SignalDisplayParameters.FillingMode.AxisCenteredGradient:
                        DrawAxisCenteredGradientPeak(g, rectangle, parameters, pts[x], pts2[x], isDrawSelections, isDrawRegions);
                        break;

                    case SignalDisplayParameters.FillingMode.FeatureBased:
                        DrawFeatureBasedPeak(g, parameters, numPeaks, palette, pts[x], pts2[x], x);
                        break;
                }
            }

            // The outlines are drawn last, through every column's minimum and maximum points.
            using (Pen penEdge = new Pen(parameters.EdgeColor))
            {
                g.DrawLines(penEdge, pts);
                g.DrawLines(penEdge, pts2);
            }
        }
    }
}
