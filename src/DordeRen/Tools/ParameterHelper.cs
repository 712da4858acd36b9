using System.ComponentModel;

namespace DordeRen.Tools
{
    /// <summary>
    /// Tells a screen that a parameter waits to be accepted, so that it can bind an Apply button
    /// to IsChanged.
    /// </summary>
    public class ParameterHelper : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsChanged { get; private set; }

        public void SetIsChanged(bool isChanged)
        {
            IsChanged = isChanged;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChanged)));
        }
    }
}
