namespace Daldetro.Bsos.Api.Client
{
    /// <summary>
    /// Configuration settings for the API client that can be set manually.
    /// </summary>
    public class ApiConfig : IApiConfig
    {
        /// <summary>
        /// Base address of the auth server; the trailing slash is removed before discovery.
        /// </summary>
        public string GaltelixAuthApiUri { get; set; }

        public string GaltelixAccessApiUri { get; set; }

        public string BsosApiUri { get; set; }

        /// <summary>
        /// When null, HTTPS is required for the discovery document.
        /// </summary>
        public bool? RequireHttps { get; set; }

        public ApiConfig()
        {
        }
    }
}
