using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DordeRen.Controls
{
    /// <summary>
    /// 数字小键盘的附加属性
    /// </summary>
    public class NumericKeypadAttach 
    {
        /// <summary>
        /// 获取是否可用数字键盘
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool GetIsEnabled(DependencyObject element) => (bool)element.GetValue(IsEnabledProperty);
        /// <summary>
        /// 设置是否可用数字键盘
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetIsEnabled(DependencyObject element, bool value) => element.SetValue(IsEnabledProperty, value);

        /// <summary>
        /// 是否启用
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(NumericKeypadAttach), new FrameworkPropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// On a TextBox, true opens the keypad on a tap and false stops it; other elements are
        /// left alone.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBox textBox)
            {
                if ((bool)e.NewValue)
                {
                    textBox.PreviewMouseLeftButtonUp += TextBox_PreviewMouseLeftButtonUp;
                }
                else
                {
                    textBox.PreviewMouseLeftButtonUp -= TextBox_PreviewMouseLeftButtonUp;
                }
            }
        }

        /// <summary>
        /// A tap is promoted to this event. It opens a keypad below the TextBox, and the keypad's
        /// confirmed text becomes the TextBox's Text.
        /// </summary>
        private static void TextBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var textBox = (TextBox)sender;
            var keypad = new StringNumericKeypad();
            var popup = new Popup
            {
                PlacementTarget = textBox,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = keypad
            };
            keypad.StringConfirm += (s, args) =>
            {
                textBox.Text = args.Info;
                popup.IsOpen = false;
            };
            popup.IsOpen = true;
        }
    }
}
