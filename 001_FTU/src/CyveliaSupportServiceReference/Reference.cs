namespace GartaTix.CyveliaSupportServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CompassServiceClient : System.ServiceModel.ClientBase<ICompassService>, ICompassService {
        
        public CompassServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Guid[] GetSerialIssues(string username, string serial) {
            return base.Channel.GetSerialIssues(username, serial);
        }
    }
}
