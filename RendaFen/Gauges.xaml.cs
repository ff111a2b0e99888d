/*
 * Shows one circular gauge on a 0 to 100 scale, with its dial text and starting value taken from
 * the constructor. Unless built as static, it moves the pointer to the attention value of each
 * full data wave the headset adapter raises. The gauge is never resized in place: each size change
 * stretches the single grid cell to the control's actual size, picks font sizes from the control's
 * area and builds a new gauge into the dock panel. The newest gauge is kept in a field that the
 * wave handler writes to, so wave values reach the gauge currently shown.
 */
using BellaRel;
using CircularGauge;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RendaFen
{
	/// <summary>
	/// Interaction logic for Gauges.xaml
	/// </summary>
	public partial class Gauges : UserControl
	{
		/// <summary>
		/// Null until the first size change builds a gauge, and replaced by every later one.
		/// </summary>
		private CircularGaugeControl gaugeControlAttention;
		private int m_StartValueFirst;
		private string m_NameFirst;
		/// <summary>
		/// When true, the control never subscribes to waves, so the gauge only shows the start
		/// value.
		/// </summary>
		private bool m_IsStatic;

		public Gauges(Brush backgroundColor, int startValueFirst, string nameFirst, bool isStatic)
		{
			InitializeComponent();
			this.Background = backgroundColor;
			m_StartValueFirst = startValueFirst;
			m_IsStatic = isStatic;
			m_NameFirst = nameFirst;
			// The subscription depends on an adapter existing at construction; one set up later is
			// not picked up by this control.
			if (HeadsetAdapter.Adapter != null && !m_IsStatic)
			{ 
				HeadsetAdapter.Adapter.WaveReceived += Adapter_WaveReceived; 
			}
			
			this.SizeChanged += UserControl_SizeChanged;
			this.Unloaded += Gauges_Unloaded;		
		}

		private void Gauges_Unloaded(object sender, RoutedEventArgs e)
		{
			if (HeadsetAdapter.Adapter != null)
			{
				// Removing a handler that was never added, as for a static control, has no effect
				// on a C# event, so the flag need not be checked here.
				HeadsetAdapter.Adapter.WaveReceived -= Adapter_WaveReceived;
			}
			this.SizeChanged -= UserControl_SizeChanged;
		}
		
		/// <summary>
		/// The Thinkgear wavereceive function is called automatically when the adapter receives a package, the current value changes and the design
		/// can be adjusted.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Adapter_WaveReceived(object sender, WaveReceivedEventArgs e)
		{
			// Wave events may arrive off the UI thread; the call is re-run synchronously on the
			// dispatcher so the gauge is only touched by its owning thread, and the return keeps
			// the original thread from running the body as well.
			if (!this.CheckAccess())
			{
				this.Dispatcher.Invoke((Action)(() => { Adapter_WaveReceived(sender, e); }));
				return;
			}
			//get reference
			var wave = e.Wave as FullDataWave;

			if (wave != null)
			{
				// A value of -1 is skipped, so the pointer keeps its last value.
				// The gauge exists only after the first SizeChanged has built it; until then the value
				// is skipped too.
				if (wave.Attention != -1 && gaugeControlAttention != null)
				{
					gaugeControlAttention.CurrentValue = wave.Attention;
				}
					
			}
		}


		///<summary>
		/// Resizing of the components with respect to the window size is executed here
		///</summary>
		///<param name="sender"></param>
		///<param name="e"></param>
		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// UpdateGaugesSize reads the size back from these definitions, so they must be set
			// before it is called.
			GaugesGrid.ColumnDefinitions[0].Width = new GridLength(this.ActualWidth);
			GaugesGrid.RowDefinitions[0].Height = new GridLength(this.ActualHeight);
			UpdateGaugesSize();
		}

		private void UpdateGaugesSize()
		{
			// The gauge is sized from half the cell in each direction; a 400 by 300 cell gives 200
			// and 150.
			double width = GaugesGrid.ColumnDefinitions[0].Width.Value / 2;
			double height = GaugesGrid.RowDefinitions[0].Height.Value / 2;

			// font size of gauge text
			var fontSizeScaleLabel = 13;
			// The area bands do not overlap, so at most one subtraction applies: 300 by 200 pixels
			// is 60000, giving 11 here and 12 for the dial text below. Areas of 100000 or more
			// keep 13 and 16.
			if (75000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 100000)
			{
				fontSizeScaleLabel -= 1;
			}
			if (50000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 75000)
			{
				fontSizeScaleLabel -= 2;
			}
			if (25000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 50000)
			{
				fontSizeScaleLabel -= 3;
			}
			if (3000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 25000)
			{
				fontSizeScaleLabel -= 4;
			}
			if (2500 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 3000)
			{
				fontSizeScaleLabel -= 5;
			}
			if (this.ActualWidth * this.ActualHeight < 2500)
			{
				fontSizeScaleLabel -= 6;
			}

			// Start internal font size
			var fontSizeDialText = 16;
			if (75000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 100000)
			{
				fontSizeDialText -= 3;
			}
			if (50000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 75000)
			{
				fontSizeDialText -= 4;
			}
			if (25000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 50000)
			{
				fontSizeDialText -= 6;
			}
			if (20000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 25000)
			{
				fontSizeDialText -= 7;
			}
			if (15000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 20000)
			{
				fontSizeDialText -= 8;
			}
			if (10000 <= this.ActualWidth * this.ActualHeight && this.ActualWidth * this.ActualHeight < 15000)
			{
				fontSizeDialText -= 9;
			}
			// This band subtracts the same 9 as the one above, so any area below 15000 gives dial
			// text of 7.
			if (this.ActualWidth * this.ActualHeight < 10000)
			{
				fontSizeDialText -= 9;
			}

			// Storing the returned gauge lets later waves reach the one on screen; the new gauge
			// starts again at the start value, so the last attention received is not shown until
			// the next wave.
			gaugeControlAttention = ChangeGaugesDock(AttentionDockPanel, gaugeControlAttention, width, height, m_NameFirst, fontSizeScaleLabel, fontSizeDialText,m_StartValueFirst);
		}

		private CircularGaugeControl ChangeGaugesDock(DockPanel dock, CircularGaugeControl gauge, double width, double height, string text, int fontScaleLabel, int fontDialText, int startValue)
		{
			// After clearing, the dock is empty, so the new gauge becomes its only child and the
			// gauge passed in is dropped.
			dock.Children.Clear();
			gauge = CreateGaugeBySize(width, height, text, fontScaleLabel, fontDialText,startValue);
			if (dock.Children.Count == 0)
			{
				dock.Children.Add(gauge);
			}
			else
			{
				dock.Children[0] = gauge;
			}

			return gauge;
		}

		///<summary>
		/// all graphic relevant details are defined here
		///</summary>
		private CircularGaugeControl CreateGaugeBySize(double newWidth, double newHeight, string text, int fontSizeScaleLabel, int fontSizeDialText, int startValue)
		{
			// Every length derives from the smaller half-dimension so the dial fits the cell: with
			// 200 by 150 the radius is 150, the range indicator 124.5, the scale 115.5, labels sit
			// at 90 and the pointer is 100 long. The scale sweeps 270 degrees from 135 over 0 to
			// 100, with 10 major divisions of 10 units.
			return new CircularGaugeControl()
			{
				Radius = Math.Min(newHeight, newWidth),
				RangeIndicatorRadius = Math.Min(newHeight, newWidth) * 83 / 100,
				ScaleRadius = Math.Min(newHeight, newWidth) * 77 / 100,
				ScaleLabelRadius = Math.Min(newHeight, newWidth) * 60 / 100,
				PointerCapRadius = Math.Min(newHeight, newWidth) * 1 / 3,
				PointerLength = Math.Min(newHeight, newWidth) * 2 / 3,
				ImageSize = new System.Windows.Size(newWidth / 2, newHeight / 3),
				ScaleLabelSize = new System.Windows.Size(newWidth / 4, newHeight / 4),
				MajorTickSize = new System.Windows.Size(newWidth / 25, newHeight / 30),
				MinorTickSize = new System.Windows.Size(newWidth / 50, newHeight / 50),
				ImageOffset = Math.Min(newHeight, newWidth) / 3 * -1,
				DialTextOffset = Math.Min(newHeight, newWidth) / 3,
				RangeIndicatorThickness = Math.Min(newHeight, newWidth) / 15,
				DialBorderThickness = Math.Min(newHeight, newWidth) / 11,
				PointerThickness = Math.Min(newHeight, newWidth) / 10,
				ScaleLabelFontSize = fontSizeScaleLabel,
				DialTextFontSize = fontSizeDialText,
				FontSize = fontSizeDialText,
				ScaleStartAngle = 135.0,
				ResetPointerOnStartUp = true,
				ScaleSweepAngle = 270.0,
				MinValue = 0.0,
				MaxValue = 100.0,
				CurrentValue = startValue,
				MajorDivisionsCount = 10.0,
				MinorDivisionsCount = 5.0,
				ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/RendaFen;component/Resources/EBLogoEng.png", UriKind.Absolute)),
				DialText = text,
				BelowOptimalRangeColor = System.Windows.Media.Color.FromRgb(161, 000, 000),
				OptimalRangeColor = System.Windows.Media.Color.FromRgb(013, 026, 129),
				AboveOptimalRangeColor = System.Windows.Media.Color.FromRgb(065, 169, 076),
				DialTextColor = System.Windows.Media.Color.FromRgb(161, 40, 48),
				MinorTickColor = System.Windows.Media.Color.FromRgb(030, 144, 255),
				MajorTickColor = System.Windows.Media.Color.FromRgb(0, 00, 255),
				ScaleLabelForeground = System.Windows.Media.Color.FromRgb(025, 025, 112),
				GaugeBackgroundColor = System.Windows.Media.Color.FromRgb(192, 192, 192)
			};
		}
	}
}
