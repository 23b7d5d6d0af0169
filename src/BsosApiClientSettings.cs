/*
 * Carries the service endpoint addresses and the HTTPS setting that the client is configured with.
 */
namespace Daldetro.Bsos.Api.Client
{
    public class BsosApiClientSettings : IApiConfig
    {
		public string GaltelixAuthApiUri { get; set; }
		public string GaltelixAccessApiUri { get; set; }
		public string BsosApiUri { get; set; }
		public bool? RequireHttps { get; set; }
	}
}
