namespace GartaTix.ReportingService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FtuReportingServiceClient : System.ServiceModel.ClientBase<IFtuReportingService>, IFtuReportingService {
        
        public FtuReportingServiceClient() {
        }
        
        public FtuReportingServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FtuReportingServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FtuReportingServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FtuReportingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void LogCertificateInfo(string username, string serial, bool result) {
            base.Channel.LogCertificateInfo(username, serial, result);
        }
        
        public void LogHttpTest(string username, string serial, int action, int result) {
            base.Channel.LogHttpTest(username, serial, action, result);
        }
        
        public void ReportFTUActionTaken(ActionHistoryItem[] actionHistory) {
            base.Channel.ReportFTUActionTaken(actionHistory);
        }
    }
}
