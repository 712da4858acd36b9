using System.Windows;

namespace DordeRen.Data
{
    /// <summary>
    /// Routed event arguments that carry a value in Info.
    /// </summary>
    public class FunctionEventArgs<T> : RoutedEventArgs
    {
        public FunctionEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public T Info { get; set; }
    }
}
