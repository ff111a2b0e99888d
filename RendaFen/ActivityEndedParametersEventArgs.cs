/*
 * Carries the end of an activity to ActivityEnded handlers as read-only values fixed at
 * construction: the time-limit combo index and the score.
 */
using System;

namespace RendaFen
{
    public class ActivityEndedParametersEventArgs : EventArgs
    {
        private int m_TimeLimit;
        private int m_Score;

        public ActivityEndedParametersEventArgs(int timeLimit, int score)
        {
            // Stored as given: the menu's combo index, or -1.
            m_TimeLimit = timeLimit;
            m_Score = score;
        }

        public int TimeLimit {
            get {
                return m_TimeLimit;
            }
        }

        public int Score {
            get {
                return m_Score;
            }
        }

    }
}
