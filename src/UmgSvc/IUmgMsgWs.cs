using System;
using ioClasses;

namespace ws.velbeto.com.UmgSvc {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://ws.velbeto.com", ConfigurationName="UmgSvc.IUmgMsgWs")]
    public interface IUmgMsgWs {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#UTF8SendMessageChargeTo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        UTF8SendMessageChargeToResponse UTF8SendMessageChargeTo(UTF8SendMessageChargeToRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#UTF8SendMessage", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        UTF8SendMessageResponse UTF8SendMessage(UTF8SendMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#EncryptText", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        EncryptTextResponse EncryptText(EncryptTextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#GetResultText", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        GetResultTextResponse GetResultText(GetResultTextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#GetAccountID", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        GetAccountIDResponse GetAccountID(GetAccountIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#GetAccountStatistics", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        GetAccountStatisticsResponse GetAccountStatistics(GetAccountStatisticsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#SendMessage", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        SendMessageResponse SendMessage(SendMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#SendMessageChargeTo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        SendMessageChargeToResponse SendMessageChargeTo(SendMessageChargeToRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#CheckAccount", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        CheckAccountResponse CheckAccount(CheckAccountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:UmgMsgWsIntf-IUmgMsgWs#CheckServiceState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        CheckServiceStateResponse CheckServiceState(CheckServiceStateRequest request);
    }
}
