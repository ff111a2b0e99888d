/*
 * Turns a sampled signal into the share of its spectrum that falls in each of eight fixed
 * frequency bands. A window function weights the signal, and AForge's DFT or FFT turns it into
 * half-spectrum magnitudes. CalcAmplitudes then sums the magnitude curve over each band and
 * divides by the total, so the band values add up to one. The streaming variant slides such
 * windows across a longer signal on a worker task.
 */
using AForge.Math;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BrainWaves.Core
{
	static public class Spectrum
	{
		/// <summary>
		/// Band edges in Hz as (low, high) pairs; the result arrays hold one value per pair, in
		/// this order.
		/// </summary>
		static readonly Tuple<double, double>[] Ranges;

		static Spectrum()
		{
			Ranges = new[]
			{
				Tuple.Create(0.5, 2.75), //delta
				Tuple.Create(3.5, 6.75), //theta
				Tuple.Create(7.5, 9.25), //alpha
				Tuple.Create(10d, 11.75), //sloweeg
				Tuple.Create(13d, 16.75), //beta1
				Tuple.Create(18d, 29.75), //beta2
				Tuple.Create(31d, 39.75), //gamma1
				Tuple.Create(41d, 49.75), //gamma2
			};
		}

		static public Task<List<double[]>> CalcWavesAmplitudesInStreamAsync(double[] signal, double measureRate, double samplesRate, double windowWidth, bool useFft)
		{
			if (samplesRate < measureRate)
			{
				throw new InvalidDataException("Measure rate can't be greater than samples rate.");
			}

			return Task.Run(() =>
			{
				// Window and step are in samples: rate 256, width 2 s and measure rate 4 give a
				// 512-sample window moved 64 samples each time.
				int window = (int)(samplesRate * windowWidth);
				int step = (int)(samplesRate / measureRate);
				List<double[]> spectrums = new List<double[]>();

				// Windows are centred on i, so the first and last half-window of the signal never
				// act as a centre.
				for (int i = window / 2; i < signal.Length - window / 2; i += step)
				{
					double[] windowSignal = new double[window];
					Array.Copy(signal, i - window / 2, windowSignal, 0, window);
					spectrums.Add(CalcWavesAmplitudes(windowSignal, samplesRate, useFft));
				}
				return spectrums;
			});

		}

		static public double[] CalcWavesAmplitudes(double[] signal, double samplesRate, bool useFft)
		{
			var duration = signal.Length / samplesRate;

			if (duration < 2)
			{
				throw new InvalidDataException(string.Format("The length of the signal is {0:0.0} sec. Minimal length is 2 sec.", duration));
			}

			var spectrum = (useFft ? FFT(signal) : DFT(signal)).ToList();
			return CalcAmplitudes(spectrum, samplesRate);
		}

		static public double[] CalcAmplitudes(List<double> spectrum, double samplesRate)
		{
			var result = new double[Ranges.Length];
			// Calc power values for every wave 
			for (int j = 0; j < Ranges.Length; j++)
			{
				// A band edge maps to a bin by its fraction of half the sample rate: at 256 Hz
				// with 512 bins, 8 Hz gives round(8/128*511) = 32.
				int from = (int)Math.Round(Ranges[j].Item1 / (samplesRate / 2) * (spectrum.Count - 1));
				int to = (int)Math.Round(Ranges[j].Item2 / (samplesRate / 2) * (spectrum.Count - 1));
				result[j] = 0;
				for (int i = from; i < to; i++)
				{
					// Trapezoid area between bins i and i+1: the lower value plus half the
					// difference, which equals their mean.
					result[j] += Math.Min(spectrum[i], spectrum[i + 1]) + Math.Abs(spectrum[i] - spectrum[i + 1]) / 2;
				}
			}

			// Normalize result values 
			var sum = result.Sum();
			for (int j = 0; j < Ranges.Length; j++)
			{
				// Each band becomes its share of the summed band areas; bins outside every band do
				// not count toward the total.
				result[j] /= sum;
			}
			return result;
		}

		static public IEnumerable<double> DFT(double[] signal)
		{
			for (int n = 0; n < signal.Length; n++)
			{
				// The window multiplies the caller's array in place, so the samples passed in are
				// altered.
				signal[n] *= HammingWindow(n, signal.Length);
			}

			var complexSignal = signal.Select(val => new Complex(val, 0)).ToArray();
			FourierTransform.DFT(complexSignal, FourierTransform.Direction.Forward);
			int N = complexSignal.Length / 2;

			// Bin 0 is reported as zero, and only the first half of the bins is returned.
			yield return 0;
			for (int i = 1; i < N; i++)
			{
				yield return complexSignal[i].Magnitude;
			}
		}

		static public IEnumerable<double> FFT(double[] signal)
		{
			// N becomes the smallest power of two not below the length, and is at least 2, so 300
			// samples are padded to 512.
			int N = 2;
			while (N < signal.Length) N *= 2;

			var paddedSignal = new double[N];
			for (int i = 0; i < signal.Length; i++)
			{
				paddedSignal[i] = signal[i];
			}

			for (int n = 0; n < paddedSignal.Length; n++)
			{
				// The window width uses the unpadded length, and the padded zeros stay zero.
				paddedSignal[n] *= HanWindow(n, signal.Length);
			}

			var complexSignal = paddedSignal.Select(val => new Complex(val, 0)).ToArray();
			FourierTransform.FFT(complexSignal, FourierTransform.Direction.Forward);
			N = complexSignal.Length / 2;
			// Unlike DFT, bin 0 keeps its real magnitude here.
			for (int i = 0; i < N; i++)
			{
				yield return complexSignal[i].Magnitude;
			}
		}

		static double HammingWindow(int n, int N)
		{
			return 0.53836 - 0.46164 * Math.Cos(2 * Math.PI * n / (N - 1));
		}

		static double HanningWindow(int n, int N)
		{
			return 0.5 - 0.5 * Math.Cos(2 * Math.PI * n / (N - 1));
		}

		static double HanWindow(int n, int N)
		{
			return 0.5d * (1.0d - Math.Cos(2 * Math.PI * n / (N - 1)));
		}
	}
}
