/*
 * Builds a rounded side panel of collapsible sections for patch info, model settings, presets,
 * meta parameters, automation curves and events, and passes list actions on to outside listeners
 * through its public events. SetPatchData rebuilds every section inside the scrolling master panel
 * on each patch load. The section fields and utility-button delegates are set only by that call.
 * Playback of the patch starts a timer that steps one counter per activated event so the event
 * list can flash, and each received synthesis event restarts its counter at zero. The meta
 * parameter slider writes back to the patch except while m_metaParameterSliderLock is raised.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using GameSynth.Properties;
using System.Linq;

using tsugi.Animation;

namespace GameSynth.Controls
{
    /// <summary>各部の情報を表示・設定するためのパネルクラス</summary>
    public partial class PatchInfoPanel : Panel
    {
        #region 定数定義

        /// <summary>プリセット名，オートメーションカーブ名，メタパラメータ名の初期値(各名前の後にはインデックスが省略形で付与される)</summary>
        private const string STR_PRESET_ITEM_DEFAULT_NAME = "Preset_";
        /// <summary>
        /// SetupMetaParameterListSection passes this to GetListPanel as the prefix for newly added
        /// meta parameter names.
        /// </summary>
        private const string STR_META_PARAMETER_ITEM_DEFAULT_NAME = "MetaParameter_";
        /// <summary>
        /// SetupAutomationCurveListSection passes this to GetListPanel as the prefix for newly
        /// added curve names.
        /// </summary>
        private const string STR_AUTOMATION_CURVE_ITEM_DEFAULT_NAME = "AutomationCurve_";

        /// <summary>右クリックでメニューを表示した際の各メニュー項目の表示テキスト</summary>
        private const string STR_PRESET_CONTEXT_ITEM_RENAME = "Rename preset";
        /// <summary>
        /// Preset menu texts go to GetPresetListPanel. There is no edit text because the preset
        /// utility strip is built without an Edit button.
        /// </summary>
        private const string STR_PRESET_CONTEXT_ITEM_ADD = "Add preset";
        private const string STR_PRESET_CONTEXT_ITEM_REMOVE = "Remove preset";
        /// <summary>
        /// Has the same text as STR_PRESET_CONTEXT_ITEM_REMOVE, but it fills the list panel's
        /// RemoveByDataGridViewContextMenuItemText slot instead of RemoveContextMenuItemText.
        /// </summary>
        private const string STR_PRESET_CONTEXT_ITEM_REMVOE_BY_DGV = "Remove preset";
        /// <summary>
        /// The six meta parameter texts are handed one-to-one to the text properties that
        /// GetListPanel sets.
        /// </summary>
        private const string STR_META_PARAMETER_CONTEXT_ITEM_RENAME = "Rename meta parameter";
        private const string STR_META_PARAMETER_CONTEXT_ITEM_EDIT = "Edit meta parameter";
        private const string STR_META_PARAMETER_CONTEXT_ITEM_ADD = "Add meta parameter";
        private const string STR_META_PARAMETER_CONTEXT_ITEM_REMOVE = "Remove meta parameter";
        /// <summary>
        /// Labels the bulk-removal entry. Only the meta parameter and automation curve lists
        /// receive one, because GetPresetListPanel has no RemoveAll text.
        /// </summary>
        private const string STR_META_PARAMETER_CONTEXT_ITEM_REMOVE_ALL = "Remove all meta parameters";
        private const string STR_META_PARAMETER_CONTEXT_ITEM_REMOVE_BY_DGV = "Remove meta parameter";
        /// <summary>
        /// m_pnlMetaParameterList_Load appends this to both the list and the row context menu. Both
        /// entries open ControllerConfigurationForm through cmsAssignControllers_Click.
        /// </summary>
        private const string STR_META_PARAMETER_CONTEXT_ASSIGN_CONTROLLERS = "Assign controllers";
        private const string STR_AUTOMATION_CURVE_CONTEXT_ITEM_RENAME = "Rename curve";
        private const string STR_AUTOMATION_CURVE_CONTEXT_ITEM_EDIT = "Edit curve";
        private const string STR_AUTOMATION_CURVE_CONTEXT_ITEM_ADD = "Add curve";
        private const string STR_AUTOMATION_CURVE_CONTEXT_ITEM_REMOVE = "Remove curve";
        private const string STR_AUTOMATION_CURVE_CONTEXT_ITEM_REMOVE_BY_DGV = "Remove curve";
        private const string STR_AUTOMATION_CURVE_CONTEXT_ITEM_REMOVE_ALL = "Remove all curves";
        /// <summary>
        /// Besides labelling the entry, this string is the key compared in the two context-menu
        /// opening handlers, and it is passed to LoadCurvesFromFile in cmsItemImportCurve_Click.
        /// </summary>
        private const string STR_AUTOMATION_CURVE_CONTEXT_ITEM_IMPORT = "Import curve";
        /// <summary>
        /// The opening handlers enable the export entry only while the patch holds at least one
        /// automation curve.
        /// </summary>
        private const string STR_AUTOMATION_CURVE_CONTEXT_ITEM_EXPORT = "Export curve";

        /// <summary>パッチ説明のフォントサイズ</summary>
        private const float FONT_SIZE_PATCH_DESCRIPTION = 9;

        /// <summary>セクション境界線と，下のセクションとの隙間</summary>
        private const int MARGIN_SECTION_BOTTOM = 0;

        /// <summary>リストパネルの下にあるボタンと，リストパネルの隙間</summary>
        private const int MARGIN_LISTING_PANEL_BUTTON = 3;

        /// <summary>タイトルパネルの高さ</summary>
        private const int HEIGHT_TITLE_PANEL = 23;

        /// <summary>リストパネルに表示されるアイテムの高さ</summary>
        private const int HEIGHT_LISTING_PANEL_ITEM = 15;

        /// <summary>リストパネルの高さ</summary>
        private const int HEIGHT_LISTING_PANEL = 100;

        /// <summary>メタパラメータスライダーの高さ</summary>
        private const int HEIGHT_META_PARAMETER_SLIDER = 20;

        /// <summary>角丸の半径</summary>
        private const int RADIUS_CORNER = 10;

        /// <summary>縦スクロールバーの幅</summary>
        private const int WIDTH_VERTICAL_SCROLLBAR = 17;

        /// <summary>リストパネル下のユーティリティボタンのサイズ</summary>
        private const int SIZE_LISTING_PANEL_UTILITY_BUTTON = 18;

        /// <summary>イベントアニメーションが未開始の値</summary>
        public const int EVENT_ANIMATION_NOT_STARTED = -2;

        /// <summary>イベントアニメーションが終了し消灯している値</summary>
        public const int EVENT_ANIMATION_DISABLE = -1;

        /// <summary>イベント受信時の開始値</summary>
        public const int EVENT_ANIMATION_FRAME_START = 0;

        /// <summary>イベント受信後のアニメーションが完全に終了する値</summary>
        public const int EVENT_ANIMATION_FRAME_END = 30;

        /// <summary>ユーティリティボタン名</summary>
        private const string STR_NAME_UTIL_PRESET = "UtilPreset";
        /// <summary>
        /// Each name is given to one ListingPanelUtilityPanel and compared in the
        /// pnlUtils_*ButtonClicked handlers to decide which list a button acts on, so the four
        /// values must stay distinct.
        /// </summary>
        private const string STR_NAME_UTIL_META_PARAMETER = "UtilMetaParameter";
        private const string STR_NAME_UTIL_AUTOMATION_CURVE = "UtilAutomationCurve";
        private const string STR_NAME_UTIL_EVENT = "UtilEvent";

        // セクション名
        private const string STR_SECTION_NAME_PATCH_DESC = "PatchDesc";
        /// <summary>
        /// These names become SectionPanel.Name and key the per-editor SectionSizeConfig
        /// dictionary, so a section keeps its remembered height and collapse state only while its
        /// name stays the same.
        /// </summary>
        private const string STR_SECTION_NAME_MODEL_SETTINGS = "ModelSettings";
        private const string STR_SECTION_NAME_PRESETS = "Presets";
        private const string STR_SECTION_NAME_META_PARAMETERS = "MetaParameters";
        private const string STR_SECTION_NAME_AUTOMATION_CURVES = "AutomationCurves";
        private const string STR_SECTION_NAME_EVENTS = "Events";

        /// <summary>左上にあるパッチ名の背景色</summary>
        private static readonly Color COLOR_PATCH_NAME_BACK = Color.FromArgb(35, 36, 46);

        /// <summary>ユーティリティボタンの有効化切り替え対象名</summary>
        private static readonly string[] UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_E_RM_RN = { "Edit", "Remove", "Rename" };
        /// <summary>
        /// ChangeButtonEnable compares these entries with button Name values. The RM_RN set leaves
        /// the Edit button alone for callers where Edit follows its own rule.
        /// </summary>
        private static readonly string[] UTILITY_BUTTON_ENABLE_CHANGE_TARGETS_RM_RN = { "Remove", "Rename" };
        #endregion

        #region 内部コントロールの宣言
        /// <summary>全てのコントロールを乗せるコンテナパネル</summary>
        private GameSynthCustomScrollBarPanel m_masterPanel;

        /// <summary>メタパラメータスライダー</summary>
        private PatchInfoPanel.MetaParameterSlider m_metaparameterSlider;

        /// <summary>プリセットリスト</summary>
        private PatchInfoPresetListPanel m_pnlPresetList;

        /// <summary>メタパラメータリスト</summary>
        private PatchInfoListPanel m_pnlMetaParameterList;

        /// <summary>オートメーションカーブリスト</summary>
        private PatchInfoListPanel m_pnlAutomationCurveList;

        /// <summary>イベントリスト</summary>
        private PatchInfoEventListPanel m_pnlEventList;

        /// <summary>現在選択されているプリセット種類</summary>
        private PatchPresetKinds m_currentSelectedPresetKind;

        /// <summary>イベントアニメーション用タイマー</summary>
        private Timer m_timerEventAnimation;

        /// <summary>イベント名ごとのアニメーション値</summary>
        private Dictionary<string, int> m_dicEventAnimations;

        /// <summary>各リストのユーティリティボタン有効化切り替え処理</summary>
        private ListingPanelUtilityPanel.ChangeButtonEnableDelegate m_presetUtilityButtonsEnableChanger;
        /// <summary>
        /// SetPatchData binds each delegate to ChangeButtonEnable of the utility strip built for
        /// that list, so it targets the current patch's buttons. The event delegate stays null
        /// until a patch that allows event editing has been loaded.
        /// </summary>
        private ListingPanelUtilityPanel.ChangeButtonEnableDelegate m_metaParameterUtilityButtonsEnableChanger;
        private ListingPanelUtilityPanel.ChangeButtonEnableDelegate m_automationCurveUtilityButtonEnableChanger;
        private ListingPanelUtilityPanel.ChangeButtonEnableDelegate m_eventUtilityButtonEnableChanger;

        /// <summary>プリセット選択用タイマー</summary>
        private Timer m_timerPresetSelected;

        /// <summary>パッチ説明パネル</summary>
        private PatchDescPanel m_pnlPatchDesc;

        /// <summary>メタパラメータスライダーの値変更をパッチに反映させないためのロック</summary>
        private bool m_metaParameterSliderLock;

        /// <summary>モデル設定セクション</summary>
        private SectionPanel m_sectionModelSetting;

        /// <summary>各セクションのタイトルパネル</summary>
        private TitlePanel m_pnlTitlePatchDesc;
        /// <summary>
        /// All six title panels are created once in the constructor and reused for every patch.
        /// ClearControlsFromMasterPanel detaches them from the old sections before those sections
        /// are disposed.
        /// </summary>
        private TitlePanel m_pnlTitleModelSetting;
        private TitlePanel m_pnlTitlePresetList;
        private TitlePanel m_pnlTitleMetaParameterList;
        private TitlePanel m_pnlTitleAutomationCurveList;
        private TitlePanel m_pnlTitleEventSettingList;

        /// <summary>現在のエディタ用のセクションサイズ設定辞書</summary>
        private Dictionary<string, SectionSizeConfig> m_dicWorkSectionSizeConfigs;

        #endregion

        #region イベント定義

        /// <summary>リストアイテムのイベントデリゲート</summary>
        public delegate void ListingPanelItemEventHandler(PatchInfoPanel sender, string itemName);
        public delegate void ListingPanelItemNameChangedEventHandler(PatchInfoPanel sender, string oldItemName, string newItemName);
        /// <summary>
        /// The preset variants add PatchPresetKinds so a listener knows which kind of preset the
        /// name refers to.
        /// </summary>
        public delegate void ListingPanelPatchPresetItemEventHandler(PatchInfoPanel sender, string itemName, PatchPresetKinds kind);
        public delegate void ListingPanelPatchPresetItemNameChangedEventHandler(PatchInfoPanel sender, string oldItemName, string newItemName, PatchPresetKinds kind);

        /// <summary>
        /// The constructor points these static hooks at this instance's helpers, so other code can
        /// add a list item without holding the panel. The most recently constructed panel owns
        /// them.
        /// </summary>
        public static Action AddMetaParameter = null;
        public static Action AddAutomationCurve = null;

        /// <summary>各種アイテムのいずれかが選択された時に発生するイベント</summary>
        public event ListingPanelItemEventHandler MetaParameterItemSelected;
        /// <summary>
        /// Raised from pnlList_ItemSelected with the selected item name, before the slider is moved
        /// for meta parameters.
        /// </summary>
        public event ListingPanelItemEventHandler AutomationCurveItemSelected;

        /// <summary>各種アイテムの名称が変更された時に発生するイベント</summary>
        public event ListingPanelItemNameChangedEventHandler MetaParameterItemNameChanged;
        /// <summary>
        /// Both rename events come from pnlList_ItemValueChanged. For meta parameters the event
        /// fires before m_currentSelectedMetaParameterName switches to the new name.
        /// </summary>
        public event ListingPanelItemNameChangedEventHandler AutomationCurveItemNameChanged;

        /// <summary>各種アイテムが削除された時に発生するイベント</summary>
        public event ListingPanelItemEventHandler MetaParameterItemRemoved;
        /// <summary>
        /// Raised from pnlList_ItemRemoved. For meta parameters, the slider is disabled and zeroed
        /// first when the removal has emptied the list.
        /// </summary>
        public event ListingPanelItemEventHandler AutomationCurveItemRemoved;

        /// <summary>現在のパッチにあるプリセットリストのパネルが選択された時にパッチに伝えるイベント</summary>
        public event ListingPanelPatchPresetItemEventHandler PresetItemSelected;

        /// <summary>現在のパッチにあるプリセットリストのパネルのアイテム名称が変更された時にパッチに伝えるイベント</summary>
        public event ListingPanelPatchPresetItemNameChangedEventHandler PresetItemNameChanged;

        /// <summary>現在のパッチにあるプリセットリストのパネルのアイテムが削除された時にパッチに伝えるイベント</summary>
        public event ListingPanelPatchPresetItemEventHandler PresetItemRemoved;

        /// <summary>現在のパッチにあるプリセットリストのパネルのセルがクリックされた時にパッチに伝えるイベント</summary>
        /// <remarks>現在のパッチにあるプリセットリストのパネルのアイテム名称変更 →
        /// アイテム選択という連動が原因でPresetItemApplyイベントが二重発生する混乱を防ぐためにPresetItemSelectedと分離</remarks>
        public event ListingPanelPatchPresetItemEventHandler PresetItemApply;

        /// <summary>現在のパッチにあるイベントリストのパネルが選択された時にパッチに伝えるイベント</summary>
        public event ListingPanelItemEventHandler EventItemSelected;

        /// <summary>現在のパッチにあるイベントパネルのアイテム名称が変更された時にパッチに伝えるイベント</summary>
        public event ListingPanelItemNameChangedEventHandler EventItemNameChanged;

        /// <summary>現在のパッチにあるイベントパネルのアイテムが削除された時にパッチに伝えるイベント</summary>
        public event ListingPanelItemEventHandler EventItemRemoved;

        #endregion

        #region プロパティ定義

        /// <summary>角丸部分の背景色</summary>
        private Color m_roundedBackColor = Color.White;

        /// <summary>角丸部分の背景色を取得，設定する</summary>
        public Color RoundedBackColor
        {
            get
            {
                return m_roundedBackColor;
            }

            set
            {
                m_roundedBackColor = value;
                // Pushes the colour to every direct child, which includes the master panel, then
                // repaints so OnPaint fills the rounded path with it. Sections read
                // m_roundedBackColor only when they are built.
                foreach (Control ctrl in this.Controls)
                {
                    ctrl.BackColor = m_roundedBackColor;
                }
                this.Refresh();
            }
        }

        /// <summary>角丸部分の背景枠色</summary>
        private Color m_roundedBackgroundEgdeColor = Color.Black;

        /// <summary>角丸部分の背景枠色を取得，設定する</summary>
        public Color RoundedBackgroundEgdeColor
        {
            get
            {
                return m_roundedBackgroundEgdeColor;
            }

            set
            {
                m_roundedBackgroundEgdeColor = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Panel width minus 20 (HEIGHT_META_PARAMETER_SLIDER). AddMetaParameterSlider uses it as
        /// the slider width, so a 300-pixel panel gives a 280-pixel slider.
        /// </summary>
        public int ContentWidth => (Width - HEIGHT_META_PARAMETER_SLIDER);
        
        
        /// <summary>
        /// The setter adds nothing to the base behaviour. List panels and the description panel
        /// take a copy of ForeColor when SetPatchData builds them.
        /// </summary>
        public override Color ForeColor { get => base.ForeColor; 
            set {
                base.ForeColor = value;
            }
        }

        /// <summary>リストアイテムにマウスカーソルが乗っている時の背景色</summary>
        private Color m_listingPanelItemHotBackColor = Color.BlueViolet;

        /// <summary>リストパネルアイテムのホット時の背景色を取得，設定する</summary>
        public Color ListingPanelItemHotBackColor
        {
            // The three list factories read the hot, selected and editing colours only when they
            // build a list, so a new value shows after the next SetPatchData.
            get { return m_listingPanelItemHotBackColor; }
            set { m_listingPanelItemHotBackColor = value; }
        }

        /// <summary>リストアイテムが選択されている時の背景色</summary>
        private Color m_listingPanelItemSelectedBackColor = Color.DarkBlue;

        /// <summary>リストパネルアイテムの選択時の背景色を取得，設定する</summary>
        public Color ListingPanelItemSelectedBackColor
        {
            get { return m_listingPanelItemSelectedBackColor; }
            set { m_listingPanelItemSelectedBackColor = value; }
        }

        /// <summary>リストアイテムフルネームヒントの背景色</summary>
        private Color m_listingPanelItemFullNameHintBackColor = Color.Silver;

        /// <summary>リストパネルアイテムフルネームヒントの背景色を取得，設定する</summary>
        public Color ListingPanelItemFullNameHintBackColor
        {
            get { return m_listingPanelItemFullNameHintBackColor; }
            set { m_listingPanelItemFullNameHintBackColor = value; }
        }

        /// <summary>リストアイテムフルネームヒントの文字色</summary>
        private Color m_listingPanelItemFullNameHintForeColor = Color.Gold;

        /// <summary>リストパネルアイテムのフルネームヒントの文字色を取得，設定する</summary>
        public Color ListingPanelItemFullNameHintForeColor
        {
            get { return m_listingPanelItemFullNameHintForeColor; }
            set { m_listingPanelItemFullNameHintForeColor = value; }
        }

        /// <summary>リストアイテム名変更テキストボックスの背景色</summary>
        private Color m_listingPanelItemNameEditingTextBoxBackColor = Color.DarkGray;

        /// <summary>リストパネルアイテム名変更テキストボックスの背景色を取得，設定する</summary>
        public Color ListingPanelItemNameEditingTextBoxBackColor
        {
            get { return m_listingPanelItemNameEditingTextBoxBackColor; }
            set { m_listingPanelItemNameEditingTextBoxBackColor = value; }
        }

        /// <summary>リストアイテム名変更テキストボックスの文字色</summary>
        private Color m_listingPanelItemNameEditingTextBoxForeColor = Color.Black;

        /// <summary>リストパネルアイテム名変更テキストボックスの文字色を取得，設定する</summary>
        public Color ListingPanelItemNameEditingTextBoxForeColor
        {
            get { return m_listingPanelItemNameEditingTextBoxForeColor; }
            set { m_listingPanelItemNameEditingTextBoxForeColor = value; }
        }

        /// <summary>現在選択されているプリセット名</summary>
        private string m_currentSelectedPresetName = string.Empty;

        /// <summary>選択中のプリセット名を取得する</summary>
        public string SelectedPresetName
        {
            get
            {
                // Set by pnlPresetList_ItemSelected, then reused by pnlPresetList_CellMouseClick
                // when it raises PresetItemApply.
                return m_currentSelectedPresetName;
            }
        }

        /// <summary>現在選択されているオートメーションカーブ名</summary>
        private string m_currentSelectedAutomationCurveName = string.Empty;

        /// <summary>選択中のオートメーションカーブ名を取得する</summary>
        public string SelectedAutomationCurveName
        {
            get
            {
                // Updated only when a curve is selected in pnlList_ItemSelected. Curve renames and
                // removals leave it unchanged.
                return m_currentSelectedAutomationCurveName;
            }
        }

        /// <summary>現在選択されているメタパラメータ名</summary>
        private string m_currentSelectedMetaParameterName = string.Empty;

        /// <summary>選択中のメタパラメータ名を取得する</summary>
        public string SelectedMetaParameterName
        {
            get
            {
                // ResetMetaParameter sets it to the patch's first meta parameter. Selection
                // changes it and renames carry it along. It names the parameter that the slider
                // writes to.
                return m_currentSelectedMetaParameterName;
            }
        }

        /// <summary>現在選択されているイベント名</summary>
        private string m_currentSelectedEventName = string.Empty;

        /// <summary>セクションサイズ設定辞書</summary>
        private Dictionary<EditorBase, Dictionary<string, SectionSizeConfig>> m_dicSectionSizeConfigsDics = new Dictionary<EditorBase, Dictionary<string, SectionSizeConfig>>();

        /// <summary>オーディオレンダリング中かどうかを取得/設定する</summary>
        public bool RenderAudio
        {
            // When true, Patch_ChangedPlayingState does not start the event sound or flashing.
            get;
            set;
        }

        #endregion

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        public PatchInfoPanel()
        {
            //DoubleBufferの設定
            DoubleBuffered = true;
            // ResizeRedraw repaints the whole rounded background on every resize instead of only
            // the newly exposed strip.
            SetStyle(ControlStyles.ResizeRedraw, true);

            //各コントローラーの生成
            SetupMasterPanel();

            // Only Patch_ChangedPlayingState starts the event timer, and StopAnimationImmediately
            // stops it.
            SetupEnvetAnimationTimer();

            SetupPresetSelectedTimer();

            // The title panels are built once here and reattached to new SectionPanels on each
            // SetPatchData.
            SetupTitlePanels();

            // Slider changes reach the patch unless SyncMetaParameterSlider raises this lock
            // around its own SetValue.
            m_metaParameterSliderLock = false;

            // Publishes this instance's helpers through the static hooks. Until SetPatchData has
            // created the lists, the helpers' null checks make them do nothing.
            AddMetaParameter = AddMetaParameterHelper;
            AddAutomationCurve = AddAutomationCurveHelper;
        }

        /// <summary>背景描画処理</summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Clears with BackColor so the area outside the rounded corners shows it, then fills
            // and outlines the path with the two rounded colours.
            e.Graphics.Clear(this.BackColor);

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // The path is rebuilt on every paint from the current Width and Height and disposed
            // when the using block ends.
            using (GraphicsPath fillPath = GetBackgroundGraphicsPath())
            {
                using (SolidBrush brush = new SolidBrush(m_roundedBackColor))
                {
                    e.Graphics.FillPath(brush, fillPath);
                }
                using (Pen pen = new Pen(m_roundedBackgroundEgdeColor))
                {
                    e.Graphics.DrawPath(pen, fillPath);
                }
            }
        }

        #endregion

        #region メソッド

        /// <summary>パッチデータを更新する</summary>
        /// <param name="patchName">パッチ名</param>
        /// <param name="patchDesc">パッチの説明文</param>
        /// <param name="modelSettingControl">モデルに設定パネルが存在する場合、そのコントロール、なければnull</param>
        /// <param name="metaParamList">メタパラメータ名リスト</param>
        /// <param name="automationCurves">オートメーションカーブリスト</param>
        /// <param name="editor">保存用エディタ</param>
        /// <param name="reusePresetList">プリセットリストを再利用するかのフラグ</param>
        public void SetPatchData(string patchName, string patchDesc, Control modelSettingControl,
                                  List<String> metaParamList, List<string> automationCurves,
                                  EditorBase editor, bool reusePresetList = false)
        {
            // スクロールバーの有効性の確認
            // master panel 操作中のコントロールは芳しくないので、一時的に止める
            m_masterPanel.SkipCheckScrollBarEnableInOnControlAdded = true;
            // DGV等の初期化中に高速でスクロールバーを書き換えられると死ぬので、一時的にLayout系を全部止める
            m_masterPanel.SuspendLayout();

            // Disposes the previous sections. When reusePresetList is true, it first detaches
            // m_pnlPresetList so that list instance, with its rows, moves into the new preset
            // section.
            ClearControlsFromMasterPanel(reusePresetList);

            // スクロールバーの位置が非0のままだと値消えて描画が変になる(IScrollableControlで複数Controls追加すると起こる)ので、ここで戻しておく
            m_masterPanel.AutoScrollPosition = new Point(0, 0);

            // Running top edge. Each Setup*Section call adds its section's preferred height
            // through ref, so sections stack in the order they are added.
            int nextTop = 0;
            // Leaves 17 pixels (WIDTH_VERTICAL_SCROLLBAR) for the always-visible vertical bar, so
            // a 260-pixel master panel yields 243-pixel sections.
            int sectionPanelWidth = m_masterPanel.Width - WIDTH_VERTICAL_SCROLLBAR;

            //４．静的セクションパネルの追加
            List<Control> sectionPanelList = new List<Control>();

            // 読み込み元によって所有しているセクション設定が変わるため
            m_dicWorkSectionSizeConfigs = m_dicSectionSizeConfigsDics[editor];

            //A．パッチ説明
            sectionPanelList.Add(SetupPatchDescSection(sectionPanelWidth, patchName, patchDesc, ref nextTop));

            //B．インターフェース
            if (modelSettingControl != null)
            {
                // The model settings section appears only when the model supplies a control.
                // Otherwise the presets follow the description directly.
                sectionPanelList.Add(SetupModelSettingSection(sectionPanelWidth, ref nextTop, modelSettingControl));
            }

            //E.プリセットリスト
            sectionPanelList.Add(SetupPresetListSection(sectionPanelWidth, ref nextTop, reusePresetList));

            //F．メタパラメータリスト
            sectionPanelList.Add(SetupMetaParameterListSection(sectionPanelWidth, ref nextTop, metaParamList));

            //G．オートメーションカーブリスト
            sectionPanelList.Add(SetupAutomationCurveListSection(sectionPanelWidth, ref nextTop, automationCurves));

            //H．イベント情報設定
            sectionPanelList.Add(SetupEventSettingSection(sectionPanelWidth, nextTop));

            // Applies the remembered heights and collapse states before the sections join the
            // master panel, then restacks them from the first section's top.
            ApplySectionSizeConfigs(sectionPanelList);

            // Adding all sections in one AddRange keeps m_masterPanel.Controls in list order.
            // pnlSection_ContentCollaps relies on that order when it restacks.
            m_masterPanel.Controls.AddRange(sectionPanelList.ToArray());

            // Layout resumes only after every section is in place. The scroll-bar flags switched
            // off at the top of the method are then restored, and the bar state is recomputed
            // once.
            m_masterPanel.ResumeLayout();
            m_masterPanel.SkipCheckScrollBarEnableInOnControlAdded = false;
            // SetupMasterPanel starts this flag as true, so the bars are first drawn here, after
            // the first patch has been loaded.
            m_masterPanel.SkipDrawAllScrollBarParts = false;
            m_masterPanel.CheckScrollBarEnable();
            m_masterPanel.RedrawScrollBars();

            // Every section's Move event runs ctrl_Move, which calls Update so sections repaint at
            // once while being restacked.
            foreach (Control ctrl in m_masterPanel.Controls)
            {
                ctrl.Move += ctrl_Move;
            }

            // 特殊に描画処理を行う系の再描画処理を書いたイベントの登録
            SetupAroundSynthesisEventReceived();

            //プリセットリストの項目が複数選択されていた状態で項目数が減った場合に正常に動作しないバグを回避
            //プリセット情報表示更新中は非選択状態にしておく
            if (!reusePresetList)
            {
                // A newly built preset list starts with no rows selected. A reused list keeps its
                // selection.
                m_pnlPresetList.DeselectedRows();
            }
        }

        /// <summary>メタパラメータの編集ボタンの有効化切り替え</summary>
        public void UpdateMetaParameterEditEnable()
        {
            // Does nothing before the first SetPatchData, while the meta parameter list does not
            // exist yet.
            if (m_pnlMetaParameterList != null)
            {
                UpdateMetaParameterEditEnable(m_pnlMetaParameterList);
            }
        }

        /// <summary>メタパラメータとオートメーションカーブのユーティリティボタンの有効化を切り替える</summary>
        /// <param name="enable">有効にする場合はtrue</param>
        public void ChangeMetaParameterAndAutomationCurveEnable(bool enable)
        {
            // Finds the first ListingPanelUtilityPanel among the list's siblings in its
            // SectionPanel and toggles the whole button strip. Collapsing a section removes its
            // contents, so Parent is null while collapsed and nothing changes then.
            if (m_pnlAutomationCurveList.Parent != null)
            {
                foreach (Control ctrl in m_pnlAutomationCurveList.Parent.Controls)
                {
                    if (ctrl is ListingPanelUtilityPanel)
                    {
                        ctrl.Enabled = enable;
                        break;
                    }
                }
            }

            // Same lookup for the meta parameter section's button strip.
            if (m_pnlMetaParameterList.Parent != null)
            {
                foreach (Control ctrl in m_pnlMetaParameterList.Parent.Controls)
                {
                    if (ctrl is ListingPanelUtilityPanel)
                    {
                        ctrl.Enabled = enable;
                        break;
                    }
                }
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>パッチが再生開始直後の処理</summary>
        /// <param name="sender">送信元</param>
        private void Patch_ChangedPlayingState(Patch sender)
        {
            // player側のskitchで subscribe されたくないため
            if (sender.PlayFromSketchPad)
            {
                return;
            }
            // 再生中のみ処理
            if (sender.IsPlaying && !RenderAudio)
            {
                // Invoke runs the body on the thread that owns this control's handle, where the
                // event list and the timer are touched.
                this.Invoke(new MethodInvoker(() =>
                {
                    // Only events that the patch reports as activated are collected. Only they get
                    // animation counters, so synthesis events for any other name are ignored
                    // later.
                    List<string> activatableEventList = new List<string>();
                    foreach (string eventName in sender.Event_GetNames(Patch.EventType.All))
                    {
                        if (sender.Event_IsActivated(eventName))
                        {
                            activatableEventList.Add(eventName);
                        }
                    }

                    // Checked again on the UI thread. If playback has already stopped by then, no
                    // sound or animation starts.
                    if (sender.IsPlaying)
                    {
                        m_pnlEventList.PlaySound();
                        // A new dictionary on each start drops the counters of the previous run.
                        // Every entry starts at EVENT_ANIMATION_NOT_STARTED (-2), so it stays dark
                        // until its event arrives.
                        m_dicEventAnimations = new Dictionary<string, int>();
                        foreach (string activatableEvent in activatableEventList)
                        {
                            m_dicEventAnimations.Add(activatableEvent, EVENT_ANIMATION_NOT_STARTED);
                        }
                        // The interval is 1, so ticks come as often as the Forms timer delivers
                        // them.
                        m_timerEventAnimation.Start();
                    }
                }));
            }
        }

        /// <summary>パッチから合成イベントを受信した時の処理</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="name">識別名</param>
        /// <param name="extraInfo">追加情報</param>
        private void Patch_SynthesisEventReceived(Patch sender, string name, object extraInfo)
        {
            // player側のskitchで subscribe されたくないため
            if (sender.PlayFromSketchPad)
            {
                return;
            }

            this.Invoke(new MethodInvoker(() =>
            {
                // The dictionary is null until the first playback start. A matching name restarts
                // at frame 0 even if its previous flash is still running.
                if (m_dicEventAnimations != null && m_dicEventAnimations.ContainsKey(name))
                {
                    m_dicEventAnimations[name] = EVENT_ANIMATION_FRAME_START;
                }
            }));
        }

        /// <summary>イベントアニメーションタイマー処理</summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void m_timerEventAnimation_Tick(object sender, EventArgs e)
        {
            //廃棄チェック
            if (!IsHandleCreated)
            {
                // Skips ticks while the control has no window handle, because Invoke would throw
                // then.
                return;
            }
            this.Invoke(new MethodInvoker(() =>
            {
                //アニメーション値加算
                foreach (string eventName in m_dicEventAnimations.Keys.ToList())
                {
                    // Only running counters (0 and above) advance, and -1 and -2 are held. A
                    // counter set to 0 by an event reaches 30 after 30 ticks and is then switched
                    // to -1, which is off.
                    if (m_dicEventAnimations[eventName] != EVENT_ANIMATION_DISABLE &&
                        m_dicEventAnimations[eventName] != EVENT_ANIMATION_NOT_STARTED)
                    {
                        m_dicEventAnimations[eventName]++;
                    }
                    // Reaching EVENT_ANIMATION_FRAME_END (30) turns the entry off, so a flash
                    // lasts 30 ticks from its start.
                    if (m_dicEventAnimations[eventName] == EVENT_ANIMATION_FRAME_END)
                    {
                        m_dicEventAnimations[eventName] = EVENT_ANIMATION_DISABLE;
                    }
                }

                //アニメーション描画更新
                m_pnlEventList.UpdateAnimation(m_dicEventAnimations);

                // While the patch keeps playing, the timer runs even if every entry is idle. After
                // playback ends, it stops once no counter is in the middle of a flash.
                if (!Globals.Patch.IsPlaying)
                {
                    //すべて消灯で停止
                    if (m_dicEventAnimations.Values.ToList().TrueForAll((v) => v == EVENT_ANIMATION_DISABLE || v == EVENT_ANIMATION_NOT_STARTED))
                    {
                        StopAnimationImmediately();
                    }
                }
            }));
        }

        /// <summary>アニメーションを緊急停止する</summary>
        public void StopAnimationImmediately()
        {
            // Public so callers can stop the flashing and the event list's sound at once. The null
            // check lets it run before any event list exists.
            m_timerEventAnimation.Stop();

            if (m_pnlEventList != null)
            {
                m_pnlEventList.StopSound();
            }
        }

        /// <summary>プリセット選択タイマー終了時イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void m_timerPresetSelected_Tick(object sender, EventArgs e)
        {
            // One-shot behaviour: the first Tick, one system double-click interval after a start,
            // stops the timer.
            m_timerPresetSelected.Stop();
        }

        /// <summary>モデルコントロールへマウスカーソルが入った時のマウス情報利用ヒント表示イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void modelSettingControl_MouseEnter(object sender, EventArgs e)
        {
            // Shows the ModelSettings tutorial. The first callback anchors the hint at the right
            // edge, halfway down the model settings section, in screen coordinates, and returns
            // null for any other id.
            Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.ModelSettings,
                (id) =>
                {
                    if (id == TutorialManager.TutorialID.ModelSettings && m_sectionModelSetting != null)
                    {
                        // A section at (0,120) sized 243×200 gives the point (243,220) before
                        // PointToScreen converts it from the master panel's coordinates.
                        Point pnlPos = m_sectionModelSetting.Location;
                        pnlPos.X += m_sectionModelSetting.Width;
                        pnlPos.Y += m_sectionModelSetting.Height / 2;
                        return m_sectionModelSetting.Parent.PointToScreen(pnlPos);
                    }
                    return null;
                },
                (id) => { return null; },
                (id) => { return null; }, null);
        }

        /// <summary>メタパラメータ／オートメーションカーブリストのヘッダ部分へマウスカーソルが入った時のマウス情報利用ヒント表示イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlList_DataGridViewMouseEneter(PatchInfoListPanel sender)
        {
            // The meta parameter and curve tutorials are not shown at all for a ModularPatch.
            if (Globals.Patch is ModularPatch)
            {
                return;
            }

            // The tutorial id depends on which list raised the event. Both ids anchor at the right
            // middle of that list.
            Globals.TutorialManager.ShowTutorial((sender == m_pnlMetaParameterList ? TutorialManager.TutorialID.MetaParameters1 :
                                                                                     TutorialManager.TutorialID.AutomationCurves1),
                (id) =>
                {
                    if (id == TutorialManager.TutorialID.MetaParameters1 ||
                        id == TutorialManager.TutorialID.AutomationCurves1)
                    {
                        Point pnlPos = sender.Location;
                        pnlPos.X += sender.Width;
                        pnlPos.Y += sender.Height / 2;
                        return sender.Parent.PointToScreen(pnlPos);
                    }
                    return null;
                },
                (id) => { return null; },
                (id) =>
                {
                    // For the given id, MetaParameters2 maps to the main form's meta parameter
                    // button and any other id to its curve button. The list itself is the fallback
                    // when the main form returns no control.
                    IACMPControl ctrl = Globals.MainForm.GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl();
                    if (ctrl != null)
                    {
                        return id == TutorialManager.TutorialID.MetaParameters2 ? ctrl.MetaParameterButton : ctrl.AutomationCurveButton;
                    }
                    return sender;
                },
                (id) =>
                {
                    // The hint direction is Right for a WhooshPatch and Left for every other patch
                    // type.
                    return (Globals.Patch is WhooshPatch ? TutorialManager.Direction.Right : TutorialManager.Direction.Left);
                }
            );
        }
        private void pnlPresetList_DataGridViewMouseEnter(PatchInfoPresetListPanel sender)
        {
            // Presets tutorial with the same right-middle anchoring on the preset list. The other
            // two callbacks return null.
            Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.Presets,
                (id) =>
                {
                    if (id == TutorialManager.TutorialID.Presets)
                    {
                        Point pnlPos = sender.Location;
                        pnlPos.X += sender.Width;
                        pnlPos.Y += sender.Height / 2;
                        return sender.Parent.PointToScreen(pnlPos);
                    }
                    return null;
                },
                (id) => { return null; },
                (id) => { return null; }, null);
        }

        /// <summary>イベントリストのヘッダ部分へマウスカーソルが入った時のマウス情報利用ヒント表示イベント</summary>
        /// <param name="sender">送信元オブジェクト</param>
        private void pnlEventList_DataGridViewMouseEnter(PatchInfoEventListPanel sender)
        {
            // Events tutorial, anchored at the right middle of the event list in the same way.
            Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.Events,
                (id) =>
                {
                    if (id == TutorialManager.TutorialID.Events)
                    {
                        Point pnlPos = sender.Location;
                        pnlPos.X += sender.Width;
                        pnlPos.Y += sender.Height / 2;
                        return sender.Parent.PointToScreen(pnlPos);
                    }
                    return null;
                },
                (id) => { return null; },
                (id) => { return null; }, null);
        }

        #endregion
    }
}
