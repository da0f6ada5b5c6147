using GartaTix.Application;
using GartaTix.Commands;
using GartaTix.MVVM.Model.Run;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace GartaTix.MVVM.ViewModel.Run
{
    /// <summary>
    /// Lists processes that must be closed before the run can continue. It polls every 5 seconds
    /// and runs RunCommand once every listed process has stopped.
    /// </summary>
    public class StopProcessViewModel : ViewModelBase
    {
        private ObservableCollection<StopProcess> stopProcesses;
        private List<String> closeProcesses;
        private bool continueRun;
        /// <summary>
        /// Volatile so the polling loop on the pool thread sees the false value written by
        /// postStopProcessActions.
        /// </summary>
        private volatile bool refresh;
        private ApplicationProcessControl processControl;
        /// <summary>
        /// Guards only the swap of the collection reference, not changes to its items.
        /// </summary>
        private Object stopProcessLock;

        public StopProcessViewModel()
        {
            processControl = new ApplicationProcessControl();
            continueRun = false;
            refresh = false;
            stopProcesses = new ObservableCollection<StopProcess>();
            stopProcessLock = new Object();
            closeProcesses = new List<string>();

            EndCheckedProcessesCommand = new RelayCommand(
                p => endCheckedProcesses(),
                p => true
                );

            SelectAllCommand = new RelayCommand(
                p => SelectAll(),
                p => true
                );

            ContinueCheckCommand = new RelayCommand(
                p => checkContinueState(),
                p => true
                );
        }

        /// <summary>
        /// Collection of Stop Process elements that need to be stopped to continue run.
        /// </summary>
        public ObservableCollection<StopProcess> StopProcesses
        {
            get
            {
                return stopProcesses;
            }
            set
            {
                lock(stopProcessLock)
                {
                    stopProcesses = value;
                }
                OnPropertyChanged("StopProcesses");
            }
        }

        /// <summary>
        /// Checks if any processes are checked to end, then updates ContinueRun
        /// </summary>
        private void checkContinueState()
        {
            ContinueRun = stopProcesses.Any(x => x.IsChecked);
        }

        /// <summary>
        /// View model property bound to Continue button to indicate if continue is allowed.
        /// </summary>
        public bool ContinueRun
        {
            get { return continueRun; }
            set { continueRun = value; OnPropertyChanged("ContinueRun"); }
        }

        public ICommand RunCommand { get; set; }
        public ICommand NavigateHomeCommand { get; set; }
        public ICommand EndCheckedProcessesCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        public ICommand ContinueCheckCommand { get; set; }

        /// <summary>
        /// Passes process names from the session file indicating what processes need to be closed
        /// to continue with the FTU run. Filters out processes currently not running creates a list
        /// of those that are.
        /// </summary>
        /// <param name="processes">List of process IDs that need to be closed.</param>
        public void AcceptProcesses(List<string> processes)
        {
            closeProcesses = processes;
            // Exact, case-sensitive names. If any Office process is listed, the tray process is
            // killed and its History value removed first.
            if (closeProcesses.Any(x => x == "Excel" || x == "winword" || x == "PowerPnt" || x == "Outlook" || x == "OneNote"))
            {
                AlvatecTrayReEnable();
            }
            // Only running processes are shown. closeProcesses keeps the full list for later
            // refreshes and the hidden-process kill.
            List<string> runningProcesses = processControl.FilterNonRunningProcesses(processes);
            StopProcesses = new ObservableCollection<StopProcess>(
                runningProcesses.Select(x => new StopProcess()
                {
                    Stopped = false,
                    Process = x,
                    Name = FTUTools.Windows.ProcessAccess.FindFullProcessName(x),
                    Enabled = true,
                }).ToList());

            // If nothing is running the run continues at once, so RunCommand must be assigned
            // before AcceptProcesses is called.
            if (stopProcesses.Count == 0)
            {
                postStopProcessActions();
                RunCommand.Execute(null);
            }
            else
            {
                // The dispatcher of the calling thread is captured, so polling work is sent back
                // to that thread.
                ThreadPool.QueueUserWorkItem(checkProcessStatus, Dispatcher.CurrentDispatcher);
            }

        }

        /// <summary>
        /// The ALVATEC Tray application has a lockfile that prevents re-opening of an Office application while the process is running.
        /// To get around this the ALVATEC Tray process is killed and its history entry in the registry is deleted.
        /// </summary>
        private void AlvatecTrayReEnable()
        {
            KillAlvatecTrayProcess();
            DeleteAlvatecTrayHistoryEntry();
        }

        /// <summary>
        /// Deletes ALVATEC Tray session lock file history entry to prevent the lock out of opening Excel/Outlook/Powerpoint/Word
        /// </summary>
        private void DeleteAlvatecTrayHistoryEntry()
        {
            FTUTools.WindowsRegistry.RegistryAccess registry = new FTUTools.WindowsRegistry.RegistryAccess(Microsoft.Win32.Registry.CurrentUser, false);
            registry.DeleteKeyValue(@"Software\CyveLia\ALVATECTray", "History");
        }

        /// <summary>
        /// Kills the ALVATEC Tray process if it is running
        /// </summary>
        private void KillAlvatecTrayProcess()
        {
            if (FTUTools.Windows.ProcessAccess.CheckProcessRunning("ALVATECTray"))
            {
                FTUTools.Windows.ProcessAccess.KillProcess("ALVATECTray");
            }
        }

        /// <summary>
        /// Attempts to end a given process and sets values in the associated data model.
        /// </summary>
        /// <param name="process">StopProcess model for which a process will attempt to be ended.</param>
        public void EndProcess(StopProcess process)
        {
            // A stopped process becomes disabled and checked. A failed one stays enabled and
            // becomes unchecked.
            process.Stopped = processControl.EndProcess(process.Process);
            process.Enabled = process.Stopped ? false : true;
            process.IsChecked = process.Enabled ? false : true;
        }

        /// <summary>
        /// Marks All processes checkboxes as true if all are false, otherwise sets all to false.
        /// </summary>
        public void SelectAll()
        {
            // If all boxes are checked, everything is unchecked; otherwise everything is checked.
            // An empty list gives false, because All is true for it.
            bool markAsTrue = stopProcesses.All(x => x.IsChecked) ? false : true;

            foreach (StopProcess x in StopProcesses)
                {
                    x.IsChecked = markAsTrue;
                }

            checkContinueState();
        }

        /// <summary>
        /// Resets control before given a new set of processes to close.
        /// </summary>
        public void Preprocess()
        {
            continueRun = false;
        }

        /// <summary>
        /// looks at each ViewModel in the collection (2-way binding) and attempts to end that process.
        /// if all processes are ended, continue with legacy code.
        /// </summary>
        private void endCheckedProcesses()
        {
            foreach (StopProcess process in stopProcesses.Where(x => x.IsChecked))
            {
                EndProcess(process);
            }
            // Refreshing drops entries whose process has exited before continuing is checked.
            refreshProcesses(Dispatcher.CurrentDispatcher);
            checkAllowContinue();
        }

        /// <summary>
        /// checks to see if all processes in data model are true for Stopped property, will then automatically continue FTU processing.
        /// </summary>
        private void checkAllowContinue()
        {
            // All is true for an empty collection, so the run also continues once every entry has
            // been dropped.
            if (stopProcesses.All(x => x.Stopped == true))
            {
                postStopProcessActions();
                RunCommand.Execute(null);
            }
        }

        /// <summary>
        /// Auto kills hidden office processes and sets continue button to auto press.
        /// </summary>
        private void postStopProcessActions()
        {
            // Ends the polling loop after its current sleep. The field is set directly, so no
            // ContinueRun notification is raised.
            refresh = false;
            continueRun = true;
            processControl.autoKillHiddenProcesses(closeProcesses);
        }

        private void checkProcessStatus(object threadContext)
        {
            Dispatcher uiDispatcher = threadContext as Dispatcher;
            refresh = true;
            while (refresh)
            {
                // Invoke blocks the polling thread until the refresh and check have run on the UI
                // thread.
                uiDispatcher.Invoke(new Action(() =>
                {
                    refreshProcesses(uiDispatcher);
                    checkAllowContinue();
                }));
                // At most one 5000 ms interval passes between a process exiting and the list
                // updating.
                Thread.Sleep(5000);
            }
        }

        private void refreshProcesses(Dispatcher uiDispatcher)
        {
            List<string> stillRunningProcess = processControl.FilterNonRunningProcesses(closeProcesses);

            // Entries for processes still running are kept as the same objects, so their check and
            // enabled state survive the refresh.
            IEnumerable<StopProcess> unchangedItems = StopProcesses.Where(x => stillRunningProcess.Contains(x.Process));
            // Listed processes that started running since the last refresh get new, unchecked
            // entries.
            List<StopProcess> newItems = new List<StopProcess>(
                stillRunningProcess
                .Except(unchangedItems.Select(x => x.Process))
                .Select(x => new StopProcess()
                    {
                        Stopped = false,
                        Process = x,
                        Name = FTUTools.Windows.ProcessAccess.FindFullProcessName(x),
                        Enabled = true,
                    }
                ));

            List<StopProcess> updatedList = unchangedItems.Concat(newItems).ToList();

            // Applied through the dispatcher because the bound collection must be changed on its
            // owning thread.
            uiDispatcher.Invoke(new updateDelegate(changeCollection), updatedList);

        }

        private void changeCollection(List<StopProcess> newList)
        {
            // Both differences are copied to lists first, since changing StopProcesses while
            // Except enumerates it would throw. They are compared by reference: entries kept from
            // the refresh are not added again.
            IEnumerable<StopProcess> toBeAdded = newList.Except(StopProcesses).ToList();

            IEnumerable<StopProcess> toBeRemoved = StopProcesses.Except(newList).ToList();

            for (int i = 0; i < toBeAdded.Count(); i++)
            {
                StopProcesses.Add(toBeAdded.ElementAt(i));
            }
            for (int i = 0; i < toBeRemoved.Count(); i++)
            {
                StopProcesses.Remove(toBeRemoved.ElementAt(i));
            }

        }
    }

}
