/*
 * Declares the ConsistentWidth attached flag, which is true by default; nothing in this class
 * reads it.
 */
using System.Windows;
using System.Windows.Controls;

namespace DordeRen.Controls
{
   public class DropDownElement
    {

        /// <summary>
        /// Because it inherits, setting it on a container changes the value seen by every
        /// descendant that has no value of its own.
        /// </summary>
        public static readonly DependencyProperty ConsistentWidthProperty =
           DependencyProperty.RegisterAttached("ConsistentWidth", typeof(bool), typeof(DropDownElement), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetConsistentWidth(DependencyObject element) => (bool)element.GetValue(ConsistentWidthProperty);

        public static void SetConsistentWidth(DependencyObject element, bool value) => element.SetValue(ConsistentWidthProperty, value);
    }
}
