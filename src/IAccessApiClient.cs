using Daldetro.Bsos.Api.Client.Models;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client
{
    /// <summary>
    /// Device linking and unlinking through the access service.
    /// </summary>
    public interface IAccessApiClient
    {
        /// <summary>
        /// Link a new device (Start device linking process).
        /// </summary>
        /// <returns>LinkDeviceResponse containing all the link information that needs to be displayed on the device.</returns>
        Task<LinkDeviceResponse> LinkDeviceAsync();

        /// <summary>
        /// Delete the BSOS API access credentials of a linked device.
        /// </summary>
        /// <param name="id">ID of the device.</param>
        Task UnlinkDeviceAsync(string id);
    }
}
