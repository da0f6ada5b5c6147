/*
 * Backs a screen that offers to restart the program with administrator rights. The restart command
 * launches the running assembly elevated and closes this instance on success, or sets Message on
 * failure. ContinueCommand is never assigned in this class.
 */
namespace GartaTix.MVVM.ViewModel
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using GartaTix.Commands;
    using FTUTools.Windows;

    public class ElevateViewModel : ViewModelBase
    {
        public ElevateViewModel()
        {
            RestartAdminCommand = new RelayCommand(
                a => restartAsAdmin(),
                a => true);
        }

        public string Message { get; set; }

        public ICommand ContinueCommand { get; set; }

        public ICommand RestartAdminCommand { get; set; }

        public void Preprocess()
        {
        }

        /// <summary>
        /// Shutting down only after RunElevated reports success keeps this instance open for the
        /// user when elevation fails.
        /// </summary>
        private void restartAsAdmin()
        {
            var wAccess = new WindowsAccess();
            var wasSuccess = wAccess.RunElevated(Assembly.GetExecutingAssembly().Location);
            if (wasSuccess)
            {
                Application.Current.Shutdown();
            }
            else
            {
                Message = "Could not grant Administrator Rights, Continue as non-admin or have an Administrator run this program";
            }
        }
    }
}
