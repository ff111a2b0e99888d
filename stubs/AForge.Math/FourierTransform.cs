// Stand-in for AForge.Math's FourierTransform (AForge.Math is not served by NuGet): DFT and FFT
// transform a Complex[] in place, handing the work on to MathNet.Numerics.
using System.Linq;
using MathNet.Numerics.IntegralTransforms;

namespace AForge.Math
{
    public static class FourierTransform
    {
        public enum Direction
        {
            Forward = 1,
            Backward = -1
        }

        public static void DFT(Complex[] data, Direction direction)
        {
            Transform(data, direction);
        }

        public static void FFT(Complex[] data, Direction direction)
        {
            Transform(data, direction);
        }

        private static void Transform(Complex[] data, Direction direction)
        {
            var samples = data.Select(c => new System.Numerics.Complex(c.Re, c.Im)).ToArray();
            if (direction == Direction.Forward)
                Fourier.Forward(samples, FourierOptions.Matlab);
            else
                Fourier.Inverse(samples, FourierOptions.Matlab);

            for (int i = 0; i < data.Length; i++)
                data[i] = new Complex(samples[i].Real, samples[i].Imaginary);
        }
    }
}
