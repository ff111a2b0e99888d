// Stand-in for a third-party circular gauge control that no registry serves: a plain control
// holding the properties that RendaFen.Gauges sets. It draws a dial of Radius, the pointer at the
// angle of CurrentValue and the dial text, and redraws when CurrentValue changes.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CircularGauge
{
    /// <summary>
    /// Draws everything itself in OnRender, centred on the control's actual size: a circle filled
    /// with GaugeBackgroundColor, a pointer line in MajorTickColor whose angle is ScaleStartAngle
    /// plus ScaleSweepAngle times CurrentValue's share of MinValue to MaxValue (share 0 when
    /// MaxValue is not above MinValue), and DialText centred across and shifted down by
    /// DialTextOffset. Only CurrentValue is a dependency property, so setting any other property
    /// schedules no redraw.
    /// </summary>
    public class CircularGaugeControl : Control
    {
        public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register(
            "CurrentValue", typeof(double), typeof(CircularGaugeControl),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double CurrentValue
        {
            get { return (double)GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }

        public double Radius { get; set; }
        public double RangeIndicatorRadius { get; set; }
        public double ScaleRadius { get; set; }
        public double ScaleLabelRadius { get; set; }
        public double PointerCapRadius { get; set; }
        public double PointerLength { get; set; }
        public Size ImageSize { get; set; }
        public Size ScaleLabelSize { get; set; }
        public Size MajorTickSize { get; set; }
        public Size MinorTickSize { get; set; }
        public double ImageOffset { get; set; }
        public double DialTextOffset { get; set; }
        public double RangeIndicatorThickness { get; set; }
        public double DialBorderThickness { get; set; }
        public double PointerThickness { get; set; }
        public double ScaleLabelFontSize { get; set; }
        public double DialTextFontSize { get; set; }
        public double ScaleStartAngle { get; set; }
        public bool ResetPointerOnStartUp { get; set; }
        public double ScaleSweepAngle { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public double MajorDivisionsCount { get; set; }
        public double MinorDivisionsCount { get; set; }
        public ImageSource ImageSource { get; set; }
        public string DialText { get; set; }
        public Color BelowOptimalRangeColor { get; set; }
        public Color OptimalRangeColor { get; set; }
        public Color AboveOptimalRangeColor { get; set; }
        public Color DialTextColor { get; set; }
        public Color MinorTickColor { get; set; }
        public Color MajorTickColor { get; set; }
        public Color ScaleLabelForeground { get; set; }
        public Color GaugeBackgroundColor { get; set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var centre = new Point(ActualWidth / 2, ActualHeight / 2);
            drawingContext.DrawEllipse(new SolidColorBrush(GaugeBackgroundColor), null, centre, Radius, Radius);

            double share = MaxValue > MinValue ? (CurrentValue - MinValue) / (MaxValue - MinValue) : 0;
            double angle = (ScaleStartAngle + share * ScaleSweepAngle) * Math.PI / 180;
            var tip = new Point(centre.X + PointerLength * Math.Cos(angle), centre.Y + PointerLength * Math.Sin(angle));
            drawingContext.DrawLine(new Pen(new SolidColorBrush(MajorTickColor), PointerThickness), centre, tip);

            var text = new FormattedText(DialText ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), DialTextFontSize > 0 ? DialTextFontSize : 12, new SolidColorBrush(DialTextColor),
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
            drawingContext.DrawText(text, new Point(centre.X - text.Width / 2, centre.Y + DialTextOffset));
        }
    }
}
