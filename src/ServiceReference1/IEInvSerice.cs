namespace WelsaLia.ServiceReference1 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://service.einv/", ConfigurationName="ServiceReference1.IEInvSerice")]
    public interface IEInvSerice {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        WelsaLia.ServiceReference1.einvSafePtCallResponse einvSafePtCall(WelsaLia.ServiceReference1.einvSafePtCall request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        WelsaLia.ServiceReference1.einvCallResponse einvCall(WelsaLia.ServiceReference1.einvCall request);
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class einvSafePtCall {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="einvSafePtCall", Namespace="http://service.einv/", Order=0)]
        public WelsaLia.ServiceReference1.einvSafePtCallBody Body;
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class einvSafePtCallBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string cont;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string code;
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class einvSafePtCallResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="einvSafePtCallResponse", Namespace="http://service.einv/", Order=0)]
        public WelsaLia.ServiceReference1.einvSafePtCallResponseBody Body;
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class einvSafePtCallResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class einvCall {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="einvCall", Namespace="http://service.einv/", Order=0)]
        public WelsaLia.ServiceReference1.einvCallBody Body;
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class einvCallBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string cont;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string code;
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class einvCallResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="einvCallResponse", Namespace="http://service.einv/", Order=0)]
        public WelsaLia.ServiceReference1.einvCallResponseBody Body;
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class einvCallResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
    }
}
