/*
 * Replenishment transaction as handed to callers. AcknowledgeReplenishmentTransactionAsync sends
 * back its Id and BlockedByHandlerId.
 */
namespace Daldetro.Bsos.Api.Client.Models
{
    public class DownloadReplenishmentTransaction
    {
        public string Id { get; set; }

        public string BlockedByHandlerId { get; set; }

        public string DeviceId { get; set; }
        public string SerialNumber { get; set; }
        public string Attribute { get; set; }
    }
}    
