/*
 * Carries one processed wave to WaveReceived handlers; HeadsetAdapter sends a FullDataWave here.
 */
using System;

namespace BellaRel
{
    public class WaveReceivedEventArgs : EventArgs
    {
        private WaveSignal m_Wave;

        public WaveReceivedEventArgs(WaveSignal wave)
        {
            m_Wave = wave;
        }

        public WaveSignal Wave
        {
            get { return m_Wave; }
        }
    }
}
