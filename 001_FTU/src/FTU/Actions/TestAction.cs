/*
 * Placeholder action that logs, blocks the calling thread for five seconds and always returns
 * Success. Its constructor gives each instance a numbered name, sets a fixed compass GUID and adds
 * one process name to the base class's closeProcess list.
 */
namespace GartaTix.FTU.Actions
{
    using GartaTix.FTU.FunctionGroup;
    using log4net;
    using System;
    using System.Reflection;
    using System.Threading;
    using System.Windows;

    public class TestAction : ActionDisplay, IRun
    {

        /// <summary>
        /// Logger.
        /// </summary>
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static, so numbering runs across all instances: the first one constructed is named 1,
        /// the second 2.
        /// </summary>
        private static int count = 0;

        public TestAction()
        {
            count++;
            this.name = String.Format("Test Action {0} (iexplore prohibited)", count);
            this.compassGuid = new Guid("50b7159f-81ed-406c-8186-99fa6a41edf5");
            this.closeProcess.Add("iexplore");
        }

        /// <summary>
        /// Run the Test Action.
        /// </summary>
        /// <returns>Action Result.</returns>
        public ActionResult Run()
        {
            logger.Info("Test Action");
            Thread.Sleep(5000);
            return ActionResult.Success;
        }
    }
}
