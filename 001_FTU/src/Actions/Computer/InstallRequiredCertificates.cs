/*
 * Installs a fixed set of ten certificates through the injected Certificates object and turns the
 * combined outcome into a single ActionResult.
 */
namespace GartaTix.Actions.Computer
{
    using FTU.FunctionGroup;
    using GartaTix.Implementation;

    public class InstallCerts : ActionDisplay, IRun
    {
        private Certificates certs;

        public InstallCerts(Certificates certificates)
        {
            certs = certificates;
            name = "Install Required Certificates";
            description = "Installs the certificates required by the CyveLia application for code signing and SSL connectivity.";
            adminNeeded = true;
        }

        public ActionResult Run()

        {
            bool success = true;
            // Each Add call sits to the left of && so it still runs after an earlier failure;
            // success becomes false if any call returns false.
            success = certs.AddThawteSSL() && success;
            success = certs.AddThawtePrimaryRoot() && success;
            success = certs.AddCyveLiaResearchSystems() && success;
            success = certs.AddDigiCertGlobalRoot() && success;
            success = certs.AddThawteRSA() && success;
            success = certs.AddThawteSHA256CodeSigning() && success;
            success = certs.AddDigiCertAssuredIDRoot() && success;
            success = certs.AddDigiCertSHA2AssuredIDCodeSigning() && success;
            success = certs.AddDigiCertGlobalRootG2() && success;
            success = certs.AddThawteTLSRSACAG1() && success;

            if (!success)
            {
                return ActionResult.Fail;
            }

            return ActionResult.Success;
        }
    }
}
