using DordeRen.Controls;
using DordeRen.Tools;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DordeRen.Example
{
    /// <summary>
    /// A TextBox that a ParameterAttach.DelayAcceptValue panel can hold: a change raises
    /// WaitAcceptChanged, and the text is accepted when the panel's helper is no longer changed.
    /// </summary>
    public class ParameterTextBox : TextBox, IParameterInput
    {
        private string _acceptedText = string.Empty;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (Text == _acceptedText) return;
            RaiseEvent(new RoutedEventArgs(ParameterAttach.WaitAcceptChanged));
            if (ParameterAttach.GetIsShowOldValue(this))
            {
                ToolTip = _acceptedText;
            }
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (!((ParameterHelper)sender).IsChanged)
            {
                _acceptedText = Text;
                ToolTip = null;
            }
            return true;
        }
    }
}
