using System.ServiceModel;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace ws.velbeto.com.UmgSvc
{
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "UTF8SendMessageChargeTo", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class UTF8SendMessageChargeToRequest
    {

        [MessageBodyMemberAttribute(Namespace = "", Order = 0)]
        public bool bEncrypt;

        [MessageBodyMemberAttribute(Namespace = "", Order = 1)]
        public string sUsername;

        [MessageBodyMemberAttribute(Namespace = "", Order = 2)]
        public string sPassword;

        [MessageBodyMemberAttribute(Namespace = "", Order = 3)]
        public string sDestination;

        [MessageBodyMemberAttribute(Namespace = "", Order = 4)]
        public string sChargeTo;

        [MessageBodyMemberAttribute(Namespace = "", Order = 5)]
        public string sOptions;

        [MessageBodyMemberAttribute(Namespace = "", Order = 6)]
        public string sOrig;

        [MessageBodyMemberAttribute(Namespace = "", Order = 7)]
        public string sMType;

        [MessageBodyMemberAttribute(Namespace = "", Order = 8)]
        public string sNotifType;

        [MessageBodyMemberAttribute(Namespace = "", Order = 9)]
        public string sReplaceID;

        [MessageBodyMemberAttribute(Namespace = "", Order = 10)]
        public string sValidMin;

        [MessageBodyMemberAttribute(Namespace = "", Order = 11)]
        public string sRepToMail;

        [MessageBodyMemberAttribute(Namespace = "", Order = 12)]
        public string sArchMail;

        [MessageBodyMemberAttribute(Namespace = "", Order = 13)]
        public string sMessage;

        public UTF8SendMessageChargeToRequest()
        {
        }

        public UTF8SendMessageChargeToRequest(bool bEncrypt, string sUsername, string sPassword, string sDestination, string sChargeTo, string sOptions, string sOrig, string sMType, string sNotifType, string sReplaceID, string sValidMin, string sRepToMail, string sArchMail, string sMessage)
        {
            this.bEncrypt = bEncrypt;
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.sDestination = sDestination;
            this.sChargeTo = sChargeTo;
            this.sOptions = sOptions;
            this.sOrig = sOrig;
            this.sMType = sMType;
            this.sNotifType = sNotifType;
            this.sReplaceID = sReplaceID;
            this.sValidMin = sValidMin;
            this.sRepToMail = sRepToMail;
            this.sArchMail = sArchMail;
            this.sMessage = sMessage;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "UTF8SendMessageChargeToResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class UTF8SendMessageChargeToResponse
    {

        [MessageBodyMemberAttribute(Namespace = "", Order = 0)]
        public string sUsername;

        [MessageBodyMemberAttribute(Namespace = "", Order = 1)]
        public string sPassword;

        [MessageBodyMemberAttribute(Namespace = "", Order = 2)]
        public string sDestination;

        [MessageBodyMemberAttribute(Namespace = "", Order = 3)]
        public int @return;

        public UTF8SendMessageChargeToResponse()
        {
        }

        public UTF8SendMessageChargeToResponse(string sUsername, string sPassword, string sDestination, int @return)
        {
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.sDestination = sDestination;
            this.@return = @return;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "UTF8SendMessage", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class UTF8SendMessageRequest
    {

        [MessageBodyMemberAttribute(Namespace = "", Order = 0)]
        public bool bEncrypt;

        [MessageBodyMemberAttribute(Namespace = "", Order = 1)]
        public string sUsername;

        [MessageBodyMemberAttribute(Namespace = "", Order = 2)]
        public string sPassword;

        [MessageBodyMemberAttribute(Namespace = "", Order = 3)]
        public string sDestination;

        [MessageBodyMemberAttribute(Namespace = "", Order = 4)]
        public string sOptions;

        [MessageBodyMemberAttribute(Namespace = "", Order = 5)]
        public string sMessage;

        public UTF8SendMessageRequest()
        {
        }

        public UTF8SendMessageRequest(bool bEncrypt, string sUsername, string sPassword, string sDestination, string sOptions, string sMessage)
        {
            this.bEncrypt = bEncrypt;
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.sDestination = sDestination;
            this.sOptions = sOptions;
            this.sMessage = sMessage;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "UTF8SendMessageResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class UTF8SendMessageResponse
    {

        [MessageBodyMemberAttribute(Namespace = "", Order = 0)]
        public string sUsername;

        [MessageBodyMemberAttribute(Namespace = "", Order = 1)]
        public string sPassword;

        [MessageBodyMemberAttribute(Namespace = "", Order = 2)]
        public string sDestination;

        [MessageBodyMemberAttribute(Namespace = "", Order = 3)]
        public int @return;

        public UTF8SendMessageResponse()
        {
        }

        public UTF8SendMessageResponse(string sUsername, string sPassword, string sDestination, int @return)
        {
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.sDestination = sDestination;
            this.@return = @return;
        }
    }
}
