/*
 * Stores a drawn parameter curve as an ordered list of points and serializes it. The curve's
 * positions are matched against the preset strokes. A matching curve is written as just its preset
 * index, while any other curve also writes every point.
 */
using GameSynth.Controls.Editor.HelperControl.WhooshHelper;
using GameSynth.Export;

using System;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Drawing;

namespace GameSynth.Data
{
    public class ParameterCurve
    {
        public List<ParameterCurvePoint> ParameterCurvePoints;

        public ParameterCurve()
        {
            ParameterCurvePoints = new List<ParameterCurvePoint>();
        }

        /// <summary>
        /// Returns the time of the last point, so this equals the curve length only while points
        /// are kept in time order. An empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public uint GetLength()
        {
            return ParameterCurvePoints[ParameterCurvePoints.Count - 1].Time;
        }

        /// <summary>
        /// Only X and Y take part in preset matching; pressure and time are ignored.
        /// </summary>
        public bool IsPreset( out uint preset )
        {
            List<PointF> currentStroke = new List<PointF>();

            foreach ( ParameterCurvePoint curvePoint in ParameterCurvePoints )
            {
                currentStroke.Add( new PointF( curvePoint.PosX, curvePoint.PosY ) );
            }

            return WhooshPresetStrokesListPanel.GetPresetStrokeIndex( currentStroke, out preset );
        }

        public void WriteBinary( ref EndianBinaryWriter writer, ref BinaryContext context )
        {
            uint preset = uint.MaxValue;
            bool isPreset = IsPreset( out preset );
            // The preset field is always written first. Its value comes from GetPresetStrokeIndex
            // through out, which overwrites the uint.MaxValue set above.
            writer.Write( preset );
            if ( !isPreset )
            { 
                // Curves that are not presets follow with a point count, then PosX, PosY, Pressure
                // and Time for each point in that order.
                writer.Write( (uint)ParameterCurvePoints.Count );

                foreach ( ParameterCurvePoint curvePoint in ParameterCurvePoints )
                {
                    writer.Write( curvePoint.PosX );
                    writer.Write( curvePoint.PosY );
                    writer.Write( curvePoint.Pressure );
                    writer.Write( curvePoint.Time );
                }
            }
        }
    }
}
