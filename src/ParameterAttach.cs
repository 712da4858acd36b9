/*
 * Attached properties for parameter input. IsShowOldValue is an inherited flag. DelayAcceptValue
 * attaches a ParameterHelper to an element and listens there for the WaitAccept routed event. When
 * an input below that element raises WaitAccept, the element's handler marks the helper as changed
 * and registers the event's original source with WeakParameterEventManager as a listener on that
 * helper.
 */
using DordeRen.Tools;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace DordeRen.Controls
{
    /// <summary>
    /// 油漆软件的参数附加属性
    /// </summary>
    public class ParameterAttach
    {
        /// <summary>
        /// 是否显示旧值
        /// </summary>
        public static readonly DependencyProperty IsShowOldValueProperty =
            DependencyProperty.RegisterAttached("IsShowOldValue", typeof(bool), typeof(ParameterAttach), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// 延迟参数的应答属性
        /// </summary>
        public static readonly DependencyProperty DelayAcceptValueProperty =
              DependencyProperty.RegisterAttached("DelayAcceptValue", typeof(ParameterHelper), typeof(ParameterAttach),
                  new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, DelayAcceptValuePropertyChanged));

        public static bool GetIsShowOldValue(DependencyObject element) => (bool)element.GetValue(IsShowOldValueProperty);
        public static void SetIsShowOldValue(DependencyObject element, bool value) => element.SetValue(IsShowOldValueProperty, value);
        public static ParameterHelper GetDelayAcceptValue(DependencyObject element) => (ParameterHelper)element.GetValue(DelayAcceptValueProperty);

        public static void SetDelayAcceptValue(DependencyObject element, ParameterHelper value) => element.SetValue(DelayAcceptValueProperty, value);


        /// <summary>
        /// The field is named WaitAcceptChanged but registers the event "WaitAccept". It tunnels
        /// from the root down to the raising element, so a handler on an element holding
        /// DelayAcceptValue runs before handlers nearer the source.
        /// </summary>
        public static RoutedEvent WaitAcceptChanged = EventManager.RegisterRoutedEvent("WaitAccept", RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(ParameterAttach));

        /// <summary>
        /// Also forces IsShowOldValue to true here and, through inheritance, on descendants. The
        /// handler is added only when a value replaces null. It reads the current value, so a later
        /// value takes over and null stops it.
        /// </summary>
        private static void DelayAcceptValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var ctl = d as UIElement;
            if (ctl != null && args.OldValue == null)
            {
                ctl.SetValue(IsShowOldValueProperty, true);
                RoutedEventHandler handler = (o, e) =>
                {
                    // This is null when the original source does not implement IParameterInput; it
                    // is passed on unchanged.
                    var parameterInput = e.OriginalSource as IParameterInput;
                    var parameter = ctl.GetValue(DelayAcceptValueProperty) as ParameterHelper;
                    // The property may have been cleared since the handler was added, and then the
                    // event is left unhandled.
                    if (parameter == null) return;
                    parameter.SetIsChanged(true);
                    WeakParameterEventManager.AddListener(parameter, parameterInput);
                    

                    // Marking the event handled stops handlers further down the tunnel from
                    // running, unless they are registered for handled events.
                    e.Handled = true;
                };
                // Only UIElements get this handler and the forced IsShowOldValue. Any other object
                // holding the property gets neither.
                ctl.AddHandler(WaitAcceptChanged, handler);
                

            }
        }
    }
}
