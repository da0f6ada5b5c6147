/*
 * Asks the Compass web service which issue IDs apply to a username and serial, then returns the
 * locally known actions whose CompassGuid matches one of those IDs. Any service failure is
 * swallowed, and the lookup then runs against an empty ID list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GartaTix.Application
{
    using GartaTix.FTU.FunctionGroup;
    using GartaTix.CyveliaSupportServiceReference;
    using System.ServiceModel;

    public class CompassDiagnosis
    {
        private Dictionary<string, List<ActionDisplay>> store;

        public CompassDiagnosis(Dictionary<string, List<ActionDisplay>> actions)
        {
            store = actions;
        }

        public List<ActionDisplay> GetCompassActions(string username, string serial)
        {
            List<Guid> result = new List<Guid>();
            CompassServiceClient client = null;
            try
            {
                // HTTPS transport security with no client credential. No security context is set
                // up, so the session does not persist between calls.
                WSHttpBinding binding = new WSHttpBinding();
                binding.Security.Mode = SecurityMode.Transport;
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                binding.Security.Message.EstablishSecurityContext = false;

                EndpointAddress address = new EndpointAddress("https://support.vendor.example/WebService/CompassService.svc");

                client = new CompassServiceClient(binding, address);

                result.AddRange(client.GetSerialIssues(username, serial));
                client.Close();
            }
            catch (Exception)
            {
                client?.Abort();
            }

            return mapCompassToActions(result);
        }

        private List<ActionDisplay> mapCompassToActions(List<Guid> actionIds)
        {
            // Flattens every category's list. The output follows dictionary and list order, not
            // the order of the returned IDs, and an action that appears in two categories is
            // returned twice.
            return store.SelectMany(x => x.Value).Where(x => actionIds.Contains(x.CompassGuid)).ToList();
        }
    }
}
