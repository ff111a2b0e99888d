/*
 * Builds synthetic test signals: a sine wave sampled at a given rate, and the sample-by-sample sum
 * of several signals of any lengths.
 */
using System;
using System.Linq;

namespace BrainWaves.Core
{
	static public class Signals
	{
		static public double[] GenerateSinWave(double frequency, double amplitude, double rate, double duration)
		{
			// The sample count is truncated, so 2.5 s at 100 Hz gives 250 samples.
			int N = (int)(duration * rate);
			var signal = new double[N];
			for (int i = 0; i < N; i++)
			{
				signal[i] = amplitude * Math.Sin(2 * Math.PI * frequency * (i / rate));
			}
			return signal;
		}

		static public double[] Glue(params double[][] inputSignals)
		{
		    var maxLength = inputSignals.Max(s => s.Length);
			var result = new double[maxLength];

			for (int i = 0; i < maxLength; i++)
			{
				result[i] = 0;
				for (int j = 0; j < inputSignals.Length; j++)
				{
					// A shorter input adds nothing past its end, so the result is as long as the
					// longest input.
					if (i < inputSignals[j].Length)
					{
						result[i] += inputSignals[j][i];
					}
				}
			}
		    return result;
		}
	}
}
