/*
 * Shows the quizzes of one fixed activity. The constructor stores the menu's choices and at once
 * asks ActivityHandler for all activities. When they return, the page picks entry m_ActivityIdx,
 * loads its quizzes and shows the next quiz once QuizesRetrieved fires.
 * Callbacks may arrive off the UI thread, so each one re-enters itself through the Dispatcher. A
 * Unity quiz becomes a UnityQuizViewer filling the whole grid, and its ActivityEnded is passed on
 * to this page's ActivityEnded.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RendaFen
{
    /// <summary>
    /// Interaction logic for ActivityPage.xaml
    /// </summary>
    public partial class ActivityPage : Page
    {
        private UnityQuizViewer unityQuiz_CurrentQuiz;
        
        private ActivityModel m_Activity;
        private int m_ActivityIdx;
        private int m_ActivityTimeLimitIdx;
        private double m_WindowWidth;
        private double m_WindowHeight;
        private string m_ActivityObjectName;
        private bool m_IsMute;
        private RequestActivitiesEventArgs request;

        public ActivityEndedParametersHandler ActivityEnded;

        public ActivityPage(string activityObjectName, int activityTimeLimitIdx, double windowWidth, double windowHeight, bool isMute)
        {
            InitializeComponent();

            // Fixed index into AllActivities; without an entry at index 9 the page stays blank.
            m_ActivityIdx = 9;

            m_ActivityObjectName = activityObjectName;
            m_ActivityTimeLimitIdx = activityTimeLimitIdx;
            m_WindowWidth = windowWidth;
            m_WindowHeight = windowHeight;
            m_IsMute = isMute;

            this.SizeChanged += ActivityPage_SizeChanged;
            this.Unloaded += ActivityPage_Unloaded;

            // Kept in a field so Unloaded can detach ActivitiesReturned.
            request = new RequestActivitiesEventArgs();
            request.ActivitiesReturned += ActivitiesReturned;
            ActivityHandler.BeginRequestActivities(request);

            /*
             * Note that this fires right away so that
             * we already have the activities before the user needs them
             */
        }

        private void ActivityPage_Unloaded(object sender, EventArgs e)
        {
            this.SizeChanged -= ActivityPage_SizeChanged;
            request.ActivitiesReturned -= ActivitiesReturned;

            // The viewer may not exist yet if the page unloads before a quiz is shown.
            if (unityQuiz_CurrentQuiz != null) {
                unityQuiz_CurrentQuiz.ActivityEnded -= ActivityEndedFunc;
            }
            unityQuiz_CurrentQuiz = null;
        }

        private void ActivityPage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Rows split 897/103 and columns 167/833 thousandths: at ActualHeight 800 the rows are
            // 717.6 and 82.4, and at ActualWidth 1000 the columns are 167 and 833.
            QuizGrid.RowDefinitions[0].Height = new GridLength(this.ActualHeight * 897/1000);
            QuizGrid.RowDefinitions[1].Height = new GridLength(this.ActualHeight * 103/1000);

            QuizGrid.ColumnDefinitions[0].Width = new GridLength(this.ActualWidth * 167/1000);
            QuizGrid.ColumnDefinitions[1].Width = new GridLength(this.ActualWidth * 833/1000);
        }

        private void ActivitiesReturned(object sender, EventArgs e)
        {
            // Dispatcher.Invoke runs this same handler synchronously on the UI thread, and the
            // off-thread call then returns so the work is not done twice.
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(() =>
                    {
                        ActivitiesReturned(sender, e);
                    });
                return;
            }
            RequestActivitiesEventArgs request = e as RequestActivitiesEventArgs;
            if (request.AllActivities.Count <= m_ActivityIdx)
                return;
            m_Activity = request.AllActivities[m_ActivityIdx];
            // Subscribed before the request goes out, so the quizzes reach QuizesRetrieved however
            // soon they arrive.
            m_Activity.QuizesRetrieved += QuizesRetrieved;
            m_Activity.LoadQuizes();
        }

        private void QuizesRetrieved(object sender, EventArgs e)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(() =>
                {
                    QuizesRetrieved(sender, e);
                });
                return;
            }
            this.NextQuestion(this, new EventArgs());
        }

        private void NextQuestion(object sender, EventArgs e)
        {
            // Removes the previous viewer before the next quiz is drawn.
            if (unityQuiz_CurrentQuiz != null)
            {
                QuizGrid.Children.Clear();
                unityQuiz_CurrentQuiz = null;
            }
            QuizModel newQuiz = m_Activity.NextQuiz;
            // A null quiz means the pool is empty, and the grid is left blank.
            if(newQuiz == null)
            {
                return;
            }
            switch (newQuiz.Type)
            {
                case QuizType.UNITY:
                    UnityQuizModel unityQuizModel = newQuiz as UnityQuizModel;
                    unityQuiz_CurrentQuiz = new UnityQuizViewer(unityQuizModel, m_ActivityObjectName, m_ActivityTimeLimitIdx, m_WindowWidth, m_WindowHeight, m_IsMute);
                    unityQuiz_CurrentQuiz.ActivityEnded += ActivityEndedFunc;

                    QuizGrid.Children.Clear();
                    Grid.SetRow(unityQuiz_CurrentQuiz, 0);
                    // The viewer spans both rows and both columns, so it covers the whole page.
                    Grid.SetRowSpan(unityQuiz_CurrentQuiz, 2);
                    Grid.SetColumn(unityQuiz_CurrentQuiz, 0);
                    Grid.SetColumnSpan(unityQuiz_CurrentQuiz, 2);
                    QuizGrid.Children.Add(unityQuiz_CurrentQuiz);
                    break;
                // Quiz types other than UNITY show nothing.
                default:
                    return;
            }
        }

        private void ActivityEndedFunc(object sender, ActivityEndedParametersEventArgs e)
        {
            // ActivityEnded is a public delegate field; the null check covers the case where
            // nobody assigned it.
            if (ActivityEnded != null) ActivityEnded(this, e);
        }
    }
}
