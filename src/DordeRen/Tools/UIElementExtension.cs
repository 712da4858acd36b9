/*
 * Extension methods that set a WPF UIElement's Visibility to Visible, Hidden or Collapsed. Each
 * method assigns the property directly, so whichever call runs last decides the state.
 */
using System.Windows;
namespace DordeRen.Tools
{
    public static class UIElementExtension
    {
        #region set visibility
        /// <summary>
        /// 设置为可见
        /// </summary>
        public static void Show(this UIElement element)
        {
            element.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// 设置是否可见
        /// </summary>
        public static void Show(this UIElement element, bool show)
        {
            // A false argument maps to Collapsed rather than Hidden, so the element gives up its
            // layout space; call Hide instead to keep that space reserved.
            element.Visibility = show ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// 隐藏,不可见但仍在布局中占据空间
        /// </summary>
        public static void Hide(this UIElement element)
        {
            element.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// 折叠,不仅不可见,还会把元素在布局结构中移除
        /// </summary>
        public static void Collapse(this UIElement element)
        {
            element.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion
    }
}
