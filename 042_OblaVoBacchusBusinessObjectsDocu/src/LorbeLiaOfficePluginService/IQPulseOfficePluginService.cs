namespace OblaVo.Bacchus.BusinessObjects.Documents.LorbeLiaOfficePluginService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/", ConfigurationName="LorbeLiaOfficePluginService.IQPulseOfficePluginService")]
    public interface IQPulseOfficePluginService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/Ping" +
            "", ReplyAction="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/PingResponse" +
            "")]
        bool Ping(string authToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/GetDefaultLa" +
            "nguageSet", ReplyAction="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/GetDefaultLa" +
            "nguageSetResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentApproval[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentApproval))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentChangeRequest[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentChangeRequest))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedAreaOfStandard[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedAreaOfStandard))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedDepartment[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedDepartment))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedDocument[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedDocument))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedProcess[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedProcess))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentReviewAction[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentReviewAction))]
        object[] GetDefaultLanguageSet(string authToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/GetLangua" +
            "geSet", ReplyAction="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/GetLangua" +
            "geSetResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentApproval[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentApproval))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentChangeRequest[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentChangeRequest))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedAreaOfStandard[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedAreaOfStandard))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedDepartment[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedDepartment))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedDocument[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedDocument))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedProcess[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RelatedProcess))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentReviewAction[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DocumentReviewAction))]
        object[] GetLanguageSet(string authToken, int reqLang);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/SaveSess" +
            "ionIDForHost", ReplyAction="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/SaveSess" +
            "ionIDForHostResponse")]
        void SaveSessionIDForHost(string authToken, string hostname, string sessionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/GetSessio" +
            "nIDForHost", ReplyAction="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/GetSessio" +
            "nIDForHostResponse")]
        string GetSessionIDForHost(string authToken, string hostname);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/CreateSes" +
            "sion", ReplyAction="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/CreateSes" +
            "sionResponse")]
        string CreateSession(string authToken, DocumentData docData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/GetSessio" +
            "nData", ReplyAction="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/GetSessio" +
            "nDataResponse")]
        DocumentData GetSessionData(string authToken, string sessionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/CloseSes" +
            "sion", ReplyAction="http://www.officeplugin.example/LorbeLiaOfficePluginService/v1.0/IQPulseOfficePluginService/CloseSes" +
            "sionResponse")]
        void CloseSession(string authToken, string sessionID);
    }
}
