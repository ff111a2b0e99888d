/*
 * Runs an external executable as a child window inside a Windows Forms Panel hosted in WPF. The
 * constructor records the path in PubVar and starts the process with the panel's window handle
 * after -parentHWND. It waits for the process to go idle and takes the panel's first child window
 * as unityHWND. Each resize moves that window to fill the panel and sends it WM_ACTIVATE. Text
 * commands go out through ConnectForm_Unity.Connect, and unloading stops the process.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using ConnectForm_Unity;

namespace RendaFen
{
    /// <summary>
    /// Interaction logic for EBUnityPlayer.xaml
    /// </summary>
    public partial class EBUnityPlayer : UserControl
    {
        Process process; //declare Process variable.

        static Random rnd = new Random();

        #region Using for Window

        //delegate of the window enum func
        internal delegate int WindowEnumProc(IntPtr hwnd, IntPtr lparam);

        //move window command import
        [DllImport("User32.dll")]
        private static extern bool MoveWindow(IntPtr handle, int x, int y, int width, int height, bool redraw);

        //enum window import
        [DllImport("user32.dll")]
        internal static extern bool EnumChildWindows(IntPtr hwnd, WindowEnumProc func, IntPtr lParam);

        //send message import
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, uint lParam);

        //consts for WndProc
        const int WM_ACTIVATE = 0x0006;
        const int WA_ACTIVE = 1;

        /// <summary>
        /// Zero until WindowEnum stores the child window found under videoPanel.
        /// </summary>
        IntPtr unityHWND = IntPtr.Zero;

        /// <summary>
        /// The last message that Call accepted; SendMessage skips a repeat of it.
        /// </summary>
        String prevLine = "";

        Connect connect = new Connect();

        #endregion


        // Constructor                        
        public EBUnityPlayer(String UnityExe)
        {
            InitializeComponent();

            this.SizeChanged += EBUnityPlayer_SizeChanged;
            this.Unloaded += EBUnityPlayer_Unloaded;

            PubVar.strUFileName = UnityExe;
            PubVar.strUMSG = "";
            connect.Call(PubVar.strFileName);
            // Any failure while starting or placing the process is caught and ignored, which
            // leaves the panel empty.
            try
            {
                process = new Process();
                process.StartInfo.FileName = PubVar.strUFileName;
                // The panel's window handle goes on the command line as an integer.
                process.StartInfo.Arguments = "-parentHWND " + videoPanel.Handle.ToInt32();
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                // Blocks until the started process's message loop is idle, before the child window
                // is looked up.
                process.WaitForInputIdle();

                //using api to move unity window
                MoveWindow(unityHWND, (videoPanel.Width) / 2, (videoPanel.Height) / 2, Convert.ToInt32(this.ActualWidth), Convert.ToInt32(this.ActualHeight), true);
                EnumChildWindows(videoPanel.Handle, new WindowEnumProc(WindowEnum), IntPtr.Zero); //find hwnd of unity
            }
            catch (Exception)
            {

            }
        }

        private void EBUnityPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            this.SizeChanged -= EBUnityPlayer_SizeChanged;

            KillProcess();

            process.Dispose();
        }

        public void KillProcess()
        {
            try
            {
                // Asks the main window to close, then calls Kill until HasExited turns true.
                // Exceptions, such as one for a process that never started, are ignored.
                process.CloseMainWindow();
                while (!process.HasExited)
                {
                    process.Kill();
                }
            }
            catch (Exception)
            {

            }
        }

        private void EBUnityPlayer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Fills the panel from its top-left corner and marks the window active again after
            // each resize.
            MoveWindow(unityHWND, 0, 0, videoPanel.Width, videoPanel.Height, true);

            SendMessage(unityHWND, WM_ACTIVATE, WA_ACTIVE, 0);
        }

        //sends message to Unity through the connector
        public void SendMessage(string message, int retries = 3)
        {
            // Example: sending "A", "A", "B" calls Connect for "A" and "B" only. prevLine changes
            // only after a successful Call, so a failed message is not treated as sent. On any
            // exception the method calls itself again with the same message, at most three times.
            if (prevLine.Equals(message))
            {
                return;
            }
            else
            {
                try
                {
                    connect.Call(message);
                    prevLine = message;
                }
                catch
                {
                    //retry
                    if (retries > 0)
                        this.SendMessage(message, retries - 1);
                }
            }

        }

        private int WindowEnum(IntPtr hwnd, IntPtr lparam)
        {
            unityHWND = hwnd;

            SendMessage(unityHWND, WM_ACTIVATE, WA_ACTIVE, 0);

            // Returning 0 stops EnumChildWindows after the first child, so unityHWND is the first
            // child window enumerated.
            return 0; //always stop
        }

    }
}
