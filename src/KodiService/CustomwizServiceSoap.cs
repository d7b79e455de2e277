namespace StreamTest.KodiService {
    using System.Data;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://householdsurvey.example/", ConfigurationName="KodiService.CustomwizServiceSoap")]
    public interface CustomwizServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://householdsurvey.example/getdata", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        loaddata[] getdata(string custemail);

        [System.ServiceModel.OperationContractAttribute(Action="http://householdsurvey.example/getnews", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string getnews();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://householdsurvey.example/getsendemailcount", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string getsendemailcount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://householdsurvey.example/getsendemailcount2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string getsendemailcount2();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://householdsurvey.example/getmaildate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string getmaildate();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://householdsurvey.example/getinitialdata", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet getinitialdata(string umail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://householdsurvey.example/CheckForInternetConnection", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string CheckForInternetConnection();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://householdsurvey.example/Checkdeviceid", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string Checkdeviceid(string deviceid);
    }
}
