/*
 * A disc-shaped sketch pad object whose size is its outer radius, kept between MIN_RADIUS and
 * MAX_RADIUS by both the OuterRadius setter and SetScale. GetAvailableTool hit-tests a pointer
 * position against an inner region for moving and a half-outer-radius region for scaling. It
 * stretches both regions vertically by the pad's aspect ratio.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls
{
	public class SketchPadDisc: SketchPadObject
	{
        public const float MIN_RADIUS = 0.05f;
        public const float MAX_RADIUS = 0.75f;
        
        /// <summary>
        /// The inner radius only sets the move hit area; unlike the outer radius it is stored
        /// without clamping.
        /// </summary>
        protected float m_innerRadius;
        protected float m_outerRadius;

        public float InnerRadius
        {
            get { return this.m_innerRadius; }
            set { this.m_innerRadius = value; }
        }

        public float OuterRadius
        {
            get { return this.m_outerRadius; }
            set
            {
                this.m_outerRadius = value;
                if(this.m_outerRadius < MIN_RADIUS){
                    this.m_outerRadius = MIN_RADIUS;
                }
                if(this.m_outerRadius > MAX_RADIUS){
                    this.m_outerRadius = MAX_RADIUS;
                }
            }
        }

        /// <summary>
        /// 個体の大きさを示す変数を返す
        /// </summary>
        public override float GetSize()
        {
            return this.m_outerRadius;
        }

        /// <summary>
        /// 個体の大きさを示す変数の拡縮率を指定する
        /// </summary>
        /// <param name="scale"></param>
        public override void SetScale(float originalSize, float scale)
        {
            // Scales from the caller's originalSize rather than the current radius, so repeated
            // calls with a growing scale don't compound; e.g. 0.3 × 3 = 0.9 clamps to 0.75, and
            // 0.3 × 0.1 = 0.03 clamps to 0.05.
            this.m_outerRadius = originalSize*scale;
            if(this.m_outerRadius > MAX_RADIUS){
                this.m_outerRadius = MAX_RADIUS;
            }
            if(this.m_outerRadius < MIN_RADIUS){
                this.m_outerRadius = MIN_RADIUS;
            }
        }

        public override bool GetAvailableTool(PointF pos, SizeF size, out SketchPadControl.DrawingTool tool)
        {
            tool = SketchPadControl.DrawingTool.Select;
            
            // Aspect ratio of the drawing area, applied to every vertical radius; a 200x100 pad
            // gives 2, so an outer radius of 0.4 yields scale radii (0.2, 0.4).
            float scale = size.Width/size.Height;
            
            PointF scalePos = new PointF(this.m_outerRadius*0.5f, (this.m_outerRadius*0.5f)*scale);
            
            // The move test runs first, so a point inside both areas picks ObjectMover. With
            // IsMovable off, such a point falls through to the scale test. With no match the
            // method returns false and tool stays Select.
            if(IsMovable && GraphicUtils.IsInsideEllipse(this.m_position, pos, new PointF(this.m_innerRadius, this.m_innerRadius*scale))){
                tool = SketchPadControl.DrawingTool.ObjectMover;
            }else if(IsScalable && GraphicUtils.IsInsideEllipse(this.m_position, pos, scalePos)){
                tool = SketchPadControl.DrawingTool.ObjectScaler;
            }else{
                return false;
            }
            return true;
        }
	}
}
