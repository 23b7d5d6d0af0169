/*
 * Outcome of linking a device, built through SuccessResponse or FailureResponse. Every field
 * except ReasonForFailure is readonly and is set by the constructor. A success carries the device
 * id, QR image and expiry, while a failure carries only the reason.
 */
using System;

namespace Daldetro.Bsos.Api.Client.Models
{
    public class LinkDeviceResponse
    {
        public LinkDeviceResponse()
        {

        }

        public LinkDeviceResponse(bool success, string deviceId, string qrCodeImageAsBase64, DateTime? expiredAt)
        {
            DeviceId = deviceId;
            Success = success;
            QrCodeImageAsBase64 = qrCodeImageAsBase64;
            ExpiredAt = expiredAt;
        }

        public readonly string DeviceId;
        public readonly bool Success;
        public readonly string QrCodeImageAsBase64;
        public readonly DateTime? ExpiredAt;
        public string ReasonForFailure;

        public static LinkDeviceResponse SuccessResponse(string deviceId, string qrData, DateTime? expiredAt) =>
            new LinkDeviceResponse(true, deviceId, qrData, expiredAt);

        /// <summary>
        /// A failure leaves DeviceId empty and sets the QR image and the expiry to null.
        /// </summary>
        public static LinkDeviceResponse FailureResponse(string message) =>
            new LinkDeviceResponse(false, string.Empty, default, default)
            {
                ReasonForFailure = message
            };
    }
}
