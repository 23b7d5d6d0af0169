/*
 * Wraps the exception from a failed device unlink, always with the fixed message below and the
 * cause as inner exception.
 */
using System;

namespace Daldetro.Bsos.Api.Client.Exceptions
{
    public class AccessApiUnlinkDeviceFailedException : Exception
    {
        private static readonly string DefaultMessage = "Failed to unlink device";

        public AccessApiUnlinkDeviceFailedException(Exception exception)
            : base(DefaultMessage, exception)
        {
        }
    }
}
