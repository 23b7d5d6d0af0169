/*
 * Uploads product batches through the API client; the response is checked for success, raising an
 * exception with the response body on failure, and is disposed when the using block exits.
 */
using Daldetro.Bsos.Api.Client.Extensions;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client.Api.Bsos
{
    public class UploadProductProvider : IUploadProvider<Product>
    {
        private readonly IBsosApi _client;

        public UploadProductProvider(IBsosApi client)
        {
            _client = client;
        }

        public async Task Upload(UploadRequest<Product> request)
        {
            using (var response = await _client.UploadProductsAsync(request).ConfigureAwait(false))
                await response.EnsureSuccessStatusCodeAsync();
        }
    }
}
