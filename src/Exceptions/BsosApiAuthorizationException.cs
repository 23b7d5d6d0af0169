/*
 * Exception for refused API authorization; the parameterless constructor supplies a default
 * message, and the others let callers give their own message and an inner cause.
 */
using System;

namespace Daldetro.Bsos.Api.Client.Exceptions
{
    public class BsosApiAuthorizationException : Exception
    {
        private static readonly string DefaultMessage = "Daldetro is not authorized to call external semi offline scanning related apis.";

        public BsosApiAuthorizationException()
            : base(DefaultMessage)
        {
        }

        public BsosApiAuthorizationException(string message)
            : base(message)
        {
        }


        public BsosApiAuthorizationException(string message, Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
