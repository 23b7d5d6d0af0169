using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client
{
    /// <summary>
    /// High level BSOS operations. Uploads belong to a transaction that is started first and
    /// committed after all of its data has been sent.
    /// </summary>
    public interface IBsosApiClient
    {
        /// <summary>
        /// Gets a cached hardware device by Id
        /// </summary>
        Task<Device> GetByIdAsync(string id);

        /// <summary>
        /// Gets all the cached hardware devices
        /// </summary>
        Task<List<Device>> GetDevicesAsync();

        /// <summary>
        /// Unlink a device
        /// </summary>
        /// <param name="deviceId">Id of the device</param>
        Task<bool> UnlinkDeviceAsync(string deviceId);

        /// <summary>
        /// Upload data that are within a single transaction. 
        /// </summary>
        /// <param name="transactionId">Transaction ID of already started transaction</param>
        /// <param name="transactionalUploadRequest">Upload request data</param>
        Task TransactionalUploadAsync<T>(string transactionId, TransactionalUploadRequest<T> transactionalUploadRequest)
            where T : class;

        /// <summary>
        /// Commit a transaction
        /// </summary>
        /// <param name="transactionId"></param>
        Task CommitDataTransactionAsync(string transactionId);

        /// <summary>
        /// Start a data transaction
        /// </summary>
        /// <returns>Started transaction ID</returns>
        Task<string> StartDataTransactionAsync();

        /// <summary>
        /// Update status of a device (eg to be used when cleaning up during a device link process)
        /// </summary>
        Task<bool> UpdateDeviceAsync(UpdateDeviceRequest request);

        /// <summary>
        /// Checks the replenishment transactions that are ready download 
        /// </summary>
        Task<DownloadReplenishmentTransaction> GetReplenishmentTransactionAsync();

        /// <summary>
        /// Download replenishment lines 
        /// </summary>
        /// <param name="downloadRequest">Download request containing transaction id, limit, handler id and page cursor </param>
        Task<List<ReplenishmentLine>> DownloadReplenishmentLinesAsync(DownloadReplenishmentRequest downloadRequest);

        /// <summary>
        /// Acknowledge replenishment transaction. 
        /// </summary>
        /// <param name="transaction">The downloaded transaction we are acknowledging.</param>
        Task AcknowledgeReplenishmentTransactionAsync(DownloadReplenishmentTransaction transaction);
    }
}
