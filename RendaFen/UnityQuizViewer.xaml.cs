/*
 * Plays one Unity quiz. An EBUnityPlayer runs the quiz's executable, sized to the window. Each
 * second the current attention, or meditation when the quiz asks for it, goes to the game, and
 * every TimeForScore seconds at or above the quiz's threshold make one point. The activity lasts
 * the chosen number of minutes (index + 1), or the quiz's own length in seconds when no time was
 * chosen (-1), and then ActivityEnded reports the index and the score.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using BellaRel;

namespace RendaFen
{
    /// <summary>
    /// Interaction logic for UnityQuizViewer.xaml
    /// </summary>
    public partial class UnityQuizViewer : UserControl
    {
        private UnityQuizModel m_Quiz;
        private EBUnityPlayer m_Player;
        private DispatcherTimer m_Timer;
        private int m_TimeLimitIdx;
        private int m_Duration;
        private int m_SecondsElapsed;
        private int m_SecondsAbove;
        private int m_Score;
        private int m_CurrentValue;

        public event ActivityEndedParametersHandler ActivityEnded;

        public UnityQuizViewer(UnityQuizModel quiz, string objectName, int timeLimitIdx, double windowWidth, double windowHeight, bool isMute)
        {
            InitializeComponent();

            m_Quiz = quiz;
            m_TimeLimitIdx = timeLimitIdx;
            m_Duration = timeLimitIdx == -1 ? quiz.Length : (timeLimitIdx + 1) * 60;

            m_Player = new EBUnityPlayer(quiz.UnityExecutablePath);
            m_Player.Width = windowWidth;
            m_Player.Height = windowHeight;
            UnityQuizGrid.Children.Add(m_Player);

            // The game gets the object to show and the sound setting once, as one line.
            m_Player.SendMessage(objectName + " " + isMute);

            HeadsetAdapter.Adapter.WaveReceived += Adapter_WaveReceived;
            this.Unloaded += UnityQuizViewer_Unloaded;

            m_Timer = new DispatcherTimer();
            m_Timer.Interval = TimeSpan.FromSeconds(1);
            m_Timer.Tick += Timer_Tick;
            m_Timer.Start();
        }

        private void Adapter_WaveReceived(object sender, WaveReceivedEventArgs e)
        {
            FullDataWave wave = e.Wave as FullDataWave;
            if (wave == null)
                return;

            int value = m_Quiz.IsMeditation ? wave.Meditation : wave.Attention;
            // -1 means no eSense reading, so the last value is kept.
            if (value != -1)
                m_CurrentValue = value;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            m_Player.SendMessage(m_CurrentValue.ToString());

            if (m_CurrentValue >= m_Quiz.PrecentageForScore)
            {
                m_SecondsAbove++;
                if (m_SecondsAbove >= m_Quiz.TimeForScore)
                {
                    m_Score++;
                    m_SecondsAbove = 0;
                }
            }

            m_SecondsElapsed++;
            if (m_SecondsElapsed >= m_Duration)
            {
                m_Timer.Stop();
                if (ActivityEnded != null)
                    ActivityEnded(this, new ActivityEndedParametersEventArgs(m_TimeLimitIdx, m_Score));
            }
        }

        private void UnityQuizViewer_Unloaded(object sender, RoutedEventArgs e)
        {
            m_Timer.Stop();
            HeadsetAdapter.Adapter.WaveReceived -= Adapter_WaveReceived;
        }
    }
}
