/*
 * Extension methods on EnvelopePanel that turn the panel's current selection into the index list
 * expected by its own RemoveNodes and Shift*Nodes overloads, and that replace all nodes through
 * SetNodes with a fixed or random set. Each selection-based method checks MultiSelection.Mode
 * first. In Selected mode it passes SelectedIndexList, and in None mode it wraps SelectedNodeIndex
 * in a one-item list. Any other mode does nothing. A SelectedNodeIndex of uint.MaxValue marks that
 * no single node is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace GameSynth.Controls
{
    public static class EnvelopePanelExt
    {
        public static void RemoveNodes(this EnvelopePanel pnl)
        {
            if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
            {
                pnl.RemoveNodes(pnl.MultiSelection.SelectedIndexList);
            }
            else if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
            {
                // With no node selected, removal falls through to clearing every node, unlike the
                // shift methods below, which do nothing in that case.
                if (pnl.SelectedNodeIndex != uint.MaxValue)
                {
                    pnl.RemoveNodes(new List<uint>() { pnl.SelectedNodeIndex });
                }
                else
                {
                    pnl.RemoveAllNodes();
                }
            }
        }

        /// <summary>
        /// Same dispatch as RemoveNodes, but with no selection nothing moves; shiftValue is passed
        /// unchanged to the panel's overload.
        /// </summary>
        public static void ShiftUpNodes(this EnvelopePanel pnl, float shiftValue)
        {
            if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
            {
                pnl.ShiftUpNodes(shiftValue, pnl.MultiSelection.SelectedIndexList);
            }
            else if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
            {
                if (pnl.SelectedNodeIndex != uint.MaxValue)
                {
                    pnl.ShiftUpNodes(shiftValue, new List<uint>() { pnl.SelectedNodeIndex });
                }
            }
        }

        public static void ShiftDownNodes(this EnvelopePanel pnl, float shiftValue)
        {
            if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
            {
                pnl.ShiftDownNodes(shiftValue, pnl.MultiSelection.SelectedIndexList);
            }
            else if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
            {
                if (pnl.SelectedNodeIndex != uint.MaxValue)
                {
                    pnl.ShiftDownNodes(shiftValue, new List<uint>() { pnl.SelectedNodeIndex });
                }
            }
        }

        public static void ShiftLeftNodes(this EnvelopePanel pnl, float shiftValue)
        {
            if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
            {
                pnl.ShiftLeftNodes(shiftValue, pnl.MultiSelection.SelectedIndexList);
            }
            else if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
            {
                if (pnl.SelectedNodeIndex != uint.MaxValue)
                {
                    pnl.ShiftLeftNodes(shiftValue, new List<uint>() { pnl.SelectedNodeIndex });
                }
            }
        }

        public static void ShiftRightNodes(this EnvelopePanel pnl, float shiftValue)
        {
            if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
            {
                pnl.ShiftRightNodes(shiftValue, pnl.MultiSelection.SelectedIndexList);
            }
            else if (pnl.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
            {
                if (pnl.SelectedNodeIndex != uint.MaxValue)
                {
                    pnl.ShiftRightNodes(shiftValue, new List<uint>() { pnl.SelectedNodeIndex });
                }
            }
        }

        public static void RandomizeADSR(this EnvelopePanel pnl)
        {
            List<PointF> tmp = new List<PointF>();
            Random r = new Random();
            // Steps of 0.25 are exact in binary float, so the loop yields x = 0, 0.25, 0.5, 0.75,
            // 1.0: five nodes, each with a random level in [0, 1).
            for (float x = 0; x <= 1.0f; x += 0.25f)
            {
                tmp.Add(new PointF(x, (float)r.NextDouble()));
            }

            pnl.SetNodes(tmp.ToArray());
        }

        public static void ClearADSR(this EnvelopePanel pnl)
        {
            // Resets to a fixed five-node shape: it rises from 0 to full level at x=0.2, falls to
            // 0.5 by x=0.4, holds 0.5 until x=0.7, then returns to 0 at x=1.0.
            List<PointF> tmp = new List<PointF>();
            tmp.Add(new PointF(0, 0));
            tmp.Add(new PointF(0.2f, 1.0f));
            tmp.Add(new PointF(0.4f, 0.5f));
            tmp.Add(new PointF(0.7f, 0.5f));
            tmp.Add(new PointF(1.0f, 0.0f));
            pnl.SetNodes(tmp.ToArray());
        }
    }
}
