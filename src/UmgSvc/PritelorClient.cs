namespace ws.velbeto.com.UmgSvc {
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetAccountID", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class GetAccountIDRequest {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public bool bEncrypt;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public string sUsername;

        [MessageBodyMember(Namespace = "", Order = 2)]
        public string sPassword;

        [MessageBodyMember(Namespace = "", Order = 3)]
        public string sChargeTo;

        public GetAccountIDRequest() {
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        ///</param>
        /// <param name="sUsername">
        ///</param>
        /// <param name="sPassword">
        ///</param>
        /// <param name="sChargeTo">
        ///</param>
        public GetAccountIDRequest(bool bEncrypt, string sUsername, string sPassword, string sChargeTo) {
            this.bEncrypt = bEncrypt;
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.sChargeTo = sChargeTo;
        }
    }

    /// <param name="bEncrypt">true if username/password is Encrypted
    ///</param>
    /// <param name="sUsername">
    ///</param>
    /// <param name="sPassword">
    ///</param>
    /// <param name="accountID">
    ///</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetAccountStatistics", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class GetAccountStatisticsRequest {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public bool bEncrypt;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public string sUsername;

        [MessageBodyMember(Namespace = "", Order = 2)]
        public string sPassword;

        [MessageBodyMember(Namespace = "", Order = 3)]
        public int accountID;

        public GetAccountStatisticsRequest() {
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        ///</param>
        /// <param name="sUsername">
        ///</param>
        /// <param name="sPassword">
        ///</param>
        /// <param name="accountID">
        ///</param>
        public GetAccountStatisticsRequest(bool bEncrypt, string sUsername, string sPassword, int accountID) {
            this.bEncrypt = bEncrypt;
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.accountID = accountID;
        }
    }

    /// <param name="iCnt1">service 1 counter(Tcp/Sms/Email/EmaiRender/WebAPI(No GCM))
    ///</param>
    /// <param name="iCnt2">outbox counter for service 1(Tcp/Sms/Email/EmaiRender(Accounts.aCounter))
    ///</param>
    /// <param name="iCntTotal">with GCM(AccounIDs.lCounter)
    ///</param>
    /// <param name="iLim1">msg quota allowed for this month
    ///</param>
    /// <param name="iLim2">not used, future use
    ///</param>
    /// <param name="return">(int) result code, 1-success, 9-inval, 7-database 
    ///</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "GetAccountStatisticsResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class GetAccountStatisticsResponse {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public int iCnt1;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public int iCnt2;

        [MessageBodyMember(Namespace = "", Order = 2)]
        public int iCntTotal;

        [MessageBodyMember(Namespace = "", Order = 3)]
        public int iLim1;

        [MessageBodyMember(Namespace = "", Order = 4)]
        public int iLim2;

        [MessageBodyMember(Namespace = "", Order = 5)]
        public int @return;

        public GetAccountStatisticsResponse() {
        }

        /// <param name="iCnt1">service 1 counter(Tcp/Sms/Email/EmaiRender/WebAPI(No GCM))
        ///</param>
        /// <param name="iCnt2">outbox counter for service 1(Tcp/Sms/Email/EmaiRender(Accounts.aCounter))
        ///</param>
        /// <param name="iCntTotal">with GCM(AccounIDs.lCounter)
        ///</param>
        /// <param name="iLim1">msg quota allowed for this month
        ///</param>
        /// <param name="iLim2">not used, future use
        ///</param>
        /// <param name="return">(int) result code, 1-success, 9-inval, 7-database 
        ///</param>
        public GetAccountStatisticsResponse(int iCnt1, int iCnt2, int iCntTotal, int iLim1, int iLim2, int @return) {
            this.iCnt1 = iCnt1;
            this.iCnt2 = iCnt2;
            this.iCntTotal = iCntTotal;
            this.iLim1 = iLim1;
            this.iLim2 = iLim2;
            this.@return = @return;
        }
    }

    /// <param name="bEncrypt">true if username/password is Encrypted
    ///</param>
    /// <param name="sUsername">
    ///</param>
    /// <param name="sPassword">
    ///</param>
    /// <param name="sDestination">
    ///</param>
    /// <param name="sOptions">
    ///</param>
    /// <param name="sMessage">
    ///</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "SendMessage", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class SendMessageRequest {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public bool bEncrypt;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public string sUsername;

        [MessageBodyMember(Namespace = "", Order = 2)]
        public string sPassword;

        [MessageBodyMember(Namespace = "", Order = 3)]
        public string sDestination;

        [MessageBodyMember(Namespace = "", Order = 4)]
        public string sOptions;

        [MessageBodyMember(Namespace = "", Order = 5)]
        public string sMessage;

        public SendMessageRequest() {
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        ///</param>
        /// <param name="sUsername">
        ///</param>
        /// <param name="sPassword">
        ///</param>
        /// <param name="sDestination">
        ///</param>
        /// <param name="sOptions">
        ///</param>
        /// <param name="sMessage">
        ///</param>
        public SendMessageRequest(bool bEncrypt, string sUsername, string sPassword, string sDestination, string sOptions, string sMessage) {
            this.bEncrypt = bEncrypt;
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.sDestination = sDestination;
            this.sOptions = sOptions;
            this.sMessage = sMessage;
        }
    }

    /// <param name="sUsername">
    ///</param>
    /// <param name="sPassword">
    ///</param>
    /// <param name="sDestination">list of destination
    ///</param>
    /// <param name="return">(int) result code, 1-success, 9-inval, 7-database 
    ///</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "SendMessageResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class SendMessageResponse {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string sUsername;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public string sPassword;

        [MessageBodyMember(Namespace = "", Order = 2)]
        public string sDestination;

        [MessageBodyMember(Namespace = "", Order = 3)]
        public int @return;

        public SendMessageResponse() {
        }

        /// <param name="sUsername">
        ///</param>
        /// <param name="sPassword">
        ///</param>
        /// <param name="sDestination">list of destination
        ///</param>
        /// <param name="return">(int) result code, 1-success, 9-inval, 7-database 
        ///</param>
        public SendMessageResponse(string sUsername, string sPassword, string sDestination, int @return) {
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.sDestination = sDestination;
            this.@return = @return;
        }
    }

    /// <param name="bEncrypt">true if username/password is Encrypted
    ///</param>
    /// <param name="sUsername">
    ///</param>
    /// <param name="sPassword">
    ///</param>
    /// <param name="sDestination">
    ///</param>
    /// <param name="sChargeTo">
    ///</param>
    /// <param name="sOptions">
    ///</param>
    /// <param name="sOrig">
    ///</param>
    /// <param name="sMType">
    ///</param>
    /// <param name="sNotifType">
    ///</param>
    /// <param name="sReplaceID">
    ///</param>
    /// <param name="sValidMin">
    ///</param>
    /// <param name="sRepToMail">
    ///</param>
    /// <param name="sArchMail">
    ///</param>
    /// <param name="sMessage">
    ///</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "SendMessageChargeTo", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class SendMessageChargeToRequest {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public bool bEncrypt;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public string sUsername;

        [MessageBodyMember(Namespace = "", Order = 2)]
        public string sPassword;

        [MessageBodyMember(Namespace = "", Order = 3)]
        public string sDestination;

        [MessageBodyMember(Namespace = "", Order = 4)]
        public string sChargeTo;

        [MessageBodyMember(Namespace = "", Order = 5)]
        public string sOptions;

        [MessageBodyMember(Namespace = "", Order = 6)]
        public string sOrig;

        [MessageBodyMember(Namespace = "", Order = 7)]
        public string sMType;

        [MessageBodyMember(Namespace = "", Order = 8)]
        public string sNotifType;

        [MessageBodyMember(Namespace = "", Order = 9)]
        public string sReplaceID;

        [MessageBodyMember(Namespace = "", Order = 10)]
        public string sValidMin;

        [MessageBodyMember(Namespace = "", Order = 11)]
        public string sRepToMail;

        [MessageBodyMember(Namespace = "", Order = 12)]
        public string sArchMail;

        [MessageBodyMember(Namespace = "", Order = 13)]
        public string sMessage;

        public SendMessageChargeToRequest() {
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        ///</param>
        /// <param name="sUsername">
        ///</param>
        /// <param name="sPassword">
        ///</param>
        /// <param name="sDestination">
        ///</param>
        /// <param name="sChargeTo">
        ///</param>
        /// <param name="sOptions">
        ///</param>
        /// <param name="sOrig">
        ///</param>
        /// <param name="sMType">
        ///</param>
        /// <param name="sNotifType">
        ///</param>
        /// <param name="sReplaceID">
        ///</param>
        /// <param name="sValidMin">
        ///</param>
        /// <param name="sRepToMail">
        ///</param>
        /// <param name="sArchMail">
        ///</param>
        /// <param name="sMessage">
        ///</param>
        public SendMessageChargeToRequest(bool bEncrypt, string sUsername, string sPassword, string sDestination, string sChargeTo, string sOptions, string sOrig, string sMType, string sNotifType, string sReplaceID, string sValidMin, string sRepToMail, string sArchMail, string sMessage) {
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

    /// <param name="sUsername">
    ///</param>
    /// <param name="sPassword">
    ///</param>
    /// <param name="sDestination">list of destination
    ///</param>
    /// <param name="return">(int) result code, 1-success, 9-inval, 7-database 
    ///</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "SendMessageChargeToResponse", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class SendMessageChargeToResponse {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public string sUsername;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public string sPassword;

        [MessageBodyMember(Namespace = "", Order = 2)]
        public string sDestination;

        [MessageBodyMember(Namespace = "", Order = 3)]
        public int @return;

        public SendMessageChargeToResponse() {
        }

        /// <param name="sUsername">
        ///</param>
        /// <param name="sPassword">
        ///</param>
        /// <param name="sDestination">list of destination
        ///</param>
        /// <param name="return">(int) result code, 1-success, 9-inval, 7-database 
        ///</param>
        public SendMessageChargeToResponse(string sUsername, string sPassword, string sDestination, int @return) {
            this.sUsername = sUsername;
            this.sPassword = sPassword;
            this.sDestination = sDestination;
            this.@return = @return;
        }
    }

    /// <param name="bEncrypt">true if username/password is Encrypted
    ///</param>
    /// <param name="sUsername">
    ///</param>
    /// <param name="sPassword">
    ///</param>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName = "CheckAccount", WrapperNamespace = "urn:UmgMsgWsIntf-IUmgMsgWs", IsWrapped = true)]
    public class CheckAccountRequest {
        [MessageBodyMember(Namespace = "", Order = 0)]
        public bool bEncrypt;

        [MessageBodyMember(Namespace = "", Order = 1)]
        public string sUsername;

        [MessageBodyMember(Namespace = "", Order = 2)]
        public string sPassword;

        public CheckAccountRequest() {
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        ///</param>
        /// <param name="sUsername">
        ///</param>
        /// <param name="sPassword">
        ///</param>
        public CheckAccountRequest(bool bEncrypt, string sUsername, string sPassword) {
            this.bEncrypt = bEncrypt;
            this.sUsername = sUsername;
            this.sPassword = sPassword;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UmgMsgWsClient : System.ServiceModel.ClientBase<IUmgMsgWs>, IUmgMsgWs {

        public UmgMsgWsClient() {
        }

        public UmgMsgWsClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public UmgMsgWsClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public UmgMsgWsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public UmgMsgWsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        /// </param>
        /// <param name="sUsername">
        /// </param>
        /// <param name="sPassword">
        /// </param>
        /// <param name="sDestination">
        /// </param>
        /// <param name="sChargeTo">
        /// </param>
        /// <param name="sOptions">
        /// </param>
        /// <param name="sOrig">
        /// </param>
        /// <param name="sMType">
        /// </param>
        /// <param name="sNotifType">
        /// </param>
        /// <param name="sReplaceID">
        /// </param>
        /// <param name="sValidMin">
        /// </param>
        /// <param name="sRepToMail">
        /// </param>
        /// <param name="sArchMail">
        /// </param>
        /// <param name="sMessage">
        /// </param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UTF8SendMessageChargeToResponse IUmgMsgWs.UTF8SendMessageChargeTo(UTF8SendMessageChargeToRequest request) {
            return base.Channel.UTF8SendMessageChargeTo(request);
        }

        /// <param name="bEncrypt">true if username/password is Encrypted</param>
        /// <param name="sUsername"></param>
        /// <param name="sPassword"></param>
        /// <param name="sDestination"></param>
        /// <param name="sChargeTo"></param>
        /// <param name="sOptions"></param>
        /// <param name="sOrig"></param>
        /// <param name="sMType"></param>
        /// <param name="sNotifType"></param>
        /// <param name="sReplaceID"></param>
        /// <param name="sValidMin"></param>
        /// <param name="sRepToMail"></param>
        /// <param name="sArchMail"></param>
        /// <param name="sMessage"></param>
        /// <returns>(int) result code, 1-success, 9-inval, 7-database </returns>
        public int UTF8SendMessageChargeTo(bool bEncrypt, ref string sUsername, ref string sPassword, ref string sDestination, string sChargeTo, string sOptions, string sOrig, string sMType, string sNotifType, string sReplaceID, string sValidMin, string sRepToMail, string sArchMail, string sMessage) {
            UTF8SendMessageChargeToRequest inValue = new UTF8SendMessageChargeToRequest();
            inValue.bEncrypt = bEncrypt;
            inValue.sUsername = sUsername;
            inValue.sPassword = sPassword;
            inValue.sDestination = sDestination;
            inValue.sChargeTo = sChargeTo;
            inValue.sOptions = sOptions;
            inValue.sOrig = sOrig;
            inValue.sMType = sMType;
            inValue.sNotifType = sNotifType;
            inValue.sReplaceID = sReplaceID;
            inValue.sValidMin = sValidMin;
            inValue.sRepToMail = sRepToMail;
            inValue.sArchMail = sArchMail;
            inValue.sMessage = sMessage;
            UTF8SendMessageChargeToResponse retVal = ((IUmgMsgWs)(this)).UTF8SendMessageChargeTo(inValue);
            sUsername = retVal.sUsername;
            sPassword = retVal.sPassword;
            sDestination = retVal.sDestination;
            return retVal.@return;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UTF8SendMessageResponse IUmgMsgWs.UTF8SendMessage(UTF8SendMessageRequest request) {
            return base.Channel.UTF8SendMessage(request);
        }

        /// <param name="bEncrypt">true if username/password is Encrypted</param>
        /// <param name="sUsername"></param>
        /// <param name="sPassword"></param>
        /// <param name="sDestination"></param>
        /// <param name="sOptions"></param>
        /// <param name="sMessage"></param>
        /// <returns>(int) result code, 1-success, 9-inval, 7-database </returns>
        public int UTF8SendMessage(bool bEncrypt, ref string sUsername, ref string sPassword, ref string sDestination, string sOptions, string sMessage) {
            UTF8SendMessageRequest inValue = new UTF8SendMessageRequest();
            inValue.bEncrypt = bEncrypt;
            inValue.sUsername = sUsername;
            inValue.sPassword = sPassword;
            inValue.sDestination = sDestination;
            inValue.sOptions = sOptions;
            inValue.sMessage = sMessage;
            UTF8SendMessageResponse retVal = ((IUmgMsgWs)(this)).UTF8SendMessage(inValue);
            sUsername = retVal.sUsername;
            sPassword = retVal.sPassword;
            sDestination = retVal.sDestination;
            return retVal.@return;
        }

        /// <param name="sText">Content string to/from encode</param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        EncryptTextResponse IUmgMsgWs.EncryptText(EncryptTextRequest request) {
            return base.Channel.EncryptText(request);
        }

        /// <param name="sText">Content string to encode
        /// </param>
        /// <returns>Encoded/Encrypted string as return if result encoding is successful. </returns>
        public string EncryptText(string sText) {
            EncryptTextRequest inValue = new EncryptTextRequest();
            inValue.sText = sText;
            EncryptTextResponse retVal = ((IUmgMsgWs)(this)).EncryptText(inValue);
            return retVal.@return;
        }

        /// <param name="iResult">result code from sending
        /// </param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetResultTextResponse IUmgMsgWs.GetResultText(GetResultTextRequest request) {
            return base.Channel.GetResultText(request);
        }

        /// <param name="iResult">result code from sending
        /// </param>
        /// <returns>It will return Result Text of the result code </returns>
        public string GetResultText(int iResult) {
            GetResultTextRequest inValue = new GetResultTextRequest();
            inValue.iResult = iResult;
            GetResultTextResponse retVal = ((IUmgMsgWs)(this)).GetResultText(inValue);
            return retVal.@return;
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        /// </param>
        /// <param name="sUsername">
        /// </param>
        /// <param name="sPassword">
        /// </param>
        /// <param name="sChargeTo">
        /// </param>
        /// <param name="return">(int) result code, 1-success, 9-inval, 7-database 
        /// </param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccountIDResponse IUmgMsgWs.GetAccountID(GetAccountIDRequest request) {
            return base.Channel.GetAccountID(request);
        }

        /// <param name="bEncrypt">true if username/password is Encrypted</param>
        /// <param name="sUsername"></param>
        /// <param name="sPassword"></param>
        /// <param name="sChargeTo"></param>
        /// <param name="return">(int) result code, 1-success, 9-inval, 7-database </param>
        /// <returns>bitwise info.about this account. </returns>
        public int GetAccountID(bool bEncrypt, string sUsername, string sPassword, string sChargeTo, out int @return) {
            GetAccountIDRequest inValue = new GetAccountIDRequest();
            inValue.bEncrypt = bEncrypt;
            inValue.sUsername = sUsername;
            inValue.sPassword = sPassword;
            inValue.sChargeTo = sChargeTo;
            GetAccountIDResponse retVal = ((IUmgMsgWs)(this)).GetAccountID(inValue);
            @return = retVal.@return;
            return retVal.aType;
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        /// </param>
        /// <param name="sUsername">
        /// </param>
        /// <param name="sPassword">
        /// </param>
        /// <param name="accountID">
        /// </param>
        /// <param name="return">(int) result code, 1-success, 9-inval, 7-database 
        /// </param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccountStatisticsResponse IUmgMsgWs.GetAccountStatistics(GetAccountStatisticsRequest request) {
            return base.Channel.GetAccountStatistics(request);
        }

        /// <param name="bEncrypt">true if username/password is Encrypted</param>
        /// <param name="sUsername"></param>
        /// <param name="sPassword"></param>
        /// <param name="accountID"></param>
        /// <param name="iCnt2">outbox counter for service 1(Tcp/Sms/Email/EmaiRender(Accounts.aCounter))</param>
        /// <param name="iCntTotal">with GCM(AccounIDs.lCounter)</param>
        /// <param name="iLim1">msg quota allowed for this month</param>
        /// <param name="iLim2">not used, future use</param>
        /// <param name="return">(int) result code, 1-success, 9-inval, 7-database </param>
        /// <returns>service 1 counter(Tcp/Sms/Email/EmaiRender/WebAPI(No GCM)) </returns>
        public int GetAccountStatistics(bool bEncrypt, string sUsername, string sPassword, int accountID, out int iCnt2, out int iCntTotal, out int iLim1, out int iLim2, out int @return) {
            GetAccountStatisticsRequest inValue = new GetAccountStatisticsRequest();
            inValue.bEncrypt = bEncrypt;
            inValue.sUsername = sUsername;
            inValue.sPassword = sPassword;
            inValue.accountID = accountID;
            GetAccountStatisticsResponse retVal = ((IUmgMsgWs)(this)).GetAccountStatistics(inValue);
            iCnt2 = retVal.iCnt2;
            iCntTotal = retVal.iCntTotal;
            iLim1 = retVal.iLim1;
            iLim2 = retVal.iLim2;
            @return = retVal.@return;
            return retVal.iCnt1;
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        /// </param>
        /// <param name="sUsername">
        /// </param>
        /// <param name="sPassword">
        /// </param>
        /// <param name="sDestination">
        /// </param>
        /// <param name="sOptions">
        /// </param>
        /// <param name="sMessage">
        /// </param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendMessageResponse IUmgMsgWs.SendMessage(SendMessageRequest request) {
            return base.Channel.SendMessage(request);
        }

        /// <param name="bEncrypt">true if username/password is Encrypted</param>
        /// <param name="sUsername"></param>
        /// <param name="sPassword"></param>
        /// <param name="sDestination"></param>
        /// <param name="sOptions"></param>
        /// <param name="sMessage"></param>
        /// <returns>(int) result code, 1-success, 9-inval, 7-database </returns>
        public int SendMessage(bool bEncrypt, ref string sUsername, ref string sPassword, ref string sDestination, string sOptions, string sMessage) {
            SendMessageRequest inValue = new SendMessageRequest();
            inValue.bEncrypt = bEncrypt;
            inValue.sUsername = sUsername;
            inValue.sPassword = sPassword;
            inValue.sDestination = sDestination;
            inValue.sOptions = sOptions;
            inValue.sMessage = sMessage;
            SendMessageResponse retVal = ((IUmgMsgWs)(this)).SendMessage(inValue);
            sUsername = retVal.sUsername;
            sPassword = retVal.sPassword;
            sDestination = retVal.sDestination;
            return retVal.@return;
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        /// </param>
        /// <param name="sUsername">
        /// </param>
        /// <param name="sPassword">
        /// </param>
        /// <param name="sDestination">
        /// </param>
        /// <param name="sChargeTo">
        /// </param>
        /// <param name="sOptions">
        /// </param>
        /// <param name="sOrig">
        /// </param>
        /// <param name="sMType">
        /// </param>
        /// <param name="sNotifType">
        /// </param>
        /// <param name="sReplaceID">
        /// </param>
        /// <param name="sValidMin">
        /// </param>
        /// <param name="sRepToMail">
        /// </param>
        /// <param name="sArchMail">
        /// </param>
        /// <param name="sMessage">
        /// </param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendMessageChargeToResponse IUmgMsgWs.SendMessageChargeTo(SendMessageChargeToRequest request) {
            return base.Channel.SendMessageChargeTo(request);
        }

        /// <param name="bEncrypt">true if username/password is Encrypted</param>
        /// <param name="sUsername"></param>
        /// <param name="sPassword"></param>
        /// <param name="sDestination"></param>
        /// <param name="sChargeTo"></param>
        /// <param name="sOptions"></param>
        /// <param name="sOrig"></param>
        /// <param name="sMType"></param>
        /// <param name="sNotifType"></param>
        /// <param name="sReplaceID"></param>
        /// <param name="sValidMin"></param>
        /// <param name="sRepToMail"></param>
        /// <param name="sArchMail"></param>
        /// <param name="sMessage"></param>
        /// <returns>(int) result code, 1-success, 9-inval, 7-database </returns>
        public int SendMessageChargeTo(bool bEncrypt, ref string sUsername, ref string sPassword, ref string sDestination, string sChargeTo, string sOptions, string sOrig, string sMType, string sNotifType, string sReplaceID, string sValidMin, string sRepToMail, string sArchMail, string sMessage) {
            SendMessageChargeToRequest inValue = new SendMessageChargeToRequest();
            inValue.bEncrypt = bEncrypt;
            inValue.sUsername = sUsername;
            inValue.sPassword = sPassword;
            inValue.sDestination = sDestination;
            inValue.sChargeTo = sChargeTo;
            inValue.sOptions = sOptions;
            inValue.sOrig = sOrig;
            inValue.sMType = sMType;
            inValue.sNotifType = sNotifType;
            inValue.sReplaceID = sReplaceID;
            inValue.sValidMin = sValidMin;
            inValue.sRepToMail = sRepToMail;
            inValue.sArchMail = sArchMail;
            inValue.sMessage = sMessage;
            SendMessageChargeToResponse retVal = ((IUmgMsgWs)(this)).SendMessageChargeTo(inValue);
            sUsername = retVal.sUsername;
            sPassword = retVal.sPassword;
            sDestination = retVal.sDestination;
            return retVal.@return;
        }

        /// <param name="bEncrypt">true if username/password is Encrypted
        /// </param>
        /// <param name="sUsername">
        /// </param>
        /// <param name="sPassword">
        /// </param>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckAccountResponse IUmgMsgWs.CheckAccount(CheckAccountRequest request) {
            return base.Channel.CheckAccount(request);
        }

        /// <param name="bEncrypt">true if username/password is Encrypted</param>
        /// <param name="sUsername"></param>
        /// <param name="sPassword"></param>
        /// <returns>true if account is valid.
        /// </returns>
        public bool CheckAccount(bool bEncrypt, string sUsername, string sPassword) {
            CheckAccountRequest inValue = new CheckAccountRequest();
            inValue.bEncrypt = bEncrypt;
            inValue.sUsername = sUsername;
            inValue.sPassword = sPassword;
            CheckAccountResponse retVal = ((IUmgMsgWs)(this)).CheckAccount(inValue);
            return retVal.@return;
        }

        /// <summary>
        /// Check State of Service
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckServiceStateResponse IUmgMsgWs.CheckServiceState(CheckServiceStateRequest request) {
            return base.Channel.CheckServiceState(request);
        }

        /// <summary>
        /// Check State of Service
        /// </summary>
        /// <returns>Service state "POWERON", "LOWMDN", "ONMDN", or "OFFMDN"
        /// </returns>
        public string CheckServiceState() {
            CheckServiceStateRequest inValue = new CheckServiceStateRequest();
            CheckServiceStateResponse retVal = ((IUmgMsgWs)(this)).CheckServiceState(inValue);
            return retVal.@return;
        }
    }
}
