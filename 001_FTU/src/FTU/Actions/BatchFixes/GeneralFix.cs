using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Actions.Cyvelia;
using System.Linq;
using log4net;
using System.Collections.Generic;
using System.Reflection;

namespace GartaTix.FTU.Actions.BatchFixes
{
    public class GeneralFix : ActionDisplay, IRun
    {
        /// <summary>
        /// Every entry must also implement IRun; otherwise the cast in Run yields null and throws.
        /// </summary>
        private List<ActionDisplay> batchActions;
        private ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Instantiation of the general fix function that contains multiple actions
        /// </summary>
        public GeneralFix(ResetOnlineComponents resetOC)
        {
            batchActions = new List<ActionDisplay>();

            batchActions.Add(resetOC);

            name = "General Fix";
            // This must run after the list is filled, so that it merges every action's processes
            // with each name kept once.
            closeProcess = batchActions.SelectMany(x => x.CloseProcess).Distinct().ToList();
        }

        /// <summary>
        /// Executes all the actions in the generalFix constructor
        /// </summary> 
        public ActionResult Run()
        {
            // Inner results are discarded, so the batch always reports Success.
            foreach (ActionDisplay batchCM in batchActions)
            {
                (batchCM as IRun).Run();
            }
            
            // Return success
            return ActionResult.Success;
        }
    }
}
