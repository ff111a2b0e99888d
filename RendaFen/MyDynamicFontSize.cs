using System;
using System.Windows.Media;
using System.Windows;
namespace RendaFen
{
    class MyDynamicFontSize
    {
        /// <summary>
        /// Scales fontSize so the text fills at most 80% of the box, limited by the tighter side.
        /// For a 100x40 box where text at size 20 measures 50x25: 40/25*0.8=1.28 and
        /// 100/50*0.8=1.6, so the result is 20*1.28=25.6.
        /// </summary>
        public static double GetFontSize(double height, double width, string text, double fontSize)
        {
            double newStr = fontSize;

            double widthProporcia;
            double heightProporcia;
            double widthheightratio;

            Size s = GetSampleSize(text, newStr);
            double sampleStrHeigth = s.Height;

            double sampleStrWidth = s.Width;

            heightProporcia = (height / sampleStrHeigth) * 0.8;
            widthProporcia = (width / sampleStrWidth) * 0.8;

            widthheightratio = heightProporcia < widthProporcia ? heightProporcia : widthProporcia;

            newStr = newStr * widthheightratio;

            return newStr;
        }

        private static Size GetSampleSize(string p, double fontSize)
        {
            double newStr = fontSize;
            String TextString = p;

            // Text is always measured in Segoe UI, whatever font the target control uses.
            Typeface type = new Typeface("Segoe UI");
            FormattedText Sampleft = new FormattedText(TextString, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, type, newStr, Brushes.Black);

            return new Size(Sampleft.Width, Sampleft.Height);
        }
    }
}
