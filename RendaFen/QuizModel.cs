/*
 * Holds quiz settings as plain data. The base model stores an id, a quiz type and a caching flag,
 * all passed to its constructor, plus a settable score percentage. The derived model fills the
 * base with a fixed Unity type and adds an executable path, a length, score thresholds, and
 * meditation and VR flags. Id, type and time-for-score have no setters, so they keep their
 * constructor values; the other properties can be changed afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TallaNorDemoConfig;

namespace RendaFen
{
    public class QuizModel
    {
        int m_ID = 0;
        int m_PercentageForScor = 0;

        private bool NOCACHE;

        private QuizType m_Type;
        public event EventHandler QuizLoaded;

        public QuizModel(int id, QuizType type, bool NOCACHE = false)
        {
            m_ID = id;
            m_Type = type;
            this.NOCACHE = NOCACHE;
        }


        public int PrecentageForScore
        {
            get { return m_PercentageForScor; }
            set { m_PercentageForScor = value; }
        }

        public int ID
        {
            get { return m_ID; }
        }

        public QuizType Type
        {
            get { return m_Type; }
        }
    }

    public class UnityQuizModel : QuizModel
    {
        string m_UnityExecutablePath;
        int m_Length;

        int m_TimeForScore;
        int m_PrecentageForScore;

        bool m_IsMeditation = false;
        bool m_IsVR = false;

        public UnityQuizModel(int id, string unityExecutable, int length, int timeForScore, int precentageForScore, bool isMeditation,bool isVR)
            : base(id, QuizType.UNITY, false)
        {
            m_UnityExecutablePath = unityExecutable;
            m_Length = length;

            m_TimeForScore = timeForScore;
            m_PrecentageForScore = precentageForScore;

            m_IsMeditation = isMeditation;
            m_IsVR = isVR;
        }

        public int TimeForScore
        {
            get { return m_TimeForScore; }
        }

        public bool IsMeditation
        {
            get { return m_IsMeditation; }
            set { m_IsMeditation = value; }
        }

        public bool IsVR
        {
            get { return m_IsVR; }
            set { m_IsVR = value; }
        }

        /// <summary>
        /// This property hides the base PrecentageForScore and uses its own field. A UnityQuizModel
        /// seen through a QuizModel reference reports the base field instead, which stays 0 unless
        /// set through the base property.
        /// </summary>
        public int PrecentageForScore
        {
            get { return m_PrecentageForScore; }
            set { m_PrecentageForScore = value; }
        }

        public string UnityExecutablePath
        {
            get { return m_UnityExecutablePath; }
            set { m_UnityExecutablePath = value; }
        }

        public int Length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }

    }
}
