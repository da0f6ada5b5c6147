using GartaTix.Application;
using GartaTix.Commands;
using GartaTix.FTU.FunctionGroup;
using GartaTix.MVVM.Model;
using FTUTools.Windows;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace GartaTix.MVVM.ViewModel {
    /// <summary>
    /// View for displaying and setting actions to be run
    /// </summary>
    public class AdvancedViewModel : ViewModelBase {

        private bool continueRun;
        private string currentActionInfo;
        private string currentActionName;
        private ObservableCollection<ActionNode> actionNodes;
        private readonly bool shouldElevate;
        private bool incompatible;
        private readonly string incompatibleMessage = "CyveLia Workstation and CyveLia Office Lite Add-in are both installed on this device and as a result you will experience issues with =FDSLIVE formulas within Excel. You must uninstall CyveLia Workstation or CyveLia Office Lite Add-in before proceeding.";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="actions">Actions to display as key(tag) and value(list of actions)</param>
        /// <param name="shouldElevate">Are we currently elevated</param>
        public AdvancedViewModel(Dictionary<string, List<ActionDisplay>> actions, bool shouldElevate) {
            this.shouldElevate = shouldElevate;
            var mapper = new ActionsMapper();
            this.actionNodes = mapper.MapToActionNodes(actions);
            continueRun = false;
            incompatible = false;

            // ContinueRun is recomputed before the info is shown. The parameter must be an
            // ActionDisplay, as setInfo requires.
            ContinueCheckCommand = new RelayCommand((x) => {
                checkContinueState();
                setInfo(x);
            }, (x) => true);

            RequestInfoCommand = new RelayCommand((x) => {
                setInfo(x);
            }, (x) => true);

            RestartAdminCommand = new RelayCommand((x) => {
                restartAsAdmin();
            }, (x) => true);
        }

        /// <summary>
        /// Public property for setting self-messaging
        /// </summary>
        public string Message {
            get; set;
        }

        /// <summary>
        /// Reset our actions and info
        /// </summary>
        public void Preprocess() {
            uncheckActions();
            CurrentActionInfo = "";
            CurrentActionName = "";
        }

        /// <summary>
        /// Uncheck our actions so none of them are set to run
        /// </summary>
        private void uncheckActions() {
            foreach(var node in this.actionNodes) {
                foreach(var action in node.Actions) {
                    action.Checked = false;
                }
            }

            // With every action unchecked, this always leaves ContinueRun false.
            checkContinueState();
        }

        /// <summary>
        /// Check if we have any actions checked to run
        /// </summary>
        private void checkContinueState() {
            // True when at least one action in any node is checked. It is false for an empty
            // collection.
            ContinueRun = this.actionNodes.Any((x) => x.Actions.Any((y) => y.Checked));
        }

        /// <summary>
        /// Display info about the selected action
        /// </summary>
        /// <param name="parameter">ActionDisplay object</param>
        private void setInfo(object parameter) {
            // A parameter that is not an ActionDisplay becomes null here, and the next line then
            // throws NullReferenceException.
            var info = parameter as ActionDisplay;
            CurrentActionName = info.Name;
            CurrentActionInfo = info.Description;

            // The flag is cleared first so the warning goes away when a different action is
            // selected.
            Incompatible = false;
            // This is a case-insensitive substring match, so "Repair Excel Add-ins" also matches.
            if (info.Name.ToLower().Contains("excel add-ins")) { 
                if (CheckExcelAddin.bothWorkstationAndOfficeLiteInstalled) { 
                    Incompatible = true;
                }
            }
        }

        /// <summary>
        /// Request elevation as administrator
        /// </summary>
        private void restartAsAdmin() {
            var access = new WindowsAccess();
            // The current instance shuts down only when the elevated launch reports success. On
            // failure it stays open and only Message is set.
            if (access.RunElevated(Assembly.GetExecutingAssembly().Location)) {
                System.Windows.Application.Current.Shutdown();
            } else {
                Message = "Could not grant Administrator Rights, Continue as non-admin or have an Administrator run this program";
            }
        }

        public ICommand ContinueCheckCommand { get; set; }
        public ICommand NavigateToSimpleCommand { get; set; }
        public ICommand FixIssuesCommand { get; set; }
        public ICommand HighRiskViewCommand { get; set; }
        public ICommand RequestInfoCommand { get; set; }
        public ICommand RestartAdminCommand { get; set; }

        public bool ContinueRun {
            get => continueRun;
            set {
                continueRun = value;
                OnPropertyChanged("ContinueRun");
            }
        }

        /// <summary>
        /// Name of current action
        /// </summary>
        public string CurrentActionName {
            get => currentActionName;
            set {
                currentActionName = value;
                OnPropertyChanged("CurrentActionName");
            }
        }

        /// <summary>
        /// Information description of current action
        /// </summary>
        public string CurrentActionInfo {
            get => currentActionInfo;
            set {
                currentActionInfo = value;
                OnPropertyChanged("CurrentActionInfo");
            }
        }

        /// <summary>
        /// Whether we should be currently elevated
        /// </summary>
        public bool ShouldRunElevated => shouldElevate;

        /// <summary>
        /// The list of action nodes to display
        /// </summary>
        public ObservableCollection<ActionNode> ActionNodes {
            get => actionNodes;
            set {
                actionNodes = value;
                // Replacing the collection recomputes ContinueRun, so the continue state always
                // matches the new nodes.
                checkContinueState();
                OnPropertyChanged("ActionNodes");
            }
        }

        public string Version {
            get => Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public bool Incompatible {
            get => incompatible; 
            set { 
                incompatible = value;
                OnPropertyChanged("Incompatible");
            }
        }

        public string IncompatibleMessage {
            get => incompatibleMessage;
        }
    }
}
