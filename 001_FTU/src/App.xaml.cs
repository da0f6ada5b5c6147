namespace GartaTix
{
    /// <summary>
    /// Interaction logic for App.xaml: starts MainWindow
    /// </summary>
    public partial class App : System.Windows.Application
    {
    }
}
