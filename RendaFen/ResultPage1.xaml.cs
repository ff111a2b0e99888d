/*
 * Results page that shows a score and a time limit and offers Back and Try Again buttons, which
 * raise events for the page's host. The constructor builds those two buttons in code. Loaded then
 * fills the template images and texts and runs the size handler once. Each later size change
 * recomputes grid tracks, button sizes and font sizes from fixed design proportions. btn_Click2
 * handles controls named LogoBtn and SoundBtn: it opens a downloaded web address or toggles the
 * sound icon.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Net;

namespace RendaFen
{
    /// <summary>
    /// Interaction logic for ResultPage1.xaml
    /// </summary>
    public partial class ResultPage1 : Page
    {
        /// <summary>
        /// Index of the chosen time option; the text shown is this value plus one minute.
        /// </summary>
        int m_TimeLimit;
        string m_Score;
        /// <summary>
        /// Borders around the code-built buttons, in creation order; the size handler resizes each
        /// of them and its button and text.
        /// </summary>
        List<Border> borderList;

        /// <summary>
        /// IsOff compares the current sound image against offPath, so these two paths decide the
        /// sound state.
        /// </summary>
        string onPath = "pack://application:,,,/RendaFen;component/Resources/sound.png";
        string offPath = "pack://application:,,,/RendaFen;component/Resources/sound-off.png";

        public ResultPage1(int timeLimit, string score)
        {
            InitializeComponent();
            m_TimeLimit = timeLimit;
            m_Score = score;
        

            this.Loaded += new RoutedEventHandler(ResultPage1_Loaded);
            this.Unloaded += new RoutedEventHandler(ResultPage1_Unloaded);
            this.SizeChanged += new SizeChangedEventHandler(ResultPage1_SizeChanged);

            List<string> buttonNames = new List<string>();
            buttonNames.Add("Back");
            buttonNames.Add("Try Again");
           
            borderList = new List<Border>();
            // Runs before any layout pass, so the sizes read from the default star rows and
            // columns are 1 each. ResultPage1_SizeChanged replaces them later.
            InitializeButtons(buttonNames);
        }

        void ResultPage1_Loaded(object sender, RoutedEventArgs e)
        {
            // These images are found by name inside each button's applied template, which is why
            // this lookup runs in Loaded.
            Image Logotmp = this.LogoBtn.Template.FindName("LogoImg", this.LogoBtn) as Image;
            Logotmp.Source = new BitmapImage(new Uri("http://demo-host.example/Logic/uploads/demo/1.png", UriKind.Absolute));

            Image Soundtmp = this.SoundBtn.Template.FindName("SoundImg", this.SoundBtn) as Image;
            Soundtmp.Source = new BitmapImage(new Uri(onPath, UriKind.Absolute));

            Image scoreLogotmp = this.scoreLogo.Template.FindName("scoreLogoImg", this.scoreLogo) as Image;
            scoreLogotmp.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/trophy.png", UriKind.Absolute));

            Image timeLogotmp = this.timeLogo.Template.FindName("timeLogoImg", this.timeLogo) as Image;
            timeLogotmp.Source = new BitmapImage(new Uri("pack://application:,,,/RendaFen;component/Resources/hourglass.png", UriKind.Absolute));
            
            // A limit of 0 shows "1 Minute"; any other value gets one added, so 2 shows "3
            // Minutes".
            if (m_TimeLimit == 0)
            {
                this.time.Text = "1 Minute";
            }
            else
            {
                this.time.Text = (m_TimeLimit + 1) + " Minutes";
            }
            this.score.Text = m_Score.ToString();
            
            // Runs the size handler once with a null argument, which it never reads, so the
            // proportional layout applies before any real resize.
            ResultPage1_SizeChanged(sender, null);
        }

        public void InitializeButtons(List<string> buttonsNamesList)
        {
            // FindResource throws if "MyButtonStyle" cannot be found in the page's resources.
            Style MyButtonStyle = this.FindResource("MyButtonStyle") as Style;

            // One brush is shared by every button until a hover replaces a button's own
            // background.
            ImageBrush iBrush = new ImageBrush();
            String str = "pack://application:,,,/RendaFen;component/Resources/ButtonBackGround.jpg";
            iBrush.ImageSource = new BitmapImage(new Uri(str, UriKind.Absolute));

            // y serves as the grid column and as the row index for the initial height. The first
            // button goes in column 1 and the second in column 4, each spanning two columns of row
            // 5.
            int y = 1;

            foreach (string s in buttonsNamesList)
            {
                TextBlock textBlock = new TextBlock()
                {
                    Text = s,
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Width = (this.ResultPageGrid.ColumnDefinitions[3].Width.Value + this.ResultPageGrid.ColumnDefinitions[4].Width.Value) / 2,
                    Height = (this.ResultPageGrid.RowDefinitions[y].Height.Value / 2) * 9 / 10,
                    FontSize = 25.0
                };

                Button btn = new Button()
                {
                    Tag = s,
                    Foreground = System.Windows.Media.Brushes.White,
                    Style = MyButtonStyle,
                    Width = (this.ResultPageGrid.ColumnDefinitions[3].Width.Value + this.ResultPageGrid.ColumnDefinitions[4].Width.Value) / 2,
                    Height = (this.ResultPageGrid.RowDefinitions[y].Height.Value / 2),
                    Content = textBlock,
                    Background = iBrush,
                    Name = s.Replace(" ", string.Empty),
                    FontSize = 25
                };
                btn.MouseEnter += new MouseEventHandler(MyButton_MouseEnter);
                btn.MouseLeave += new MouseEventHandler(MyButton_MouseLeave);
                btn.Click += new RoutedEventHandler(btn_Click);

                Border border = new Border()
                {
                    Name = "ButtonBorder",
                    BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.LightSkyBlue),
                    BorderThickness = new Thickness(5),
                    CornerRadius = new CornerRadius(10),
                    Width = btn.Width,
                    Height = btn.Height,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center
                };
                border.Child = btn;
                Grid.SetRow(border, 5);
                Grid.SetColumn(border, y);
                Grid.SetColumnSpan(border, 2);
                this.ResultPageGrid.Children.Add(border);

                y += 3;

                borderList.Add(border);
            }
        }

        private void MyButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            // Swaps in the hover image only while the pointer is actually over the button.
            if (btn.IsMouseOver)
            {
                ImageBrush iBrush = new ImageBrush();
                String str = "pack://application:,,,/RendaFen;component/Resources/HoverButtonBackGround2.jpg";
                iBrush.ImageSource = new BitmapImage(new Uri(str, UriKind.Absolute));
                btn.Background = iBrush;
            }

        }

        private void MyButton_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the normal background image whenever the pointer leaves.
            Button btn = sender as Button;
            ImageBrush iBrush = new ImageBrush();
            String str = "pack://application:,,,/RendaFen;component/Resources/ButtonBackGround.jpg";
            iBrush.ImageSource = new BitmapImage(new Uri(str, UriKind.Absolute));
            btn.Background = iBrush;
        }

        void ResultPage1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Columns split the page width 25:104:104:534:104:104:25, which sums to 1000. At 1000
            // pixels wide each column gets exactly its design number, for example 534 for column
            // 3.
            ResultPageGrid.ColumnDefinitions[0].Width = new GridLength(ActualWidth * 25 / (25.0 * 2.0 + 104 * 4 + 534));
            ResultPageGrid.ColumnDefinitions[1].Width = new GridLength(ActualWidth * 104 / (25.0 * 2.0 + 104 * 4 + 534));
            ResultPageGrid.ColumnDefinitions[2].Width = new GridLength(ActualWidth * 104 / (25.0 * 2.0 + 104 * 4 + 534));
            ResultPageGrid.ColumnDefinitions[3].Width = new GridLength(ActualWidth * 534 / (25.0 * 2.0 + 104 * 4 + 534));
            ResultPageGrid.ColumnDefinitions[4].Width = new GridLength(ActualWidth * 104 / (25.0 * 2.0 + 104 * 4 + 534));
            ResultPageGrid.ColumnDefinitions[5].Width = new GridLength(ActualWidth * 104 / (25.0 * 2.0 + 104 * 4 + 534));
            ResultPageGrid.ColumnDefinitions[6].Width = new GridLength(ActualWidth * 25 / (25.0 * 2.0 + 104 * 4 + 534));

            // Rows split the height 224:138:138:138:138:224, also summing to 1000. At 800 pixels
            // high, row 5 gets 179.2.
            ResultPageGrid.RowDefinitions[0].Height = new GridLength(ActualHeight * 224 / (138.0 * 4 + 224 * 2));
            ResultPageGrid.RowDefinitions[1].Height = new GridLength(ActualHeight * 138 / (138.0 * 4 + 224 * 2));
            ResultPageGrid.RowDefinitions[2].Height = new GridLength(ActualHeight * 138 / (138.0 * 4 + 224 * 2));
            ResultPageGrid.RowDefinitions[3].Height = new GridLength(ActualHeight * 138 / (138.0 * 4 + 224 * 2));
            ResultPageGrid.RowDefinitions[4].Height = new GridLength(ActualHeight * 138 / (138.0 * 4 + 224 * 2));
            ResultPageGrid.RowDefinitions[5].Height = new GridLength(ActualHeight * 224 / (138.0 * 4 + 224 * 2));

            foreach (Border border in borderList)
            {
                // Example at 1000x1000: each border is (104+104)*0.95 = 197.6 wide and 224*0.4*0.9
                // = 80.64 high. Each button is 89.6 high and each text block 71.68 high.
                border.Width = (ResultPageGrid.ColumnDefinitions[1].Width.Value + ResultPageGrid.ColumnDefinitions[2].Width.Value) * 0.95;
                border.Height = ResultPageGrid.RowDefinitions[5].Height.Value * 0.4 * 9 / 10;

                Button btn = border.Child as Button;
                btn.Width = border.Width;
                btn.Height = ResultPageGrid.RowDefinitions[5].Height.Value * 0.4;

                TextBlock txtBlock = btn.Content as TextBlock;
                txtBlock.Width = border.Width;
                txtBlock.Height = ResultPageGrid.RowDefinitions[5].Height.Value * 0.4 * 8 / 10;

                // The font is scaled from its current size, so each resize adjusts the previous
                // result rather than a fixed base.
                txtBlock.FontSize = MyDynamicFontSize.GetFontSize(btn.Height, txtBlock.Width, txtBlock.Text, txtBlock.FontSize);
            }

            // The title takes 90% of row 0's height and 782/1000 of the page width.
            Title.Height = ResultPageGrid.RowDefinitions[0].Height.Value * 9 / 10;
            Title.Width = ActualWidth * 782 / (25.0 * 2.0 + 104 * 4 + 534);
            
            // 276/1000 is the share of two 138 rows; halving it gives 13.8% of the page height,
            // e.g. 138 pixels at 1000 high.
            score.Height= ActualHeight*276/(138.0 * 4 + 224 * 2) * 0.5;
            time.Height = ActualHeight*276/(138.0 * 4 + 224 * 2) * 0.5;

            // ActualWidth comes from the last completed layout pass, not from a width set in this
            // handler.
            score.FontSize = MyDynamicFontSize.GetFontSize(score.Height, score.ActualWidth, score.Text, score.FontSize);
            time.FontSize = MyDynamicFontSize.GetFontSize(time.Height, time.ActualWidth, time.Text, time.FontSize);

            scoreLogo.Width = 50;
            scoreLogo.Height = 50;

            timeLogo.Width = 50;
            timeLogo.Height = 50;

            // Skips the title when either dimension is zero, as on a page not yet laid out,
            // because the scale factor would then be zero.
            if (this.Title.Height != 0 && this.Title.Width != 0)
            {
                this.Title.FontSize = MyDynamicFontSize.GetFontSize(this.Title.Height, this.Title.Width, this.Title.Text, this.Title.FontSize);
            }

            LogoBtn.Width = 50;
            LogoBtn.Height = 50;

            SoundBtn.Width = 50;
            SoundBtn.Height = 50;
        }

        void ResultPage1_Unloaded(object sender, EventArgs e)
        {
            // After unloading, resizes no longer trigger this handler. Loaded does not re-attach
            // it; it only calls the handler directly once.
            this.SizeChanged -= new SizeChangedEventHandler(ResultPage1_SizeChanged);
        }

        private void btn_Click2(object sender, RoutedEventArgs e)
        {
            // Dispatches on the control's Name; only LogoBtn and SoundBtn are handled.
            string name = ((Button)sender).Name;
            switch (name)
            {
                case "LogoBtn":
                    String WebsiteUrlPath = "http://demo-host.example/Logic/uploads/demo/url.txt";
                    WebClient myWebClient = new WebClient();

                    try
                    {
                        // The downloaded bytes are read as UTF-8 and trimmed, then opened only if
                        // they form an absolute http or https address. A WebException is ignored,
                        // any other exception propagates, and the client is disposed in every
                        // case.
                        byte[] urlByteArr = myWebClient.DownloadData(new Uri(WebsiteUrlPath));

                        string target = System.Text.Encoding.UTF8.GetString(urlByteArr).Trim();
                        Uri targetUri;
                        if (Uri.TryCreate(target, UriKind.Absolute, out targetUri)
                            && (targetUri.Scheme == Uri.UriSchemeHttp || targetUri.Scheme == Uri.UriSchemeHttps))
                        {
                            System.Diagnostics.Process.Start(targetUri.AbsoluteUri);
                        }
                    }
                    catch (WebException)
                    {
                    }
                    finally
                    {
                        myWebClient.Dispose();
                    }


                    break;
                case "SoundBtn":
                    // Toggles the icon: it shows the on image if it currently shows the off image,
                    // and the off image otherwise.
                    String str = offPath;
                    if (IsOff)
                    {
                        str = onPath;
                    }
                    Image Soundtmp = this.SoundBtn.Template.FindName("SoundImg", this.SoundBtn) as Image;
                    Soundtmp.Source = new BitmapImage(new Uri(str, UriKind.Absolute));
                    break;
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Names come from InitializeButtons with spaces removed.
            string name = ((Button)sender).Name;
            switch (name)
            {
                case "Back":
                    // Events are raised with this page as sender; with no handler attached, the
                    // click does nothing.
                    if (BackToMainMenu != null)
                        this.BackToMainMenu.Invoke(this, e);
                    break;
                case "TryAgain":
                    if (TryAgain != null)
                        this.TryAgain.Invoke(this, e);
                    break;
            }
        }

        public bool IsOff
        {
            get
            {
                Image Soundtmp = this.SoundBtn.Template.FindName("SoundImg", this.SoundBtn) as Image;
                // Compares the string form of the current image source with that of a new bitmap
                // built from offPath.
                return Soundtmp.Source.ToString().Equals(new BitmapImage(new Uri(offPath, UriKind.Absolute)).ToString());
            }
        }

        public event EventHandler BackToMainMenu;
        public event EventHandler TryAgain;
    }
}
