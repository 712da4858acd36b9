/*
 * Relays a ParameterHelper's PropertyChanged to IParameterInput listeners through WPF's weak event
 * pattern, so the subscription holds no strong reference to the inputs and each listener's
 * ReceiveWeakEvent runs on every change. The base class calls StartListening when a source gains
 * its first listener and StopListening when it loses its last. OnPropertyChanged hands each event
 * to DeliverEvent.
 */
using DordeRen.Controls;
using System.ComponentModel;
using System.Windows;

namespace DordeRen.Tools
{
    /// <summary>
    /// Delivers a ParameterHelper's PropertyChanged to the inputs registered with it, holding them
    /// weakly.
    /// </summary>
    public class WeakParameterEventManager : WeakEventManager
    {
        public static void AddListener(ParameterHelper source, IParameterInput listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        private static WeakParameterEventManager CurrentManager
        {
            get
            {
                var manager = (WeakParameterEventManager)GetCurrentManager(typeof(WeakParameterEventManager));
                // The manager is created on first use for the current thread and then reused by
                // later calls.
                if (manager == null)
                {
                    manager = new WeakParameterEventManager();
                    SetCurrentManager(typeof(WeakParameterEventManager), manager);
                }
                return manager;
            }
        }

        protected override void StartListening(object source)
        {
            ((ParameterHelper)source).PropertyChanged += OnPropertyChanged;
        }

        protected override void StopListening(object source)
        {
            ((ParameterHelper)source).PropertyChanged -= OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DeliverEvent(sender, e);
        }
    }
}
