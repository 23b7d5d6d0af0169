using System.Collections.Generic;

namespace Daldetro.Bsos.Contracts.Responses
{
    /// <summary>
    /// One page of a download; NextPageCursor is null on the last page.
    /// </summary>
    public class DownloadResponse<T>
    {
        public List<T> Data { get; set; }
        public string NextPageCursor { get; set; }
    }
}
