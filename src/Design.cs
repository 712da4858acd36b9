/*
 * Merges a theme skin dictionary into elements only while a XAML designer is showing them, so
 * design-time previews pick up those styles. Theme stores the chosen SkinType in a static field.
 * EnableDesignTimeStyles builds one shared dictionary from that field, then adds it to or removes
 * it from the element's merged dictionaries. The dictionary is built only once, so only the Theme
 * recorded before the first enable has any effect.
 */
using DordeRen.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace DordeRen.Controls
{
    public static class Design
    {
        public static readonly DependencyProperty EnableDesignTimeStylesProperty =
            DependencyProperty.RegisterAttached("EnableDesignTimeStyles", typeof(bool), typeof(Design), new PropertyMetadata(false, OnEnableDesignTimeStylesChanged));
        public static void SetEnableDesignTimeStyles(DependencyObject element, bool value)
        {
            element.SetValue(EnableDesignTimeStylesProperty, value);
        }
        public static bool GetEnableDesignTimeStyles(DependencyObject element)
        {
            return (bool)element.GetValue(EnableDesignTimeStylesProperty);
        }

        /// <summary>
        /// Built on the first design-mode enable and then shared by every element, so later Theme
        /// changes do not rebuild it.
        /// </summary>
        private static ResourceDictionary DesignTimeResources;

        private static void OnEnableDesignTimeStylesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Outside the designer this callback does nothing, so these styles never reach a
            // running application.
            if (!DesignerProperties.GetIsInDesignMode(d))
                return;

            var fe = d as FrameworkElement;
            // Only FrameworkElements own a Resources dictionary, so any other object is ignored.
            if (fe == null)
                return;

            if (DesignTimeResources == null)
            {
                // The file name comes from the enum name. For example, SkinType.Default gives
                // Themes/SkinDefault.xaml in the DordeRen assembly.
                DesignTimeResources = new ResourceDictionary
                {
                    Source = new Uri(string.Format("pack://application:,,,/DordeRen;component/Themes/Skin{0}.xaml", _theme.ToString()))
                };
            }

            if ((bool)e.NewValue)
            {
                fe.Resources.MergedDictionaries.Add(DesignTimeResources);
            }
            else
            {
                // This removes the same cached instance that was added, so the remove matches the
                // earlier add.
                fe.Resources.MergedDictionaries.Remove(DesignTimeResources);
            }
        }

        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(SkinType), typeof(Design), new PropertyMetadata(SkinType.Default, OnThemeChanged));

        public static void SetTheme(DependencyObject element, SkinType value)
        {
            element.SetValue(ThemeProperty, value);
        }
        public static SkinType GetTheme(DependencyObject element)
        {
            return (SkinType)element.GetValue(ThemeProperty);
        }

        /// <summary>
        /// Written only in design mode, and read only when the shared dictionary is first created.
        /// </summary>
        private static SkinType _theme;
        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(d))
                return;

            _theme = (SkinType)e.NewValue;
        }

    }
}
