// The one short example: runs every job of the library against the servers at the base address given.
using System;
using System.IO;
using System.Threading.Tasks;
using Daldetro.Bsos.Api.Client;
using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;

var baseAddress = args.Length > 0 ? args[0].TrimEnd('/') : "http://127.0.0.1:5080";
var config = new ApiConfig
{
    GaltelixAuthApiUri = baseAddress + "/auth",
    GaltelixAccessApiUri = baseAddress + "/access",
    BsosApiUri = baseAddress + "/bsos",
    RequireHttps = false
};
var auth = new AuthApiClient(config);
// The access and BSOS clients are both given the same auth client.
var access = new AccessApiClient(config, auth);
var bsos = new BsosApiClient(config, auth);

var token = await auth.AuthenticateAsync();
Console.WriteLine($"1. Authenticated: token of {token.Length} characters");

var link = await access.LinkDeviceAsync();
// A failed link comes back as Success false with a reason rather than as an exception, and the
// program then exits with code 1.
if (!link.Success)
{
    Console.WriteLine($"2. Linking failed: {link.ReasonForFailure}");
    return 1;
}
// The QR image arrives as base64 text and is written, decoded, to device-qr.jpg in the working
// directory.
File.WriteAllBytes("device-qr.jpg", Convert.FromBase64String(link.QrCodeImageAsBase64));
Console.WriteLine($"2. Linked device {link.DeviceId}, expires {link.ExpiredAt:u}, QR code written to device-qr.jpg");

Console.WriteLine($"3. Devices: {string.Join(", ", (await bsos.GetDevicesAsync()).ConvertAll(d => d.Id))}");

var updated = await bsos.UpdateDeviceAsync(new UpdateDeviceRequest { Id = link.DeviceId, Status = "Active" });
Console.WriteLine($"4. Status updated: {updated}; read back: {(await bsos.GetByIdAsync(link.DeviceId)).Status}");

// All four uploads carry this one transaction id and must come between the start and the commit.
var transactionId = await bsos.StartDataTransactionAsync();
await Upload<Barcode>("barcodes.jsonl");
await Upload<Department>("departments.jsonl");
await Upload<Product>("products.jsonl");
await Upload<User>("users.jsonl");
await bsos.CommitDataTransactionAsync(transactionId);
Console.WriteLine($"5. Uploaded and committed master data in transaction {transactionId}");

var replenishment = await bsos.GetReplenishmentTransactionAsync();
// Null means that no replenishment transaction is waiting.
if (replenishment == null)
{
    Console.WriteLine("6. No replenishment transaction waits");
}
else
{
    // The handler id taken from the fetched transaction has to be passed back, or the download is
    // refused.
    var lines = await bsos.DownloadReplenishmentLinesAsync(new DownloadReplenishmentRequest
    {
        TransactionId = replenishment.Id,
        HandlerId = replenishment.BlockedByHandlerId
    });
    await bsos.AcknowledgeReplenishmentTransactionAsync(replenishment);
    Console.WriteLine($"6. Downloaded {lines.Count} lines of replenishment {replenishment.Id} for device {replenishment.DeviceId} and acknowledged it");
}

// The device is removed on the BSOS side and its client on the access side, so the read-back
// prints "null".
await bsos.UnlinkDeviceAsync(link.DeviceId);
await access.UnlinkDeviceAsync(link.DeviceId);
Console.WriteLine($"7. Unlinked device {link.DeviceId}; read back: {(await bsos.GetByIdAsync(link.DeviceId))?.Id ?? "null"}");
return 0;

// Files are read from the program's folder, not the working directory, and are sent in pages of
// two rows.
Task Upload<T>(string file) where T : class =>
    bsos.TransactionalUploadAsync(transactionId,
        TransactionalUploadRequest<T>.CreateInstance(File.OpenRead(Path.Combine(AppContext.BaseDirectory, file)), 2));
