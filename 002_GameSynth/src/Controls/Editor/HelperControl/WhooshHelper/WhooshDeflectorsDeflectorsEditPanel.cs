/*
 * A WinForms control for editing a set of deflector peaks on a spectral graph. It has six preset
 * buttons and a utility button bar, and edits are reported to the owner through events. OnLoad
 * runs the setup steps: the spectral panel first, then the preset buttons, then the utility bar.
 * Peak add, remove, move and angle events from the panel all reach UpdatePeaks subscribers. Most
 * utility handlers act on the multi-selection when its mode is Selected. Otherwise they act on the
 * single SelectedPeakIndex, where uint.MaxValue means no peak is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Data;

using static GameSynth.WhooshEditor;
using GameSynth.Properties;

namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
  public class WhooshDeflectorsDeflectorsEditPanel : UserControl
  {
    private IContainer components = null;
    private SpectralPanel m_spectralPanel;
    private GameSynthButton m_btnInvincible;
    private GameSynthButton m_btnPowerful;
    private GameSynthButton m_btnStronger;
    private GameSynthButton m_btnStrong;
    private GameSynthButton m_btnThin;
    private GameSynthButton m_btnFlexible;
    private GraphUtilityPanel m_pnlDeflectorsUtility;

    public WhooshDeflectorsDeflectorsEditPanel()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Raised with this control and the peak array passed by any of the four panel peak events
    /// hooked up in SetupSpectralPanel.
    /// </summary>
    public event Action<WhooshDeflectorsDeflectorsEditPanel, PeakData[]> UpdatePeaks;

    /// <summary>
    /// Raised only by the utility bar's Play button, with a name, a stop callback and the utility
    /// panel as the button source.
    /// </summary>
    public event WhooshEditorPlayButtonHelperEventHandler PlaybackFromButton;

    public PeakData[] Peaks
    {
      get { return m_spectralPanel.Peaks; }
      set { m_spectralPanel.Peaks = value; }
    }

    /// <summary>
    /// Only forwards to the panel. If the patch is a WhooshPatch, SetupSpectralPanel overwrites
    /// this value during OnLoad, so a value set before load does not survive then.
    /// </summary>
    public uint MaximumPeakcount
    {
      get => m_spectralPanel.MaximumPeakCount;

      set => m_spectralPanel.MaximumPeakCount = value;
    }
    public SpectralPanel SpectralPanel { get { return m_spectralPanel; } }

    /// <summary>
    /// Returned for every peak by m_spectralPanel_GetPeakColor, so each color request uses the
    /// value current at that moment.
    /// </summary>
    Color m_fixedPeakColor = Color.Cyan;
    public Color FixedPeakColor
    {
      get { return m_fixedPeakColor; }
      set { m_fixedPeakColor = value; }
    }

    /// <summary>
    /// Read only in SetupUtilityButtons during OnLoad, so it must be set before the control loads
    /// to hide the Play button.
    /// </summary>
    public bool HidePlayButton
    {
      get => m_bHidePlayButton;

      set => m_bHidePlayButton = value;
    }
    bool m_bHidePlayButton = false;
    #region preset shape specify buttons
    /// <summary>
    /// Step handed to the four arrow handlers' Shift*Peaks calls. It is separate from the panel's
    /// ShiftXPositionValue and ShiftYPositionValue of 0.001 set in InitializeComponent.
    /// </summary>
    const float SHIFT_MOVE_VALUE = 0.01f;
    /// <summary>
    /// Setup runs here rather than in the constructor. This way Globals.Patch, HidePlayButton and
    /// any Peaks the owner assigned after construction are in place when read.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      SetupSpectralPanel();

      SetupButtons();
      SetupUtilityButtons();

      base.OnLoad(e);
    }

    /// <summary>
    /// Public wrappers that let the owner apply the same presets as the side buttons without a
    /// click.
    /// </summary>
    public void SetFlexiblePeaks() => m_spectralPanel.SetFlexiblePeaks();
    public void SetInvinciblePeaks() => m_spectralPanel.SetInvinciblePeaks();
    public void SetPowerfulPeaks() => m_spectralPanel.SetPowerfulPeaks();
    public void SetStrongPeaks() => m_spectralPanel.SetStrongPeaks();
    public void SetStrongerPeaks() => m_spectralPanel.SetStrongerPeaks();
    public void SetThinPeaks() => m_spectralPanel.SetThinPeaks();
    #endregion

    private void SetupSpectralPanel()
    {
      m_spectralPanel.ContextMenuStrip = m_spectralPanel.GetContextMenuStrip();

      // Replaces the designer's grid of 1 by 1 lines with 3 horizontal and 9 vertical lines.
      m_spectralPanel.GridHorizontalLineCount = 3;
      m_spectralPanel.GridVerticalLineCount   = 9;

      // The peak limit comes from the patch's "Max Deflectors" algorithm parameter, looked up by
      // name and converted to uint. Other patch types keep the current limit, which is 8 from the
      // designer.
      if ( Globals.Patch is WhooshPatch )
      {
        m_spectralPanel.MaximumPeakCount = Convert.ToUInt32( Globals.Patch.AlgoParameter_GetValue( Globals.Patch.AlgoParameter_GetIndex("Max Deflectors")  ) );
      }

      // The settings are read, the radius changed from the designer's 1 to 5, and the result
      // assigned back through the PeakVisual setter.
      SpectralPanel.PeakVisualSettings l_peakVisual  = m_spectralPanel.PeakVisual;
      l_peakVisual.Radius     = 5.0f;
      m_spectralPanel.PeakVisual = l_peakVisual;

      // All four change events share one handler, so subscribers cannot tell an add from a move.
      // They only receive the resulting array.
      m_spectralPanel.PeakAdded			 += m_spectralPanel_UpdatePeaks;
      m_spectralPanel.PeakRemoved		 += m_spectralPanel_UpdatePeaks;
      m_spectralPanel.PeakPositionMoved  += m_spectralPanel_UpdatePeaks;
      m_spectralPanel.PeakAngleChanged   += m_spectralPanel_UpdatePeaks;
      m_spectralPanel.GetPeakColor       += m_spectralPanel_GetPeakColor;

      // Default peaks are added only when the panel allows it and holds none, so peaks the owner
      // already assigned are kept. Because the handlers are attached above, any peak event this
      // preset raises reaches UpdatePeaks.
      if ( m_spectralPanel.AddDefaultPeaks == true
        && m_spectralPanel.Peaks.Length == 0
      )
      {
        m_spectralPanel.SetStrongPeaks();
      }
    }

    private void SetupButtons()
    {
      m_btnFlexible.Click  += m_btnFlexible_Click;
      m_btnInvincible.Click += m_btnInvincible_Click;
      m_btnStrong.Click += m_btnStrong_Click;
      m_btnStronger.Click += m_btnStronger_Click;
      m_btnThin.Click += m_btnThin_Click;
      m_btnPowerful.Click += m_btnPowerful_Click;
    }


    #region utility buttons
    void SetupUtilityButtons()
    {
      // Flip buttons are disabled for this graph. Every other utility button keeps the enabled
      // state set in InitializeComponent.
      m_pnlDeflectorsUtility.ButtonFlipX          = false;
      m_pnlDeflectorsUtility.ButtonFlipY          = false;

      m_pnlDeflectorsUtility.ButtonRandomClick   += m_pnlDeflectorsUtility_ButtonRandomClick;
      m_pnlDeflectorsUtility.ButtonClearClick    += m_pnlDeflectorsUtility_ButtonClearClick;
      m_pnlDeflectorsUtility.ButtonUpClick       += m_pnlDeflectorsUtility_ButtonUpClick;
      m_pnlDeflectorsUtility.ButtonDownClick     += m_pnlDeflectorsUtility_ButtonDownClick;
      m_pnlDeflectorsUtility.ButtonLeftClick     += m_pnlDeflectorsUtility_ButtonLeftClick;
      m_pnlDeflectorsUtility.ButtonRightClick    += m_pnlDeflectorsUtility_ButtonRightClick;
      m_pnlDeflectorsUtility.ButtonBandClick     += m_pnlDeflectorsUtility_ButtonBandClick;
      m_pnlDeflectorsUtility.ButtonAlignClick    += m_pnlDeflectorsUtility_ButtonAlignClick;
      m_pnlDeflectorsUtility.ButtonPlayClick     += m_pnlDeflectorsUtility_ButtonPlayClick;
      m_pnlDeflectorsUtility.ButtonPlusClick     += m_pnlDeflectorsUtility_ButtonPlusClick;
      m_pnlDeflectorsUtility.ButtonMinusClick    += m_pnlDeflectorsUtility_ButtonMinusClick;

      Dictionary<GraphUtilityPanel.ButtonKinds, string> l_tooltipStrings = new Dictionary<GraphUtilityPanel.ButtonKinds, string>()
      {
        { GraphUtilityPanel.ButtonKinds.Random              , "Randomize" },
        { GraphUtilityPanel.ButtonKinds.Clear               , "Clear" },
        { GraphUtilityPanel.ButtonKinds.Left                , "Decrease center freq" },
        { GraphUtilityPanel.ButtonKinds.Right               , "Increase centrer freq" },
        { GraphUtilityPanel.ButtonKinds.Up                  , "Increase amplitude" },
        { GraphUtilityPanel.ButtonKinds.Down                , "Decrease amplitude" },
        { GraphUtilityPanel.ButtonKinds.Plus                , "Increase bandwidth" },
        { GraphUtilityPanel.ButtonKinds.Minus               , "Decrease bandwidth" },
        { GraphUtilityPanel.ButtonKinds.Band                , "Stretch noise bands" },
        { GraphUtilityPanel.ButtonKinds.Align               , "Align amplitudes" }
      , { GraphUtilityPanel.ButtonKinds.Play                , "Play" }
      };
      foreach ( KeyValuePair<GraphUtilityPanel.ButtonKinds, string> entry in l_tooltipStrings )
      {
        m_pnlDeflectorsUtility.AddToolTip( entry.Key, entry.Value );
      }

      // Only hides the button. The click handler stays attached.
      if ( m_bHidePlayButton == true )
      {
        m_pnlDeflectorsUtility.ButtonPlay = false;
      }
    }

    private void m_spectralPanel_UpdatePeaks(PeakData[] peakDataArray)
    {
      // Null check so that panel events raised with no subscriber do nothing.
      if ( UpdatePeaks != null )
        UpdatePeaks( this, peakDataArray );
    }

    private Color m_spectralPanel_GetPeakColor(SpectralPanel sender)
    {
      return m_fixedPeakColor;
    }

    private void m_btnFlexible_Click(object sender, EventArgs e) => m_spectralPanel.SetFlexiblePeaks();
    private void m_btnInvincible_Click(object sender, EventArgs e) => m_spectralPanel.SetInvinciblePeaks();
    private void m_btnStrong_Click(object sender, EventArgs e) => m_spectralPanel.SetStrongPeaks();
    private void m_btnStronger_Click(object sender, EventArgs e) => m_spectralPanel.SetStrongerPeaks();
    private void m_btnThin_Click(object sender, EventArgs e) => m_spectralPanel.SetThinPeaks();
    private void m_btnPowerful_Click(object sender, EventArgs e) => m_spectralPanel.SetPowerfulPeaks();

    /// <summary>
    /// Four cases are tried in order: the multi-selected peaks, then the one selected peak, then
    /// all existing peaks, then a fresh random set when the graph is empty. Multi-selection modes
    /// other than Selected and None do nothing.
    /// </summary>
    private void m_pnlDeflectorsUtility_ButtonRandomClick(GraphUtilityPanel sender)
    {
      if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected )
      {
        m_spectralPanel.RandomPeaks( m_spectralPanel.MultiSelection.SelectedIndexList );
      }
      else if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None )
      {
        if ( m_spectralPanel.SelectedPeakIndex != uint.MaxValue )
        {
          m_spectralPanel.RandomPeaks( new List<uint>() { m_spectralPanel.SelectedPeakIndex } );
        }
        else if ( m_spectralPanel.Peaks.Length != 0 )
        {
          m_spectralPanel.RandomAllPeaks();
        }
        else
        {
          m_spectralPanel.CreateRandomPeaks();
        }
      }
    }

    /// <summary>
    /// With no selection in None mode, every peak is removed, with "deflectors" passed as the
    /// label.
    /// </summary>
    private void m_pnlDeflectorsUtility_ButtonClearClick(GraphUtilityPanel sender)
    {
      if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected )
      {
        m_spectralPanel.RemovePeaks( m_spectralPanel.MultiSelection.SelectedIndexList );
      }
      else if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None )
      {
        if ( m_spectralPanel.SelectedPeakIndex != uint.MaxValue )
        {
          m_spectralPanel.RemovePeaks( new List<uint>() { m_spectralPanel.SelectedPeakIndex } );
        }
        else
        {
          m_spectralPanel.RemoveAllPeaks( "deflectors" );
        }
      }
    }

    /// <summary>
    /// The up, down, left and right handlers move only selected peaks. With nothing selected, or in
    /// another multi-selection mode, a click does nothing.
    /// </summary>
    private void m_pnlDeflectorsUtility_ButtonUpClick(GraphUtilityPanel sender)
    {
      if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected )
      {
        m_spectralPanel.ShiftUpPeaks( SHIFT_MOVE_VALUE, m_spectralPanel.MultiSelection.SelectedIndexList );
      }
      else if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None )
      {
        if ( m_spectralPanel.SelectedPeakIndex != uint.MaxValue )
        {
          m_spectralPanel.ShiftUpPeaks( SHIFT_MOVE_VALUE, new List<uint>() { m_spectralPanel.SelectedPeakIndex } );
        }
      }
    }

    private void m_pnlDeflectorsUtility_ButtonDownClick(GraphUtilityPanel sender)
    {
      if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected )
      {
        m_spectralPanel.ShiftDownPeaks( SHIFT_MOVE_VALUE, m_spectralPanel.MultiSelection.SelectedIndexList );
      }
      else if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None )
      {
        if ( m_spectralPanel.SelectedPeakIndex != uint.MaxValue )
        {
          m_spectralPanel.ShiftDownPeaks( SHIFT_MOVE_VALUE, new List<uint>() { m_spectralPanel.SelectedPeakIndex } );
        }
      }
    }

    private void m_pnlDeflectorsUtility_ButtonLeftClick(GraphUtilityPanel sender)
    {
      if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected )
      {
        m_spectralPanel.ShiftLeftPeaks( SHIFT_MOVE_VALUE, m_spectralPanel.MultiSelection.SelectedIndexList );
      }
      else if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None )
      {
        if ( m_spectralPanel.SelectedPeakIndex != uint.MaxValue )
        {
          m_spectralPanel.ShiftLeftPeaks( SHIFT_MOVE_VALUE, new List<uint>() { m_spectralPanel.SelectedPeakIndex } );
        }
      }
    }

    private void m_pnlDeflectorsUtility_ButtonRightClick(GraphUtilityPanel sender)
    {
      if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected )
      {
        m_spectralPanel.ShiftRightPeaks( SHIFT_MOVE_VALUE, m_spectralPanel.MultiSelection.SelectedIndexList );
      }
      else if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None )
      {
        if ( m_spectralPanel.SelectedPeakIndex != uint.MaxValue )
        {
          m_spectralPanel.ShiftRightPeaks( SHIFT_MOVE_VALUE, new List<uint>() { m_spectralPanel.SelectedPeakIndex } );
        }
      }
    }

    /// <summary>
    /// Band and Align act on the whole graph and ignore any selection.
    /// </summary>
    private void m_pnlDeflectorsUtility_ButtonBandClick(GraphUtilityPanel sender) => m_spectralPanel.EvenlyPeaks();
    private void m_pnlDeflectorsUtility_ButtonAlignClick(GraphUtilityPanel sender) => m_spectralPanel.AlignmentPeakHeight();

    /// <summary>
    /// The callback stops the global playback signal and calls SetPlayButtonImages(true) on this
    /// utility bar. The owner decides when to invoke it. Nothing happens without a subscriber.
    /// </summary>
    private void m_pnlDeflectorsUtility_ButtonPlayClick(GraphUtilityPanel sender)
    {
      if ( PlaybackFromButton != null )
      {
        PlaybackFromButton( this, 
          "PlaybackFromDeflectors", 
          () => 
          {
            Globals.Playback.StopSignal();
            m_pnlDeflectorsUtility.SetPlayButtonImages( true );
          }, 
          m_pnlDeflectorsUtility 
        );
      }
    }

    /// <summary>
    /// Unlike the arrow handlers, the else branch covers every mode other than Selected. It wraps
    /// SelectedPeakIndex in a one-item list as it stands. true asks ExpendPeakWidth to widen, and
    /// the Minus handler passes false.
    /// </summary>
    private void m_pnlDeflectorsUtility_ButtonPlusClick(GraphUtilityPanel sender)
    {
      if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected )
      {
        m_spectralPanel.ExpendPeakWidth( m_spectralPanel.MultiSelection.SelectedIndexList, true );
      }
      else
      {
        m_spectralPanel.ExpendPeakWidth( new List<uint>() { m_spectralPanel.SelectedPeakIndex }, true );
      }
    }

    private void m_pnlDeflectorsUtility_ButtonMinusClick(GraphUtilityPanel sender)
    {
      if ( m_spectralPanel.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected )
      {
        m_spectralPanel.ExpendPeakWidth( m_spectralPanel.MultiSelection.SelectedIndexList, false );
      }
      else
      {
        m_spectralPanel.ExpendPeakWidth( new List<uint>() { m_spectralPanel.SelectedPeakIndex }, false );
      }
    }
    #endregion

    /// <summary>
    /// Standard designer disposal of the components container, followed by the base UserControl
    /// disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Builds the child controls. The six preset buttons stand in a column at x 328, from y 0 to
    /// 135 in steps of 27, which is a 26-pixel button plus a 1-pixel bottom margin. The spectral
    /// panel starts empty, with SelectedPeakIndex set to uint.MaxValue and a limit of 8 peaks. The
    /// grid, radius and limit are changed later in SetupSpectralPanel.
    /// </summary>
    private void InitializeComponent()
    {
      SpectralPanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings1 = new SpectralPanel.MultiSelectionRectangleVisualSettings();
      SpectralPanel.PeakVisualSettings peakVisualSettings1 = new SpectralPanel.PeakVisualSettings();
      this.m_pnlDeflectorsUtility = new GraphUtilityPanel();
      this.m_btnInvincible = new GameSynthButton();
      this.m_btnPowerful = new GameSynthButton();
      this.m_btnStronger = new GameSynthButton();
      this.m_btnStrong = new GameSynthButton();
      this.m_btnThin = new GameSynthButton();
      this.m_btnFlexible = new GameSynthButton();
      this.m_spectralPanel = new SpectralPanel();
      this.SuspendLayout();
      // 
      // m_pnlDeflectorsUtility
      // 
      this.m_pnlDeflectorsUtility.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.m_pnlDeflectorsUtility.AutoScroll = true;
      this.m_pnlDeflectorsUtility.AutoSize = true;
      this.m_pnlDeflectorsUtility.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.m_pnlDeflectorsUtility.ButtonAlign = true;
      this.m_pnlDeflectorsUtility.ButtonBand = true;
      this.m_pnlDeflectorsUtility.ButtonClear = true;
      this.m_pnlDeflectorsUtility.ButtonDown = true;
      this.m_pnlDeflectorsUtility.ButtonLeft = true;
      this.m_pnlDeflectorsUtility.ButtonMinus = true;
      this.m_pnlDeflectorsUtility.ButtonPlay = true;
      this.m_pnlDeflectorsUtility.ButtonPlus = true;
      this.m_pnlDeflectorsUtility.ButtonRandom = true;
      this.m_pnlDeflectorsUtility.ButtonRight = true;
      this.m_pnlDeflectorsUtility.ButtonUp = true;
      this.m_pnlDeflectorsUtility.Location = new Point(0, 166);
      this.m_pnlDeflectorsUtility.Margin = new Padding(0, 3, 3, 3);
      this.m_pnlDeflectorsUtility.Name = "m_pnlDeflectorsUtility";
      this.m_pnlDeflectorsUtility.Size = new Size(310, 32);
      this.m_pnlDeflectorsUtility.TabIndex = 15;
      // 
      // m_btnInvincible
      // 
      this.m_btnInvincible.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_btnInvincible.FocusedRectangleColor = Color.White;
      this.m_btnInvincible.FocusedRectanglePadding = new Padding(0, 0, 1, 1);
      this.m_btnInvincible.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Invincible_Disabled;
      this.m_btnInvincible.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Invincible_Hot;
      this.m_btnInvincible.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Invincible_Normal;
      this.m_btnInvincible.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Invincible_Pressed;
      this.m_btnInvincible.Image = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Invincible_Normal;
      this.m_btnInvincible.Kind = GameSynthButton.ButtonKind.UserSetting;
      this.m_btnInvincible.Location = new Point(328, 135);
      this.m_btnInvincible.Margin = new Padding(3, 0, 3, 1);
      this.m_btnInvincible.Name = "m_btnInvincible";
      this.m_btnInvincible.Size = new Size(26, 26);
      this.m_btnInvincible.TabIndex = 14;
      this.m_btnInvincible.Text = "gameSynthButton2";
      this.m_btnInvincible.UseVisualStyleBackColor = true;
      // 
      // m_btnPowerful
      // 
      this.m_btnPowerful.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_btnPowerful.FocusedRectangleColor = Color.White;
      this.m_btnPowerful.FocusedRectanglePadding = new Padding(0, 0, 1, 1);
      this.m_btnPowerful.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Powerful_Disabled;
      this.m_btnPowerful.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Powerful_Hot;
      this.m_btnPowerful.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Powerful_Normal;
      this.m_btnPowerful.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Powerful_Pressed;
      this.m_btnPowerful.Image = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Powerful_Normal;
      this.m_btnPowerful.Kind = GameSynthButton.ButtonKind.UserSetting;
      this.m_btnPowerful.Location = new Point(328, 108);
      this.m_btnPowerful.Margin = new Padding(3, 0, 3, 1);
      this.m_btnPowerful.Name = "m_btnPowerful";
      this.m_btnPowerful.Size = new Size(26, 26);
      this.m_btnPowerful.TabIndex = 13;
      this.m_btnPowerful.Text = "gameSynthButton2";
      this.m_btnPowerful.UseVisualStyleBackColor = true;
      // 
      // m_btnStronger
      // 
      this.m_btnStronger.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_btnStronger.FocusedRectangleColor = Color.White;
      this.m_btnStronger.FocusedRectanglePadding = new Padding(0, 0, 1, 1);
      this.m_btnStronger.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Stronger_Disabled;
      this.m_btnStronger.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Stronger_Hot;
      this.m_btnStronger.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Stronger_Normal;
      this.m_btnStronger.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Stronger_Pressed;
      this.m_btnStronger.Image = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Stronger_Normal;
      this.m_btnStronger.Kind = GameSynthButton.ButtonKind.UserSetting;
      this.m_btnStronger.Location = new Point(328, 81);
      this.m_btnStronger.Margin = new Padding(3, 0, 3, 1);
      this.m_btnStronger.Name = "m_btnStronger";
      this.m_btnStronger.Size = new Size(26, 26);
      this.m_btnStronger.TabIndex = 12;
      this.m_btnStronger.Text = "gameSynthButton2";
      this.m_btnStronger.UseVisualStyleBackColor = true;
      // 
      // m_btnStrong
      // 
      this.m_btnStrong.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_btnStrong.FocusedRectangleColor = Color.White;
      this.m_btnStrong.FocusedRectanglePadding = new Padding(0, 0, 1, 1);
      this.m_btnStrong.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Strong_Disabled;
      this.m_btnStrong.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Strong_Hot;
      this.m_btnStrong.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Strong_Normal;
      this.m_btnStrong.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Strong_Pressed;
      this.m_btnStrong.Image = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Strong_Normal;
      this.m_btnStrong.Kind = GameSynthButton.ButtonKind.UserSetting;
      this.m_btnStrong.Location = new Point(328, 54);
      this.m_btnStrong.Margin = new Padding(3, 0, 3, 1);
      this.m_btnStrong.Name = "m_btnStrong";
      this.m_btnStrong.Size = new Size(26, 26);
      this.m_btnStrong.TabIndex = 11;
      this.m_btnStrong.Text = "gameSynthButton2";
      this.m_btnStrong.UseVisualStyleBackColor = true;
      // 
      // m_btnThin
      // 
      this.m_btnThin.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_btnThin.FocusedRectangleColor = Color.White;
      this.m_btnThin.FocusedRectanglePadding = new Padding(0, 0, 1, 1);
      this.m_btnThin.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Thin_Disabled;
      this.m_btnThin.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Thin_Hot;
      this.m_btnThin.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Thin_Normal;
      this.m_btnThin.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Thin_Pressed;
      this.m_btnThin.Image = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Thin_Normal;
      this.m_btnThin.Kind = GameSynthButton.ButtonKind.UserSetting;
      this.m_btnThin.Location = new Point(328, 27);
      this.m_btnThin.Margin = new Padding(3, 0, 3, 1);
      this.m_btnThin.Name = "m_btnThin";
      this.m_btnThin.Size = new Size(26, 26);
      this.m_btnThin.TabIndex = 10;
      this.m_btnThin.Text = "gameSynthButton2";
      this.m_btnThin.UseVisualStyleBackColor = true;
      // 
      // m_btnFlexible
      // 
      this.m_btnFlexible.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_btnFlexible.FocusedRectangleColor = Color.White;
      this.m_btnFlexible.FocusedRectanglePadding = new Padding(0, 0, 1, 1);
      this.m_btnFlexible.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Flexible_Disabled;
      this.m_btnFlexible.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Flexible_Hot;
      this.m_btnFlexible.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Flexible_Normal;
      this.m_btnFlexible.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Flexible_Pressed;
      this.m_btnFlexible.Image = global::GameSynth.Properties.Resources.GSBTN_DeflPlacement_Flexible_Normal;
      this.m_btnFlexible.Kind = GameSynthButton.ButtonKind.UserSetting;
      this.m_btnFlexible.Location = new Point(328, 0);
      this.m_btnFlexible.Margin = new Padding(3, 0, 3, 1);
      this.m_btnFlexible.Name = "m_btnFlexible";
      this.m_btnFlexible.Size = new Size(26, 26);
      this.m_btnFlexible.TabIndex = 9;
      this.m_btnFlexible.Text = "gameSynthButton1";
      this.m_btnFlexible.UseVisualStyleBackColor = true;
      // 
      // m_spectralPanel
      // 
      this.m_spectralPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
      this.m_spectralPanel.CurrentExclusionDrawMode = SpectralPanel.MaximumPeakExclusionDrawMode.Gray;
      this.m_spectralPanel.CurrentExclusionMode = SpectralPanel.MaximumPeakExclusionMode.LowestOne;
      this.m_spectralPanel.FrameColor = Color.Black;
      this.m_spectralPanel.GridHorizontalLineCount = ((uint)(1u));
      this.m_spectralPanel.GridVerticalLineCount = ((uint)(1u));
      this.m_spectralPanel.InitialPeakDegreeAngle = 0F;
      this.m_spectralPanel.Location = new Point(0, 0);
      this.m_spectralPanel.Margin = new Padding(0, 0, 0, 3);
      this.m_spectralPanel.MaximumPeakCount = ((uint)(8u));
      this.m_spectralPanel.MaximumPeakDegreeAngle = 120F;
      this.m_spectralPanel.MinimumPeakDegreeAngle = 0F;
      multiSelectionRectangleVisualSettings1.EdgeColor = Color.Black;
      multiSelectionRectangleVisualSettings1.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
      multiSelectionRectangleVisualSettings1.EdgeWidth = 1F;
      multiSelectionRectangleVisualSettings1.FillAlpha = 128;
      multiSelectionRectangleVisualSettings1.FillColor = Color.White;
      this.m_spectralPanel.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings1;
      this.m_spectralPanel.Name = "m_spectralPanel";
      this.m_spectralPanel.NoPeakText = "";
      this.m_spectralPanel.Peaks = new PeakData[0];
      peakVisualSettings1.EdgeWidth = 1F;
      peakVisualSettings1.HotEdgeColor = Color.Gray;
      peakVisualSettings1.NormalEdgeColor = Color.Black;
      peakVisualSettings1.Radius = 1F;
      peakVisualSettings1.SelectedEdgeColor = Color.White;
      this.m_spectralPanel.PeakVisual = peakVisualSettings1;
      this.m_spectralPanel.SelectedPeakIndex = uint.MaxValue;
      this.m_spectralPanel.ShiftXPositionValue = 0.001F;
      this.m_spectralPanel.ShiftYPositionValue = 0.001F;
      this.m_spectralPanel.Size = new Size(325, 160);
      this.m_spectralPanel.TabIndex = 0;
      // 
      // WhooshDeflectorsDeflectorsEditPanel
      // 
      this.AutoScaleDimensions = new SizeF(96F, 96F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.Controls.Add(this.m_pnlDeflectorsUtility);
      this.Controls.Add(this.m_btnInvincible);
      this.Controls.Add(this.m_btnPowerful);
      this.Controls.Add(this.m_btnStronger);
      this.Controls.Add(this.m_btnStrong);
      this.Controls.Add(this.m_btnThin);
      this.Controls.Add(this.m_btnFlexible);
      this.Controls.Add(this.m_spectralPanel);
      this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new Padding(0);
      this.Name = "WhooshDeflectorsDeflectorsEditPanel";
      this.Size = new Size(357, 198);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
