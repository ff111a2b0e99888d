// Stand-in for the headset's connector program (the device and its connector are not here). It
// listens on 127.0.0.1:13854, accepts the adapter, reads the JSON config that the adapter sends,
// then replays a packet file (one JSON packet a line) to it, each packet ended with '\r', at about
// 512 raw packets a second, over and over until the adapter disconnects. Status packets (such as
// the "scanning" of a connector looking for its headset) are sent on the first pass only, each
// followed by a second's pause.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ThinkGearConnector
{
    public static class Program
    {
        private const int RawPacketsPerSecond = 512;

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ThinkGearConnector <packet file>");
                return 2;
            }
            string[] packets = File.ReadAllLines(args[0]);

            TcpListener listener = new TcpListener(IPAddress.Loopback, 13854);
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:13854");
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    byte[] config = new byte[1024];
                    int read = stream.Read(config, 0, config.Length);
                    Console.WriteLine("Adapter connected: " + Encoding.ASCII.GetString(config, 0, read));
                    try
                    {
                        Replay(stream, packets);
                    }
                    catch (IOException)
                    {
                        Console.WriteLine("Adapter disconnected");
                    }
                }
            }
        }

        private static void Replay(NetworkStream stream, string[] packets)
        {
            Stopwatch clock = Stopwatch.StartNew();
            long rawSent = 0;
            bool firstPass = true;
            while (true)
            {
                foreach (string packet in packets)
                {
                    bool isStatus = packet.Contains("\"status\"");
                    if (packet.Trim().Length == 0 || (isStatus && !firstPass))
                        continue;
                    byte[] bytes = Encoding.UTF8.GetBytes(packet.Trim() + "\r");
                    stream.Write(bytes, 0, bytes.Length);

                    if (isStatus)
                    {
                        Thread.Sleep(1000);
                        clock.Restart();
                        rawSent = 0;
                    }
                    else if (packet.Contains("rawEeg"))
                    {
                        rawSent++;
                        long due = rawSent * 1000 / RawPacketsPerSecond;
                        if (due > clock.ElapsedMilliseconds)
                            Thread.Sleep((int)(due - clock.ElapsedMilliseconds));
                    }
                }
                firstPass = false;
            }
        }
    }
}
