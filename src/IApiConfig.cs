namespace Daldetro.Bsos.Api.Client
{
    /// <summary>
    /// Service endpoints and the HTTPS requirement; a null RequireHttps leaves the choice to the
    /// consumer.
    /// </summary>
    public interface IApiConfig
    {
        /// <summary>
        /// Galtelix Auth Api uri
        /// </summary>
        string GaltelixAuthApiUri { get; set; }
        /// <summary>
        /// Galtelix Access Api uri
        /// </summary>
        string GaltelixAccessApiUri { get; set; }
        /// <summary>
        /// Bsos Api uri
        /// </summary>
        string BsosApiUri { get; set; }
        /// <summary>
        /// Require https
        /// </summary>
        bool? RequireHttps { get; set; }
    }
}
