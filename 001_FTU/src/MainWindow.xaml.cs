/*
 * Hosts the main window. On construction it loads the UI, configures log4net from an embedded
 * resource and binds a MainViewModel as the data context. Dragging the title dock panel moves the
 * window and highlights its border, and the close button ends the application.
 */
using System.Windows;
using System.Windows.Input;
using GartaTix.MVVM.ViewModel;
using GartaTix.Properties;
using log4net.Config;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;

namespace GartaTix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        BrushConverter bc = new BrushConverter();
        public MainWindow()
        {
            InitializeComponent();
            // Reads the log4net XML configuration from the embedded App resource bytes instead of
            // a file on disk.
            XmlConfigurator.Configure(new MemoryStream(Properties.Resources.App));
            DataContext = new MainViewModel();
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            WindowBorder.SetValue(Border.BorderBrushProperty, bc.ConvertFrom("#00AEEF"));
            if (e.ChangedButton == MouseButton.Left)
            {
                // DragMove returns only after the left button is released, so the border colour is
                // restored by a direct call on the next line.
                this.DragMove();
                DockPanel_MouseUp(sender, e);
            }
        }

        private void DockPanel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            WindowBorder.SetValue(Border.BorderBrushProperty, bc.ConvertFrom("#FF787878"));
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Shuts down the whole application, not only this window.
            System.Windows.Application.Current.Shutdown();
        }
    }
}
