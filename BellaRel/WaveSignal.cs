/*
 * Base of typed wave readings; each subclass fixes its WaveTypes value in its constructor.
 */
using System;

namespace BellaRel
{
    public class WaveSignal
    {
        private WaveTypes m_Type;

        protected WaveSignal(WaveTypes type)
        {
            m_Type = type;
        }

        public WaveTypes Type
        {
            get { return m_Type; }
        }
    }
}
