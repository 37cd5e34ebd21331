namespace ZaldevexBackup.ZaldevexOnlineService {
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomerUpdate", Namespace="http://schemas.datacontract.org/2004/07/ZaldevexBackup.ZaldevexOnlineService")]
    public partial class CustomerUpdate : object {
    }
}
