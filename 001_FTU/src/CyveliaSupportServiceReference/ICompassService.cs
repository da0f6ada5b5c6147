using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace GartaTix.CyveliaSupportServiceReference
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="CyveliaSupportServiceReference.ICompassService")]
    public interface ICompassService
    {
        [OperationContractAttribute(Action="http://tempuri.org/ICompassService/GetSerialIssues", ReplyAction="http://tempuri.org/ICompassService/GetSerialIssuesResponse")]
        System.Guid[] GetSerialIssues(string username, string serial);
    }
}
