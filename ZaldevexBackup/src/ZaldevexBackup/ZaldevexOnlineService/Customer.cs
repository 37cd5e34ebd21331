/*
 * Data contract for one customer as the online service sends it: its name, the GUID of its backup
 * container (which may be absent), and whether it has automated backup.
 */
namespace ZaldevexBackup.ZaldevexOnlineService {
    [System.Runtime.Serialization.DataContractAttribute(Name="Customer", Namespace="http://schemas.datacontract.org/2004/07/ZaldevexBackup.ZaldevexOnlineService")]
    public partial class Customer : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomerName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> BackupContainerGuid { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasAutomatedBackup { get; set; }
    }
}
