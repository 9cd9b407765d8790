/*
 * Shows a single-column list of item names (meta parameters or automation curves) and offers add,
 * rename, edit and remove commands through two context menus: one for the list area and one
 * attached to each row. Public methods and menu handlers change the rows and then raise events, so
 * the owner can keep patch data in step. Renames are checked in CellValueChanged, which puts back
 * the name captured when editing began if the new one is blank or a duplicate. Painting looks up
 * each name in Globals.Patch and draws a colored icon from static images that
 * CreateMetaParameterAndAutomationCurveImages must build before any row paints. OnLoad builds the
 * menus, wires the grid handlers and then adds the initial items, in that order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GameSynth;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;

namespace GameSynth.Controls {
	public partial class PatchInfoListPanel : UserControl {
		/// <summary>
		/// Raised after a single add or removal; RemoveAllItems raises it once per removed row, so
		/// handlers see the count fall one at a time.
		/// </summary>
		public event PatchInfoListPanelEventHandler ChangedNumberOfItems;
		/// <summary>
		/// Raised only through EditItem; the panel itself does nothing else for the Edit command.
		/// </summary>
		public event PatchInfoListPanelEventHandler EditingItem;
		/// <summary>
		/// Raised from SelectionChanged with the name of the selected row, and only when exactly
		/// one row is selected.
		/// </summary>
		public event PatchInfoListPanelItemEventHandler ItemSelected;
		/// <summary>
		/// Receives the name read from the row before the row is deleted.
		/// </summary>
		public event PatchInfoListPanelItemEventHandler ItemRemoved;
		/// <summary>
		/// Receives the old name (saved at edit start or by ChangeSelectedCellValue) and the new
		/// name, and only when the new name is non-blank and not used by another row.
		/// </summary>
		public event PatchInfoListPanelItemValueChangeEventHandler ItemValueChanged;
		public event PatchInfoListPanelEventHandler DataGridViewMouseEnter;
		/// <summary>
		/// Raised once for each extra list-menu item while that menu opens, with the item's text,
		/// so the owner can set its state, for example through SetExtraListContextMenuItemEnabled.
		/// </summary>
		public event PatchInfoListPanelItemEventHandler ListContextMenuOpening;
		public event PatchInfoListPanelItemEventHandler ListRowContextMenuOpening;

		/// <summary>
		/// Changes the row template, which the grid copies into rows created afterwards.
		/// </summary>
		public int ItemHeight {
			get { return m_dataGridView.RowTemplate.Height; }
			set { m_dataGridView.RowTemplate.Height = value; }
		}
		/// <summary>
		/// Back color given to the row under the mouse; leaving the cell sets it back to the
		/// panel's BackColor.
		/// </summary>
		public Color ItemHotColor { get; set; }
		/// <summary>
		/// Maps to the grid's default selection color, which CellPainting uses through
		/// PaintBackground when the row is selected.
		/// </summary>
		public Color ItemSelectedColor {
			get { return m_dataGridView.DefaultCellStyle.SelectionBackColor; }
			set { m_dataGridView.DefaultCellStyle.SelectionBackColor = value; }
		}
		public int NumberOfItems {
			get { return m_dataGridView.Rows.Count; }
		}
		/// <summary>
		/// Used as the row's back color from CellBeginEdit until CellEndEdit puts BackColor back.
		/// </summary>
		public Color ItemEditingBackColor { get; set; }
		/// <summary>
		/// These texts are both menu labels and lookup keys: the opening handlers find built-in
		/// items by comparing Text, so two items sharing a text fall into the same branch.
		/// </summary>
		public string AddContextMenuItemText { get; set; }
		public string RemoveContextMenuItemText { get; set; }
		public string RemoveAllContextMenuItemText { get; set; }
		public string RenameContextMenuItemText { get; set; }
		public string EditContextMenuItemText { get; set; }
		/// <summary>
		/// Gets no default value; only the list menu's opening handler compares against it, while
		/// the row menu checks RemoveContextMenuItemText.
		/// </summary>
		public string RemoveByDataGridViewContextMenuItemText { get; set; }

		public string CurrentSelectedItem {
			get { return m_dataGridView.CurrentCell.Value.ToString(); }
		}
		/// <summary>
		/// Set true when the right button goes down on a cell and false when either menu closes.
		/// </summary>
		public bool OpenedContextMenu { get; set; }

		/// <summary>
		/// Indexed by an item's ColorIndex and shared by every instance.
		/// </summary>
		private static Image[] m_s_metaParameterImages; // インスタンスが1つなので問題なし。
		private static Image[] m_s_automationCurveImages;

		/// <summary>
		/// Prefix for generated names such as prefix + "3"; also stripped off when AddNewItem looks
		/// for the highest number in use.
		/// </summary>
		private string m_strItemDefaultName = string.Empty;
		/// <summary>
		/// Read once by AddInitialItems during OnLoad and set to null afterwards.
		/// </summary>
		private string[] m_initialItems;
		/// <summary>
		/// Name before the current edit; CellValueChanged reports it as the old name or writes it
		/// back when the new value is rejected.
		/// </summary>
		private string m_strBeforeItemValue = string.Empty;

		/// <summary>
		/// Row to reselect after an edit ends, with -1 meaning none; set in CellEndEdit and used up
		/// by the next SelectionChanged.
		/// </summary>
		private int m_idxSelectedTargetRowAfterCellEndEdit = -1;
		private bool m_bRowSelectedAfterCellEndEdit;
		private bool m_bEndEditWithEnterKey;

		/// <summary>
		/// Picks the icon set and lookup in CellPainting, the prefix of drag data, and whether
		/// AddNewItem adds a modular parameter variation.
		/// </summary>
		private PatchInfoPanel.ItemKind m_itemKind;

		/// <summary>
		/// Extra items are tracked apart from the built-in ones, so the opening handlers raise
		/// events only for them and the enable setters search only them.
		/// </summary>
		private readonly System.Collections.Generic.List<ToolStripItem> m_listExtraDataGridViewContextMenuItem = new System.Collections.Generic.List<ToolStripItem>();
		private readonly System.Collections.Generic.List<ToolStripItem> m_listExtraDataGridViewRowContextMenuItem = new System.Collections.Generic.List<ToolStripItem>();

		/// <summary>
		/// Created in OnLoad and attached to each row one by one; rows added before it exists get
		/// no row menu.
		/// </summary>
		private NewGameSynthContextMenuStrip m_contextMenuStripForRow;

		/// <summary>
		/// Default menu texts are set after InitializeComponent but before OnLoad builds the menus,
		/// so a caller can override them in between.
		/// </summary>
		public PatchInfoListPanel(PatchInfoPanel.ItemKind itemKind, string itemDefaultName, string[] initialItems) {
			InitializeComponent();

			m_itemKind = itemKind;

			m_strItemDefaultName = itemDefaultName;
			m_initialItems = initialItems;

			AddContextMenuItemText = "Add item";
			RemoveContextMenuItemText = "Remove item";
			RemoveAllContextMenuItemText = "Remove all items";
			RenameContextMenuItemText = "Rename item";
			EditContextMenuItemText = "Edit item";

			OpenedContextMenu = false;
		}

		/// <summary>
		/// Builds one "A" and one "M" image for each palette color; slot i matches the ColorIndex
		/// that CellPainting uses to index these arrays.
		/// </summary>
		public static void CreateMetaParameterAndAutomationCurveImages() {
			m_s_automationCurveImages = new Image[GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length];
			m_s_metaParameterImages = new Image[GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length];

			for (int i = 0; i < GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE.Length; i++) {
				Color color = GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE[i];
				m_s_automationCurveImages[i] = GUIUtils.CreateColorTranslatedImage(Properties.Resources.PIP_LP_Char_A, color);
				m_s_metaParameterImages[i] = GUIUtils.CreateColorTranslatedImage(Properties.Resources.PIP_LP_Char_M, color);
			}
		}

		/// <summary>
		/// Menus are built before AddInitialItems runs so the initial rows can receive the row
		/// menu; handlers are wired first so later grid events reach them.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			this.SetupDataGridViewContextMenuStrip();
			this.SetupRowContextMenuStrip();

			m_dataGridView.NoNeedFocusWhenMouseEnter = true;
			m_dataGridView.CellMouseEnter += new DataGridViewCellEventHandler(m_dataGridView_CellMouseEnter);
			m_dataGridView.CellMouseLeave += new DataGridViewCellEventHandler(m_dataGridView_CellMouseLeave);

			m_dataGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(m_dataGridView_CellMouseDown);
			m_dataGridView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(m_dataGridView_CellMouseDoubleClick);
			m_dataGridView.CellMouseMove += new DataGridViewCellMouseEventHandler(m_dataGridView_CellMouseMove);

			m_dataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(m_dataGridView_CellBeginEdit);
			m_dataGridView.CellEndEdit += new DataGridViewCellEventHandler(m_dataGridView_CellEndEdit);
			m_dataGridView.CellValueChanged += new DataGridViewCellEventHandler(m_dataGridView_CellValueChanged);

			m_dataGridView.SelectionChanged += new EventHandler(m_dataGridView_SelectionChanged);
			m_dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(m_dataGridView_EditingControlShowing);

			m_dataGridView.KeyDown += new KeyEventHandler(m_dataGridView_KeyDown);

			m_dataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(m_dataGridView_CellPainting);

			m_dataGridView.MouseEnter += new EventHandler(m_dataGridView_MouseEnter);

			this.AddInitialItems();

			base.OnLoad(e);
		}

		/// <summary>
		/// Background, grid lines and cells take the panel color so borders vanish; mouse-leave and
		/// end-edit also put this color back on rows.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e) {
			m_dataGridView.BackgroundColor = this.BackColor;
			m_dataGridView.GridColor = this.BackColor;

			m_dataGridView.DefaultCellStyle.BackColor = this.BackColor;

			base.OnBackColorChanged(e);
		}

		protected override void OnForeColorChanged(EventArgs e) {
			m_dataGridView.ForeColor = this.ForeColor;

			base.OnForeColorChanged(e);
		}

		/// <summary>
		/// Next number is one above the highest numeric suffix after the default name: with prefix
		/// "Param" and rows "Param1", "Param3", "Foo", the maximum is 3 and the new row is
		/// "Param4". "Param" alone fails TryParse and is skipped.
		/// </summary>
		public void AddNewItem() {
			int maxNum = 0;
			if (m_dataGridView.Rows.Count != 0) {
				for (int i = 0; i < m_dataGridView.Rows.Count; i++) {
					string s = m_dataGridView[0, i].Value.ToString();
					if (s.StartsWith(m_strItemDefaultName)) {
						int n = int.MinValue;
						if (int.TryParse(s.Replace(m_strItemDefaultName, string.Empty), out n)) {
							maxNum = Math.Max(maxNum, n);
						}
					}
				}
				maxNum++;
			}

			// An empty list skips the loop and leaves 0, so the first item is numbered 1.
			if (maxNum == 0) {
				maxNum = 1;
			}

			// AddItem does not attach the row menu, so it is set here; the new row is then
			// selected, made current and scrolled into view.
			int newRowIndex = AddItem(m_strItemDefaultName + maxNum.ToString());
			m_dataGridView.Rows[newRowIndex].ContextMenuStrip = m_contextMenuStripForRow;
			m_dataGridView.Rows[newRowIndex].Selected = true;
			m_dataGridView.CurrentCell = m_dataGridView.Rows[newRowIndex].Cells[0];
			m_dataGridView.FirstDisplayedScrollingRowIndex = newRowIndex;

			if (this.ChangedNumberOfItems != null) {
				this.ChangedNumberOfItems(this);
			}

			// Runs after ChangedNumberOfItems, so a handler that registers the new name in the
			// patch has already run when the parameter is looked up by that same name.
			if (m_itemKind == PatchInfoPanel.ItemKind.MetaParameter) {
				// モジュラ音源だけ特殊なことをする場合がある。
				this.AddParameterVariationForModular(maxNum);
			}
		}

		public void EditItem() {
			if (this.EditingItem != null) {
				this.EditingItem(this);
			}
		}

		/// <summary>
		/// Acts only when exactly one row is selected; the name is read before RemoveAt so the
		/// event can still receive it.
		/// </summary>
		public void RemoveItem() {
			if (m_dataGridView.SelectedRows.Count == 1) {
				string itemValue = m_dataGridView.SelectedRows[0].Cells[0].Value.ToString();
				m_dataGridView.Rows.RemoveAt(m_dataGridView.SelectedRows[0].Index);

				if (this.ItemRemoved != null) {
					this.ItemRemoved(this, itemValue);
				}

				if (this.ChangedNumberOfItems != null) {
					this.ChangedNumberOfItems(this);
				}
			}
		}

		/// <summary>
		/// Removes row 0 as many times as there were rows at the start, raising both events after
		/// every removal.
		/// </summary>
		public void RemoveAllItems() {
			int numOfE = m_dataGridView.Rows.Count;
			for (int i = 0; i < numOfE; i++) {
				string itemValue = m_dataGridView.Rows[0].Cells[0].Value.ToString();
				m_dataGridView.Rows.RemoveAt(0);

				if (this.ItemRemoved != null) {
					this.ItemRemoved(this, itemValue);
				}

				if (this.ChangedNumberOfItems != null) {
					this.ChangedNumberOfItems(this);
				}
			}
		}

		/// <summary>
		/// Returns null unless exactly one row is selected.
		/// </summary>
		public string GetSelectedItemName() {
			if (m_dataGridView.SelectedRows.Count == 1) {
				return m_dataGridView.SelectedRows[0].Cells[0].Value.ToString();
			}
			return null;
		}

		/// <summary>
		/// Starts in-place editing with the text selected; this raises CellBeginEdit, which saves
		/// the old name.
		/// </summary>
		public void BeginEdit() {
			if (m_dataGridView.SelectedRows.Count == 1) {
				m_dataGridView.BeginEdit(true);
			}
		}

		public void DeselectedRows() {
			if (m_dataGridView.SelectedRows.Count == 1) {
				m_dataGridView.SelectedRows[0].Selected = false;
			}
		}

		public void ChangeDataGridViewEnabled(bool enable) {
			m_dataGridView.Enabled = enable;
		}

		/// <summary>
		/// The list menu exists only after OnLoad, so separators and extra items can be added only
		/// after the panel has loaded.
		/// </summary>
		public void AddSeparatorToListContextMenu() {
			m_dataGridView.ContextMenuStrip.Items.Add(new GameSynthToolStripSeparator());
		}

		public void AddSeparatorToRowContextMenu() {
			m_contextMenuStripForRow.Items.Add(new GameSynthToolStripSeparator());
		}

		/// <summary>
		/// The item is appended after the built-in commands, the menu is resized, and the item is
		/// tracked so the opening handler raises ListContextMenuOpening for it.
		/// </summary>
		public NewGameSynthToolStripMenuItem AddExtraItemToListContextMenu(string text) {
			NewGameSynthToolStripMenuItem item = GUIUtils.GetContextMenuItem(text);
			m_dataGridView.ContextMenuStrip.Items.Add(item);
			GUIUtils.AdjustmentContextMenuStripSize(m_dataGridView.ContextMenuStrip, false);
			m_listExtraDataGridViewContextMenuItem.Add(item);
			return item;
		}

		public NewGameSynthToolStripMenuItem AddExtraItemToRowContextMenu(string text) {
			NewGameSynthToolStripMenuItem item = GUIUtils.GetContextMenuItem(text);
			m_contextMenuStripForRow.Items.Add(item);
			GUIUtils.AdjustmentContextMenuStripSize(m_contextMenuStripForRow, false);
			m_listExtraDataGridViewRowContextMenuItem.Add(item);
			return item;
		}

		/// <summary>
		/// The old name is saved before the assignment, because the assignment raises
		/// CellValueChanged: renaming "Param1" to an existing "Param2" writes "Param1" back.
		/// </summary>
		public void ChangeSelectedCellValue(string value) {
			if (m_dataGridView.SelectedRows.Count == 1) {
				m_strBeforeItemValue = m_dataGridView[0, m_dataGridView.SelectedRows[0].Index].Value.ToString();
				m_dataGridView[0, m_dataGridView.SelectedRows[0].Index].Value = value;
			}
		}

		/// <summary>
		/// Changes only the first tracked item whose text matches.
		/// </summary>
		public void SetExtraListContextMenuItemEnabled(string contextMenuItemText, bool enabled) {
			foreach (ToolStripItem i in m_listExtraDataGridViewContextMenuItem) {
				if (i.Text == contextMenuItemText) {
					i.Enabled = enabled;
					break;
				}
			}
		}

		public void SetExtraListRowContextMenuItemEnabled(string contextMenuItemText, bool enabled) {
			foreach (ToolStripItem i in m_listExtraDataGridViewRowContextMenuItem) {
				if (i.Text == contextMenuItemText) {
					i.Enabled = enabled;
					break;
				}
			}
		}

		/// <summary>
		/// Uses ngscms_Opening for the list area; both menus share the Closed handler.
		/// </summary>
		private void SetupDataGridViewContextMenuStrip() {

			var toolStrip = new NewGameSynthContextMenuStrip();
			this.AddCommandsToContextMenu(toolStrip);
			toolStrip.Opening += new System.ComponentModel.CancelEventHandler(ngscms_Opening);
			toolStrip.Closed += new ToolStripDropDownClosedEventHandler(ngscms_Closed);

			m_dataGridView.ContextMenuStrip = toolStrip;
		}

		private void SetupRowContextMenuStrip() {
			m_contextMenuStripForRow = new NewGameSynthContextMenuStrip();
			this.AddCommandsToContextMenu(m_contextMenuStripForRow);
			m_contextMenuStripForRow.Opening += new System.ComponentModel.CancelEventHandler(m_contextMenuStripForRow_Opening);
			m_contextMenuStripForRow.Closed += new ToolStripDropDownClosedEventHandler(ngscms_Closed);
		}

		/// <summary>
		/// Built-in order is Rename, Edit, separator, Add, Remove, Remove all. Labels are read once
		/// here, while the opening handlers compare against the current property values, so
		/// changing a text after load breaks the match.
		/// </summary>
		private void AddCommandsToContextMenu(NewGameSynthContextMenuStrip contextMenu) {
			// Rename
			var rename_Item = GUIUtils.GetContextMenuItem(this.RenameContextMenuItemText);
			rename_Item.Click += new EventHandler(renameItem_Click);
			contextMenu.Items.Add(rename_Item);

			// Edit
			var edit_Item = GUIUtils.GetContextMenuItem(this.EditContextMenuItemText);
			edit_Item.Click += new EventHandler(editItem_Click);
			contextMenu.Items.Add(edit_Item);

			contextMenu.Items.Add(new GameSynthToolStripSeparator());

			// Add
			var add_Item = GUIUtils.GetContextMenuItem(this.AddContextMenuItemText);
			add_Item.Click += new EventHandler(addItem_Click);
			contextMenu.Items.Add(add_Item);

			// Remove
			var remove_Item = GUIUtils.GetContextMenuItem(this.RemoveContextMenuItemText);
			remove_Item.Click += new EventHandler(removeItem_Click);
			contextMenu.Items.Add(remove_Item);

			// Remove All
			var removeAll_Item = GUIUtils.GetContextMenuItem(this.RemoveAllContextMenuItemText);
			removeAll_Item.Click += new EventHandler(removeAllItems_Click);
			contextMenu.Items.Add(removeAll_Item);

			GUIUtils.AdjustmentContextMenuStripSize(contextMenu, false);
		}

		private int AddItem(string itemValue) {
			return GUIUtils.AddRow(m_dataGridView, itemValue);
		}

		/// <summary>
		/// Each initial row gets the row menu when that menu has already been created.
		/// </summary>
		private void AddInitialItems() {
			m_dataGridView.BeginUpdate(false);

			foreach (string itemValue in m_initialItems) {
				int addedRowIndex = GUIUtils.AddRow(m_dataGridView, itemValue);
				DataGridViewRow addedRow = m_dataGridView.Rows[addedRowIndex];

				if (m_contextMenuStripForRow != null) {
					addedRow.ContextMenuStrip = m_contextMenuStripForRow;
				}
			}

			m_dataGridView.EndUpdate();

			m_initialItems = null;
		}

		/// <summary>
		/// Compares the exact text of every row except the given one, so case differences do not
		/// count as duplicates.
		/// </summary>
		private bool CheckDuplicateAllOtherItems(string checkTargetItemValue, int checkTargetItemRowIndex) {
			bool bFoundSameValue = false;
			foreach (DataGridViewRow row in m_dataGridView.Rows) {
				if ((row.Index != checkTargetItemRowIndex) && (row.Cells[0].Value.ToString() == checkTargetItemValue)) {
					bFoundSameValue = true;
					break;
				}
			}
			return bFoundSameValue;
		}

		/// <summary>
		/// Adds a default variation whose color comes from the meta parameter's ColorIndex, then
		/// writes the parameter back under its name.
		/// </summary>
		private void AddParameterVariationForModular(int maxNum) {
			// モジュラ音源だけ特殊なことをする場合があるかもしれないからメソッドに切り分けておく。
			if (Globals.Patch is ModularPatch) {
				var mp = Globals.Patch.MetaParameter_Get(m_strItemDefaultName + maxNum.ToString());
				var pv = ParameterVariation.GetDefault(string.Empty);
				pv.Color = GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE[mp.ColorIndex];
				mp.Variations.Add(pv);
				Globals.Patch.MetaParameter_Set(mp.Name, mp);
			}
		}

		private void m_dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e) {
			m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = this.ItemHotColor;
		}

		private void m_dataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e) {
			m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = this.BackColor;
		}

		/// <summary>
		/// Commits any text still being typed, then selects the clicked row and makes it current so
		/// the menu commands act on it.
		/// </summary>
		private void m_dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// 右クリックを押したときに入力途中のテキストを確定する。
				m_dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
				m_dataGridView.EndEdit();

				OpenedContextMenu = true;
				m_dataGridView.Rows[e.RowIndex].Selected = true;
				m_dataGridView.CurrentCell = m_dataGridView.Rows[e.RowIndex].Cells[0];
			}
		}

		private void m_dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
			// ダブルクリックは使用しない。
		}

		/// <summary>
		/// Any mouse move with the left button held starts a drag with text "&lt;ItemKind&gt;
		/// &lt;name&gt;", for example "MetaParameter Param1".
		/// </summary>
		private void m_dataGridView_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e) {
			if ((e.Button == System.Windows.Forms.MouseButtons.Left) && (m_dataGridView.IsCurrentCellInEditMode == false)) {
				// 単純なクリックを防ぐために編集中じゃないことの確認をしている。
				this.DoDragDrop(m_itemKind.ToString() + " " + m_dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString(), DragDropEffects.All);
			}
		}

		/// <summary>
		/// Saves the name for CellValueChanged and tints the row while it is being edited.
		/// </summary>
		private void m_dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
			m_strBeforeItemValue = m_dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();

			m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = this.ItemEditingBackColor;
		}

		/// <summary>
		/// Marks the edited row for reselection and clears the saved name; during an in-place edit,
		/// CellValueChanged has already run by this point.
		/// </summary>
		private void m_dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
			m_bRowSelectedAfterCellEndEdit = true;
			m_idxSelectedTargetRowAfterCellEndEdit = e.RowIndex;

			m_dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = this.BackColor;

			m_strBeforeItemValue = string.Empty;

			m_bEndEditWithEnterKey = false;
		}

		/// <summary>
		/// Accepts only a non-null, non-blank name that no other row uses: with rows "A" and "B",
		/// renaming "B" to "A" writes "B" back and raises no event.
		/// </summary>
		private void m_dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
			var newItemValueObject = m_dataGridView[e.ColumnIndex, e.RowIndex].Value;
			if ((newItemValueObject != null) && (string.IsNullOrWhiteSpace(newItemValueObject.ToString()) == false) && !this.CheckDuplicateAllOtherItems(newItemValueObject.ToString(), e.RowIndex)) {
				if (this.ItemValueChanged != null) {
					this.ItemValueChanged(this, m_strBeforeItemValue, m_dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString());
				}
			} else {
				m_dataGridView[e.ColumnIndex, e.RowIndex].Value = m_strBeforeItemValue;
			}
		}

		/// <summary>
		/// The grid reuses its editing control, so the handler is removed before it is added to
		/// keep it attached only once.
		/// </summary>
		private void m_dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
			if (e.Control is DataGridViewTextBoxEditingControl) {
				DataGridViewTextBoxEditingControl tb = (DataGridViewTextBoxEditingControl)e.Control;
				tb.PreviewKeyDown -= new PreviewKeyDownEventHandler(dgvtbec_PreviewKeyDown);
				tb.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvtbec_PreviewKeyDown);
			}
		}

		/// <summary>
		/// After an edit, reselects the stored row; when that index is past the end, the last row
		/// is chosen instead.
		/// </summary>
		private void m_dataGridView_SelectionChanged(object sender, EventArgs e) {
			if (m_dataGridView.Rows.Count == 0) {
				return;
			}

			if (m_bRowSelectedAfterCellEndEdit && (m_idxSelectedTargetRowAfterCellEndEdit != -1)) {
				int target = m_idxSelectedTargetRowAfterCellEndEdit;
				m_bRowSelectedAfterCellEndEdit = false;
				m_idxSelectedTargetRowAfterCellEndEdit = -1;
				if (target >= m_dataGridView.Rows.Count) {
					m_dataGridView.Rows[m_dataGridView.Rows.Count - 1].Selected = true;
				} else if (target >= 0) {
					m_dataGridView.Rows[target].Selected = true;
				}
			}

			if ((this.ItemSelected != null) && (m_dataGridView.SelectedRows.Count == 1)) {
				this.ItemSelected(this, m_dataGridView.SelectedRows[0].Cells[0].Value.ToString());
			}
		}

		/// <summary>
		/// Draws the background, then a square icon as wide as the row is tall at the left, then
		/// the name. For a 150×21 cell the icon fills 0–21 and the text gets x 21, width 129. A
		/// name with no patch entry gets no icon.
		/// </summary>
		private void m_dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
			DataGridViewCell cell = m_dataGridView[e.ColumnIndex, e.RowIndex];

			e.PaintBackground(e.CellBounds, m_dataGridView.Rows[e.RowIndex].Selected);

			Rectangle cb = e.CellBounds;
			cb.X = 0;
			cb.Width = cb.Height; // セル幅じゃなくて、セルの高さを正方形のアイコン幅として使用。
			if (m_itemKind == PatchInfoPanel.ItemKind.AutomationCurve) {
				AutomationCurve ac = Globals.Patch.AutomationCurve_Get(cell.Value.ToString());
				if (ac != null) {
					e.Graphics.DrawImage(m_s_automationCurveImages[ac.ColorIndex], cb);
				}
			} else {
				MetaParameter mp = Globals.Patch.MetaParameter_Get(cell.Value.ToString());
				if (mp != null) {
					e.Graphics.DrawImage(m_s_metaParameterImages[mp.ColorIndex], cb);
				}
			}

			cb.X = cb.Height;
			cb.Width = e.CellBounds.Width - cb.Height; // セル幅を基準にアイコンの幅を差し引いた値。

			// デフォルトで使用されているセルスタイルを流用する。
			DataGridViewCellStyle cs = m_dataGridView.DefaultCellStyle;
			TextRenderer.DrawText(e.Graphics, cell.Value.ToString(), cs.Font, cb, cs.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

			// Setting Handled stops the grid from painting its default content over this.
			e.Handled = true; // ペイント完了。
		}

		private void m_dataGridView_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				e.Handled = true; // Returnキーを編集完了に使用するため。
			}
		}

		private void m_dataGridView_MouseEnter(object sender, EventArgs e) {
			if (this.DataGridViewMouseEnter != null) {
				this.DataGridViewMouseEnter(this);
			}
		}

		private void dgvtbec_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
		}

		private void renameItem_Click(object sender, EventArgs e) {
			this.BeginEdit();
		}

		private void editItem_Click(object sender, EventArgs e) {
			this.EditItem();
		}

		private void addItem_Click(object sender, EventArgs e) {
			this.AddNewItem();
		}

		private void removeItem_Click(object sender, EventArgs e) {
			this.RemoveItem();
		}

		private void removeAllItems_Click(object sender, EventArgs e) {
			this.RemoveAllItems();
		}

		/// <summary>
		/// Edit, Rename and the remove-by-list text need at least one item, Add is enabled only
		/// below 16 items, and Remove all needs more than one. Tracked extra items are passed to
		/// ListContextMenuOpening.
		/// </summary>
		private void ngscms_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			var toolStrip = sender as NewGameSynthContextMenuStrip;
			if (toolStrip != null) {
				foreach (ToolStripItem i in toolStrip.Items) {
					if (i.Text == this.EditContextMenuItemText) {
						i.Enabled = (this.NumberOfItems != 0);
					} else if (i.Text == this.RenameContextMenuItemText) {
						i.Enabled = (this.NumberOfItems != 0);
					} else if (i.Text == this.AddContextMenuItemText) {
						i.Enabled = (this.NumberOfItems < 16);
					} else if (i.Text == this.RemoveByDataGridViewContextMenuItemText) {
						i.Enabled = (this.NumberOfItems != 0);
					} else if (i.Text == this.RemoveAllContextMenuItemText) {
						i.Enabled = (this.NumberOfItems > 1);
					} else if (m_listExtraDataGridViewContextMenuItem.Contains(i) && (this.ListContextMenuOpening != null)) {
						this.ListContextMenuOpening(this, i.Text);
					}
				}
			}
		}

		/// <summary>
		/// Applies the same rules to the row menu, using RemoveContextMenuItemText, and passes
		/// tracked extra row items to ListRowContextMenuOpening.
		/// </summary>
		private void m_contextMenuStripForRow_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			var toolStrip = sender as NewGameSynthContextMenuStrip;
			if (toolStrip != null) {
				foreach (ToolStripItem i in toolStrip.Items) {
					if (i.Text == this.EditContextMenuItemText) {
						i.Enabled = (this.NumberOfItems != 0);
					} else if (i.Text == this.RenameContextMenuItemText) {
						i.Enabled = (this.NumberOfItems != 0);
					} else if (i.Text == this.AddContextMenuItemText) {
						i.Enabled = (this.NumberOfItems < 16);
					} else if (i.Text == this.RemoveContextMenuItemText) {
						i.Enabled = (this.NumberOfItems != 0);
					} else if (i.Text == this.RemoveAllContextMenuItemText) {
						i.Enabled = (this.NumberOfItems > 1);
					} else if (m_listExtraDataGridViewRowContextMenuItem.Contains(i) && (this.ListRowContextMenuOpening != null)) {
						this.ListRowContextMenuOpening(this, i.Text);
					}
				}
			}
		}

		/// <summary>
		/// Shared by both menus, so closing either one clears the flag.
		/// </summary>
		private void ngscms_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
			OpenedContextMenu = false;
		}

		public delegate void PatchInfoListPanelEventHandler(PatchInfoListPanel sender);
		public delegate void PatchInfoListPanelItemEventHandler(PatchInfoListPanel sender, string itemValue);
		public delegate void PatchInfoListPanelItemValueChangeEventHandler(PatchInfoListPanel sender, string oldItemValue, string newItemValue);
	}
}
