using System.Windows.Input;

namespace DordeRen.Commands
{
    /// <summary>
    /// Routed commands that the controls bind.
    /// </summary>
    public static class ControlCommands
    {
        /// <summary>
        /// Moves a StepFrame to the next step.
        /// </summary>
        public static RoutedCommand Next { get; } = new RoutedCommand(nameof(Next), typeof(ControlCommands));

        /// <summary>
        /// Moves a StepFrame to the previous step.
        /// </summary>
        public static RoutedCommand Prev { get; } = new RoutedCommand(nameof(Prev), typeof(ControlCommands));
    }
}
