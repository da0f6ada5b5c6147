/*
 * Describes one process the user may be asked to end, with its identifier, display name, checkbox
 * and result state.
 */
using GartaTix.MVVM.ViewModel;

namespace GartaTix.MVVM.Model.Run
{
    public class StopProcess : ViewModelBase
    {
        private bool stopped;
        private bool isChecked;
        private bool enabled;
        private string process;
        private string processName;

        /// <summary>
        /// Only IsChecked and Enabled raise PropertyChanged; Process, Name and Stopped change
        /// without notification, so bindings to them show the value read when the binding last
        /// updated.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public string Process
        {
            get { return process; }
            set { process = value; }
        }

        public string Name
        {
            get { return processName; }
            set { processName = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; OnPropertyChanged("Enabled"); }
        }

        public bool Stopped
        {
            get { return stopped; }
            set { stopped = value; }
        }     

    }
}
