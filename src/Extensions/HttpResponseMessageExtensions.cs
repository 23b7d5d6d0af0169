/*
 * Converts a failed HTTP response into a BsosApiResponseException: successful responses return at
 * once without reading the body, while failures have their body read as text and used as the
 * exception message.
 */
using Daldetro.Bsos.Api.Client.Exceptions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client.Extensions
{
    public static class HttpResponseMessageExtensions
    {
        public static async Task EnsureSuccessStatusCodeAsync(this HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
                return;

            var content = await response.Content.ReadAsStringAsync();
            if (response.Content != null)
                response.Content.Dispose();
            
            
            throw new BsosApiResponseException(response.StatusCode, response.ReasonPhrase, content);
        }
    }
}
