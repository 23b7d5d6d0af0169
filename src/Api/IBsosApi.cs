using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Contracts.Responses;
using RestEase;
using System.Net.Http;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client.Api
{
    /// <summary>
    /// No base path is set, so routes resolve against the client's base address. The token is
    /// attached to the "Bearer" header elsewhere.
    /// </summary>
    [Header("Accept", "application/json")]
    [Header("Authorization", "Bearer")]
    public interface IBsosApi
    {
        /// <summary>
        /// Gets a cached hardware device by Id
        /// </summary>
        [Get("devices/{id}")]
        Task<Response<Device>> GetDeviceByIdAsync([Path] string id);

        /// <summary>
        /// Gets cached hardware devices
        /// </summary>
        [Get("devices")]
        Task<Response<Device>> GetDevicesAsync();
        
        /// <summary>
        /// Unlink a device
        /// </summary>
        /// <param name="id">Id of the device</param>
        [AllowAnyStatusCode]
        [Delete("devices")]
        Task<HttpResponseMessage> UnlinkDeviceAsync([Query] string id);
        
        /// <summary>
        /// Upload barcodes
        /// </summary>
        [AllowAnyStatusCode]
        [Post("data/barcodes/")]
        Task<HttpResponseMessage> UploadBarcodesAsync([Body] UploadRequest<Barcode> request);
        
        /// <summary>
        /// Upload departments
        /// </summary>
        [AllowAnyStatusCode]
        [Post("data/departments/")]
        Task<HttpResponseMessage> UploadDepartmentsAsync([Body] UploadRequest<Department> request);

        /// <summary>
        /// Upload users
        /// </summary>
        [AllowAnyStatusCode]
        [Post("data/users/")]
        Task<HttpResponseMessage> UploadUsersAsync([Body] UploadRequest<User> request);

        /// <summary>
        /// Upload products
        /// </summary>
        [AllowAnyStatusCode]
        [Post("data/products/")]
        Task<HttpResponseMessage> UploadProductsAsync([Body] UploadRequest<Product> request);

        /// <summary>
        /// Commit data transaction
        /// </summary>
        [AllowAnyStatusCode]
        [Post("data/transactions/commit")]
        Task<HttpResponseMessage> CommitDataTransactionAsync([Query]string transactionId);

        /// <summary>
        /// Start data transaction
        /// </summary>
        [Get("data/transactions/start")]
        Task<Response<DataTransaction>> StartDataTransactionAsync();

        /// <summary>
        /// Update status of a device
        /// </summary>
        [AllowAnyStatusCode]
        [Put("devices")]
        Task<HttpResponseMessage> UpdateDeviceAsync([Body] UpdateDeviceRequest request);
        
        /// <summary>
        /// Get the replenishment transactions waiting to be checked out
        /// </summary>
        [Get("replenishments/transactions/committed")]
        Task<Response<DownloadReplenishmentTransaction>> GetReplenishmentTransaction();

        /// <summary>
        /// Download replenishment lines from BSOS
        /// </summary>
        /// <param name="transactionId">Transaction Id of the committed record that we want to download the lines of</param>
        /// <param name="handlerId">AccessApi Id of the daldetroapi</param>
        /// <param name="pageCursor">Page Cursor</param>
        /// <param name="limit">Limit of replenishment lines to download</param>
        /// <returns>List of replenishment lines and a page cursor</returns>
        [Get("replenishments")]
        Task<Response<DownloadResponse<ReplenishmentLine>>> DownloadReplenishmentsFromBsosAsync([Query] string transactionId,
            [Query] string handlerId, [Query] string pageCursor, [Query] int limit );

        /// <summary>
        /// Acknowledge a replenishment transaction. Acknowledging the transaction indicates which handler is downloading the lines of the transaction. 
        /// </summary>
        /// <param name="request">Request containing transaction id and handler id</param>
        [AllowAnyStatusCode]
        [Post("replenishments/transactions/acknowledge")]
        Task<HttpResponseMessage> AcknowledgeReplenishmentTransactionAsync([Body] ReplenishmentAcknowledgeRequest request);
    }
}
