/*
 * Edits the curves that link one meta parameter to each parameter assigned to it. Choosing a name
 * in the combo box loads its curves into the curve panel and its variations into the
 * assigned-parameter list, and events from that list then set which curve is edited, drawn and
 * colored. When the form is first shown it creates a companion list form beside itself and passes
 * events both ways: value changes go to the curve panel and back, while slider and play events are
 * raised again as this form's own events. The current curve is saved after every node edit, after
 * each load and on closing, and the IsPlaying setter turns the editing buttons off during
 * playback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Xml;
using System.IO;

using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Data;
using GameSynth.Data.Patches.Modular;


namespace GameSynth
{
	/// <summary>メタパラメーターの編集等。</summary>
	public partial class MetaParameterEditForm : GameSynthFormBase
	{
		#region ========== デリゲート ==========

		/// <summary>メタパラメータのランダムレンジが変更された時に発生するイベント</summary>
		public delegate void MetaParameterEditFomrEventHandler(MetaParameterEditForm sender);
		/// <summary>演奏状態が変更された時に発生するイベント</summary>
		public delegate void PlaybackEventHandler(bool enable);

		#endregion


		#region ========== イベント ==========

		/// <summary>
		/// Raised with this form as sender whenever the list form reports a random-range slider
		/// change; nothing happens if no handler is attached.
		/// </summary>
		public event MetaParameterEditFomrEventHandler RandomRangeSliderValueChanged;
		public event MetaParameterEditFomrEventHandler PlayButtonClicked;

		#endregion



		#region ========== 外部公開プロパティ ==========

		/// <summary>テスト用フォーム。</summary>
		public MetaParameterListForm ListForm
		{
			get
			{
				return m_listForm;
			}
		}

		/// <summary>
		/// The setter stores the playback state on the curve panel and gives the graph, load and
		/// save buttons the opposite enabled state; Invoke moves that work onto the form's UI
		/// thread when the setter is called from another thread.
		/// </summary>
		public bool IsPlaying
		{
			get
			{
				return m_pnlCurveDrawer.IsPlaying;
			}
			set
			{
				m_pnlCurveDrawer.IsPlaying = value;

				if (InvokeRequired)
				{
					PlaybackEventHandler method = new PlaybackEventHandler(EnableUtilityButtons);
					Invoke(method, new object[] { !value });
				}
				else
				{
					EnableUtilityButtons(!value);
				}
			}
		}

		#endregion




		#region ========== 変数 ==========

		/// <summary>テスト用フォーム。</summary>
		private MetaParameterListForm m_listForm;

		/// <summary>
		/// Name of the meta parameter whose curves are loaded; the index-change handler compares
		/// against it so that selecting the same name again does not reload anything.
		/// </summary>
		private string m_currentMetaParameter = string.Empty;

		/// <summary>
		/// Static, so the last folder used by either the load or the save dialog is shared by every
		/// instance of this form; it starts at the user's Personal folder.
		/// </summary>
		private static string m_s_initialDirecty = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		#endregion




		#region ========== メソッド ==========

		/// <summary>コンストラクタ。</summary>
		/// <param name="metaParameters">初期選択肢に指定するメタパラメーターの名前。</param>
		public MetaParameterEditForm(string[] metaParameters)
		{
			InitializeComponent();

			this.DoubleBuffered = true;
			this.DrawSpecialIcon = false;
			this.SetStyle(ControlStyles.ResizeRedraw, true);

			this.m_caption = "Meta parameter editor";

			this.m_listAssignedParameters.ParameterItemSelected     += new MetaParameterAssignedParameterList.ParameterItemSelecedEventHandler(m_listAssignedParameters_ParameterItemSelected);
			this.m_listAssignedParameters.ParameterCheckedChanged   += new MetaParameterAssignedParameterList.ParameterCheckedChangedEventHandler(m_listAssignedParameters_ParameterCheckedChanged);
			this.m_listAssignedParameters.ParameterColorChanged     += new MetaParameterAssignedParameterList.ParameterColorChangedEventHandler(m_listAssignedParameters_ParameterColorChanged);

			this.m_cmbMetaParameter.IndexChanged += new GameSynthComboBox.IndexChangeEventHandler(m_cmbMetaParameter_IndexChanged);
			// The event handler is attached before the items and index are set, so any index
			// change raised here already reaches it.
			this.m_cmbMetaParameter.Items.AddRange(Globals.Patch.MetaParameter_GetNames().ToArray());
			
			// Picks the first requested name if the combo box has it, else index 0; for names
			// {"Speed","Size"} and metaParameters {"Size"} the index is 1, and with an empty array
			// the index stays 0 and the combo box is disabled.
			int index = 0;
			if (metaParameters.Length > 0 && m_cmbMetaParameter.Items.Contains(metaParameters.First()))
			{
				index = m_cmbMetaParameter.Items.IndexOf(metaParameters.First());
			}
			this.m_cmbMetaParameter.SelectedIndex = index;
			this.m_cmbMetaParameter.Enabled = (metaParameters.Length > 0);


			this.m_pnlCurveDrawer.NodeDataChanged += new MetaParameterCurvesPanel.MetaParameterCurvesPanelEventHandler(m_pnlCurveDrawer_NodeDataChanged);
			this.m_pnlCurveDrawer.MetaParameterValueChanged += new MetaParameterCurvesPanel.MetaParameterCurvesPanelEventHandler(m_pnlCurveDrawer_MetaParameterValueChanged);

			// Runs after InitializeComponent because it reads the bounds the designer code set.
			RemoveAssignedPameterListForModularPatch();
		}

		protected override void OnLoad(EventArgs e)
		{
			SetupLoadSaveButtons();
			SetupToolTip();
			SetupGraphUtilityPanel();
			base.OnLoad(e);
		}

		protected override void OnShown(EventArgs e)
		{
			// A new list form is made on each show and placed 10 px left of this form if there is
			// room, else 10 px right; with this form at X=300 and a list width of 250, 310 > 250
			// gives X=40, while at X=100 it goes to Right+10.
			m_listForm = new MetaParameterListForm();

			if (this.Location.X + 10 > m_listForm.Width)
			{
				m_listForm.Location = new Point(this.Location.X - m_listForm.Width - 10, this.Location.Y);
			}
			else
			{
				m_listForm.Location = new Point(this.Right + 10, this.Location.Y);
			}

			m_listForm.VisibleChanged += new EventHandler(m_listForm_VisibleChanged);
			m_listForm.RandomRangeSliderValueChanged += new MetaParameterListForm.MetaParameterListFormEventHandler(m_listForm_RandomRangeSliderValueChanged);
			m_listForm.PlayButtonClicked += new MetaParameterListForm.MetaParameterListFormEventHandler(m_listForm_PlayButtonClicked);
			m_listForm.MetaParameterValueChanged += new MetaParameterListForm.MetaParameterListFormMetaParameterValueChangeEventHandler(m_listForm_MetaParameterValueChanged);

			// Show(this) makes this form the owner of the list form.
			m_listForm.Show(this);

			base.OnShown(e);
		}

		/// <summary>
		/// Passes a value set in the list form to the curve panel by meta parameter name.
		/// </summary>
		void m_listForm_MetaParameterValueChanged(MetaParameterListForm sender, string metaParameterName, float value)
		{
			this.m_pnlCurveDrawer.SetMetaParameterValue(metaParameterName, value);
		}


		protected override void OnLocationChanged(EventArgs e)
		{
			this.Refresh();
			base.OnLocationChanged(e);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The curve is saved before closing; m_listForm is only assigned in OnShown, so this
			// step relies on the form having been shown.
			m_pnlCurveDrawer.SaveCurve();
			m_listForm.Close();
			m_listForm.Dispose();
			base.OnClosing(e);
		}

		private void SetupLoadSaveButtons()
		{
			this.m_btnLoad.Click += new EventHandler(m_btnLoad_Click);
			this.m_btnSave.Click += new EventHandler(m_btnSave_Click);
		}

		private void SetupToolTip()
		{
			// Owner drawing lets m_toolTip_Draw paint the tips with the form's own colors.
			this.m_toolTip.OwnerDraw = true;
			this.m_toolTip.ForeColor = this.ForeColor;
			this.m_toolTip.BackColor = this.BackColor;
			this.m_toolTip.Draw += new DrawToolTipEventHandler(m_toolTip_Draw);

			this.m_toolTip.SetToolTip(this.m_btnSave, "Save a curve");
			this.m_toolTip.SetToolTip(this.m_btnLoad, "Load a curve");
		}

		private void SetupGraphUtilityPanel()
		{
			this.m_pnlGraphUtility.ButtonRandomClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonRandomClick);
			this.m_pnlGraphUtility.ButtonClearClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonClearClick);
			this.m_pnlGraphUtility.ButtonLeftClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonLeftClick);
			this.m_pnlGraphUtility.ButtonRightClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonRightClick);
			this.m_pnlGraphUtility.ButtonUpClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonUpClick);
			this.m_pnlGraphUtility.ButtonDownClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonDownClick);
			this.m_pnlGraphUtility.ButtonBandClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonBandClick);
			this.m_pnlGraphUtility.ButtonAlignClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonAlignClick);
			this.m_pnlGraphUtility.ButtonFlipXClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonFlipXClick);
			this.m_pnlGraphUtility.ButtonFlipYClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlGraphUtility_ButtonFlipYClick);
		}

		private void EnableUtilityButtons(bool enable)
		{
			// Each control is checked for null before its Enabled state changes.
			if (m_pnlGraphUtility != null) m_pnlGraphUtility.Enabled = enable;
			if (m_btnLoad != null) m_btnLoad.Enabled = enable;
			if (m_btnSave != null) m_btnSave.Enabled = enable;
		}

		private void RemoveAssignedPameterListForModularPatch()
		{
			// For modular patches the assigned list is hidden and the curve panel widened to the
			// left to fill its space; with the designer bounds the panel's Right is 855 and the
			// list's Left is 9, so the panel becomes Left 9, Width 846.
			if (Globals.Patch is ModularPatch)
			{
				var right = m_pnlCurveDrawer.Right;
				var left = m_listAssignedParameters.Left;

				m_pnlCurveDrawer.Left = left;
				m_pnlCurveDrawer.Width = right - left;

				m_listAssignedParameters.Visible = false;
			}
		}

		#region ========== イベントハンドラ ==========

		void m_cmbMetaParameter_IndexChanged(GameSynthComboBox sender, int index)
		{
			// Reselecting the loaded name is ignored.
			if (m_currentMetaParameter == sender.SelectedText)
			{
				return;
			}

			m_currentMetaParameter = sender.SelectedText;

			MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(sender.SelectedText);
			if (metaParameter != null)
			{
				m_pnlCurveDrawer.SetCurves(sender.SelectedText);
				m_listAssignedParameters.AddItems(metaParameter.Variations.ToArray());
			}
			else
			{
				// A name the patch does not know throws instead of leaving the panel half updated.
				throw new NullReferenceException();
			}
		}

		void m_listAssignedParameters_ParameterItemSelected(MetaParameterAssignedParameterList sender, string parameterName)
		{
			this.m_pnlCurveDrawer.SetCurrentEditCurve(parameterName);
		}

		void m_listAssignedParameters_ParameterCheckedChanged(MetaParameterAssignedParameterList sender, string parameterName, bool check)
		{
			// Checking a parameter shows its curve and makes it the edit curve; unchecking hides
			// it and leaves no edit curve.
			this.m_pnlCurveDrawer.SetParameterCurveDrawingFlag(parameterName, check);
			if (!check)
			{
				this.m_pnlCurveDrawer.SetCurrentEditCurve(string.Empty);
			}
			else
			{
				this.m_pnlCurveDrawer.SetCurrentEditCurve(parameterName);
			}
		}

		void m_listAssignedParameters_ParameterColorChanged(MetaParameterAssignedParameterList sender, string parameterName, Color color)
		{
			// The panel color changes first; the loop below then stores the color on the matching
			// variation in the patch data.
			this.m_pnlCurveDrawer.SetParameterColor(parameterName, color);
			
			MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(this.m_cmbMetaParameter.SelectedText);
			if (metaParameter != null)
			{
				try
				{
					// VoiceFXの場合
					if (Globals.Patch is VoiceFXPatch)
					{
						// Singleだとエラーが出るので、１個づつ探して変更する。
						string[] words			= parameterName.Split(new char[] { '-' });
						// VoiceFX names are read as prefix-number-type with a 1-based number;
						// "Voice-2-Pitch" gives prefix "Voice", InstanceCount 1 and ParameterName
						// "Pitch", and the first variation matching all three gets the color.
						string prefix			= words[0];
						uint instanceCount		= uint.Parse(words[1]) - 1;
						string variationType	= words[2];

						foreach (ParameterVariation variation in metaParameter.Variations)
						{
							if (variation.InstanceCount == instanceCount)
							{
								if (variation.ParameterName == variationType)
								{
									if (variation.ParameterPrefix == prefix)
									{
										variation.Color = color;
										break;
									}
								}
							}
						}
					}
					else	// VoiceFX以外の場合は、ParameterNameフィールドが名前のはずなので...
					{
						// Single throws when no variation, or more than one, has this name; that
						// exception, like a parse error in the VoiceFX branch, is caught and
						// ignored, so only the panel color changes.
						var targetVariation = metaParameter.Variations.Single((ParameterVariation pv) => { return pv.ParameterName == parameterName; });
						targetVariation.Color = color;
					}
				}
				catch
				{
				}
			}
		}

		void m_btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		void m_btnTest_Click(object sender, EventArgs e)
		{
			// Shows the list form again after it has been hidden; its VisibleChanged handler then
			// disables the Test button.
			m_listForm.Show();
		}

		void m_btnSave_Click(object sender, EventArgs e)
		{
			// Without a curve being edited, Save does nothing.
			if (m_pnlCurveDrawer.CurrentEditingCurve != null)
			{
				using (SaveFileDialog sfd = new SaveFileDialog())
				{
					sfd.Filter = "GameSynth Meta-Parameter curve files (*.gsmpcurve)|*.gsmpcurve" +
								"|GameSynth Envelope files (*.gsenv)|*.gsenv";
					sfd.FilterIndex = 0;
					sfd.Title = "Save a Meta-Parameter Curve";
					sfd.InitialDirectory = m_s_initialDirecty;
					DialogResult result = sfd.ShowDialog(this);

					if (result == DialogResult.OK)
					{
						m_s_initialDirecty = Path.GetDirectoryName(sfd.FileName);

						string extension = Path.GetExtension(sfd.FileName);

						// The format follows the chosen file's extension: .gsmpcurve writes the
						// curve as XML inside a MetaParameterCurve element, .gsenv writes only the
						// curve's point data, and any other extension writes nothing; the string
						// switch is case-sensitive.
						switch (extension)
						{
							case ".gsmpcurve":
								{
									XmlTextWriter writer = null;
									// The writer is used only when the helper reports it was
									// created.
									if (XmlUtils.CreateXmlWriterForAutomationCurveOrMetaParameter(sfd.FileName, new Version(1, 0, 0, 0), out writer))
									{
										writer.WriteStartElement("MetaParameterCurve");
										m_pnlCurveDrawer.CurrentEditingCurve.Write(ref writer);
										writer.WriteEndElement();
										XmlUtils.WriteEndSaveFileForAutomationCurveOrMetaParameter(ref writer);
									}
								}
								break;

							case ".gsenv":
								EnvelopePanel.SaveFile(sfd.FileName, m_pnlCurveDrawer.CurrentEditingCurve.Data);
								break;
							default:
								break;
						}
					}
				}
			}
		}
		
		void m_btnLoad_Click(object sender, EventArgs e)
		{
			if (m_pnlCurveDrawer.CurrentEditingCurve != null)
			{
				using (OpenFileDialog ofd = new OpenFileDialog())
				{
					ofd.Filter = "GameSynth Meta-Parameter curve files (*.gsmpcurve)|*.gsmpcurve" +
								"|GameSynth Envelope files (*.gsenv)|*.gsenv";
					ofd.FilterIndex = 0;
					ofd.Title = "Load a Meta-Parameter Curve";
					ofd.Multiselect = false;
					ofd.InitialDirectory = m_s_initialDirecty;
					DialogResult result = ofd.ShowDialog(this);

					if (result == DialogResult.OK)
					{
						m_s_initialDirecty = Path.GetDirectoryName(ofd.FileName);

						string extension = Path.GetExtension(ofd.FileName);
	
						switch (extension)
						{
							case ".gsmpcurve":
								try
								{
									XmlDocument doc = new XmlDocument();
									// With no resolver, external resources named in the file are
									// not fetched.
									doc.XmlResolver = null;
									doc.Load(ofd.FileName);

									GameSynth.Data.Curve curve = new GameSynth.Data.Curve();
									// The curve is read from the MetaParameterCurve element that
									// the save branch writes; if loading or reading fails, an
									// error box is shown and the curve is left as it was.
									curve.Read(doc.SelectSingleNode("MetaParameterCurve"));

									m_pnlCurveDrawer.SetCurveToCurrentEditingParameterCurve(curve.Data);
								}
								catch
								{
									GameSynthMessageBox.Show("Could not read the curve. Please make sure it exists and that you have access rights.", "Cannot read the curve", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
								}
								break;

							case ".gsenv":
								{
									PointF[] envs = null;
									// If LoadFile returns false, the current curve stays
									// unchanged.
									if (EnvelopePanel.LoadFile(ofd.FileName, out envs))
									{
										m_pnlCurveDrawer.SetCurveToCurrentEditingParameterCurve(envs);
									}
								}
								break;
							default:
								break;

						}
						// Saving and repainting run after every confirmed dialog, even when the
						// extension matched nothing or reading failed.
						m_pnlCurveDrawer.SaveCurve();
						m_pnlCurveDrawer.Refresh();
					}
				}
			}
		}

		void m_pnlCurveDrawer_NodeDataChanged(MetaParameterCurvesPanel sender)
		{
			// Every node edit in the panel is saved at once.
			this.m_pnlCurveDrawer.SaveCurve();
		}

		void m_pnlCurveDrawer_MetaParameterValueChanged(MetaParameterCurvesPanel sender)
		{
			// The other half of the value link: a value changed in the panel is sent to the list
			// form, while m_listForm_MetaParameterValueChanged carries changes the other way.
			this.m_listForm.UpdateMetaParameterValue(sender.MetaParameterName, sender.MetaParameterValue);
		}

		void m_listForm_VisibleChanged(object sender, EventArgs e)
		{
			// The Test button is available only while the list form is hidden.
			m_btnTest.Enabled = !m_listForm.Visible;
		}

		void m_listForm_RandomRangeSliderValueChanged(MetaParameterListForm sender)
		{
			// Re-raised with this form as sender so subscribers never need the list form itself.
			if (RandomRangeSliderValueChanged != null)
			{
				RandomRangeSliderValueChanged(this);
			}
		}

		void m_listForm_PlayButtonClicked(MetaParameterListForm sender)
		{
			if (PlayButtonClicked != null)
			{
				PlayButtonClicked(this);
			}
		}
		
		void m_toolTip_Draw(object sender, DrawToolTipEventArgs e)
		{
			// Default drawing that uses the colors set in SetupToolTip.
			e.DrawBackground();
			e.DrawBorder();
			e.DrawText();
		}

		void m_pnlGraphUtility_ButtonRandomClick(GraphUtilityPanel sender)
		{
			// A random envelope from the shared Globals.Random replaces the curve being edited.
			m_pnlCurveDrawer.SetCurveToCurrentEditingParameterCurve(EnvelopeUtils.GenerateRandomEnvelope(ref Globals.Random).ToArray());	
		}

		void m_pnlGraphUtility_ButtonClearClick(GraphUtilityPanel sender)
		{
			m_pnlCurveDrawer.RemoveNodes();
		}

		void m_pnlGraphUtility_ButtonLeftClick(GraphUtilityPanel sender)
		{
			// The four arrow buttons move nodes by the same kinds of step the panel uses for
			// keyboard moves.
			m_pnlCurveDrawer.MoveNodes(MetaParameterCurvesPanel.KeybordMoveKind.Left);
		}

		void m_pnlGraphUtility_ButtonRightClick(GraphUtilityPanel sender)
		{
			m_pnlCurveDrawer.MoveNodes(MetaParameterCurvesPanel.KeybordMoveKind.Right);
		}

		void m_pnlGraphUtility_ButtonUpClick(GraphUtilityPanel sender)
		{
			m_pnlCurveDrawer.MoveNodes(MetaParameterCurvesPanel.KeybordMoveKind.Up);
		}

		void m_pnlGraphUtility_ButtonDownClick(GraphUtilityPanel sender)
		{
			m_pnlCurveDrawer.MoveNodes(MetaParameterCurvesPanel.KeybordMoveKind.Down);
		}

		void m_pnlGraphUtility_ButtonBandClick(GraphUtilityPanel sender)
		{
			// The band button calls EvenlyNodes and the align button AlignmentNodeHeight; both act
			// on the curve panel's nodes.
			m_pnlCurveDrawer.EvenlyNodes();
		}

		void m_pnlGraphUtility_ButtonAlignClick(GraphUtilityPanel sender)
		{
			m_pnlCurveDrawer.AlignmentNodeHeight();
		}

		void m_pnlGraphUtility_ButtonFlipXClick(GraphUtilityPanel sender)
		{
			m_pnlCurveDrawer.FlipX();
		}

		void m_pnlGraphUtility_ButtonFlipYClick(GraphUtilityPanel sender)
		{
			m_pnlCurveDrawer.FlipY();
		}
		
		#endregion

		#endregion
	}
}
