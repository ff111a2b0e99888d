/*
 * Drives one shared adapter through HeadsetConnection, so state carries from test to test, such as
 * the peak values and the weak-signal count. Each test therefore notes the counts of recorded
 * events first and looks only at what arrives after them. Settle sends good batches to bring the
 * adapter to a known state before a test that depends on it. Every expectation is checked against
 * events from the adapter or its public state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BellaRel;
using Xunit;

namespace RendaFen.Tests
{
    public class HeadsetTests : IClassFixture<HeadsetConnection>
    {
        private readonly HeadsetConnection h;

        public HeadsetTests(HeadsetConnection connection)
        {
            h = connection;
        }

        /// <summary>
        /// Good eSense batches bring the adapter to CONNECTED with its weak-signal count at 0.
        /// </summary>
        private void Settle()
        {
            for (int i = 0; i < 3; i++)
                h.SendBatch(HeadsetConnection.ESense(50, 50, 0));
        }

        [Fact]
        public void ConnectToHeadset_StreamGivesStatusWavesRawWindowAndPeaks()
        {
            int[] samples = HeadsetConnection.RawSamples(1);
            // Above what any other test sends, and followed by lower values: the peaks must keep it.
            h.SendBatch(HeadsetConnection.ESense(95, 90, 0));
            // Counts taken after the 95/90 batch, so the events of the next send can be told
            // apart.
            int batches = h.Batches, waves = h.Waves.Count, windows = h.RawWindows.Count;

            // One eSense packet followed by 100 raw packets; the test expects two more batches and
            // one new window of exactly those samples.
            h.Send(new[] { HeadsetConnection.ESense(65, 40, 0) }.Concat(HeadsetConnection.Raw(samples)).ToArray());

            Assert.True(HeadsetConnection.WaitFor(() => h.Batches >= batches + 2 && h.RawWindows.Count > windows));
            Assert.Equal("{\"enableRawOutput\": true, \"format\": \"Json\"}", h.Config);
            Assert.Contains(AdapterStatus.CONNECTED, h.Since(h.Statuses, 0));
            ArrayList window = h.Since(h.RawWindows, windows).Single();
            Assert.Equal(samples.Select(s => (double)s), window.Cast<double>());
            FullDataWave wave = h.Since(h.Waves, waves).Last();
            Assert.Equal(65, wave.Attention);
            Assert.Equal(40, wave.Meditation);
            Assert.Equal(0, wave.WeakSignal);
            double[] powers = { wave.PowerDelta, wave.PowerTheta, wave.PowerAlpha1, wave.PowerAlpha2, wave.PowerBeta1, wave.PowerBeta2, wave.PowerGamma1, wave.PowerGamma2 };
            Assert.All(powers, p => Assert.True(p > 0));
            // _MaxValues keeps the highest value seen for each field, so it still shows 95 and 90
            // after the 65/40 batch.
            FullDataWave peaks = HeadsetAdapter._MaxValues;
            Assert.Equal(95, peaks.Attention);
            Assert.Equal(90, peaks.Meditation);
            Assert.True(peaks.PowerDelta >= wave.PowerDelta && peaks.PowerGamma2 >= wave.PowerGamma2);

            // After a pause with nothing to read, one send of two windows that takes two reads: the first
            // packet is padded so that the first 2048 bytes end with a whole packet.
            int[] first = HeadsetConnection.RawSamples(3), second = HeadsetConnection.RawSamples(4);
            string[] packets = HeadsetConnection.Raw(first.Concat(second));
            int whole = 0, bytes = 0;
            // Counts the leading packets that fit whole into 2048 bytes with their '\r'; they are
            // ASCII, so Length equals the byte count.
            while (bytes + packets[whole].Length + 1 <= 2048)
                bytes += packets[whole++].Length + 1;
            // JSON allows whitespace after the colon, so spaces padded into the first packet make
            // the whole packets fill exactly 2048 bytes; if they totalled 2040, eight spaces are
            // added.
            packets[0] = packets[0].Replace(":", ":" + new string(' ', 2048 - bytes));
            Thread.Sleep(1000);
            windows = h.RawWindows.Count;
            h.Send(packets);
            Assert.True(HeadsetConnection.WaitFor(() => h.RawWindows.Count >= windows + 2));
            // Expected as two windows in order, first then second, each holding exactly its 100
            // samples.
            Assert.Equal(new[] { first, second }.Select(w => w.Select(s => (double)s)), h.Since(h.RawWindows, windows).Select(w => w.Cast<double>()));
        }

        [Fact]
        public void PoorSignal_TwoBatchesAboveThirtyGiveWeakSignal_CountMustFallToZeroBeforeOneBadBatchIsForgiven()
        {
            // The steps fit a count that rises by one for each batch above 30, falls by one for
            // each good batch, and gives WEAKSIGNAL on reaching 2.
            Settle();
            // Each step: poor signal sent, then the status changes it brings.
            var steps = new[]
            {
                new { Poor = 50, Expected = new AdapterStatus[0] },
                new { Poor = 50, Expected = new[] { AdapterStatus.WEAKSIGNAL } },
                // A real meditation reading restores CONNECTED, but the count has only fallen to 1 ...
                new { Poor = 0, Expected = new[] { AdapterStatus.CONNECTED } },
                // ... so one more bad batch is enough.
                new { Poor = 50, Expected = new[] { AdapterStatus.WEAKSIGNAL } },
                new { Poor = 0, Expected = new[] { AdapterStatus.CONNECTED } },
                new { Poor = 0, Expected = new AdapterStatus[0] },
                // Back at 0, one bad batch changes nothing.
                new { Poor = 50, Expected = new AdapterStatus[0] },
            };

            foreach (var step in steps)
            {
                int before = h.Statuses.Count;
                h.SendBatch(HeadsetConnection.ESense(60, 60, step.Poor));
                Assert.Equal(step.Expected.ToList(), h.Since(h.Statuses, before));
            }
            // PoorSignal holds the level of the last batch, 50, even though the status did not
            // change.
            Assert.Equal(50, HeadsetAdapter.Adapter.PoorSignal);
        }

        [Fact]
        public void FocusAndMeditationChange_AfterTwoLowBatches_AgainOnTheNextGoodOne_NotWhenSignalIsPoor()
        {
            // The steps fit these rules: a reading of 20 is low, one of 30 is good, and a low
            // reading is counted only when poor signal is at most 20. Two counted low batches
            // raise a change, and the next good batch raises another. Meditation_ avoids a clash
            // with the Meditation member; both counts are totals since the start of the loop.
            Settle();
            var steps = new[]
            {
                // Poor signal above 20: low readings are not counted.
                new { Attention = 20, Meditation = 50, Poor = 25, Focus = 0, Meditation_ = 0 },
                new { Attention = 20, Meditation = 50, Poor = 25, Focus = 0, Meditation_ = 0 },
                new { Attention = 20, Meditation = 50, Poor = 0, Focus = 0, Meditation_ = 0 },
                new { Attention = 20, Meditation = 50, Poor = 0, Focus = 1, Meditation_ = 0 },
                new { Attention = 20, Meditation = 20, Poor = 0, Focus = 1, Meditation_ = 0 },
                new { Attention = 30, Meditation = 20, Poor = 0, Focus = 2, Meditation_ = 1 },
                new { Attention = 30, Meditation = 30, Poor = 0, Focus = 2, Meditation_ = 2 },
            };
            // Baselines, because earlier tests on the shared adapter have already raised changes.
            int focus = h.FocusChanges, meditation = h.MeditationChanges;

            foreach (var step in steps)
            {
                h.SendBatch(HeadsetConnection.ESense(step.Attention, step.Meditation, step.Poor));
                Assert.Equal(step.Focus, h.FocusChanges - focus);
                Assert.Equal(step.Meditation_, h.MeditationChanges - meditation);
            }
            // Ends on a good attention batch, so the adapter reports Focused.
            Assert.True(HeadsetAdapter.Adapter.Focused);
        }

        [Fact]
        public void ScanningStatusGivesScanningWithPoorSignal200_RawDataEndsIt()
        {
            Settle();
            int before = h.Statuses.Count;

            // The status packet alone makes a batch, so SendBatch can wait on it.
            h.SendBatch("{\"status\":\"scanning\"}");

            Assert.Equal(new List<AdapterStatus> { AdapterStatus.SCANNING }, h.Since(h.Statuses, before));
            Assert.Equal(200, HeadsetAdapter.Adapter.PoorSignal);

            // Raw samples after the scan are expected to bring CONNECTED back.
            h.Send(HeadsetConnection.Raw(HeadsetConnection.RawSamples(2)));
            Assert.True(HeadsetConnection.WaitFor(() => h.Since(h.Statuses, before).Contains(AdapterStatus.CONNECTED)));
        }

        [Fact]
        public void PacketThatFailsToParseIsSkipped()
        {
            int waves = h.Waves.Count;

            // A truncated packet and a good one in the same send: only one wave is expected, the
            // one with attention 77.
            h.SendBatch("{\"eSense\":{\"attention\":", HeadsetConnection.ESense(77, 66, 0));

            Assert.Equal(77, h.Since(h.Waves, waves).Single().Attention);
        }

        [Fact]
        public void GenerateRandomValues_SendsRawSamplesInRangeUntilTurnedOff()
        {
            int windows = h.RawWindows.Count;

            HeadsetAdapter.Adapter.GenerateRandomValues = true;
            bool arrived = HeadsetConnection.WaitFor(() => h.RawWindows.Count >= windows + 5);
            HeadsetAdapter.Adapter.GenerateRandomValues = false;
            // Windows still in flight are allowed 100 ms to land; none may arrive in the 300 ms
            // after that.
            Thread.Sleep(100);
            int afterStop = h.RawWindows.Count;
            Thread.Sleep(300);

            Assert.True(arrived);
            Assert.Equal(afterStop, h.RawWindows.Count);
            List<ArrayList> generated = h.Since(h.RawWindows, windows);
            // Each generated window holds one boxed int, unlike the double samples parsed from
            // packets, in the range -2048 to 2046.
            Assert.All(generated, w => Assert.InRange((int)w.Cast<object>().Single(), -2048, 2046));
        }
    }
}
