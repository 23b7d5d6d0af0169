/*
 * Sends department upload requests to the client's department endpoint; since that call accepts
 * any status code, the status check after it is what surfaces a failed upload as an exception.
 */
using Daldetro.Bsos.Api.Client.Extensions;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client.Api.Bsos
{
    public class UploadDepartmentProvider : IUploadProvider<Department>
    {
        private readonly IBsosApi _client;

        public UploadDepartmentProvider(IBsosApi client)
        {
            _client = client;
        }

        public async Task Upload(UploadRequest<Department> request)
        {
            using (var response = await _client.UploadDepartmentsAsync(request).ConfigureAwait(false))
                await response.EnsureSuccessStatusCodeAsync();
        }
    }
}
