using System.Reflection;
using GartaTix.FTU.FunctionGroup;
using GartaTix.Implementation;
using log4net;

namespace GartaTix.Actions
{
    public class RepairHeapSize : ActionDisplay, IRun
    {
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public RepairHeapSize()
        {
            name = "Increase WinXP 32-bit Heap";
            description = "Increases the Windows XP 32-bit desktop heap size from 3MB to 10MB to increase performance.";
            // Raising the heap is flagged as needing administrator rights.
            adminNeeded = true;
        }

        public ActionResult Run()
        {
            ActionResult output;
            CyveliaHeap cyveliaHeap = new CyveliaHeap();
            logger.Debug("Generate Log File");
            // The heap is only raised. A value of 10 or more is left alone and still counts as
            // Success.
            if (cyveliaHeap.HeapSize < 10)
            {
                cyveliaHeap.SetHeapSize(10);
                // HeapSize is read again after setting it. A write that did not stick, for example
                // a value still at 3, reports Fail.
                if (cyveliaHeap.HeapSize == 10)
                {
                    output = ActionResult.Success;
                    logger.InfoFormat("Repair heap size successful for {0} megabytes", 10);
                }
                else
                {
                    logger.InfoFormat("Repair heap size unsuccessful for {0} megabytes", 10);
                    output = ActionResult.Fail;
                }
            }
            else
            {
                logger.InfoFormat("Repair heap size already over threshold at {0}", cyveliaHeap.HeapSize);
                output = ActionResult.Success;
            }

            return output;
        }
    }
}
