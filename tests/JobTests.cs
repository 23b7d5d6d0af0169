/*
 * Runs each job of the client library end to end against the shared test server, joining the auth,
 * access and BSOS clients as a caller would. The device tests each link a fresh device first, so
 * they don't depend on devices made elsewhere. The upload test and the unlink test also read the
 * server's in-memory state through the fixture, to check what arrived or was removed. The
 * replenishment test acknowledges the waiting transaction, after which the server has none waiting
 * for later callers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Api.Client.QR;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Xunit;

namespace Daldetro.Bsos.Api.Client.Tests
{
    /// <summary>
    /// One test a job, through the library's clients joined as a caller joins them.
    /// </summary>
    [Collection("server")]
    public class JobTests
    {
        private readonly ServerFixture _server;
        /// <summary>
        /// The one auth client is handed to both other clients, so they share whatever it caches.
        /// </summary>
        private readonly AuthApiClient _auth;
        private readonly AccessApiClient _access;
        private readonly BsosApiClient _bsos;

        public JobTests(ServerFixture server)
        {
            _server = server;
            _auth = new AuthApiClient(server.Config);
            _access = new AccessApiClient(server.Config, _auth);
            _bsos = new BsosApiClient(server.Config, _auth);
        }

        /// <summary>
        /// FF D8 is the JPEG start-of-image marker; only these first two bytes are checked, not the
        /// whole image.
        /// </summary>
        private static void AssertJpeg(string base64)
        {
            var bytes = Convert.FromBase64String(base64);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, bytes.Take(2));
        }

        [Fact]
        public async Task Authenticate_GetsTokenAndReusesIt()
        {
            var token = await _auth.AuthenticateAsync();

            Assert.False(string.IsNullOrEmpty(token));
            // Assert.Same checks for the same string object, so the test fails if the token is
            // fetched again, since a new fetch yields a new object.
            Assert.Same(token, await _auth.AuthenticateAsync());
        }

        [Fact]
        public async Task LinkDevice_ReturnsListedDeviceWithExpiryAndQrCode()
        {
            var link = await _access.LinkDeviceAsync();

            Assert.True(link.Success, link.ReasonForFailure);
            // The freshly linked device must already appear in the BSOS device list.
            Assert.Contains((await _bsos.GetDevicesAsync()), device => device.Id == link.DeviceId);
            Assert.NotNull(link.ExpiredAt);
            AssertJpeg(link.QrCodeImageAsBase64);
        }

        [Fact]
        public async Task UnlinkDeviceCredentials_DeletesTrustedClient()
        {
            var link = await _access.LinkDeviceAsync();

            await _access.UnlinkDeviceAsync(link.DeviceId);

            // The server keys trusted clients by the same id it gives the device, so the device id
            // is looked up in the client table.
            Assert.False(_server.State.Clients.ContainsKey(link.DeviceId));
        }

        [Fact]
        public async Task Devices_UpdateReadAndUnlink()
        {
            var link = await _access.LinkDeviceAsync();

            // The order matters: the read after the update must see "Active", and the read after
            // the unlink must give null.
            Assert.True(await _bsos.UpdateDeviceAsync(new UpdateDeviceRequest { Id = link.DeviceId, Status = "Active" }));
            Assert.Equal("Active", (await _bsos.GetByIdAsync(link.DeviceId)).Status);
            Assert.True(await _bsos.UnlinkDeviceAsync(link.DeviceId));
            Assert.Null(await _bsos.GetByIdAsync(link.DeviceId));
        }

        /// <summary>
        /// Builds an upload from JSON objects joined by newlines, one object per line, in UTF-8, to
        /// be sent in pages of pageSize rows.
        /// </summary>
        private static TransactionalUploadRequest<T> Lines<T>(int pageSize, params string[] lines) where T : class =>
            TransactionalUploadRequest<T>.CreateInstance(new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\n", lines))), pageSize);

        [Fact]
        public async Task Upload_AllKindsInPagesReachMasterDataOnCommit()
        {
            var transactionId = await _bsos.StartDataTransactionAsync();

            // Five barcodes at page size 2 are expected to travel as three pages.
            await _bsos.TransactionalUploadAsync(transactionId, Lines<Barcode>(2,
                "{\"Code\":\"1\"}", "{\"Code\":\"2\"}", "{\"Code\":\"3\"}", "{\"Code\":\"4\"}", "{\"Code\":\"5\"}"));
            await _bsos.TransactionalUploadAsync(transactionId, Lines<Department>(2, "{\"Id\":\"D1\"}"));
            await _bsos.TransactionalUploadAsync(transactionId, Lines<Product>(2, "{\"Id\":\"P1\"}"));
            await _bsos.TransactionalUploadAsync(transactionId, Lines<User>(2, "{\"Id\":\"U1\"}"));
            await _bsos.CommitDataTransactionAsync(transactionId);

            var data = _server.State.MasterData;
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, data.Barcodes.Select(b => b.Code));
            Assert.Equal("D1", Assert.Single(data.Departments).Id);
            Assert.Equal("P1", Assert.Single(data.Products).Id);
            Assert.Equal("U1", Assert.Single(data.Users).Id);
            // Traced: the barcodes make pages of 2, 2 and 1, then departments, products and users
            // add one page of 1 each, giving 2, 2, 1, 1, 1, 1 in upload order.
            Assert.Equal(new[] { 2, 2, 1, 1, 1, 1 }, data.PageSizes);
        }

        [Fact]
        public async Task Replenishment_FetchDownloadAllPagesAndAcknowledge()
        {
            var transaction = await _bsos.GetReplenishmentTransactionAsync();

            // The expected values come from the replenishment data the fixture's server was loaded
            // with.
            Assert.Equal(("repl-test", "device-9", "SN-9", "store-3"),
                (transaction.Id, transaction.DeviceId, transaction.SerialNumber, transaction.Attribute));

            var lines = await _bsos.DownloadReplenishmentLinesAsync(new DownloadReplenishmentRequest
            {
                TransactionId = transaction.Id,
                HandlerId = transaction.BlockedByHandlerId
            });
            // Expects B0 up to the last line in order, so the download must follow the page
            // cursors until the last page and lose or repeat no line.
            Assert.Equal(Enumerable.Range(0, ServerFixture.ReplenishmentLineCount).Select(i => $"B{i}"), lines.Select(l => l.Barcode));

            await _bsos.AcknowledgeReplenishmentTransactionAsync(transaction);
            // Once the transaction is acknowledged, nothing is left waiting and the fetch gives
            // null.
            Assert.Null(await _bsos.GetReplenishmentTransactionAsync());
        }

        [Fact]
        public void QrImages_AreJpegs()
        {
            var generator = new QRBarcodeImageGenerator();

            AssertJpeg(generator.Generate("data"));
            // A blank 8×8 bitmap serves as the logo; the using declaration disposes it when the
            // method ends.
            using var logo = new System.Drawing.Bitmap(8, 8);
            AssertJpeg(generator.GenerateWithLogo("data", logo));
        }
    }
}
