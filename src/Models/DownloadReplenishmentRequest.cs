/*
 * Holds the transaction and handler ids for a line download; both must be non-blank.
 */
namespace Daldetro.Bsos.Api.Client.Models
{
    public class DownloadReplenishmentRequest
    {
        public string TransactionId { get; set; }

        public string HandlerId { get; set; }
    }
}
