/*
 * Renders a synth patch offline into one interleaved float array. It ticks the patch frame by
 * frame until the patch stops playing and applies the drawing pad's curve automation at the same
 * frame indices the live Playback callback uses. Frames are collected in 65536-frame chunks rather
 * than one growing array, then joined into one array at the end. Returns null when the patch fails
 * to initialize.
 */
using GameSynth.Data;
using GameSynth.Export;
using System;
using GameSynth.Export.DSPSeriesExporter;

namespace DSP_Motion
{
    public static class Renderer
    {
        /// <summary>
        /// Mono output averages left and right, and 2 channels are interleaved; any other channel
        /// count leaves the buffers at zero. The loop is do-while, so at least one frame is
        /// produced.
        /// </summary>
        public static
        float[]
        GenerateOffline(ref GameSynth.Data.Patch patch, uint channels, float variation, DSPDrawingPad drawingPad)
        {
            float[] data = null;

            if (!patch.Initialize(false)) return null;

            const int BUFFER_SIZE = 65536;
            int BUFFER_SAMPLES = BUFFER_SIZE * (int)channels;
            System.Collections.Generic.List<float[]> loadTmpData = new System.Collections.Generic.List<float[]>();
            float[] tmpData = new float[BUFFER_SAMPLES];
            long numFrames = 0;

            // The index when drawing is complete, turning on the automation
            long[] curvePointIndex = null;
            int nextPoint = 0;
            int index = 0;
            Playback.ConvertCurveTicksToSamples(drawingPad.Curve, ref curvePointIndex);

            do
            {
                // store data in tmpData
                if (numFrames == BUFFER_SIZE)
                {
                    if (tmpData != null)
                    {
                        loadTmpData.Add(tmpData);
                    }

                    tmpData = new float[BUFFER_SAMPLES];
                    numFrames = 0;
                }

                // apply curve automation params
                while (nextPoint < curvePointIndex.Length && index == curvePointIndex[nextPoint])
                {
                    float EOC = (nextPoint == curvePointIndex.Length - 1) ? 1.0f : 0.0f;
                    int
                        x = drawingPad.Position.X + (int)(drawingPad.Curve[nextPoint].Point.X * drawingPad.Size.Width),
                        y = drawingPad.Position.Y + (int)(drawingPad.Curve[nextPoint].Point.Y * drawingPad.Size.Height);

                    drawingPad.Process(new System.Drawing.Point(x, y), EOC, drawingPad.Curve[nextPoint].Samples, true);

                    nextPoint++;
                }

                // get the next sample
                // This is only done in this thread
                float
                    left = 0.0f,
                    right = 0.0f;
                patch.Tick(out left, out right);
                if (channels == 1)
                {
                    tmpData[numFrames * channels] = 0.5f * (left + right);
                }

                if (channels == 2)
                {
                    tmpData[numFrames*channels] = left;
                    tmpData[numFrames*channels+1] = right;
                }
                numFrames++;
                index++;
            } while (patch.IsPlaying);

            patch.Terminate();

            // Trims the last, partly filled chunk. Example: 100,000 stereo frames give one full
            // chunk of 131,072 samples and a trimmed chunk of 68,928, 200,000 in total.
            Array.Resize(ref tmpData, (int)(numFrames * channels));
            loadTmpData.Add(tmpData);

            // combine data
            uint totalSamples = 0;
            foreach (float[] chunk in loadTmpData)
            {
                totalSamples += (uint)(chunk.Length);
            }
            data = new float[totalSamples];
            for (int i = 0; i < loadTmpData.Count; i++)
            {
                // The offsets rely on every chunk but the last being full, which the loop ensures.
                loadTmpData[i].CopyTo(data, i * BUFFER_SIZE * channels);
            }

            // idle state
            drawingPad.EndDrawing();

            return data;
        }
    }
}
