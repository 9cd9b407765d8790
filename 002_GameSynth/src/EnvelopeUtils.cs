using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GameSynth
{
    /// <summary>
    /// Envelope helpers shared by the envelope editors and the models: the preset curves, random
    /// envelopes and the node selection tools. Envelope points are normalised, X (time) and Y
    /// (level) in 0..1.
    /// </summary>
    public static class EnvelopeUtils
    {
        /// <summary>
        /// State of the selection of several nodes in an envelope editor.
        /// </summary>
        public enum MultiSelectionsMode
        {
            None,
            Single,
            Selected,
            Rectangle,
            AddRectangle,
            Move
        }

        /// <summary>
        /// A node of an envelope editor.
        /// </summary>
        public interface IEnvelopeNode
        {
            uint Index { get; }
            PointF Position { get; set; }
            float MinXPosition { get; }
            float MaxXPosition { get; }
            void SetMinMaxXPosition(float minX, float maxX);
        }

        /// <summary>
        /// The nodes selected in an envelope editor, by rectangle or one by one.
        /// </summary>
        public interface IMultiSelections
        {
            MultiSelectionsMode Mode { get; set; }
            RectangleF Rectangle { get; }
            List<uint> SelectedIndexList { get; set; }
            List<uint> TempSelectedIndexList { get; set; }
            PointF MoveStart { set; }
            PointF RelativePositionAddValue { get; }
            void SetRectangleLocation(PointF mouseLocation);
            void SetRectangleSize(PointF mouseLocation);
            void SetNewMoveStart(PointF newPosition);
        }

        /// <summary>
        /// The preset curves of the envelope context menus.
        /// </summary>
        public static class Presets
        {
            private const int CURVE_SEGMENTS = 16;

            /// <summary>
            /// The preset of a menu entry (EnvelopePanel.CONTEXT_MENU_ITEMS); an unknown name gives
            /// the fade out.
            /// </summary>
            public static PointF[] GetCurve(string name)
            {
                switch (name)
                {
                    case "Soft exponential release": return SoftExponentialRelease();
                    case "Hard exponential release": return HardExponentialRelease();
                    case "Half-Sine":
                    case "Half-Sine release": return HalfSineRelease();
                    case "Modulated sine": return ModulatedSine();
                    case "Exponential Attack-Release": return ExponentialAttackRelease();
                    case "Parabola": return Parabola();
                    case "Sine": return Sine();
                    case "Impulse": return Impulse();
                    default: return FadeOut();
                }
            }

            private static PointF[] Sample(Func<float, float> curve)
            {
                PointF[] points = new PointF[CURVE_SEGMENTS + 1];
                for (int i = 0; i <= CURVE_SEGMENTS; i++)
                {
                    float x = (float)i / CURVE_SEGMENTS;
                    points[i] = new PointF(x, MathUtils.Clamp(curve(x), 0f, 1f));
                }
                return points;
            }

            /// <summary>
            /// exp(-k x) scaled to fall from 1 to 0.
            /// </summary>
            private static float ExponentialRelease(float x, float k)
            {
                return (float)((Math.Exp(-k * x) - Math.Exp(-k)) / (1.0 - Math.Exp(-k)));
            }

            public static PointF[] FadeOut()
            {
                return new PointF[] { new PointF(0f, 1f), new PointF(1f, 0f) };
            }

            public static PointF[] SoftExponentialRelease()
            {
                return Sample(x => ExponentialRelease(x, 3f));
            }

            public static PointF[] HardExponentialRelease()
            {
                return Sample(x => ExponentialRelease(x, 8f));
            }

            /// <summary>
            /// Half a cosine period, from 1 down to 0.
            /// </summary>
            public static PointF[] HalfSineRelease()
            {
                return Sample(x => (float)(1.0 + Math.Cos(Math.PI * x)) * 0.5f);
            }

            /// <summary>
            /// (sin(2πx - π/2) + 1) / 2: 0 at both ends and 1 in the middle.
            /// </summary>
            public static PointF[] ModulatedSine()
            {
                return Sample(x => (float)(Math.Sin(2.0 * Math.PI * x - Math.PI * 0.5) + 1.0) * 0.5f);
            }

            /// <summary>
            /// A fast exponential rise to 1 at a tenth of the length, then an exponential release.
            /// </summary>
            public static PointF[] ExponentialAttackRelease()
            {
                const float peak = 0.1f;
                List<PointF> points = new List<PointF>();
                for (int i = 0; i < 4; i++)
                {
                    float x = peak * i / 4f;
                    points.Add(new PointF(x, 1f - ExponentialRelease(x / peak, 3f)));
                }
                for (int i = 0; i <= CURVE_SEGMENTS; i++)
                {
                    float t = (float)i / CURVE_SEGMENTS;
                    points.Add(new PointF(peak + (1f - peak) * t, ExponentialRelease(t, 5f)));
                }
                return points.ToArray();
            }

            /// <summary>
            /// 4x(1 - x): 0 at both ends and 1 in the middle.
            /// </summary>
            public static PointF[] Parabola()
            {
                return Sample(x => 4f * x * (1f - x));
            }

            /// <summary>
            /// sin(πx): 0 at both ends and 1 in the middle.
            /// </summary>
            public static PointF[] Sine()
            {
                return Sample(x => (float)Math.Sin(Math.PI * x));
            }

            /// <summary>
            /// Full level at the start only.
            /// </summary>
            public static PointF[] Impulse()
            {
                return new PointF[] { new PointF(0f, 1f), new PointF(0.01f, 0f), new PointF(1f, 0f) };
            }
        }

        /// <summary>
        /// A random envelope of 2 to 8 inner points between the two end points.
        /// </summary>
        public static List<PointF> GenerateRandomEnvelope(ref Random random)
        {
            int innerPoints = random.Next(2, 9);
            List<float> xs = new List<float>();
            for (int i = 0; i < innerPoints; i++)
                xs.Add((float)random.NextDouble());
            xs.Sort();

            List<PointF> points = new List<PointF>();
            points.Add(new PointF(0f, (float)random.NextDouble()));
            foreach (float x in xs)
                points.Add(new PointF(x, (float)random.NextDouble()));
            points.Add(new PointF(1f, (float)random.NextDouble()));
            return points;
        }

        /// <summary>
        /// A copy of the points with each level moved at random by up to ±amount, kept in 0..1.
        /// </summary>
        public static List<PointF> CreateVariation(List<PointF> points, ref Random random, float amount)
        {
            List<PointF> result = new List<PointF>(points.Count);
            foreach (PointF p in points)
            {
                float y = p.Y + ((float)random.NextDouble() * 2f - 1f) * amount;
                result.Add(new PointF(p.X, MathUtils.Clamp(y, 0f, 1f)));
            }
            return result;
        }

        /// <summary>
        /// The five points of an ADSR envelope, times in any unit, normalised to the total length.
        /// </summary>
        public static PointF[] GetADSRPoints(float attack, float decay, float sustain, float sustainLevel, float release)
        {
            float total = attack + decay + sustain + release;
            return new PointF[]
            {
                new PointF(0f, 0f),
                new PointF(attack / total, 1f),
                new PointF((attack + decay) / total, sustainLevel),
                new PointF((attack + decay + sustain) / total, sustainLevel),
                new PointF(1f, 0f)
            };
        }

        /// <summary>
        /// count positions evenly spread from min to max, both included.
        /// </summary>
        public static float[] GetEvenPositions(float min, float max, int count)
        {
            float[] positions = new float[count];
            for (int i = 0; i < count; i++)
                positions[i] = (count == 1) ? min : min + (max - min) * i / (count - 1);
            return positions;
        }

        /// <summary>
        /// The normalised node position under the mouse in the drawing area (Y grows upward).
        /// </summary>
        public static PointF GetNodePositionFromMousePosition(Point mousePosition, RectangleF drawingArea)
        {
            float x = (mousePosition.X - drawingArea.X) / drawingArea.Width;
            float y = 1.0f - (mousePosition.Y - drawingArea.Y) / drawingArea.Height;
            return new PointF(MathUtils.Clamp(x, 0f, 1f), MathUtils.Clamp(y, 0f, 1f));
        }

        public static void ClearSelectedNodes(IMultiSelections selections)
        {
            // A panel makes its selections on its Load, which can come after its curves are set;
            // nothing is selected then.
            if (selections == null) return;
            selections.Mode = MultiSelectionsMode.None;
            selections.SelectedIndexList.Clear();
            selections.TempSelectedIndexList.Clear();
        }

        public static List<int> FindSelectedRange(List<IEnvelopeNode> nodes, IMultiSelections selections, out float min, out float max)
        {
            return FindSelectedRange(nodes, selections.SelectedIndexList, out min, out max);
        }

        /// <summary>
        /// The list positions of the selected nodes (all nodes when none is selected), in order of
        /// X, and the X range they span. With fewer than three nodes there is nothing to spread:
        /// the list is then empty, min is float.MaxValue and max float.MinValue.
        /// </summary>
        public static List<int> FindSelectedRange(List<IEnvelopeNode> nodes, List<uint> selectedIndexList, out float min, out float max)
        {
            bool all = (selectedIndexList == null || selectedIndexList.Count == 0);
            List<int> indices = new List<int>();
            for (int i = 0; i < nodes.Count; i++)
            {
                if (all || selectedIndexList.Contains(nodes[i].Index))
                    indices.Add(i);
            }
            indices = indices.OrderBy(i => nodes[i].Position.X).ToList();

            min = float.MaxValue;
            max = float.MinValue;
            if (indices.Count < 3)
                return new List<int>();
            min = nodes[indices.First()].Position.X;
            max = nodes[indices.Last()].Position.X;
            return indices;
        }

        /// <summary>
        /// Moves the nodes at the given list positions to the X positions, keeping their levels.
        /// The X limits of each node are opened to its new neighbours first.
        /// </summary>
        public static void SetNodePositions(List<IEnvelopeNode> nodes, List<int> indices, float[] positions)
        {
            int count = Math.Min(indices.Count, positions.Length);
            for (int k = 0; k < count; k++)
            {
                IEnvelopeNode node = nodes[indices[k]];
                float minX = (k > 0) ? positions[k - 1] : node.MinXPosition;
                float maxX = (k < count - 1) ? positions[k + 1] : node.MaxXPosition;
                node.SetMinMaxXPosition(minX, maxX);
                node.Position = new PointF(positions[k], node.Position.Y);
            }
        }
    }
}
