/*
 * Action that only holds a name, a description and FCPController in its closeProcess list; Run
 * does no work itself and always returns Success.
 */
using log4net;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;

namespace GartaTix.FTU.Actions.CyveliaMessenger {
    public class EndInstantMessengerProcess : ActionDisplay, IRun {

        public EndInstantMessengerProcess() {
            name = "End Instant Messenger Process";
            description = "Ends the CyveLia Instant Messenger process.";
            closeProcess.Add("FCPController");

        }

        public ActionResult Run() {
            return ActionResult.Success;
        }
    }
}
