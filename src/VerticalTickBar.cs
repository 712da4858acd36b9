/*
 * Draws numeric labels up the bar's height, one for each step of TickFrequency from Minimum, and
 * adds a Maximum label at the top when the range isn't an exact multiple of the step.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DordeRen.Tools;

namespace DordeRen.Controls
{
    public class VerticalTickBar : TickBar
    {          
        protected override void OnRender(DrawingContext dc)
        {
            Size size = new Size(ActualWidth, ActualHeight);
            int tickCount = (int)((Maximum - Minimum) / TickFrequency);
            double partialTickCount = (Maximum - Minimum) % TickFrequency;

            // Example: Minimum 0, Maximum 10, TickFrequency 3 and a height of 100 give 30 pixels
            // per tick, so the labels 0, 3, 6 and 9 sit at y 100, 70, 40 and 10.
            var pixelPerTick = (TickFrequency * size.Height) / (Maximum - Minimum);

            for (int i = 0; i <= tickCount; i++)
            {
                var tickText = Convert.ToString(Convert.ToInt32((Minimum + TickFrequency * i)), 10);
                // WPF's y axis grows downward, so subtracting from the height puts Minimum at the
                // bottom.
                var offset = size.Height - pixelPerTick * i;

                DrawTextToDC(dc, tickText, offset);
            }

            if(partialTickCount > 0)
            {
                DrawTextToDC(dc, Maximum.ToString(), 0);
            }
        }
        
        private void DrawTextToDC(DrawingContext dc, string text, double offset)
        {
            var ft = new FormattedText(text, CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface("Verdana"), 12.0, ResourceHelper.GetResource<Brush>("PrimaryContentBrush"));

            // Subtracting half the text height centres each label vertically on its tick, with
            // labels aligned to the left edge.
            dc.DrawText(ft, new Point(0, offset - ft.Height / 2));
        }
    }
}
