using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Daldetro.Bsos.Api.Client.Credentials;
using Daldetro.Bsos.Api.Client.Exceptions;
using Daldetro.Bsos.Api.Client.Extensions;
using IdentityModel.Client;
using Newtonsoft.Json;

namespace Daldetro.Bsos.Api.Client
{
    /// <summary>
    /// Client for authentication with AuthApi.
    /// </summary>
    public class AuthApiClient : IAuthApiClient
    {
        private readonly IApiConfig _config;
        private readonly ICredentialsProvider _credentialsProvider;

        /// <summary>
        /// Tokens expiring within this many seconds are renewed early, so a request doesn't reach
        /// the server with a token that has just expired.
        /// </summary>
        private const int JwtSecurityTokenSecondsRemaining = 30;

        /// <summary>
        /// Cached token shared by all calls; AuthenticateAsync reads and renews it under
        /// _renewalLock, one caller at a time, so no caller sees another's cleared token.
        /// </summary>
        private string AccessToken { get; set; }

        private readonly SemaphoreSlim _renewalLock = new SemaphoreSlim(1, 1);

        private readonly string _baseAddress;
        private readonly HttpClient _httpClient = new HttpClient();

        private AuthCredentials _credentials;

        /// <summary>
        /// Constructs a client for authentication with AuthApi.
        /// </summary>
        /// <param name="config">An <see cref="IApiConfig"/> object</param>
        public AuthApiClient(IApiConfig config) : this(config, new KeyFileCredentialsProvider())
        {
        }

        /// <summary>
        /// Constructs a client for authentication with AuthApi.
        /// </summary>
        /// <param name="config">An <see cref="IApiConfig"/> object</param>
        /// <param name="credentialsProvider">An <see cref="ICredentialsProvider"/> object</param>
        public AuthApiClient(IApiConfig config, ICredentialsProvider credentialsProvider)
        {
            _config = config;
            _credentialsProvider = credentialsProvider;
            _baseAddress = config.GaltelixAuthApiUri.RemoveTrailingSlash();
        }

        /// <summary>
        /// The API credentials are retrieved from the key file, then an OAuth token endpoint is retrieved 
        /// from the authentication server's discovery document. 
        /// Using the credentials and the endpoint, an API access token is obtained from the server.
        /// </summary>
        /// <returns>An OAuth access token</returns>
        /// <exception cref="BsosApiCredentialsNotFoundException">Thrown when credentials cannot be retrieved</exception>
        /// <exception cref="BsosApiAuthorizationException">Thrown when there is a problem with the authentication</exception>
        public async Task<string> AuthenticateAsync()
        {
            await _renewalLock.WaitAsync().ConfigureAwait(false);
            try
            {
                // A cached token is reused only while it is still valid for at least 30 more seconds.
                if (AccessTokenIsValidAndNotExpiring())
                    return AccessToken;

                // The cached token is cleared first so that a failure below leaves no stale token
                // behind.
                AccessToken = null;

                // Credentials are read again on every renewal, so changes to the key file take effect
                // without restarting.
                GetApiCredentials();

                var tokenEndpoint = await GetTokenEndpointAsync().ConfigureAwait(false);
                await GetAccessTokenAsync(tokenEndpoint).ConfigureAwait(false);

                return AccessToken;
            }
            finally
            {
                _renewalLock.Release();
            }
        }

        // This security token handler does not make any attempts to validate the signature of the access token
        // since this happens on the counterpart's side when the token is used. Here it is important to get information 
        // about the validity period of the token. This saves an extra call to the authentication server for validation 
        // purposes later on.
        private bool AccessTokenIsValidAndNotExpiring()
        {
            if (AccessToken == null)
                return false;

            try
            {
                // ValidTo is in UTC, so the comparison uses UtcNow.
                var now = DateTime.UtcNow;
                var securityToken = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().ReadJwtToken(AccessToken);

                return securityToken.ValidTo >= now.AddSeconds(JwtSecurityTokenSecondsRemaining);
            }
            catch (Exception e) when (e is ArgumentNullException || e is ArgumentException)
            {
                // A token that cannot be parsed as a JWT counts as expired, which forces a new
                // token to be fetched instead of an error.
                return false;
            }
        }

        /// <exception cref="T:Daldetro.Bsos.Api.Client.Exceptions.BsosApiCredentialsNotFoundException">Thrown if the key file is not present or the user is not logged in to BSOS</exception>
        private void GetApiCredentials()
        {
            try
            {
                _credentials = _credentialsProvider.GetCredentials();

                if (_credentials == null)
                    throw new BsosApiCredentialsNotFoundException("The API credentials could not be retrieved.");
            }
            catch (JsonReaderException e)
            {
                // A malformed credentials file is reported the same way as missing credentials.
                throw new BsosApiCredentialsNotFoundException($"Invalid format of the credential configuration file: {e.Message}");
            }
        }

        private async Task GetAccessTokenAsync(string tokenEndpoint)
        {
            AccessToken = null;

            using (var request = new ClientCredentialsTokenRequest())
            {
                request.Address = tokenEndpoint;
                request.ClientId = _credentials.ClientId;
                request.ClientSecret = _credentials.ClientSecret;

                var response = await _httpClient
                                        .RequestClientCredentialsTokenAsync(request)
                                        .ConfigureAwait(false);

                var tokenResponse = ThrowErrorsIfAny(response);

                // The token is stored only after the error check, so a failed request leaves
                // AccessToken null.
                AccessToken = tokenResponse.AccessToken;
            }

        }

        private async Task<string> GetTokenEndpointAsync()
        {
            using (var documentRequest = new DiscoveryDocumentRequest
            {
                Address = _baseAddress,
                Policy = new DiscoveryPolicy
                {
                    RequireHttps = _config.RequireHttps ?? true
                }
            })
            {
                var response = await _httpClient
                                        .GetDiscoveryDocumentAsync(documentRequest)
                                        .ConfigureAwait(false);

                response = ThrowErrorsIfAny(response);

                return response.TokenEndpoint;
            }
        }

        private T ThrowErrorsIfAny<T>(T response) where T : ProtocolResponse
        {
            if (!response.IsError)
                return response;

            string httpStatusMessage = string.Empty;

            // HttpResponse is null when no response arrived, for example on a network error, so
            // the status code is included only when it exists.
            if (response.HttpResponse != null)
                httpStatusMessage = $"HTTP status: {(int)response.HttpStatusCode}, ";

            throw new BsosApiAuthorizationException(
                httpStatusMessage + $"Details: {response.ErrorType}: {response.Error}");
        }
    }
}
