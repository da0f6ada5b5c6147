using GartaTix.FTU.FunctionGroup;
using log4net;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;

namespace GartaTix.MVVM.ViewModel.Run {
    /// <summary>
    /// Handle executing commands
    /// </summary>
    public class ExecutingViewModel : ViewModelBase {
        private int minimum;
        private int maximum;
        private int actionsRun;
        private string currentAction;
        private Dictionary<string, string> settings;
    private log4net.ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="useSettings">Settings available</param>
        public ExecutingViewModel(Dictionary<string, string> useSettings) {
            actionsRun = 0;
            minimum = 0;
            maximum = 100;
            settings = useSettings;
        }

        /// <summary>
        /// Current minimum of our progress bar
        /// </summary>
        public int Minimum => minimum;

        /// <summary>
        /// Current maximum of our progress bar
        /// </summary>
        public int Maximum => maximum;

        /// <summary>
        /// Current action to display
        /// </summary>
        public string CurrentAction {
            get => currentAction;
            set {
                currentAction = value;
                OnPropertyChanged("CurrentAction");
            }
        }

        /// <summary>
        /// Navigate to finish command
        /// </summary>
        public ICommand NavigateFinishedCommand { get; set; }

        /// <summary>
        /// Current progress
        /// </summary>
        public int Progress {
            get => actionsRun;
            set {
                actionsRun = value;
                OnPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// Queue and run actions in a separate thread (background)
        /// </summary>
        /// <param name="actions">List of actions to run</param>
        public void RunActions(List<ActionDisplay> actions) {

            Progress = 0;
            minimum = 0;
            // One extra step covers the increment before the first action. With 3 actions, Maximum
            // is 4 and Progress ends at 4.
            maximum = actions.Count + 1;

            // NavigateFinishedCommand is captured now, so reassigning it later does not affect
            // this run.
            ThreadPool.QueueUserWorkItem(runActions, new System.Tuple<List<IRun>, ICommand>(actions.Cast<IRun>().ToList(), this.NavigateFinishedCommand));
        }

        /// <summary>
        /// Run our actions, this method must be synchronous
        /// </summary>
        /// <param name="state">Our parameters</param>
        private void runActions(object state) {
            var parameters = (state as System.Tuple<List<IRun>, ICommand>);
            var actions = parameters.Item1;
            // The first tick shows the run has started before any action finishes.
            Progress++;

            foreach (var actionRun in actions) {
                // Every item must be an ActionDisplay, or Name throws here.
                var actionDisplay = actionRun as ActionDisplay;
                CurrentAction = actionDisplay.Name;
                try {
                    logger.InfoFormat("Running action:{0}", this.CurrentAction);
                    actionDisplay.Result = actionRun.Run();
                } catch (System.Exception ex) {
                    logger.Info("Unhandled Exception", ex);
                    actionDisplay.Result = ActionResult.Fail; 
                }
                actionDisplay.logStatus(actionDisplay.Result);
                Progress++;
            }
            // Called on the worker thread once every action has run, even if some failed.
            parameters.Item2.Execute(null);
        }
    }
}
