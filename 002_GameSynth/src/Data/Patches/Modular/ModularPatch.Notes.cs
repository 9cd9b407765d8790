using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    /// <summary>
    /// A note attached to a patch/module
    /// </summary>
    public class Note : IModularPanelObject
    {
        /// <summary>
        /// The text of the note
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
            }
        }

        /// <summary>
        /// The position of the note on the Modular Canvas
        /// </summary>
        public PointF Position
        {
            get
            {
                return m_position;
            }
            set
            {
                m_position = value;
                // Moving the note clears its cached rectangle, so its bounds must be computed
                // again before use.
                m_rectangle = RectangleF.Empty;
            }
        }

        /// <summary>
        /// This is a cached bounding box. It is Empty until something sets it, and Empty again
        /// after any move.
        /// </summary>
        public RectangleF Rectangle
        {
            get
            {
                return m_rectangle;
            }
            set
            {
                m_rectangle = value;
            }
        }

        /// <summary>
        /// Colour of the note
        /// </summary>
        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public float FontSize
        {
            get
            {
                return m_fontSize;
            }
            set
            {
                m_fontSize = value;
            }
        }

        public bool Selected
        {
            get
            {
                return m_bSelected;
            }
            set
            {
                m_bSelected = value;
            }
        }

        /// <summary>
        /// The GUID for this note
        /// </summary>
        public Guid ID
        {
            get
            {
                return m_guid;
            }
        }

        /// <summary>
        /// Creates a new note with a unique ID.
        /// </summary>
        public Note(string text, PointF position, Color color, float fontSize)
        {
            m_text = text;
            m_position = position;
            m_color = color;
            m_fontSize = fontSize;
            
            m_bSelected = false;
            // Every note gets a new ID, even when its text and position match another note.
            m_guid = Guid.NewGuid();
            m_rectangle = RectangleF.Empty;
        }

        private Guid m_guid = Guid.Empty;
        private PointF m_position = PointF.Empty;

        private RectangleF m_rectangle = RectangleF.Empty;

        private string m_text = "";
        private Color m_color = Color.Empty;
        private float m_fontSize = 20f;

        private bool m_bSelected;
    }
}
