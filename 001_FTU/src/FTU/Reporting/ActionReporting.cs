namespace GartaTix.FTU.Reporting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Configuration;
    using System.ServiceModel;
    using System.ServiceModel.Configuration;
    using GartaTix.FTU.FunctionGroup;
    using GartaTix.ReportingService;
    using log4net;

    /// <summary>
    /// Reports the actions of a run to the CyveLia reporting service.
    /// </summary>
    public class ActionReporting
    {
        private const string REPORTING_CONTRACT = "ReportingService.IFtuReportingService";

        private Dictionary<string, string> settings;

        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionReporting"/> class.
        /// </summary>
        /// <param name="useSettings">Settings holding the Username and Serial.</param>
        public ActionReporting(Dictionary<string, string> useSettings)
        {
            this.settings = useSettings;
        }

        /// <summary>
        /// Sends the name and result of each action that ran; a failure is logged.
        /// </summary>
        /// <param name="actions">Actions of the run.</param>
        public void Report(List<ActionDisplay> actions)
        {
            var history = actions.Select(x => new ActionHistoryItem()
            {
                ActionName = x.Name,
                Result = x.Result.ToString(),
                Username = this.settings["Username"],
                Serial = this.settings["Serial"],
            }).ToArray();

            FtuReportingServiceClient client = null;
            try
            {
                // The endpoint of the App.config is read here and handed to the client, as Mono's configured
                // ClientBase cannot look the contract up in an assembly that holds WPF types.
                var section = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
                var endpoint = (section?.Endpoints.Cast<ChannelEndpointElement>() ?? Enumerable.Empty<ChannelEndpointElement>()).First(x => x.Contract == REPORTING_CONTRACT);
                var binding = string.IsNullOrEmpty(endpoint.BindingConfiguration) ? new BasicHttpBinding() : new BasicHttpBinding(endpoint.BindingConfiguration);
                client = new FtuReportingServiceClient(binding, new EndpointAddress(endpoint.Address));
                client.ReportFTUActionTaken(history);
                client.Close();
                logger.InfoFormat("Reported {0} actions", history.Length);
            }
            catch (CommunicationException e)
            {
                logger.Error("Could not report the actions", e);
                client?.Abort();
            }
            catch (TimeoutException e)
            {
                logger.Error("Reporting the actions timed out", e);
                client?.Abort();
            }
            catch (InvalidOperationException e)
            {
                logger.Error("Reporting service endpoint is not configured", e);
            }
            catch (ConfigurationErrorsException e)
            {
                logger.Error("Reporting service configuration is invalid", e);
            }
        }
    }
}
