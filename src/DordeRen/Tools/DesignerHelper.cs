using System.ComponentModel;
using System.Windows;

namespace DordeRen.Tools
{
    /// <summary>
    /// Tells whether the code runs inside a designer.
    /// </summary>
    public static class DesignerHelper
    {
        /// <summary>
        /// The designer changes the default of IsInDesignMode for framework elements, so the
        /// default tells without an element at hand.
        /// </summary>
        public static bool IsInDesignMode => (bool)DependencyPropertyDescriptor
            .FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement)).Metadata.DefaultValue;
    }
}
