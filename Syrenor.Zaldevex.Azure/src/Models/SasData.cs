/*
 * Holds the SAS token and the base blob URI used to reach backup storage.
 */
namespace Syrenor.Zaldevex.Azure.Models
{
    public class SasData
    {
        public string SasToken { get; set; }
        public string SasBlobUri { get; set; }
    }
}
