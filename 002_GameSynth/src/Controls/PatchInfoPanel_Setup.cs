/*
 * Builds and wires the panel's contents. Constructor helpers create the scrolling master panel,
 * the title panels and the timers, and SetPatchData calls the Setup*Section methods here to create
 * each section with its list, utility strip and slider. List, preset, event and button events all
 * come back to handlers in this file. These handlers raise the panel's public events, call into
 * Globals.Patch, or toggle buttons through the stored ChangeButtonEnable delegates. Collapse and
 * resize events restack the sections in m_masterPanel and record their sizes in the working
 * SectionSizeConfig dictionary. The curve list also gets import and export entries that read and
 * write curve files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using GameSynth.Properties;
using System.Xml;
using System.Xml.Linq;

namespace GameSynth.Controls
{
    /// <summary>各部の情報を表示・設定するためのパネルクラス</summary>
    public partial class PatchInfoPanel
    {
        /// <summary>マスターパネルを作る</summary>
        private void SetupMasterPanel()
        {
            // Placed 10 pixels in from the corner (RADIUS_CORNER), sized from the panel's size at
            // construction, and anchored on all sides so later resizes of the panel stretch it.
            m_masterPanel = new GameSynthCustomScrollBarPanel();
            m_masterPanel.Location = new System.Drawing.Point(RADIUS_CORNER, RADIUS_CORNER);

            // Width is the panel width minus 20 plus 3, and height is the panel height minus 20. A
            // 300×600 panel gives 283×580, starting at (10,10).
            m_masterPanel.Width = Width - HEIGHT_META_PARAMETER_SLIDER + 3;
            m_masterPanel.Height = Height - HEIGHT_META_PARAMETER_SLIDER;
            m_masterPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            m_masterPanel.BackColor = m_roundedBackColor;
            m_masterPanel.AutoScroll = true;
            m_masterPanel.HorizontalScroll.Enabled = false;
            // Scroll-bar drawing stays off until SetPatchData clears this flag after the first
            // sections are added.
            m_masterPanel.SkipDrawAllScrollBarParts = true;
            Controls.Add(m_masterPanel);

            // セクション表示は縦スクロールを強制
            m_masterPanel.ScrollBarMode = CustomScrollBarInfra.CustomScrollBarMode.VerticalBarAlways;
        }

        /// <summary>各セクションのタイトルパネルを作る</summary>
        private void SetupTitlePanels()
        {
            // Each title panel gets its header image once. Every SetPatchData call reuses these
            // instances.
            m_pnlTitlePatchDesc = GetTitlePanel(Resources.GSPIP_Title_PatchInfo);
            m_pnlTitleModelSetting = GetTitlePanel(Resources.GSPIP_Title_ModelSettings);
            m_pnlTitlePresetList = GetTitlePanel(Resources.GSPIP_Title_Presets);
            m_pnlTitleMetaParameterList = GetTitlePanel(Resources.GSPIP_Title_MetaParameters);
            m_pnlTitleAutomationCurveList = GetTitlePanel(Resources.GSPIP_Title_AutomationCurves);
            m_pnlTitleEventSettingList = GetTitlePanel(Resources.GSPIP_Title_Events);
        }

        /// <summary>タイトルパネルを取得する</summary>
        /// <param name="imgTitle">タイトル画像</param>
        /// <returns>タイトルパネル</returns>
        private TitlePanel GetTitlePanel(Image imgTitle)
        {
            TitlePanel pnlTitle = new TitlePanel(imgTitle);
            pnlTitle.Location = new Point(0, 0);
            pnlTitle.Margin = new Padding(0);

            return pnlTitle;
        }

        /// <summary>合成イベント受信の購読設定</summary>
        private void SetupAroundSynthesisEventReceived()
        {
            // Removing before adding keeps a single subscription per handler on the same patch
            // object, even though SetPatchData runs this on every load.
            if (Globals.Patch != null)
            {
                Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
                Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;
                Globals.Patch.SynthesisEventReceived -= Patch_SynthesisEventReceived;
                Globals.Patch.SynthesisEventReceived += Patch_SynthesisEventReceived;
            }
        }

        private SectionPanel SetupPatchDescSection(int sectionPanelWidth, string patchName, string patchDesc, ref int nextTop)
        {
            // The description panel measures itself in its constructor, so its height is fixed
            // before the section wraps it.
            PatchDescPanel pnlPatchDesc = new PatchDescPanel(patchName, patchDesc);
            pnlPatchDesc.ForeColor = ForeColor;
            pnlPatchDesc.BackColor = m_roundedBackColor;
            // Controller changes from the description panel go to
            // pnl_ControllerConfigurationChanged, which rewrites the patch's input controls.
            pnlPatchDesc.ControllerConfigurationChanged += pnl_ControllerConfigurationChanged;

            m_pnlPatchDesc = pnlPatchDesc;

            // Each section is built at the running nextTop, and EndSetup records its built height
            // in the working dictionary. A height already stored under the same name is kept.
            SectionPanel patchDescPanel = GetSectionPanel(sectionPanelWidth, m_pnlTitlePatchDesc, pnlPatchDesc, nextTop, true, STR_SECTION_NAME_PATCH_DESC);

            patchDescPanel.EndSetup(AddSectionSizeConfigToWorkDictionary);

            // Moves nextTop down by the section's preferred height for the next section.
            nextTop += patchDescPanel.PreferredSize.Height;

            return patchDescPanel;
        }

        private SectionPanel SetupModelSettingSection(int sectionPanelWidth, ref int nextTop, Control modelSettingControl)
        {
            SectionPanel settingPanel = GetSectionPanel(sectionPanelWidth, m_pnlTitleModelSetting, modelSettingControl, nextTop, true, STR_SECTION_NAME_MODEL_SETTINGS);

            settingPanel.EndSetup(AddSectionSizeConfigToWorkDictionary);

            // Tutorial hooks go on the control and its direct children only. Deeper descendants do
            // not trigger the hint.
            modelSettingControl.MouseEnter += modelSettingControl_MouseEnter;
            foreach (Control ctrl in modelSettingControl.Controls)
            {
                ctrl.MouseEnter += modelSettingControl_MouseEnter;
            }

            // Kept so the tutorial callback can find the section on screen.
            m_sectionModelSetting = settingPanel;

            nextTop += settingPanel.PreferredSize.Height;

            return settingPanel;
        }

        private SectionPanel SetupPresetListSection(int sectionPanelWidth, ref int nextTop, bool reusePresetList)
        {
            // Preset names are the file names, without extension, of the *.gspatch files directly
            // inside a per-patch folder under each of the two roots. Subfolders are not searched.
            List<string> tsugiPresetList = new List<string>();
            List<string> userPresetList = new List<string>();

            // The folder path is the root string with Globals.Patch.Name appended. A missing
            // folder is created and yields an empty list.
            string path = MainForm.PRESET_PATCHES_TSUGI_FOLDER + Globals.Patch.Name;
            if (Directory.Exists(path))
            {
                tsugiPresetList.AddRange(Directory.GetFiles(path, "*.gspatch", SearchOption.TopDirectoryOnly).Select((filePath) =>
                {
                    return Path.GetFileNameWithoutExtension(filePath);
                }));
            }
            else
            {
                Directory.CreateDirectory(path);
            }

            path = MainForm.PRESET_PATCHES_USER_FOLDER + Globals.Patch.Name;
            if (Directory.Exists(path))
            {
                userPresetList.AddRange(Directory.GetFiles(path, "*.gspatch", SearchOption.TopDirectoryOnly).Select((filePath) =>
                {
                    return Path.GetFileNameWithoutExtension(filePath);
                }));
            }
            else
            {
                Directory.CreateDirectory(path);
            }

            // A reused list keeps its current rows, and the names just read from disk are not
            // applied to it.
            if (!reusePresetList)
            {
                m_pnlPresetList = GetPresetListPanel(STR_PRESET_ITEM_DEFAULT_NAME, tsugiPresetList.ToArray(), userPresetList.ToArray(), STR_PRESET_CONTEXT_ITEM_ADD, STR_PRESET_CONTEXT_ITEM_REMOVE, STR_PRESET_CONTEXT_ITEM_RENAME, STR_PRESET_CONTEXT_ITEM_REMVOE_BY_DGV);
                // When a new list first loads, pnlPresetList_ChangedNumberOfItems sets its
                // buttons.
                m_pnlPresetList.Load += m_pnlPresetList_Load;
            }

            // Built withoutEdit, so the preset strip has only Add, Remove and Rename.
            ListingPanelUtilityPanel pnlUtil4PresetList = GetListUtilityPanel(true, STR_NAME_UTIL_PRESET);

            // リストと、その操作ボタン一式(プリセットの場合、修正ボタンが要らないので削っている)を紐づけ
            m_presetUtilityButtonsEnableChanger = pnlUtil4PresetList.ChangeButtonEnable;
            // Remove and Rename start out following whether the list has items. The Edit entry
            // matches no button on this strip and is ignored.
            m_presetUtilityButtonsEnableChanger(m_pnlPresetList.NumberOfItems != 0, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN);

            // セクション部分の作成
            SectionPanel presetSectionPanel = GetSectionPanel(sectionPanelWidth, m_pnlTitlePresetList, m_pnlPresetList, nextTop, true, STR_SECTION_NAME_PRESETS);
            // The utility strip sits below the list and, after EndSetup, moves with the section's
            // bottom edge.
            presetSectionPanel.AddExtraControl(pnlUtil4PresetList);


            presetSectionPanel.EndSetup(AddSectionSizeConfigToWorkDictionary);

            nextTop += presetSectionPanel.PreferredSize.Height;

            return presetSectionPanel;
        }

        private SectionPanel SetupMetaParameterListSection(int sectionPanelWidth, ref int nextTop, List<string> metaParameterList)
        {
            // The meta parameter list is a 100-pixel list panel, with the slider and a four-button
            // strip stacked below it.
            m_pnlMetaParameterList = GetListPanel(ItemKind.MetaParameter, STR_META_PARAMETER_ITEM_DEFAULT_NAME, metaParameterList.ToArray(),
                                                 STR_META_PARAMETER_CONTEXT_ITEM_ADD,
                                                 STR_META_PARAMETER_CONTEXT_ITEM_REMOVE,
                                                 STR_META_PARAMETER_CONTEXT_ITEM_REMOVE_ALL,
                                                 STR_META_PARAMETER_CONTEXT_ITEM_EDIT,
                                                 STR_META_PARAMETER_CONTEXT_ITEM_RENAME,
                                                 STR_META_PARAMETER_CONTEXT_ITEM_REMOVE_BY_DGV);
            m_pnlMetaParameterList.Load += m_pnlMetaParameterList_Load;

            ListingPanelUtilityPanel pnlUtil4MetaParameterList = GetListUtilityPanel(false, STR_NAME_UTIL_META_PARAMETER);

            // リストと、その操作ボタン一式を紐づけ
            m_metaParameterUtilityButtonsEnableChanger = pnlUtil4MetaParameterList.ChangeButtonEnable;

            // セクション部分の作成
            SectionPanel metaParameterSectionPanel = GetSectionPanel(sectionPanelWidth, m_pnlTitleMetaParameterList, m_pnlMetaParameterList, nextTop, true, STR_SECTION_NAME_META_PARAMETERS);
            // The slider is added first and the buttons second, so below the list come the slider
            // and then the button row.
            metaParameterSectionPanel.AddExtraControl(AddMetaParameterSlider(metaParameterList.Count));
            metaParameterSectionPanel.AddExtraControl(pnlUtil4MetaParameterList);

            metaParameterSectionPanel.EndSetup(AddSectionSizeConfigToWorkDictionary);

            // Selects the patch's first meta parameter and moves the slider to its value under the
            // lock, so building the section writes nothing back to the patch.
            ResetMetaParameter();

            // Edit, Remove and Rename start disabled until the list's Load handler applies the
            // count rules. For a ModularPatch with items, Edit is turned back on here. Other
            // patches enable Edit only through UpdateMetaParameterEditEnable.
            m_metaParameterUtilityButtonsEnableChanger(false, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN);
            if (Globals.Patch is ModularPatch && m_pnlMetaParameterList.NumberOfItems != 0)
            {
                m_metaParameterUtilityButtonsEnableChanger(true, new string[] { "Edit" });
            }

            nextTop += metaParameterSectionPanel.PreferredSize.Height;

            return metaParameterSectionPanel;
        }

        private SectionPanel SetupAutomationCurveListSection(int sectionPanelWidth, ref int nextTop, List<string> automationCurveList)
        {
            m_pnlAutomationCurveList = GetListPanel(ItemKind.AutomationCurve, STR_AUTOMATION_CURVE_ITEM_DEFAULT_NAME, automationCurveList.ToArray(),
                                                 STR_AUTOMATION_CURVE_CONTEXT_ITEM_ADD,
                                                 STR_AUTOMATION_CURVE_CONTEXT_ITEM_REMOVE,
                                                 STR_AUTOMATION_CURVE_CONTEXT_ITEM_REMOVE_ALL,
                                                 STR_AUTOMATION_CURVE_CONTEXT_ITEM_EDIT,
                                                 STR_AUTOMATION_CURVE_CONTEXT_ITEM_RENAME,
                                                 STR_AUTOMATION_CURVE_CONTEXT_ITEM_REMOVE_BY_DGV);
            m_pnlAutomationCurveList.Load += m_pnlAutomationCurveList_Load;
            // The curve list also hooks both context-menu opening events, which set the enabled
            // state of the import and export entries.
            m_pnlAutomationCurveList.ListContextMenuOpening += m_pnlAutomationCurveList_ListContextMenuOpening;
            m_pnlAutomationCurveList.ListRowContextMenuOpening += m_pnlAutomationCurveList_ListRowContextMenuOpening;

            var automationCurveUtilButtonsPanel = GetListUtilityPanel(false, STR_NAME_UTIL_AUTOMATION_CURVE);

            // リストと、その操作ボタン一式を紐づけ
            m_automationCurveUtilityButtonEnableChanger = automationCurveUtilButtonsPanel.ChangeButtonEnable;

            // セクション部分の作成
            SectionPanel automationSectionPanel = GetSectionPanel(sectionPanelWidth, m_pnlTitleAutomationCurveList, m_pnlAutomationCurveList, nextTop, true, STR_SECTION_NAME_AUTOMATION_CURVES);
            automationSectionPanel.AddExtraControl(automationCurveUtilButtonsPanel);

            automationSectionPanel.EndSetup(AddSectionSizeConfigToWorkDictionary);

            // All three item buttons start disabled. m_pnlAutomationCurveList_Load later applies
            // the count-based rule through pnlList_ChangedNumberOfItems.
            m_automationCurveUtilityButtonEnableChanger(false, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN);

            nextTop += automationSectionPanel.PreferredSize.Height;

            return automationSectionPanel;
        }

        private SectionPanel SetupEventSettingSection(int sectionPanelWidth, int nextTop)
        {

            // Lists every event name the patch reports for EventType.All, the same query the
            // playback handler uses.
            m_pnlEventList = GetEventListPanel(Globals.Patch.Event_GetNames(Patch.EventType.All).ToArray());

            // The event section can be resized, and gets a button strip, only when the patch
            // allows event editing. Otherwise it shows the list alone.
            SectionPanel eventPanel = GetSectionPanel(sectionPanelWidth, m_pnlTitleEventSettingList, m_pnlEventList, nextTop, Globals.Patch.CanEditEvents, STR_SECTION_NAME_EVENTS);
            if (Globals.Patch.CanEditEvents)
            {
                ListingPanelUtilityPanel pnlEventUtils = GetListUtilityPanel(true, STR_NAME_UTIL_EVENT);
                eventPanel.AddExtraControl(pnlEventUtils);

                // リストと、その操作ボタン一式を紐づけ
                m_eventUtilityButtonEnableChanger = pnlEventUtils.ChangeButtonEnable;

                // Remove and Rename stay off until an event is selected. UpdateEventRemoveEnable
                // then enables them unless the event is in UneditableEvents.
                m_eventUtilityButtonEnableChanger(false, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN);

                // 編集可能な場合、ドラッグ開始を許可する
                m_pnlEventList.AllowDragStart();
            }
            // No ref parameter here, because the event section is the last one and nothing is
            // placed after it.
            eventPanel.EndSetup(AddSectionSizeConfigToWorkDictionary);

            return eventPanel;
        }

        /// <summary>イベントアニメーションタイマーを作る</summary>
        private void SetupEnvetAnimationTimer()
        {
            m_timerEventAnimation = new Timer();
            // The animation moves one frame per tick, so a 30-frame flash lasts 30 ticks at
            // whatever rate the timer actually delivers.
            m_timerEventAnimation.Interval = 1;
            m_timerEventAnimation.Tick += new EventHandler(m_timerEventAnimation_Tick);
        }

        /// <summary>プリセット適用のためのタイマーを作成する</summary>
        private void SetupPresetSelectedTimer()
        {
            m_timerPresetSelected = new Timer();
            // One double-click interval, taken from the user's system setting.
            m_timerPresetSelected.Interval = System.Windows.Forms.SystemInformation.DoubleClickTime;
            m_timerPresetSelected.Tick += new EventHandler(m_timerPresetSelected_Tick);
        }

        /// <summary>パネルの背景に使う描画経路を取得する</summary>
        /// <returns>四角丸型の描画経路を返す</returns>
        private GraphicsPath GetBackgroundGraphicsPath()
        {
            // d = 20 is the arc diameter, twice RADIUS_CORNER. Each corner is therefore a quarter
            // circle of radius 10, joined by straight edges that start and end 10 pixels from the
            // corners.
            int d = HEIGHT_META_PARAMETER_SLIDER;
            GraphicsPath path = new GraphicsPath(FillMode.Winding);
            path.StartFigure();
            if (d != 0)
            {
                // Arcs run clockwise from the top left, starting at 180°, 270°, 0° and 90° for the
                // four corners, each sweeping 90°.
                path.AddArc(0, 0, d, d, 180, 90);
            }
            // The minus 1 keeps the right and bottom edges inside the client area, so the outline
            // stays fully visible.
            path.AddLine(RADIUS_CORNER, 0, Width - RADIUS_CORNER - 1, 0);
            if (d != 0)
            {
                path.AddArc(Width - d - 1, 0, d, d, 270, 90);
            }
            path.AddLine(Width - 1, RADIUS_CORNER, Width - 1, Height - RADIUS_CORNER - 1);
            if (d != 0)
            {
                path.AddArc(Width - d - 1, Height - d - 1, d, d, 0, 90);
            }
            path.AddLine(Width - RADIUS_CORNER - 1, Height - 1, RADIUS_CORNER, Height - 1);
            if (d != 0)
            {
                path.AddArc(0, Height - d - 1, d, d, 90, 90);
            }
            path.AddLine(0, Height - RADIUS_CORNER - 1, 0, RADIUS_CORNER);
            path.CloseFigure();

            return path;
        }

        /// <summary>セクションパネルを取得する</summary>
        /// <param name="sectionPanelWidth">セクションパネルの幅</param>
        /// <param name="titlePanel">セクション表題</param>
        /// <param name="content">セクション内容</param>
        /// <param name="top">セクションパネルに割り当てる上位座標</param>
        /// <param name="resizable">リサイズ可能かどうか</param>
        /// <param name="sectionName">セクション名</param>
        /// <returns>セクションパネルオブジェクト</returns>
        private SectionPanel GetSectionPanel(int sectionPanelWidth, TitlePanel titlePanel,
                                             Control content, int top, bool resizable, string sectionName)
        {
            // Reopens the reused title before the new section subscribes to it, so every section
            // starts expanded. ApplySectionSizeConfigs reapplies a stored collapsed state
            // afterwards.
            titlePanel.SetCollapsState(true);

            // The constructor places the title and main content and sets the height from them.
            SectionPanel pnlSection = new SectionPanel(sectionPanelWidth, titlePanel, content, resizable);
            pnlSection.Location = new Point(0, top);

            pnlSection.Name = sectionName;

            // Every section reports collapse and resize through pnlSection_ContentCollaps.
            pnlSection.ContentCollaps += pnlSection_ContentCollaps;

            return pnlSection;
        }

        /// <summary>パッチ情報に登録されたメタパラメータ／オートメーションカーブ用のリストパネルを作る</summary>
        /// <param name="itemKind">アイテムの種類</param>
        /// <param name="itemDefaultName">アイテムの名称に使われる接頭辞。アイテム追加時は連番がこれに付与される</param>
        /// <param name="initialItems">初期状態のアイテム名</param>
        /// <param name="addContextMenuItemText">追加コンテキストメニュー項目のテキスト</param>
        /// <param name="removeContextMenuItemText">単一削除コンテキストメニュー項目のテキスト</param>
        /// <param name="removeAllContextMenuItemText">一括削除コンテキストメニュー項目のテキスト</param>
        /// <param name="editContextMenuItemText">編集コンテキストメニュー項目のテキスト</param>
        /// <param name="renameContextMenuItemText">名称変更コンテキストメニュー項目のテキスト</param>
        /// <param name="removeByDataGridViewContextMenuItemText">削除コンテキストメニュー(DGV)のテキスト</param>
        /// <returns></returns>
        private PatchInfoListPanel GetListPanel(ItemKind itemKind, string itemDefaultName, string[] initialItems, string addContextMenuItemText,
                                                       string removeContextMenuItemText, string removeAllContextMenuItemText, string editContextMenuItemText,
                                                       string renameContextMenuItemText, string removeByDataGridViewContextMenuItemText)
        {
            // The list is 100 pixels tall. Its colours and item height come from this panel's
            // current properties.
            PatchInfoListPanel pnlList = new PatchInfoListPanel(itemKind, itemDefaultName, initialItems);

            pnlList.Height = HEIGHT_LISTING_PANEL;

            pnlList.ForeColor = ForeColor;

            pnlList.BackColor = m_roundedBackColor;

            pnlList.ItemHeight = HEIGHT_LISTING_PANEL_ITEM;
            pnlList.ItemHotColor = m_listingPanelItemHotBackColor;
            pnlList.ItemSelectedColor = m_listingPanelItemSelectedBackColor;
            pnlList.ItemEditingBackColor = m_listingPanelItemNameEditingTextBoxBackColor;
            // Both lists built here share these handlers, which tell meta parameters and curves
            // apart by comparing the sender with the stored list fields.
            pnlList.ItemSelected += new PatchInfoListPanel.PatchInfoListPanelItemEventHandler(pnlList_ItemSelected);
            pnlList.ItemRemoved += new PatchInfoListPanel.PatchInfoListPanelItemEventHandler(pnlList_ItemRemoved);
            pnlList.ItemValueChanged += new PatchInfoListPanel.PatchInfoListPanelItemValueChangeEventHandler(pnlList_ItemValueChanged);
            pnlList.ChangedNumberOfItems += new PatchInfoListPanel.PatchInfoListPanelEventHandler(pnlList_ChangedNumberOfItems);
            pnlList.EditingItem += pnlList_EditingItem;
            // Hovering the list's grid triggers the meta parameter or curve tutorial.
            pnlList.DataGridViewMouseEnter += pnlList_DataGridViewMouseEneter;

            pnlList.AddContextMenuItemText = addContextMenuItemText;
            pnlList.RemoveContextMenuItemText = removeContextMenuItemText;
            pnlList.RemoveAllContextMenuItemText = removeAllContextMenuItemText;
            pnlList.EditContextMenuItemText = editContextMenuItemText;
            pnlList.RenameContextMenuItemText = renameContextMenuItemText;
            pnlList.RemoveByDataGridViewContextMenuItemText = removeByDataGridViewContextMenuItemText;

            return pnlList;
        }

        /// <summary>パッチ情報に登録されたプリセット用のリストパネルを作る</summary>
        /// <param name="initialTsugiPresetNames">初期状態のツギハギプリセット名</param>
        /// <param name="initialUserPresetNames">初期状態のユーザープリセット名</param>
        /// <returns></returns>
        private PatchInfoPresetListPanel GetPresetListPanel(string itemDefaultName,
                                                       string[] initialTsugiPresetNames, string[] initialUserPresetNames, string addContextMenuItemText,
                                                       string removeContextMenuItemText, string renameContextMenuItemText,
                                                       string removeByDataGridViewContextMenuItemText)
        {
            PatchInfoPresetListPanel pnlList = new PatchInfoPresetListPanel(itemDefaultName, initialTsugiPresetNames, initialUserPresetNames);

            // Preset lists are 200 pixels tall, twice the other lists.
            pnlList.Height = 200;

            pnlList.ForeColor = ForeColor;

            pnlList.BackColor = m_roundedBackColor;

            pnlList.ItemHeight = HEIGHT_LISTING_PANEL_ITEM;
            pnlList.ItemHotColor = m_listingPanelItemHotBackColor;
            pnlList.ItemSelectedColor = m_listingPanelItemSelectedBackColor;
            pnlList.ItemEditingBackColor = m_listingPanelItemNameEditingTextBoxBackColor;
            pnlList.ItemSelected += new PatchInfoPresetListPanel.PatchInfoPresetListPanelItemEventHander(pnlPresetList_ItemSelected);
            pnlList.ItemRemoved += new PatchInfoPresetListPanel.PatchInfoPresetListPanelItemEventHander(pnlPresetList_ItemRemoved);
            pnlList.ItemValueChanged += new PatchInfoPresetListPanel.PatchInfoPresetListPanelItemValueChangedEventHandler(pnlPresetList_ItemValueChanged);
            pnlList.ChangedNumberOfItems += new PatchInfoPresetListPanel.PatchInfoPresetListPanelEventHander(pnlPresetList_ChangedNumberOfItems);
            pnlList.CellMouseClick += new PatchInfoPresetListPanel.PatchInfoPresetListPanelEventHander(pnlPresetList_CellMouseClick);
            // Hovering the preset grid triggers the Presets tutorial.
            pnlList.DataGridViewMouseEnter += pnlPresetList_DataGridViewMouseEnter;

            pnlList.AddContextMenuItemText = addContextMenuItemText;
            pnlList.RemoveContextMenuItemText = removeContextMenuItemText;
            pnlList.RenameContextMenuItemText = renameContextMenuItemText;
            pnlList.RemoveByDataGridViewContextMenuItemText = removeByDataGridViewContextMenuItemText;

            return pnlList;
        }

        /// <summary>イベントリストパネルを作成する</summary>
        /// <param name="initialItems">パッチに登録されているイベント名</param>
        /// <returns></returns>
        private PatchInfoEventListPanel GetEventListPanel(string[] initialItems)
        {
            // The event list takes no context-menu texts from this panel.
            PatchInfoEventListPanel pnlList = new PatchInfoEventListPanel(initialItems);

            pnlList.Height = HEIGHT_LISTING_PANEL;

            pnlList.ForeColor = ForeColor;

            pnlList.BackColor = m_roundedBackColor;

            pnlList.ItemHeight = HEIGHT_LISTING_PANEL_ITEM;
            pnlList.ItemHotColor = m_listingPanelItemHotBackColor;
            pnlList.ItemSelectedColor = m_listingPanelItemSelectedBackColor;
            pnlList.ItemEditingBackColor = m_listingPanelItemNameEditingTextBoxBackColor;

            // Event list changes are raised as the panel's Event* events and re-evaluate the event
            // buttons.
            pnlList.ItemSelected += new PatchInfoEventListPanel.PatchInfoEventListPanelItemEventHandler(pnlEventList_ItemSelected);
            pnlList.ItemRemoved += new PatchInfoEventListPanel.PatchInfoEventListPanelItemEventHandler(pnlEventList_ItemRemoved);
            pnlList.ItemValueChanged += new PatchInfoEventListPanel.PatchInfoEventListPanelItemValueChangedEventHandler(pnlEventList_ItemValueChanged);
            pnlList.ChangedNumberOfItems += new PatchInfoEventListPanel.PatchInfoEventListPanelEventHander(pnlEventList_ChangedNumberOfItems);
            pnlList.DataGridViewMouseEnter += pnlEventList_DataGridViewMouseEnter;

            return pnlList;
        }

        /// <summary>メタパラメータスライダーを作る</summary>
        /// <param name="metaParameterCount">登録されているメタパラメータのアイテム数</param>
        /// <returns></returns>
        private MetaParameterSlider AddMetaParameterSlider(int metaParameterCount)
        {
            MetaParameterSlider slider = new MetaParameterSlider();
            slider.BackColor = m_roundedBackColor;
            // Height and ThumbHeight of 20 match HEIGHT_META_PARAMETER_SLIDER. ThumbHeight is
            // later replaced by the thumb image's height when the slider is created.
            slider.Height = HEIGHT_META_PARAMETER_SLIDER;
            slider.ThumbHeight = HEIGHT_META_PARAMETER_SLIDER;
            // ContentWidth is this panel's Width minus 20.
            slider.Width = ContentWidth;

            slider.ThumbColor = System.Drawing.Color.Red;
            // With the range 0..1, GetValue equals the inner 0–1 position, so the patch receives
            // that position directly.
            slider.SetRange(0, 1);
            slider.ValueChanged += new MetaParameterSlider.MetaParameterSriderValueChangedEventHandler(slider_ValueChanged);

            // With no meta parameters, the thumb is hidden and input is ignored. Selecting an item
            // later turns it back on.
            if (metaParameterCount == 0)
            {
                slider.CanChangeValue = false;
                slider.SetValue(0);
            }

            m_metaparameterSlider = slider;

            return slider;
        }

        /// <summary>リストパネルの追加、削除ボタンの入ったパネルを作る</summary>
        /// <param name="withoutEdit">編集機能を追加する場合はfalse、不要ならtrue</param>
        /// <param name="name">パネル名</param>
        /// <returns></returns>
        private ListingPanelUtilityPanel GetListUtilityPanel(bool withoutEdit, string name)
        {
            ListingPanelUtilityPanel pnlUtils = new ListingPanelUtilityPanel(withoutEdit);
            pnlUtils.Name = name;

            pnlUtils.AddButtonClicked += new ListingPanelUtilityPanel.ListingPanelUtilityPanelEventHandler(pnlUtils_AddButtonClicked);
            pnlUtils.RemoveButtonClicked += new ListingPanelUtilityPanel.ListingPanelUtilityPanelEventHandler(pnlUtils_RemoveButtonClicked);
            pnlUtils.RenameButtonClicked += new ListingPanelUtilityPanel.ListingPanelUtilityPanelEventHandler(pnlUtils_RenameButtonClicked);
            // The Edit handler is wired only on strips that have an Edit button.
            if (!withoutEdit)
            {
                pnlUtils.EditButtonClicked += new ListingPanelUtilityPanel.ListingPanelUtilityPanelEventHandler(pnlUtils_EditButtonClicked);
            }

            return pnlUtils;
        }

        /// <summary>指定したリストパネルのアイテム編集ボタンの有効化、無効化切り替え</summary>
        /// <param name="listPanel">指定したリストパネル</param>
        private void UpdateMetaParameterEditEnable(PatchInfoListPanel listPanel)
        {
            // Edit turns on only when an item is selected, the patch returns that meta parameter,
            // and it has at least one variation. With no items or no selection it turns off, and a
            // name the patch does not return leaves it as it was.
            if (listPanel.NumberOfItems != 0 && listPanel.CurrentSelectedItem != null)
            {
                MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(listPanel.CurrentSelectedItem);
                if (metaParameter != null)
                {
                    m_metaParameterUtilityButtonsEnableChanger(metaParameter.Variations.Count != 0, new string[] { "Edit" });
                }
            }
            else
            {
                m_metaParameterUtilityButtonsEnableChanger(false, new string[] { "Edit" });
            }
        }

        /// <summary>イベントリストパネルの削除ボタン有効化を状況に応じて切り替える</summary>
        /// <param name="listPanle">イベントリストパネル</param>
        private void UpdateEventRemoveEnable(PatchInfoEventListPanel listPanle)
        {
            // Acts only when the event list has items and a selection and the event strip exists.
            // Remove and Rename are on for any event, except on patches that allow event editing,
            // where events in UneditableEvents lock them.
            if (listPanle.NumberOfItems != 0 && listPanle.CurrentSelectedItem != null && m_eventUtilityButtonEnableChanger != null)
            {
                bool enable = true;
                if (Globals.Patch.CanEditEvents)
                {
                    enable = !Globals.Patch.UneditableEvents.Contains(m_pnlEventList.CurrentSelectedItem);
                }
                m_eventUtilityButtonEnableChanger(enable, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_RM_RN);
            }
        }

        /// <summary>全てのコントロールを解除する</summary>
        private void ClearControlsFromMasterPanel(bool reusePresetList)
        {
            // The sections are copied out before Controls.Clear so they can still be processed
            // after removal.
            List<Control> deletedControlList = new List<Control>();
            foreach (Control ctrl in m_masterPanel.Controls)
            {
                deletedControlList.Add(ctrl);
            }

            m_masterPanel.Controls.Clear();

            // プリセットリストを再利用する場合は破棄されないように取り外しておく
            if (reusePresetList)
            {
                foreach (Control sectionCtrl in deletedControlList)
                {
                    // Only the section holding the preset list is searched. The list is detached
                    // before disposal so it outlives the old section.
                    if (sectionCtrl.Controls.Contains(m_pnlPresetList))
                    {
                        sectionCtrl.Controls.Remove(m_pnlPresetList);
                        break;
                    }
                }
            }

            TitlePanel[] titlePanels =
            {
                m_pnlTitlePatchDesc,
                m_pnlTitleModelSetting,
                m_pnlTitlePresetList,
                m_pnlTitleMetaParameterList,
                m_pnlTitleAutomationCurveList,
                m_pnlTitleEventSettingList,
            };
            // Each removed section has every title panel unsubscribed and detached before Dispose,
            // since the titles live on into the next layout. Removing a title that is not a child
            // of that section does nothing.
            foreach (Control ctrl in deletedControlList)
            {
                foreach (TitlePanel titlePanel in titlePanels)
                {
                    titlePanel.UnsubscribeCheckedChanged();
                    ctrl.Controls.Remove(titlePanel);
                }
                ctrl.Dispose();
            }
            deletedControlList.Clear();
        }

        /// <summary>メタパラメータ関連の設定をリセットする</summary>
        private void ResetMetaParameter()
        {
            // For a patch with no meta parameters, nothing changes and the previously selected
            // name stays in place.
            List<string> metaParameterList = Globals.Patch.MetaParameter_GetNames();
            if (metaParameterList.Count > 0)
            {
                m_currentSelectedMetaParameterName = metaParameterList.First();
                SyncMetaParameterSlider();
            }
        }

        /// <summary>メタパラメータスライダーの表示を現在の値に同期させる</summary>
        public void SyncMetaParameterSlider()
        {
            if (m_metaparameterSlider != null)
            {
                // The lock is raised only around SetValue, so the ValueChanged it triggers is not
                // written back to the patch.
                m_metaParameterSliderLock = true;
                m_metaparameterSlider.SetValue(Globals.Patch.MetaParameter_GetValue(m_currentSelectedMetaParameterName));
                m_metaParameterSliderLock = false;
            }
        }

        /// <summary>リスト選択アイテム追加を起こせるようにするヘルパ</summary>
        private void AddMetaParameterHelper()
        {
            if (m_pnlMetaParameterList != null)
            {
                m_pnlMetaParameterList.AddNewItem();
            }
        }

        /// <summary>リスト選択アイテム追加を起こせるようにするヘルパ</summary>
        private void AddAutomationCurveHelper()
        {
            if (m_pnlAutomationCurveList != null)
            {
                m_pnlAutomationCurveList.AddNewItem();
            }
        }
        #region リストパネルのイベントハンドラー

        /// <summary>リストアイテム選択イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="itemValue">選択されたアイテム名</param>
        private void pnlList_ItemSelected(PatchInfoListPanel sender, string itemValue)
        {
            // A meta parameter selection raises MetaParameterItemSelected, turns the slider back
            // on if it was off, remembers the name and moves the slider to that parameter's value.
            if (sender == m_pnlMetaParameterList)
            {
                if (MetaParameterItemSelected != null)
                {
                    MetaParameterItemSelected(this, itemValue);
                }
                if (!m_metaparameterSlider.CanChangeValue)
                {
                    m_metaparameterSlider.CanChangeValue = true;
                }
                m_currentSelectedMetaParameterName = itemValue;
                // This SetValue runs without the lock, so the same value also goes back to the
                // patch through slider_ValueChanged.
                m_metaparameterSlider.SetValue(Globals.Patch.MetaParameter_GetValue(itemValue));

                // ModularPatchの場合、メタパラメータアイテムが選択されると、そのメタパラメータカスタムフォームが開くため、
                // 開く動作に制限のあるこのメソッドでは、メタパラメータ修正ボタンの有効化、無効化切り替え動作は行わない。
                // メタパラメータアイテムが修正される際に、メタパラメータ修正ボタンの扱いは確定されるので、そこでボタンの切り替えを行う。
                if (!(Globals.Patch is ModularPatch))
                {
                    UpdateMetaParameterEditEnable(sender);
                }
            }
            else if (sender == m_pnlAutomationCurveList)
            {
                if (AutomationCurveItemSelected != null)
                {
                    AutomationCurveItemSelected(this, itemValue);
                }
                m_currentSelectedAutomationCurveName = itemValue;
            }
        }

        /// <summary>リストアイテム削除要求イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="itemValue">削除されたアイテム名</param>
        private void pnlList_ItemRemoved(PatchInfoListPanel sender, string itemValue)
        {
            if (sender == m_pnlMetaParameterList)
            {
                // When the removal empties the list, the slider is disabled and reset to 0 before
                // MetaParameterItemRemoved is raised.
                if (sender.NumberOfItems == 0)
                {
                    m_metaparameterSlider.CanChangeValue = false;
                    m_metaparameterSlider.SetValue(0);
                }
                if (MetaParameterItemRemoved != null)
                {
                    MetaParameterItemRemoved(this, itemValue);
                }
            }
            else if (sender == m_pnlAutomationCurveList)
            {
                if (AutomationCurveItemRemoved != null)
                {
                    AutomationCurveItemRemoved(this, itemValue);
                }
            }
        }

        /// <summary>リストアイテム名称変更要求イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="oldItemValue">変更前のアイテム名</param>
        /// <param name="newItemValue">変更後のアイテム名</param>
        private void pnlList_ItemValueChanged(PatchInfoListPanel sender, string oldItemValue, string newItemValue)
        {
            if (sender == m_pnlMetaParameterList)
            {
                if (MetaParameterItemNameChanged != null)
                {
                    MetaParameterItemNameChanged(this, oldItemValue, newItemValue);
                }
                // Follows a rename only if the renamed item is the one the slider currently
                // drives.
                if (m_currentSelectedMetaParameterName == oldItemValue)
                {
                    m_currentSelectedMetaParameterName = newItemValue;
                }
            }
            else if (sender == m_pnlAutomationCurveList)
            {
                if (AutomationCurveItemNameChanged != null)
                {
                    AutomationCurveItemNameChanged(this, oldItemValue, newItemValue);
                }
            }
        }

        /// <summary>リスト項目数変更要求イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlList_ChangedNumberOfItems(PatchInfoListPanel sender)
        {
            if (sender == m_pnlMetaParameterList)
            {
                // Modular patches toggle Edit, Remove and Rename by item count. Other patches
                // toggle only Remove and Rename and leave Edit to UpdateMetaParameterEditEnable.
                // Add turns off at exactly 16 items.
                if (m_metaParameterUtilityButtonsEnableChanger != null)
                {
                    // モジュラーの場合、「修正」ボタンも「削除」「リネーム」ボタンと連動する。それ以外の場合、「修正」ボタンの制御はしない
                    if (Globals.Patch is ModularPatch)
                    {
                        m_metaParameterUtilityButtonsEnableChanger(m_pnlMetaParameterList.NumberOfItems != 0, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN);
                        m_metaParameterUtilityButtonsEnableChanger(m_pnlMetaParameterList.NumberOfItems != 0, new string[] { "Edit" });
                    }
                    else
                    {
                        m_metaParameterUtilityButtonsEnableChanger(m_pnlMetaParameterList.NumberOfItems != 0, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_RM_RN);
                    }

                    // 制限数を超えたメタパラメータの追加ボタン制御
                    m_metaParameterUtilityButtonsEnableChanger((m_pnlMetaParameterList.NumberOfItems != 16), new string[] { "Add" });
                }
            }
            else if (sender == m_pnlAutomationCurveList)
            {
                if (m_automationCurveUtilityButtonEnableChanger != null)
                {
                    // Curves toggle all three item buttons by count. Add turns off at 16, the same
                    // curve limit the import handler enforces.
                    m_automationCurveUtilityButtonEnableChanger(m_pnlAutomationCurveList.NumberOfItems != 0, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN);

                    // 制限数を超えたオートメーションカーブの追加ボタン制御
                    m_automationCurveUtilityButtonEnableChanger((m_pnlAutomationCurveList.NumberOfItems != 16), new string[] { "Add" });
                }
            }
        }

        /// <summary>リストアイテム編集要求イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlList_EditingItem(PatchInfoListPanel sender)
        {
            if (sender == m_pnlMetaParameterList)
            {
                EditMetaParameter();
            }
            else if (sender == m_pnlAutomationCurveList)
            {
                EditAutomationCurve();
            }
        }
        #endregion

        #region プリセットリストのイベントハンドラー

        /// <summary>プリセットリスト読み込み直後のイベント</summary>
        /// <param name="sender">送信元オブジェクト(m_pnlPresetList)</param>
        /// <param name="e">イベント引数</param>
        private void m_pnlPresetList_Load(object sender, EventArgs e)
        {
            // Sets the preset buttons once the list has loaded its rows.
            pnlPresetList_ChangedNumberOfItems(m_pnlPresetList);
        }

        /// <summary>プリセットリストの項目が選択されたとき</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="itemValue">選択されたアイテム名</param>
        /// <param name="kind">プリセットの種類</param>
        private void pnlPresetList_ItemSelected(PatchInfoPresetListPanel sender, string itemValue, PatchPresetKinds kind)
        {
            // Remembered so a later cell click can apply this preset and kind.
            m_currentSelectedPresetName = itemValue;
            m_currentSelectedPresetKind = kind;

            if (PresetItemSelected != null)
            {
                PresetItemSelected(this, m_currentSelectedPresetName, kind);
            }
        }

        /// <summary>プリセットリストの項目のセルがクリックされた時</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlPresetList_CellMouseClick(PatchInfoPresetListPanel sender)
        {
            // Uses the name and kind stored by the last ItemSelected, then gives focus back to the
            // list.
            if (PresetItemApply != null)
            {
                PresetItemApply(this, m_currentSelectedPresetName, m_currentSelectedPresetKind);
            }

            m_pnlPresetList.Focus();
        }

        /// <summary>プリセットリストの項目が削除されたとき</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="itemValue">削除対象アイテム名</param>
        /// <param name="kind">削除対象アイテムのプリセット種類</param>
        private void pnlPresetList_ItemRemoved(PatchInfoPresetListPanel sender, string itemValue, PatchPresetKinds kind)
        {
            if (PresetItemRemoved != null)
            {
                PresetItemRemoved(this, itemValue, kind);
            }
        }

        /// <summary>プリセットリストの項目名が変更されたとき</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="oldItemValue">変更前のアイテム名</param>
        /// <param name="newItemValue">変更後のアイテム名</param>
        /// <param name="kind">変更対象アイテムのプリセット種類</param>
        private void pnlPresetList_ItemValueChanged(PatchInfoPresetListPanel sender, string oldItemValue, string newItemValue, PatchPresetKinds kind)
        {
            if (PresetItemNameChanged != null)
            {
                PresetItemNameChanged(this, oldItemValue, newItemValue, kind);
            }
        }

        /// <summary>プリセットリストの項目数が変わったとき</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlPresetList_ChangedNumberOfItems(PatchInfoPresetListPanel sender)
        {
            if (m_presetUtilityButtonsEnableChanger != null)
            {
                // Remove and Rename are on whenever any preset exists.
                m_presetUtilityButtonsEnableChanger(m_pnlPresetList.NumberOfItems != 0, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN);
            }
        }
        #endregion

        #region イベントリストパネルのイベントハンドラー
        /// <summary>イベントリストパネルの項目が選択された時に、選択イベントを送出する</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="itemValue">選択されたアイテム名</param>
        private void pnlEventList_ItemSelected(PatchInfoEventListPanel sender, string itemValue)
        {
            if (EventItemSelected != null)
            {
                EventItemSelected(this, itemValue);
            }
            // Stored after the event is raised. UpdateEventRemoveEnable then reads the stored
            // event list's own selection.
            m_currentSelectedEventName = itemValue;

            // 削除ボタンの有効化を切り替える
            UpdateEventRemoveEnable(sender);
        }

        /// <summary>イベントリストパネルで削除が要求された場合に、削除するためのイベントを送出する</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="itemValue">削除対象アイテム名</param>
        private void pnlEventList_ItemRemoved(PatchInfoEventListPanel sender, string itemValue)
        {
            if (EventItemRemoved != null)
            {
                EventItemRemoved(this, itemValue);
            }

            UpdateEventRemoveEnable(sender);
        }

        /// <summary>イベントリストパネルでアイテムの名称が変更された場合に、名称変更イベントを送出する</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="oldItemValue">変更前のアイテム名</param>
        /// <param name="newItemValue">変更後のアイテム名</param>
        private void pnlEventList_ItemValueChanged(PatchInfoEventListPanel sender, string oldItemValue, string newItemValue)
        {
            if (EventItemNameChanged != null)
            {
                EventItemNameChanged(this, oldItemValue, newItemValue);
            }
        }

        /// <summary>イベントリストパネルの項目数が変わったとき</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlEventList_ChangedNumberOfItems(PatchInfoEventListPanel sender)
        {
            if (m_eventUtilityButtonEnableChanger != null)
            {
                // The count-based toggle comes first. The selection rule that follows can then
                // lock Remove and Rename again for uneditable events.
                m_eventUtilityButtonEnableChanger(m_pnlEventList.NumberOfItems != 0, UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN);
            }

            UpdateEventRemoveEnable(sender);
        }
        #endregion

        #region ユーティリティボタンのイベントハンドラー

        /// <summary>項目の追加を行うためのユーティリティボタン押下時に、ターゲットパネルの対象アイテムを追加させるイベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlUtils_AddButtonClicked(ListingPanelUtilityPanel sender)
        {
            // Dispatches on the strip's Name. Each branch targets the list that was built with
            // that strip.
            if (sender.Name == STR_NAME_UTIL_PRESET)
            {
                m_pnlPresetList.AddNewItem();

            }
            else if (sender.Name == STR_NAME_UTIL_META_PARAMETER)
            {
                m_pnlMetaParameterList.AddNewItem();
            }
            else if (sender.Name == STR_NAME_UTIL_AUTOMATION_CURVE)
            {
                m_pnlAutomationCurveList.AddNewItem();
            }
            else if (sender.Name == STR_NAME_UTIL_EVENT)
            {
                m_pnlEventList.AddNewItem();
            }
        }

        /// <summary>ターゲットリストの対象項目を削除するためのユーティリティボタンが押された場合に、ターゲットパネルの対象アイテムを削除するためのイベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlUtils_RemoveButtonClicked(ListingPanelUtilityPanel sender)
        {
            if (sender.Name == STR_NAME_UTIL_PRESET)
            {
                // RemoveItem reports back through the list's ItemRemoved event, which reaches the
                // Removed handlers above.
                m_pnlPresetList.RemoveItem();
            }
            else if (sender.Name == STR_NAME_UTIL_META_PARAMETER)
            {
                m_pnlMetaParameterList.RemoveItem();
            }
            else if (sender.Name == STR_NAME_UTIL_AUTOMATION_CURVE)
            {
                m_pnlAutomationCurveList.RemoveItem();
            }
            else if (sender.Name == STR_NAME_UTIL_EVENT)
            {
                m_pnlEventList.RemoveItem();
            }
        }

        /// <summary>ターゲットリストの対象項目をリネームするためのユーティリティボタンが押された場合に、ターゲットパネルの対象アイテムを修正させるイベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlUtils_RenameButtonClicked(ListingPanelUtilityPanel sender)
        {
            if (sender.Name == STR_NAME_UTIL_PRESET)
            {
                // Starts in-place renaming. The new name arrives later through ItemValueChanged.
                m_pnlPresetList.BeginEdit();
            }
            else if (sender.Name == STR_NAME_UTIL_META_PARAMETER)
            {
                m_pnlMetaParameterList.BeginEdit();
            }
            else if (sender.Name == STR_NAME_UTIL_AUTOMATION_CURVE)
            {
                m_pnlAutomationCurveList.BeginEdit();
            }
            else if (sender.Name == STR_NAME_UTIL_EVENT)
            {
                m_pnlEventList.BeginEdit();
            }
        }

        /// <summary>ターゲットリストの対象項目を編集するためのユーティリティボタンが押された場合に、ターゲットパネルの対象アイテムを編集させる</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlUtils_EditButtonClicked(ListingPanelUtilityPanel sender)
        {
            // Only the meta parameter and curve strips have an Edit button.
            if (sender.Name == STR_NAME_UTIL_META_PARAMETER)
            {
                EditMetaParameter();
            }
            else if (sender.Name == STR_NAME_UTIL_AUTOMATION_CURVE)
            {
                EditAutomationCurve();
            }
        }

        /// <summary>メタパラメータ編集フォームを表示させる</summary>
        private void EditMetaParameter()
        {
            // Opens the editor for the single selected meta parameter, passed as a one-element
            // array.
            GUIUtils.ShowMetaParameterEditForm(this, new string[] { m_pnlMetaParameterList.CurrentSelectedItem });
        }

        /// <summary>オートメーションカーブ編集フォームを表示させる</summary>
        private void EditAutomationCurve()
        {
            // The selected curve's name is passed to the editor, then the main form's modular
            // editor is refreshed.
            GUIUtils.ShowAutomationCurveEditForm(this, m_pnlAutomationCurveList.CurrentSelectedItem);

            Globals.MainForm.ModularEditor_UpdateAutomationCurveInfinitySymbol();
        }
        #endregion

        #region その他のイベントハンドラー

        /// <summary>メタパラメータリストパネル生成直後のイベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void m_pnlMetaParameterList_Load(object sender, EventArgs e)
        {
            // Runs when the list loads. It applies the count-based button rules, appends a
            // separator and an Assign controllers entry to both context menus, and then, for
            // non-modular patches, applies the selection-based Edit rule.
            pnlList_ChangedNumberOfItems(m_pnlMetaParameterList);
            m_pnlMetaParameterList.AddSeparatorToRowContextMenu();
            m_pnlMetaParameterList.AddSeparatorToListContextMenu();
            m_pnlMetaParameterList.AddExtraItemToListContextMenu(STR_META_PARAMETER_CONTEXT_ASSIGN_CONTROLLERS).Click += new EventHandler(cmsAssignControllers_Click);
            m_pnlMetaParameterList.AddExtraItemToRowContextMenu(STR_META_PARAMETER_CONTEXT_ASSIGN_CONTROLLERS).Click += new EventHandler(cmsAssignControllers_Click);

            //編集ボタン表示アイテムを追加した後に編集ボタン有効化処理を行う
            // MMの場合は、メタパラメータアイテムが選択されると、そのメタパラメータのカスタムフォームが開くため、
            // ここでは編集ボタンの有効化、無効化切り替えを行わない。
            if (!(Globals.Patch is ModularPatch))
            {
                UpdateMetaParameterEditEnable(m_pnlMetaParameterList);
            }
        }

        /// <summary>コントローラー設定ダイアログ表示要求イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void cmsAssignControllers_Click(object sender, EventArgs e)
        {
            // OK hands the dialog to pnl_ControllerConfigurationChanged, the same path as the
            // description panel's controller button.
            ControllerConfigurationForm frm = new ControllerConfigurationForm();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                pnl_ControllerConfigurationChanged(frm);
            }
        }

        /// <summary>メタパラメータスライダーの値が変更された場合、選択中のメタパラメータに値を設定する</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="value">送出値</param>
        private void slider_ValueChanged(MetaParameterSlider sender, float value)
        {
            // Writes the mapped slider value to the meta parameter named in
            // m_currentSelectedMetaParameterName, except while SyncMetaParameterSlider holds the
            // lock.
            if (!m_metaParameterSliderLock)
            {
                Globals.Patch.MetaParameter_SetValue(m_currentSelectedMetaParameterName, value);
            }
        }


        /// <summary>オートメーションカーブリストパネル生成直後のイベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void m_pnlAutomationCurveList_Load(object sender, EventArgs e)
        {
            // Adds Import and Export to both context menus after a separator. Their enabled state
            // is set each time a menu opens.
            pnlList_ChangedNumberOfItems(m_pnlAutomationCurveList);
            m_pnlAutomationCurveList.AddSeparatorToRowContextMenu();
            m_pnlAutomationCurveList.AddSeparatorToListContextMenu();
            m_pnlAutomationCurveList.AddExtraItemToListContextMenu(STR_AUTOMATION_CURVE_CONTEXT_ITEM_IMPORT).Click += new EventHandler(cmsItemImportCurve_Click);
            m_pnlAutomationCurveList.AddExtraItemToRowContextMenu(STR_AUTOMATION_CURVE_CONTEXT_ITEM_IMPORT).Click += new EventHandler(cmsItemImportCurve_Click);
            m_pnlAutomationCurveList.AddExtraItemToListContextMenu(STR_AUTOMATION_CURVE_CONTEXT_ITEM_EXPORT).Click += new EventHandler(cmsItemExportCurve_Click);
            m_pnlAutomationCurveList.AddExtraItemToRowContextMenu(STR_AUTOMATION_CURVE_CONTEXT_ITEM_EXPORT).Click += new EventHandler(cmsItemExportCurve_Click);
        }

        /// <summary>オートメーションカーブリストのコンテキストメニューを開く際に拡張項目の有効状態を設定する</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="itemValue">判定対象項目</param>
        private void m_pnlAutomationCurveList_ListContextMenuOpening(PatchInfoListPanel sender, string itemValue)
        {
            // Called for each extra item as the list menu opens. Import is enabled below 16 list
            // items, and Export whenever the patch has any curve.
            if (itemValue == STR_AUTOMATION_CURVE_CONTEXT_ITEM_IMPORT)
            {
                m_pnlAutomationCurveList.SetExtraListContextMenuItemEnabled(itemValue, (m_pnlAutomationCurveList.NumberOfItems < 16));
            }

            if (itemValue == STR_AUTOMATION_CURVE_CONTEXT_ITEM_EXPORT)
            {
                m_pnlAutomationCurveList.SetExtraListContextMenuItemEnabled(itemValue, (Globals.Patch.AutomationCurve_GetNumber() != 0));
            }
        }

        /// <summary>オートメーションカーブリストの行コンテキストメニューを開く際に拡張項目の有効状態を設定する</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="itemValue">判定対象項目</param>
        private void m_pnlAutomationCurveList_ListRowContextMenuOpening(PatchInfoListPanel sender, string itemValue)
        {
            if (itemValue == STR_AUTOMATION_CURVE_CONTEXT_ITEM_IMPORT)
            {
                // The row menu follows the same two rules as the list menu.
                m_pnlAutomationCurveList.SetExtraListRowContextMenuItemEnabled(itemValue, (m_pnlAutomationCurveList.NumberOfItems < 16));
            }

            if (itemValue == STR_AUTOMATION_CURVE_CONTEXT_ITEM_EXPORT)
            {
                m_pnlAutomationCurveList.SetExtraListRowContextMenuItemEnabled(itemValue, (Globals.Patch.AutomationCurve_GetNumber() != 0));
            }
        }

        /// <summary>オートメーションカーブをファイルからインポートする</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void cmsItemImportCurve_Click(object sender, EventArgs e)
        {
            // Refuses at the limit of 16 curves, before any dialog is shown.
            if (Globals.Patch.AutomationCurve_GetNumber() == 16)
            {
                string msg = "There are already " + 16 + " automation curves, which is the maximum allowed per patch.";
                GameSynthMessageBox.Show(this, msg, "Unable to add an automation curve", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return;
            }

            AnimationCurveImportForm frm = new AnimationCurveImportForm();

            if (frm.LoadCurvesFromFile(STR_AUTOMATION_CURVE_CONTEXT_ITEM_IMPORT))
            {
                // Cancelling the import dialog ends the handler without adding anything.
                if (frm.ShowDialog(this) != DialogResult.OK) { return; }

                if ((Globals.Patch.AutomationCurve_GetNumber() + frm.PointsDictionary.Count) > 16)
                {
                    // With 14 curves in place and 5 loaded, 19 exceeds 16, and the message says
                    // "Adding 2".
                    string msg = "Adding " + (16 - Globals.Patch.AutomationCurve_GetNumber()) + " Automation curve(s).";
                    GameSynthMessageBox.Show(this, msg, "Message", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                }
            }


            // Curves are added in dictionary order until the patch holds 16.
            if (frm.PointsDictionary != null)
            {
                foreach (KeyValuePair<string, PointF[]> pair in frm.PointsDictionary)
                {
                    // Once the patch reaches 16 curves, the remaining imported curves are dropped.
                    if (Globals.Patch.AutomationCurve_GetNumber() == 16)
                    {
                        return;
                    }

                    // The name is made unique against the current curve names. A new list item is
                    // then added and its selected cell renamed to that name before the curve data
                    // is stored under it.
                    string curveName = StringUtils.GetUniqueName(pair.Key, Globals.Patch.AutomationCurve_GetNames(), true);

                    AddAutomationCurveHelper();
                    m_pnlAutomationCurveList.ChangeSelectedCellValue(curveName);

                    GameSynth.Data.Curve c = new GameSynth.Data.Curve();
                    c.Data = pair.Value;

                    // The duration is read from frm.Durations under the same key as the points.
                    Globals.Patch.AutomationCurve_Set(curveName, c, frm.Durations[pair.Key]);

                }
            }
        }

        /// <summary>選択中のオートメーションカーブをファイルにエクスポートする</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void cmsItemExportCurve_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = GUIUtils.GetCurveExportFileFilter();
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.Title = "Export automation curve(s)";
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen extension decides the format. .gsacurve writes the selected curve
                    // as XML, .gsenv saves its point data, and .chan or .clip go through a
                    // settings dialog and the exporter class. Any other extension writes nothing.
                    string ext = Path.GetExtension(saveFileDialog.FileName).ToLower();

                    if (ext == ".gsacurve")
                    {
                        XmlTextWriter xtw = null;
                        // The XML helper is given version 1.0.0.0. The selected curve is written
                        // and the file closed only if the writer was created.
                        if (XmlUtils.CreateXmlWriterForAutomationCurveOrMetaParameter(saveFileDialog.FileName, new Version(1, 0, 0, 0), out xtw))
                        {
                            string curveName = m_pnlAutomationCurveList.GetSelectedItemName();

                            Globals.Patch.AutomationCurve_Get(curveName).Write(ref xtw);

                            XmlUtils.WriteEndSaveFileForAutomationCurveOrMetaParameter(ref xtw);
                        }
                    }
                    else if (ext == ".gsenv")
                    {
                        string curveName = m_pnlAutomationCurveList.GetSelectedItemName();
                        AutomationCurve curve = Globals.Patch.AutomationCurve_Get(curveName);

                        EnvelopePanel.SaveFile(saveFileDialog.FileName, curve.Curve.Data);
                    }
                    else if ((ext == ".chan") || (ext == ".clip"))
                    {
                        // フォーム初期設定
                        using (HoudiniExportSettingForm channelExportForm = new HoudiniExportSettingForm())
                        {
                            // The .chan/.clip path offers every curve of the patch, not only the
                            // selected one, with SingleCheckMode off.
                            channelExportForm.CurveNames = Globals.Patch.AutomationCurve_GetNames();
                            channelExportForm.SingleCheckMode = false;
                            if (channelExportForm.ShowDialog(this) == DialogResult.OK)
                            {
                                if (channelExportForm.ChannelFile != null)
                                {
                                    tsugi.Animation.HoudiniExporter exporter = new tsugi.Animation.HoudiniExporter();
                                    string msg = "";
                                    // A failed export shows the exporter's message in an error
                                    // box.
                                    if (!exporter.ExportFile(saveFileDialog.FileName, channelExportForm.ChannelFile, ref msg))
                                    {
                                        GameSynthMessageBox.Show(msg, "Unable to export", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>セクションがコラプスされた時に再配置する</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlSection_ContentCollaps(SectionPanel sender)
        {
            // マスターパネルのコントロールがなにもなくなってしまっていた場合に勝手にエラーになるのを止める
            if (m_masterPanel.Controls.Count == 0) { return; }

            // Restacks from the first section's current top, placing each section right below the
            // previous one by preferred height, and stores every section's collapse state and
            // height in the working dictionary.
            int top = m_masterPanel.Controls[0].Top;
            foreach (Control ctrl in m_masterPanel.Controls)
            {
                ctrl.Top = top;
                top += ctrl.PreferredSize.Height;

                if (ctrl is SectionPanel)
                {
                    SectionPanel panel = ctrl as SectionPanel;
                    // A collapsed section keeps its last expanded height in the config, because
                    // UpdateValues skips the height while collapsed.
                    if (m_dicWorkSectionSizeConfigs.ContainsKey(panel.Name))
                    {
                        // 設定の確定
                        m_dicWorkSectionSizeConfigs[panel.Name].UpdateValues(panel.IsCollapsed, panel.PreferredSize.Height);
                    }
                }
            }
            Refresh();
            m_masterPanel.RedrawScrollBars();

        }

        /// <summary>パッチ情報パネルのコントローラーにかかわる設定が変更されたら、反映させる</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnl_ControllerConfigurationChanged(ControllerConfigurationForm sender)
        {
            //インプットコントローラ情報を全てクリアする
            List<Tuple<string, string, string>> inputControlList = new List<Tuple<string, string, string>>();
            // Existing input controls are first copied into tuples and then removed by device,
            // input and meta parameter name. The removal never changes the collection being
            // indexed, and the dialog's full list then replaces the old set instead of merging
            // with it.
            for (int i = 0; i < Globals.Patch.InputControl_GetNumber(); i++)
            {
                InputControl control = Globals.Patch.InputControl_Get((uint)i);
                inputControlList.Add(new Tuple<string, string, string>(control.DeviceName, control.InputName, control.MetaParameterName));
            }

            foreach (Tuple<string, string, string> c in inputControlList)
            {
                Globals.Patch.InputControl_Remove(c.Item1, c.Item2, c.Item3);
            }

            //インプットコントローラ情報を登録する
            foreach (InputControl control in sender.GetInputControlList())
            {
                Globals.Patch.InputControl_Add(control);
            }
        }

        /// <summary>コントロールが移動した時に更新</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ctrl_Move(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                // Update forces an immediate repaint of invalidated areas while sections are being
                // moved.
                ctrl.Update();
            }
        }
        #endregion
    }
}
