/*
 * A dialog that turns one of three presets (Periodic, Gravity, Random) into a list of
 * SequencerEvent values. OnLoad builds all three parameter panels up front, then fills the combo
 * box and selects its first item; the change handler swaps the matching panel into
 * m_pnlParameterParent. GetEventList switches on the combo box's selected text and reads each
 * numeric control back from its panel by Name, so the name strings given to GetNumericUpDown must
 * match the lookup keys exactly. Panels that are not on screen are not children of the form, so
 * they are disposed by hand when the form is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Controls;
using static GameSynth.Data.Patches.Modular.Sequencer;

namespace GameSynth
{
	public partial class SequenceEventListPresetForm : GameSynthFormBase
	{
		/// <summary>
		/// Stay null until OnLoad, and only one of the three is parented at a time; the rest are
		/// kept detached for reuse.
		/// </summary>
		private GameSynthDoubleBufferedPanel m_pnlPeriodicParameters = null;
		private GameSynthDoubleBufferedPanel m_pnlGravityParameters = null;
		private GameSynthDoubleBufferedPanel m_pnlRandomParameters = null;

		public SequenceEventListPresetForm()
		{
			InitializeComponent();
		}

		protected override void OnLoad( EventArgs e )
		{
			// The detached panels are not in the form's control tree, so this handler is what
			// disposes them.
			Disposed += SequenceEventListPresetForm_Disposed;

			// Panels must exist before SetUpComboBox, because the index-change handler subscribed
			// there adds one of these panels to the parent.
			SetUpParameterPanels();
			SetUpComboBox();

			base.OnLoad( e );
		}

		public List<SequencerEvent> GetEventList()
		{
			List<SequencerEvent> eventList = null;

			// If the text matches none of the cases, eventList stays null and null is returned.
			switch( m_cmbType.SelectedText )
			{
				case "Periodic":
					eventList = GetPeriodicEventList();
					break;
				case "Gravity":
					eventList = GetGravityEventList();
					break;
				case "Random":
					eventList = GetRandomEventList();
					break;
			}

			return eventList;

		}

		#region Quick and Dirty Method

		#region Event Handler

		private void SequenceEventListPresetForm_Disposed( object sender, EventArgs e )
		{
			DisposeParameterPanels();
		}

		#endregion

		private void SetUpParameterPanels()
		{
			SetUpPeriodicParameterPanel();
			SetUpGravityParameterPanel();
			SetUpRandomParameterPanel();
		}

		#region Perioric Parameter

		private void SetUpPeriodicParameterPanel()
		{
			m_pnlPeriodicParameters = GetPanel();

			// Used as the top of the first row; later rows take their top from the value SetTop
			// returns.
			const int padding = 3;

			Label lblPeriod = GetLabel( "Period" );
			// Arguments are value, max, min, increment: Period starts at 1.0 and ranges 0.1 to 10
			// in steps of 0.1.
			GameSynthNumericUpDownV2 nudPeriod = GetNumericUpDown( "Period", 1.0, 10.0, 0.1, 0.1, false );
			Label lblPeriod2 = GetLabel( "/s" );
			SetMaximumHeight( lblPeriod, nudPeriod, lblPeriod2 );
			int top = SetTop( padding, lblPeriod, nudPeriod, lblPeriod2 );

			Label lblValue = GetLabel( "Value" );
			GameSynthNumericUpDownV2 nudValue = GetNumericUpDown( "Value", 0.5, 1.0, 0.0, 0.1, false );
			SetMaximumHeight( lblValue, nudValue );
			top = SetTop( top, lblValue, nudValue );

			Label lblDuration = GetLabel( "Duration" );
			GameSynthNumericUpDownV2 nudDuration = GetNumericUpDown( "Duration", 1.0, 60.0, 0.0, 1.0, true );
			Label lblDuration2 = GetLabel( "s" );
			SetMaximumHeight( lblDuration, nudDuration, lblDuration2 );
			top = SetTop( top, lblDuration, nudDuration, lblDuration2 );

			// All labels get the widest label's width so the numeric controls line up in one
			// column.
			SetMaximumWidth( lblPeriod, lblValue, lblDuration );
			SetLeft( 0, lblPeriod, nudPeriod, lblPeriod2 );
			SetLeft( 0, lblValue, nudValue );
			SetLeft( 0, lblDuration, nudDuration, lblDuration2 );

			// The panel auto-sizes, so adding the laid-out controls gives it its final size.
			m_pnlPeriodicParameters.Controls.Add( lblPeriod );
			m_pnlPeriodicParameters.Controls.Add( nudPeriod );
			m_pnlPeriodicParameters.Controls.Add( lblPeriod2 );
			m_pnlPeriodicParameters.Controls.Add( lblValue );
			m_pnlPeriodicParameters.Controls.Add( nudValue );
			m_pnlPeriodicParameters.Controls.Add( lblDuration );
			m_pnlPeriodicParameters.Controls.Add( nudDuration );
			m_pnlPeriodicParameters.Controls.Add( lblDuration2 );
		}

		#endregion Perioric Parameter

		#region Gravity Parameter

		private void SetUpGravityParameterPanel()
		{
			m_pnlGravityParameters = GetPanel();

			const int padding = 3;

			Label lblStartSpeed = GetLabel( "Start speed" );
			// Start speed uses the same 0.1 to 10 range as Period, with a default of 1.0.
			GameSynthNumericUpDownV2 nudStartSpeed = GetNumericUpDown( "Start speed", 1.0, 10.0, 0.1, 0.1, false );
			Label lblStartSpeed2 = GetLabel( "/s" );
			SetMaximumHeight( lblStartSpeed, nudStartSpeed, lblStartSpeed2 );
			int top = SetTop( padding, lblStartSpeed, nudStartSpeed, lblStartSpeed2 );

			// The "dumping" spelling is also the control Name, and GetGravityEventList looks it up
			// with the same spelling.
			Label lblSpeedDamping = GetLabel( "Speed dumping" );
			GameSynthNumericUpDownV2 nudSpeedDamping = GetNumericUpDown( "Speed dumping", 0.5, 1.0, 0.1, 0.1, false );
			SetMaximumHeight( lblSpeedDamping, nudSpeedDamping );
			top = SetTop( top, lblSpeedDamping, nudSpeedDamping );

			Label lblStartValue = GetLabel( "Start value" );
			// Start value defaults to its maximum of 1.0, with a minimum of 0.
			GameSynthNumericUpDownV2 nudStartValue = GetNumericUpDown( "Start value", 1.0, 1.0, 0.0, 0.1, false );
			SetMaximumHeight( lblStartValue, nudStartValue );
			top = SetTop( top, lblStartValue, nudStartValue );

			Label lblValueDamping = GetLabel( "Value dumping" );
			GameSynthNumericUpDownV2 nudValueDamping = GetNumericUpDown( "Value dumping", 0.5, 1.0, 0.0, 0.1, false );
			SetMaximumHeight( lblValueDamping, nudValueDamping );
			top = SetTop( top, lblValueDamping, nudValueDamping );

			SetMaximumWidth( lblStartSpeed, lblSpeedDamping, lblStartValue, lblValueDamping );
			SetLeft( 0, lblStartSpeed, nudStartSpeed, lblStartSpeed2 );
			SetLeft( 0, lblSpeedDamping, nudSpeedDamping );
			SetLeft( 0, lblStartValue, nudStartValue );
			SetLeft( 0, lblValueDamping, nudValueDamping );

			m_pnlGravityParameters.Controls.Add( lblStartSpeed );
			m_pnlGravityParameters.Controls.Add( nudStartSpeed );
			m_pnlGravityParameters.Controls.Add( lblStartSpeed2 );
			m_pnlGravityParameters.Controls.Add( lblSpeedDamping );
			m_pnlGravityParameters.Controls.Add( nudSpeedDamping );
			m_pnlGravityParameters.Controls.Add( lblStartValue );
			m_pnlGravityParameters.Controls.Add( nudStartValue );
			m_pnlGravityParameters.Controls.Add( lblValueDamping );
			m_pnlGravityParameters.Controls.Add( nudValueDamping );

		}

		#endregion Gravity Parameter

		#region Random Parameter

		private void SetUpRandomParameterPanel()
		{
			m_pnlRandomParameters = GetPanel();

			const int padding = 3;

			Label lblDensity = GetLabel( "Density" );
			GameSynthNumericUpDownV2 nudDensity = GetNumericUpDown( "Density", 1.0, 10.0, 0.1, 0.1, false );
			Label lblDensity2 = GetLabel( "/s" );
			SetMaximumHeight( lblDensity, nudDensity, lblDensity2 );
			int top = SetTop( padding, lblDensity, nudDensity, lblDensity2 );

			Label lblValueMin = GetLabel( "Value min" );
			// Value min and Value max share the range 0 to 1; min defaults to 0 and max to 1, so
			// the default is the full range.
			GameSynthNumericUpDownV2 nudValueMin = GetNumericUpDown( "Value min", 0.0, 1.0, 0.0, 0.1, false );
			SetMaximumHeight( lblValueMin, nudValueMin );
			top = SetTop( top, lblValueMin, nudValueMin );

			Label lblValueMax = GetLabel( "Value max" );
			GameSynthNumericUpDownV2 nudValueMax = GetNumericUpDown( "Value max", 1.0, 1.0, 0.0, 0.1, false );
			SetMaximumHeight( lblValueMax, nudValueMax );
			top = SetTop( top, lblValueMax, nudValueMax );

			Label lblDuration = GetLabel( "Duration" );
			GameSynthNumericUpDownV2 nudDuration = GetNumericUpDown( "Duration", 1.0, 60.0, 0.0, 1.0, true );
			Label lblDuration2 = GetLabel( "s" );
			SetMaximumHeight( lblDuration, nudDuration, lblDuration2 );
			top = SetTop( top, lblDuration, nudDuration, lblDuration2 );

			SetMaximumWidth( lblDensity, lblValueMin, lblValueMax, lblDuration );
			SetLeft( 0, lblDensity, nudDensity, lblDensity2 );
			SetLeft( 0, lblValueMin, nudValueMin );
			SetLeft( 0, lblValueMax, nudValueMax );
			SetLeft( 0, lblDuration, nudDuration, lblDuration2 );

			m_pnlRandomParameters.Controls.Add( lblDensity );
			m_pnlRandomParameters.Controls.Add( nudDensity );
			m_pnlRandomParameters.Controls.Add( lblDensity2 );
			m_pnlRandomParameters.Controls.Add( lblValueMin );
			m_pnlRandomParameters.Controls.Add( nudValueMin );
			m_pnlRandomParameters.Controls.Add( lblValueMax );
			m_pnlRandomParameters.Controls.Add( nudValueMax );
			m_pnlRandomParameters.Controls.Add( lblDuration );
			m_pnlRandomParameters.Controls.Add( nudDuration );
			m_pnlRandomParameters.Controls.Add( lblDuration2 );

		}

		#endregion Random Parameter

		private GameSynthDoubleBufferedPanel GetPanel()
		{
			// Starts at Size.Empty and grows or shrinks to fit its children because of
			// GrowAndShrink.
			return new GameSynthDoubleBufferedPanel()
			{
				BackColor = m_pnlParameterParent.BackColor,
				Size = Size.Empty,
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
			};
		}

		private Label GetLabel( string text )
		{
			var label = new Label()
			{
				Font = Font,
				ForeColor = ForeColor,
				Text = text,
				TextAlign = ContentAlignment.MiddleLeft,
				AutoSize = false,
			};

			// AutoSize is off so the later height and width equalising can enlarge the label; it
			// starts at its preferred size.
			label.Size = label.PreferredSize;

			return label;
		}

		/// <summary>
		/// Note the order max before min. Name doubles as the key for Controls[...] lookups in the
		/// event-list builders.
		/// </summary>
		private GameSynthNumericUpDownV2 GetNumericUpDown( string name, double value, double max, double min, double incrent, bool isInterger )
		{
			return new GameSynthNumericUpDownV2()
			{
				Font = Font,
				ForeColor = Color.Black,
				DecimalPlaces = isInterger ? 0 : 1,
				Minimum = ( decimal )min,
				Maximum = ( decimal )max,
				Value = ( decimal )value,
				Width = 100,
				TextAlign = HorizontalAlignment.Center,
				Increment = ( decimal )incrent,
				Name = name,
			};
		}

		/// <summary>
		/// Gives each control the tallest height in the set; for heights 15, 20, 15 all three
		/// become 20.
		/// </summary>
		private void SetMaximumHeight( params Control[] controls )
		{
			int maxHeight = int.MinValue;

			for( int i = 1; i < controls.Length; ++i )
			{
				maxHeight = Math.Max( controls[ i - 1 ].Height, Math.Max( controls[ i ].Height, maxHeight ) );
			}

			foreach( Control control in controls )
			{
				control.Height = maxHeight;
			}
		}

		/// <summary>
		/// Puts a row at top and returns the next row's top: with top 3 and a tallest control of
		/// 20, the bottom is 23 and 26 is returned.
		/// </summary>
		private int SetTop( int top, params Control[] controls )
		{
			foreach( Control control in controls )
			{
				control.Top = top;
			}

			const int padding = 3;

			return controls.Max( c => c.Bottom ) + padding;
		}

		/// <summary>
		/// Width counterpart of SetMaximumHeight, used to equalise the label column.
		/// </summary>
		private void SetMaximumWidth( params Control[] controls )
		{
			int maxWidth = int.MinValue;

			for( int i = 1; i < controls.Length; ++i )
			{
				maxWidth = Math.Max( controls[ i - 1 ].Width, Math.Max( controls[ i ].Width, maxWidth ) );
			}

			foreach( Control control in controls )
			{
				control.Width = maxWidth;
			}
		}

		/// <summary>
		/// Chains controls left to right: a 60-wide label at 0 puts a 100-wide numeric at 60 and
		/// the unit label at 160.
		/// </summary>
		private void SetLeft( int left, params Control[] controls )
		{
			foreach( Control control in controls )
			{
				control.Left = left;
				left = control.Right;
			}
		}

		private void SetUpComboBox()
		{
			AddComboBoxItems();

			m_cmbType.IndexChanged += m_cmbType_IndexChanged;
			// The handler is attached first so that selecting index 0 shows the Periodic panel at
			// once.
			m_cmbType.SelectedIndex = 0;
		}

		private void AddComboBoxItems()
		{
			m_cmbType.Items.Add( "Periodic" );
			m_cmbType.Items.Add( "Gravity" );
			m_cmbType.Items.Add( "Random" );
		}

		private void ComboBoxIndexChanged()
		{
			// Clear detaches the current panel without disposing it, so it can be shown again
			// later.
			m_pnlParameterParent.Controls.Clear();

			switch( m_cmbType.SelectedText )
			{
				case "Periodic":
					m_pnlParameterParent.Controls.Add( m_pnlPeriodicParameters );
					break;
				case "Gravity":
					m_pnlParameterParent.Controls.Add( m_pnlGravityParameters );
					break;
				case "Random":
					m_pnlParameterParent.Controls.Add( m_pnlRandomParameters );
					break;
			}

		}

		/// <summary>
		/// Fields are set to null after disposal, so a second call does nothing.
		/// </summary>
		private void DisposeParameterPanels()
		{
			if( m_pnlPeriodicParameters != null )
			{
				m_pnlPeriodicParameters.Dispose();
				m_pnlPeriodicParameters = null;
			}

			if( m_pnlGravityParameters != null )
			{
				m_pnlGravityParameters.Dispose();
				m_pnlGravityParameters = null;
			}

			if( m_pnlRandomParameters != null )
			{
				m_pnlRandomParameters.Dispose();
				m_pnlRandomParameters = null;
			}
		}

		private List<SequencerEvent> GetPeriodicEventList()
		{
			var eventList = new List<SequencerEvent>();

			var nudPeriod = ( GameSynthNumericUpDownV2 )m_pnlPeriodicParameters.Controls[ "Period" ];
			var nudValue = ( GameSynthNumericUpDownV2 )m_pnlPeriodicParameters.Controls[ "Value" ];
			var nudDuration = ( GameSynthNumericUpDownV2 )m_pnlPeriodicParameters.Controls[ "Duration" ];

			// Milliseconds between events, truncated by the uint cast: 2 per second gives 500, 10
			// gives 100, 0.1 gives 10000.
			uint period = ( uint )( 1000M / nudPeriod.Value );

			// The bound is inclusive: Period 2 and Duration 3 give times 0, 500, ..., 3000, which
			// is seven events, all with the same value.
			for( uint time = 0; time <= nudDuration.Value * 1000; time += period )
			{
				eventList.Add( new SequencerEvent( time, ( float )nudValue.Value, 0, 0 ) );
			}

			return eventList;
		}

		private List<SequencerEvent> GetGravityEventList()
		{
			var eventList = new List<SequencerEvent>();

			var nudStartSpeed = ( GameSynthNumericUpDownV2 )m_pnlGravityParameters.Controls[ "Start speed" ];
			var nudSpeedDamping = ( GameSynthNumericUpDownV2 )m_pnlGravityParameters.Controls[ "Speed dumping" ];
			var nudStartValue = ( GameSynthNumericUpDownV2 )m_pnlGravityParameters.Controls[ "Start value" ];
			var nudValueDamping = ( GameSynthNumericUpDownV2 )m_pnlGravityParameters.Controls[ "Value dumping" ];


			// Each step removes a Speed-damping fraction of the speed; the next gap is 1000 times
			// the new speed in ms, and the value loses a Value-damping fraction.
			double speed = ( double )nudStartSpeed.Value;
			uint time = 0;
			float value = ( float )nudStartValue.Value;

			// Example with start speed 1 and both dampings 0.5: events at 0 ms (1.0), 500 ms (0.5)
			// and 750 ms (0.25), with the gaps halving until speed falls below 0.001.
			while( speed >= 0.001 )
			{
				// Event values are rounded to two decimals with banker's rounding.
				eventList.Add( new SequencerEvent( time, ( float )Math.Round( value, 2, MidpointRounding.ToEven ), 0, 0 ) );

				speed -= speed * ( double )nudSpeedDamping.Value;
				time += ( uint )( 1000 * speed );

				// The time check runs after the current event is added, so no event is stored at
				// or beyond the limit.
				if( time >= 60 * 1000 ) // 1分まで
				{
					break;
				}

				value -= value * ( float )nudValueDamping.Value;
			}

			return eventList;
		}

		private List<SequencerEvent> GetRandomEventList()
		{
			var eventList = new List<SequencerEvent>();

			var nudDensity = ( GameSynthNumericUpDownV2 )m_pnlRandomParameters.Controls[ "Density" ];
			var nudValueMin = ( GameSynthNumericUpDownV2 )m_pnlRandomParameters.Controls[ "Value min" ];
			var nudValueMax = ( GameSynthNumericUpDownV2 )m_pnlRandomParameters.Controls[ "Value max" ];
			var nudDuration = ( GameSynthNumericUpDownV2 )m_pnlRandomParameters.Controls[ "Duration" ];

			var random = new Random();
			uint time = 0;
			// Swapping through Min and Max keeps the range valid even when the user sets min above
			// max.
			decimal valueMin = Math.Min( nudValueMin.Value, nudValueMax.Value );
			decimal valueMax = Math.Max( nudValueMin.Value, nudValueMax.Value );

			while( time <= nudDuration.Value * 1000 )
			{
				// The random double, with source range 0 to 1 and target range valueMin to
				// valueMax, is passed to MathUtils.Remap.
				eventList.Add( new SequencerEvent( time, ( float )MathUtils.Remap( random.NextDouble(), 0.0, 1.0, ( double )valueMin, ( double )valueMax ), 0, 0 ) );
				// Density is divided by 1000 to give a per-millisecond rate. The added 1 makes
				// time grow by at least 1 ms, so the loop ends even when the interval truncates to
				// 0.
				time += ( uint )MathUtils.NextInterval( ref random, ( float )( nudDensity.Value / 1000 ) ) + 1;
			}

			return eventList;

		}

		#endregion

		#region Event Handler

		/// <summary>
		/// The index argument is ignored; ComboBoxIndexChanged rereads the selected text itself.
		/// </summary>
		private void m_cmbType_IndexChanged( GameSynthComboBox sender, int index )
		{
			ComboBoxIndexChanged();
		}

		#endregion
	}
}
