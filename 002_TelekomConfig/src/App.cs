using System.Windows;

namespace TelekomConfig
{
    /// <summary>
    /// Inter, logika dla klasy App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
    }
}
