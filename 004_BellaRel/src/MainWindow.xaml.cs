using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BellaRel
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The window defines no controls and starts no connection itself.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
