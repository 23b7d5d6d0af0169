/*
 * Immutable request to acknowledge a replenishment transaction: both ids are set once through the
 * constructor and have no setters.
 */
namespace Daldetro.Bsos.Contracts.Requests
{
    public class ReplenishmentAcknowledgeRequest
    {
        public ReplenishmentAcknowledgeRequest(string transactionId, string handlerId)
        {
            TransactionId = transactionId;
            HandlerId = handlerId;
        }

        public string TransactionId { get; }
        public string HandlerId { get; }
    }
}
