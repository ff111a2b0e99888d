/*
 * Raw EEG samples as a WaveSignalGroup; the base and RawDataArrList hold the same list until the
 * setter replaces only the latter.
 */
using System.Collections;

namespace BellaRel
{
    public class RawDataWave : WaveSignalGroup
    {
        private ArrayList m_rawDataArrList;

        public RawDataWave(ArrayList rawDataArrList)
            : base(rawDataArrList)
        {
            m_rawDataArrList = rawDataArrList;
        }

        public ArrayList RawDataArrList
        {
            get { return m_rawDataArrList; }
            set { m_rawDataArrList = value; }
        }
    }
}
