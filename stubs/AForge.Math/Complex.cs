// Stand-in for AForge.Math's Complex (AForge.Math is not served by NuGet): the members that
// BrainWaves.Core.Spectrum calls.
using System;

namespace AForge.Math
{
    public struct Complex
    {
        public double Re;
        public double Im;

        public Complex(double re, double im)
        {
            Re = re;
            Im = im;
        }

        public double Magnitude
        {
            get { return System.Math.Sqrt(Re * Re + Im * Im); }
        }
    }
}
