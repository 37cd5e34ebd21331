namespace ZaldevexBackup.ZaldevexOnlineService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ZaldevexOnlineService.IZaldevexOnlineService")]
    public interface IZaldevexOnlineService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/GetCustomer", ReplyAction="http://tempuri.org/IZaldevexOnlineService/GetCustomerResponse")]
        ZaldevexBackup.ZaldevexOnlineService.Customer GetCustomer();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/GetCustomer", ReplyAction="http://tempuri.org/IZaldevexOnlineService/GetCustomerResponse")]
        System.Threading.Tasks.Task<ZaldevexBackup.ZaldevexOnlineService.Customer> GetCustomerAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/HasZaldevexOnline", ReplyAction="http://tempuri.org/IZaldevexOnlineService/HasZaldevexOnlineResponse")]
        bool HasZaldevexOnline();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/HasZaldevexOnline", ReplyAction="http://tempuri.org/IZaldevexOnlineService/HasZaldevexOnlineResponse")]
        System.Threading.Tasks.Task<bool> HasZaldevexOnlineAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/HasAutomatedBackup", ReplyAction="http://tempuri.org/IZaldevexOnlineService/HasAutomatedBackupResponse")]
        bool HasAutomatedBackup();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/HasAutomatedBackup", ReplyAction="http://tempuri.org/IZaldevexOnlineService/HasAutomatedBackupResponse")]
        System.Threading.Tasks.Task<bool> HasAutomatedBackupAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/HasSoftwareAssurance", ReplyAction="http://tempuri.org/IZaldevexOnlineService/HasSoftwareAssuranceResponse")]
        bool HasSoftwareAssurance();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/HasSoftwareAssurance", ReplyAction="http://tempuri.org/IZaldevexOnlineService/HasSoftwareAssuranceResponse")]
        System.Threading.Tasks.Task<bool> HasSoftwareAssuranceAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/GetSasData", ReplyAction="http://tempuri.org/IZaldevexOnlineService/GetSasDataResponse")]
        Syrenor.Zaldevex.Azure.Models.SasData GetSasData();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/GetSasData", ReplyAction="http://tempuri.org/IZaldevexOnlineService/GetSasDataResponse")]
        System.Threading.Tasks.Task<Syrenor.Zaldevex.Azure.Models.SasData> GetSasDataAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/UpdateCustomer", ReplyAction="http://tempuri.org/IZaldevexOnlineService/UpdateCustomerResponse")]
        void UpdateCustomer(ZaldevexBackup.ZaldevexOnlineService.CustomerUpdate customerUpdate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IZaldevexOnlineService/UpdateCustomer", ReplyAction="http://tempuri.org/IZaldevexOnlineService/UpdateCustomerResponse")]
        System.Threading.Tasks.Task UpdateCustomerAsync(ZaldevexBackup.ZaldevexOnlineService.CustomerUpdate customerUpdate);
    }
}
