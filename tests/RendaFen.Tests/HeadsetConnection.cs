/*
 * Runs the adapter against a socket the test controls, so each test can write exact bytes to it.
 * The constructor listens, starts the pump thread, which connects the adapter, accepts that one
 * connection and reads the config it sends. Tests write packets with Send and keep in step through
 * Batches, which rises when HeadsetData reports a finished batch. The pump thread fills the event
 * lists under lock(this), and Since copies them under the same lock. Other work reaches that
 * thread through a queue, and Dispose uses the queue to stop the headset there.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using BellaRel;

namespace RendaFen.Tests
{
    /// <summary>
    /// Plays the headset's connector on 127.0.0.1:13854 for the whole test run. One thread touches
    /// HeadsetAdapter first, calls ConnectToHeadset as HeadsetControls does, and pumps its
    /// dispatcher so that HeadsetData's timers tick; the adapter's events are recorded here.
    /// </summary>
    public sealed class HeadsetConnection : IDisposable
    {
        /// <summary>
        /// Actions that must run on the pump thread; the loop drains the queue between 20 ms
        /// dispatcher frames.
        /// </summary>
        private readonly ConcurrentQueue<Action> m_Work = new ConcurrentQueue<Action>();
        private readonly TcpClient m_Client;
        private readonly NetworkStream m_Connector;
        /// <summary>
        /// Volatile, so the pump loop sees the false that Dispose sets without taking a lock.
        /// </summary>
        private volatile bool m_Pumping = true;

        public readonly string Config;
        public readonly List<AdapterStatus> Statuses = new List<AdapterStatus>();
        public readonly List<FullDataWave> Waves = new List<FullDataWave>();
        public readonly List<ArrayList> RawWindows = new List<ArrayList>();
        /// <summary>
        /// Raised with Interlocked on the pump thread and read by tests without a lock.
        /// </summary>
        public int Batches, FocusChanges, MeditationChanges;

        public HeadsetConnection()
        {
            // Started before the pump thread, so the adapter's connect finds a listener;
            // AcceptTcpClient blocks until ConnectToHeadset connects, and Stop then refuses any
            // second connection.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 13854);
            listener.Start();
            new Thread(Pump) { IsBackground = true }.Start();
            m_Client = listener.AcceptTcpClient();
            listener.Stop();
            m_Connector = m_Client.GetStream();
            byte[] config = new byte[256];
            // Config holds whatever the first Read returns, up to 256 bytes.
            Config = Encoding.ASCII.GetString(config, 0, m_Connector.Read(config, 0, config.Length));
        }

        private void Pump()
        {
            HeadsetAdapter adapter = HeadsetAdapter.Adapter;
            // Every handler is attached before ConnectToHeadset, so no status from the connect is
            // missed.
            adapter.AdapterStatusChanged += (s, e) => { lock (this) Statuses.Add(e.Status); };
            adapter.WaveReceived += (s, e) => { lock (this) Waves.Add((FullDataWave)e.Wave); };
            adapter.RawWaveReceived += (s, e) => { lock (this) RawWindows.Add(e.WaveArrList.WaveSignalArr); };
            adapter.FocusChanged += (s, e) => Interlocked.Increment(ref FocusChanges);
            adapter.MeditationChanged += (s, e) => Interlocked.Increment(ref MeditationChanges);
            // Added after the adapter's own handler, so it counts batches the adapter has finished.
            HeadsetData.PacketDataRecieved += (s, e) => Interlocked.Increment(ref Batches);
            HeadsetAdapter.ConnectToHeadset();

            while (m_Pumping)
            {
                Action work;
                while (m_Work.TryDequeue(out work))
                    work();
                // DispatcherTimers tick only while the thread that created them pumps its
                // dispatcher, so each pass runs a nested frame for about 20 ms and then returns to
                // drain m_Work and check m_Pumping.
                DispatcherFrame frame = new DispatcherFrame();
                DispatcherTimer end = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(20) };
                end.Tick += (s, e) => { end.Stop(); frame.Continue = false; };
                end.Start();
                Dispatcher.PushFrame(frame);
            }
        }

        /// <summary>
        /// The eSense packet carries only delta and theta powers; poorSignalLevel sits at the top
        /// level beside eSense.
        /// </summary>
        public static string ESense(int attention, int meditation, int poorSignal)
        {
            return "{\"eSense\":{\"attention\":" + attention + ",\"meditation\":" + meditation +
                ",\"eegPower\":{\"delta\":900,\"theta\":700}},\"poorSignalLevel\":" + poorSignal + "}";
        }

        public static int[] RawSamples(int seed)
        {
            Random random = new Random(seed);
            // A fixed seed makes each set of 100 samples repeatable; values run from 1 to 499,
            // positive at even indices and negative at odd ones.
            return Enumerable.Range(0, 100).Select(i => random.Next(1, 500) * (i % 2 == 0 ? 1 : -1)).ToArray();
        }

        public static string[] Raw(IEnumerable<int> samples)
        {
            return samples.Select(s => "{\"rawEeg\":" + s + "}").ToArray();
        }

        public void Send(params string[] packets)
        {
            // All packets go out in a single write, each ended with '\r' as the connector ends
            // them.
            byte[] bytes = Encoding.UTF8.GetBytes(string.Concat(packets.Select(p => p + "\r")));
            m_Connector.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Sends packets that make one batch and waits until the adapter has handled it.
        /// </summary>
        public void SendBatch(params string[] packets)
        {
            // Read before sending, so a batch that finishes while Send is still writing is
            // counted.
            int before = Batches;
            Send(packets);
            Xunit.Assert.True(WaitFor(() => Batches > before), "no batch arrived");
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(20);
            // The condition is checked once more after the deadline, so one that turns true during
            // the last sleep still returns true.
            return condition();
        }

        public List<T> Since<T>(List<T> events, int count)
        {
            // Copies the entries after the first count under the lock the handlers take, so a test
            // can enumerate the copy while the pump thread adds to the list.
            lock (this) return events.Skip(count).ToList();
        }

        public void Dispose()
        {
            ManualResetEventSlim stopped = new ManualResetEventSlim();
            // StopHeadset runs on the pump thread through the queue; Dispose waits at most 5
            // seconds for it and then ends the loop and closes the socket.
            m_Work.Enqueue(() => { HeadsetAdapter.StopHeadset(); stopped.Set(); });
            stopped.Wait(5000);
            m_Pumping = false;
            m_Client.Close();
        }
    }
}
