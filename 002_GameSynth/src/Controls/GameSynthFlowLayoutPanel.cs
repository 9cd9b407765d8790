/*
 * Flow layout panel that pairs itself with a CustomScrollBarInfra2 helper and asks the helper to
 * redraw whenever the panel's scroll state may have changed. This happens on scroll events, on
 * message 0x20A, and when a WM_STYLECHANGED notification shows that a scroll bar style bit was
 * turned on or off. The helper exists only once OnCreateControl has run.
 * CheckScrollBarEnableAndRedraw does nothing before then. A switch lets the panel keep its scroll
 * position when a child control receives focus.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace GameSynth.Controls
{
    public class GameSynthFlowLayoutPanel : FlowLayoutPanel
    {
        /// <summary>
        /// Sequential layout matching the Win32 STYLESTRUCT that WM_STYLECHANGED passes in lParam:
        /// the old style first, then the new one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct StyleStruct
        {
            public uint StyleOld;
            public uint StyleNew;
        }

        const int WM_STYLECHANGED = 0x7D;

        const ulong WS_HSCROLL = 0x00100000;
        const ulong WS_VSCROLL = 0x00200000;

        private CustomScrollBarInfra2 m_customScrollBarInfra = null;

        public CustomScrollBarInfra2 ScrollBarInfra
        {
            get { return m_customScrollBarInfra; }
        }

        public bool ReturnAutoScrollPositionFromScrollToControl
        {
            get;
            set;
        }
        
        protected override void OnCreateControl()
        {            
            this.DoubleBuffered = true;

            m_customScrollBarInfra = new CustomScrollBarInfra2(this);

            // Any value assigned to this switch before the control is created is reset to false
            // here.
            ReturnAutoScrollPositionFromScrollToControl = false;

            base.OnCreateControl();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            m_customScrollBarInfra.RedrawScrollBars(true, true);
            base.OnScroll(se);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_STYLECHANGED)
            {
                object obj = m.GetLParam(typeof(StyleStruct));
                if (obj is StyleStruct)
                {
                    StyleStruct ss = (StyleStruct)obj;
                    // Redrawing happens only when the horizontal or vertical scroll bar bit
                    // actually differs between the old and new style.
                    bool oldVS = (ss.StyleOld & WS_VSCROLL) == WS_VSCROLL;
                    bool newVS = (ss.StyleNew & WS_VSCROLL) == WS_VSCROLL;
                    bool oldHS = (ss.StyleOld & WS_HSCROLL) == WS_HSCROLL;
                    bool newHS = (ss.StyleNew & WS_HSCROLL) == WS_HSCROLL;

                    if (oldVS != newVS || oldHS != newHS)
                    {
                        CheckScrollBarEnableAndRedraw();
                    }
                }
            }

            base.WndProc(ref m);

            // This runs after base.WndProc, so the redraw sees the state the base handling left.
            if (m.Msg == 0x20A)
            {
                m_customScrollBarInfra.RedrawScrollBars(true, true);
            }
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            // WinForms calls ScrollToControl when a child gets focus and scrolls to the returned
            // point. Returning the current AutoScrollPosition leaves the view where it is.
            if (ReturnAutoScrollPositionFromScrollToControl)
            {
                return this.AutoScrollPosition;
            }
            else
            {
                return base.ScrollToControl(activeControl);
            }
        }

        public void CheckScrollBarEnableAndRedraw()
        {
            if (m_customScrollBarInfra != null)
            {
                m_customScrollBarInfra.CheckScrollBarEnable();
                m_customScrollBarInfra.RedrawScrollBars(true, true);
            }
        }


    }   // end of class GameSynthFlowLayoutPanel
}
