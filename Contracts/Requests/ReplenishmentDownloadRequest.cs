/*
 * Asks for one page of a transaction's replenishment lines: at most Limit lines, starting at
 * PageCursor.
 */
namespace Daldetro.Bsos.Contracts.Requests
{
    public class ReplenishmentDownloadRequest
    {
        public string TransactionId { get; set; }
        public string HandlerId { get; set; }
        public string PageCursor { get; set; }
        public int Limit { get; set; }
    }
}
