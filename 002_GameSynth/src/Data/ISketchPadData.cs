using System.Collections.Generic;
using System.Drawing;
using Microsoft.Ink;

namespace GameSynth.Data
{
    /// <summary>
    /// The drawing a model is played from: the strokes, the curves built from them, and how the
    /// sketch pad shows them.
    /// </summary>
    public interface ISketchPadData
    {
        Ink Ink { get; set; }
        List<Stroke> Strokes { get; set; }
        List<ParameterCurve> ParameterCurves { get; set; }

        bool IsAmpModulatedByEnvelope { get; set; }
        bool IsAmpModulatedByPressure { get; set; }
        bool IsAmpModulatedByLFO { get; set; }
        bool IsPanModulatedByX { get; set; }

        float SketchPadMinY { get; set; }
        float SketchPadMaxY { get; set; }
        /// <summary>
        /// Read-only here; each model sets its own range, as RetroPatch does in SetSketchPadYRange.
        /// </summary>
        float SketchPadYRangeMax { get; }
        float SketchPadYRangeMin { get; }
        uint SketchPadStrokeIndex { get; set; }

        int ComboBoxIndex { get; set; }
        /// <summary>
        /// May be null or shorter than SketchPadBackgroundSelector.MaxPictures; missing entries
        /// show as empty slots.
        /// </summary>
        SketchPadUserBackgroundImageData[] UserBackGroundImageData { get; set; }
        /// <summary>
        /// -1, or an index without a picture, means no background.
        /// </summary>
        int SelectedUserBackgroundIndex { get; set; }
        Image StretchedUserBackgroundImage { get; set; }

        Color StrokeColor { get; set; }

        Size SketchPadSize { get; set; }
        PointF SketchPadDPI { get; set; }
        StrokeSources[] StrokeSources { get; set; }

        void SetSketchPadParameterFromStylus(float posX, float posY, float pressure);

        void SetSketchPadParameterCurves(List<ParameterCurve> parameterCurves);
    }
}
