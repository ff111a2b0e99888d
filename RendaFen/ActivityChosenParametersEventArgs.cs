/*
 * Carries the menu's choices to StartActivity handlers as read-only values fixed at construction:
 * the object name, the time-limit combo index and the mute flag.
 */
using System;

namespace RendaFen
{
    public class ActivityChosenParametersEventArgs : EventArgs
    {
        private string m_ObjectName;
        private int m_TimeLimit;
        private bool m_IsMute;

        public ActivityChosenParametersEventArgs(string objectName, int timeLimit, bool isMute)
        {
            m_ObjectName = objectName;
            // Stored as given; from MainMenu this is a combo index from 0 to 4, or -1.
            m_TimeLimit = timeLimit;
            m_IsMute = isMute;
        }

        public string ObjectName {
            get {
                return m_ObjectName;
            }
        }

        public int TimeLimit {
            get {
                return m_TimeLimit;
            }
        }

        public bool IsMute {
            get {
                return m_IsMute;
            }
        }

    }
}
