/*
 * Turns packets from HeadsetData into a connection status and into wave events for the rest of the
 * program. ConnectToHeadset opens a TCP connection on the local machine, asks for raw JSON output
 * and hands the stream to HeadsetData, whose read thread raises PacketDataRecieved. Each adapter
 * handles that in DataRecieved, which builds a FullDataWave, updates the running maxima and raises
 * the wave, status, focus and meditation events. Counters keep a single odd reading from flipping
 * a status. Most state is static and shared, and every event is raised on the read thread or, in
 * test mode, on a generator thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrainWaves.Core;

namespace BellaRel
{
    /// <summary>
    /// Status values reported through AdapterStatusChanged; SCANNING is the first member, so it is
    /// also the default value of an unset status field.
    /// </summary>
    public enum AdapterStatus { SCANNING, CONNECTING, DEVICENOTFOUND, DEVICECONNECTFAILED, DEVICEDISCONNECTED, HEADSETNOTCONNECTED, CONNECTED, WEAKSIGNAL };

    public class HeadsetAdapter
    {
        private static readonly Random _Random = new Random();
        /// <summary>
        /// Shared instance created when the type initialises; the constructor stays public, and
        /// every further instance also subscribes to HeadsetData packets.
        /// </summary>
        private static readonly HeadsetAdapter m_Adapter = new HeadsetAdapter();
        private static TcpClient client;
        private static Stream stream;

        private static byte[] buffer = new byte[2048];
        /// <summary>
        /// JSON command sent once after connecting, asking the connector for raw samples in JSON
        /// format.
        /// </summary>
        private static byte[] myWriteBuffer = Encoding.ASCII.GetBytes("{\"enableRawOutput\": true, \"format\": \"Json\"}");

        /// <summary>
        /// Up to 100 raw samples copied from the latest list; RawWaveReceived fires only when it
        /// holds exactly 100 and no zero entry cut the copy short.
        /// </summary>
        static private ArrayList rawArrList = new ArrayList();
        /// <summary>
        /// Latest raw list, amplitudes and eSense data; a packet with null for any of them leaves
        /// the previous value in place, so later waves reuse it.
        /// </summary>
        private static ArrayList allRawArrList = new ArrayList();
        private static double[] amplitudesArr;
        /// <summary>
        /// Poor-signal level from the latest packet; -1 means HeadsetData has read none yet, and
        /// scanning packets report 200.
        /// </summary>
        private static int poorSignalData = 200;
        private static Boolean passArrData = true;
        private static SenseData esenseData;
        /// <summary>
        /// Running maximum of every field over all waves; nothing in this class resets it.
        /// </summary>
        public static FullDataWave _MaxValues = new FullDataWave();
        /// <summary>
        /// Set when eSense reports nonzero meditation and cleared when it reports zero; while
        /// false, a calibrating packet switches to CONNECTED and sets isCalibrating.
        /// </summary>
        public static bool isReallyConnected = false;
        public static bool isCalibrating = false;

        private AdapterStatus m_status;
        /// <summary>
        /// Counts packets in a row that produced no wave; any produced wave resets it.
        /// </summary>
        private int m_WrongWaveCounter;
        /// <summary>
        /// Shared by both weak-signal checks in DataRecieved: it climbs to at most 3, switches to
        /// WEAKSIGNAL on reaching 2, and only a zero count lets a good level return to CONNECTED.
        /// </summary>
        private int m_WeakSignalCounter;
        private int m_OutOfFocusCounter;
        private int m_OutOfMeditationCounter;
        private string m_Serial;
        private bool m_Authorized;
        private long m_DisconnectedTime;

        public event WaveReceivedHandler WaveReceived;
        public event RawWaveReceivedHandler RawWaveReceived;
        public event AdapterStatusChangedHandler AdapterStatusChanged;
        public event EventHandler SerialFound;
        public event EventHandler AuthorizationChanged;
        public event EventHandler FocusChanged;
        public event EventHandler MeditationChanged;
        public event EventHandler PoorSignalChanged;

        public static HeadsetAdapter Adapter
        {
            get { return m_Adapter; }
        }

        public int PoorSignal
        {
            get { return poorSignalData; }
        }

        // GeneratingTestValuesMode
        private Thread thread_RandomValuesGen = null;

        #region Methods

        // Public Methods

        public HeadsetAdapter()
        {
            m_Serial = null;
            m_Authorized = false;
            // Starting both counters at 5, past the threshold of 2, makes Focused and Meditated
            // false and makes the first reading of 30 or more raise its change event.
            m_OutOfFocusCounter = 5;
            m_OutOfMeditationCounter = 5;
            m_WrongWaveCounter = 0;
            // m_status already defaults to SCANNING, so this call changes nothing and raises no
            // event.
            ChangeStatus(AdapterStatus.SCANNING);
            Serial = "123456789";

            // Subscribes to a static event, so every instance handles every packet; this class
            // never removes the subscription.
            HeadsetData.PacketDataRecieved += DataRecieved;
        }

        /// <summary>
        /// Connects to port 13854 on the local machine and sends the JSON command; a
        /// SocketException is swallowed and leaves stream as it was, and reading starts only if a
        /// readable stream exists.
        /// </summary>
        public static void ConnectToHeadset()
        {
            try
            {
                 client = new TcpClient("127.0.0.1", 13854);
                 stream = client.GetStream();

                if (stream.CanWrite)
                    stream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
            }
            catch (SocketException)
            {
            }

            // HeadsetData then reads on timers, every 500 ms while the connector scans and every
            // 160 ms once raw data flows.
            if (stream != null)
                if (stream.CanRead)
                    HeadsetData.RunThreadTimer(stream);
        }

        /// <summary>
        /// Aborts HeadsetData's read thread and stops and discards both of its timers.
        /// </summary>
        public static void StopHeadset()
        {
            HeadsetData.StopHeadset();
        }

        // Private Methods
        private void DataRecieved(object sender, RequestDataRecievedFastEventArgs e)
        { 
            // Runs on HeadsetData's read thread, so any handler this method raises must dispatch
            // to the UI thread before touching WPF elements.
            if (e.RawArrList != null)
                allRawArrList = e.RawArrList;
            if (e.Amplitudes != null)
                amplitudesArr = e.Amplitudes;
            if (e.ESenseData != null)
                esenseData = e.ESenseData;

            poorSignalData = e.PoorSignal;

            // Connect status checks
            if (e.Status.Equals("scanning") || e.Status.Equals("notscanning"))
                ChangeStatus(AdapterStatus.SCANNING);
            else
            {
                // A weakSignal status from HeadsetData's range check: during calibration it
                // switches only when the shared counter reaches 2, otherwise it switches at once.
                if (e.Status.Equals("weakSignal") && !(Status == AdapterStatus.WEAKSIGNAL))
                {
                    if (m_WeakSignalCounter < 3 && isCalibrating)
                    {
                        m_WeakSignalCounter++;
                        if (m_WeakSignalCounter == 2)
                            ChangeStatus(AdapterStatus.WEAKSIGNAL);
                    }
                    else
                    {
                        ChangeStatus(AdapterStatus.WEAKSIGNAL);
                    }
                }
                else
                {
                    // The first calibrating packet while not really connected reports CONNECTED
                    // and marks calibration; any other status switches to CONNECTED unless the
                    // status is already WEAKSIGNAL.
                    if (e.Status.Equals("calibrating") && isReallyConnected.Equals(false))
                    {
                        ChangeStatus(AdapterStatus.CONNECTED);
                        isCalibrating = true;
                    }
                    else if (Status != AdapterStatus.WEAKSIGNAL && !(Status == AdapterStatus.CONNECTED))
                        ChangeStatus(AdapterStatus.CONNECTED);
                }
            }

            bool isDataValid = false;
            FullDataWave waveData = null;
            // Reset for each packet; the copy loop clears it when it meets a zero entry, which
            // withholds RawWaveReceived.
            passArrData = true;

            // A list of 100 or more creates a wave even if nothing else is present, and its first
            // 100 entries are copied; an entry whose text is "0" stops the copy and blocks the raw
            // event.
            if (allRawArrList.Count >= 100)
            {
                rawArrList = new ArrayList();

                // Check raw data
                if (waveData == null)
                    waveData = new FullDataWave();
                if (allRawArrList.IndexOf(0) == -1)
                {
                    for (int i = 0; i < allRawArrList.Count; i++)
                    {
                        if (rawArrList.Count == 100)
                        {
                            break;
                        }

                        if (allRawArrList[i].ToString().Equals("0"))
                        {
                            passArrData = false;
                            break;
                        }
                        rawArrList.Add(allRawArrList[i]);
                    }
                }
            }

            // Check PoorSignal
			if (poorSignalData != -1)
			{
                if (waveData == null)
                    waveData = new FullDataWave();
                // PoorSignalChanged fires for every packet with a known level, even when the level
                // matches the previous one.
                if (PoorSignalChanged != null)
					PoorSignalChanged(this, e);

				waveData.WeakSignal = poorSignalData;
			}

            // Check ESense data
            if (esenseData != null && !e.Status.Equals("scanning") && !e.Status.Equals("notscanning"))
            {
                if (waveData == null)
                    waveData = new FullDataWave();

                waveData.Attention = esenseData.attention;
                _MaxValues.Attention = (waveData.Attention > _MaxValues.Attention ? waveData.Attention : _MaxValues.Attention);
                waveData.Meditation = esenseData.meditation;
                _MaxValues.Meditation = (waveData.Meditation > _MaxValues.Meditation ? waveData.Meditation : _MaxValues.Meditation);

                // Nonzero meditation counts as real contact and ends calibration; zero meditation
                // switches the status to WEAKSIGNAL.
                if (waveData.Meditation != 0)
                {
                    isReallyConnected = true;
                    isCalibrating = false;
                    if (Status != AdapterStatus.CONNECTED)
                        ChangeStatus(AdapterStatus.CONNECTED);
                }
                else
                {
                    isReallyConnected = false;
                    isCalibrating = false;
                    if (Status != AdapterStatus.WEAKSIGNAL)
                        ChangeStatus(AdapterStatus.WEAKSIGNAL);
                }
            }
            else if (waveData != null)
            {
                waveData.Attention = -1;
                waveData.Meditation = -1;
            }

            // Check amplitudes data
            double gain = 1000;
            // Indexes 0 to 7 are delta, theta, alpha1, alpha2, beta1, beta2, gamma1 and gamma2;
            // each band is set only from a nonzero, non-NaN amplitude, scaled by gain, and raises
            // its own maximum.
            if (amplitudesArr != null && amplitudesArr[0] != 0 && !double.IsNaN(amplitudesArr[0]))
            {
                if (waveData == null)
                    waveData = new FullDataWave();
                waveData.PowerDelta = amplitudesArr[0] * gain;
                if (waveData.PowerDelta > _MaxValues.PowerDelta)
                    _MaxValues.PowerDelta = waveData.PowerDelta;
            }

            if (amplitudesArr != null && amplitudesArr[1] != 0 && !double.IsNaN(amplitudesArr[1]))
            {
                if (waveData == null)
                    waveData = new FullDataWave();
                waveData.PowerTheta = amplitudesArr[1] * gain;
                if (waveData.PowerTheta > _MaxValues.PowerTheta)
                    _MaxValues.PowerTheta = waveData.PowerTheta;
            }
            if (amplitudesArr != null && amplitudesArr[2] != 0 && !double.IsNaN(amplitudesArr[2]))
            {
                if (waveData == null)
                    waveData = new FullDataWave();
                waveData.PowerAlpha1 = amplitudesArr[2] * gain;
                if (waveData.PowerAlpha1 > _MaxValues.PowerAlpha1)
                    _MaxValues.PowerAlpha1 = waveData.PowerAlpha1;
            }
            if (amplitudesArr != null && amplitudesArr[3] != 0 && !double.IsNaN(amplitudesArr[3]))
            {
                if (waveData == null)
                    waveData = new FullDataWave();
                waveData.PowerAlpha2 = amplitudesArr[3] * gain;
                if (waveData.PowerAlpha2 > _MaxValues.PowerAlpha2)
                    _MaxValues.PowerAlpha2 = waveData.PowerAlpha2;
            }
            if (amplitudesArr != null && amplitudesArr[4] != 0 && !double.IsNaN(amplitudesArr[4]))
            {
                if (waveData == null)
                    waveData = new FullDataWave();
                waveData.PowerBeta1 = amplitudesArr[4] * gain;
                if (waveData.PowerBeta1 > _MaxValues.PowerBeta1)
                    _MaxValues.PowerBeta1 = waveData.PowerBeta1;
            }
            if (amplitudesArr != null && amplitudesArr[5] != 0 && !double.IsNaN(amplitudesArr[5]))
            {
                if (waveData == null)
                    waveData = new FullDataWave();
                waveData.PowerBeta2 = amplitudesArr[5] * gain;
                if (waveData.PowerBeta2 > _MaxValues.PowerBeta2)
                    _MaxValues.PowerBeta2 = waveData.PowerBeta2;
            }
            if (amplitudesArr != null && amplitudesArr[6] != 0 && !double.IsNaN(amplitudesArr[6]))
            {
                if (waveData == null)
                    waveData = new FullDataWave();
                waveData.PowerGamma1 = amplitudesArr[6] * gain;
                if (waveData.PowerGamma1 > _MaxValues.PowerGamma1)
                    _MaxValues.PowerGamma1 = waveData.PowerGamma1;
            }
            if (amplitudesArr != null && amplitudesArr[7] != 0 && !double.IsNaN(amplitudesArr[7]))
            {
                if (waveData == null)
                    waveData = new FullDataWave();
                waveData.PowerGamma2 = amplitudesArr[7] * gain;
                if (waveData.PowerGamma2 > _MaxValues.PowerGamma2)
                    _MaxValues.PowerGamma2 = waveData.PowerGamma2;
            }

            if (waveData != null)
            {
                if (RawWaveReceived != null)
                    if (rawArrList.Count == 100 && passArrData)
                        RawWaveReceived(this, new RawWaveReceivedEventArgs(new RawDataWave(rawArrList)));

                if (WaveReceived != null)
                    WaveReceived(this, new WaveReceivedEventArgs(waveData));

                // Second weak-signal check, on the level itself: above 30 counts up and switches
                // to WEAKSIGNAL at 2; 30 or less counts down, and only a reading that finds the
                // count at 0 switches to CONNECTED. From 2, good readings take it to 1, then 0,
                // and the third switches.
                if (poorSignalData != -1)
                {
                    if (waveData.WeakSignal > 30)
                    {
                        if (m_WeakSignalCounter < 3)
                        {
                            m_WeakSignalCounter++;
                            if (m_WeakSignalCounter == 2)
                            {
                                ChangeStatus(AdapterStatus.WEAKSIGNAL);
                            }
                        }
                    }
                    else
                    {
                        if (m_WeakSignalCounter == 0)
                        {
                            ChangeStatus(AdapterStatus.CONNECTED);
                        }
                        m_WeakSignalCounter--;
                        m_WeakSignalCounter = m_WeakSignalCounter < 0 ? 0 : m_WeakSignalCounter;
                    }
                }
                else
                {
                    // With no poor-signal level yet, nonzero attention and meditation are enough
                    // for CONNECTED.
                    if (esenseData != null &&
                        esenseData.attention != 0 &&
                        esenseData.meditation != 0)
                    {
                        ChangeStatus(AdapterStatus.CONNECTED);
                        m_WeakSignalCounter--;
                        m_WeakSignalCounter = m_WeakSignalCounter < 0 ? 0 : m_WeakSignalCounter;
                    }
                }

                m_WrongWaveCounter = 0;
                m_DisconnectedTime = 0;
                // Focus and meditation follow one rule: a value under 30 counts up and raises the
                // change event when the count reaches 2; a value of 30 or more after 2 or more low
                // ones raises it again and resets. Readings 25, 25, 40 raise it on the second and
                // third.
                if (esenseData != null)
                {
                    // With a level above 20 the method returns inside this branch, which also
                    // skips the meditation check below.
                    if (waveData.Attention < 30)
                    {
                        // Ignore if weak signal
                        if (waveData.WeakSignal > 20)
                            return;

                        m_OutOfFocusCounter++;

                        if (m_OutOfFocusCounter == 2)
                            if (FocusChanged != null)
                                FocusChanged(this, e);
                    }
                    else
                    {
                        if (m_OutOfFocusCounter >= 2)
                        {
                            m_OutOfFocusCounter = 0;
                            if (FocusChanged != null)
                                FocusChanged(this, e);
                        }

                        m_OutOfFocusCounter = 0;
                    }

                    if (waveData.Meditation < 30)
                    {
                        // Ignore if weak signal
                        if (waveData.WeakSignal > 20)
                            return;

                        m_OutOfMeditationCounter++;

                        if (m_OutOfMeditationCounter == 2)
                            if (MeditationChanged != null)
                                MeditationChanged(this, e);
                    }
                    else
                    {
                        if (m_OutOfMeditationCounter >= 2)
                        {
                            m_OutOfMeditationCounter = 0;
                            if (MeditationChanged != null)
                                MeditationChanged(this, e);
                        }

                        m_OutOfMeditationCounter = 0;
                    }
                }
            }
            else
            {
                if (!isDataValid)
                {
                    // If my wave data invalid increase counter
                    m_WrongWaveCounter++;
                    // Fires only on the fourth wave-less packet in a row; later ones keep counting
                    // without switching again.
                    if (m_WrongWaveCounter == 4)
                    {
                        ChangeStatus(AdapterStatus.HEADSETNOTCONNECTED);
                        m_DisconnectedTime = 0;
                    }

                    if (m_DisconnectedTime > 10)
                    {
                        m_DisconnectedTime = 0;
                        m_WrongWaveCounter = 0;
                    }
                }
                else
                {
                    if (RawWaveReceived != null)
                        if (rawArrList.Count == 100 && passArrData)
                            RawWaveReceived(this, new RawWaveReceivedEventArgs(new RawDataWave(rawArrList)));
                }
            }

        }

        /// <summary>
        /// Stores and announces only a real change, so repeated calls with the same status raise
        /// nothing.
        /// </summary>
        private void ChangeStatus(AdapterStatus status)
        {
            if (m_status.Equals(status))
                return;

            m_status = status;
            if (AdapterStatusChanged != null)
                AdapterStatusChanged(this, new AdapterStatusChangedEventArgs(status));
        }
        #endregion Methods 
        public AdapterStatus Status
        {
            get { return m_status; }
        }

        /// <summary>
        /// Setting Serial raises SerialFound every time, even for an unchanged value; Authorized
        /// does the same with AuthorizationChanged.
        /// </summary>
        public string Serial
        {
            get { return m_Serial; }
            set
            {
                m_Serial = value;
                if (SerialFound != null)
                    SerialFound(this, new EventArgs());
            }
        }

        public bool Authorized
        {
            get { return m_Authorized; }
            set
            {
                m_Authorized = value;
                if (AuthorizationChanged != null)
                    AuthorizationChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Focused and Meditated stay true while fewer than 2 low readings in a row have been
        /// counted.
        /// </summary>
        public bool Focused
        {
            get { return m_OutOfFocusCounter < 2; }
        }

        public bool Meditated
        {
            get { return m_OutOfMeditationCounter < 2; }
        }

        /// <summary>
        /// Test mode: true starts one generator thread, and a second true does nothing; false
        /// aborts it. The getter reports whether that thread exists.
        /// </summary>
        public bool GenerateRandomValues
        {
            get
            {
                return thread_RandomValuesGen != null;
            }
            set
            {
                if (value == true)
                {
                    if (thread_RandomValuesGen != null)
                        return;

                    thread_RandomValuesGen = new Thread(new ThreadStart(RawValuesGenerator));
                    thread_RandomValuesGen.Start();
                }
                else
                {
                    if (thread_RandomValuesGen == null)
                        return;

                    thread_RandomValuesGen.Abort();
                    thread_RandomValuesGen = null;
                }
            }
        }

        /// <summary>
        /// Runs until aborted: every 80 ms, if anyone listens, sends a RawDataWave holding one
        /// random sample from -2048 to 2046, unlike the 100-sample lists from the headset.
        /// </summary>
        private void RawValuesGenerator()
        {
            while (true)
            {
                if (RawWaveReceived != null)
                {
                    ArrayList _tempArrList = new ArrayList();

                    _tempArrList.Add(_Random.Next(-2048, 2047));

                    RawWaveReceived(this, new RawWaveReceivedEventArgs(new RawDataWave(_tempArrList)));
                }

                Thread.Sleep(80);
            }
        }

    }

}
