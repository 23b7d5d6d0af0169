/*
 * Checks the client library's failure paths against the shared test server: missing or refused
 * credentials, unknown devices and transactions, a missing handler id, and blank QR data. The
 * tests pin down the different shapes these failures take. Authentication, unlinking and uploads
 * throw typed exceptions, linking returns Success false with a reason, and the device calls return
 * null or false. A small credentials provider feeds fixed credentials into an auth client, so
 * authentication can be made to fail on purpose.
 */
using System;
using System.Threading.Tasks;
using Daldetro.Bsos.Api.Client.Credentials;
using Daldetro.Bsos.Api.Client.Exceptions;
using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Api.Client.QR;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Xunit;

namespace Daldetro.Bsos.Api.Client.Tests
{
    /// <summary>
    /// Joining the xUnit collection named server means these tests don't run in parallel with
    /// JobTests, which shares that collection.
    /// </summary>
    [Collection("server")]
    public class ErrorPathTests
    {
        private readonly ServerFixture _server;
        /// <summary>
        /// This client uses the default credentials, which must authenticate. That way the device
        /// and upload tests get past the token and reach the server's own refusals.
        /// </summary>
        private readonly BsosApiClient _bsos;

        public ErrorPathTests(ServerFixture server)
        {
            _server = server;
            _bsos = new BsosApiClient(server.Config, new AuthApiClient(server.Config));
        }

        /// <summary>
        /// Hands the auth client exactly the credentials it was built with, null included.
        /// </summary>
        private class FixedCredentials : ICredentialsProvider
        {
            private readonly AuthCredentials _credentials;
            public FixedCredentials(AuthCredentials credentials) => _credentials = credentials;
            public AuthCredentials GetCredentials() => _credentials;
        }

        /// <summary>
        /// Uses a known-looking client id with a wrong secret, so the token endpoint answers 401.
        /// Any request made through this auth client therefore fails to authenticate.
        /// </summary>
        private AuthApiClient WrongSecretAuth() => new AuthApiClient(_server.Config,
            new FixedCredentials(new AuthCredentials { ClientId = "daldetro-backoffice", ClientSecret = "wrong" }));

        [Fact]
        public async Task Auth_NoCredentialsOrWrongSecretThrow()
        {
            // With no credentials at all the client throws its credentials-not-found exception. A
            // wrong secret instead throws the authorization exception, whose message carries the
            // HTTP status.
            await Assert.ThrowsAsync<BsosApiCredentialsNotFoundException>(
                () => new AuthApiClient(_server.Config, new FixedCredentials(null)).AuthenticateAsync());

            var refused = await Assert.ThrowsAsync<BsosApiAuthorizationException>(() => WrongSecretAuth().AuthenticateAsync());
            Assert.Contains("HTTP status: 401", refused.Message);
        }

        [Fact]
        public async Task Access_RefusedLinkFailsAndUnknownUnlinkThrows()
        {
            // Linking does not throw when authentication is refused: the result reports the
            // failure, and its reason names the 401.
            var link = await new AccessApiClient(_server.Config, WrongSecretAuth()).LinkDeviceAsync();
            Assert.False(link.Success);
            Assert.Contains("401", link.ReasonForFailure);

            var access = new AccessApiClient(_server.Config, new AuthApiClient(_server.Config));
            // Unlinking a client id that the server does not know throws.
            await Assert.ThrowsAsync<AccessApiUnlinkDeviceFailedException>(() => access.UnlinkDeviceAsync("unknown"));
        }

        [Fact]
        public async Task Devices_UnknownIdGivesNullAndFalse()
        {
            // Unknown ids give null and false rather than exceptions.
            Assert.Null(await _bsos.GetByIdAsync("unknown"));
            Assert.False(await _bsos.UpdateDeviceAsync(new UpdateDeviceRequest { Id = "unknown", Status = "Active" }));
        }

        [Fact]
        public async Task Upload_UnknownTransactionThrowsWithServerReason()
        {
            // The stream holds the single line "{}", one empty user at page size 1. Because the
            // transaction id is unknown, the server refuses the page and its text shows up in the
            // exception message.
            var upload = await Assert.ThrowsAsync<BsosApiResponseException>(() => _bsos.TransactionalUploadAsync("unknown",
                TransactionalUploadRequest<User>.CreateInstance(new System.IO.MemoryStream(new byte[] { (byte)'{', (byte)'}' }), 1)));
            Assert.Contains("Unknown data transaction", upload.Message);

            // A commit of an unknown id is refused in the same way.
            var commit = await Assert.ThrowsAsync<BsosApiResponseException>(() => _bsos.CommitDataTransactionAsync("unknown"));
            Assert.Contains("Unknown data transaction", commit.Message);
        }

        [Fact]
        public async Task Replenishment_DownloadWithoutHandlerThrowsBeforeAnyCall()
        {
            // Any request through this client would fail with an authorization exception. Getting
            // an ArgumentException instead shows the missing HandlerId is caught before any call
            // goes out.
            var bsos = new BsosApiClient(_server.Config, WrongSecretAuth());

            var error = await Assert.ThrowsAsync<ArgumentException>(() =>
                bsos.DownloadReplenishmentLinesAsync(new DownloadReplenishmentRequest { TransactionId = "repl-test" }));
            // ParamName is the property's name, so the caller can tell which field was missing.
            Assert.Equal(nameof(DownloadReplenishmentRequest.HandlerId), error.ParamName);
        }

        [Fact]
        public void Qr_BlankDataThrows()
        {
            // Whitespace-only and empty data are both rejected with ArgumentNullException, by both
            // generator methods.
            Assert.Throws<ArgumentNullException>(() => new QRBarcodeImageGenerator().Generate(" "));
            Assert.Throws<ArgumentNullException>(() => new QRBarcodeImageGenerator().GenerateWithDaldetroLogo(""));
        }
    }
}
