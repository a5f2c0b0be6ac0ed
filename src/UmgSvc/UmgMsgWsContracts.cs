namespace ws.velbeto.com.UmgSvc {
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "EncryptText", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class EncryptTextRequest {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string sText;

        public EncryptTextRequest() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "EncryptTextResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class EncryptTextResponse {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string @return;

        public EncryptTextResponse() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetResultText", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class GetResultTextRequest {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public int iResult;

        public GetResultTextRequest() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetResultTextResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class GetResultTextResponse {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string @return;

        public GetResultTextResponse() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetAccountIDResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class GetAccountIDResponse {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public int aType;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public int @return;

        public GetAccountIDResponse() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "CheckAccountResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class CheckAccountResponse {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public bool @return;

        public CheckAccountResponse() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "CheckServiceState", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class CheckServiceStateRequest {
        public CheckServiceStateRequest() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "CheckServiceStateResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class CheckServiceStateResponse {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string @return;

        public CheckServiceStateResponse() {
        }
    }
}
