using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace GartaTix.ReportingService
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName = "ReportingService.IFtuReportingService")]
    public interface IFtuReportingService
    {
        [OperationContractAttribute(Action = "http://tempuri.org/IFtuReportingService/LogCertificateInfo", ReplyAction = "http://tempuri.org/IFtuReportingService/LogCertificateInfoResponse")]
        void LogCertificateInfo(string username, string serial, bool result);

        [OperationContractAttribute(Action = "http://tempuri.org/IFtuReportingService/LogHttpTest", ReplyAction = "http://tempuri.org/IFtuReportingService/LogHttpTestResponse")]
        void LogHttpTest(string username, string serial, int action, int result);

        [OperationContractAttribute(Action = "http://tempuri.org/IFtuReportingService/ReportFTUActionTaken", ReplyAction = "http://tempuri.org/IFtuReportingService/ReportFTUActionTakenResponse")]
        void ReportFTUActionTaken(ActionHistoryItem[] actionHistory);
    }
}
