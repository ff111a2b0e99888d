/*
 * Shows live headset feedback through a gauge in grid column 1 and a status image that switches
 * between green, red and brown pictures. The constructor builds the gauge, hooks the adapter's
 * status and wave events, starts the connector program if needed and then asks the adapter to
 * connect. Both adapter handlers first re-run themselves on the UI thread, since CheckAccess shows
 * they can be raised elsewhere. The Unloaded handler detaches every subscription before it clears
 * statusImg, the gauge and the grid.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BellaRel;
namespace RendaFen
{
    /// <summary>
    /// Interaction logic for HeadsetControls.xaml
    /// </summary>
    public partial class HeadsetControls : UserControl
    {

        #region "definitions

        /// <summary>
        /// Attention level at or above which the status image turns green. The constructor sets it
        /// to 50.
        /// </summary>
        int m_AttentionThreshold;
        /// <summary>
        /// Most recent attention value from a full data wave. It is only compared against the
        /// threshold.
        /// </summary>
        int m_LastAttention;

        /// <summary>
        /// Drawing the feedback lines
        /// </summary>
        /// 
        Gauges m_GaugesControl;

        #endregion

        public HeadsetControls()
        {
            //
            // Controls initialization
            //
            InitializeComponent();
            // With 50, an attention of 50 shows green and 49 shows red.
            m_AttentionThreshold = 50;
            BrushConverter bc = new BrushConverter();
            m_GaugesControl = new Gauges((Brush)bc.ConvertFrom("#FFFFFF"), 0, "Attention", false);
            Grid.SetRow(m_GaugesControl, 0);
            Grid.SetColumn(m_GaugesControl, 1);
            this.HeadsetControlsGrid.Children.Add(m_GaugesControl);

            
            this.SizeChanged += new SizeChangedEventHandler(HeadsetControls_SizeChanged);

            // Handlers are attached only when an adapter already exists, while RunThinkGear and
            // ConnectToHeadset below still run either way.
            if (HeadsetAdapter.Adapter != null)
            {
                HeadsetAdapter.Adapter.AdapterStatusChanged += new AdapterStatusChangedHandler(Adapter_AdapterStatusChanged);
                HeadsetAdapter.Adapter.WaveReceived += new WaveReceivedHandler(Adapter_WaveReceived);
            }
            this.Unloaded += new RoutedEventHandler(HeadsetControls_Unloaded);


           
            // Subscribing comes first, so status changes raised after this point reach
            // Adapter_AdapterStatusChanged.
            RunThinkGear();
            HeadsetAdapter.ConnectToHeadset();
           
            

        }

        private void Adapter_WaveReceived(object sender, WaveReceivedEventArgs e)
        {
            // Dispatcher.Invoke blocks the caller until the UI thread has run the repeated call.
            // That call then passes CheckAccess and falls through.
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(delegate { Adapter_WaveReceived(sender, e); }));
                return;
            }
            FullDataWave fullWave = e.Wave as FullDataWave;

            // Waves of any other type are ignored, and the image stays unchanged.
            if (fullWave == null)
            {
                return;
            }

            m_LastAttention = fullWave.Attention;

            if(m_LastAttention >= m_AttentionThreshold)
                statusImg.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/buttonGreenOn.png"));
            else
                statusImg.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/buttonRedOff.png"));
        }

        private void HeadsetControls_Unloaded(object sender, RoutedEventArgs e)
        {
            if (HeadsetAdapter.Adapter != null)
            {
                // Removing with a new delegate works because delegates compare equal when their
                // target and method match.
                HeadsetAdapter.Adapter.WaveReceived -= new WaveReceivedHandler(Adapter_WaveReceived);
                HeadsetAdapter.Adapter.AdapterStatusChanged -= new AdapterStatusChangedHandler(Adapter_AdapterStatusChanged);
            }
            this.SizeChanged -= HeadsetControls_SizeChanged;
            // The handlers detached above each dereference statusImg or the gauge, so they are
            // removed before these references are cleared.
            m_GaugesControl = null;
            statusImg = null;
            this.HeadsetControlsGrid.Children.Clear();
        }

        public static void RunThinkGear()
        {
            // This relative path resolves against the current working directory, the same base
            // used to build the executable path below.
            string thinkgear_path = "./ThinkGear_Connector";
            string thinkgear_exe = "/ThinkGear_Connector/ThinkGear Connector.exe";

            // The name is given without an .exe extension, as GetProcessesByName expects.
            System.Diagnostics.Process[] procsByName = System.Diagnostics.Process.GetProcessesByName("ThinkGear Connector");

            // The connector starts only when its folder exists and no process of that name is
            // running, so repeated calls do not launch a second copy.
            if (Directory.Exists(thinkgear_path) && procsByName.Length == 0)
            {
                System.Diagnostics.Process.Start(Directory.GetCurrentDirectory() + thinkgear_exe);
            }
            
        }
     
        private void HeadsetControls_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The columns take 666, 167 and 167 thousandths of the width, which add up to the full
            // width. At 600 pixels they are 399.6, 100.2 and 100.2.
            this.HeadsetControlsGrid.ColumnDefinitions[0].Width = new GridLength((this.ActualWidth) * 666 / 1000);
            this.HeadsetControlsGrid.ColumnDefinitions[1].Width = new GridLength((this.ActualWidth) * 167 / 1000);
            this.HeadsetControlsGrid.ColumnDefinitions[2].Width = new GridLength((this.ActualWidth) * 167 / 1000);
            this.HeadsetControlsGrid.RowDefinitions[0].Height = new GridLength((this.ActualHeight) * 920 / 1000);

            // The image and the gauge match column 1's width and take 800 thousandths of the
            // height, inside a row of 920 thousandths. At 500 pixels high the row is 460 and each
            // control is 400.
            statusImg.Width = (this.ActualWidth) * 167 / 1000;
            statusImg.Height = (this.ActualHeight) * 800 / 1000;
            m_GaugesControl.Width = (this.ActualWidth) * 167 / 1000;
            m_GaugesControl.Height = (this.ActualHeight) * 800 / 1000;

            statusImg.Margin = new Thickness(0, 0, 0, (this.ActualHeight) * 0 / 100);
            m_GaugesControl.Margin = new Thickness(0, 0, 0, (this.ActualHeight) * 0 / 100); 
           
            
        }
        
        private void Adapter_AdapterStatusChanged(object sender, AdapterStatusChangedEventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(delegate { Adapter_AdapterStatusChanged(sender, e); }));
                return;
            }

            // Reads the adapter's current Status rather than anything carried in e.
            switch (HeadsetAdapter.Adapter.Status)
            {
                case AdapterStatus.CONNECTED:
                    // The calibrating check runs second, so the brown image wins when both flags
                    // are true. When neither flag is true, the image keeps its previous source.
                    if (HeadsetAdapter.isReallyConnected == true)
                    { statusImg.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/buttonGreenOn.png")); }
                    if (HeadsetAdapter.isCalibrating == true)
                    { statusImg.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/buttonBrownOn.png")); }
                    break;
                case AdapterStatus.CONNECTING:
                    statusImg.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/buttonBrownOn.png"));
                    break;
                case AdapterStatus.HEADSETNOTCONNECTED:
                    statusImg.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/buttonRedOff.png"));
                    break;
                // Any status not listed shows the same red image as HEADSETNOTCONNECTED.
                default:
                    statusImg.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/buttonRedOff.png"));
                    break;
            }
        }
        

    }
}
