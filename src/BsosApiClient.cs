/*
 * Wraps the BSOS API for device management, data uploads and replenishment downloads. Every call
 * goes through one RestEase client whose HttpClient uses CustomHttpClientHandler for tokens. Data
 * uploads run inside a transaction: StartDataTransactionAsync returns the id that
 * TransactionalUploadAsync and CommitDataTransactionAsync take. Replenishment work fetches the
 * current transaction, pages through its lines for a handler, then acknowledges it with retries.
 * Lookups of a single device or transaction return null on a 404 ApiException rather than
 * throwing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Daldetro.Bsos.Api.Client.Api;
using Daldetro.Bsos.Api.Client.Api.Bsos;
using Daldetro.Bsos.Api.Client.Extensions;
using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Daldetro.Bsos.Contracts.Responses;
using Polly;
using RestEase;
using Galtelix.Infra.Util;

namespace Daldetro.Bsos.Api.Client
{
    public class BsosApiClient : IBsosApiClient
    {
        private readonly IBsosApi _client;

        /// <summary>
        /// Constructs a new client for the BSOS API.
        /// </summary>
        /// <param name="config">A <see cref="IApiConfig"/> instance</param>
        /// <param name="authApiClient">An <see cref="AuthApiClient"/> instance</param>
        public BsosApiClient(IApiConfig config, IAuthApiClient authApiClient)
        {
            var httpClient = new HttpClient(new CustomHttpClientHandler(authApiClient))
            {
                BaseAddress = new System.Uri(config.BsosApiUri.EnsureTrailingSlash())
            };

            _client = RestClient.For<IBsosApi>(httpClient);
        }

        /// <summary>
        /// Returns null only when the call raises an ApiException with status 404. Other
        /// ApiExceptions and any exception thrown by EnsureSuccessStatusCode propagate.
        /// </summary>
        public async Task<Device> GetByIdAsync(string id)
        {
            try
            {
                using var response = await _client.GetDeviceByIdAsync(id).ConfigureAwait(false);
                response.ResponseMessage.EnsureSuccessStatusCode();

                return await response.ResponseMessage.Content.ReadAsAsync<Device>().ConfigureAwait(false);
            }
            catch (ApiException exception)
            {
                if (exception.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw;
            }
        }

        public async Task<List<Device>> GetDevicesAsync()
        {
            using var response = await _client.GetDevicesAsync().ConfigureAwait(false);

            response.ResponseMessage.EnsureSuccessStatusCode();

            return (await response.ResponseMessage.Content.ReadAsAsync<IEnumerable<Device>>().ConfigureAwait(false)).ToList();
        }

        /// <summary>
        /// Returns true on success. A non-success status throws from EnsureSuccessStatusCode
        /// instead of returning false.
        /// </summary>
        public async Task<bool> UnlinkDeviceAsync(string deviceId)
        {
            using var response = await _client.UnlinkDeviceAsync(deviceId);
            response.EnsureSuccessStatusCode();

            return true;
        }

        /// <summary>
        /// Reads the request's stream as one JSON object per line and uploads the objects in pages
        /// of UploadPageSize. With a page size of 500 and 1,200 lines, it uploads 500 and 500
        /// inside the loop, then the remaining 200 after it. An empty stream uploads nothing.
        /// Disposing the reader also disposes the request's stream.
        /// </summary>
        public async Task TransactionalUploadAsync<T>(string transactionId, TransactionalUploadRequest<T> transactionalUploadRequest) where T : class
        {
            // iterate over the stream and upload the data in batches
            using (JsonBlobReader<T> reader = new JsonBlobReader<T>(transactionalUploadRequest.DataStream))
            {
                while (reader.Read())
                {
                    transactionalUploadRequest.Add(reader.Current);

                    if (transactionalUploadRequest.IsPageFull())
                    {
                        await UploadData(transactionId, transactionalUploadRequest.Data);
                        // Reset must follow every upload so that the next page starts empty and
                        // its counter restarts. Without it, rows already sent would be uploaded
                        // again.
                        transactionalUploadRequest.Reset();
                    }
                }
            }

            // handle partial page
            if (transactionalUploadRequest.HasData())
            {
                await UploadData(transactionId, transactionalUploadRequest.Data);
            }
        }

        private async Task UploadData<T>(string transactionId, IList<T> data) where T : class
        {
            // Picks the upload implementation for entity type T from the shared RestEase client.
            var uploadProvider = UploadProviderResolver.Resolve<T>(_client);
            var uploadRequest = new UploadRequest<T>(transactionId, data);

            await uploadProvider.Upload(uploadRequest);
        }

        public async Task CommitDataTransactionAsync(string transactionId)
        {
            using var response = await _client.CommitDataTransactionAsync(transactionId).ConfigureAwait(false);

            await response.EnsureSuccessStatusCodeAsync();
        }

        /// <summary>
        /// Returns the id of a new data transaction, which the upload and commit calls then take.
        /// </summary>
        public async Task<string> StartDataTransactionAsync()
        {
            using var response = await _client.StartDataTransactionAsync().ConfigureAwait(false);

            await response.ResponseMessage.EnsureSuccessStatusCodeAsync();

            DataTransaction dataTransaction =
                await response.ResponseMessage.Content.ReadAsAsync<DataTransaction>().ConfigureAwait(false);

            return dataTransaction.Id;
        }

        /// <summary>
        /// Reports failure by returning false rather than throwing, unlike the other device calls
        /// here.
        /// </summary>
        public async Task<bool> UpdateDeviceAsync(UpdateDeviceRequest request)
        {
            using var response = await _client.UpdateDeviceAsync(request).ConfigureAwait(false);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns null on a 404 ApiException. A transaction whose Id is null or blank makes
        /// ThrowIf throw, and that exception is not caught here.
        /// </summary>
        public async Task<DownloadReplenishmentTransaction> GetReplenishmentTransactionAsync()
        {
            try
            {
                using var response = await _client.GetReplenishmentTransaction().ConfigureAwait(false);
                await response.ResponseMessage.EnsureSuccessStatusCodeAsync();
                var content = await response.ResponseMessage.Content.ReadAsAsync<ReplenishmentTransaction>()
                    .ConfigureAwait(false);

                ThrowIf.Argument.IsNullOrWhiteSpace(content.Id, nameof(content.Id));

                return content.ToDaldetroModel();
            }
            catch (ApiException exception)
            {
                if (exception.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw;
            }
        }

        public async Task<List<ReplenishmentLine>> DownloadReplenishmentLinesAsync(DownloadReplenishmentRequest downloadRequest)
        {
            ThrowIf.Argument.IsNull(downloadRequest, nameof(downloadRequest));
            ThrowIf.Argument.IsNullOrWhiteSpace(downloadRequest.TransactionId, nameof(downloadRequest.TransactionId));
            ThrowIf.Argument.IsNullOrWhiteSpace(downloadRequest.HandlerId, nameof(downloadRequest.HandlerId));

            List<ReplenishmentLine> lines = new List<ReplenishmentLine>();

            DownloadResponse<ReplenishmentLine> response = null;
            var bsosDownloadRequest = downloadRequest.ToBsosModel();
            bsosDownloadRequest.Limit = 500;

            // The first request goes out with a null cursor because response is still null; each
            // later request sends the cursor from the previous page. The loop stops on an empty
            // page or when no next page is reported. For example, pages of 500, 500 and 200 lines,
            // with no next cursor after the last, give 1,200 lines.
            do
            {
                bsosDownloadRequest.PageCursor = response?.NextPageCursor;
                response = await DownloadReplenishmentsFromBsosAsync(bsosDownloadRequest);

                if (response.Data == null || !response.Data.Any())
                {
                    return lines;
                }

                lines.AddRange(response.Data);

            } while (response.HasNextPageData());

            return lines;
        }

        private async Task<DownloadResponse<ReplenishmentLine>> DownloadReplenishmentsFromBsosAsync(ReplenishmentDownloadRequest downloadRequest)
        {
            using var apiResponse = await _client.DownloadReplenishmentsFromBsosAsync(downloadRequest.TransactionId, downloadRequest.HandlerId, downloadRequest.PageCursor, downloadRequest.Limit).ConfigureAwait(false);

            await apiResponse.ResponseMessage.EnsureSuccessStatusCodeAsync();

            return apiResponse.GetContent();
        }

        public async Task AcknowledgeReplenishmentTransactionAsync(DownloadReplenishmentTransaction transaction)
        {
            // Retries only on HttpRequestException, up to three times after the first attempt. The
            // waits are 2, 4 and 8 seconds, which is 2 to the power of the retry number. Any other
            // exception ends the call at once.
            var retryPolicy = Policy
                .Handle<HttpRequestException>()
                .WaitAndRetryAsync(3, retryCount => System.TimeSpan.FromSeconds(System.Math.Pow(2, retryCount)));

            // Built once, outside the retry delegate, so every attempt sends the same transaction
            // and handler ids.
            var request = new ReplenishmentAcknowledgeRequest(transaction.Id, transaction.BlockedByHandlerId);

            await retryPolicy.ExecuteAsync(async () =>
            {
                // Each attempt disposes its own response before a retry starts.
                using var response = await _client
                    .AcknowledgeReplenishmentTransactionAsync(request)
                    .ConfigureAwait(false);

                await response.EnsureSuccessStatusCodeAsync();
            });
        }
    }
}
