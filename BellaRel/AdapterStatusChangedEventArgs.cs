/*
 * Carries the new AdapterStatus to AdapterStatusChanged handlers; HeadsetAdapter.ChangeStatus
 * creates one only when the status really changes.
 */
using System;

namespace BellaRel
{
    public class AdapterStatusChangedEventArgs : EventArgs
    {
        private AdapterStatus m_status;

        public AdapterStatusChangedEventArgs(AdapterStatus status)
        {
            m_status = status;
        }

        public AdapterStatus Status
        {
            get { return m_status; }
        }

    }
}
