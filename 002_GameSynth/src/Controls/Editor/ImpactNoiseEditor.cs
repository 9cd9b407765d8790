/*
 * Lets the user edit noise bands as peaks on a spectral panel and keeps the patch's "Noise Bands"
 * parameter matched to those peaks. When a peak is added, removed, moved or has its angle changed,
 * the panel's event hands the full peak array to UpdateNoiseBandParameter, which rebuilds the band
 * list from scratch. Buttons on a GraphUtilityPanel, attached later through AddUtilityPanel, go to
 * handlers that act on the multi-selection when its mode is Selected, or on the single selected
 * peak when the mode is None. Preset shapes from NoiseBandGenerator replace the panel's peaks all
 * at once.
 */
using GameSynth.Controls;
using GameSynth.Data;
using GameSynth.DSP;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor
{
	/// <summary>
	/// The control fills itself with one SpectralPanel, docked to fill, and adds no drawing of its
	/// own.
	/// </summary>
	public class ImpactNoiseEditor : System.Windows.Forms.UserControl
	{
		#region |  Types  |

		public delegate void ImpactNoiseEditorEventHandler(ImpactNoiseEditor sender);
		/// <summary>
		/// Raised by the play button handler with the tag "PlaybackFromNoiseEditor" and the
		/// attached utility panel, so a listener can tell which editor asked for playback.
		/// </summary>
		public event EditorBase.EditorPlayButtonHelperEventHandler PlaybackFromButton;

		#endregion
		#region |  Fields  |

		/// <summary>
		/// Null until AddUtilityPanel is first called; after that it keeps the first panel passed
		/// in.
		/// </summary>
		private GraphUtilityPanel m_utilityPanel;
		private System.ComponentModel.IContainer components = null;
		private SpectralPanel m_pnlSpectral;

		#endregion
		#region |  Properties  |

		/// <summary>
		/// Passes straight through to the spectral panel, which InitializeComponent sets to 8.
		/// </summary>
		public uint MaximumPeakCount
		{
			get { return m_pnlSpectral.MaximumPeakCount; }
			set { m_pnlSpectral.MaximumPeakCount = value; }
		}

		#endregion
		#region |  Ctor  |

		public ImpactNoiseEditor()
		{
			// Must run first, because it creates m_pnlSpectral, which the next lines use.
			InitializeComponent();

			this.DoubleBuffered = true;
			// Replaces the grid counts of 1 set in InitializeComponent, giving a 10 by 10 grid.
			m_pnlSpectral.GridHorizontalLineCount = 10;
			m_pnlSpectral.GridVerticalLineCount = 10;
		}

		#endregion
		#region |  Events  |

		/// <summary>
		/// Text, colour callback and frame colour are set here, after construction; the transparent
		/// frame replaces the black one set in InitializeComponent.
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			m_pnlSpectral.NoPeakText = "Double-click to add a noise band";
			m_pnlSpectral.GetPeakColor += new SpectralPanelGetPeackColorEventHandler( m_pnlSpectral_GetPeakColor );

			m_pnlSpectral.FrameColor = Color.Transparent;
			

			base.OnLoad( e );

			// Cleared after base.OnLoad raises the Load event, so any menu assigned by a Load
			// handler is removed too and right-clicking the panel shows no menu.
			m_pnlSpectral.ContextMenuStrip = null;
		}

		#endregion
		#region |  Methods  |

		/// <summary>
		/// Later calls are ignored, so handlers are never subscribed twice and the editor never
		/// listens to a second panel.
		/// </summary>
		public void AddUtilityPanel( GraphUtilityPanel pnl )
		{
			if( m_utilityPanel == null ) {
				m_utilityPanel = pnl;
				m_utilityPanel.ButtonAlignClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonAlignClick);
				m_utilityPanel.ButtonBandClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonBandClick);
				m_utilityPanel.ButtonClearClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonClearClick);
				m_utilityPanel.ButtonDownClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonDownClick);
				m_utilityPanel.ButtonLeftClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonLeftClick);
				m_utilityPanel.ButtonMinusClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonMinusClick);
				m_utilityPanel.ButtonPlayClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonPlayClick);
				m_utilityPanel.ButtonPlusClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonPlusClick);
				m_utilityPanel.ButtonRandomClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonRandomClick);
				m_utilityPanel.ButtonRightClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonRightClick);
				m_utilityPanel.ButtonUpClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(this.m_utilityPanel_ButtonUpClick);
			}
		}

		/// <summary>
		/// Refresh repaints at once instead of waiting for the next paint cycle.
		/// </summary>
		public void SetPeaks( PeakData[] peaks )
		{
			m_pnlSpectral.Peaks = peaks;
			m_pnlSpectral.Refresh();
		}

		/// <summary>
		/// Copies the peaks into the patch: each peak's X position, width and Y position become a
		/// NoiseBand, so a peak at (0.25, 0.8) with width 0.1 yields NoiseBand(0.25, 0.1, 0.8).
		/// </summary>
		private void UpdateNoiseBandParameter( PeakData[] peakDataArray )
		{
			short index = Globals.Patch.Parameter_GetIndex( "Noise Bands" );
			// An index of -1 means the patch has no "Noise Bands" parameter, and the method then
			// changes nothing.
			if( index != -1 ) {
				NoiseBandsParameter noiseBabdsParameter = (NoiseBandsParameter)Globals.Patch.Parameter_GetInfo( index );
				// The list is cleared before the peaks are added back, so it mirrors the panel
				// exactly; an empty peak array leaves no bands.
				noiseBabdsParameter.Bands.Clear();

				foreach (PeakData data in peakDataArray)
				{
					NoiseBand noiseBand = new NoiseBand(data.Position.X, data.Width, data.Position.Y);
					noiseBabdsParameter.Bands.Add(noiseBand);
				}
			}

		}

		#endregion
		//----------------------------------------------------------------------------------------
		#region |  Globals  |

		private static readonly string[] CONTEXT_MENU_ITEMS = new string []{ "Flexible", "Thin", "Strong", "Stonger", "Powerful", "Invincible" };

		#endregion
		#region |  ContextMenuStrip  |

		/// <summary>
		/// Picks a preset by the menu item's visible Text; senders that are not
		/// GameSynthToolStripItem, and text that matches no case, do nothing.
		/// </summary>
		private void item_Click( Object sender, EventArgs e )
		{
			GameSynthToolStripItem item = sender as GameSynthToolStripItem;
			if( item != null ) {
				string tag = item.Text;

				switch( tag ) {
					case "Flexible":
						SetFlexiblePeaks();
						break;

					case "Thin":
						SetThinPeaks();
						break;

					case "Strong":
						SetStrongPeaks();
						break;

					case "Stonger":
						SetStrongerPeaks();
						break;

					case "Powerful":
						SetPowerfulPeaks();
						break;

					case "Invincible":
						SetInvinciblePeaks();
						break;
				}
			}
		}


		/// <summary>
		/// Each preset method below discards the current peaks and puts in the generator's list,
		/// then repaints.
		/// </summary>
		private void SetFlexiblePeaks()
		{
			m_pnlSpectral.Peaks = NoiseBandGenerator.GetPeakDataList( NoiseBandGenerator.Flexible() ).ToArray();
			m_pnlSpectral.Refresh();
		}

		private void SetThinPeaks()
		{
			m_pnlSpectral.Peaks = NoiseBandGenerator.GetPeakDataList( NoiseBandGenerator.Thin() ).ToArray();
			m_pnlSpectral.Refresh();
		}

		private void SetStrongPeaks()
		{
			m_pnlSpectral.Peaks = NoiseBandGenerator.GetPeakDataList( NoiseBandGenerator.Strong() ).ToArray();
			m_pnlSpectral.Refresh();
		}

		private void SetStrongerPeaks()
		{
			m_pnlSpectral.Peaks = NoiseBandGenerator.GetPeakDataList( NoiseBandGenerator.Stronger() ).ToArray();
			m_pnlSpectral.Refresh();
		}

		private void SetPowerfulPeaks()
		{
			m_pnlSpectral.Peaks = NoiseBandGenerator.GetPeakDataList( NoiseBandGenerator.Powerful() ).ToArray();
			m_pnlSpectral.Refresh();
		}

		private void SetInvinciblePeaks()
		{
			m_pnlSpectral.Peaks = NoiseBandGenerator.GetPeakDataList( NoiseBandGenerator.Invincible() ).ToArray();
			m_pnlSpectral.Refresh();
		}

		#endregion
		#region |  UtilityPanel Click  |

		/// <summary>
		/// Each shift handler acts only while the control is enabled and moves peaks by the panel's
		/// step value, which InitializeComponent sets to 0.001. In any selection mode other than
		/// Selected or None they do nothing.
		/// </summary>
		private void m_utilityPanel_ButtonUpClick(GraphUtilityPanel sender)
		{
			if (this.Enabled)
			{
				if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
					m_pnlSpectral.ShiftUpPeaks(m_pnlSpectral.ShiftYPositionValue, m_pnlSpectral.MultiSelection.SelectedIndexList);
				else if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
					m_pnlSpectral.ShiftUpPeaks(m_pnlSpectral.ShiftYPositionValue, new List<uint> { m_pnlSpectral.SelectedPeakIndex });
			}
		}

		private void m_utilityPanel_ButtonRightClick(GraphUtilityPanel sender)
		{
			if (this.Enabled)
			{
				if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
					m_pnlSpectral.ShiftRightPeaks(m_pnlSpectral.ShiftXPositionValue, m_pnlSpectral.MultiSelection.SelectedIndexList);
				else if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
					m_pnlSpectral.ShiftRightPeaks(m_pnlSpectral.ShiftYPositionValue, new List<uint> { m_pnlSpectral.SelectedPeakIndex });
			}
		}

		/// <summary>
		/// With no multi-selection, the action depends on what exists: one selected peak is
		/// randomized; with no selection (uint.MaxValue) but some peaks, all peaks are randomized;
		/// with no peaks at all, a random set is created.
		/// </summary>
		private void m_utilityPanel_ButtonRandomClick(GraphUtilityPanel sender)
		{
			if (this.Enabled)
			{
				if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)					
					m_pnlSpectral.RandomPeaks(m_pnlSpectral.MultiSelection.SelectedIndexList);
				else if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
				{
					if (m_pnlSpectral.SelectedPeakIndex != uint.MaxValue)
						m_pnlSpectral.RandomPeaks(new List<uint> { m_pnlSpectral.SelectedPeakIndex });
					else if (m_pnlSpectral.Peaks.Length != 0)
						m_pnlSpectral.RandomAllPeaks();
					else
						m_pnlSpectral.CreateRandomPeaks();
				}
			}
		}

		/// <summary>
		/// The flag passed to ExpendPeakWidth is true here to widen the peak; the minus button
		/// passes false to narrow it.
		/// </summary>
		private void m_utilityPanel_ButtonPlusClick(GraphUtilityPanel sender)
		{
			if (this.Enabled)
			{
				if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)					
					m_pnlSpectral.ExpendPeakWidth(m_pnlSpectral.MultiSelection.SelectedIndexList, true);					
				else if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)					
					m_pnlSpectral.ExpendPeakWidth(new List<uint> { m_pnlSpectral.SelectedPeakIndex }, true);				
			}
		}

		private void m_utilityPanel_ButtonPlayClick(GraphUtilityPanel sender)
		{
			// Checking for subscribers first avoids invoking a null delegate when no one has
			// hooked up playback.
			if (this.Enabled && (PlaybackFromButton != null))
				PlaybackFromButton(this, "PlaybackFromNoiseEditor", m_utilityPanel);
		}

		private void m_utilityPanel_ButtonMinusClick(GraphUtilityPanel sender)
		{
			if (this.Enabled)
			{
				if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
					m_pnlSpectral.ExpendPeakWidth(m_pnlSpectral.MultiSelection.SelectedIndexList, false);
				else if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
					m_pnlSpectral.ExpendPeakWidth(new List<uint> { m_pnlSpectral.SelectedPeakIndex }, false);
			}
		}

		private void m_utilityPanel_ButtonLeftClick(GraphUtilityPanel sender)
		{
			if (this.Enabled)
			{
				if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
					m_pnlSpectral.ShiftLeftPeaks(m_pnlSpectral.ShiftXPositionValue, m_pnlSpectral.MultiSelection.SelectedIndexList);
				else if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
					m_pnlSpectral.ShiftLeftPeaks(m_pnlSpectral.ShiftYPositionValue, new List<uint> { m_pnlSpectral.SelectedPeakIndex });
			}
		}

		private void m_utilityPanel_ButtonDownClick(GraphUtilityPanel sender)
		{
			if (this.Enabled)
			{
				if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
					m_pnlSpectral.ShiftDownPeaks(m_pnlSpectral.ShiftYPositionValue, m_pnlSpectral.MultiSelection.SelectedIndexList);
				else if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
					m_pnlSpectral.ShiftDownPeaks(m_pnlSpectral.ShiftYPositionValue, new List<uint> { m_pnlSpectral.SelectedPeakIndex });
			}
		}

		/// <summary>
		/// Uses the same uint.MaxValue "no selection" test as the random button: with nothing
		/// selected, every peak is removed, and "noise bands" is passed as the name of what is
		/// being cleared.
		/// </summary>
		private void m_utilityPanel_ButtonClearClick(GraphUtilityPanel sender)
		{
			if (this.Enabled)
			{
				if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.Selected)
					m_pnlSpectral.RemovePeaks(m_pnlSpectral.MultiSelection.SelectedIndexList);
				else if (m_pnlSpectral.MultiSelection.Mode == SpectralPanel.MultiSelectionMode.None)
				{
					if (m_pnlSpectral.SelectedPeakIndex != uint.MaxValue)
						m_pnlSpectral.RemovePeaks(new List<uint> { m_pnlSpectral.SelectedPeakIndex });
					else
						m_pnlSpectral.RemoveAllPeaks("noise bands");
				}
			}
		}

		private void m_utilityPanel_ButtonBandClick(GraphUtilityPanel sender)
		{
			m_pnlSpectral.EvenlyPeaks();
		}

		private void m_utilityPanel_ButtonAlignClick( GraphUtilityPanel sender )
		{
			if( this.Enabled ) {
				// Makes the peaks' heights the same by calling the panel's AlignmentPeakHeight.
				m_pnlSpectral.AlignmentPeakHeight();
			}
		}

		#endregion
		#region |  SpectralPanel Mouse Event  |

		/// <summary>
		/// All four panel change events lead here, so any change to the peaks is written to the
		/// patch parameter straight away.
		/// </summary>
		private void m_pnlSpectral_PeakAdded(PeakData[] peakDataArray)
		{
			UpdateNoiseBandParameter(peakDataArray);
		}

		private void m_pnlSpectral_PeakAngleChanged(PeakData[] peakDataArray)
		{
			UpdateNoiseBandParameter(peakDataArray);
		}

		private void m_pnlSpectral_PeakPositionMoved(PeakData[] peakDataArray)
		{
			UpdateNoiseBandParameter(peakDataArray);
		}

		private void m_pnlSpectral_PeakRemoved(PeakData[] peakDataArray)
		{
			UpdateNoiseBandParameter(peakDataArray);
		}

		#endregion
		#region |  SpectralPanel Color  |

		/// <summary>
		/// Every peak gets the same colour, taken from ImpactEditor, so both editors draw peaks in
		/// that colour.
		/// </summary>
		private Color m_pnlSpectral_GetPeakColor(SpectralPanel sender)
		{
			return ImpactEditor.COLOR_OF_IMPACT;
		}

		#endregion
		#region |  Designer  |

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Sets SelectedPeakIndex to uint.MaxValue, the "no selection" value the button handlers
		/// test for. It limits peak angles to between 0 and 120 degrees and, when the peak count
		/// limit is exceeded, draws the lowest peak in gray. The four peak change events are
		/// subscribed here, so they are active before OnLoad runs.
		/// </summary>
		private void InitializeComponent()
		{
			SpectralPanel.MultiSelectionRectangleVisualSettings multiSelectionVisual = new SpectralPanel.MultiSelectionRectangleVisualSettings();
			SpectralPanel.PeakVisualSettings peakVisual = new SpectralPanel.PeakVisualSettings();
			this.m_pnlSpectral = new SpectralPanel();
			this.SuspendLayout();
			// 
			// m_pnlSpectral
			// 
			this.m_pnlSpectral.BackgroundImage = global::GameSynth.Properties.Resources.GS_WhoochPanel_Background_Tile;
			this.m_pnlSpectral.CurrentExclusionDrawMode = SpectralPanel.MaximumPeakExclusionDrawMode.Gray;
			this.m_pnlSpectral.CurrentExclusionMode = SpectralPanel.MaximumPeakExclusionMode.LowestOne;
			this.m_pnlSpectral.Dock = DockStyle.Fill;
			this.m_pnlSpectral.FrameColor = Color.Black;
			this.m_pnlSpectral.GridHorizontalLineCount = 1;
			this.m_pnlSpectral.GridVerticalLineCount = 1;
			this.m_pnlSpectral.InitialPeakDegreeAngle = 0F;
			this.m_pnlSpectral.Location = new Point(0, 0);
			this.m_pnlSpectral.MaximumPeakCount = 8;
			this.m_pnlSpectral.MaximumPeakDegreeAngle = 120F;
			this.m_pnlSpectral.MinimumPeakDegreeAngle = 0F;
			multiSelectionVisual.EdgeColor = Color.Black;
			multiSelectionVisual.EdgeDashStyle = DashStyle.Dot;
			multiSelectionVisual.EdgeWidth = 1F;
			multiSelectionVisual.FillAlpha = 128;
			multiSelectionVisual.FillColor = Color.White;
			this.m_pnlSpectral.MultiSelectionRectangleVisual = multiSelectionVisual;
			this.m_pnlSpectral.Name = "m_pnlSpectral";
			this.m_pnlSpectral.NoPeakText = "";
			this.m_pnlSpectral.Peaks = new PeakData[0];
			peakVisual.EdgeWidth = 1F;
			peakVisual.HotEdgeColor = Color.Gray;
			peakVisual.NormalEdgeColor = Color.Black;
			peakVisual.Radius = 5F;
			peakVisual.SelectedEdgeColor = Color.White;
			this.m_pnlSpectral.PeakVisual = peakVisual;
			this.m_pnlSpectral.SelectedPeakIndex = uint.MaxValue;
			this.m_pnlSpectral.ShiftXPositionValue = 0.001F;
			this.m_pnlSpectral.ShiftYPositionValue = 0.001F;
			this.m_pnlSpectral.Size = new Size(360, 240);
			this.m_pnlSpectral.TabIndex = 0;
			this.m_pnlSpectral.PeakAdded += new SpectralPanelEventHandler(this.m_pnlSpectral_PeakAdded);
			this.m_pnlSpectral.PeakRemoved += new SpectralPanelEventHandler(this.m_pnlSpectral_PeakRemoved);
			this.m_pnlSpectral.PeakPositionMoved += new SpectralPanelEventHandler(this.m_pnlSpectral_PeakPositionMoved);
			this.m_pnlSpectral.PeakAngleChanged += new SpectralPanelEventHandler(this.m_pnlSpectral_PeakAngleChanged);
			// 
			// ImpactNoiseEditor
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.m_pnlSpectral);
			this.DoubleBuffered = true;
			this.Name = "ImpactNoiseEditor";
			this.Size = new Size(360, 240);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
