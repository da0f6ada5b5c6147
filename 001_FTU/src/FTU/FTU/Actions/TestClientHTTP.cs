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
        /// <returns>success if status code is OK (200); fail is status code is bad request (400) or internal server error (500);</returns>
        public ActionResult Run()
        {
            var testResult = ActionResult.Success;

            var httpStatusCodes = clientServices.RunHTTPServicesTests();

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
