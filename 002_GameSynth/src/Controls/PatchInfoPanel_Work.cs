/*
 * Keeps one dictionary of section sizes per editor. UpdateSectionSizeConfigrationsDictionary
 * creates it, SetPatchData selects it as the working dictionary, EndSetup adds defaults for new
 * section names, and ApplySectionSizeConfigs reapplies stored heights and collapse states before
 * stacking the sections from top to bottom. An editor must be registered here before SetPatchData
 * runs with it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Controls
{
    /// <summary>各部の情報を表示・設定するためのパネルクラス</summary>
    public partial class PatchInfoPanel
    {
        #region セクションサイズ設定

        /// <summary>エディタごとのセクションサイズ設定辞書を用意する</summary>
        /// <param name="editor">エディタ</param>
        /// <param name="IsSavedPatch">保存済みパッチかどうか</param>
        public void UpdateSectionSizeConfigrationsDictionary(EditorBase editor, bool IsSavedPatch)
        {
            // An editor's dictionary is created only on its first call, so sizes remembered for
            // that editor carry over to later patches.
            if (!m_dicSectionSizeConfigsDics.ContainsKey(editor))
            {
                m_dicSectionSizeConfigsDics.Add(editor, new Dictionary<string, SectionSizeConfig>());
            }
        }

        /// <summary>作業用のセクションサイズ設定辞書に未登録のセクション設定を追加する</summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="sectionHeight">セクションの高さ</param>
        private void AddSectionSizeConfigToWorkDictionary(string sectionName, int sectionHeight)
        {
            // The first registration wins: a name already present keeps its stored height and
            // collapse state.
            if (m_dicWorkSectionSizeConfigs != null && !m_dicWorkSectionSizeConfigs.ContainsKey(sectionName))
            {
                m_dicWorkSectionSizeConfigs.Add(sectionName, new SectionSizeConfig(false, sectionHeight));
            }
        }

        /// <summary>記憶しているセクションサイズ設定を各セクションに反映し、再配置する</summary>
        /// <param name="controls">セクションパネルのリスト</param>
        private void ApplySectionSizeConfigs(List<Control> controls)
        {
            if (m_dicWorkSectionSizeConfigs != null && controls != null)
            {
                foreach (Control ctrl in controls)
                {
                    SectionPanel panel = ctrl as SectionPanel;
                    if (panel != null && m_dicWorkSectionSizeConfigs.ContainsKey(panel.Name))
                    {
                        // Height is applied even for collapsed entries, where it holds the last
                        // expanded height. Unchecking the title then saves that height in
                        // m_sizeTemp and shrinks the section to its title.
                        panel.Height = m_dicWorkSectionSizeConfigs[panel.Name].Height;
                        if (m_dicWorkSectionSizeConfigs[panel.Name].IsCollapsed)
                        {
                            panel.SetCollapsState(!m_dicWorkSectionSizeConfigs[panel.Name].IsCollapsed);
                        }
                    }
                }

                // Stacking starts at the first section's top, which SetPatchData sets to 0.
                // Preferred heights of 80, 150 and 120 place the sections at 0, 80 and 230.
                int top = controls[0].Top;
                foreach (Control ctrl in controls)
                {
                    ctrl.Top = top;
                    top += ctrl.PreferredSize.Height;
                }
            }
        }

        #endregion
    }
}
