/*
 * Base for waves made of many samples; it keeps the ArrayList it is given by reference, not as a
 * copy.
 */
using System.Collections;

namespace BellaRel
{
    public class WaveSignalGroup
    {
        private ArrayList m_waveSignalGroup;

        protected WaveSignalGroup(ArrayList waveSignalGroup)
        {
            m_waveSignalGroup = waveSignalGroup;
        }

        public ArrayList WaveSignalArr
        {
            get { return m_waveSignalGroup; }
        }
    }
}
