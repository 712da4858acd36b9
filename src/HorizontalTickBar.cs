/*
 * Draws numeric labels across the bar's width, one for each step of TickFrequency from Minimum,
 * and adds a Maximum label at the right edge when the range isn't an exact multiple of the step.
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
    public class HorizontalTickBar : TickBar
    {
        protected override void OnRender(DrawingContext dc)
        {
            Size size = new Size(ActualWidth, ActualHeight);
            // Example: Minimum 0, Maximum 10 and TickFrequency 3 give tickCount 3 and remainder 1,
            // so the labels 0, 3, 6 and 9 are drawn and then 10 at the right edge.
            int tickCount = (int)((Maximum - Minimum) / TickFrequency);
            double partialTickCount = (Maximum - Minimum) % TickFrequency;

            var pixelPerTick = (TickFrequency * size.Width) / (Maximum - Minimum);

            for(int i = 0; i <= tickCount; i++)
            {
                // Convert.ToInt32 rounds each tick value, so fractional steps show as whole
                // numbers.
                var tickText = Convert.ToString(Convert.ToInt32((Minimum + TickFrequency * i)), 10);
                var offset = pixelPerTick * i;

                DrawTextToDC(dc, tickText, offset);
            }
            
            if(partialTickCount > 0)
            {
                DrawTextToDC(dc, Maximum.ToString(), size.Width);
            }
        }
        
        private void DrawTextToDC(DrawingContext dc, string text, double offset)
        {
            var ft = new FormattedText(text, CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, new Typeface("Verdana"), 12.0, ResourceHelper.GetResource<Brush>("PrimaryContentBrush"));

            // Subtracting half the text width centres each label on its tick, so edge labels spill
            // half outside the bar.
            dc.DrawText(ft, new Point(offset - ft.Width / 2, 0));
        }
    }
}
