using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client
{
    /// <summary>
    /// Returns a token for the BSOS calls, using credentials read from the key file.
    /// </summary>
    public interface IAuthApiClient
    {
        /// <summary>
        /// Authenticate with the Auth api. Authorized client's credentials will be taken from the settings file.
        /// </summary>
        Task<string> AuthenticateAsync();
    }
}
