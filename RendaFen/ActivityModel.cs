/*
 * Holds one activity's descriptive data and its quizzes, and hands the quizzes out in random
 * order. LoadQuizes passes the model to ActivityHandler.BeginGetActivityQuizes. Whatever sets
 * Quizes fills both the full list and a pool of quizzes not yet drawn, then raises
 * QuizesRetrieved. NextQuiz draws from that pool without replacement, so Quizes must be set before
 * the first draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RendaFen
{
    public class ActivityModel
    {
        private string m_Name;
        private string m_type;
        private string m_description;
        private string m_difficulty;
        private int m_ID;
        private int m_NumberOfQuestions;
        private ProtocolModel m_protocol;
        private List<QuizModel> m_Quizes;
        private List<QuizModel> m_QuizesLeft;

        //This is very important. because all questions must be completed before showing the score so we need a list of quizes
        //otherwise we need to track forst, second, and third question and keep a list of the enod units

        public event EventHandler QuizesRetrieved;

        /// <summary>
        /// One static Random serves all instances, so models created close together do not share a
        /// time-based seed and repeat each other's draws.
        /// </summary>
        private static Random _Rand = new Random();

        public ActivityModel(int id, string name, string type, string description, string difficulty, int numberOfQuestions, ProtocolModel protocol)
        {
            m_Name = name;
            m_ID = id;

            m_type = type;
            m_description = description;
            m_difficulty = difficulty;
            m_NumberOfQuestions = numberOfQuestions;

            m_protocol = protocol;
            // Null marks the quizzes as not yet loaded; QuestionsLoaded reads this.
            m_Quizes = null;
        }

        public void LoadQuizes()
        {
            ActivityHandler.BeginGetActivityQuizes(this);
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public ProtocolModel Protocol
        {
            get
            {
                return m_protocol;
            }
            set
            {
                m_protocol = value;
            }
        }

        public QuizModel NextQuiz
        {
            get
            {
                // Returns null once every quiz has been drawn. m_QuizesLeft is null until Quizes
                // is set, so an earlier call throws.
                if (m_QuizesLeft.Count == 0)
                {
                    return null;
                }

                // Example: with three quizzes left, Next(3) returns 0, 1 or 2. Say it returns 1:
                // that quiz is removed and two remain, and the fourth call returns null.
                int index = _Rand.Next(m_QuizesLeft.Count);
                QuizModel toReturn = m_QuizesLeft[index];

                m_QuizesLeft.Remove(toReturn);

                return toReturn;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public string Type
        {
            get
            {
                return m_type;
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
        }

        public string Difficulty
        {
            get
            {
                return m_difficulty;
            }
            set
            {
                m_difficulty = value;
            }
        }

        public int NumberOfQuestions
        {
            get
            {
                return m_NumberOfQuestions;
            }
        }

        public bool QuestionsLoaded
        {
            get
            {
                return m_Quizes != null;
            }
        }

        public List<QuizModel> Quizes
        {
            get
            {
                return m_Quizes;
            }
            set
            {
                m_Quizes = value;
                // Copies the references into a new list, so drawing shrinks only the pool while
                // Quizes keeps every quiz; each assignment refills the pool. A null value makes
                // the List constructor throw.
                m_QuizesLeft = new List<QuizModel>(m_Quizes);
                if (QuizesRetrieved != null)
                {
                    QuizesRetrieved(this, new EventArgs());
                }
            }
        }
    }
}
