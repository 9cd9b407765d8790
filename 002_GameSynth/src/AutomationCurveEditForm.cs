/*
 * Edits the automation curves of the global patch (Globals.Patch) in a dialog. Picking a curve in
 * the list puts its name in m_lblSelectedCurveName, loads its points into the envelope panel and
 * loads its duration into m_nudDuration. From then on, every node edit and every duration change
 * writes the whole curve back through UpdateAutomationCurve. The label text is the key for every
 * patch lookup and write, so it must name a real curve before any edit or file action. Loading and
 * saving pick a format by file extension. A hover indicator is driven by the panel's cursor shape
 * and drawn in the panel's DrawIndicator callback.
 */
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Data;
using GameSynth.Data.Patches.VoiceFX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using tsugi.Animation;

namespace GameSynth
{
	/// <summary>オートメーションカーブ編集フォームクラス</summary>
	public class AutomationCurveEditForm : GameSynthFormBase
	{
		#region 定数
		/// <summary>
		/// Static, so all instances of this form share it. It starts at the user's personal folder
		/// and is overwritten with the folder of each file confirmed in the load or save dialog.
		/// </summary>
		private static string m_s_lastDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		#endregion 定数

		#region メンバ
		/// <summary>最初に表示するオートメーションカーブ名</summary>
		public string FirstShownAutomaionCurveName
		{
			// Write-only, and must be set before the form loads: OnLoad reads it to fetch the
			// duration and OnShown reads it to select the list row.
			set
			{
				m_firstShownAutomationCurveName = value;
			}
		}
		private string m_firstShownAutomationCurveName = string.Empty;

		/// <summary>
		/// True while the panel cursor is the move or hand shape. m_pnlEnvelope_DrawIndicator draws
		/// nothing while it is false.
		/// </summary>
		private bool m_bDrawIndicate = false;
		/// <summary>
		/// uint.MaxValue means no target node. DrawIndicator finds the node by matching this
		/// against Node.Index, so the sentinel only draws something if a node actually carries that
		/// index.
		/// </summary>
		private uint m_idxIndicateTargetNode = uint.MaxValue;

		#endregion メンバ

		#region 構築・破棄
		/// <summary>コンストラクタ</summary>
		public AutomationCurveEditForm()
		{
			InitializeComponent();

			// Reduces flicker, because the panel and indicator are repainted often while nodes are
			// dragged.
			DoubleBuffered = true;

			// Labels get the form's back color here and again in OnBackColorChanged, so they
			// follow theme changes made after construction.
			foreach (Control ctrl in Controls)
			{
				// ラベルは背景色を合わせる
				if (ctrl is Label)
				{
					ctrl.BackColor = BackColor;
				}
			}
			if (!DesignMode)
			{
				m_pnlEnvelope.Cursor = Cursors.Default;
			}
		}
		#endregion 構築・破棄

		#region メソッド

		/// <summary>
		/// 表示ロード時のイベント
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// エンベロープ表示
			m_pnlEnvelope.GridHorizontalLineCount = 9;
			// These replace the designer's grid counts of 1 by 1 before the panel is first shown.
			m_pnlEnvelope.GridVerticalLineCount = 14;
			// Move, add and remove all hand the panel's full point array to UpdateAutomationCurve,
			// so every edit is written to the patch at once, with no separate apply step.
			m_pnlEnvelope.ChangedNodePosition += new EnvelopePanelNodeEventHandler(m_pnlEnvelope_ChangedNodePosition);
			m_pnlEnvelope.AddedNode += new EnvelopePanelNodeEventHandler(m_pnlEnvelope_AddedNode);
			m_pnlEnvelope.RemovedNode += new EnvelopePanelNodeEventHandler(m_pnlEnvelope_RemovedNode);
			m_pnlEnvelope.CursorChanged += new EventHandler(m_pnlEnvelope_CursorChanged);
			m_pnlEnvelope.DrawIndicator += new EnvelopePanelDrawingEventHandler(m_pnlEnvelope_DrawIndicator);
			m_pnlEnvelope.MouseLeave += new EventHandler(m_pnlEnvelope_MouseLeave);

			// The list's selection event is the only handler here that switches which curve the
			// form edits.
			m_listAutomationCurves.SelectedAutomationCurve += new AutomationCurveListView.AutomationCurveListViewEventHandler(m_listAutomationCurves_SelectedAutomationCurve);

			// duration
			m_nudDuration.ValueChanged += new EventHandler(m_nudDuration_ValueChanged);

			SetupEnvelopePresetContextMenu();
			SetupLoadSaveButtons();

			if (!DesignMode)
			{
				m_pnlEnvelope.Cursor = Cursors.Default;
			}
			SetupToolTip();
			// duration
			AutomationCurve aCurve = Globals.Patch.AutomationCurve_Get(m_firstShownAutomationCurveName);
			// ValueChanged is already subscribed at this point, so this assignment also runs
			// UpdateAutomationCurve with whatever name the label holds and the panel's current
			// points.
			if (aCurve != null)
			{
				m_nudDuration.Value = (decimal)aCurve.Duration;
			}
			base.OnLoad(e);

			// The utility panel handlers are attached only after base.OnLoad has run.
			SetupGraphUtilityPanel();
		}

		/// <summary>
		/// Reapplies the form color to every Label on a theme change, mirroring the constructor.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			foreach (Control ctrl in Controls)
			{
				// ラベルは背景色を合わせる
				if (ctrl is Label)
				{
					ctrl.BackColor = BackColor;
				}
			}
			base.OnBackColorChanged(e);
		}

		/// <summary>表示時のイベント</summary>
		/// <param name="e">No explanation is available.</param>
		protected override void OnShown(EventArgs e)
		{
			// Selecting the first curve waits until OnShown, by which time OnLoad has subscribed
			// the list's SelectedAutomationCurve handler.
			m_listAutomationCurves.SelectRow(m_firstShownAutomationCurveName);
			base.OnShown(e);
		}
		/// <summary>読込み＆保存ボタン</summary>
		private void SetupLoadSaveButtons()
		{
			// The file dialogs for these buttons work on the curve named by the label, not on the
			// panel's context menu file actions.
			m_btnLoad.Click += new EventHandler(m_btnLoad_Click);
			m_btnSave.Click += new EventHandler(m_btnSave_Click);
		}

		/// <summary>ツールチップ</summary>
		private void SetupToolTip()
		{
			// カスタム描画（テーマカラー変更用）
			m_tooltip.OwnerDraw = true;
			// With OwnerDraw on, m_tooltip_Draw paints the default background, border and text
			// using these colors, so the tooltip matches the form theme.
			m_tooltip.ForeColor = ForeColor;
			m_tooltip.BackColor = BackColor;
			m_tooltip.Draw += new DrawToolTipEventHandler(m_tooltip_Draw);

			m_tooltip.SetToolTip(m_btnSave, "Save a curve");
			m_tooltip.SetToolTip(m_btnLoad, "Load a curve");
		}

		/// <summary>エンベローププリセット</summary>
		private void SetupEnvelopePresetContextMenu()
		{
			// The preset menu text doubles as the preset key: item_Click passes item.Text to
			// SetPresetEnvelope, so each entry must match a name the panel recognises.
			NewGameSynthContextMenuStrip cms = new NewGameSynthContextMenuStrip();

			foreach (string t in EnvelopePanel.CONTEXT_MENU_ITEMS)
			{
				NewGameSynthToolStripMenuItem item = GUIUtils.GetContextMenuItem(t);
				item.Click += new EventHandler(item_Click);
				cms.Items.Add(item);
			}

			// 共通
			cms.Items.Add(new GameSynthToolStripSeparator());
			// These two entries call the panel's own LoadFile and SaveFile, not this form's
			// dialogs, so they bypass the last-directory tracking and the extension switch.
			NewGameSynthToolStripMenuItem itemLoad = GUIUtils.GetContextMenuItem("Load envelope");
			cms.Items.Add(itemLoad);
			itemLoad.Click += new EventHandler(itemLoad_Click);
			NewGameSynthToolStripMenuItem itemSave = GUIUtils.GetContextMenuItem("Save envelope");
			cms.Items.Add(itemSave);
			itemSave.Click += new EventHandler(itemSave_Click);

			GUIUtils.AdjustmentContextMenuStripSize(cms, true);

			m_pnlEnvelope.ContextMenuStrip = cms;
		}

		/// <summary>エンベロープにどう設定する</summary>
		private void SetupGraphUtilityPanel()
		{
			// (NEW) ユーティリティパネル
			m_pnlGraphUtility.ButtonRandomClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonRandomClick);
			m_pnlGraphUtility.ButtonClearClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonClearClick);
			m_pnlGraphUtility.ButtonUpClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonUpClick);
			m_pnlGraphUtility.ButtonDownClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonDownClick);
			m_pnlGraphUtility.ButtonLeftClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonLeftClick);
			m_pnlGraphUtility.ButtonRightClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonRightClick);
			m_pnlGraphUtility.ButtonBandClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonBandClick);
			m_pnlGraphUtility.ButtonAlignClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonAlignClick);
			m_pnlGraphUtility.ButtonFlipXClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonFlipXClick);
			m_pnlGraphUtility.ButtonFlipYClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonFlipYClick);
		}

		#region 図形オブジェクトテキスト取得

		/// <summary>インジケーターテキスト追加</summary>
		/// <param name="node">ノード</param>
		/// <param name="dicTexts">テキスト格納辞書</param>
		private void AddIndicatorTexts(EnvelopePanel.Node node, Dictionary<string, string> dicTexts)
		{
			// どのパラメータを使用しているのか
			List<string> parameters = Globals.Patch.AutomationCurve_GetParameters(m_lblSelectedCurveName.Text);

			// Every parameter driven by the selected curve gets one line. A parameter whose info
			// is not a NumberParameter is skipped.
			foreach (string param in parameters)
			{
				// 現行パッチから対象のパラメータを取得
				NumberParameter paramInfo = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(param)) as NumberParameter;
				// dicTexts already holds the key "Time", and Dictionary.Add throws on a duplicate
				// key, so a parameter named "Time" would throw here.
				if (paramInfo != null)
				{
					// 表示値は指定されている倍率で補正された値となる
					float value = AudioUtils.InnerValueToDisplayValue(node.Position.Y, paramInfo.m_scale, paramInfo.m_minValue, paramInfo.m_maxValue);
					// Banker's rounding to 2 places. For example, 0.125 becomes 0.12 and 0.135 can
					// become 0.14, before the value is formatted.
					value = (float)Math.Round((double)value, 2, MidpointRounding.ToEven);

					string text = string.Empty;

					// Float parameters show two decimals. Other types cast to int, which truncates
					// toward zero, so 3.99 shows as 3 and -2.7 shows as -2.
					if (paramInfo.m_type == NumberParameter.NumberType.Float)
					{
						text += value.ToString("0.00");
					}
					else
					{
						text += ((int)value).ToString();
					}

					// プラスで列挙
					dicTexts.Add(param, ": " + text + paramInfo.m_unit);
				}
			}
		}

		/// <summary>
		/// インジケーターにVoiceFXの時間以外の図形テキストを格納します
		/// </summary>
		/// <param name="node">ノード</param>
		/// <param name="dicTexts">インジケータのテキスト</param>
		private void AddVoiceFXIndicatorTexts(EnvelopePanel.Node node, Dictionary<string, string> dicTexts)
		{
			// Only reached for a VoiceFXPatch. Curve ownership is found by scanning every effect
			// instance's parameters rather than by asking the patch for a parameter list.
			VoiceFXPatch voiceFXPatch = Globals.Patch as VoiceFXPatch;
			if (voiceFXPatch != null)
			{
				// Instances are walked in the order of voiceFXPatch.Effects, so indicator lines
				// appear in that order after the Time line.
				foreach (VoiceFXEffectInstance oneInstance in voiceFXPatch.Effects)
				{
					foreach (Parameter parameter in oneInstance.Effect.Parameters.Values)
					{
						VoiceFXNumberParameter param = parameter as VoiceFXNumberParameter;

						if (param != null)
						{
							// A parameter matches when its AutomationCurve name equals the
							// selected curve name exactly; the comparison is case-sensitive.
							if (param.AutomationCurve == m_lblSelectedCurveName.Text)
							{
								// 表示値は指定されている倍率で補正された値となる
								float value = AudioUtils.InnerValueToDisplayValue(node.Position.Y, param.Scale, param.MinValue, param.MaxValue);
								value = (float)Math.Round((double)value, 2, MidpointRounding.ToEven);

								string text = string.Empty;

								if (param.Type == NumberParameter.NumberType.Float)
								{
									text += value.ToString("0.00");
								}
								else
								{
									text += ((int)value).ToString();
								}

								// プラスで列挙
								string key = oneInstance.Effect.Name + "-" + (oneInstance.Effect.InstanceCount + 1) + "-" + param.Name;

								// The key joins effect name, InstanceCount + 1 and parameter name,
								// e.g. "Echo-2-Mix". Two matches that build the same key make
								// Dictionary.Add throw.
								dicTexts.Add(key, ": " + text + param.Unit);
							}
						}
					}
				}
			}
		}
		#endregion 図形オブジェクトテキスト取得

		/// <summary>オートメーションカーブ更新</summary>
		private void UpdateAutomationCurve(PointF[] points)
		{
			// A new Curve is built on each call, so properties of the stored curve other than Data
			// and duration are whatever a fresh Curve holds, unless AutomationCurve_Set keeps
			// them.
			Curve aCurve = new Curve();
			aCurve.Data = points;

			// duration
			Globals.Patch.AutomationCurve_Set(m_lblSelectedCurveName.Text, aCurve, (float)m_nudDuration.Value);
		}

		#region イベントハンドラ
		/// <summary>オートメーションカーブがダブルクリック/スペースキーが押下された</summary>
		/// <param name="sender">sender</param>
		/// <param name="selectedAutomationCurveName">選択されたオートメーションカーブ名</param>
		private void m_listAutomationCurves_SelectedAutomationCurve(AutomationCurveListView sender, string selectedAutomationCurveName)
		{
			// Set first: every later lookup, save, load and write-back uses this label text as the
			// curve name. If the name is unknown, only the label changes.
			m_lblSelectedCurveName.Text = selectedAutomationCurveName;
			AutomationCurve aCurve = Globals.Patch.AutomationCurve_Get(selectedAutomationCurveName);
			if (aCurve != null)
			{
				// duration
				float length = aCurve.Duration;
				// エンベロープ更新
				m_pnlEnvelope.SetNodes(aCurve.Curve.Data);

				// ノードカラー色変更
				Color col = GUIUtils.COLORS_META_PARAMETER_AND_AUTOMATION_CURVE[aCurve.ColorIndex];

				// Line and node fill take the curve's palette color, indexed by its stored
				// ColorIndex.
				m_pnlEnvelope.LineVisual.Color = col;
				m_pnlEnvelope.NodeVisual.FillColor = col;
				// Setting Value fires ValueChanged, which writes the panel's points back under the
				// new name. It runs after SetNodes, so that write sees the panel after the new
				// curve was set.
				m_nudDuration.Value = (decimal)length;
				Refresh();
			}
		}

		/// <summary>閉じるボタンがクリックされた</summary>
		/// <param name="sender">No explanation is available.</param>
		/// <param name="e">No explanation is available.</param>
		private void m_btnClose_Click(object sender, EventArgs e)
		{
			// m_btnClose is also the form's CancelButton, so Escape closes through the same path.
			Close();
		}

		/// <summary>保存ボタンがクリックされた</summary>
		/// <param name="sender">No explanation is available.</param>
		/// <param name="e">No explanation is available.</param>
		private void m_btnSave_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = GUIUtils.GetCurveExportFileFilter();
				dialog.FilterIndex = 0;
				dialog.Title = "Save an Automation Curve";
				dialog.InitialDirectory = m_s_lastDirectory;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					// Updated only after the dialog returns OK, so a cancelled dialog keeps the
					// previous folder.
					m_s_lastDirectory = Path.GetDirectoryName(dialog.FileName);

					AutomationCurve curve = Globals.Patch.AutomationCurve_Get(m_lblSelectedCurveName.Text);

					// Lowercased so ".GSENV" and ".gsenv" take the same branch.
					string ext = Path.GetExtension(dialog.FileName).ToLower();
					switch (ext)
					{
						case ".gsacurve":
							{
								// 専用拡張子
								XmlTextWriter xmlWriter = null;
								// The curve XML is written only when the writer was created, and
								// is closed through the matching end call.
								if (XmlUtils.CreateXmlWriterForAutomationCurveOrMetaParameter(dialog.FileName, new Version(1, 0, 0, 0), out xmlWriter))
								{
									curve.Write(ref xmlWriter);
									XmlUtils.WriteEndSaveFileForAutomationCurveOrMetaParameter(ref xmlWriter);
								}
								break;
							}

						case ".gsenv":
							{
								// This format stores only the point array; duration and color are
								// not saved.
								EnvelopePanel.SaveFile(dialog.FileName, curve.Curve.Data);
								break;
							}

						// Exports the channel file built in HoudiniExportSettingForm, which lists
						// every curve name with multi-check allowed, not just the selected curve.
						case ".chan":  // chanはHoudiniAnimを使う 
						case ".clip":  // livingの使っている.clipはHoudiniAnimを使う 
							{
								using (HoudiniExportSettingForm hesForm = new HoudiniExportSettingForm())
								{
									hesForm.CurveNames = Globals.Patch.AutomationCurve_GetNames();
									hesForm.SingleCheckMode = false;

									if (hesForm.ShowDialog(this) == DialogResult.OK)
									{
										// The settings form can return OK without a channel file;
										// in that case nothing is written.
										if (hesForm.ChannelFile != null) // 出力の際にnullチェックが必要
										{
											HoudiniExporter exporter = new HoudiniExporter();
											string errorMsg = "";
											// errorMsg is filled through ref on failure and shown
											// in an error box.
											if (!exporter.ExportFile(dialog.FileName, hesForm.ChannelFile, ref errorMsg))
											{
												DialogResult resut = GameSynthMessageBox.Show(errorMsg, "Unable to export", GameSynthMessageBox.Buttons.Ok,
													GameSynthMessageBox.Types.Error);
											}
										}
									}
								}

								break;
							}
						// Any other extension writes nothing and shows no message.
						default:
							{
								break;
							}
					}
				}
			}
		}

		/// <summary>読込みボタンがクリックされた</summary>
		/// <param name="sender">No explanation is available.</param>
		/// <param name="e">No explanation is available.</param>
		private void m_btnLoad_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = GUIUtils.GetCurveImportFileFilter();
				dialog.FilterIndex = 0;
				dialog.Title = "Load an Automation Curve";
				dialog.Multiselect = false;
				dialog.InitialDirectory = m_s_lastDirectory;

				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					m_s_lastDirectory = Path.GetDirectoryName(dialog.FileName);

					string ext = Path.GetExtension(dialog.FileName).ToLower();
					switch (ext)
					{
						case ".gsacurve":
							{  // 専用拡張子
								// Any exception from loading, parsing or applying the file is
								// caught and reported with the same generic message.
								try
								{
									XmlDocument xmlDoc1 = new XmlDocument();
									// With no resolver, external DTDs or entities named in the
									// file are not fetched while parsing.
									xmlDoc1.XmlResolver = null;
									xmlDoc1.Load(dialog.FileName);
									// The file is read into the patch's existing curve object in
									// place. Name and ColorIndex are saved first and restored
									// afterwards, so a file cannot rename or recolor the curve.
									AutomationCurve loadedAutomationCurve = Globals.Patch.AutomationCurve_Get(m_lblSelectedCurveName.Text);
									string name = loadedAutomationCurve.Name;
									int indexOfColor = loadedAutomationCurve.ColorIndex;
									// Reads the root element named "AutomationCurve";
									// SelectSingleNode returns null if the file has no such
									// element.
									loadedAutomationCurve.Read(xmlDoc1.SelectSingleNode("AutomationCurve"));
									loadedAutomationCurve.Name = name;
									loadedAutomationCurve.ColorIndex = indexOfColor;
									// duration
									float length = loadedAutomationCurve.Duration;

									// The panel gets the loaded points. The duration assignment
									// below then fires ValueChanged, which writes points and
									// duration back to the patch.
									m_pnlEnvelope.SetNodes(loadedAutomationCurve.Curve.Data);

									// duration
									m_nudDuration.Value = (decimal)length;

								}
								catch
								{
									DialogResult dr = GameSynthMessageBox.Show("Could not read the curve. Please make sure it exists and that you have access rights.",
																				"Cannot read the curve",
																				GameSynthMessageBox.Buttons.Ok,
																				GameSynthMessageBox.Types.Error);
								}
								break;
							}

						case ".gsenv":
							{
								PointF[] pnts = null;
								// Only points are applied when LoadFile succeeds; the duration
								// control is left unchanged.
								if (EnvelopePanel.LoadFile(dialog.FileName, out pnts))
								{
									m_pnlEnvelope.SetNodes(pnts);
								}
								break;
							}

						// Animation formats go through AnimationCurveImportForm in
						// single-selection mode.
						case ".bvh":
						case ".fbx":
						case ".clip":
						case ".chan":
						case ".ssae":
						case ".json":
						case ".anim":
							{
								using (AnimationCurveImportForm form = new AnimationCurveImportForm())
								{
									form.LoadFile(dialog.FileName);
									form.SingleSelectionMode = true;

									if (form.ShowDialog(this) == DialogResult.OK)
									{
										// Only the first key of PointsDictionary is used.
										string name = form.PointsDictionary.Keys.ToList()[0];
										m_pnlEnvelope.SetNodes(form.PointsDictionary[name]);
										// Clamps the imported duration into the control's range of
										// 0.01 to 60 before assigning. For example, 75 becomes 60
										// and 0.001 becomes 0.01.
										m_nudDuration.Value = Math.Min(m_nudDuration.Maximum, Math.Max(m_nudDuration.Minimum, (decimal)form.Durations[name]));
									}
								}
								break;
							}

						default:
							{
								break;
							}
					}

					// 再描画
					Refresh();
				}
			}
		}

		/// <summary>ノードが移動された時のイベント</summary>
		private void m_pnlEnvelope_ChangedNodePosition(PointF[] pointArray)
		{
			// The panel supplies its whole point array, not just the moved node.
			UpdateAutomationCurve(pointArray);
		}

		/// <summary>ノードが追加された時のイベント</summary>
		private void m_pnlEnvelope_AddedNode(PointF[] pointArray)
		{
			UpdateAutomationCurve(pointArray);
		}

		/// <summary>ノードが削除された時のイベント</summary>
		private void m_pnlEnvelope_RemovedNode(PointF[] pointArray)
		{
			UpdateAutomationCurve(pointArray);
		}

		/// <summary>カーソルが変更された時のイベントです</summary>
		private void m_pnlEnvelope_CursorChanged(object sender, EventArgs e)
		{
			// インジケーターを表示する必要性があるか
			bool ind = m_bDrawIndicate;
			// The panel's cursor shape is the only signal of its mode: SizeAll while moving and
			// Hand while hovering a node.
			m_bDrawIndicate =
				m_pnlEnvelope.Cursor.Equals(Cursors.SizeAll) ||	// 移動オペレーション
				m_pnlEnvelope.Cursor.Equals(Cursors.Hand);		// インジケーター表示オペレーション
			if (m_bDrawIndicate)
			{
				// The target index is captured only when the flag turns from false to true, so
				// during a drag the indicator stays on the node that was first under the cursor.
				if (!ind)
				{
					// 変更されたときしか変更しない
					m_idxIndicateTargetNode = m_pnlEnvelope.GetUnderCursorNodeIndex();
				}
			}
			else
			{
				// Leaving both cursor shapes clears the target back to the no-node sentinel.
				m_idxIndicateTargetNode = uint.MaxValue;
			}
		}

		/// <summary>指定しているnodeに乗っているステータスを反映</summary>
		private void m_pnlEnvelope_DrawIndicator(Graphics g)
		{
			// Called by the panel while it paints, with its Graphics. Nothing is drawn unless a
			// node with the stored index exists.
			if (m_bDrawIndicate)
			{
				// 対象となるノードがないときは描画しない
				if (m_pnlEnvelope.NodeList.Exists(n => n.Index == m_idxIndicateTargetNode))
				{
					// Single throws if more than one node shares the index; Exists above only
					// rules out zero.
					EnvelopePanel.Node node = m_pnlEnvelope.NodeList.Single(n => n.Index == m_idxIndicateTargetNode);

					// 0から1の大きさにしてpatchのdurationで掛け算
					float time = (float)m_nudDuration.Value * node.Position.X;
					// Node X is normalised 0..1 and scaled by the duration. For example, 2.00 s ×
					// 0.3456 = 0.6912, which rounds to 0.691 and shows as "Time: 0.691s".
					time = (float)Math.Round(time, 3, MidpointRounding.ToEven);

					Dictionary<string, string> indicatorTexts = new Dictionary<string, string>();

					indicatorTexts.Add("Time", ": " + time.ToString("0.000")+"s");


					// VoiceFX patches find driven parameters by scanning effects; other patches
					// ask the patch which parameters use the curve.
					if (Globals.Patch is VoiceFXPatch)
					{
						AddVoiceFXIndicatorTexts(node, indicatorTexts);
					}
					else
					{
						AddIndicatorTexts(node, indicatorTexts); 
					}

					// Each entry becomes "key: value". A newline is added after every entry except
					// the last key, so the box has no trailing blank line.
					string text = string.Empty;
					foreach (KeyValuePair<string, string> kvp in indicatorTexts)
					{
						text += kvp.Key + kvp.Value;
						if (indicatorTexts.Keys.Last() != kvp.Key)
						{
							text += Environment.NewLine;
						}
					}

					Size textSize = TextRenderer.MeasureText(text, this.Font);
					Point textPos = Point.Empty;

					// Converts to panel pixels, flipping Y because value 1 is at the top. For
					// example, width 682 and X 0.5 give 341, and height 241 and Y 0.25 give about
					// 180.
					textPos.X = (int)(m_pnlEnvelope.Width * node.Position.X);
					textPos.Y = (int)(m_pnlEnvelope.Height * (1.0f - node.Position.Y));

					int pad = 10;

					// The box sits 10 px right of and below the node, and never closer than 10 px
					// to the left or top edge.
					textPos.X = Math.Max(pad, textPos.X + pad);
					textPos.Y = Math.Max(pad, textPos.Y + pad);

					Rectangle frame = new Rectangle(textPos, textSize);

					// If the box would cross the bottom or right margin, it is pulled back inside.
					// A box near the right edge therefore moves left of the node.
					if (frame.Bottom >= m_pnlEnvelope.Height - pad)
					{
						frame.Y = m_pnlEnvelope.Height - frame.Height - pad;
					}
					if (frame.Right >= m_pnlEnvelope.Width - pad)  // 横幅が広いと見切れたのでここで調整
					{
						frame.X = m_pnlEnvelope.Width - frame.Width - pad;
					}
					// Background is the form color at alpha 200, so the curve shows faintly
					// through the box.
					using (SolidBrush bru = new SolidBrush(Color.FromArgb(200, BackColor)))
					{
						g.FillRectangle(bru, frame);
					}

					TextRenderer.DrawText(g, text, this.Font, Rectangle.Ceiling(frame), Color.White, Color.Transparent, TextFormatFlags.Default);
					// The border is each form color channel plus 50, capped at 255. For example,
					// 73, 77, 80 becomes 123, 127, 130.
					using (Pen pen = new Pen(Color.FromArgb(Math.Min(255, BackColor.R + 50), Math.Min(255, BackColor.G + 50), Math.Min(255, BackColor.B + 50))))
					{
						g.DrawRectangle(pen, Rectangle.Ceiling(frame));
					}
				}
			}
		}

		/// <summary>エンベロープ表示エリアからマウスカーソルが離れた時に発生します</summary>
		private void m_pnlEnvelope_MouseLeave(object sender, EventArgs e)
		{
			// Hides the indicator but keeps m_idxIndicateTargetNode; the next cursor change
			// decides the target again.
			m_bDrawIndicate = false;
			m_pnlEnvelope.Refresh();
		}

		private void m_nudDuration_ValueChanged(object sender, EventArgs e)
		{
			// A duration change re-saves the panel's current points together with the new duration
			// under the label's name.
			UpdateAutomationCurve(m_pnlEnvelope.PointArray);
		}

		#region エンベローププリセット
		/// <summary>プリセットが選択された</summary>
		/// <param name="sender">No explanation is available.</param>
		/// <param name="e">No explanation is available.</param>
		private void item_Click(object sender, EventArgs e)
		{
			NewGameSynthToolStripMenuItem item = sender as NewGameSynthToolStripMenuItem;
			if (item != null)
			{
				// プリセットロード（asset内）
				m_pnlEnvelope.SetPresetEnvelope(item.Text);
			}
		}

		/// <summary>速度を取得を押下</summary>
		/// <param name="sender">No explanation is available.</param>
		/// <param name="e">No explanation is available.</param>
		private void itemSpeed_Click(object sender, EventArgs e)
		{
			// 速度を取得
			AutomationCurve aCurve = Globals.Patch.AutomationCurve_Get(m_lblSelectedCurveName.Text);
			// Builds a slope curve by forward differences: n points give n−1 points, each placed
			// at the left point's X. For example, (0,0), (0.5,1), (1,0) gives (0,2) and (0.5,−2).
			PointF[] points = aCurve.Curve.Data;
			if (points.Length < 3)
			{
				DialogResult dr = GameSynthMessageBox.Show("The original curve must have at least 3 points.", "Cannot get the speed curve", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
				return;
			}

			PointF[] speedCurve = new PointF[points.Length - 1];

			for (uint t = 0; t < speedCurve.Length; t++)
			{
				speedCurve[t].X = points[t].X;
				speedCurve[t].Y = (float)(points[t + 1].Y - points[t].Y) / (float)(points[t + 1].X - points[t].X);
			}

			// Copies the existing Curve, then replaces only its Data, so the copy keeps the
			// original's other settings. The result is stored with the old duration.
			Curve value = new Curve(aCurve.Curve);
			value.Data = speedCurve;
			// duration
			Globals.Patch.AutomationCurve_Set(m_lblSelectedCurveName.Text, value, aCurve.Duration);

			// The panel shows the derived curve after it is already written to the patch.
			m_pnlEnvelope.SetNodes(speedCurve);
			m_pnlEnvelope.Refresh();
		}

		/// <summary>加速度を取得を押下</summary>
		/// <param name="sender">No explanation is available.</param>
		/// <param name="e">No explanation is available.</param>
		private void itemAcceleration_Click(object sender, EventArgs e)
		{
			PointF[] points = Globals.Patch.AutomationCurve_Get(m_lblSelectedCurveName.Text).Curve.Data;
			if (points.Length < 4)
			{
				DialogResult dr = GameSynthMessageBox.Show("The original curve must have at least 4 points.", "Cannot get the speed curve", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
				return;
			}
		}

		/// <summary>ファイルから読み込み。</summary>
		/// <param name="sender">No explanation is available.</param>
		/// <param name="e">No explanation is available.</param>
		private void itemLoad_Click(object sender, EventArgs e)
		{
			m_pnlEnvelope.LoadFile();
		}

		/// <summary>ファイルに保存。</summary>
		/// <param name="sender">No explanation is available.</param>
		/// <param name="e">No explanation is available.</param>
		private void itemSave_Click(object sender, EventArgs e)
		{
			m_pnlEnvelope.SaveFile();
		}

		/// <summary>ツールチップ描画イベント</summary>
		private void m_tooltip_Draw(object sender, DrawToolTipEventArgs e)
		{
			// Paints the standard tooltip parts using the ForeColor and BackColor set in
			// SetupToolTip.
			e.DrawBackground();
			e.DrawBorder();
			e.DrawText();
		}
		#endregion エンベローププリセット

		#region (NEW) エンベロープ編集ユーティリティー
		// (NEW) ユーティリティパネル
		private void m_pnlGraphUtility_ButtonRandomClick(GraphUtilityPanel sender)
		{
			// The utility buttons call panel operations directly. Any write-back to the patch
			// depends on the panel raising its node events.
			m_pnlEnvelope.Randomize();
		}

		private void m_pnlGraphUtility_ButtonClearClick(GraphUtilityPanel sender)
		{
			// With a multi-selection, only the selected nodes are removed. With no
			// multi-selection, the single selected node is removed, or all nodes if none is
			// selected. Other selection modes do nothing.
			if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
			{
				m_pnlEnvelope.RemoveNodes(m_pnlEnvelope.MultiSelection.SelectedIndexList);
				return;
			}
			else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
			{
				if (m_pnlEnvelope.SelectedNodeIndex != uint.MaxValue)
				{
					m_pnlEnvelope.RemoveNodes(new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
					return;
				}
				m_pnlEnvelope.RemoveAllNodes();
			}
		}

		private void m_pnlGraphUtility_ButtonUpClick(GraphUtilityPanel sender)
		{
			// Up, Down, Left and Right share this pattern: shift the multi-selection, otherwise
			// the single selected node. Unlike Clear, they do nothing when no node is selected.
			if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
			{
				m_pnlEnvelope.ShiftUpNodes(m_pnlEnvelope.ShiftYPositionValue, m_pnlEnvelope.MultiSelection.SelectedIndexList);
				return;
			}
			else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None &&
				m_pnlEnvelope.SelectedNodeIndex != uint.MaxValue)
			{
				m_pnlEnvelope.ShiftUpNodes(m_pnlEnvelope.ShiftYPositionValue, new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
			}
		}

		private void m_pnlGraphUtility_ButtonDownClick(GraphUtilityPanel sender)
		{
			if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
			{
				m_pnlEnvelope.ShiftDownNodes(m_pnlEnvelope.ShiftYPositionValue, m_pnlEnvelope.MultiSelection.SelectedIndexList);
				return;
			}
			else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None &&
				m_pnlEnvelope.SelectedNodeIndex != uint.MaxValue)
			{
				m_pnlEnvelope.ShiftDownNodes(m_pnlEnvelope.ShiftYPositionValue, new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
			}
		}

		private void m_pnlGraphUtility_ButtonLeftClick(GraphUtilityPanel sender)
		{
			if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
			{
				m_pnlEnvelope.ShiftLeftNodes(m_pnlEnvelope.ShiftXPositionValue, m_pnlEnvelope.MultiSelection.SelectedIndexList);
				return;
			}
			else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None &&
				m_pnlEnvelope.SelectedNodeIndex != uint.MaxValue)
			{
				m_pnlEnvelope.ShiftLeftNodes(m_pnlEnvelope.ShiftXPositionValue, new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
			}
		}

		private void m_pnlGraphUtility_ButtonRightClick(GraphUtilityPanel sender)
		{
			if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
			{
				m_pnlEnvelope.ShiftRightNodes(m_pnlEnvelope.ShiftXPositionValue, m_pnlEnvelope.MultiSelection.SelectedIndexList);
				return;
			}
			else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None &&
				m_pnlEnvelope.SelectedNodeIndex != uint.MaxValue)
			{
				m_pnlEnvelope.ShiftRightNodes(m_pnlEnvelope.ShiftXPositionValue, new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
			}
		}

		private void m_pnlGraphUtility_ButtonBandClick(GraphUtilityPanel sender)
		{
			m_pnlEnvelope.EvenlyNodes();
		}

		private void m_pnlGraphUtility_ButtonAlignClick(GraphUtilityPanel sender)
		{
			m_pnlEnvelope.AlignmentNodeHeight();
		}

		private void m_pnlGraphUtility_ButtonFlipXClick(GraphUtilityPanel sender)
		{
			m_pnlEnvelope.FlipX();
		}

		private void m_pnlGraphUtility_ButtonFlipYClick(GraphUtilityPanel sender)
		{
			m_pnlEnvelope.FlipY();
		}
		#endregion (NEW) エンベロープ編集ユーティリティー

		#endregion イベントハンドラ

		#region 構築・破棄
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip created with it in InitializeComponent, so disposing the
			// container releases the tooltip.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion 構築・破棄

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			GameSynth.Controls.EnvelopePanel.LineVisualSettings envelopeLineVisualSettings1 = new GameSynth.Controls.EnvelopePanel.LineVisualSettings();
			GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings envelopeMultiSelectionRectangleVisualSettings1 = new GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings();
			GameSynth.Controls.EnvelopePanel.NodeVisualSettings envelopeNodeVisualSettings1 = new GameSynth.Controls.EnvelopePanel.NodeVisualSettings();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationCurveEditForm));
			this.m_lblSelectedCurveName = new System.Windows.Forms.Label();
			this.m_btnSave = new GameSynth.Controls.GameSynthButton();
			this.m_btnLoad = new GameSynth.Controls.GameSynthButton();
			this.m_pnlEnvelope = new GameSynth.Controls.EnvelopePanel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.m_listAutomationCurves = new GameSynth.Controls.Editor.AutomationCurveListView();
			this.m_btnClose = new GameSynth.Controls.GameSynthButton();
			this.m_tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.m_nudDuration = new GameSynth.Controls.GameSynthNumericUpDownV2();
			this.m_pnlGraphUtility = new GameSynth.Controls.Editor.GraphUtilityPanel();
			((System.ComponentModel.ISupportInitialize)(this.m_nudDuration)).BeginInit();
			this.SuspendLayout();
			// 
			// m_lblSelectedCurveName
			// 
			this.m_lblSelectedCurveName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblSelectedCurveName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblSelectedCurveName.ForeColor = System.Drawing.Color.White;
			this.m_lblSelectedCurveName.Location = new System.Drawing.Point(9, 30);
			this.m_lblSelectedCurveName.Margin = new System.Windows.Forms.Padding(3);
			this.m_lblSelectedCurveName.Name = "m_lblSelectedCurveName";
			this.m_lblSelectedCurveName.Size = new System.Drawing.Size(634, 26);
			this.m_lblSelectedCurveName.TabIndex = 0;
			this.m_lblSelectedCurveName.Text = "Selected Curve Name";
			this.m_lblSelectedCurveName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_btnSave
			// 
			this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnSave.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnSave.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
			this.m_btnSave.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Load_Disabled;
			this.m_btnSave.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Load_Hot;
			this.m_btnSave.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Load_Normal;
			this.m_btnSave.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Load_Pressed;
			this.m_btnSave.Image = global::GameSynth.Properties.Resources.GSBTN_Load_Normal;
			this.m_btnSave.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
			this.m_btnSave.Location = new System.Drawing.Point(675, 30);
			this.m_btnSave.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.Size = new System.Drawing.Size(26, 26);
			this.m_btnSave.TabIndex = 2;
			this.m_btnSave.Text = "gameSynthButton1";
			this.m_btnSave.UseVisualStyleBackColor = false;
			// 
			// m_btnLoad
			// 
			this.m_btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnLoad.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnLoad.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
			this.m_btnLoad.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Save_Disabled;
			this.m_btnLoad.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Save_Hot;
			this.m_btnLoad.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Save_Normal;
			this.m_btnLoad.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Save_Pressed;
			this.m_btnLoad.Image = global::GameSynth.Properties.Resources.GSBTN_Save_Normal;
			this.m_btnLoad.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
			this.m_btnLoad.Location = new System.Drawing.Point(643, 30);
			this.m_btnLoad.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.m_btnLoad.Name = "m_btnLoad";
			this.m_btnLoad.Size = new System.Drawing.Size(26, 26);
			this.m_btnLoad.TabIndex = 1;
			this.m_btnLoad.Text = "gameSynthButton1";
			this.m_btnLoad.UseVisualStyleBackColor = false;
			// 
			// m_pnlEnvelope
			// 
			this.m_pnlEnvelope.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlEnvelope.BackgroundImage = global::GameSynth.Properties.Resources.GS_WhoochPanel_Background_Tile;
			this.m_pnlEnvelope.DrawCustomBorder = true;
			this.m_pnlEnvelope.Filled = false;
			this.m_pnlEnvelope.GridHorizontalLineCount = ((uint)(1u));
			this.m_pnlEnvelope.GridVerticalLineCount = ((uint)(1u));
			envelopeLineVisualSettings1.Color = System.Drawing.Color.DeepSkyBlue;
			envelopeLineVisualSettings1.FillAlpha = 0;
			envelopeLineVisualSettings1.FillColor = System.Drawing.Color.DeepSkyBlue;
			envelopeLineVisualSettings1.Width = 0F;
			this.m_pnlEnvelope.LineVisual = envelopeLineVisualSettings1;
			this.m_pnlEnvelope.Location = new System.Drawing.Point(19, 62);
			this.m_pnlEnvelope.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			envelopeMultiSelectionRectangleVisualSettings1.EdgeColor = System.Drawing.Color.Black;
			envelopeMultiSelectionRectangleVisualSettings1.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			envelopeMultiSelectionRectangleVisualSettings1.EdgeWidth = 1F;
			envelopeMultiSelectionRectangleVisualSettings1.FillAlpha = 128;
			envelopeMultiSelectionRectangleVisualSettings1.FillColor = System.Drawing.Color.White;
			this.m_pnlEnvelope.MultiSelectionRectangleVisual = envelopeMultiSelectionRectangleVisualSettings1;
			this.m_pnlEnvelope.Name = "m_pnlEnvelope";
			this.m_pnlEnvelope.NodePositionAddValueForKeybordMove = 0.01F;
			envelopeNodeVisualSettings1.EdgeColor = System.Drawing.Color.Black;
			envelopeNodeVisualSettings1.EdgeWidth = 1F;
			envelopeNodeVisualSettings1.FillColor = System.Drawing.Color.DeepSkyBlue;
			envelopeNodeVisualSettings1.HotEdgeColor = System.Drawing.Color.Black;
			envelopeNodeVisualSettings1.HotFillColor = System.Drawing.Color.White;
			envelopeNodeVisualSettings1.MovingEdgeColor = System.Drawing.Color.Black;
			envelopeNodeVisualSettings1.MovingFillColor = System.Drawing.Color.White;
			envelopeNodeVisualSettings1.MultiSelectedEdgeColor = System.Drawing.Color.Black;
			envelopeNodeVisualSettings1.MultiSelectedFillColor = System.Drawing.Color.White;
			envelopeNodeVisualSettings1.Radius = 4F;
			this.m_pnlEnvelope.NodeVisual = envelopeNodeVisualSettings1;
			this.m_pnlEnvelope.PointArray = new System.Drawing.PointF[] {
        ((System.Drawing.PointF)(resources.GetObject("m_pnlEnvelope.PointArray"))),
        ((System.Drawing.PointF)(resources.GetObject("m_pnlEnvelope.PointArray1")))};
			this.m_pnlEnvelope.ShiftXPositionValue = 0.001F;
			this.m_pnlEnvelope.ShiftYPositionValue = 0.001F;
			this.m_pnlEnvelope.Size = new System.Drawing.Size(682, 241);
			this.m_pnlEnvelope.TabIndex = 5;
			this.m_pnlEnvelope.TabStop = false;
			this.m_pnlEnvelope.UserCanChangeNodeNum = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(6, 62);
			this.label1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(13, 14);
			this.label1.TabIndex = 3;
			this.label1.Text = "1";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(6, 296);
			this.label2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(13, 14);
			this.label2.TabIndex = 4;
			this.label2.Text = "0";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Location = new System.Drawing.Point(574, 306);
			this.label3.Margin = new System.Windows.Forms.Padding(3, 0, 0, 6);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 22);
			this.label3.TabIndex = 7;
			this.label3.Text = "Duration";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.Location = new System.Drawing.Point(688, 306);
			this.label4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 6);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(13, 22);
			this.label4.TabIndex = 9;
			this.label4.Text = "s";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_listAutomationCurves
			// 
			this.m_listAutomationCurves.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.m_listAutomationCurves.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_listAutomationCurves.ForeColor = System.Drawing.Color.White;
			this.m_listAutomationCurves.Location = new System.Drawing.Point(9, 344);
			this.m_listAutomationCurves.Name = "m_listAutomationCurves";
			this.m_listAutomationCurves.Size = new System.Drawing.Size(692, 170);
			this.m_listAutomationCurves.TabIndex = 10;
			this.m_listAutomationCurves.TabStop = false;
			// 
			// m_btnClose
			// 
			this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnClose.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnClose.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnClose.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeDisabledImage")));
			this.m_btnClose.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeHotImage")));
			this.m_btnClose.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeNomalImage")));
			this.m_btnClose.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForePressedImage")));
			this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
			this.m_btnClose.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
			this.m_btnClose.Location = new System.Drawing.Point(636, 537);
			this.m_btnClose.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(65, 19);
			this.m_btnClose.TabIndex = 11;
			this.m_btnClose.Text = "gameSynthButton1";
			this.m_btnClose.UseVisualStyleBackColor = true;
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_nudDuration
			// 
			this.m_nudDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_nudDuration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_nudDuration.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			this.m_nudDuration.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
			this.m_nudDuration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_nudDuration.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));
			this.m_nudDuration.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));
			this.m_nudDuration.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));
			this.m_nudDuration.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));
			this.m_nudDuration.DecimalPlaces = 2;
			this.m_nudDuration.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.m_nudDuration.Location = new System.Drawing.Point(628, 306);
			this.m_nudDuration.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
			this.m_nudDuration.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.m_nudDuration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.m_nudDuration.Name = "m_nudDuration";
			this.m_nudDuration.Size = new System.Drawing.Size(60, 22);
			this.m_nudDuration.TabIndex = 8;
			this.m_nudDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_nudDuration.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			// 
			// m_pnlGraphUtility
			// 
			this.m_pnlGraphUtility.AutoSize = true;
			this.m_pnlGraphUtility.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_pnlGraphUtility.ButtonAlign = true;
			this.m_pnlGraphUtility.ButtonBand = true;
			this.m_pnlGraphUtility.ButtonClear = true;
			this.m_pnlGraphUtility.ButtonDown = true;
			this.m_pnlGraphUtility.ButtonFlipX = true;
			this.m_pnlGraphUtility.ButtonFlipY = true;
			this.m_pnlGraphUtility.ButtonLeft = true;
			this.m_pnlGraphUtility.ButtonMinus = false;
			this.m_pnlGraphUtility.ButtonPlay = false;
			this.m_pnlGraphUtility.ButtonPlus = false;
			this.m_pnlGraphUtility.ButtonRandom = true;
			this.m_pnlGraphUtility.ButtonRight = true;
			this.m_pnlGraphUtility.ButtonUp = true;
			this.m_pnlGraphUtility.Location = new System.Drawing.Point(19, 306);
			this.m_pnlGraphUtility.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.m_pnlGraphUtility.Name = "m_pnlGraphUtility";
			this.m_pnlGraphUtility.Size = new System.Drawing.Size(280, 32);
			this.m_pnlGraphUtility.TabIndex = 6;
			// 
			// AutomationCurveEditForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.CancelButton = this.m_btnClose;
			this.Caption = "Automation curves";
			this.ClientSize = new System.Drawing.Size(710, 565);
			this.Controls.Add(this.m_pnlGraphUtility);
			this.Controls.Add(this.m_nudDuration);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_listAutomationCurves);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_pnlEnvelope);
			this.Controls.Add(this.m_btnLoad);
			this.Controls.Add(this.m_btnSave);
			this.Controls.Add(this.m_lblSelectedCurveName);
			this.DrawSpecialIcon = false;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutomationCurveEditForm";
			this.Padding = new System.Windows.Forms.Padding(6, 27, 6, 6);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "AutomationCurveEditForm";
			((System.ComponentModel.ISupportInitialize)(this.m_nudDuration)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Container that the tooltip is created into, so it is disposed with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Its text is the curve name used for every patch lookup. Until a row is selected it holds
		/// the designer placeholder text.
		/// </summary>
		private System.Windows.Forms.Label m_lblSelectedCurveName;
		private GameSynth.Controls.GameSynthButton m_btnSave;
		private GameSynth.Controls.GameSynthButton m_btnLoad;
		private GameSynth.Controls.EnvelopePanel m_pnlEnvelope;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private GameSynth.Controls.Editor.AutomationCurveListView m_listAutomationCurves;
		private GameSynth.Controls.GameSynthButton m_btnClose;
		private System.Windows.Forms.ToolTip m_tooltip;
		/// <summary>
		/// The designer sets two decimals, step 0.01, minimum 0.01 and maximum 60, in seconds.
		/// Every Value assignment in this form fires ValueChanged.
		/// </summary>
		private GameSynth.Controls.GameSynthNumericUpDownV2 m_nudDuration;
		private GameSynth.Controls.Editor.GraphUtilityPanel m_pnlGraphUtility;

		#endregion メソッド
	}
}
