/*
 * Sets the Status of the device whose Id is given.
 */
namespace Daldetro.Bsos.Contracts.Requests
{
    public class UpdateDeviceRequest
    {
        public string Id { get; set; }
        public string Status { get; set; }
    }
}
