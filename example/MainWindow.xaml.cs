/*
 * Fills a DataGrid with three sample Parameter rows and copies the text that keypad and step-frame
 * events carry in Info into TextBlocks. Apply clears the IsChanged flag of the ParameterHelper
 * resource keyed "Parameter", so inputs listening to that helper accept their current text. A
 * thumb handler slides its element along a Canvas.
 */
using DordeRen.Data;
using DordeRen.Tools;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DordeRen.Example
{
    /// <summary>
    /// Shows each control of the library; the code does only what XAML can't.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // An ObservableCollection lets the grid show rows added or removed later. Value is a
            // double, so 120 and 60 are stored as 120.0 and 60.0.
            ParameterGrid.ItemsSource = new ObservableCollection<Parameter>
            {
                new Parameter { Name = "Speed", Value = 120, Enabled = true },
                new Parameter { Name = "Pressure", Value = 2.5, Enabled = true },
                new Parameter { Name = "Heater", Value = 60, Enabled = false },
            };
        }

        private void StringNumericKeypad_StringConfirm(object sender, FunctionEventArgs<string> e)
        {
            StringConfirmText.Text = e.Info;
        }

        private void SwitchKeypad_SwitchConfirm(object sender, FunctionEventArgs<string> e)
        {
            SwitchConfirmText.Text = e.Info;
        }

        private void StepFrame_Complete(object sender, FunctionEventArgs<object> e)
        {
            StepFrameText.Text = $"All {e.Info} steps finished.";
        }

        /// <summary>
        /// FindResource throws when no resource has the key "Parameter", and the cast fails if that
        /// resource is not a ParameterHelper.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            ((ParameterHelper)FindResource("Parameter")).SetIsChanged(false);
        }

        private void TouchableThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var thumb = (UIElement)sender;
            // Only Left changes and Top is left as it is, so the thumb moves only horizontally.
            Canvas.SetLeft(thumb, Canvas.GetLeft(thumb) + e.HorizontalChange);
        }
    }

    /// <summary>
    /// A row of the DataGrid.
    /// </summary>
    public class Parameter
    {
        public string Name { get; set; }

        public double Value { get; set; }

        public bool Enabled { get; set; }
    }
}
