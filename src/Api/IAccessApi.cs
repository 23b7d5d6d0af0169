using RestEase;
using System.Net.Http;
using System.Threading.Tasks;
using Galtelix.Auth.Contracts.AccessApi;

namespace Daldetro.Bsos.Api.Client.Api
{
    /// <summary>
    /// All calls go under client/bsos. The fixed "Bearer" header value has to be completed with a
    /// token before requests are sent.
    /// </summary>
    [BasePath("client/bsos")]
    [Header("Accept", "application/json")]
    [Header("Authorization", "Bearer")]
    public interface IAccessApi
    {
        /// <summary>
        /// Create a new DaldetroPro client token
        /// </summary>
        /// <param name="tenantId">Tenant id</param>
        /// <returns>Created client token info</returns>
        [Post]
        Task<Response<ClientKey>> CreateDaldetroClient([Query] string tenantId);

        /// <summary>
        /// Unlink a device
        /// </summary>
        /// <param name="clientId">Client ID</param>
        /// <returns>Empty http response</returns>
        [Delete]
        Task<HttpResponseMessage> DeleteTrustedClient([Query] string clientId);
    }
}
