/*
 * Computes a font size that makes a string fit a box. The text is measured in Segoe UI at the
 * given size, and that size is scaled by 0.8 of the smaller of the box-to-text height and width
 * ratios.
 */
using System;
using System.Windows.Media;
using System.Windows;
namespace RendaFen
{
    class MyDynamicFontSize
    {
        public static double GetFontSize(double height, double width, string text, double fontSize)
        {
            double newFontSize = fontSize;

            double widthProportion;
            double heightProportion;
            double widthheightratio;

            Size s = GetSampleSize(text, newFontSize);
            double sampleStrHeight = s.Height;

            double sampleStrWidth = s.Width;

            heightProportion = (height / sampleStrHeight) * 0.8;
            widthProportion = (width / sampleStrWidth) * 0.8;

            // For example, text measuring 100x20 at size 12 in a 200x80 box gives ratios 1.6
            // (width) and 3.2 (height), so the result is 12 * 1.6 = 19.2.
            widthheightratio = heightProportion < widthProportion ? heightProportion : widthProportion;

            newFontSize = newFontSize * widthheightratio;

            return newFontSize;
        }

        private static Size GetSampleSize(string text, double fontSize)
        {
            Typeface type = new Typeface("Segoe UI");
            FormattedText formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, type, fontSize, Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }
    }
}
