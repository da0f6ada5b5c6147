using System.Collections.Generic;
using System.Windows.Input;

namespace GartaTix.MVVM.ViewModel.Run {
    /// <summary>
    /// Handles setting the CyveLia username/serial
    /// </summary>
    public class CyveLiaCredentialsViewModel:ViewModelBase {
        private bool hasCredentials;
        private string serial;
        private string username;
        private Dictionary<string, string> settings;

        /// <summary>
        /// Serial of CyveLia Product
        /// </summary>
        public string Serial {
            get => serial; 
            set { 
                serial = value;
            }
        }

        /// <summary>
        /// Username of User
        /// </summary>
        public string Username {
            get => username;
            set { 
                username = value;
            }
        }

        /// <summary>
        /// Whether or not the user has accepted credentials
        /// </summary>
        public bool HasCredentials { 
            get => hasCredentials;
            set {
                hasCredentials = value;
            }
        }

        /// <summary>
        /// Continue to action
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        
        /// <summary>
        /// Navigate to proxy
        /// </summary>
        public ICommand BackCommand { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="useSettings">Current configuration</param>
        public CyveLiaCredentialsViewModel(Dictionary<string, string> useSettings) {
            // This keeps the caller's dictionary itself, so Postprocess writes into the caller's
            // configuration.
            settings = useSettings;
            // The settings dictionary must contain both "Serial" and "Username" keys, or the
            // indexer throws. "Unknown" marks a value that was never set, so credentials count
            // only when both keys hold something else.
            hasCredentials = useSettings["Serial"] != "Unknown" && useSettings["Username"] != "Unknown";
            // "Unknown" is shown as an empty field rather than as literal text.
            serial = useSettings["Serial"] != "Unknown" ? useSettings["Serial"] : "";
            username = useSettings["Username"] != "Unknown" ? useSettings["Username"] : "";
        }

        /// <summary>
        /// Set the current settings overriding anything previously to maintain compliance with cache policy
        /// </summary>
        public void Postprocess() {
            // Credentials are marked accepted whatever the fields contain, including empty
            // strings.
            hasCredentials = true;
            // An empty serial is stored as "" and not "Unknown", so a later constructor on these
            // settings counts it as present.
            settings["Serial"] = serial;
            settings["Username"] = username;
        }
    }
}
