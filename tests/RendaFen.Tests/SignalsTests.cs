/*
 * Checks the signal helpers on known sine waves, the spectrum band shares and their argument
 * checks, and how Connect hands back what Call wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrainWaves.Core;
using ConnectForm_Unity;
using Xunit;

namespace RendaFen.Tests
{
    public class SignalsTests
    {
        [Fact]
        public void GenerateSinWave_HasDurationTimesRateSamplesStartingAtZeroPhase()
        {
            // Frequency 2, amplitude 3, 8 samples a second for 1.5 seconds gives 12 samples; the
            // period is 4 samples.
            double[] wave = Signals.GenerateSinWave(2, 3, 8, 1.5);

            Assert.Equal(12, wave.Length);
            Assert.Equal(0, wave[0], 9);
            Assert.Equal(3, wave[1], 9);    // a quarter period after the start
            Assert.Equal(-3, wave[3], 9);
        }

        [Fact]
        public void Glue_AddsSignalsOfUnequalLength()
        {
            // The result takes the longer length, and the missing part of the shorter signal
            // counts as 0: 1+10, then 2 and 3.
            double[] glued = Signals.Glue(new double[] { 1, 2, 3 }, new double[] { 10 });

            Assert.Equal(new double[] { 11, 2, 3 }, glued);
        }
    }

    public class SpectrumTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CalcWavesAmplitudes_TenHertzSineFallsInItsBand(bool useFft)
        {
            // Two seconds at 256 samples a second gives 512 samples; the shares are expected to
            // sum to 1, with band index 3 the largest.
            double[] sine = Signals.GenerateSinWave(10, 1, 256, 2);

            double[] shares = Spectrum.CalcWavesAmplitudes(sine, 256, useFft);

            Assert.Equal(8, shares.Length);
            Assert.Equal(3, Array.IndexOf(shares, shares.Max()));
            Assert.Equal(1, shares.Sum(), 9);
        }

        [Fact]
        public void CalcWavesAmplitudes_UnderTwoSecondsThrows()
        {
            // 1.5 seconds is 384 samples.
            double[] sine = Signals.GenerateSinWave(10, 1, 256, 1.5);

            Assert.Throws<InvalidDataException>(() => Spectrum.CalcWavesAmplitudes(sine, 256, true));
        }

        [Fact]
        public async System.Threading.Tasks.Task CalcWavesAmplitudesInStreamAsync_GivesOneShareSetPerWindowStep()
        {
            // Both sines are 4 seconds, 1024 samples, summed sample by sample.
            double[] signal = Signals.Glue(Signals.GenerateSinWave(10, 1, 256, 4), Signals.GenerateSinWave(20, 1, 256, 4));

            // A measure rate of 4 at 256 samples a second gives the step of 64 samples.
            List<double[]> spectrums = await Spectrum.CalcWavesAmplitudesInStreamAsync(signal, 4, 256, 2, true);

            // Centres run from 256 while under 1024 - 256, in steps of 64.
            Assert.Equal(8, spectrums.Count);
            Assert.All(spectrums, s => Assert.Equal(1, s.Sum(), 9));
        }

        [Fact]
        public void CalcWavesAmplitudesInStreamAsync_MeasureRateAboveSampleRateThrowsBeforeAnyTask()
        {
            // The returned task is discarded, so Record.Exception sees only an exception thrown
            // while the call itself runs, before any task is returned.
            Exception thrown = Record.Exception(() => { Spectrum.CalcWavesAmplitudesInStreamAsync(new double[1024], 300, 256, 2, true); });

            Assert.IsType<InvalidDataException>(thrown);
        }
    }

    public class ConnectTests
    {
        [Fact]
        public void Receive_GivesTheLastLineThatCallWrote()
        {
            var connect = new Connect();

            // Two lines in one Call; Receive is expected to give only the last, "55".
            connect.Call("first" + Environment.NewLine + "55");

            Assert.Equal("55", connect.Receive());
        }
    }
}
