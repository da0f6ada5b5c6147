/*
 * Holds the text shown on the finished screen and builds it from an array of log4net events, one
 * rendered message per line in timestamp order.
 */
using log4net.Core;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace GartaTix.MVVM.ViewModel.Run {
    /// <summary>
    /// Finished view
    /// </summary>
    public class FinishedViewModel:ViewModelBase {

        private string displayMessages;

        /// <summary>
        /// Constructor
        /// </summary>
        public FinishedViewModel() {
            displayMessages = "";
        }

        public ICommand NavigateToHomeCommand { get; set; }

        public string DisplayMessages {
            get => displayMessages;
            set {
                displayMessages = value;
                OnPropertyChanged("DisplayMessages");
            }
        }

        /// <summary>
        /// Parse logging events to a pretty format
        /// </summary>
        /// <param name="loggingEvents">log4net events</param>
        public void AcceptLog(LoggingEvent[] loggingEvents) {
            // OrderBy is stable, so events with equal timestamps keep their array order. An empty
            // array gives an empty string.
            var loggingMessages = new List<string>(loggingEvents.OrderBy((x) => x.TimeStamp).Select((x) => x.RenderedMessage));
            var builder = new StringBuilder();
            foreach (var message in loggingMessages) {
                builder.AppendLine(message);
            }
            // Writes the field directly, so no DisplayMessages change notification is raised here.
            displayMessages = builder.ToString();
        }
    }
}
