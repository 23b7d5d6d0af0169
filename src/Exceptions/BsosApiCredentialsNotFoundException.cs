/*
 * Exception for the case where no API credentials can be found; it follows the usual
 * three-constructor pattern, with the parameterless form falling back to the default message.
 */
using System;

namespace Daldetro.Bsos.Api.Client.Exceptions
{
    public class BsosApiCredentialsNotFoundException : Exception
    {
        private static readonly string DefaultMessage = "Daldetro is not authorized to call external semi offline scanning related apis.";

        public BsosApiCredentialsNotFoundException()
            : base(DefaultMessage)
        {
        }

        public BsosApiCredentialsNotFoundException(string message)
            : base(message)
        {
        }


        public BsosApiCredentialsNotFoundException(string message, Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
