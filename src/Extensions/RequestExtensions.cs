/*
 * Helpers for paging through replenishment downloads: one turns a download request into a query
 * string, the other tells whether a response points to a further page.
 */
using System.Net;
using Daldetro.Bsos.Contracts.Requests;
using Daldetro.Bsos.Contracts.Responses;

namespace Daldetro.Bsos.Api.Client.Extensions
{
    public static class RequestExtensions
    {
        /// <summary>
        /// Builds a query string from property names, for example
        /// TransactionId=7&amp;HandlerId=h1&amp;PageCursor=&amp;Limit=50; values are
        /// URL-encoded.
        /// </summary>
        public static string ToRequestUri(this ReplenishmentDownloadRequest request) => $"{nameof(request.TransactionId)}={WebUtility.UrlEncode(request.TransactionId)}" +
            $"&{nameof(request.HandlerId)}={WebUtility.UrlEncode(request.HandlerId)}" +
            $"&{nameof(request.PageCursor)}={WebUtility.UrlEncode(request.PageCursor)}" +
            $"&{nameof(request.Limit)}={request.Limit}";

        /// <summary>
        /// A null or empty next page cursor marks the last page; any other value means another
        /// request with that cursor is due.
        /// </summary>
        public static bool HasNextPageData<T>(this DownloadResponse<T> downloadResponse) where T : class
        {
            return !string.IsNullOrEmpty(downloadResponse.NextPageCursor);
        }
    }
}
