/*
 * Checks AC connectivity in two passes. Each routing dispatcher is tested through
 * TestACDispatcher, then each DispatcherModule from GetACServers is tested with TestConnection.
 * Every result is logged at warning level. Run returns Success only when at least one dispatcher
 * answered and at least one server connected.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Net;
using log4net;
using GartaTix.FTU.Implementation;
using GartaTix.FTU.Implementation.Network;
using GartaTix.FTU.FunctionGroup;

using System.ServiceModel;

namespace GartaTix.FTU.Actions.Network {
    public class TestACServers : ActionDisplay, IRun {
        /// <summary>
        /// Run reads this field when it is called, so replacing it after construction changes which
        /// dispatchers and servers are tested.
        /// </summary>
        public ALVATECConnectivity Connectivity {
            get {
                return connectivity;
            }

            set {
                connectivity = value;
            }
        }

        private ALVATECConnectivity connectivity;
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TestACServers(ALVATECConnectivity connection) {
            connectivity = connection;
            this.name = "Test AC Servers";
            this.description = "Tests Analytics and Content (AC) connectivity via TCP port 6670.";
        }

        public ActionResult Run() {
            var successACDispatchers = false;
            var successACServers = false;
            var acDispatchers = connectivity.routingDispatchers;

            foreach (var acDispatcher in acDispatchers) {
                bool dispatcherSuccess = false;
                HttpWebResponse result = connectivity.TestACDispatcher(acDispatcher);
                // A null response counts as a failure, the same as any status other than 200 OK.
                if (result != null && result.StatusCode == HttpStatusCode.OK) {
                    dispatcherSuccess = true;
                    successACDispatchers = true;
                }
                logger.WarnFormat("Tested AC Dispatcher: {0} resulted in {1}", acDispatcher, dispatcherSuccess ? "Success" : "Failure");
            }

            List<DispatcherModule> acServers = connectivity.GetACServers();
            foreach (var acServer in acServers) {
                bool success = false;
                if(acServer.TestConnection()) {
                    success = true;
                    successACServers = true;
                }
                logger.WarnFormat("Tested AC Server: {0} with endpoint {1}:{2} resulted in {3}", acServer.Name, acServer.Host, acServer.Port, success ? "Success" : "Failure");
            }
            // An empty dispatcher or server list leaves its flag false and yields Fail. Example:
            // with three dispatchers where only one answers OK, successACDispatchers is true; if
            // every server then fails, Fail is returned.
            if (!successACDispatchers || !successACServers) {
                return ActionResult.Fail;
            }
            return ActionResult.Success;
        }
    }
}
