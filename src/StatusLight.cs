/*
 * Draws a fixed 15-by-15 status light image chosen by the Status dependency property. Changing
 * Status invalidates the visual. The next OnRender looks the bitmap up in a static per-status
 * cache that every instance shares, loading it from an application pack resource the first time
 * that status is drawn, so later lights with the same status reuse the same bitmap.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DordeRen.Controls
{
    public class StatusLight : FrameworkElement
    {
        public StatusLight()
        {
            Width = 15;
            Height = 15;
        }

        /// <summary>
        /// Drawing area that matches the 15-by-15 size set in the constructor.
        /// </summary>
        private static readonly Lazy<Rect> rect = new Lazy<Rect>(() => new Rect(0, 0, 15, 15));
        /// <summary>
        /// Cache keyed by status, filled lazily in OnRender and never cleared; it is static, so it
        /// serves all lights at once.
        /// </summary>
        private static readonly Lazy<Dictionary<StatusType, BitmapSource>> dic = new Lazy<Dictionary<StatusType, BitmapSource>>(() => new Dictionary<StatusType, BitmapSource>());

        /// <summary>
        /// Defaults to Uninitialized, so a new light shows the red image until Status is set.
        /// </summary>
        public static readonly DependencyProperty StatusProperty
            = DependencyProperty.Register("Status", typeof(StatusType), typeof(StatusLight),
            new PropertyMetadata(StatusType.Uninitialized, OnStatusChanged));

        public StatusType Status
        {
            get { return (StatusType)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        /// <summary>
        /// The metadata has no render flag, so this callback forces the redraw that picks the new
        /// image.
        /// </summary>
        private static void OnStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sl = d as StatusLight;
            sl.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            BitmapSource image = null;
            if (dic.Value.ContainsKey(Status))
            {
                image = dic.Value[Status];
            }
            else
            {
                switch (Status)
                {
                    case StatusType.Working:
                        image = new BitmapImage(new Uri("pack://application:,,,/DordeRen;component/Resources/Light/GreenLight.png", UriKind.RelativeOrAbsolute));
                        break;
                    case StatusType.Idle:
                        image = new BitmapImage(new Uri("pack://application:,,,/DordeRen;component/Resources/Light/YellowLight.png", UriKind.RelativeOrAbsolute));
                        break;
                    case StatusType.Uninitialized:
                        image = new BitmapImage(new Uri("pack://application:,,,/DordeRen;component/Resources/Light/RedLight.png", UriKind.RelativeOrAbsolute));
                        break;
                    case StatusType.UnWorking:
                        image = new BitmapImage(new Uri("pack://application:,,,/DordeRen;component/Resources/Light/GrayLight.png", UriKind.RelativeOrAbsolute));
                        break;
                    default:
                        break;
                }
                // The result is stored even when it is null, so a status with no case is resolved
                // once and then draws nothing on every later render; a second light set to Idle
                // finds the yellow bitmap here without loading it again.
                dic.Value.Add(Status, image);
            }

            if (image != null)
                drawingContext.DrawImage(image, rect.Value);
        }
    }
}
