using System.Windows;

namespace DordeRen.Controls
{
    /// <summary>
    /// An input that raises ParameterAttach.WaitAcceptChanged. It is registered with the
    /// ParameterHelper of the panel that delays acceptance, and receives the helper's changes.
    /// </summary>
    public interface IParameterInput : IWeakEventListener
    {
    }
}
