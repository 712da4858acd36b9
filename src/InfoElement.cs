using System.Windows;

namespace DordeRen.Controls
{
    /// <summary>
    /// Attached properties that describe what an input accepts.
    /// </summary>
    public class InfoElement
    {
        /// <summary>
        /// Regular expression the text must match; when set, it replaces the TextType's own check.
        /// </summary>
        public static readonly DependencyProperty RegexPatternProperty =
            DependencyProperty.RegisterAttached("RegexPattern", typeof(string), typeof(InfoElement), new FrameworkPropertyMetadata(null));

        public static string GetRegexPattern(DependencyObject element) => (string)element.GetValue(RegexPatternProperty);

        public static void SetRegexPattern(DependencyObject element, string value) => element.SetValue(RegexPatternProperty, value);

        /// <summary>
        /// Whether the input must not be left empty.
        /// </summary>
        public static readonly DependencyProperty NecessaryProperty =
            DependencyProperty.RegisterAttached("Necessary", typeof(bool), typeof(InfoElement), new FrameworkPropertyMetadata(false));

        public static bool GetNecessary(DependencyObject element) => (bool)element.GetValue(NecessaryProperty);

        public static void SetNecessary(DependencyObject element, bool value) => element.SetValue(NecessaryProperty, value);
    }
}
