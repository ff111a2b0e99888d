using BellaRel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Media;

namespace RendaFen
{
	///<summary>
	/// Interaction logic for EBSingleGraph.xaml
	///</summary>
	public partial class EBSingleGraph : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Kept-point limit per series; it stays 0 until NumberOfPoints is set.
		/// </summary>
		private int m_NumberOfPoints;
		private int m_NumberOfSeries;
		private double m_MinNumberOfPoints;
		private double m_MaxNumberOfPoints;
		private double m_yMinHeight;
		private double m_yMaxHeight;

		public EBSingleGraph()
		{
			this.InitializeComponent();
			m_MinNumberOfPoints = 10d;
			m_NumberOfSeries = 1;
			m_MaxNumberOfPoints = 400d;
			m_yMinHeight = 0.02;
			m_yMaxHeight = 0.88;
			SetupChartProperties(m_NumberOfSeries);
		}

		/// <summary>
		/// Write-only. The value is read as thousandths of the span between the min and max counts,
		/// with the min as a floor. With 10 and 400, a value of 500 gives 390 * 0.5 = 195 points,
		/// and 10 gives 3.9, which is raised to 10. Changing the min or max later does not
		/// recompute it.
		/// </summary>
		public int NumberOfPoints
		{
			set
			{
				int numberOfrange = (int)m_MaxNumberOfPoints - (int)m_MinNumberOfPoints;
				double percentage = value / 1000d;
				double currentNumber = numberOfrange * percentage;

				if (currentNumber < m_MinNumberOfPoints)
				{
					currentNumber = m_MinNumberOfPoints;
				}
				m_NumberOfPoints = (int)currentNumber;
			}
		}

		/// <summary>
		/// The name must match an existing series. An empty series gives 0.
		/// </summary>
		public double LastPoint(string name)
		{
			if (chart1.Series[name].Points.Count == 0)
				return 0;
			return chart1.Series[name].Points[chart1.Series[name].Points.Count - 1].YValues[0];
		}

		public double MaxNumberOfPoints
		{
			get
			{
				return m_MaxNumberOfPoints;
			}
			set
			{
				m_MaxNumberOfPoints = value;
			}
		}

		public double MinNumberOfPoints
		{
			get
			{
				return m_MinNumberOfPoints;
			}
			set
			{
				m_MinNumberOfPoints = value;
			}
		}

		public double GraphMinHeight
		{
			get
			{
				return chart1.ChartAreas[0].AxisY.Minimum;
			}
			set
			{
				m_yMinHeight = value;
				chart1.ChartAreas[0].AxisY.Minimum = value;
			}
		}

		public double GraphMaxHeight
		{
			get
			{
				return chart1.ChartAreas[0].AxisY.Maximum;
			}
			set
			{
				m_yMaxHeight = value;
				chart1.ChartAreas[0].AxisY.Maximum = value;
			}
		}

		///<summary>
		/// Configuration of the chart component.
		///</summary>
		private void SetupChartProperties(int amount)
		{
			// The handler is subscribed here, so this must run only once. The loop indexes
			// ChartAreas and Legends by the amount given, and the markup declares one of each, so
			// amount must not exceed 1.
			chart1.Customize += chart1_Customize;
			chart1.Series.Clear();

			for (int i = 0; i < amount; i++)
			{
				chart1.ChartAreas[i].AxisX.MinorGrid.Enabled = false;
				chart1.ChartAreas[i].AxisX.MinorTickMark.Enabled = false;
				chart1.ChartAreas[i].AxisX.MinorTickMark.Interval = 15;
				chart1.ChartAreas[i].AxisX.MajorGrid.Interval = 30;
				chart1.ChartAreas[i].AxisX.MajorTickMark.Interval = 30;
				chart1.ChartAreas[i].AxisX.MajorGrid.LineWidth = 0;
				chart1.ChartAreas[i].AxisX.Interval = 5;
				chart1.ChartAreas[i].AxisX.Minimum = 0;
				chart1.ChartAreas[i].AxisY.Minimum = 0;
				chart1.ChartAreas[i].AxisY.Maximum = 1;
				// labels of the coordinate system not shown
				chart1.ChartAreas[i].AxisY.LabelStyle.Enabled = false;
				chart1.ChartAreas[i].AxisX.LabelStyle.Enabled = false;
				//label describing the curves
				chart1.Legends[i].LegendStyle = LegendStyle.Table;
				chart1.Legends[i].TableStyle = LegendTableStyle.Auto;
				chart1.Legends[i].Docking = Docking.Top;
				chart1.Legends[i].Alignment = System.Drawing.StringAlignment.Center;
				chart1.ChartAreas[i].AxisX.Title = "Raw EEG Graph";
			}
			chart1.AntiAliasing = AntiAliasingStyles.All;
			chart1.TextAntiAliasingQuality = TextAntiAliasingQuality.High;
		}

		///<summary>
		/// A mapping is created for each series.
		/// Each series contains a list of field pairs, the x and y values.
		/// data series are only added if they are not available.
		/// an exception is thrown if the Series are there. This will be prevented with a check.
		///</summary>
		///<param name="strPinDescription">Description of the pin associated with the series</param>
		///<param name="strUnit">Unit of the value represented by the series</param> 
		///<param name="color">Color of the series</param> 
		public void CheckAndAddSeriesToGraph(string strPinDescription, string strUnit, System.Drawing.Color color)
		{
			// A duplicate name leaves the existing series as it is, including its colour and unit
			// text.
			foreach (var s in chart1.Series)
			{
				if (s.Name == strPinDescription)
				{
					return;
				}
			}
			var series = chart1.Series.Add(strPinDescription);
			series.Color = color;
			series.ChartType = SeriesChartType.FastLine;
			series.BorderWidth = 1;
			series.ShadowOffset = 1;
			series.IsVisibleInLegend = false;
			series.LegendText = strPinDescription + " (" + strUnit + ")";
			series.LegendToolTip = strPinDescription + " (" + strUnit + ")";
		}

		///<summary>
		///delete all associated sequences, deletes all pairs
		///</summary>
		internal void ClearSeriesFromGraph()
		{
			chart1.Series.Clear();
		}

		///<summary>
		///deletes all data points
		///</summary>
		internal void ClearCurveDataPointsFromGraph()
		{
			foreach (Series series in chart1.Series)
			{
				series.Points.Clear();
			}
		}

		///<summary>
		/// Adds a point to the named series and drops the oldest points beyond the configured number.
		///</summary>
		///<param name="strPinName">Name of the pin</param>
		///<param name="dValueY">Pin value</param>
		///<param name="dValueX">Timestamp</param>
		public void AddPointToLine(string strPinName, double dValueY, double dValueX)
		{
			// Updates are suspended so that adding and trimming redraw once, and every call must
			// reach ResumeUpdates.
			chart1.Series.SuspendUpdates();
			chart1.Series[strPinName].Points.AddXY(dValueX, dValueY);
			// In the normal case the series is one point over the limit, so only the oldest point
			// goes.
			if (chart1.Series[strPinName].Points.Count - 1 == m_NumberOfPoints)
			{
				chart1.Series[strPinName].Points.RemoveAt(0);
			}
			else
			{
				// This runs when the limit was lowered below the current count, and removes the
				// oldest points until the series fits.
				while (chart1.Series[strPinName].Points.Count > m_NumberOfPoints)
				{
					chart1.Series[strPinName].Points.RemoveAt(0);
				}
			}
			chart1.Series.ResumeUpdates();
		}

		///<summary>
		/// a String functions for conversion into time format h, m, s
		///</summary>
		///<param name="sender"></param>
		///<param name="e"></param>
		void chart1_Customize(object sender, EventArgs e)
		{
			CustomLabelsCollection cc = ((Chart)sender).ChartAreas[0].AxisX.CustomLabels;
			for (int i = 0; i < cc.Count; i++)
			{
				// Each label text is read as seconds using the current culture. 65 gives 01:05 and
				// 3725 gives 01:02:05, and a day or more adds a leading day field.
				TimeSpan span = TimeSpan.FromSeconds(Double.Parse(cc[i].Text));
				if (span.Days > 0)
				{
					cc[i].Text = span.Days.ToString("00") + ":" + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":"
								+ span.Seconds.ToString("00");
				}
				else if (span.Hours > 0)
				{
					cc[i].Text = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
				}
				else
				{
					cc[i].Text = span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
				}
			}
		}


	}
}
