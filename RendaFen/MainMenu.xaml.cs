/*
 * Drives the start menu. The constructor fills the time-limit combo box and hooks page events.
 * Loaded sets the downloaded logo and the sound-on icon, then runs one layout pass. Every resize
 * recomputes grid rows, columns, control sizes and font sizes as thousandths of the page size. The
 * sound setting has no field of its own: it lives in which icon SoundImg shows, and IsOff reads it
 * back. Choosing a time, pressing startBtn, or pressing a button whose TextBlock reads "Start" all
 * raise StartActivity with the bird name, the combo box's selected index and IsOff.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
    /// Interaction logic for MainMenu.xaml
    /// </summary>
    public partial class MainMenu : Page
    {
        /// <summary>
        /// Save the button template for modifying each button
        /// </summary>
        private List<Border> borderList;
            
        /// <summary>
        /// control if the user has clicked the start button
        /// </summary>
        private bool hasStartClicked;
        
        /// <summary>
        /// Raised with the chosen parameters; every place that raises it checks for null first
        /// because no handler need be attached.
        /// </summary>
        public event ActivityChosenParametersHandler StartActivity;

        //-------------------------------- Optional changes by user -------------------------------------
        string birdName = "Crow";
        // Please * .png path, For example "pack://application:,,,/RendaFen;component/Resources/sound.png"
        string onPath = "pack://application:,,,/RendaFen;component/Resources/sound.png" ;

        // Please * .png path, For example "pack://application:,,,/RendaFen;component/Resources/sound-off.png"
        string offPath = "pack://application:,,,/RendaFen;component/Resources/sound-off.png" ;
        //------------------------------------------------------------------------------------------------
        

        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenu()
        {
            InitializeComponent();

            // Images and the first layout wait for Loaded, when the button templates holding
            // LogoImg and SoundImg are applied and the page has an actual size.
            this.Loaded += MainMenu_Loaded;
           
            //hook up event handlers
            this.Unloaded += MainMenu_Unloaded;
            this.SizeChanged += MainMenu_SizeChanged;

            // This assignment overrides the field initializer, so the bird name sent with
            // StartActivity is whatever is set here.
            birdName = "Crow";
            TimeLimitComboBox.Visibility = Visibility.Visible;

            hasStartClicked = false;
            InitializeComboData();

            //initlize the borderList
            borderList = new List<Border>();
        }
        // Setting media
        private void MainMenu_Loaded(object sender, RoutedEventArgs e)
        {
            string imgPath = "http://vendor.example/Logic/uploads/demo45/1.png";
            // UriSource must be set between BeginInit and EndInit; the logo comes from an absolute
            // web address.
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(imgPath, UriKind.Absolute);
            bitmap.EndInit();

            ((Image)LogoBtn.Template.FindName("LogoImg", LogoBtn)).Source = bitmap;
            ((Image)SoundBtn.Template.FindName("SoundImg", SoundBtn)).Source = new BitmapImage(new Uri(onPath));

            // The handler never reads its SizeChangedEventArgs, so passing null works; this gives
            // the page its first layout once ActualWidth and ActualHeight are known.
            MainMenu_SizeChanged(sender, null);
        }

        /// <summary>
        /// This method is setting the data for the time limit combo box
        /// </summary>
        private void InitializeComboData()
        {
            // Item order fixes the index sent out: "1 Minute" is index 0 and "5 Minutes" is index
            // 4, so a receiver gets minutes minus one, or -1 while nothing is picked.
            TimeLimitComboBox.Items.Add("1 Minute");
            TimeLimitComboBox.Items.Add("2 Minutes");
            TimeLimitComboBox.Items.Add("3 Minutes");
            TimeLimitComboBox.Items.Add("4 Minutes");
            TimeLimitComboBox.Items.Add("5 Minutes");

            // IsEditable lets the box show the placeholder text below while nothing is selected,
            // and IsReadOnly stops the user typing into it.
            TimeLimitComboBox.IsEditable = true;
            TimeLimitComboBox.IsReadOnly = true;
            TimeLimitComboBox.Text = "Choose time limit";

            // Hooked only after the items and text are set, so filling the box raises no
            // StartActivity.
            TimeLimitComboBox.SelectionChanged += TimeLimitComboBox_SelectionChanged;
        }
        /// <summary>
        /// Sets the time limit and sends back the data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeLimitComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection, not just the start button, raises StartActivity at once with the new
            // index, for example index 2 for "3 Minutes".
            if (StartActivity != null)
            {
                StartActivity(this, new ActivityChosenParametersEventArgs(birdName, TimeLimitComboBox.SelectedIndex, IsOff));
            }
        }

        /// <summary>
        /// Sizes all elements on the page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainMenu_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Outer columns split the width 41/918/41 thousandths: at ActualWidth 1000 they get
            // 41, 918 and 41, and that 918 middle column is the base for every inner width below.
            OuterMainMenuGrid.ColumnDefinitions[0].Width = new GridLength(this.ActualWidth * 41 / 1000);
            OuterMainMenuGrid.ColumnDefinitions[1].Width = new GridLength(this.ActualWidth * 918 / 1000);
            OuterMainMenuGrid.ColumnDefinitions[2].Width = new GridLength(this.ActualWidth * 41 / 1000);

            //Row 0 is Blank (Linear not factored in that was done to match the aspect ratio)
            OuterMainMenuGrid.RowDefinitions[0].Height = new GridLength(this.ActualHeight * 102 / 1000);
            // This 795/1000 middle row is the base for every inner row height below.
            OuterMainMenuGrid.RowDefinitions[1].Height = new GridLength(this.ActualHeight * 795 / 1000);
            //Row 2 is Blank (Linear not factored in that was done to match the aspect ratio)
            OuterMainMenuGrid.RowDefinitions[2].Height = new GridLength(this.ActualHeight * 102 / 1000);

            //This is the main grid to nest the smaller grids in
            InnerMainMenuGrid.ColumnDefinitions[0].Width = new GridLength((this.ActualWidth * 918 / 1000) * 22 / 1000); //Outher Border: (not factored in till later)
            // Inner columns add up to 1000 thousandths of the middle outer column:
            // 22+159+638+159+22.
            InnerMainMenuGrid.ColumnDefinitions[1].Width = new GridLength((this.ActualWidth * 918 / 1000) * 159 / 1000); //Left Button: (85 x 109)
            InnerMainMenuGrid.ColumnDefinitions[2].Width = new GridLength((this.ActualWidth * 918 / 1000) * 638 / 1000); //Middle: (Text Block and Combo Box: 341 x 109)
            InnerMainMenuGrid.ColumnDefinitions[3].Width = new GridLength((this.ActualWidth * 918 / 1000) * 159 / 1000); //Right Button: (85 x 109)
            InnerMainMenuGrid.ColumnDefinitions[4].Width = new GridLength((this.ActualWidth * 918 / 1000) * 22 / 1000); //Outher Border: (not factored in till later)

            // Inner rows add up to 1000 thousandths of the middle outer row
            // (153+52+77+77+77+116+192+256); at ActualHeight 1000 the combo box row is 795*0.116,
            // about 92.2.
            InnerMainMenuGrid.RowDefinitions[0].Height = new GridLength((this.ActualHeight * 795 / 1000) * 153 / 1000); //Blank Top
            InnerMainMenuGrid.RowDefinitions[1].Height = new GridLength((this.ActualHeight * 795 / 1000) * 52 / 1000); //Big Text Block: (Title)
            InnerMainMenuGrid.RowDefinitions[2].Height = new GridLength((this.ActualHeight * 795 / 1000) * 77 / 1000); //Text Block 1
            InnerMainMenuGrid.RowDefinitions[3].Height = new GridLength((this.ActualHeight * 795 / 1000) * 77 / 1000); //Text Block 2
            InnerMainMenuGrid.RowDefinitions[4].Height = new GridLength((this.ActualHeight * 795 / 1000) * 77 / 1000); //Text Block 3
            InnerMainMenuGrid.RowDefinitions[5].Height = new GridLength((this.ActualHeight * 795 / 1000) * 116 / 1000); //Combo Box
            InnerMainMenuGrid.RowDefinitions[6].Height = new GridLength((this.ActualHeight * 795 / 1000) * 192 / 1000); //Make up for nverted component
            InnerMainMenuGrid.RowDefinitions[7].Height = new GridLength((this.ActualHeight * 795 / 1000) * 256 / 1000); //Button (with offset kept)

            
            //CODE FOR RESIZE COMPONENTS 
            
            Msg1.Height = ((this.ActualHeight * 795 / 1000) * 116 / 1000) * 800 / 1000;
            // Like Msg1 above, each message block is 80% of the 116/1000 combo-row fraction; at
            // ActualHeight 1000 that is about 73.8.
            Msg2.Height = ((this.ActualHeight * 795 / 1000) * 116 / 1000) * 800 / 1000;
            Msg3.Height = ((this.ActualHeight * 795 / 1000) * 116 / 1000) * 800 / 1000;
            // GetFontSize gets the target height, the width from the last layout pass, the text
            // and the current size. These three results are later replaced by the shared minimum
            // that SetUnifiedText assigns.
            Msg1.FontSize = MyDynamicFontSize.GetFontSize(Msg1.Height, Msg1.ActualWidth, Msg1.Text, Msg1.FontSize);
            Msg2.FontSize = MyDynamicFontSize.GetFontSize(Msg2.Height, Msg2.ActualWidth, Msg2.Text, Msg2.FontSize);
            Msg3.FontSize = MyDynamicFontSize.GetFontSize(Msg3.Height, Msg3.ActualWidth, Msg3.Text, Msg3.FontSize);

            // Title height is 83.3% of the 153/1000 top-row fraction.
            Title.Height = ((this.ActualHeight * 795 / 1000) * 153 / 1000) * 833 / 1000;
            Title.FontSize = MyDynamicFontSize.GetFontSize(Title.Height, Title.ActualWidth, Title.Text, Title.FontSize);

            // Combo box width is 54.5% of the middle inner column: at ActualWidth 1000 that is
            // 918*0.638*0.545, about 319.2. Its height is half the 192/1000 row.
            TimeLimitComboBox.Width = ((this.ActualWidth * 918 / 1000) * 638 / 1000) * 545 / 1000;
            TimeLimitComboBox.Height = ((this.ActualHeight * 795 / 1000) * 192 / 1000) / 2; 
            // The font fits whatever Text shows, the placeholder or the selected item.
            TimeLimitComboBox.FontSize = MyDynamicFontSize.GetFontSize(TimeLimitComboBox.Height, TimeLimitComboBox.Width, TimeLimitComboBox.Text, TimeLimitComboBox.FontSize);
            
            LogoBtn.Width = (this.ActualWidth * 918 / 1000) * 159 / 1000;
            LogoBtn.Height = (this.ActualHeight * 795 / 1000) * 153 / 1000;

            // SoundBtn stays a fixed 50 by 50 whatever the page size.
            SoundBtn.Width = 50;
            SoundBtn.Height = 50;

            // startBtn takes 31.4% of the middle column's width and 60% of the button row's
            // height, and its font is sized from its Content string.
            startBtn.Width = ((this.ActualWidth * 918 / 1000) * 638 / 1000) * 314 / 1000;
            startBtn.Height = ((this.ActualHeight * 795 / 1000) * 256 / 1000) * 600 / 1000;
            startBtn.FontSize = MyDynamicFontSize.GetFontSize(startBtn.Height, startBtn.Width, startBtn.Content.ToString(), startBtn.FontSize);
            // The three message blocks are then given one common font size.
            ArrayList unicodeTextArr = new ArrayList();
            unicodeTextArr.Add(Msg1);
            unicodeTextArr.Add(Msg2);
            unicodeTextArr.Add(Msg3);
            SetUnifiedText(unicodeTextArr);
            
        }

        /// <summary>
        /// Sizes each TextBlock with GetFontSize, keeps the smallest result, then gives every block
        /// that size, so sizes 18, 14 and 16 all become 14. The starting value 1000 caps the
        /// result, and an empty list changes nothing. Every item must be a TextBlock or the cast
        /// throws.
        /// </summary>
        private void SetUnifiedText(ArrayList textBlockArr) {
            double min = 1000;
            for (int i = 0; i < textBlockArr.Count; ++i) {
                ((TextBlock)textBlockArr[i]).FontSize = MyDynamicFontSize.GetFontSize(((TextBlock)textBlockArr[i]).Height, ((TextBlock)textBlockArr[i]).ActualWidth, ((TextBlock)textBlockArr[i]).Text, ((TextBlock)textBlockArr[i]).FontSize);
                if (((TextBlock)textBlockArr[i]).FontSize < min) {
                    min = ((TextBlock)textBlockArr[i]).FontSize;
                }
            }
            for (int i2 = 0; i2 < textBlockArr.Count; i2++) {
                ((TextBlock)textBlockArr[i2]).FontSize = min;

            }
        }
        
        /// <summary>
        /// Cleans up the events from the page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainMenu_Unloaded(object sender, EventArgs e)
        {
            // Detaching the resize handler stops layout work for a page that has left the visual
            // tree.
            this.SizeChanged -= MainMenu_SizeChanged;

            // Each Border's Child must be a Button or the cast throws.
            foreach(Border border in borderList)
            {
                Button temp = (Button)border.Child;

                temp.MouseEnter -= MyButton_MouseEnter;
                temp.MouseLeave -= MyButton_MouseLeave;
                temp.Click -= btn_Click;
            }
        }
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // sender as Button gives null for any other sender, and the first property set on it
            // would then throw.
            Button btn = sender as Button;

            ImageBrush backgroundTemp = new ImageBrush();

            // The pressed background is shown before dispatching on the label.
            string imgUri = "pack://application:,,,/RendaFen;component/Resources/HoverButtonBackGround.jpg";
            backgroundTemp.ImageSource = new BitmapImage(new Uri(imgUri));
            btn.Background = backgroundTemp;

            // Dispatch is by the text of the button's TextBlock content; content that is not a
            // TextBlock makes the cast throw.
            if (((TextBlock)btn.Content).Text.Equals("Start"))
            {
                hasStartClicked = true;
                if (StartActivity != null)
                {
                    StartActivity(this, new ActivityChosenParametersEventArgs(birdName, TimeLimitComboBox.SelectedIndex, IsOff));
                }
            }
            else if (((TextBlock)btn.Content).Text.Equals("Contact Us"))
            {
                // Process.Start with a web address opens it in the system's default handler.
                System.Diagnostics.Process.Start("http://www.vendor.example/#contact");
            }
        }
        /// <summary>
        /// Click handler of startBtn from the markup. It sends the same parameters as a selection
        /// change, so the index is -1 if no time was picked.
        /// </summary>
        private void startBtn_Click(object sender, RoutedEventArgs e)
        {
            if (StartActivity != null)
            {
                StartActivity(this, new ActivityChosenParametersEventArgs(birdName, TimeLimitComboBox.SelectedIndex, IsOff));
            }
        }

        /// <summary>
        /// Not in Use
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;

            if (btn.IsMouseOver)
            {
                ImageBrush backgroundTemp = new ImageBrush();
                string imgUri = "pack://application:,,,/RendaFen;component/Resources/HoverButtonBackGround2.jpg";
                backgroundTemp.ImageSource = new BitmapImage(new Uri(imgUri));

                btn.Background = backgroundTemp;
            }
        }

        /// <summary>
        /// Restores the regular background image.
        /// </summary>
        private void MyButton_MouseLeave(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            ImageBrush background = new ImageBrush();

            string imgUri = "pack://application:,,,/RendaFen;component/Resources/ButtonBackGround.jpg";
            background.ImageSource = new BitmapImage(new Uri(imgUri));
            btn.Background = background;
        }

        /// <summary>
        /// Shared Click handler of LogoBtn and SoundBtn from the markup. It branches on the
        /// button's Name, so renaming either button in the markup silences its branch.
        /// </summary>
        private void btn_Click2(object sender, RoutedEventArgs e)
        {
            string btnName = ((Button)sender).Name;
            if (btnName.Equals("LogoBtn")) {
                string url = "http://www.vendor.example/Logic/uploads/demo45/url.txt";
                WebClient client = new WebClient();
                try {
                    // DownloadData blocks until the text arrives, so the UI thread waits during
                    // the request. Only WebException is caught; other exceptions propagate.
                    byte[] data = client.DownloadData(url);
                    Uri link;
                    // The bytes are read as UTF-8 and opened only if they form an absolute http or
                    // https address; anything else is ignored.
                    if (Uri.TryCreate(Encoding.UTF8.GetString(data), UriKind.Absolute, out link)
                        && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                    {
                        System.Diagnostics.Process.Start(link.AbsoluteUri);
                    }
                } catch (WebException) {
                    // Do nothing
                } finally {
                    client.Dispose();
                }
                
            } else if (btnName.Equals("SoundBtn")) {

                // Toggle: if the off icon shows, switch to the on icon, otherwise to the off icon.
                // The image itself is the stored state.
                string imgPath = offPath;
                if (IsOff)
                    imgPath = onPath;

                ((Image)SoundBtn.Template.FindName("SoundImg", SoundBtn)).Source = new BitmapImage(new Uri(imgPath));

            }
        }

        /// <summary>
        /// Compares the shown image's URI text with that of a BitmapImage built from offPath, and
        /// BitmapImage.ToString yields its source URI. The result is therefore true exactly while
        /// the off icon shows. Source stays null until MainMenu_Loaded sets it, so reading this
        /// earlier throws.
        /// </summary>
        public bool IsOff {
            get {
                return ((Image)SoundBtn.Template.FindName("SoundImg", SoundBtn)).Source.ToString().Equals(new BitmapImage(new Uri(offPath)).ToString());
            }
        }

        /// <summary>
        /// Swaps startBtn to the hover style. FindResource throws if the key is not found in this
        /// page's resources or above.
        /// </summary>
        private void Btn_MouseEnter(object sender, MouseEventArgs e) {
            Button btn = sender as Button;

            if (btn.IsMouseOver) {
                btn.Style = FindResource("RoundButtonTemplateHover") as Style;
            }
        }

        /// <summary>
        /// Returns to the regular style whenever the pointer leaves, with no IsMouseOver check.
        /// </summary>
        private void Btn_MouseLeave(object sender, MouseEventArgs e) {
            Button btn = sender as Button;

            btn.Style = FindResource("RoundButtonTemplateRegular") as Style;
        }
    }
}
