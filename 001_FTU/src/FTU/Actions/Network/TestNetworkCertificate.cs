namespace GartaTix.FTU.Actions.Network
{
    using GartaTix.FTU.FunctionGroup;
    using GartaTix.FTU.Implementation;

    /// <summary>
    /// Action that runs the network certificate check through the NetworkCertificates instance
    /// passed to the constructor.
    /// </summary>
    [System.Obsolete]
    public class TestNetworkCertificate : ActionDisplay, IRun
    {
        /// <summary>
        /// All of the NetworkCertificates.
        /// </summary>
        private NetworkCertificates certs;


        /// <summary>
        /// Initializes a new instance of the <see cref="TestNetworkCertificate"/> class.
        /// </summary>
        /// <param name="networkCerts">NetworkCertificates.</param>
        public TestNetworkCertificate(NetworkCertificates networkCerts)
        {
            this.name = "Test Network Certificate";
            this.certs = networkCerts;
        }

        public ActionResult Run()
        {
            // Reports Success whenever TestCyveliaCertificate returns, because its outcome is not
            // inspected here.
            this.certs.TestCyveliaCertificate();

            return ActionResult.Success;
        }
    }
}
