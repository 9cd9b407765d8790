/*
 * Builds WinForms context menus for a surface visualizer and turns their item clicks into one
 * ItemActionCompleted event that carries a ContextMenuNames value. GetHandDrawnContextMenu and
 * GetEnvelopeContextMenu each create a new strip, pass its open and close events through
 * SetupMenuStrip, add items whose Click handlers each report one enum value, and return the strip
 * for the caller to show. Subscribers then act on the reported name. For a pen color change they
 * read HandDrawnData, the only data the manager stores besides its event subscribers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace GameSynth.Controls.Editor.HelperControl.ImpactSurfaceEditor
{
    public class SurfaceVisualizerContextMenuManager
    {
        /// <summary>
        /// Each value names one finished item action and is what ItemActionCompleted subscribers
        /// switch on.
        /// </summary>
        public enum ContextMenuNames
        {
            HnadDrawnChangeLineColor,
            HandDrawnLineFlat,
            EnvelopeSetFadeOut,
            EnvelopeSetSoftExponentialRelease,
            EnvelopeSetHardExponentialRelease,
            EnvelopeSetHalfSineRelease,
            EnvelopeSetModulatedSine,
            EnvelopeSetExponentialAttackRelease
        }

        /// <summary>
        /// Here the sender is the manager itself, unlike the four forwarded strip events, which
        /// pass the menu strip as sender.
        /// </summary>
        public delegate void SurfaceVisualizerContextMenuManagerEventHandler(SurfaceVisualizerContextMenuManager sender, ContextMenuNames menuName);

        public event SurfaceVisualizerContextMenuManagerEventHandler ItemActionCompleted;
        /// <summary>
        /// The strip's own CancelEventArgs is passed through, so a subscriber that sets Cancel
        /// stops that strip from opening.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler ContextMenuStripOpening;
        public event EventHandler ContextMenuStripOpened;
        /// <summary>
        /// The strip's closing args are passed through unchanged, so a subscriber can cancel the
        /// close in the same way.
        /// </summary>
        public event ToolStripDropDownClosingEventHandler ContextMenuStripClosing;
        public event ToolStripDropDownClosedEventHandler ContextMenuStripClosed;

        private HandDrawnContextMenuData m_handDrawnData;

        /// <summary>
        /// The struct is returned by value, so callers get a copy, and setting PenColor on that
        /// copy leaves the manager's color unchanged.
        /// </summary>
        public HandDrawnContextMenuData HandDrawnData
        {
            get { return m_handDrawnData; }
        }

        public struct HandDrawnContextMenuData
        {
            public Color PenColor;
        }

        public SurfaceVisualizerContextMenuManager()
        {
            // Red stays the pen color until a color dialog is confirmed.
            m_handDrawnData = new HandDrawnContextMenuData() { PenColor = Color.Red };
        }

        /// <summary>
        /// Every call builds a fresh strip with fresh handlers bound to this manager, so clicks on
        /// any strip made here raise this manager's events. This menu holds only the Flat item.
        /// </summary>
        public NewGameSynthContextMenuStrip GetHandDrawnContextMenu()
        {
            NewGameSynthContextMenuStrip menu = new NewGameSynthContextMenuStrip();
            SetupMenuStrip(menu);

            NewGameSynthToolStripMenuItem itemFlat = GUIUtils.GetContextMenuItem("Flat");
            itemFlat.Click += new EventHandler(handDrawnFlat_Click);
            menu.Items.Add(itemFlat);

            // Runs once all items are in the strip.
            GUIUtils.AdjustmentContextMenuStripSize(menu, false);
            return menu;
        }

        public NewGameSynthContextMenuStrip GetEnvelopeContextMenu()
        {
            NewGameSynthContextMenuStrip menu = new NewGameSynthContextMenuStrip();
            SetupMenuStrip(menu);

            NewGameSynthToolStripMenuItem itemFadeOut = GUIUtils.GetContextMenuItem("Fade out");
            itemFadeOut.Click += new EventHandler(envelopeSetFadeOut_Click);

            NewGameSynthToolStripMenuItem itemSERel = GUIUtils.GetContextMenuItem("Soft exponential release");
            itemSERel.Click += new EventHandler(envelopeSetSoftExponentialRelease_Click);

            NewGameSynthToolStripMenuItem itemHERel = GUIUtils.GetContextMenuItem("Hard exponential release");
            itemHERel.Click += new EventHandler(envelopeSetHardExponentialRelease_Click);

            NewGameSynthToolStripMenuItem itemHSRel = GUIUtils.GetContextMenuItem("Half sine release");
            itemHSRel.Click += new EventHandler(envelopeSetHalfSineRelease_Click);

            NewGameSynthToolStripMenuItem itemModSin = GUIUtils.GetContextMenuItem("Modulated sine");
            itemModSin.Click += new EventHandler(envelopeSetModulatedSine_Click);

            NewGameSynthToolStripMenuItem itemExpAtkRel = GUIUtils.GetContextMenuItem("Exponential attack release");
            itemExpAtkRel.Click += new EventHandler(envelopeSetExponentialAttackRelease_Click);

            // The items are added in this order, which sets their order in the menu from top to
            // bottom.
            menu.Items.Add(itemFadeOut);
            menu.Items.Add(itemSERel);
            menu.Items.Add(itemHERel);
            menu.Items.Add(itemHSRel);
            menu.Items.Add(itemModSin);
            menu.Items.Add(itemExpAtkRel);

            GUIUtils.AdjustmentContextMenuStripSize(menu, false);

            return menu;
        }

        /// <summary>
        /// Hooks the four strip events to handlers that re-raise them through this manager's
        /// matching events.
        /// </summary>
        private void SetupMenuStrip(NewGameSynthContextMenuStrip menu)
        {            
            menu.Opening += new System.ComponentModel.CancelEventHandler(menu_Opening);
            menu.Opened += new EventHandler(menu_Opened);
            menu.Closing += new ToolStripDropDownClosingEventHandler(menu_Closing);
            menu.Closed += new ToolStripDropDownClosedEventHandler(menu_Closed);
        }

        /// <summary>
        /// With no subscriber this does nothing, so the click has no effect.
        /// </summary>
        private void CallItemActionCompleted(ContextMenuNames menuName)
        {
            if (ItemActionCompleted != null)
                ItemActionCompleted(this, menuName);
        }

        #region Context menu events

        /// <summary>
        /// The original sender and args are forwarded, so subscribers see the strip that raised the
        /// event.
        /// </summary>
        private void menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ContextMenuStripOpening != null)
                ContextMenuStripOpening(sender, e);
        }

        private void menu_Opened(object sender, EventArgs e)
        {
            if (ContextMenuStripOpened != null)
                ContextMenuStripOpened(sender, e);
        }

        private void menu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (ContextMenuStripClosing != null)
                ContextMenuStripClosing(sender, e);
        }

        private void menu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (ContextMenuStripClosed != null)
                ContextMenuStripClosed(sender, e);
        }

        #endregion

        #region Context menu item events from Hand drawn menu

        /// <summary>
        /// The using block disposes the dialog. Cancelling keeps the old color and raises nothing.
        /// The color is stored before the event fires, so a subscriber reading HandDrawnData sees
        /// the new value.
        /// </summary>
        private void handDrawnPenColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog colorDialog = new ColorDialog())
            {
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    m_handDrawnData.PenColor = colorDialog.Color;
                    CallItemActionCompleted(ContextMenuNames.HnadDrawnChangeLineColor);
                }
            }
        }


        /// <summary>
        /// Only reports the action and changes no stored data. Flattening the line is up to the
        /// subscriber.
        /// </summary>
        private void handDrawnFlat_Click(object sender, EventArgs e)
        {
            CallItemActionCompleted(ContextMenuNames.HandDrawnLineFlat);
        }
        #endregion

        #region Context menu item events from Envelope menu

        /// <summary>
        /// Each envelope handler maps its item to one enum value. The envelope shape itself is
        /// applied by whoever handles ItemActionCompleted.
        /// </summary>
        private void envelopeSetFadeOut_Click(object sender, EventArgs e)
        {
            CallItemActionCompleted(ContextMenuNames.EnvelopeSetFadeOut);
        }

        private void envelopeSetSoftExponentialRelease_Click(object sender, EventArgs e)
        {
            CallItemActionCompleted(ContextMenuNames.EnvelopeSetSoftExponentialRelease);
        }

        private void envelopeSetHardExponentialRelease_Click(object sender, EventArgs e)
        {
            CallItemActionCompleted(ContextMenuNames.EnvelopeSetHardExponentialRelease);
        }

        private void envelopeSetHalfSineRelease_Click(object sender, EventArgs e)
        {
            CallItemActionCompleted(ContextMenuNames.EnvelopeSetHalfSineRelease);
        }

        private void envelopeSetModulatedSine_Click(object sender, EventArgs e)
        {
            CallItemActionCompleted(ContextMenuNames.EnvelopeSetModulatedSine);
        }

        private void envelopeSetExponentialAttackRelease_Click(object sender, EventArgs e)
        {
            CallItemActionCompleted(ContextMenuNames.EnvelopeSetExponentialAttackRelease);
        }
        #endregion

    }

}
