/*
 * Abstract base for objects placed on the sketch pad. It holds the name, position, selection state
 * and the movable and scalable flags that subclasses read. Subclasses define the size, how scaling
 * applies to it, and which drawing tool applies at a pointer position.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls
{
	public abstract class SketchPadObject
	{
		public string Name {
            get { return this.m_name; }
            set { this.m_name = value; }
        }
        
        public PointF Position {
        	get { return this.m_position; }
        	set { this.m_position = value; }
        }

		public ObjectState State {
            get { return this.m_state; }
            set { this.m_state = value; }
        }
        
        public bool IsMovable{
            get { return this.m_bIsMovable; }
            set { this.m_bIsMovable = value; }
        }
        
        public bool IsScalable{
            get { return this.m_bIsScalable; }
            set { this.m_bIsScalable = value; }
        }
		
        protected string m_name = "";
        /// <summary>
        /// Objects start at the origin and, through the enum default, in the Normal state.
        /// </summary>
        protected PointF m_position = System.Drawing.PointF.Empty;
        protected ObjectState m_state;
        
        /// <summary>
        /// Both flags default to true, so the move and scale tools are offered unless a caller
        /// switches them off.
        /// </summary>
        protected bool m_bIsMovable = true;
        protected bool m_bIsScalable = true;
        
        
		protected SketchPadObject()
		{
		}

        public abstract float GetSize();
        public abstract void SetScale(float originalSize, float scale);

        /// <summary>
        /// Reports whether any tool applies at pos for a pad of the given size, returning the
        /// chosen tool through the out parameter.
        /// </summary>
        public abstract bool GetAvailableTool(PointF pos, SizeF size, out SketchPadControl.DrawingTool tool);

        public enum ObjectState
        {
            Normal,
            Selected,
        }
	}
}
