using System.Windows;
using System.Windows.Controls;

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

        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           
        }
    }
}
