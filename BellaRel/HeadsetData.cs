using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using BrainWaves.Core;

namespace BellaRel
{
	/// <summary>
	/// Reads the connector stream on timer ticks. The 500 ms timer polls while the headset is
	/// scanning; once raw data appears, reading switches to the 160 ms timer.
	/// </summary>
	public class HeadsetData
	{
		//Public event for args after close background synchro
		public static event DataRecievedFastEventHandler PacketDataRecieved;

		//Start syncro stream with TGC
		public static void RunThreadTimer(Stream stream)
		{
			m_stream = stream;
			windowTimer.Interval = TimeSpan.FromMilliseconds(500);
			// Each call adds another Tick handler, so calling this twice calls TimerFunction twice
			// per tick.
			windowTimer.Tick += TimerFunction;
			windowTimer.Start();



			// graphTimer gets its handler here but starts only when raw data arrives.
			graphTimer.Interval = TimeSpan.FromMilliseconds(160);
            graphTimer.Tick += TimerFunction;
		}

		//Stream method
		protected static void TimerFunction(object sender, EventArgs e)
		{
			// Stream.Read blocks, so each tick reads on its own thread and keeps the UI thread
			// free. A tick starts no read while the previous one still runs, as they share the
			// buffer and the queue below.
			if (syncThread != null && syncThread.IsAlive)
				return;
			syncThread = new Thread(new ThreadStart(ThreadFunction));
			syncThread.Start();
		}

		private static Stream m_stream;
		private static int m_currentPoorSignal = -1;
		private static int m_lastPoorSignal = -1;

        private static int fftBufferCount = 0;
		private static byte[] myWriteBuffer = Encoding.ASCII.GetBytes("{\"enableRawOutput\": true, \"format\": \"Json\"}");
		private static byte[] buffer = new byte[2048];
        private static bool isScanning = false;
        private static int bytesRead;
		private static ArrayList rawArrList = new ArrayList();

		//Timer variables
		private static DispatcherTimer windowTimer = new DispatcherTimer();
		private static DispatcherTimer graphTimer = new DispatcherTimer();

		//New variables for arraylist method
		private static SenseData m_currentESenseData = null;
		private static SenseData m_lastESenseData = null;
		private static Queue rawQueueList = new Queue();
		private static double[] pairRawArrList = new double[200];
		private static double[] fftBuffer = new double[200];
		private static double[] rawWindow = new double[100];
		private static double[] amplitudes;
        public static string lastStatus = "";

		private static Thread syncThread = null;

		//Get packet data from socket
		private static void ThreadFunction()
		{
			// One read of up to 2048 bytes can hold several packets, which are split on carriage
			// returns below. A packet cut at the buffer edge fails to parse and is dropped.
			try
			{
				bytesRead = m_stream.Read(buffer, 0, buffer.Length);
			}
			catch (IOException)
			{
				// The connection dropped: this tick reads nothing.
				return;
			}
            string readStatus = "";

            if (Encoding.UTF8.GetString(buffer, 0, bytesRead).IndexOf("raw") != -1)
            {
                readStatus = "raw";
            }
            else if (Encoding.UTF8.GetString(buffer, 0, bytesRead).IndexOf("notscanning") != -1)
            {
                readStatus = "notscanning";
            }
            else if (Encoding.UTF8.GetString(buffer, 0, bytesRead).IndexOf("scanning") != -1)
            {
                readStatus = "scanning";
            }

            if (readStatus.Equals("raw") && isScanning == true)
            {
                graphTimer.IsEnabled = true;
                graphTimer.Start();

                windowTimer.Stop();
                windowTimer.IsEnabled = false;
                isScanning = false;
            }
            else if (readStatus.Equals("scanning") || 
                (readStatus.Equals("notscanning") && isScanning == false))
            {
                // Sent once on entering scan mode, with poor signal 200 and no eSense.
                if (PacketDataRecieved != null)
                    if (!readStatus.Equals("") && !isScanning)
                        PacketDataRecieved(null, new RequestDataRecievedFastEventArgs(rawArrList, amplitudes, null, 200, readStatus));
                
		        isScanning = true;

                windowTimer.IsEnabled = true;
                windowTimer.Start();

                graphTimer.Stop();
                graphTimer.IsEnabled = false;
            }

            if (isScanning)
                return;

            string[] packetArr = Encoding.UTF8.GetString(buffer, 0, bytesRead).Split('\r');
            rawArrList = new ArrayList();

            for (int i = 0; i < packetArr.Length; i++)
            {
                try
                {
                    PacketData packetData = ParseJSON(packetArr[i].Trim());
                

            //Get Poor Signal status
            if (packetData.poorSignalLevel != 0)
                if (m_currentPoorSignal != packetData.poorSignalLevel)
					m_currentPoorSignal = packetData.poorSignalLevel;

			//Get ESense
			if (packetData.eSense != null)
			{
				// An eSense packet sets the level unconditionally. Elsewhere a level of 0 is
				// skipped, because a missing key also reads as 0.
				m_currentESenseData = packetData.eSense;
				m_currentPoorSignal = packetData.poorSignalLevel;
			}

			//Check RawLevel
			if (packetData.rawEeg != 0)
			{
				//Filling arr structure
				if (rawQueueList.Count < 100)
				{
					//Fill queue
					rawQueueList.Enqueue(packetData.rawEeg);
				}
				else
				{
					//Remove first value from arr
					rawQueueList.Dequeue();
					// The queue keeps the newest 100 nonzero samples.
					rawQueueList.Enqueue(packetData.rawEeg);
				}
			}

			//Fired Queue #1 full
			if (rawQueueList.Count >= 100)
			{
				// Draining the queue empties it, so windows never overlap and each one needs 100
				// new samples.
				rawArrList = new ArrayList();
				bool passRangeTest = true;
				for (int i2 = 0; i2 < rawWindow.Length; i2++)
				{
					if (rawQueueList.Count != 0)
						rawWindow[i2] = Convert.ToDouble(rawQueueList.Dequeue());

					//look for values that are outside range from -1000 to 1000 expected uVolts range
					if (rawWindow[i2] > 1000 || rawWindow[i2] < -1000)
					passRangeTest = false;

					rawArrList.Add(rawWindow[i2]);
				}

				//Check if need calibrating or weak signal
				if (passRangeTest)
					lastStatus = "calibrating";
				else
					lastStatus = "weakSignal";

				//Copy 2-nd temp array
				Array.Copy(rawWindow, 0, fftBuffer, fftBufferCount, rawWindow.Length);
				//Calculate FFT
				try
				{
					// The input is a 200-slot buffer filled 100 at a time. After the first window
					// only the first half holds data; the second window fills the rest, and then
					// the buffer is cleared. A FileNotFoundException keeps the previous
					// amplitudes.
					amplitudes = Spectrum.CalcWavesAmplitudes(fftBuffer, 100, true);
				}
				catch (FileNotFoundException)
				{
				}
				//Add length of array
				fftBufferCount += rawWindow.Length;
				//If 200 values, clear all
				if (fftBufferCount >= fftBuffer.Length)
				{
					fftBufferCount = 0;
					Array.Clear(fftBuffer, 0, fftBuffer.Length);
				}
				//Emit command to Main Thread and GC. Full prepared args
				if (PacketDataRecieved != null)
					PacketDataRecieved(null, new RequestDataRecievedFastEventArgs(rawArrList, amplitudes, m_currentESenseData, m_currentPoorSignal, lastStatus));
			}
			//Emmit command to GC if anything of field expired
			//Flood protection
			else if (m_currentESenseData != null &&
				m_lastESenseData != null &&
				m_currentESenseData != m_lastESenseData ||
				m_currentESenseData != null &&
				m_lastESenseData == null)
			{

				// Without a full window, an event goes out only when a different eSense object has
				// arrived. Batches with no new eSense send nothing.
				if (m_currentPoorSignal != -1)
					if (m_currentPoorSignal != m_lastPoorSignal)
						m_lastPoorSignal = m_currentPoorSignal;
				// This is a reference comparison. Every parsed packet is a new object, so any new
				// eSense packet counts as changed.
				m_lastESenseData = m_currentESenseData;
				if (PacketDataRecieved != null)
					PacketDataRecieved(null, new RequestDataRecievedFastEventArgs(rawArrList, amplitudes, m_lastESenseData, m_lastPoorSignal, lastStatus));
			}
		}
		catch(SerializationException)
		{
		}

                }
        }

		//Parse JSON packets
		public static PacketData ParseJSON(string json)
		{
			PacketData packetData = null;
			// The serializer detects the UTF-16 bytes. The caller catches only
			// SerializationException, so any other exception ends the read thread.
			using (MemoryStream memStream = new MemoryStream(Encoding.Unicode.GetBytes(json)))
			{
				System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(PacketData));
				packetData = (PacketData)ser.ReadObject(memStream);
			}
			return packetData;
		}

		public static void StopHeadset()
		{
            if (syncThread != null)
                syncThread.Abort();
            syncThread = null;

            // Both timers are nulled here, so RunThreadTimer cannot run again afterwards.
            windowTimer.Stop();
            windowTimer.IsEnabled = false;
			windowTimer = null;

            graphTimer.Stop();
            graphTimer.IsEnabled = false;
            graphTimer = null;
        }

	}
}
