using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Ink;
using GameSynth.Export;
using System.Drawing;
using GameSynth.Data;
using GameSynth.Controls;

namespace GameSynth
{
	public static class SketchPadUtils
	{
		/// <summary>
		/// Maps one tablet packet to normalized coordinates in [0,1], pressure in [0,1] and a time
		/// in ms. The last packet field must be the time.
		/// </summary>
		public static void MapTabletValues(System.Drawing.PointF dpi, Size sketchAreaSize, 
            TabletDeviceKind device, int pressureMin, int pressureMax, int[] packetData, out float posX, out float posY, out float pressure, out uint time)
		{
			//the packet describes a x,y position of the tablet and a pressure intensity.
			//first, we scale this x,y position to the sketch pad size...
            posX = (dpi.X * ((float)packetData[0])) / (2540); //2540 ... hundredths of a millimeter per inch
            // Packet coordinates are in hundredths of a millimetre, so at 96 dpi a raw value of
            // 2540 maps to 96 pixels.
            posY = (dpi.Y * ((float)packetData[1])) / (2540); //2540 ... hundredths of a millimeter per inch
			//...bounded by 0 and the width and height of the sketch pad.
			posX = Math.Max(0, Math.Min(sketchAreaSize.Width - 1, posX));
			posY = Math.Max(0, Math.Min(sketchAreaSize.Height - 1, posY));
			//second, we scale the magnitude of the pressure to a value between 0 and 100.
			pressure = 100f;
			// Only packets with at least four fields carry pressure; shorter ones default to full
			// pressure. Equal pressureMin and pressureMax would divide by zero.
			if (packetData.Length >= 4)
            {
                pressure = 100f * ((float)packetData[2] - pressureMin) / ((float)pressureMax - pressureMin);
            }
			///third, we scale all values to [0,1].
			posX /= (float)(sketchAreaSize.Width - 1);
			// A sketch area one pixel wide or high divides by zero here.
			posY /= (float)(sketchAreaSize.Height - 1);
			pressure /= 100;
            //packetData[packetData.Length - 1] contains time in ms of the point relative to the stroke
            time = (uint)packetData[packetData.Length - 1];
		}

        /// <summary>
        /// Turns each stroke before SketchPadStrokeIndex into one parameter curve, with time
        /// converted from ms to samples.
        /// </summary>
        public static List<ParameterCurve> BuildParameterCurveListForBank(ISketchPadData data)
        {
            
			//tablet context and meta data
			Tablet tablet = new Tablets().DefaultTablet;
            // At 48000 Hz this gives 48 samples per ms.
            float ticksPerMs = (float)Globals.Settings.SampleRate / 1000f;

            List<ParameterCurve> parameterCurveList = new List<ParameterCurve>();

            // uint.MaxValue marks that no sketch data is present.
            if (data.SketchPadStrokeIndex == uint.MaxValue)
            {
                //we return an empty list and indicate that no sketching data is available using
                //the uint.MaxValue value
                return parameterCurveList;
            }
            else
            {
                for (int strokeIndex = 0; strokeIndex < data.SketchPadStrokeIndex; strokeIndex++)
                {
                    Stroke stroke = data.Strokes[strokeIndex];
                    TabletDeviceKind device = TabletDeviceKind.Mouse;
                    // Strokes with four fields per packet are treated as pen input that carries
                    // pressure.
                    if (stroke.PacketSize == 4)
                        device = TabletDeviceKind.Pen;

                    int pressureMin = 0;
                    int pressureMax = 0;
                    if (tablet.DeviceKind == TabletDeviceKind.Pen)
                    {
                        var props = tablet.GetPropertyMetrics(PacketProperty.NormalPressure);
                        pressureMin = props.Minimum;
                        pressureMax = props.Maximum;
                    }
                    else
                    {
                        pressureMax = SketchPadControl.MAXIMUM_PRESSURE_VALUE;
                    }

                    var curveForOneStroke = new ParameterCurve();
                    for (int packetIndex = 0; packetIndex < stroke.PacketCount; packetIndex++)
                    {
                        int[] packetData = stroke.GetPacketData(packetIndex);

                        float posX, posY, pressure;
                        uint time;
                        MapTabletValues(data.SketchPadDPI, data.SketchPadSize, device, pressureMin, pressureMax, packetData, out posX, out posY, out pressure, out time);
                        //tablet packet time is in ms relative to the stroke start, we want to have it in samples (at output sample rate) relative to the stroke start
                        time = (uint)(time * ticksPerMs);
                        // Packets that land on the same sample time overwrite the previous point,
                        // so point times stay unique within a curve.
                        if (curveForOneStroke.ParameterCurvePoints.Count == 0 || time != curveForOneStroke.ParameterCurvePoints[curveForOneStroke.ParameterCurvePoints.Count - 1].Time)
                            curveForOneStroke.ParameterCurvePoints.Add(new ParameterCurvePoint(posX, posY, pressure, time));
                        else
                        {
                            curveForOneStroke.ParameterCurvePoints[curveForOneStroke.ParameterCurvePoints.Count - 1].PosX = posX;
                            curveForOneStroke.ParameterCurvePoints[curveForOneStroke.ParameterCurvePoints.Count - 1].PosY = posY;
                            curveForOneStroke.ParameterCurvePoints[curveForOneStroke.ParameterCurvePoints.Count - 1].Pressure = pressure;

                        }
                    }


                    parameterCurveList.Add(curveForOneStroke);

                }

                return parameterCurveList;


            }

        }


		/// <summary>
		/// Writes the curve count, the Y range, the picture asset, the analysis value, an offset
		/// table and then the curves. Returns the number of bytes written, including alignment
		/// padding.
		/// </summary>
		public static uint WriteBinary(ISketchPadData data, float sketchPadMinY, float sketchPadMaxY, string picturePath, ColorComponent analysis, ref EndianBinaryWriter writer, ref BinaryContext context)
        {
			long sketchPadStartPos = writer.BaseStream.Position;

            List<ParameterCurve> parameterCurveList = BuildParameterCurveListForBank(data);


			writer.Write((uint)parameterCurveList.Count);

            writer.Write(sketchPadMinY);
            writer.Write(sketchPadMaxY);

			Data.Patch.AddAsset(picturePath, ref writer, ref context);

            writer.Write((UInt32)analysis);

            //offset: start of first vertices array
            uint completeCurveOffset;

            //for each stroke, we write the parameter curve data
			uint offset = (uint)(5 * sizeof(uint) + parameterCurveList.Count * sizeof(uint));
            foreach (var parameterCurve in parameterCurveList) {
                writer.Write(offset);
                // Preset curves take up only one uint; other curves take 16 bytes per point plus
                // one uint for the count. These sizes must match what ParameterCurve.WriteBinary
                // writes, or the offsets will be wrong.
                if (parameterCurve.IsPreset(out completeCurveOffset))
                {
                    offset += sizeof(uint);
                }
                else
                {
                    offset += (uint)(parameterCurve.ParameterCurvePoints.Count * (2 * sizeof(float) + sizeof(float) + sizeof(uint)) + sizeof(uint));
                }
            }


            //we do not need to write the actual sample count, because the next object can use this as offset 
            //and  the objects are packed tightly
            foreach (var parameterCurve in parameterCurveList)
            {
                parameterCurve.WriteBinary(ref writer, ref context);
            }

			// Padding to the context alignment is counted in the returned size.
			writer.AlignToWord(context.Alignment);

            return (uint)(writer.BaseStream.Position - sketchPadStartPos);
        }


	}
}
