/*
 * Draws a progress bar whose indicator border width follows Value as a percentage of the template
 * root's width, and derives text, completion and visibility flags from Value. The static
 * constructor registers the properties. OnApplyTemplate finds the two template borders and hooks
 * Loaded and SizeChanged so that the per-percent Step is recomputed from the root's actual width.
 * ValueChangedCallBack then resizes the indicator, updates Text, sets IsComplete and toggles
 * ShowText, and a change to IsComplete in turn sets Result. Step stays 0 until Loaded runs, so any
 * earlier Value change gives the indicator zero width until then.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DordeRen.Controls
{
    public class ProgressBar : System.Windows.Controls.Primitives.RangeBase
    {
        static ProgressBar()
        {
            // Title defaults to "Schedule"; nothing in this class reads Title or ShowTitle.
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ProgressBar), new PropertyMetadata("Schedule"));
            ShowTitleProperty =
                DependencyProperty.Register("ShowTitle", typeof(bool), typeof(ProgressBar), new PropertyMetadata(false));
            ProgressContentWidthProperty =
                DependencyProperty.Register("ProgressContentWidth", typeof(double), typeof(ProgressBar),
                    new PropertyMetadata(0.0));
            // Value is registered on this type with its own change callback and two-way binding by
            // default; that callback drives all the derived state below.
            ValueProperty =
                DependencyProperty.Register("Value", typeof(double), typeof(ProgressBar),
                    new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(ValueChangedCallBack)));
            ResultProperty =
                DependencyProperty.Register("Result", typeof(bool), typeof(ProgressBar),
                    new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            TextProperty =
                DependencyProperty.Register("Text", typeof(string), typeof(ProgressBar),
                    new PropertyMetadata("0%"));



            ShowTextProperty =
                DependencyProperty.Register("ShowText", typeof(bool), typeof(ProgressBar),
                    new PropertyMetadata(false));

            IsCompleteProperty =
                DependencyProperty.Register("IsComplete", typeof(bool),
                    typeof(ProgressBar), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(IsCompletePropertyCallBack)));

            FocusableProperty.OverrideMetadata(typeof(ProgressBar), new FrameworkPropertyMetadata(false));
            // Maximum defaults to 100 because Step splits the root width into 100 parts, so Value
            // is treated as a percentage.
            MaximumProperty.OverrideMetadata(typeof(ProgressBar), new FrameworkPropertyMetadata(100.0));
        }
        public ProgressBar()
        {
        }
        /// <summary>
        /// Pixel width per percent of progress; it stays 0 until Loaded or SizeChanged computes it.
        /// </summary>
        private double Step = 0;
        private Border _border, _contentBorder;
        public override void OnApplyTemplate()
        {
            if (this != null)
            {
                this.Loaded -= ProgressBar_Loaded;
            }
            base.OnApplyTemplate();
            // Either part is null when the template lacks it or it is not a Border, and the width
            // updates then skip it.
            _border = this.GetTemplateChild("TemplateRoot") as Border;
            _contentBorder = this.GetTemplateChild("Indicator") as Border;
            // Removing before adding keeps one Loaded and one SizeChanged handler even when the
            // template is applied more than once. SizeChanged recomputes Step after a resize.
            this.Loaded -= new RoutedEventHandler(ProgressBar_Loaded);
            this.Loaded += new RoutedEventHandler(ProgressBar_Loaded);
            this.SizeChanged -= new SizeChangedEventHandler(ProgressBar_Loaded);
            this.SizeChanged += new SizeChangedEventHandler(ProgressBar_Loaded);
        }
        private void ProgressBar_Loaded(object sender, RoutedEventArgs e)
        {
            if (_border != null)
            {
                // Step is pixels per percent: a root 300 wide gives 3, so Value 40 sets the
                // indicator to 120 wide.
                Step = _border.ActualWidth / 100;
            }
            if (_contentBorder != null)
            {
                // The current Value is reapplied here so the indicator matches the new width after
                // a load or resize.
                _contentBorder.Width = Step * Value;
            }
        }

        /// <summary>
        /// title content
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public static readonly DependencyProperty TitleProperty;

        /// <summary>
        /// title show or hidden
        /// </summary>
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }
        public static readonly DependencyProperty ShowTitleProperty;
        
        public double ProgressContentWidth
        {
            get { return (double)GetValue(ProgressContentWidthProperty); }
            set { SetValue(ProgressContentWidthProperty, value); }
        }
        public static readonly DependencyProperty ProgressContentWidthProperty;

        /// <summary>
        /// progress value
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty;

        private static void ValueChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBar progessBar = (ProgressBar)d;
            if (progessBar != null )
            {
                // Text is rewritten only while it is non-null; for example, Value 42.5 gives
                // "42.5%".
                if (progessBar.Text != null) progessBar.Text = progessBar.Value.ToString() + "%";
                // Before Loaded has run, Step is 0, so this sets the indicator width to 0.
                if (progessBar._contentBorder != null) progessBar._contentBorder.Width = progessBar.Value * progessBar.Step;

                // Values within 0.001 of 100, or above 100, count as complete: 99.9995 completes,
                // but 99.99 does not.
                if (Math.Abs(progessBar.Value - 100) < 0.001 || progessBar.Value > 100)
                {
                    progessBar.IsComplete = true;
                }
                else
                {
                    progessBar.IsComplete = false;
                }

                if(progessBar._contentBorder !=null)
                {
                    // Text is shown only when the indicator is at least 30 wide; with Step 3,
                    // Value 10 just reaches that width.
                    if (progessBar._contentBorder.Width >= 30)
                    {
                        progessBar.ShowText = true;
                    }
                    else
                    {
                        progessBar.ShowText = false;
                    }
                }
            }
        }
        public bool Result
        {
            get { return (bool)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }
        public static readonly DependencyProperty ResultProperty;


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty;

        /// <summary>
        /// 文本是否显示
        /// </summary>
        public bool ShowText
        {
            get { return (bool)GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }
        public static readonly DependencyProperty ShowTextProperty;

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool IsComplete
        {
            get { return (bool)GetValue(IsCompleteProperty); }
            set { SetValue(IsCompleteProperty, value); }
        }
        public static readonly DependencyProperty IsCompleteProperty;

        /// <summary>
        /// This runs only when IsComplete actually changes. It sets Result from Value with the same
        /// test that ValueChangedCallBack uses, not from the new IsComplete value, so a direct
        /// assignment to IsComplete that disagrees with Value still leaves Result following Value.
        /// </summary>
        private static void IsCompletePropertyCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBar progessBar = (ProgressBar)d;
            if (Math.Abs(progessBar.Value - 100) <0.001 || progessBar.Value > 100)
            {
                progessBar.Result = true;
            }
            else
            {
                progessBar.Result = false;
            }
        }
    }
}
