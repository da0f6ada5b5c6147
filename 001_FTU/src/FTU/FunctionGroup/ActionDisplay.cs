namespace GartaTix.FTU.FunctionGroup
{
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;

    /// <summary>
    /// Defines an action that can be user enabled/disabled.
    /// </summary>
    public abstract class ActionDisplay : IDisplayable
    {
        /// <summary>
        /// Name.
        /// </summary>
        protected string name;

        /// <summary>
        /// Visibility.
        /// </summary>
        protected string visibility;

        /// <summary>
        /// Margin.
        /// </summary>
        protected string margin;

        /// <summary>
        /// Whether to show in the UI list.
        /// </summary>
        protected bool enabled = true;

        protected string description;

        protected bool adminNeeded;

        protected bool UACAdminIncompatible;

        protected System.Guid compassGuid;

        /// <summary>
        /// Related actions to mark the user as complete.
        /// </summary>
        private ObservableCollection<ActionDisplay> actions;

        protected ActionResult displayResult;

        /// <summary>
        /// All the process's that needs to be closed before running
        /// </summary>
        protected List<string> closeProcess = new List<string>();

        private log4net.ILog logger;

        /// <summary>
        /// The base constructor runs before the subclass body, so "(Rename)" remains only if a
        /// subclass never sets name.
        /// </summary>
        public ActionDisplay()
        {
            this.name = "(Rename)";
            // GetCurrentMethod here is this constructor, so every subclass logs through the
            // ActionDisplay logger, not through its own.
            this.logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Gets or sets if this should be marked related to dependancy.
        /// </summary>
        public bool Checked { get; set; }

        /// <summary>
        /// Gets or sets the name of the action.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets if the instance is visible.
        /// </summary>
        public string Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        /// <summary>
        /// Gets or sets if the margin of the instance.
        /// </summary>
        public string Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Read-only here; only subclasses set adminNeeded.
        /// </summary>
        public bool AdminNeeded
        {
            get { return this.adminNeeded; }
        }

        /// <summary>
        /// Exposes UACAdminIncompatible, which only subclasses set.
        /// </summary>
        public bool NotUACAdmin
        {
            get { return this.UACAdminIncompatible; }
        }
        /// <summary>
        /// Gets or sets whether to show the option during the run.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public Guid CompassGuid
        {
            get { return this.compassGuid; }
        }

        /// <summary>
        /// Retrieves the result of the action.
        /// </summary>
        public ActionResult Result
        {
            get { return displayResult; }
            set { displayResult = value; }
        }

        /// <summary>
        /// Gets or sets the list of <see cref="ActionDisplay"/>s that will be marked as finished if passed.
        /// </summary>
        public ObservableCollection<ActionDisplay> Actions
        {
            get { return actions; }
            set { actions = value; }
        }

        /// <summary>
        /// Getter only, but the returned list stays mutable and is the same instance subclasses add
        /// to.
        /// </summary>
        public List<string> CloseProcess
        {
            get { return closeProcess; }
        }

        /// <summary>
        /// Logs the final status of the test.
        /// </summary>
        /// <param name="result">Action Result.</param>
        public void logStatus(ActionResult result)
        {
            // Uses this.name, so the log shows whatever name the subclass assigned.
            this.logger.WarnFormat("The selected option {0} ran with the status of: {1}", this.name, result);
        }
    }
}
