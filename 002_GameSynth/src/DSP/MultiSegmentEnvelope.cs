/*
 * Builds a breakpoint envelope from segments, each with a start level, a normalised duration and a
 * curve type. Within a segment the output moves from its level toward the next segment's level
 * along that curve. Setting KeyOn true restarts playback. Tick turns elapsed samples into
 * normalised time over Duration seconds and advances segments as their durations are used up; at
 * the end it loops or switches itself off. Segments come from defaults, points, random values or
 * midpoint displacement, and can be saved as XML or binary.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;

namespace GameSynth.DSP
{
    public class MultiSegmentEnvelope : IEnvelope
    {
        #region [ Variables ]
        /// <summary>
        /// Durations are fractions of the whole span and should sum to about 1; the last segment
        /// mainly supplies the target level for the one before it.
        /// </summary>
        private List<Segment> m_segments = new List<Segment>();
        private float m_duration = 1.0f;
        /// <summary>
        /// Read once at construction; later rate changes are not seen.
        /// </summary>
        private float m_srate = Globals.Settings.SampleRate;
        private bool m_bKeyOn;
        private bool m_bLooping;
        private int m_ticks;
        private int m_currentSegment;
        private float m_startCurrentSegment;
        public bool KeyOn
        {
            get { return m_bKeyOn; }
            set
            {
                m_bKeyOn = value;
                if (m_bKeyOn)
                {
                    m_ticks = 0;
                    m_startCurrentSegment = 0.0f;
                    m_currentSegment = 0;
                }
                else
                {
                    // -1 marks the stopped state; Tick indexes segments only while KeyOn is true.
                    m_currentSegment = -1;
                }
            }
        }

        public float Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        public bool Looping
        {
            get { return m_bLooping; }
            set { m_bLooping = value; }
        }

        public List<Segment> Segments
        {
            get { return m_segments; }
            set { m_segments = value; }
        }


        private static Random m_random = new Random();


        public enum Direction
        {
            Up, Down, Stable
        }
        #endregion

        #region [ Constructors ]

        /// <summary>
        /// Levels 0.5, 0.75, 0.25 and 0.5 over three 0.33 segments; during the last 0.01 of the
        /// span the End segment is current and the output is 0.
        /// </summary>
        public MultiSegmentEnvelope()
        {
            m_segments.Add(new Segment(Segment.SegmentType.Linear, 0.5f, 0.33f));
            m_segments.Add(new Segment(Segment.SegmentType.Linear, 0.75f, 0.33f));
            m_segments.Add(new Segment(Segment.SegmentType.Linear, 0.25f, 0.33f));
            m_segments.Add(new Segment(Segment.SegmentType.End, 0.5f, 0.1f));
        }

        public MultiSegmentEnvelope(List<Segment> segments)
        {
            // Keeps the caller's list, not a copy.
            m_segments = segments;
        }

        /// <summary>
        /// Each point becomes a segment starting at its Y, whose duration is the X gap to the
        /// next point. The last point only adds no segment; instead the last created segment is
        /// marked None. With fewer than two points, the list is empty and indexing it throws.
        /// </summary>
        public MultiSegmentEnvelope(List<System.Drawing.PointF> points)
        {
            float prevX = 0.0f;

            for (int i = 0; i < points.Count - 1; i++)
            {
                Segment s = new Segment(Segment.SegmentType.Linear, points[i].Y, points[i + 1].X - points[i].X);
                prevX = points[i].X;
                m_segments.Add(s);                
            }
            m_segments[m_segments.Count - 1].Type = Segment.SegmentType.None;
        }

        /// <summary>
        /// Scales levels so the largest becomes norm; if no level exceeds 0, max stays 0 and the
        /// division gives infinity or NaN.
        /// </summary>
        public void NormalizeY(float norm)
        {
            float max = 0;
            foreach (Segment seg in m_segments)
            {
                if (seg.Level > max) max = seg.Level;
            }

            foreach (Segment seg in m_segments)
            {
                seg.Level = seg.Level / max * norm;
            }
        }

        private void RandomGeneration(int minSegments, int maxSegments)
        {
            // maxSegments is inclusive: 2 and 4 give 2, 3 or 4 segments.
            int numSegments = m_random.Next(minSegments, maxSegments + 1);
            float[] durations = new float[numSegments];
            float normTotDur = 0.0f;
            for (int i = 0; i < numSegments; i++)
            {
                durations[i] = (float)m_random.NextDouble();
                normTotDur += durations[i];
            }
            for (int i = 0; i < numSegments; i++)
            {
                // Normalises the durations to sum to 1: raw 0.2 and 0.6 become 0.25 and 0.75.
                durations[i] /= normTotDur;
            }

            m_segments.Clear();

            for (int i = 0; i < numSegments; i++)
            {
                Segment s = new Segment();
                s.Duration = durations[i];
                s.Level = (float)m_random.NextDouble();
                // Picks one of the SegmentType values numbered 1 to 5.
                s.Type = (Segment.SegmentType)(1 + m_random.Next(5));
                m_segments.Add(s);
            }

            // The trailing End segment adds a random target level; its duration lies outside the
            // normalised total.
            Segment endSeg = new Segment(Segment.SegmentType.End, (float)m_random.NextDouble(), (float)m_random.NextDouble());
            m_segments.Add(endSeg);
        }

        public MultiSegmentEnvelope(int minSegments, int maxSegments)
        {
            RandomGeneration(minSegments, maxSegments);
        }

        public MultiSegmentEnvelope(int minSegments, int maxSegments, float startLevel, float endLevel)
        {
            // Random generation runs first, then the given values overwrite the first and last
            // levels.
            RandomGeneration(minSegments, maxSegments);
            m_segments[0].Level = startLevel;
            m_segments[m_segments.Count-1].Level = endLevel;
        }
       
        /// <summary>
        /// Builds numSegments linear segments plus an End segment by midpoint displacement. The
        /// start and end levels are fixed first. Each pass then fills midpoints at half the
        /// previous step with the mean of their neighbours plus a random offset of up to plus or
        /// minus 1/divisor, halving durations as it goes. Finally the levels are rescaled to [0,
        /// 1].
        /// </summary>
        public MultiSegmentEnvelope(int numSegments, Direction direction)
        {
            for (int i = 0; i <= numSegments; i++)
            {
                Segment seg = new Segment();
                if (i == numSegments)
                {
                    seg.Type = Segment.SegmentType.End;
                }
                else
                {
                    seg.Type = Segment.SegmentType.Linear;
                }
                m_segments.Add(seg);
            }

            float min = float.MaxValue;
            float max = float.MinValue;

            switch (direction)
            {
                case Direction.Up:
                    m_segments[0].Level = 0.0f;
                    min = 0.0f;
                    m_segments[numSegments].Level = 1.0f;
                    max = 1.0f;
                    break;
                case Direction.Down:
                    m_segments[0].Level = 1.0f;
                    max = 1.0f;
                    m_segments[numSegments].Level = 0.0f;
                    min = 0.0f;
                    break;
                case Direction.Stable:
                    m_segments[0].Level = 0.5f;
                    min = 0.5f;
                    m_segments[numSegments].Level = 0.5f;
                    max = 0.5f;
                    break;
            }

            m_segments[0].Duration = 1.0f;

            int stepSize = numSegments / 2;
            int divisor = 2;
            // Example for 4 segments: step 2 sets segment 2 (offset up to 1/2) and halves segment
            // 0 to 0.5; step 1 sets segments 1 and 3 (up to 1/3), leaving four durations of 0.25.
            while (stepSize != 0)
            {
                for (int i = stepSize; i < numSegments; i += stepSize)
                {
                    // A level of 0 is treated as not yet set, so a point that has already been
                    // filled is not recomputed.
                    if (m_segments[i].Level == 0.0f)
                    {
                        m_segments[i].Level = (m_segments[i - stepSize].Level + m_segments[i + stepSize].Level) / 2.0f;
                        m_segments[i].Level += (float)(m_random.NextDouble() * 2.0f - 1.0f) / (float)divisor;
                        m_segments[i - stepSize].Duration /= 2.0f;
                        m_segments[i].Duration = m_segments[i - stepSize].Duration;
                        if (m_segments[i].Level < min) min = m_segments[i].Level;
                        if (m_segments[i].Level > max) max = m_segments[i].Level;
                    }
                }
                stepSize /= 2;
                divisor++;
            }

            // Rescales so min maps to 0 and max to 1; with Stable and one segment, max equals min
            // and every level becomes NaN.
            for (int i = 0; i <= numSegments; i++)
            {
                m_segments[i].Level -= min;
                m_segments[i].Level /= (max - min);
            }
        }

        #endregion

        public override string ToString()
        {
            string s = "";
            for (int i = 0; i < m_segments.Count; i++)
            {
                Segment seg = m_segments[i];
                s += "#" + i.ToString() + " (" + seg.Duration.ToString() + "," +seg.Level.ToString() + "," + seg.Type.ToString() + ") - ";
            }

            return s;
        }

        public MultiSegmentEnvelope Clone()
        {
            MultiSegmentEnvelope env = new MultiSegmentEnvelope();
            // Copies the playback state and rebuilds the segment list with new Segment objects, so
            // edits to the clone's segments leave this envelope unchanged.
            env.m_bKeyOn = this.m_bKeyOn;
            env.m_currentSegment = this.m_currentSegment;
            env.m_duration = this.m_duration;
            env.m_srate = this.m_srate;
            env.m_startCurrentSegment = this.m_startCurrentSegment;
            env.m_ticks = this.m_ticks;

            env.m_segments = new List<Segment>();
            foreach (Segment seg in m_segments)
            {
                env.m_segments.Add(new Segment(seg.Type, seg.Level, seg.Duration));
            }

            return env;
        }

        #region [ Serialization ]
        public void WriteBinary(ref GameSynth.Export.EndianBinaryWriter writer, ref GameSynth.Export.BinaryContext context)
        {
            // Binary layout: segment count, looping flag, padding to the context's alignment, then
            // duration, level and type for each segment; changing this order changes the exported
            // format.
            writer.Write((uint)m_segments.Count);
            writer.Write(m_bLooping);
            writer.AlignToWord(context.Alignment);

            foreach (Segment seg in m_segments)
            {
                writer.Write(seg.Duration);
                writer.Write(seg.Level);
                writer.Write((uint)seg.Type);
            }
        }

        public void Write(ref XmlTextWriter writer)
        {
            // Only the segments are written, each as attributes with invariant-culture numbers and
            // the type by name, matching Read.
            foreach (Segment seg in m_segments)
            {
                writer.WriteStartElement("Segment");
                writer.WriteAttributeString("duration", seg.Duration.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("level", seg.Level.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("type", seg.Type.ToString());
                writer.WriteEndElement();
            }
        }

        public void Read(XmlNode node)
        {
            m_segments.Clear();
            foreach (XmlNode n in node.SelectNodes("Segment"))
            {
                Segment seg = new Segment();
                // A missing attribute throws, and Enum.Parse throws on an unknown type name.
                seg.Level = Convert.ToSingle(n.Attributes["level"].Value, CultureInfo.InvariantCulture);
                seg.Duration = Convert.ToSingle(n.Attributes["duration"].Value, CultureInfo.InvariantCulture);
                seg.Type = (Segment.SegmentType)(Enum.Parse(typeof(Segment.SegmentType), n.Attributes["type"].Value));
                m_segments.Add(seg);

            }
        }
        #endregion

        public float Tick()
        {
            float output = 0.0f;
            if (KeyOn)
            {
                // Seconds since key-on, using the rate captured at construction.
                float t = (float)m_ticks / m_srate;

                if (t < m_duration)
                {
                    float curTimeNorm = t / m_duration;

                    // Advances at most one segment per tick, so a segment shorter than one sample
                    // is left a tick late.
                    if (curTimeNorm - m_startCurrentSegment > m_segments[m_currentSegment].Duration)
                    {
                        m_startCurrentSegment += m_segments[m_currentSegment].Duration;
                        m_currentSegment++;
                    }

                    int current = m_currentSegment;
                    float timeCurrentSeg = curTimeNorm - m_startCurrentSegment;

                    // Progress from 0 to 1 through the current segment; a zero duration gives
                    // infinity or NaN.
                    float segProgress = timeCurrentSeg / m_segments[current].Duration;

                    float segEnvelope = 0.0f;                    

                    // Curve values at progress 0.5: Linear 0.5, Exponential 0.125,
                    // InverseExponential 0.875, HalfSine 0.5; InverseHalfSine gives 1/3 at
                    // progress 0.25.
                    switch (m_segments[current].Type)
                    {
                        case Segment.SegmentType.None:
                            output = 0.0f;
                            break;
                        case Segment.SegmentType.Linear:
                            segEnvelope = segProgress;
                            break;
                        case Segment.SegmentType.Exponential:
                            segEnvelope = (float)(Math.Pow(segProgress, 3));
                            break;
                        case Segment.SegmentType.InverseExponential:
                            segEnvelope = 1.0f - (float)(Math.Pow((1.0f - segProgress), 3));
                            break;
                        case Segment.SegmentType.HalfSine:
                            segEnvelope = 0.5f + 0.5f * (float)Math.Sin(Math.PI * segProgress - 0.5f*Math.PI);
                            break;
                        case Segment.SegmentType.InverseHalfSine:
                            segEnvelope = ((float)Math.PI + 2.0f * (float)Math.Asin((segProgress - 0.5f)/0.5f))/(2.0f * (float)Math.PI);
                            break;
                        case Segment.SegmentType.End:
                            break;
                    }

                    // The last segment has no target, so its output stays 0 whatever its type.
                    if (current + 1 < m_segments.Count)
                    {
                        output = m_segments[current].Level + (m_segments[current + 1].Level - m_segments[current].Level) * segEnvelope;
                    }                    
                }
                else
                {
                    // When looping, the counters restart; this tick returns 0 and the next tick
                    // resumes at sample 1.
                    if (m_bLooping)
                    {
                        m_ticks = 0;
                        m_currentSegment = 0;
                        m_startCurrentSegment = 0;
                    }
                    else
                    {
                        m_bKeyOn = false;
                        m_currentSegment = -1;
                        output = 0.0f;
                    }
                }
            }
            // Counts even while the key is off; the KeyOn setter resets it.
            m_ticks++;

            return output;
        }
    }
}
