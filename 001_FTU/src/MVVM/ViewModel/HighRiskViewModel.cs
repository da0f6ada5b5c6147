/*
 * Lets the user review high-risk actions and opt in to them. The constructor maps the incoming
 * groups into high-risk nodes and flattens their actions into ActionDisplays. Preprocess then
 * supplies the already chosen nodes, and ContinueRun is computed from those. Running an option
 * marks it checked, appends the high-risk nodes to the chosen ones and executes FixIssuesCommand,
 * which is never assigned here and must be set first. Preprocess must run before any command that
 * reads the chosen nodes, because they start out null.
 */
namespace GartaTix.MVVM.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Input;
    using GartaTix.Application;
    using GartaTix.Commands;
    using GartaTix.FTU.FunctionGroup;
    using GartaTix.MVVM.Model;

    public class HighRiskViewModel : ViewModelBase
    {
        private bool continueRun = false;
        private string currentActionInfo;
        private string currentActionName;
        private ObservableCollection<ActionNode> actionNodes;
        private ObservableCollection<ActionNode> highRiskNodes;
        private readonly bool shouldElevate;
        private ObservableCollection<ActionDisplay> actionDisplays;

        public HighRiskViewModel(Dictionary<string, List<ActionDisplay>> actions)
        {
            var mapper = new ActionsMapper();
            highRiskNodes = mapper.MapToActionNodes(actions);
            // Each display is the same object held by its high-risk node, so checking an item here
            // also shows through highRiskNodes.
            actionDisplays = new ObservableCollection<ActionDisplay>(highRiskNodes.SelectMany(x => x.Actions));

            // Recomputes ContinueRun before describing the item, so a checkbox toggle both updates
            // the continue state and shows the toggled action's details.
            ContinueCheckCommand = new RelayCommand(
                x => {
                    checkContinueState();
                    setInfo(x);
                    },
                x => true);

            RequestInfoCommand = new RelayCommand(
                x => {
                    setInfo(x);
                },
                x => true);

            RunOptionCommand = new RelayCommand(
                x =>
                {
                    // The parameter must be one of the items in ActionDisplays, found by ==,
                    // before it is marked checked.
                    actionDisplays.FirstOrDefault(y => y == (ActionDisplay)x).Checked = true;
                    // Replaces the field directly, bypassing the ActionNodes setter, so no change
                    // notification or ContinueRun update is raised for the combined list of chosen
                    // and high-risk nodes.
                    actionNodes = new ObservableCollection<ActionNode>(actionNodes.Concat(highRiskNodes));
                    FixIssuesCommand.Execute(true);
                });
        }

        public string Message { get; set; }

        /// <summary>
        /// Keeps the caller's collection itself, clears the info panel and recomputes ContinueRun
        /// from it.
        /// </summary>
        public void Preprocess(ObservableCollection<ActionNode> actionNodes)
        {
            this.actionNodes = actionNodes;
            CurrentActionInfo = string.Empty;
            CurrentActionName = string.Empty;
            checkContinueState();
        }

        public ICommand ContinueCheckCommand { get; set; }

        public ICommand NavigateToSimpleCommand { get; set; }

        public ICommand NavigateToHomeCommand { get; set; }

        public ICommand FixIssuesCommand { get; set; }

        public ICommand RequestInfoCommand { get; set; }

        public ICommand RunOptionCommand { get; set; }

        public bool ContinueRun
        {
            get
            {
                return continueRun;
            }

            set
            {
                continueRun = value;
                OnPropertyChanged("ContinueRun");
            }
        }

        public string CurrentActionName
        {
            get
            {
                return currentActionName;
            }

            set
            {
                currentActionName = value;
                OnPropertyChanged("CurrentActionName");
            }
        }

        public string CurrentActionInfo
        {
            get
            {
                return currentActionInfo;
            }

            set
            {
                currentActionInfo = value;
                OnPropertyChanged("CurrentActionInfo");
            }
        }

        public ObservableCollection<ActionNode> ActionNodes
        {
            get
            {
                return actionNodes;
            }

            // Recomputes ContinueRun before announcing the new list, so both bindings see a
            // consistent state.
            set
            {
                actionNodes = value;
                checkContinueState();
                OnPropertyChanged("ActionNodes");
            }
        }

        public ObservableCollection<ActionDisplay> ActionDisplays
        {
            get
            {
                return actionDisplays;
            }

            set
            {
                actionDisplays = value;
            }
        }

        public string Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// True when at least one action in any chosen node is checked. An empty list, or nodes
        /// with no checked action, give false.
        /// </summary>
        private void checkContinueState()
        {
            ContinueRun = actionNodes.Any(
                x => x.Actions.Any(
                    y => y.Checked));
        }

        /// <summary>
        /// The parameter must be an ActionDisplay. Anything else, or null, leaves action null and
        /// throws on the next line.
        /// </summary>
        private void setInfo(object parameter)
        {
            var action = parameter as ActionDisplay;
            CurrentActionName = action.Name;
            CurrentActionInfo = action.Description;
        }
    }
}
