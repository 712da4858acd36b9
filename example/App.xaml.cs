using System.Windows;

namespace DordeRen.Example
{
    /// <summary>
    /// Merges the library's skin and opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
    }
}
