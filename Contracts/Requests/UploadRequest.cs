using System.Collections.Generic;

namespace Daldetro.Bsos.Contracts.Requests
{
    /// <summary>
    /// One page of master data of one kind, sent within a started data transaction.
    /// </summary>
    public class UploadRequest<T>
    {
        public UploadRequest(string transactionId, IList<T> data)
        {
            TransactionId = transactionId;
            Data = data;
        }

        public string TransactionId { get; }
        public IList<T> Data { get; }
    }
}
