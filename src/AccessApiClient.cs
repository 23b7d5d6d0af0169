/*
 * Links and unlinks devices through the access API. LinkDeviceAsync asks the API for a new trusted
 * client, turns the returned client key into a QR image and reports the outcome as a
 * LinkDeviceResponse instead of throwing. UnlinkDeviceAsync deletes a trusted client by id and
 * wraps any failure in AccessApiUnlinkDeviceFailedException. Requests go through
 * CustomHttpClientHandler, so each request that carries an Authorization header gets a token from
 * the auth client.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Daldetro.Bsos.Api.Client.Api;
using Daldetro.Bsos.Api.Client.Exceptions;
using Daldetro.Bsos.Api.Client.Extensions;
using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Api.Client.QR;
using Newtonsoft.Json;
using RestEase;
using Galtelix.Auth.Contracts.AccessApi;

namespace Daldetro.Bsos.Api.Client
{
    public class AccessApiClient : IAccessApiClient
    {
        /// <summary>
        /// Passed as the tenant argument on every trusted-client creation request.
        /// </summary>
        private const string DaldetroTenantId = "-1";

        private readonly IAccessApi _client;

        /// <summary>
        /// Constructs a new client for the access API.
        /// </summary>
        /// <param name="config">A <see cref="IApiConfig"/> instance</param>
        /// <param name="authApiClient">An <see cref="AuthApiClient"/> instance</param>
        public AccessApiClient(IApiConfig config, IAuthApiClient authApiClient)
        {
            // The base address gets a trailing slash so that the relative paths of the API
            // interface are appended to it rather than replacing its last path segment.
            var httpClient = new HttpClient(new CustomHttpClientHandler(authApiClient))
            {
                BaseAddress = new System.Uri(config.GaltelixAccessApiUri.EnsureTrailingSlash())
            };

            _client = RestClient.For<IAccessApi>(httpClient);
        }

        public async Task<LinkDeviceResponse> LinkDeviceAsync()
        {
            try
            {
                var response = await CreateTrustedClientAsync();
                var clientKey = response.Client;
                var qrData = GenerateQrData(clientKey);

                return LinkDeviceResponse.SuccessResponse(clientKey.ClientId, qrData, response.ExpiredAt);
            }
            catch (System.Exception exception)
            {
                // Any failure, including a non-success status or a QR encoding error, becomes a
                // failure response that carries only the exception message.
                return LinkDeviceResponse.FailureResponse(exception.Message);
            }
        }

        public async Task UnlinkDeviceAsync(string id)
        {
            try
            {
                using var response = await _client.DeleteTrustedClient(id);
                response.EnsureSuccessStatusCode();
            }
            catch (System.Exception exception)
            {
                throw new AccessApiUnlinkDeviceFailedException(exception);
            }

        }

        private async Task<ClientKeyResponse> CreateTrustedClientAsync()
        {
            using var response = await _client.CreateDaldetroClient(DaldetroTenantId);
            response.ResponseMessage.EnsureSuccessStatusCode();

            return await response.ResponseMessage.Content.ReadAsAsync<ClientKeyResponse>();
        }

        private string GenerateQrData(ClientKey clientKey)
        {
            // The QR payload is the client key as JSON, encoded as UTF-8 and then as Base64, so a
            // scanner must reverse both steps to read the key back.
            var clientKeyAsJson = JsonConvert.SerializeObject(clientKey);

            var clientKeyAsByteArray = Encoding.UTF8.GetBytes(clientKeyAsJson);
            var clientKeyAsBase64 = System.Convert.ToBase64String(clientKeyAsByteArray);

            var qrImageCreator = new QRBarcodeImageGenerator();

            return qrImageCreator.GenerateWithDaldetroLogo(clientKeyAsBase64);
        }
    }
}
