namespace WelsaLia.ServiceReference1 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class EInvSericeClient : System.ServiceModel.ClientBase<WelsaLia.ServiceReference1.IEInvSerice>, WelsaLia.ServiceReference1.IEInvSerice {
        
        public EInvSericeClient() {
        }
        
        public EInvSericeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public EInvSericeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EInvSericeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EInvSericeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelsaLia.ServiceReference1.einvSafePtCallResponse WelsaLia.ServiceReference1.IEInvSerice.einvSafePtCall(WelsaLia.ServiceReference1.einvSafePtCall request) {
            return base.Channel.einvSafePtCall(request);
        }
        
        public string einvSafePtCall(string cont, string code) {
            WelsaLia.ServiceReference1.einvSafePtCall inValue = new WelsaLia.ServiceReference1.einvSafePtCall();
            inValue.Body = new WelsaLia.ServiceReference1.einvSafePtCallBody();
            inValue.Body.cont = cont;
            inValue.Body.code = code;
            WelsaLia.ServiceReference1.einvSafePtCallResponse retVal = ((WelsaLia.ServiceReference1.IEInvSerice)(this)).einvSafePtCall(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WelsaLia.ServiceReference1.einvCallResponse WelsaLia.ServiceReference1.IEInvSerice.einvCall(WelsaLia.ServiceReference1.einvCall request) {
            return base.Channel.einvCall(request);
        }
        
        public string einvCall(string cont, string code) {
            WelsaLia.ServiceReference1.einvCall inValue = new WelsaLia.ServiceReference1.einvCall();
            inValue.Body = new WelsaLia.ServiceReference1.einvCallBody();
            inValue.Body.cont = cont;
            inValue.Body.code = code;
            WelsaLia.ServiceReference1.einvCallResponse retVal = ((WelsaLia.ServiceReference1.IEInvSerice)(this)).einvCall(inValue);
            return retVal.Body.@return;
        }
    }
}
