/*
 * Adds fresh access tokens to outgoing requests. It changes only requests that already carry an
 * Authorization header. For those, it keeps the header's scheme and replaces the header's value
 * with the token from AuthenticateAsync before sending. Requests without that header go out
 * unchanged.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client
{
    public class CustomHttpClientHandler : HttpClientHandler
    {
        private readonly IAuthApiClient _authApiClient;

        public CustomHttpClientHandler(IAuthApiClient authApiClient)
        {
            _authApiClient = authApiClient;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var authorizationHeader = request.Headers.Authorization;

            if (authorizationHeader != null)
            {
                var accessToken = await _authApiClient.AuthenticateAsync();
                request.Headers.Authorization = new AuthenticationHeaderValue(authorizationHeader.Scheme, accessToken);
            }

            return await base.SendAsync(request, cancellationToken);
        }
    }
}
