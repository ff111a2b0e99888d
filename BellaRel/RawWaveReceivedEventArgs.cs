/*
 * Carries a group of raw samples to RawWaveReceived handlers: 100 samples from the headset or one
 * from the test generator.
 */
using System;

namespace BellaRel
{
    public class RawWaveReceivedEventArgs : EventArgs
    {
        private WaveSignalGroup m_WaveArrList;

        public RawWaveReceivedEventArgs(WaveSignalGroup waveArrList)
        {
            m_WaveArrList = waveArrList;
        }

        public WaveSignalGroup WaveArrList
        {
            get { return m_WaveArrList; }
        }
    }
}
