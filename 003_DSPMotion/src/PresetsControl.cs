/*
 * Shows the 36 motion presets as a 6 by 6 grid of thumbnails and lets the user pick one with the
 * mouse or the keyboard. The constructor builds one PresetZone per cell in row-major order, so a
 * cell's list index equals X + Y * 6, which the arrow keys rely on. Paint draws every thumbnail
 * and frames the current selection; key, mouse-move and mouse-down handlers change that selection
 * and then redraw or close the parent DropShadowForm. After the form closes, GetCurve turns the
 * selection into a curve, or returns null if Escape or the pointer cleared it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using GameSynth.Export;
using GameSynth;
using GameSynth.Export.DSPSeriesExporter;

namespace DSP_Motion
{
    public partial class PresetsControl : UserControl
    {
        public class PresetZone
        {
            /// <summary>
            /// Shared by every zone and built once per process; the constructor below reads only
            /// the VerticalPower entry.
            /// </summary>
            static public Dictionary<DSPDrawingPad.PadBackground, Bitmap> PadBackground = new Dictionary<DSPDrawingPad.PadBackground, Bitmap>()
            {
                { DSPDrawingPad.PadBackground.HorizontalBell, DSP_Motion.Properties.Resources.MO_PRESETS_DRAWINGPAD_BKGND_1 },
                { DSPDrawingPad.PadBackground.CircularMovement, DSP_Motion.Properties.Resources.MO_PRESETS_DRAWINGPAD_BKGND_2 },
                { DSPDrawingPad.PadBackground.VerticalPower, DSP_Motion.Properties.Resources.MO_PRESETS_DRAWINGPAD_BKGND_3 },
                { DSPDrawingPad.PadBackground.DiagonalPower, DSP_Motion.Properties.Resources.MO_PRESETS_DRAWINGPAD_BKGND_4 },
                { DSPDrawingPad.PadBackground.FourCorners, DSP_Motion.Properties.Resources.MO_PRESETS_DRAWINGPAD_BKGND_5 }
            };

            public readonly Rectangle             Zone;
            public readonly int                   X;
            public readonly int                   Y;
            public readonly Bitmap                PresetBitmap;
            public readonly PresetManager.CurveType CurveType;
            public readonly PresetManager.SpeedType SpeedType;

            public PresetZone(Rectangle zone, int x, int y, PresetManager.CurveType curveType, PresetManager.SpeedType speedType)
            {
                this.Zone                = zone;
                this.X                   = x;
                this.Y                   = y;
                this.CurveType           = curveType;
                this.SpeedType           = speedType;
                // Building a zone needs Globals.MainForm and its DSP patch to exist already,
                // because this reads them.
                DSPDrawingPad.PadBackground padBackground = DSP_Motion.Globals.MainForm.GetDSPPatch().DrawingPad.Background;

                // The thumbnail is always sized from the third background and drawn over it,
                // whatever background the pad currently uses.
                this.PresetBitmap = new Bitmap(PadBackground[DSPDrawingPad.PadBackground.VerticalPower].Width, PadBackground[DSPDrawingPad.PadBackground.VerticalPower].Height);
                Graphics g = Graphics.FromImage(PresetBitmap);
                // The gray fill shows through any transparent parts of the background image.
                g.Clear(Color.FromArgb(130, 130, 140));
                g.DrawImage(PadBackground[DSPDrawingPad.PadBackground.VerticalPower], 0, 0);

                // The resource name comes from the curve's integer value, so curve type 7 looks up
                // "MO_PRESETS_CURVE7"; ResourceManager returns null for a missing name, and that
                // thumbnail then shows only the background.
                Bitmap curveBitmap = (Bitmap)DSP_Motion.Properties.Resources.ResourceManager.GetObject("MO_PRESETS_CURVE" + ((int)curveType).ToString());
                if (curveBitmap != null)
                {
                    g.DrawImage(curveBitmap, 0, 0);
                }
                // Only the Graphics is released; the bitmap stays with the zone and is drawn on
                // every Paint.
                g.Dispose();
            }
        }

        private readonly uint          NUM_COLUMNS        = 6;
        private readonly uint          NUM_ROWS           = 6;

        private readonly int           PRESET_WIDTH       = 100;
        private readonly int           PRESET_HEIGHT      = 72;
        private readonly int           SPACEX             = 6;
        private readonly int           SPACEY             = 6;

        private readonly Color         BACK_COLOR         = Color.FromArgb(60, 60, 60);

        private PresetZone             m_selectedZone;
        private List<PresetZone>       m_presetZones      = new List<PresetZone>();

        public PresetsControl()
        {
            InitializeComponent();

            // The designer size is replaced: 6 * 100 + 6 * 6 = 636 wide and 6 * 72 + 6 * 6 = 468
            // high.
            this.Size = new Size((int)(PRESET_WIDTH * NUM_COLUMNS + SPACEX * NUM_COLUMNS), (int)(PRESET_HEIGHT * NUM_ROWS + SPACEY * NUM_ROWS));

            int top = 0;
            int c = 0;
            for (int n = 0; n < NUM_ROWS; n++)
            {
                int left = 0;
                for (int m = 0; m < NUM_COLUMNS; m++)
                {
                    // Each cell rectangle includes its spacing (106 by 78), so neighbouring cells
                    // touch and hit-testing covers the whole grid. Curve types are assigned in
                    // order, so column m of row n gets curve n * 6 + m, from 0 up to 35.
                    m_presetZones.Add(new PresetZone(new Rectangle(left, top, PRESET_WIDTH + SPACEX, PRESET_HEIGHT + SPACEY), m, n, (PresetManager.CurveType)c, PresetManager.SpeedType.Constant));
                    left += SPACEX + PRESET_WIDTH;
                    c++;
                }
                top += SPACEY + PRESET_HEIGHT;
            }
            // The first cell starts selected, so Return or a closed form without a move yields
            // curve 0.
            m_selectedZone = m_presetZones[0];
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Returns null when nothing is selected. Otherwise it asks the preset manager for the
        /// curve, and if one exists, applies the zone's speed type over that curve's default
        /// duration before returning it.
        /// </summary>
        public List<DSPDrawingPad.CurvePoint> GetCurve()
        {
            if (m_selectedZone != null)
            {
                List<DSPDrawingPad.CurvePoint> points = Globals.PresetManager.GetCurve(m_selectedZone.CurveType);
                if (points != null)
                {
                    float duration = Globals.PresetManager.GetDefaultDuration(m_selectedZone.CurveType);
                    Globals.PresetManager.AssignSpeed(points, m_selectedZone.SpeedType, duration);
                }
                return points;
            }
            return null;
        }

        /// <summary>
        /// Inverse of the row-major order used to build the list. For example, X = 2 and Y = 3
        /// gives 2 + 3 * 6 = 20. Returns 0 when no cell is selected.
        /// </summary>
        private int GetSelectZoneIndex()
        {
            if (m_selectedZone == null)
                return 0;
            return (int)(m_selectedZone.X + m_selectedZone.Y * NUM_COLUMNS);
        }

        private void PresetsControl_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.Clear(BACK_COLOR);

            foreach (PresetZone zone in m_presetZones)
            {
                Rectangle r = zone.Zone;
                // Each thumbnail is scaled into the cell less its spacing: cell (1, 0) at x 106
                // draws at (109, 3), sized 100 by 72.
                g.DrawImage(zone.PresetBitmap, r.Left + SPACEX / 2, r.Top + SPACEY / 2, r.Width - SPACEX, r.Height - SPACEY);
            }

            if (m_selectedZone != null)
            {
                Rectangle r = m_selectedZone.Zone;
                r.Location = new Point(r.Left + SPACEX / 2, r.Top + SPACEY / 2);
                r.Size     = new Size(r.Width - SPACEX, r.Height - SPACEY);
                // The 2-pixel red frame uses the same inner rectangle as the thumbnail, so it
                // outlines the image exactly.
                g.DrawRectangle(new Pen(Color.Red, 2.0f), r);
            }
        }

        private void PresetsControl_KeyUp(object sender, KeyEventArgs e)
        {
            const Keys HOME   = Keys.Home;
            const Keys END    = Keys.End;
            const Keys RIGHT  = Keys.Right;
            const Keys LEFT   = Keys.Left;
            const Keys DOWN   = Keys.Down;
            const Keys UP     = Keys.Up;
            const Keys ESCAPE = Keys.Escape;
            const Keys RETURN = Keys.Return;

            // Every branch casts Parent to DropShadowForm, so this control must be hosted directly
            // in one or the cast throws.
            switch (e.KeyCode)
            {
                case HOME:
                    m_selectedZone = m_presetZones[0];
                    ((DropShadowForm)this.Parent).DrawForm();
                    e.Handled = true;
                    break;
                case END:
                    m_selectedZone = m_presetZones[m_presetZones.Count - 1];
                    ((DropShadowForm)this.Parent).DrawForm();
                    e.Handled = true;
                    break;
                case RIGHT:
                {
                    // Right follows list order and wraps rows: index 5 (X 5, Y 0) becomes 6 (X 0,
                    // Y 1). It stops at 35, and with no selection it starts from index 0.
                    int zoneIndex = GetSelectZoneIndex();
                    if (zoneIndex < NUM_ROWS * NUM_COLUMNS - 1)
                    {
                        zoneIndex++;
                        m_selectedZone = m_presetZones[zoneIndex];
                        ((DropShadowForm)this.Parent).DrawForm();
                    }
                }
                    e.Handled = true;
                    break;
                case LEFT:
                {
                    int zoneIndex = GetSelectZoneIndex();
                    if (zoneIndex > 0)
                    {
                        zoneIndex--;
                        m_selectedZone = m_presetZones[zoneIndex];
                        ((DropShadowForm)this.Parent).DrawForm();
                    }
                }
                    e.Handled = true;
                    break;
                case DOWN:
                {
                        int zoneIndex = GetSelectZoneIndex();
                    // Down is allowed only below index 30, the start of the last row; for example,
                    // 14 becomes 20.
                    if (zoneIndex < (NUM_ROWS - 1) * NUM_COLUMNS)
                    {
                        zoneIndex += (int)NUM_COLUMNS;
                        m_selectedZone = m_presetZones[zoneIndex];
                        ((DropShadowForm)this.Parent).DrawForm();
                    }
                }
                    e.Handled = true;
                    break;
                case UP:
                    {
                        int zoneIndex = GetSelectZoneIndex();
                        // Up is allowed from index 6 onward, so the top row stays put.
                        if (zoneIndex >= NUM_COLUMNS)
                        {
                            zoneIndex -= (int)NUM_COLUMNS;
                            m_selectedZone = m_presetZones[zoneIndex];
                            ((DropShadowForm)this.Parent).DrawForm();
                        }
                    }
                    e.Handled = true;
                    break;
                case ESCAPE:
                    e.Handled = true;
                    // The selection is cleared before closing so that GetCurve returns null;
                    // Return below keeps it.
                    m_selectedZone = null;
                    ((DropShadowForm)this.Parent).Close();
                    break;
                case RETURN:
                    e.Handled = true;
                    ((DropShadowForm)this.Parent).Close();
                    break;
            }

        }

        /// <summary>
        /// Hovering selects the cell under the pointer; a point inside no cell clears the
        /// selection.
        /// </summary>
        private void PresetsControl_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (PresetZone zone in m_presetZones)
            {
                if (zone.Zone.Contains(e.Location))
                {
                    m_selectedZone = zone;
                    ((DropShadowForm)this.Parent).DrawForm();
                    return;
                }
            }
            m_selectedZone = null;
            ((DropShadowForm)this.Parent).DrawForm();
        }

        private void PresetsControl_MouseDown(object sender, MouseEventArgs e)
        {
            // A click inside a cell picks it and closes the form; a click outside any cell leaves
            // the selection and the form as they are.
            foreach (PresetZone zone in m_presetZones)
            {
                if (zone.Zone.Contains(e.Location))
                {
                    m_selectedZone = zone;
                    ((DropShadowForm)this.Parent).Close();
                    return;
                }
            }
        }
    }
}
