using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using System.Linq;
using System.Net;

namespace GartaTix.FTU.Actions.NetworkDiagnosis
{
    public class TestClientHTTP : ActionDisplay, IRun
    {
        private ALVATECClientHTTP clientServices;

        /// <summary>
        /// Constructor that sets the name of the action
        /// </summary> 
        /// <param name="clientHTTP"></param> 
        public TestClientHTTP(ALVATECClientHTTP clientHTTP)
        {
            clientServices = clientHTTP;
            name = "Test HTTPS Connectivity";
            description = "Tests CyveLia Web and Office Lite Add-in HTTPS connectivity to TCP port 443.";
        }

        /// <summary>
        /// This function is used to test HTTP communications by connecting to CyveLia Web and Office API endpoints
        /// over HTTPS.
        /// </summary>
        /// <returns>success if every status code is OK (200); fail if any is bad request (400), internal server error (500) or another status;</returns>
        public ActionResult Run()
        {
            // Starts as Fail. Only an all-OK result changes it to Success.
            var testResult = ActionResult.Fail;

            var httpStatusCodes = clientServices.RunHTTPServicesTests();

            // All is true for an empty sequence, so no status codes at all counts as Success.
            if (httpStatusCodes.All(x => x == HttpStatusCode.OK))
            {
                testResult = ActionResult.Success;
            }
            else if (httpStatusCodes.Any(x => x == HttpStatusCode.BadRequest || x == HttpStatusCode.InternalServerError))
            {
                testResult = ActionResult.Fail;
            }

            return testResult;
        }
    }
}
