using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using RendaFen;

namespace BellaRel
{
    public partial class MainWindow : Window
    {
        private ActivityChosenParametersEventArgs m_LastChoice;

        /// <summary>
        /// The window hosts the pages in PageFrame and, below them for the whole run, the raw graph
        /// and the headset controls, which start the connector and the headset connection. It shows
        /// the main menu, then the chosen activity, then its result, and from there goes back to a
        /// new menu or tries the same activity again.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            ShowMainMenu();
        }

        private void ShowMainMenu()
        {
            MainMenu menu = new MainMenu();
            menu.StartActivity += MainMenu_StartActivity;
            PageFrame.Navigate(menu);
        }

        private void MainMenu_StartActivity(object sender, ActivityChosenParametersEventArgs e)
        {
            m_LastChoice = e;
            ShowActivity();
        }

        private void ShowActivity()
        {
            ActivityPage page = new ActivityPage(m_LastChoice.ObjectName, m_LastChoice.TimeLimit, this.ActualWidth, this.ActualHeight, m_LastChoice.IsMute);
            page.ActivityEnded += ActivityPage_ActivityEnded;
            PageFrame.Navigate(page);
        }

        private void ActivityPage_ActivityEnded(object sender, ActivityEndedParametersEventArgs e)
        {
            ResultPage1 result = new ResultPage1(e.TimeLimit, e.Score.ToString());
            result.BackToMainMenu += (s, args) => ShowMainMenu();
            result.TryAgain += (s, args) => ShowActivity();
            PageFrame.Navigate(result);
        }
    }
}
