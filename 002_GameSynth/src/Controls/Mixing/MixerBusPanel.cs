/*
 * Displays one mixer bus as a user control with a name label, an effects list, a sends list and a
 * level slider. The panel keeps no mixer data of its own. Every read or change that comes from its
 * child panels (send levels and modes, bus level, solo and mute, the list of bus names) is raised
 * again as one of its own events, tagged with this panel's bus name, and the container's return
 * value is passed back to the child. The constructor builds the controls and sets colour and name.
 * OnLoad then hooks the label, the table, the list panels and focus tracking, and creates the
 * level slider, so members that use the slider act only after load. Focus moving among the
 * children is reported as SelectedChanged. Renaming opens an inline text box over the label, and
 * the container decides whether the new name is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using GameSynth.Data.Mixing;

namespace GameSynth.Controls.Mixing
{
    public partial class MixerBusPanel : UserControl
    {
        #region - Public Delegates -

        /// <summary>
        /// Signature for SelectedChanged, which passes only the panel itself.
        /// </summary>
        public delegate void MixerBusPanelEventHandler(MixerBusPanel sender);

        #endregion

        #region - Public Events -

        /// <summary>
        /// Raised from ctrlChild_FocusChanged when a child gains or loses focus while focus is
        /// still somewhere inside this panel.
        /// </summary>
        public event MixerBusPanelEventHandler SelectedChanged;

        /// <summary>
        /// The handler's bool result decides the rename: true copies the new text into the label,
        /// false keeps the old name.
        /// </summary>
        public event MixerBusPanelBusRenameEventHandler BusRenamed;

        /// <summary>
        /// Carries the row-to-Effect dictionary built by the effects list, not just the rows.
        /// </summary>
        public event MixerBusPanelEffectRowsEventHandler EffectAdded;

        public event MixerBusPanelRowsEventHandler EffectRemoved;

        public event MixerBusPanelRowsEventHandler EffectOrderChanged;

        public event MixerBusPanelRowsEventHandler SendAdded;

        public event MixerBusPanelRowsEventHandler SendRemoved;

        /// <summary>
        /// The container returns every bus name, and this panel removes its own name before passing
        /// the list to the sends panel.
        /// </summary>
        public event MixerBusPanelGetBusNamesEventHandler GetBusNames;

        /// <summary>
        /// Queries that return a value use the container's answer directly, and with no subscriber
        /// the matching forwarding handler throws.
        /// </summary>
        public event MixerBusPanelSendLevelEventHandler GetSendLevel;

        public event MixerBusPanelSendLevelEventHandler UpdateSendLevel;

        public event MixerBusPanelSendModeEventHandler GetSendMode;

        public event MixerBusPanelSendModeEventHandler UpdateSendMode;

        /// <summary>
        /// The level and solo/mute events are keyed by BusName, taken from the label text at the
        /// time of the call.
        /// </summary>
        public event MixerBusPanelLevelEventHandler GetLevel;

        public event MixerBusPanelLevelEventHandler UpdateLevel;

        public event MixerBusPanelSoloMuteEventHandler GetSoloMuteState;

        public event MixerBusPanelSoloMuteEventHandler UpdateSoloMuteState;

        /// <summary>
        /// Gates RenameBus. The parameterless constructor leaves it false, and the bus constructor
        /// defaults it to true.
        /// </summary>
        public bool CanBusNameChanging { get; set; }

        #endregion

        #region - Private Fields -

        /// <summary>
        /// Created in OnLoad, so it is null until the control has loaded.
        /// </summary>
        private MixerBusLevelSliderPanel m_busLevelSlider;

        /// <summary>
        /// The unselected colour, kept so SetSelectedBackColor can switch back to it after showing
        /// the selection colour.
        /// </summary>
        private Color m_backColor = Color.Empty;

        #endregion

        #region - Public Properties -

        /// <summary>
        /// The label text doubles as the bus identity in every forwarded event, and it changes only
        /// when a rename is accepted.
        /// </summary>
        public string BusName { get { return m_lblBusName.Text; } }

        /// <summary>
        /// Before OnLoad creates the slider, reads return 0 and writes are dropped.
        /// </summary>
        public float LevelMeterValue
        {
            get { return (m_busLevelSlider != null) ? m_busLevelSlider.MeterValue : 0f; }

            set { if (m_busLevelSlider != null) m_busLevelSlider.MeterValue = value; }
        }

        #endregion

        #region - Constructors -

        public MixerBusPanel()
        {
            this.InitializeComponent();

            // The Disposed handler clears all public events.
            this.Disposed += new EventHandler(MixerBusPanel_Disposed);
        }

        /// <summary>
        /// Only bus.Name is read here. Effects and sends are loaded separately through
        /// SetExsitBusData.
        /// </summary>
        public MixerBusPanel(Bus bus, Color backColor, bool canBusNameChanging = true)
            : this()
        {
            // Passing selected=false sets BackColor to backColor, and OnBackColorChanged passes
            // the colour on to the label and lists.
            this.ChangeBackColor(backColor, false);

            m_lblBusName.Text = bus.Name;
            this.CanBusNameChanging = canBusNameChanging;
        }

        /// <summary>
        /// Wiring happens here rather than in the constructor, so hooks and the slider exist only
        /// once the control loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.SetupLabel();
            this.SetupTableLayoutPanel();
            this.SetupListPanels();

            // This loop covers only the direct children, the label and the table. The table's own
            // children are hooked in SetupTableLayoutPanel.
            foreach (Control ctrl in this.Controls)
            {
                ctrl.GotFocus += new EventHandler(ctrlChild_FocusChanged);
                ctrl.LostFocus += new EventHandler(ctrlChild_FocusChanged);
            }

            // 레벨 슬라이더 등록
            m_busLevelSlider = new MixerBusLevelSliderPanel(m_pnlLevelSlider);

            // Each slider callback is forwarded to this panel's matching public event with the bus
            // name added.
            m_busLevelSlider.GetLevel += new MixerBusLevelSliderPanel.LevelEventHandler(m_busLevelSlider_GetLevel);
            m_busLevelSlider.UpdateLevel += new MixerBusLevelSliderPanel.LevelEventHandler(m_busLevelSlider_UpdateLevel);
            m_busLevelSlider.GetSoloMuteState += new MixerBusLevelSliderPanel.SoloMuteEventHandler(m_busLevelSlider_GetSoloMuteState);
            m_busLevelSlider.UpdateSoloMuteState += new MixerBusLevelSliderPanel.SoloMuteEventHandler(m_busLevelSlider_UpdateSoloMuteState);

            base.OnLoad(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // The label gets a shade derived from the panel colour through
            // GUIUtils.GetColorFromColor with factor 0.9, so it stands out from the lists, which
            // take the colour unchanged.
            m_lblBusName.BackColor = GUIUtils.GetColorFromColor(this.BackColor, 0.9f);
            m_listEffects.BackColor = this.BackColor;
            m_listSends.BackColor = this.BackColor;

            base.OnBackColorChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Takes focus when the panel's own surface is clicked, so a click there moves focus
            // into this bus.
            this.Focus();

            base.OnMouseDown(e);
        }

        #endregion

        #region - Public Methods -

        /// <summary>
        /// Non-null only while an inline rename box exists.
        /// </summary>
        TextBox m_txtBusName = null;
        /// <summary>
        /// Builds a borderless TextBox matching the label's font, size and text, with a slightly
        /// different shade (factor 0.95), and adds it at (0,0) inside the label so it covers the
        /// name. Enter in the box commits the name through m_txtBusName_KeyDown, and losing focus
        /// removes the box without applying the text.
        /// </summary>
        public void RenameBus()
        {
            if (this.CanBusNameChanging)
            {
                m_txtBusName = new TextBox();
                m_txtBusName.BorderStyle = BorderStyle.None;
                m_txtBusName.Font = m_lblBusName.Font;
                m_txtBusName.ForeColor = m_lblBusName.ForeColor;
                m_txtBusName.BackColor = GUIUtils.GetColorFromColor(m_lblBusName.BackColor, 0.95f);
                m_txtBusName.Size = m_lblBusName.Size;
                m_txtBusName.Location = new Point(0, 0);
                m_txtBusName.Text = m_lblBusName.Text;
                m_txtBusName.LostFocus += new EventHandler(m_txtBusName_LostFocus);
                m_txtBusName.KeyDown += new KeyEventHandler(m_txtBusName_KeyDown);

                m_lblBusName.Controls.Add(m_txtBusName);
                m_txtBusName.Focus();
            }
        }

        /// <summary>
        /// Stores the base colour first, because SetSelectedBackColor reads m_backColor when
        /// deselecting.
        /// </summary>
        public void ChangeBackColor(Color backColor, bool selected)
        {
            m_backColor = backColor;

            this.SetSelectedBackColor(selected);
        }

        public void SetSelectedBackColor(bool selected)
        {
            // The selected colour comes from MixerForm.SelectedBackColor, shared by every bus
            // panel.
            this.BackColor = selected ? MixerForm.SelectedBackColor : m_backColor;
        }

        /// <summary>
        /// Adds the bus's existing effects and sends to the two lists as preset rows, and leaves
        /// the name alone.
        /// </summary>
        public void SetExsitBusData(Bus bus)
        {
            m_listEffects.AddPresetRows(bus.Effects.ToArray());
            m_listSends.AddPresetRows(bus.Sends.ToArray());
        }

        public void HideSendsList()
        {
            m_listSends.Visible = false;
        }

        /// <summary>
        /// Lets send rows that point at a renamed bus show its new name.
        /// </summary>
        public void UpdateSendDestinationBusNames(string oldBusName, string newBusName)
        {
            m_listSends.UpdateSendDestinationBusNames(oldBusName, newBusName);
        }

        /// <summary>
        /// Uses the slider created in OnLoad, so it must be called after the control has loaded.
        /// </summary>
        public void HideMuteButton()
        {
            m_busLevelSlider.HideMuteButton = true;
        }

        #endregion

        #region - Internal Resource -

        /// <summary>
        /// A Label cannot normally take focus. Reflection turns on TabStop and the Selectable,
        /// StandardClick and StandardDoubleClick styles so the label can be focused, get key events
        /// and raise DoubleClick. If a lookup returns null, that step is skipped.
        /// </summary>
        private void SetupLabel()
        {
            System.Reflection.PropertyInfo propTabStop = typeof(Label).GetProperty("TabStop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (propTabStop != null)
            {
                propTabStop.SetValue(m_lblBusName, true, null);
            }

            System.Reflection.MethodInfo methodSetStyle = typeof(Label).GetMethod("SetStyle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            if (methodSetStyle != null)
            {
                methodSetStyle.Invoke(m_lblBusName, new object[] { ControlStyles.StandardClick | ControlStyles.Selectable | ControlStyles.StandardDoubleClick, true });
            }

            // These hooks draw a dotted focus outline, take focus on click, repaint on focus
            // change and start a rename from the keyboard or a double-click.
            m_lblBusName.Paint += new PaintEventHandler(m_lblBusName_Paint);
            m_lblBusName.MouseDown += new MouseEventHandler(m_lblBusName_MouseDown);
            m_lblBusName.GotFocus += new EventHandler(m_lblBusName_GotFocus);
            m_lblBusName.LostFocus += new EventHandler(m_lblBusName_LostFocus);
            m_lblBusName.PreviewKeyDown += new PreviewKeyDownEventHandler(m_lblBusName_PreviewKeyDown);
            m_lblBusName.DoubleClick += new EventHandler(m_lblBusName_DoubleClick);
        }

        private void SetupTableLayoutPanel()
        {
            // ControlAdded gives focus tracking to controls added to the table later, and clicking
            // an empty area of the table focuses the panel.
            m_lpContents.ControlAdded += new ControlEventHandler(m_lpContents_ControlAdded);
            m_lpContents.MouseDown += new MouseEventHandler(m_lpContents_MouseDown);

            foreach (Control ctrl in m_lpContents.Controls)
            {
                ctrl.GotFocus += new EventHandler(ctrlChild_FocusChanged);
                ctrl.LostFocus += new EventHandler(ctrlChild_FocusChanged);
            }
        }

        /// <summary>
        /// Routes every list event to this panel's handlers, which raise the matching public events
        /// for the container.
        /// </summary>
        private void SetupListPanels()
        {
            // Effects 리스트 패널 등록
            m_listEffects.RowsAdded += new MixerListPanelBase.MixerListPanelBaseRowsEventHandler(m_listEffects_RowsAdded);
            m_listEffects.RowsRemoved += new MixerListPanelBase.MixerListPanelBaseRowsEventHandler(m_listEffects_RowsRemoved);
            m_listEffects.RowsOrderChanged += new MixerListPanelBase.MixerListPanelBaseRowsEventHandler(m_listEffects_RowsOrderChanged);

            // Sends 리스트 패널 등록
            m_listSends.RowsAdded += new MixerListPanelBase.MixerListPanelBaseRowsEventHandler(m_listSends_RowsAdded);
            m_listSends.RowsRemoved += new MixerListPanelBase.MixerListPanelBaseRowsEventHandler(m_listSends_RowsRemoved);
            m_listSends.GetBusNames += new MixerSendsPanel.MixerSendsPanelGetBusNamesEventHandler(m_listSends_GetBusNames);
            m_listSends.GetSendLevel += new MixerSendsPanel.MixerSendsPanelSendLevelEventHandler(m_listSends_GetSendLevel);
            m_listSends.UpdateSendLevel += new MixerSendsPanel.MixerSendsPanelSendLevelEventHandler(m_listSends_UpdateSendLevel);
            m_listSends.GetSendMode += new MixerSendsPanel.MixerSendsPanelSendModeEventHandler(m_listSends_GetSendMode);
            m_listSends.UpdateSendMode += new MixerSendsPanel.MixerSendsPanelSendModeEventHandler(m_listSends_UpdateSendMode);
        }

        /// <summary>
        /// Drops all subscribers when the panel is disposed, so the panel no longer holds
        /// references to the container's handlers.
        /// </summary>
        private void MixerBusPanel_Disposed(object sender, EventArgs e)
        {
            this.SelectedChanged = null;
            this.BusRenamed = null;
            this.EffectAdded = null;
            this.EffectRemoved = null;
            this.EffectOrderChanged = null;
            this.SendAdded = null;
            this.SendRemoved = null;
            this.GetBusNames = null;
            this.GetSendLevel = null;
            this.UpdateSendLevel = null;
            this.GetSendMode = null;
            this.UpdateSendMode = null;
            this.GetLevel = null;
            this.UpdateLevel = null;
            this.GetSoloMuteState = null;
            this.UpdateSoloMuteState = null;
        }

        #endregion

        #region - Events -

        #region - Bus -

        /// <summary>
        /// Holds the current label text and the text typed into the rename box.
        /// </summary>
        public class BusRenameEventArgs : EventArgs
        {
            public string OldBusName { get; private set; }
            public string NewBusName { get; private set; }

            public BusRenameEventArgs(string oldName, string newName)
            {
                this.OldBusName = oldName;
                this.NewBusName = newName;
            }
        }

        /// <summary>
        /// Maps each new effect row to its Effect, as received from the effects list.
        /// </summary>
        public class BusEffectRowsEventArgs : EventArgs
        {
            public Dictionary<DataGridViewRow, Effect> RowMixEffectTypeDictionary { get; private set; }

            public BusEffectRowsEventArgs(Dictionary<DataGridViewRow, Effect> dicRowEffectTypes)
            {
                this.RowMixEffectTypeDictionary = dicRowEffectTypes;
            }
        }

        public class BusRowsEventArgs : EventArgs
        {
            public DataGridViewRow[] Rows { get; private set; }

            public BusRowsEventArgs(DataGridViewRow[] rows)
            {
                this.Rows = rows;
            }
        }

        /// <summary>
        /// Names the bus that owns the send and the destination bus, which together identify the
        /// send.
        /// </summary>
        public class BusSendEventArgs : EventArgs
        {
            public string BusName { get; private set; }
            public string DestinationBusName { get; private set; }

            public BusSendEventArgs(string busName, string destBusName)
            {
                this.BusName = busName;
                this.DestinationBusName = destBusName;
            }
        }

        /// <summary>
        /// Adds the requested level to the send identity.
        /// </summary>
        public class BusUpdateSendLevelEventArgs : BusSendEventArgs
        {
            public float Level { get; private set; }

            public BusUpdateSendLevelEventArgs(string busName, string destBusName, float level)
                : base(busName, destBusName)
            {
                this.Level = level;
            }
        }

        /// <summary>
        /// Adds the requested Send.Modes value to the send identity.
        /// </summary>
        public class BusUpdateSendModeEventArgs : BusSendEventArgs
        {
            public Send.Modes Mode { get; private set; }

            public BusUpdateSendModeEventArgs(string busName, string destBusName, Send.Modes mode)
                : base(busName, destBusName)
            {
                this.Mode = mode;
            }
        }

        public class BusLevelEventArgs : EventArgs
        {
            public string BusName { get; private set; }

            public BusLevelEventArgs(string busName)
            {
                this.BusName = busName;
            }
        }

        public class BusUpdateLevelEventArgs : BusLevelEventArgs
        {
            public float Level { get; private set; }

            public BusUpdateLevelEventArgs(string busName, float level)
                : base(busName)
            {
                this.Level = level;
            }
        }

        /// <summary>
        /// Tells which slider button, solo or mute, the query or change is about.
        /// </summary>
        public class BusSoloMuteEventArgs : EventArgs
        {
            public MixerBusLevelSliderPanel.Buttons Button { get; private set; }

            public BusSoloMuteEventArgs(MixerBusLevelSliderPanel.Buttons button)
            {
                this.Button = button;
            }
        }


        /// <summary>
        /// Returning true accepts the new name, and false leaves the label unchanged.
        /// </summary>
        public delegate bool MixerBusPanelBusRenameEventHandler(MixerBusPanel sender, BusRenameEventArgs e);

        public delegate void MixerBusPanelRowsEventHandler(MixerBusPanel sender, BusRowsEventArgs e);

        public delegate void MixerBusPanelEffectRowsEventHandler(MixerBusPanel sender, BusEffectRowsEventArgs e);

        /// <summary>
        /// The returned array must not be null, because m_listSends_GetBusNames calls ToList on it.
        /// </summary>
        public delegate string[] MixerBusPanelGetBusNamesEventHandler(MixerBusPanel sender);

        public delegate float MixerBusPanelSendLevelEventHandler(MixerBusPanel sender, BusSendEventArgs e);

        public delegate Send.Modes MixerBusPanelSendModeEventHandler(MixerBusPanel sender, BusSendEventArgs e);

        public delegate float MixerBusPanelLevelEventHandler(MixerBusPanel sender, BusLevelEventArgs e);

        public delegate bool MixerBusPanelSoloMuteEventHandler(MixerBusPanel sender, BusSoloMuteEventArgs e);

        #endregion -

        #region - Event Handler -

        /// <summary>
        /// Draws the dotted outline only while the label has focus. The width and height are
        /// reduced by 1 so the right and bottom edges fall inside the label: a 100x14 label gets a
        /// rectangle from (0,0) to (99,13).
        /// </summary>
        private void m_lblBusName_Paint(object sender, PaintEventArgs e)
        {
            if (m_lblBusName.Focused)
            {
                using (Pen p = new Pen(Brushes.White, 1.0f))
                {
                    p.DashStyle = DashStyle.Dot;
                    e.Graphics.DrawRectangle(p, 0, 0, m_lblBusName.Width - 1, m_lblBusName.Height - 1);
                }
            }
        }

        private void m_lblBusName_MouseDown(object sender, MouseEventArgs e)
        {
            // Focuses the label on click so the outline appears and keys reach PreviewKeyDown.
            m_lblBusName.Focus();
            m_lblBusName.Focus();
        }

        /// <summary>
        /// Reports selection only while focus is still inside this panel, so a LostFocus raised
        /// when focus leaves the bus entirely does not report it as selected.
        /// </summary>
        private void ctrlChild_FocusChanged(object sender, EventArgs e)
        {
            // Bus 관련 패널들이 포커스가 바뀌는 경우 컨테이너 폼에 알림
            if (this.ContainsFocus && this.SelectedChanged != null)
            {
                this.SelectedChanged(this);
            }
        }

        private void m_lblBusName_GotFocus(object sender, EventArgs e)
        {
            // Refresh repaints at once, so the dotted outline appears or disappears with focus.
            m_lblBusName.Refresh();
        }

        private void m_lblBusName_LostFocus(object sender, EventArgs e)
        {
            m_lblBusName.Refresh();
        }

        /// <summary>
        /// Return or Space on the focused label starts a rename, as a double-click does. IsInputKey
        /// marks the key as input for the label rather than a dialog key.
        /// </summary>
        private void m_lblBusName_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
            {
                this.m_lblBusName_DoubleClick(m_lblBusName, EventArgs.Empty);
                e.IsInputKey = true;
            }
        }

        private void m_lblBusName_DoubleClick(object sender, EventArgs e)
        {
            this.RenameBus();
        }

        /// <summary>
        /// Cancel path: removes the box, unhooks it, disposes it and clears the field, and the
        /// typed text is never applied.
        /// </summary>
        private void m_txtBusName_LostFocus(object sender, EventArgs e)
        {
            if (m_txtBusName != null)
            {
                m_lblBusName.Controls.Remove(m_txtBusName);
                m_txtBusName.LostFocus -= m_txtBusName_LostFocus;
                m_txtBusName.KeyDown -= m_txtBusName_KeyDown;
                m_txtBusName.Dispose();
                m_txtBusName = null;
            }
        }

        /// <summary>
        /// On Enter, empty text or no BusRenamed subscriber leaves the name unchanged. In every
        /// case the box is removed from the label, and Handled stops further processing of Enter.
        /// </summary>
        private void m_txtBusName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (m_txtBusName != null)
                {

                    if (m_txtBusName.Text != string.Empty)
                    {
                        if (this.BusRenamed != null)
                        {
                            // 버스 이름 변경시 최종 변경 결정권은 컨테이너 폼에서 결정
                            if (this.BusRenamed(this, new BusRenameEventArgs(m_lblBusName.Text, m_txtBusName.Text)))
                            {
                                // Only reached when the container accepted the rename.
                                m_lblBusName.Text = m_txtBusName.Text;
                            }
                        }
                    }

                    m_lblBusName.Controls.Remove(m_txtBusName);

                    e.Handled = true;
                }
            }
        }

        private void m_lpContents_ControlAdded(object sender, ControlEventArgs e)
        {
            // Gives controls added to the table later the same focus hooks as the designer-created
            // ones.
            e.Control.GotFocus += new EventHandler(ctrlChild_FocusChanged);
            e.Control.LostFocus += new EventHandler(ctrlChild_FocusChanged);
        }

        private void m_lpContents_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
        }

        private void m_listEffects_RowsAdded(MixerListPanelBase sender, MixerListPanelBase.RowsEventArgs e)
        {
            // Only EffectRowsEventArgs carries the row-to-Effect dictionary, and arguments of any
            // other type are not forwarded.
            MixerEffectsPanel.EffectRowsEventArgs effectRowsEventArgs = e as MixerEffectsPanel.EffectRowsEventArgs;

            if (effectRowsEventArgs != null)
            {
                if (this.EffectAdded != null)
                    this.EffectAdded(this, new BusEffectRowsEventArgs(effectRowsEventArgs.RowEffectDictionary));
            }
        }

        private void m_listEffects_RowsRemoved(MixerListPanelBase sender, MixerListPanelBase.RowsEventArgs e)
        {
            // Removal, reorder and send-add events pass the same rows array along, wrapped in
            // BusRowsEventArgs.
            if (this.EffectRemoved != null)
                this.EffectRemoved(this, new BusRowsEventArgs(e.Rows));
        }

        private void m_listEffects_RowsOrderChanged(MixerListPanelBase sender, MixerListPanelBase.RowsEventArgs e)
        {
            if (this.EffectOrderChanged != null)
                this.EffectOrderChanged(this, new BusRowsEventArgs(e.Rows));
        }

        private void m_listSends_RowsAdded(MixerListPanelBase sender, MixerListPanelBase.RowsEventArgs e)
        {
            if (this.SendAdded != null)
                this.SendAdded(this, new BusRowsEventArgs(e.Rows));
        }

        private void m_listSends_RowsRemoved(MixerListPanelBase sender, MixerListPanelBase.RowsEventArgs e)
        {
            if (this.SendRemoved != null)
                this.SendRemoved(this, new BusRowsEventArgs(e.Rows));
        }

        /// <summary>
        /// Removes this bus's own name so it is not offered as its own send destination. For
        /// example, ["Master","Reverb","SFX"] on the SFX panel becomes ["Master","Reverb"].
        /// List.Remove drops only the first match, and the method returns null when there is no
        /// subscriber.
        /// </summary>
        private string[] m_listSends_GetBusNames(MixerSendsPanel sender)
        {
            if (this.GetBusNames != null)
            {
                List<string> list = this.GetBusNames(this).ToList();
                list.Remove(this.BusName);
                return list.ToArray();
            }

            return null;
        }

        private float m_listSends_GetSendLevel(MixerSendsPanel sender, MixerSendsPanel.MixerSendsPanelEventArgs e)
        {
            // The source bus name is filled in here, and the sends panel supplies only the
            // destination.
            if (this.GetSendLevel != null)
            {
                return this.GetSendLevel(this, new BusSendEventArgs(this.BusName, e.DestinationBusName));
            }

            throw new NotImplementedException();
        }

        private float m_listSends_UpdateSendLevel(MixerSendsPanel sender, MixerSendsPanel.MixerSendsPanelEventArgs e)
        {
            // Forwards only when the arguments carry a level, otherwise it throws, as it does with
            // no subscriber.
            MixerSendsPanel.UpdateSendLevelEventArgs sendLevelEventArgs = e as MixerSendsPanel.UpdateSendLevelEventArgs;

            if (this.UpdateSendLevel != null && sendLevelEventArgs != null)
            {
                return this.UpdateSendLevel(this, new BusUpdateSendLevelEventArgs(this.BusName, sendLevelEventArgs.DestinationBusName, sendLevelEventArgs.Level));
            }

            throw new NotImplementedException();
        }

        private Send.Modes m_listSends_GetSendMode(MixerSendsPanel sender, MixerSendsPanel.MixerSendsPanelEventArgs e)
        {
            if (this.GetSendMode != null)
            {
                return this.GetSendMode(this, new BusSendEventArgs(this.BusName, e.DestinationBusName));
            }

            throw new NotImplementedException();
        }

        private Send.Modes m_listSends_UpdateSendMode(MixerSendsPanel sender, MixerSendsPanel.MixerSendsPanelEventArgs e)
        {
            // Same pattern as the send-level update, but carrying the requested Send.Modes value.
            MixerSendsPanel.UpdateSendModeEventArgs updateSendModeEventArgs = e as MixerSendsPanel.UpdateSendModeEventArgs;

            if (this.UpdateSendMode != null && updateSendModeEventArgs != null)
            {
                return this.UpdateSendMode(this, new BusUpdateSendModeEventArgs(this.BusName, updateSendModeEventArgs.DestinationBusName, updateSendModeEventArgs.Mode));
            }

            throw new NotImplementedException();
        }

        private float m_busLevelSlider_GetLevel(object sender, EventArgs e)
        {
            if (this.GetLevel != null)
            {
                return this.GetLevel(this, new BusLevelEventArgs(this.BusName));
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike the other forwarders, this one returns 0 instead of throwing when a subscriber
        /// exists but the arguments carry no level.
        /// </summary>
        private float m_busLevelSlider_UpdateLevel(object sender, EventArgs e)
        {
            if (this.UpdateLevel != null)
            {
                MixerBusLevelSliderPanel.UpdateLevelEventArgs updateLevelEventArgs = e as MixerBusLevelSliderPanel.UpdateLevelEventArgs;

                if (updateLevelEventArgs != null)
                {
                    return this.UpdateLevel(this, new BusUpdateLevelEventArgs(this.BusName, updateLevelEventArgs.Level));
                }

                return 0f;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// The solo/mute events pass the slider's button through without the bus name, so the
        /// container identifies the bus from the sender.
        /// </summary>
        private bool m_busLevelSlider_GetSoloMuteState(MixerBusLevelSliderPanel sender, MixerBusLevelSliderPanel.SoloMuteEventArgs e)
        {
            if (this.GetSoloMuteState != null)
            {
                return this.GetSoloMuteState(this, new BusSoloMuteEventArgs(e.Button));
            }

            throw new NotImplementedException();
        }

        private bool m_busLevelSlider_UpdateSoloMuteState(MixerBusLevelSliderPanel sender, MixerBusLevelSliderPanel.SoloMuteEventArgs e)
        {
            if (this.UpdateSoloMuteState != null)
            {
                return this.UpdateSoloMuteState(this, new BusSoloMuteEventArgs(e.Button));
            }

            throw new NotImplementedException();
        }

        #endregion -
        #endregion - Events -
    }
}
