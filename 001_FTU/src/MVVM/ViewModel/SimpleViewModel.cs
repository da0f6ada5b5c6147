using GartaTix.Application;
using GartaTix.FTU.FunctionGroup;
using GartaTix.MVVM.ViewModel;
using System.Collections.Generic;
using System.Windows.Input;

namespace GartaTix.MVVM.ViewModel {
    /// <summary>
    /// ViewModel for simplified view
    /// </summary>
    public class SimpleViewModel : ViewModelBase {
        private CompassDiagnosis diagnosis;
        private string serial;
        private string username;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="compassSerial">Prefilled serial number if detected</param>
        /// <param name="compassUsername">Prefilled username if detected</param>
        /// <param name="actions">List of actions</param>
        public SimpleViewModel(string compassSerial, string compassUsername, Dictionary<string, List<ActionDisplay>> actions) {
            // Both values are kept as given and no member here changes them, so every call
            // diagnoses the same pair.
            this.serial = compassSerial;
            this.username = compassUsername;
            // The actions map is handed over once, at construction.
            this.diagnosis = new CompassDiagnosis(actions);
        }

        public ICommand NavigateToAdvancedCommand { get; set; }
        public ICommand FixIssuesCommand { get; set; }

        /// <summary>
        /// Get the preview of Compass action display
        /// </summary>
        /// <returns>List of actions determined</returns>
        public List<ActionDisplay> GetCompassDiagnosticActions() {
            // The argument order is username then serial, the reverse of the constructor's.
            return diagnosis.GetCompassActions(username, serial);
        }
    }
}
