/*
 * Builds every sub-view-model once at startup and switches which one is shown by assigning
 * CurrentMainViewModel. The constructor loads settings, sends the rolling file log to a cache or
 * desktop folder, loads the action lists and points each sub-view-model's navigation commands back
 * at the private switch methods here. The advanced view model's ActionNodes hold the shared
 * selection state. The high-risk view is preprocessed from them, the diagnostic preview checks
 * entries in them, and ExecutingView gathers the checked actions from whichever view is current
 * and passes them to the run view.
 */
using GartaTix.Application;
using GartaTix.Commands;
using GartaTix.FTU;
using GartaTix.FTU.Configuration;
using GartaTix.FTU.FunctionGroup;
using GartaTix.MVVM.Model;
using FTUTools.Windows;
using log4net;
using log4net.Appender;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GartaTix.MVVM.ViewModel {
    /// <summary>
    /// Central view that switches submenus between Simple, Advanced, Run view
    /// </summary>
    public class MainViewModel : ViewModelBase {

        private log4net.ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Filled once in the constructor with six entries keyed by MainVM. Dictionary.Add throws
        /// on a duplicate key, and every switch method indexes this map directly.
        /// </summary>
        private readonly Dictionary<MainVM, ViewModelBase> viewModels;
        private object currentView;
        private string title;
        private AdminPermissions permissions;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainViewModel() {
            // Runs before anything in this program reads CheckExcelAddin's flags, such as setTitle
            // here and setInfo in the advanced view model.
            CheckExcelAddin.CheckBothWorkstationAndOfficeLiteInstalled();
            var settingsLoader = new Application.Configuration.Loaders.SettingsLoader();
            var factory = new SettingsFactory(settingsLoader.Loaded());
            var loader = new ConfigurationLoader(factory);
            permissions = new AdminPermissions();
            // The log is redirected before the action lists load and before the startup account
            // and title messages are logged, so those entries go to the configured file.
            setupLogger(factory);

            var actionDisplays = loader.LoadAllActions(permissions);
            var highRiskActionDisplay = loader.LoadHighRiskActions(permissions);
            viewModels = new Dictionary<MainVM, ViewModelBase>();
            var compassSettings = factory.CreateSettings(new string[] { "General" });
            var compassDefaultSettings = compassSettings.AccessSettings();
            // The simple and advanced view models get the same actionDisplays dictionary.
            // CompassActionPreview later matches the diagnostic results against the advanced
            // view's nodes.
            var simpleVM = new SimpleViewModel(compassDefaultSettings["Serial"], compassDefaultSettings["Username"], actionDisplays) {
                NavigateToAdvancedCommand = new RelayCommand((x) => {
                    AdvancedView();
                }, (x) => true),
                FixIssuesCommand = new RelayCommand((x) => {
                    CompassActionPreview();
                }, (x) => true),
            };

            var advancedVM = new AdvancedViewModel(actionDisplays, permissions.ShouldElevate()) {
                NavigateToSimpleCommand = new RelayCommand((x) => {
                    SimpleView();
                }, (x) => true),
            };

            var highRiskVM = new HighRiskViewModel(highRiskActionDisplay) {
                NavigateToSimpleCommand = new RelayCommand((x) => {
                    SimpleView();
                }, (x) => true),
            };

            // Both FixIssuesCommand handlers go to ExecutingView, which tells the caller apart by
            // casting CurrentMainViewModel. They must fire only while their own view is current.
            advancedVM.FixIssuesCommand = new RelayCommand((x) => {
                ExecutingView();
            }, (x) => true);

            highRiskVM.FixIssuesCommand = new RelayCommand((x) => {
                ExecutingView();
            }, (x) => true);

            // Hands over the advanced view's live nodes, so the high-risk view is preprocessed
            // from the current selection.
            advancedVM.HighRiskViewCommand = new RelayCommand((x) => {
                HighRiskView(advancedVM.ActionNodes);
            }, (x) => true);

            // The run view gets the full settings map, not only the General section used for the
            // title.
            var runVM = new RunViewModel(factory.CreateAllSettings().AccessSettings());
            var compassVM = new CompassLoadingViewModel();

            viewModels.Add(MainVM.SIMPLE, simpleVM);
            viewModels.Add(MainVM.ADVANCED, advancedVM);
            viewModels.Add(MainVM.HIGH_RISK, highRiskVM);
            viewModels.Add(MainVM.RUN, runVM);
            viewModels.Add(MainVM.COMPASS_LOADING, compassVM);
            viewModels.Add(MainVM.ELEVATED, new ElevateViewModel());

            logger.InfoFormat("The GartaTix is currently running under the Windows Account {0}", permissions.GetUser());

            // Opens on the advanced view. AdvancedView also runs Preprocess, which unchecks every
            // action before the first display.
            AdvancedView();

            // The delegate lets the run view retitle the window later with the same formatting as
            // the startup call below.
            runVM.TitleChange = new ChangeTitleDelegate(setTitle);
            setTitle(compassDefaultSettings["Username"], compassDefaultSettings["Serial"], compassDefaultSettings["CyveliaNetID"]);
        }

        /// <summary>
        /// Creates a new elevated view with a cached preference as the default (resume action)
        /// </summary>
        public void ElevateView() {
            // The cached instance is reused, and Preprocess resets it before it is shown.
            var viewModel = viewModels[MainVM.ELEVATED] as ElevateViewModel;
            viewModel.Preprocess();
            CurrentMainViewModel = viewModel;
        }

        /// <summary>
        /// Setup configuration for our logger file appender
        /// </summary>
        /// <param name="factory">configuration file to use</param>
        private void setupLogger(SettingsFactory factory) {
            try {
                // First throws when no appender has this name, and the cast throws if the appender
                // is not a FileAppender. Both cases fall to the catch, which leaves the appender's
                // file setting as it was.
                var filelogger = (FileAppender)LogManager.GetRepository().GetAppenders().First((x) => x.Name == "RollingFileAppender");

                var settings = factory.CreateSettings(new string[] { "Directory" }).AccessSettings();

                string cache = null;
                if (settings.ContainsKey("CacheDirectory")) {
                    cache = settings["CacheDirectory"];
                }

                // Without a CacheDirectory key the log goes under the desktop. For example, a
                // cache of C:\Cache gives C:\Cache\FTU/FTU_Log.txt. ActivateOptions makes the
                // appender apply the new File value.
                filelogger.File = Path.Combine(cache ?? Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "FTU/FTU_Log.txt");
                filelogger.ActivateOptions();

                // Runs after ActivateOptions, so the directory settings are written to the new log
                // file.
                foreach (var kvp in settings) {
                    logger.InfoFormat("Key {0} with Value {1}", kvp.Key, kvp.Value);
                }
            } catch (Exception e) {
                logger.Error("Could not find RollingFileAppender", e);
            }
        }

        /// <summary>
        /// Every navigation in this class goes through this setter, which raises the change
        /// notification the bound view listens for.
        /// </summary>
        public object CurrentMainViewModel {
            get => currentView;
            set {
                currentView = value;
                OnPropertyChanged("CurrentMainViewModel");
            }
        }

        /// <summary>
        /// Title to display on our base view that will include the username and serial
        /// </summary>
        public string Title {
            get => title;
            set {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Version of the FTU
        /// </summary>
        public string Version {
            get => Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }


        /// <summary>
        /// Switch to Simplified ViewModel
        /// </summary>
        private void SimpleView() {
            CurrentMainViewModel = viewModels[MainVM.SIMPLE];
        }

        /// <summary>
        /// Switch to Advanced ViewModel
        /// </summary>
        private void AdvancedView() {
            // Preprocess unchecks every action and clears the info text, so coming back here from
            // the run or high-risk view discards the earlier selection.
            var advancedVM = viewModels[MainVM.ADVANCED] as AdvancedViewModel;
            advancedVM.Preprocess();
            CurrentMainViewModel = advancedVM;
        }

        /// <summary>
        /// Switch to HighRisk ViewModel
        /// </summary>
        private void HighRiskView(ObservableCollection<ActionNode> actionNodes) {
            var highRiskVM = viewModels[MainVM.HIGH_RISK] as HighRiskViewModel;
            highRiskVM.Preprocess(actionNodes);
            CurrentMainViewModel = highRiskVM;
            (CurrentMainViewModel as HighRiskViewModel).NavigateToHomeCommand = new RelayCommand((x) => {
                AdvancedView();
            }, (x) => true);
        }

        /// <summary>
        /// Switch to executing ViewModel
        /// </summary>
        private void ExecutingView() {
            // Both casts are read before CurrentMainViewModel is replaced. At most one of them
            // succeeds, depending on which view raised FixIssuesCommand.
            var advancedVM = CurrentMainViewModel as AdvancedViewModel;
            var highRiskVM = CurrentMainViewModel as HighRiskViewModel;
            CurrentMainViewModel = viewModels[MainVM.RUN];

            var runVM = CurrentMainViewModel as RunViewModel;
            runVM.NavigateHomeCommand = new RelayCommand((x) => {
                AdvancedView();
            }, (x) => true);

            var actionNodes = (advancedVM == null) ? highRiskVM.ActionNodes : advancedVM.ActionNodes;
            // Flattens every node's actions and keeps those that are IDisplayable and checked. For
            // example, two nodes with one checked action each give a two-item list in node order.
            runVM.AcceptActions(actionNodes.SelectMany((x) => x.Actions.Where((y) => y is IDisplayable && (y as IDisplayable).Checked)).ToList());
        }

        /// <summary>
        /// Displays the title to the user and logs important information like the serial and username
        /// </summary>
        /// <param name="username">CyveLia username</param>
        /// <param name="serial">CyveLia serial</param>
        private void setTitle(string username, string serial, string cyveliaNetID) {
            // Null or empty parts become empty strings. For example, username "user1" with an
            // empty serial and ID as an administrator gives "<app> - user1: -  (Administrator)".
            var application = CheckExcelAddin.WorkstationInstalled ? "Workstation" : "Office Lite Add-in";
            username = !string.IsNullOrEmpty(username) ? username : "";
            serial = !string.IsNullOrEmpty(serial) ? serial : "";
            cyveliaNetID = !string.IsNullOrEmpty(cyveliaNetID) ? cyveliaNetID : "";
            var isAdmin = (permissions.IsAdmin()) ? "Administrator" : "Non-Admin";

            var formatMessage = string.Format("{0} - {1}:{2} - {3} ({4})", application, username, serial, cyveliaNetID, isAdmin);
            Title = formatMessage;
            logger.Info(formatMessage);
        }

        /// <summary>
        /// Produces an action preview based off what the Compass information system is displaying as the users
        /// current settings as well as what is currently installed.  Additionally if we can't load, then will tell the user
        /// </summary>
        private void CompassActionPreview() {
            // Must be invoked while the simple view is current, because simpleVM comes from this
            // cast. The loading view is set before the diagnostic call and replaced by the
            // advanced view right after it returns.
            var simpleVM = CurrentMainViewModel as SimpleViewModel;
            this.CurrentMainViewModel = viewModels[MainVM.COMPASS_LOADING];
            var actions = simpleVM.GetCompassDiagnosticActions();
            // The advanced view is shown without calling AdvancedView, so Preprocess does not run.
            // Earlier checks stay set, and matching actions are only added to them.
            this.CurrentMainViewModel = viewModels[MainVM.ADVANCED];
            var advancedVM = (AdvancedViewModel)this.CurrentMainViewModel;
            if (actions.Count == 0) {
                advancedVM.CurrentActionInfo = "Could not detect issues. Please manually apply fixes";
            }
            foreach (var node in advancedVM.ActionNodes) {
                foreach (var action in node.Actions) {
                    // Matches by the list's Contains, so only actions the diagnosis returns as
                    // equal to entries in the shared dictionary get checked.
                    if (actions.Contains(action)) {
                        action.Checked = true;
                    }
                }
            }
            // Set directly rather than recomputed from the checkboxes, so an empty result disables
            // continuing even if earlier checks remain.
            advancedVM.ContinueRun = actions.Count > 0;
        }
    }
}
