using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CyveliaServices;
using GartaTix.FTU.Actions.Network;
using GartaTix.FTU.Actions.NetworkDiagnosis;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using GartaTix.MVVM.ViewModel;
using GartaTix.MVVM.ViewModel.Run;
using Xunit;

namespace GartaTix.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// 18766 is used separately for the endpoint that answers Not Found.
        /// </summary>
        private const int StandInPort = 18765;
        private static readonly string StandIn = "http://127.0.0.1:" + StandInPort + "/";
        /// <summary>
        /// The order matters: run casts the first entry to TestACServers and the second to
        /// TestRTServers.
        /// </summary>
        private static readonly string[] Tests =
        {
            "Test AC Servers", "Test Real-Time (RT) Connectivity", "Test HTTPS (HS) Connectivity", "Test HTTPS Connectivity", "Test MDS Connectivity"
        };

        [Fact]
        public void TestGroupSucceedsAgainstServicesOnThisMachine()
        {
            using (var machine = new Machine())
            using (new CyveliaServicesStandIn(StandInPort, "users.json"))
            {
                // Listening ports on loopback for AC (16670), RT (16672) and MDS (1433), matching
                // the ports in the expected messages.
                var listeners = new[] { 16670, 16672, 1433 }.Select(x => new TcpListener(IPAddress.Loopback, x)).ToList();
                listeners.ForEach(x => x.Start());
                try
                {
                    var finished = run(out var actions);

                    Assert.All(actions, x => Assert.Equal(ActionResult.Success, x.Result));
                    Assert.Contains("Tested AC Server: AC1 with host 127.0.0.1 - 127.0.0.1:16670 resulted in Success", finished.DisplayMessages);
                    Assert.Contains("Tested RT Server: RT1 with endpoint 127.0.0.1:16672 resulted in Success", finished.DisplayMessages);
                    Assert.Contains("conduit-emea/ resulted in OK", finished.DisplayMessages);
                    Assert.Contains("Tested MDS Connectivity: with endpoint 127.0.0.1:1433 resulted in Success", finished.DisplayMessages);

                    // an endpoint that answers Not Found fails the HTTPS test
                    var notFound = new HttpListener();
                    notFound.Prefixes.Add("http://127.0.0.1:18766/");
                    notFound.Start();
                    // Answers a single request with 404 and then stops answering.
                    notFound.BeginGetContext(x => { var context = notFound.EndGetContext(x); context.Response.StatusCode = 404; context.Response.Close(); }, null);
                    var main = new MainViewModel();
                    var advanced = (AdvancedViewModel)main.CurrentMainViewModel;
                    var https = Machine.Action(advanced, "Test HTTPS Connectivity");
                    ((TestRTServers)Machine.Action(advanced, Tests[1])).ClientServices.httpServices = new List<string>() { StandIn + "web/", "http://127.0.0.1:18766/" };
                    finished = Machine.Run(main, https.Name);
                    notFound.Close();
                    // One failing endpoint fails the whole test, even though web/ answered.
                    Assert.Equal(ActionResult.Fail, https.Result);
                    Assert.Contains("Tested HTTPS endpoint: http://127.0.0.1:18766/ resulted in NotFound", finished.DisplayMessages);
                }
                finally
                {
                    listeners.ForEach(x => x.Stop());
                }
            }
        }

        [Fact]
        public void TestGroupFailsWithItsLogLinesWhenServicesAreDown()
        {
            using (var machine = new Machine())
            {
                var finished = run(out var actions);

                Assert.All(actions, x => Assert.Equal(ActionResult.Fail, x.Result));
                Assert.Contains("Tested AC Dispatcher: " + StandIn + "RequestRouting.aspx resulted in Failure", finished.DisplayMessages);
                Assert.Contains("Tested RT Dispatcher: " + StandIn + "RT/ resulted in Failure", finished.DisplayMessages);
                Assert.Contains("Tested HTTPS endpoint: " + StandIn + "web/ resulted in InternalServerError", finished.DisplayMessages);
                Assert.Contains("Tested MDS Connectivity: with endpoint 127.0.0.1:1433 resulted in Failure", finished.DisplayMessages);
            }
        }

        [Fact]
        public void TestsOfNamedHostsFailWhenTheNameDoesNotResolve()
        {
            using (var machine = new Machine())
            {
                var main = new MainViewModel();
                var advanced = (AdvancedViewModel)main.CurrentMainViewModel;
                // These hosts come from the settings, and their names do not resolve.
                var names = new[] { "Test FTP Connectivity", "Test SFTP Connectivity", "Test Office Lite Add-in Real-Time Connectivity" };
                var actions = names.Select(x => Machine.Action(advanced, x)).ToList();

                var finished = Machine.Run(main, names);

                Assert.All(actions, x => Assert.Equal(ActionResult.Fail, x.Result));
                Assert.Contains("Tested FTP Connectivity: with endpoint ftp.example:21 resulted in Failure", finished.DisplayMessages);
                Assert.Contains("Tested SFTP Connectivity: sftp.example 6671 resulted in Failure", finished.DisplayMessages);
                Assert.Contains("Tested Real-Time Exchange DataFeed Connectivity: with endpoint api.df.example:6681 resulted in Failure", finished.DisplayMessages);
            }
        }

        /// <summary>
        /// Points the Test group at the stand-in's address through the program's settings and public members, then runs it.
        /// </summary>
        private static FinishedViewModel run(out List<ActionDisplay> actions)
        {
            var main = new MainViewModel();
            var advanced = (AdvancedViewModel)main.CurrentMainViewModel;
            actions = Tests.Select(x => Machine.Action(advanced, x)).ToList();

            var ac = (TestACServers)actions[0];
            ac.Connectivity.routingDispatchers.Clear();
            ac.Connectivity.routingDispatchers.Add(StandIn + "RequestRouting.aspx");

            var rt = (TestRTServers)actions[1];
            var settings = Machine.LoadSettings().CreateSettings(new[] { "Dispatcher", "General" }).AccessSettings();
            // Overridden before CentralDispatcher is built, which reads the dispatcher address
            // from these settings.
            settings["Dispatcher:INET"] = StandIn + "RT/";
            rt.CentralDispatcher = new CentralDispatcher(settings);
            rt.ClientServices.conduitServers = new List<string>() { StandIn + "conduit/" };
            rt.ClientServices.regionalConduitServers = new List<string>() { StandIn + "conduit-emea/" };
            rt.ClientServices.httpServices = new List<string>() { StandIn + "web/" };

            return Machine.Run(main, Tests);
        }
    }
}
