using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Sends mouse-wheel messages to a control the pointer is over even when that control lacks
    /// focus. It works as an application-wide message filter that is installed only while the
    /// control has a parent.
    /// </summary>
    public class MouseWheelMessageRedirector : NativeWindow, IMessageFilter
    {
        const int WM_MOUSEWHEEL = 0x020A;

        Control m_control;
        Control m_previousParent;
        bool m_bCanChangePreviousParent;
        HashSet<int> m_messages;
        bool m_bIsMouseOverControl;

        /// <summary>
        /// Returns every descendant in depth-first order, without the control itself.
        /// </summary>
        static Control[] GetAllControls(Control control)
        {
            List<Control> list = new List<Control>();

            foreach (Control ctrl in control.Controls)
            {
                list.Add(ctrl);
                list.AddRange(GetAllControls(ctrl));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Covers only the descendants of target; target itself gets no redirector.
        /// </summary>
        public static void SetRedirect(Control target)
        {
            foreach (Control ctrl in GetAllControls(target))
            {
                new MouseWheelMessageRedirector(ctrl);
            }

        }

        public static void SetRedirect(Control target, Control parent)
        {
            // static version sets parent ONLY if explicitly given
            // because we assume the caller doesn't want the parent to be changed

            new MouseWheelMessageRedirector(target, parent);

            foreach (Control ctrl in GetAllControls(target))
            {
                new MouseWheelMessageRedirector(ctrl, parent);
            }

        }

        /// <summary>
        /// Fills the list with the created redirectors so the caller can Release them later.
        /// </summary>
        public static void SetRedirect(Control target, Control parent, List<MouseWheelMessageRedirector> redirectors)
        {
            // static version sets parent ONLY if explicitly given
            // because we assume the caller doesn't want the parent to be changed

            redirectors.Add(new MouseWheelMessageRedirector(target, parent));

            foreach (Control ctrl in GetAllControls(target))
            {
                redirectors.Add(new MouseWheelMessageRedirector(ctrl, parent));
            }

        }

        public Control Control
        {
            get { return m_control; }
        }

        // main constructor:
        // parent follows the control's parent as it changes
        public MouseWheelMessageRedirector(Control control)
        {
            m_control = control;
            m_messages = new HashSet<int>(new int [] { WM_MOUSEWHEEL });
            m_previousParent = control.Parent;
            m_bCanChangePreviousParent = true;
            m_bIsMouseOverControl = false;

            // Setup the control so that we're informed when it's parent changes
            m_control.ParentChanged += new EventHandler(m_control_ParentChanged);

            // Setup the control so that we can know if the mouse is over it or not
            m_control.MouseEnter += new EventHandler(m_control_MouseEnter);
            // Gaining focus also counts as "over", and losing focus clears it, alongside the mouse
            // enter and leave events.
            m_control.Enter += new EventHandler(m_control_Enter);
            m_control.MouseLeave += new EventHandler(m_control_MouseLeave);
            m_control.Leave += new EventHandler(m_control_Leave);

            // With no parent yet, the filter is added later in ParentChanged.
            if (m_control.Parent != null)
            {
                Application.AddMessageFilter(this);
            }
        }

        // parent is pre-set and not expected to change
        public MouseWheelMessageRedirector(Control control, Control parent)
        {
            m_control = control;
            m_messages = new HashSet<int>(new int[] { WM_MOUSEWHEEL });
            m_previousParent = parent;
            m_bCanChangePreviousParent = false;
            m_bIsMouseOverControl = false;

            // Setup the control so that we're informed when it's parent changes
            m_control.ParentChanged += new EventHandler(m_control_ParentChanged);

            // Setup the control so that we can know if the mouse is over it or not
            m_control.MouseEnter += new EventHandler(m_control_MouseEnter);
            m_control.Enter += new EventHandler(m_control_Enter);
            m_control.MouseLeave += new EventHandler(m_control_MouseLeave);
            m_control.Leave += new EventHandler(m_control_Leave);

            if (m_control.Parent != null)
            {
                Application.AddMessageFilter(this);
            }
        }

        /// <summary>
        /// Detaches the control's event handlers and removes the message filter.
        /// </summary>
        public void Release()
        {
            Application.RemoveMessageFilter(this);
            m_control.ParentChanged -= new EventHandler(m_control_ParentChanged);

            m_control.MouseEnter -= new EventHandler(m_control_MouseEnter);
            m_control.Enter -= new EventHandler(m_control_Enter);
            m_control.MouseLeave -= new EventHandler(m_control_MouseLeave);
            m_control.Leave -= new EventHandler(m_control_Leave);
        }

        #region IMessageFilter Implementation

        public bool PreFilterMessage(ref Message m)
        {
            if (m_messages.Contains(m.Msg))
            {
                // Focused controls already receive the wheel message, so only unfocused controls
                // the pointer is over have it rerouted.
                if (m_control.CanFocus && !m_control.Focused && m_bIsMouseOverControl)
                {
                    // The message is retargeted to the control's handle and run through the
                    // control's own WndProc. Returning true keeps the original target from also
                    // handling it.
                    m.HWnd = m_control.Handle;
                    m_control.WindowTarget.OnMessage(ref m);
                    return true;
                }
            }
            return false;
        }

        #endregion IMessageFilter Implementation

        #region Event Handlers

        private void m_control_ParentChanged(object sender, EventArgs e)
        {
            if (m_control.Parent == null)
            {
                // Detaching the control removes the filter so wheel messages are no longer
                // intercepted for it.
                Application.RemoveMessageFilter(this);
            }
            else if (m_previousParent == null)
            {
                Application.AddMessageFilter(this);
            }

            if (m_bCanChangePreviousParent)
            {
                m_previousParent = m_control.Parent;
            }
        }

        private void m_control_MouseEnter(object sender, EventArgs e)
        {
            m_bIsMouseOverControl = true;
        }

        private void m_control_Enter(object sender, EventArgs e)
        {
            m_bIsMouseOverControl = true;
        }

        private void m_control_MouseLeave(object sender, EventArgs e)
        {
            m_bIsMouseOverControl = false;
        }

        private void m_control_Leave(object sender, EventArgs e)
        {
            m_bIsMouseOverControl = false;
        }

        #endregion Event Handlers
    }
}
