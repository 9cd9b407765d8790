/*
 * Lays out an editor panel as a two-column, four-row table: a 25-pixel tab strip in row 0, one
 * stretching center control in row 1, and parameter controls in the two 40-pixel rows below. Each
 * parameter is placed at the cell named by m_tableAddress and tracked in m_parameterControls, so
 * removals and replacements must keep the table, the list and the address in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class RetroTabGroupePanel : UserControl
    {
        public RetroTabGroupePanel()
        {
            this.InitializeComponent();

        }

        #region TabGroupePanel

        /// <summary>
        /// TabGroupePanel にタブを追加する。
        /// </summary>
        /// <param name="ctrl"></param>
        public void AddTab(Control ctrl)
        {
            ctrl.Size = new Size(100,this.m_pnlTabGroupe.Height);
            ctrl.Dock = DockStyle.Left;

            this.m_pnlTabGroupe.Controls.Add(ctrl);
        }
        #endregion

        #region Center Contents.

        public void AddCenterContent(Control ctrl)
        {
            ctrl.Dock = DockStyle.Fill;
            ctrl.Margin = Padding.Empty;
         
            // Occupies cell (0,1) across both columns; m_centerControl keeps only the latest
            // control, and earlier ones stay in the table.
            this.m_tableLayout.Controls.Add(ctrl, 0, 1);
            this.m_tableLayout.SetColumnSpan(ctrl,2);
            this.m_centerControl = ctrl;
        }
        #endregion

        #region Parameter Controls.

        /// <summary>
        /// parameter コントロールを追加する
        /// </summary>
        /// <param name="ctrl"></param>
        public void AddParameter(Control ctrl)
        {
            // フォーマットは決まっているものとする

            ctrl.Dock = DockStyle.Fill;
            ctrl.Margin = Padding.Empty;

            // Row + 2 skips the tab and center rows, and the address fills down then across, so
            // the first four controls land at (0,2), (0,3), (1,2) and (1,3).
            this.m_tableLayout.Controls.Add(ctrl, this.m_tableAddress.Column, this.m_tableAddress.Row + 2);
            ctrl.BringToFront();

            this.m_tableAddress.Increment();

            this.m_parameterControls.Add(ctrl);
        }

        public void ClearParameters()
        {
            foreach (var toBeRemoved in this.m_parameterControls)
            {
                m_tableLayout.Controls.Remove(toBeRemoved);
            }
            this.m_parameterControls.Clear();

            // Restarts placement at column 0, table row 2.
            this.m_tableAddress = new ParameterTableAddress();
        }

        public List<Control> GetParameterControls()
        {
            List<Control> controls = new List<Control>();

            foreach (var ctrl in this.m_parameterControls)
            {
                controls.Add(ctrl);
            }

            return controls;
        }

        public void ResetParameterTableAddress()
        {
            this.m_tableAddress = new ParameterTableAddress();
        }

        /// <summary>
        /// 指定したパラメータコントロールをリストから削除する
        /// 
        /// リストを編集する場合には元リスト自体は編集してはならない。
        /// </summary>
        /// <param name="parameterControls"></param>
        public void RemoveParameterControlsFromList(List<Control> parameterControls)
        {
            // Removing from m_parameterControls while enumerating it would throw, so pass a
            // separate list such as the copy from GetParameterControls; the placement address is
            // not moved here.
            foreach (var toRemove in parameterControls)
            {
                this.m_tableLayout.Controls.Remove(toRemove);
                this.m_parameterControls.Remove(toRemove);
            }
        }

        public bool HasTargetParameterControl(Control target)
        {
            return this.m_parameterControls.Contains(target);
        }

        public void ReplaceParameterControl(Control ctrlOld, Control ctrlNew)
        {
            // A null or untracked old control with a non-null new one becomes a plain append at
            // the next address.
            if ((ctrlOld == null || !HasTargetParameterControl(ctrlOld)) && ctrlNew != null)
            {
                this.AddParameter(ctrlNew);
            }
            else if (this.HasTargetParameterControl(ctrlOld))
            {
                int col = this.m_tableLayout.GetColumn(ctrlOld);
                int row = this.m_tableLayout.GetRow(ctrlOld);
                this.m_tableLayout.Controls.Remove(ctrlOld);
                this.m_parameterControls.Remove(ctrlOld);

                // Steps back one cell for the removal; a swap steps forward again and leaves the
                // address unchanged, while a null new control leaves it one cell back, whichever
                // cell was freed.
                this.m_tableAddress.Decrement();

                if (ctrlNew != null)
                {
                    this.m_tableLayout.Controls.Add(ctrlNew, col, row);

                    this.m_parameterControls.Add(ctrlNew);

                    this.m_tableAddress.Increment();
                }
            }
        }
        #endregion

        public void RefreshCenterControl()
        {
            // m_centerControl is null until AddCenterContent has run, so that call must come
            // first.
            this.m_centerControl.Refresh();
        }
    }

    public class DoubleBufferedTableLayout : TableLayoutPanel
    {
        public DoubleBufferedTableLayout()
            : base()
        {
            // DoubleBuffered is protected on TableLayoutPanel, so a subclass is needed to turn it
            // on.
            this.DoubleBuffered = true;
        }
    }

}
