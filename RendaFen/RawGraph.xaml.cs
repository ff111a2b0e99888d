/*
 * Plots the headset's raw wave samples live. The constructor sets up one graph line and subscribes
 * to the shared adapter's raw-wave event, but only if an adapter exists at that moment. It also
 * hooks resizing and unloading. Each event pushes its double samples onto the line, first hopping
 * to the UI thread when it is raised on another thread. Unloading detaches the handler again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RendaFen
{
    using BellaRel;

    /// <summary>
    /// Interaction logic for RawGraph.xaml
    /// </summary>
    public partial class RawGraph : UserControl
    {
        private Random rand;

        public RawGraph()
        {
            InitializeComponent();
            rand = new Random();

            CheckAndAddSeriesToRawGraphs();

            if (HeadsetAdapter.Adapter != null)
            {
                HeadsetAdapter.Adapter.RawWaveReceived += new RawWaveReceivedHandler(Adapter_RawDataReceived);
            }
            this.SizeChanged += new SizeChangedEventHandler(UserControl_SizeChanged);
            this.Unloaded += RawGraph_Unloaded;
        }

        private void RawGraph_Unloaded(object sender, RoutedEventArgs e)
        {
            // The control stops following the shared adapter once it leaves the view.
            if (HeadsetAdapter.Adapter != null)
            {
                // Removing a newly built delegate works because delegates with the same target and
                // method compare equal.
                HeadsetAdapter.Adapter.RawWaveReceived -= new RawWaveReceivedHandler(Adapter_RawDataReceived);
            }
        }

        private void CheckAndAddSeriesToRawGraphs()
        {
            // The line keeps 500 points on a fixed vertical range of -2048 to 2048. The series
            // name "trial" must match the one used in Adapter_RawDataReceived.
            this.graphUCRawEeg.CheckAndAddSeriesToGraph("trial", "rpm", System.Drawing.Color.Blue);
            this.graphUCRawEeg.NumberOfPoints = 500;
            this.graphUCRawEeg.GraphMaxHeight = 2048;
            this.graphUCRawEeg.GraphMinHeight = -2048;

        }

        void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.RawGraphGrid.ColumnDefinitions[0].Width = new GridLength(this.ActualWidth);
            this.RawGraphGrid.RowDefinitions[0].Height = new GridLength(this.ActualHeight);
        }

        void Adapter_RawDataReceived(object sender, RawWaveReceivedEventArgs e)
        {
            if (!this.CheckAccess())
            {
                // Invoke blocks the calling thread until the UI thread has rerun this handler. The
                // return then keeps the original call from touching the graph.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    Adapter_RawDataReceived(sender, e);
                }));
                return;
            }
            RawDataWave rawArr = e.WaveArrList as RawDataWave;

            if (rawArr != null)
            {
                for (int i = 0; i < rawArr.RawDataArrList.Count; i++)
                {
                    // Only elements whose runtime type name contains "Double" are plotted; all
                    // other elements in the list are skipped.
                    if (rawArr.RawDataArrList[i].GetType().ToString().Contains("Double"))
                    {
                        double param = (double)rawArr.RawDataArrList[i];
                        // rand.Next(0, 1) always returns 0, because its upper bound is exclusive.
                        this.graphUCRawEeg.AddPointToLine("trial", param, rand.Next(0, 1));
                    }
                }
            }
        }

    }
}
