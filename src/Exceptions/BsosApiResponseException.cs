/*
 * Carries the HTTP status and reason of a failed API response along with a message such as the
 * response body.
 */
using System;
using System.Net;

namespace Daldetro.Bsos.Api.Client.Exceptions
{
    public class BsosApiResponseException : Exception
    {
        public HttpStatusCode StatusCode { get; }
        public string ReasonPhrase { get; }

        public BsosApiResponseException(HttpStatusCode statusCode, string reasonPhrase, string message) : base(message)
        {
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
        }

        /// <summary>
        /// For example status 404, reason Not Found and message x give HttpStatusCode 404 (Not
        /// Found): x.
        /// </summary>
        public string ErrorDetails => $"HttpStatusCode {(int)StatusCode} ({ReasonPhrase}): {Message}";
    }
}
