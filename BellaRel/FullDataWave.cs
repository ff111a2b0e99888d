/*
 * Mutable record of one processed headset reading: the poor-signal level, attention, meditation
 * and eight EEG band powers, all starting at zero. HeadsetAdapter.DataRecieved builds one per
 * packet, fills whichever parts that packet supplies and raises it through WaveReceived. It also
 * keeps one shared instance, _MaxValues, and raises each of its fields to the largest value seen.
 */
using System;

namespace BellaRel
{
    public class FullDataWave : WaveSignal
    {
        private double m_WeakSignal;
        private double m_EegPowerDelta;
        private double m_EegPowerTheta;
        private double m_EegPowerAlpha1;
        private double m_EegPowerAlpha2;
        private double m_EegPowerBeta1;
        private double m_EegPowerBeta2;
        private double m_EegPowerGamma1;
        private double m_EegPowerGamma2;
        private int m_Attention;
        private int m_Meditation;

        public FullDataWave()
            : base(WaveTypes.FULLINFO)
        {
            m_WeakSignal = 0;
            m_Attention = 0;
            m_Meditation = 0;

            m_EegPowerAlpha1 = 0;
            m_EegPowerAlpha2 = 0;
            m_EegPowerBeta1 = 0;
            m_EegPowerBeta2 = 0;
            m_EegPowerGamma1 = 0;
            m_EegPowerGamma2 = 0;
            m_EegPowerDelta = 0;
            m_EegPowerTheta = 0;
        }

        /// <summary>
        /// HeadsetAdapter sets Attention and Meditation to -1 when a reading has no eSense data or
        /// comes while the connector is scanning, so -1 means no value rather than zero.
        /// </summary>
        public int Attention
        {
            get { return m_Attention; }
            set { m_Attention = value; }
        }


        public int Meditation
        {
            get { return m_Meditation; }
            set { m_Meditation = value; }
        }

        /// <summary>
        /// Holds the poor-signal level as a number; HeadsetAdapter counts values above 30 as weak
        /// and skips focus and meditation checks above 20.
        /// </summary>
        public double WeakSignal
        {
            get { return m_WeakSignal; }
            set { m_WeakSignal = value; }
        }

        /// <summary>
        /// Each band power is its spectrum amplitude times 1000, so 0.0042 gives 4.2; a zero or NaN
        /// amplitude leaves the band at 0.
        /// </summary>
        public double PowerDelta
        {
            get { return m_EegPowerDelta; }
            set { m_EegPowerDelta = value; }
        }

        public double PowerTheta
        {
            get { return m_EegPowerTheta; }
            set { m_EegPowerTheta = value; }
        }

        public double PowerAlpha1
        {
            get { return m_EegPowerAlpha1; }
            set { m_EegPowerAlpha1 = value; }
        }

        public double PowerAlpha2
        {
            get { return m_EegPowerAlpha2; }
            set { m_EegPowerAlpha2 = value; }
        }

        public double PowerBeta1
        {
            get { return m_EegPowerBeta1; }
            set { m_EegPowerBeta1 = value; }
        }

        public double PowerBeta2
        {
            get { return m_EegPowerBeta2; }
            set { m_EegPowerBeta2 = value; }
        }

        public double PowerGamma1
        {
            get { return m_EegPowerGamma1; }
            set { m_EegPowerGamma1 = value; }
        }

        public double PowerGamma2
        {
            get { return m_EegPowerGamma2; }
            set { m_EegPowerGamma2 = value; }
        }

        /// <summary>
        /// A header line, then every value on one second line, with Delta and Theta placed last.
        /// </summary>
        public override string ToString()
        {
            return "EEG full data wave recieved with the values:" + Environment.NewLine +
                 "Weak Signal: " + WeakSignal + ", Attention: " + Attention + " Meditation:" + Meditation + ", Alpha1: " +
                  PowerAlpha1 + ", Alpha2: " + PowerAlpha2 + ", Beta1: " + PowerBeta1 + ", Beta2: " + PowerBeta2 + ", Gamma1: "
                  + PowerGamma1 + ", Gamma2:" + PowerGamma2 + ", Delta: " + PowerDelta + ", Theta: " + PowerTheta;


        }
    }


}
