/*
 * Drives a run of the chosen actions through a sequence of screens held as child view models.
 * AcceptActions stores the actions, and navigateNextScreen then picks the next screen: processes
 * to close first, then CyveLia credentials if an action needs them, then execution. When execution
 * finishes, NavigateToFinished does the post-run uploads and reporting and hands the captured log
 * to the finished screen. NavigateHomeCommand and TitleChange must be set by the owner before the
 * screens that use them appear.
 */
namespace GartaTix.MVVM.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Input;
    using GartaTix.Commands;
    using GartaTix.FTU.Actions.NetworkDiagnosis;
    using GartaTix.FTU.FunctionGroup;
    using GartaTix.FTU.Implementation;
    using GartaTix.FTU.Reporting;
    using GartaTix.FTU.Special;
    using GartaTix.MVVM.Model;
    using GartaTix.MVVM.ViewModel.Run;
    using FTUTools.Cyvelia;
    using FTUTools.Windows;
    using log4net;
    using log4net.Appender;
    using log4net.Core;
    using log4net.Filter;
    using log4net.Repository.Hierarchy;

    public class RunViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds one child view model per step, created once in the constructor and reused, so
        /// their state carries over between passes through navigateNextScreen.
        /// </summary>
        private readonly Dictionary<RunVM, ViewModelBase> viewModels;
        /// <summary>
        /// Collects the log lines shown on the finished screen; it is cleared at each Preprocess.
        /// </summary>
        private MemoryAppender endMessageAppender;
        private object currentView;
        private List<ActionDisplay> actions;
        private Dictionary<string, string> settings;
        /// <summary>
        /// Invoked after credentials are entered; calling it while it is null throws.
        /// </summary>
        private ChangeTitleDelegate titleChange;

        public ChangeTitleDelegate TitleChange
        {
            get { return titleChange; }
            set { titleChange = value; }
        }

        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public RunViewModel(Dictionary<string, string> useSettings)
        {
            settings = useSettings;

            var executingViewModel = new ExecutingViewModel(useSettings);
            var stopViewModel = new StopProcessViewModel();
            var finishedViewModel = new FinishedViewModel();
            var proxyCredentialsVM = new ProxyCredentialsViewModel();
            var cyveliaCredentialsVM = new CyveLiaCredentialsViewModel(useSettings);

            executingViewModel.NavigateFinishedCommand = new RelayCommand(
                x => NavigateToFinished(),
                x => true);

            viewModels = new Dictionary<RunVM, ViewModelBase>()
            {
                { RunVM.EXECUTE, executingViewModel },
                { RunVM.STOP_PROCESS, stopViewModel },
                { RunVM.FINISHED, finishedViewModel },
                { RunVM.ALVATEC_CRED, cyveliaCredentialsVM },
                { RunVM.PROXY_CRED, proxyCredentialsVM }
            };

            setupDisplayLog();
        }

        /// <summary>
        /// Adds an in-memory appender to the root logger. The Warn threshold drops Debug and Info,
        /// and the filter denies Error events, so only Warn and Fatal entries are kept.
        /// ActivateOptions applies these settings before the appender is attached.
        /// </summary>
        private void setupDisplayLog()
        {
            var hierarchy = LogManager.GetRepository() as Hierarchy;
            var errorFilter = new LevelMatchFilter();
            errorFilter.LevelToMatch = Level.Error;
            errorFilter.AcceptOnMatch = false;
            endMessageAppender = new MemoryAppender();
            endMessageAppender.Threshold = Level.Warn;
            endMessageAppender.AddFilter(errorFilter);
            endMessageAppender.ActivateOptions();
            hierarchy.Root.AddAppender(endMessageAppender);
        }

        public ICommand NavigateHomeCommand { get; set; }

        /// <summary>
        /// Clears every Checked flag on the incoming actions and calls the stop-process screen's
        /// Preprocess before choosing the first screen.
        /// </summary>
        public void AcceptActions(List<ActionDisplay> runActions)
        {
            foreach (var ad in runActions)
            {
                ad.Checked = false;
            }

            actions = runActions;
            var stopProcessesVM = viewModels[RunVM.STOP_PROCESS] as StopProcessViewModel;
            stopProcessesVM.Preprocess();
            navigateNextScreen();
        }

        public void PromptCyveliaCredentials()
        {
            var cyveliaCredentialsVM = viewModels[RunVM.ALVATEC_CRED] as CyveLiaCredentialsViewModel;
            CurrentRunViewModel = viewModels[RunVM.ALVATEC_CRED];
            // On continue, the credentials screen's Postprocess runs first. The
            // credential-dependent actions are then rebuilt from settings, and the title is
            // updated from the Username, Serial and CyveliaNetID entries, which must exist.
            // navigateNextScreen then re-checks the remaining steps.
            cyveliaCredentialsVM.ContinueCommand = new RelayCommand(
                x => {
                    cyveliaCredentialsVM.Postprocess();
                    reconfigureCredentialActions(actions);
                    titleChange(settings["Username"], settings["Serial"], settings["CyveliaNetID"]);
                    navigateNextScreen();
                },
                x => true);

            // Copies NavigateHomeCommand as it is now, so it must already be set.
            cyveliaCredentialsVM.BackCommand = NavigateHomeCommand;
        }

        /// <summary>
        /// Only the first action whose exact type is TestRTServers gets a new CentralDispatcher
        /// built from the current settings; subclasses are not matched.
        /// </summary>
        private void reconfigureCredentialActions(List<ActionDisplay> actions)
        {
            var rtTest = actions.FirstOrDefault(x => x.GetType() == typeof(TestRTServers)) as TestRTServers;
            if (rtTest != null)
            {
                rtTest.CentralDispatcher = new CentralDispatcher(settings);
            }
        }

        public void NavigateToFinished()
        {
            var finishedViewModel = viewModels[RunVM.FINISHED] as FinishedViewModel;
            // Post-run uploads and reporting are skipped when the executing screen's current
            // action is "Create Workstation Log".
            if ((viewModels[RunVM.EXECUTE] as ExecutingViewModel).CurrentAction != "Create Workstation Log")
            {
                Postprocess();
            }

            finishedViewModel.AcceptLog(endMessageAppender.GetEvents());
            CurrentRunViewModel = finishedViewModel;
        }

        /// <summary>
        /// The stop screen's run command calls this again, so the checks repeat in order until the
        /// stop screen reports ContinueRun and credentials are present. Example: actions that close
        /// {a, b} and {b} give foundStops [a, b].
        /// </summary>
        private void navigateNextScreen()
        {
            var cyveliaCredentialsVM = viewModels[RunVM.ALVATEC_CRED] as CyveLiaCredentialsViewModel;
            var stopProcessesVM = viewModels[RunVM.STOP_PROCESS] as StopProcessViewModel;

            var foundStops = actions.SelectMany(x => x.CloseProcess).Distinct().ToList();
            if (foundStops.Count > 0 && !stopProcessesVM.ContinueRun)
            {
                CurrentRunViewModel = stopProcessesVM;
                stopProcessesVM.NavigateHomeCommand = this.NavigateHomeCommand;
                stopProcessesVM.RunCommand = new RelayCommand(
                x =>
                {
                    navigateNextScreen();
                },
                x => true);

                stopProcessesVM.AcceptProcesses(foundStops);
            }
            else if (detectNeededCyveLiaCredentials(actions) && !cyveliaCredentialsVM.HasCredentials)
            {
                PromptCyveliaCredentials();
            }
            else
            {
                StartExecute();
            }
        }

        public void Preprocess()
        {
            // Clearing first limits the finished log to this run, and the Warn line below becomes
            // its first entry.
            endMessageAppender.Clear();
            logger.WarnFormat("{0}:{1} - {2}", settings["Username"], settings["Serial"], settings["CyveliaNetID"]);
            (viewModels[RunVM.FINISHED] as FinishedViewModel).NavigateToHomeCommand = NavigateHomeCommand;
        }

        public void Postprocess()
        {
            // The diagnostic upload needs ProgramDirectory, a user who is not a UAC admin, no
            // "Reset Workstation Credentials" action, and not a run whose only action is "End
            // CyveLia Processes". Example: that action alone skips the upload, while that action
            // plus one more uploads.
            if (settings.ContainsKey("ProgramDirectory"))
            {
                var logUploader = new CyveliaAccess();
                var admin = new AdminPermissions();
                if (!admin.IsUserUACAdmin())
                {
                    if (!actions.Any(a => a.Name.Equals("Reset Workstation Credentials")))
                    {
                        if (!actions.Any(a => a.Name.Equals("End CyveLia Processes"))
                        || actions.Count != 1)
                        {
                            logUploader.UploadDiagnostic(settings["ProgramDirectory"], false);
                        }
                    }
                }
            }

            // Logged at Warn so the appender keeps it and the finished screen shows it.
            logger.Warn("\nCompleted - Please click Finish to return to the main menu.\n");
            var logUploadAction = new LogUpload(settings);
            logUploadAction.UploadLog();
            var communicationReport = new ActionReporting(settings);
            communicationReport.Report(actions);
        }

        public void StartExecute()
        {
            // Preprocess runs before the screen switch, so the appender is emptied and the
            // finished screen's home command is wired before the actions start.
            Preprocess();
            CurrentRunViewModel = viewModels[RunVM.EXECUTE];
            (CurrentRunViewModel as ExecutingViewModel).RunActions(actions);
        }

        /// <summary>
        /// Compares exact runtime types, so only actions of type TestRTServers itself ask for
        /// credentials.
        /// </summary>
        private bool detectNeededCyveLiaCredentials(List<ActionDisplay> runActions)
        {
            bool result = false;
            var needsALVATECCredsActions = new List<Type>()
            {
                typeof(TestRTServers)
            };
            if (runActions.Any(x => needsALVATECCredsActions.Contains(x.GetType())))
            {
                result = true;
            }

            return result;
        }

        public object CurrentRunViewModel
        {
            get
            {
                return currentView;
            }

            // The change notification lets the view swap to the new screen.
            set
            {
                currentView = value;
                OnPropertyChanged("CurrentRunViewModel");
            }
        }
    }
}
