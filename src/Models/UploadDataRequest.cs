/*
 * Bundles the four data streams for an upload together with a page size.
 */
using System.IO;

namespace Daldetro.Bsos.Api.Client.Models {
    public class UploadDataRequest {
        private const int DefaultUploadPageSize = 500;

        public UploadDataRequest(Stream barcodeStream, Stream productStream, Stream departmentStream,
            Stream usersStream, int uploadPageSize) {
            // A zero or negative size falls back to 500, so 0 gives 500 while 200 stays 200.
            // Setting the property later bypasses this check.
            UploadPageSize = uploadPageSize > 0 ? uploadPageSize : DefaultUploadPageSize;
            BarcodeStream = barcodeStream;
            ProductStream = productStream;
            DepartmentStream = departmentStream;
            UsersStream = usersStream;
        }

        public int UploadPageSize { get; set; }

        public Stream BarcodeStream { get; set; }
        public Stream ProductStream { get; set; }
        public Stream DepartmentStream { get; set; }
        public Stream UsersStream { get; set; }
    }
}
