/*
 * Runs a StandIn server in-process for xUnit tests. InitializeAsync writes a JSON replenishment
 * file, starts the app on an OS-chosen loopback port, and then exposes the server's base address
 * and its StandInState service. Config derives the three API URIs from that address. DisposeAsync
 * stops the server before it deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using StandInServer;
using Xunit;

namespace Daldetro.Bsos.Api.Client.Tests
{
    /// <summary>
    /// Starts the stand-in server on a free loopback port, with a replenishment file of its own
    /// that holds one transaction of 1201 lines.
    /// </summary>
    public class ServerFixture : IAsyncLifetime
    {
        public const int ReplenishmentLineCount = 1201;

        /// <summary>
        /// GetTempFileName creates an empty file at once. InitializeAsync overwrites that file and
        /// DisposeAsync deletes it.
        /// </summary>
        private readonly string _replenishmentFile = Path.GetTempFileName();
        private WebApplication _server;

        public StandInState State { get; private set; }
        public string BaseAddress { get; private set; }

        /// <summary>
        /// A new ApiConfig is built on each read from BaseAddress, so it is only usable after
        /// InitializeAsync. HTTPS is not required because the server listens on plain http.
        /// </summary>
        public ApiConfig Config => new ApiConfig
        {
            GaltelixAuthApiUri = BaseAddress + "/auth",
            GaltelixAccessApiUri = BaseAddress + "/access",
            BsosApiUri = BaseAddress + "/bsos",
            RequireHttps = false
        };

        public async Task InitializeAsync()
        {
            File.WriteAllText(_replenishmentFile, JsonSerializer.Serialize(new[]
            {
                new
                {
                    Id = "repl-test",
                    Device = new { Id = "device-9", SerialNumber = "SN-9", Attribute = "store-3" },
                    Lines = Enumerable.Range(0, ReplenishmentLineCount).Select(i => new { Barcode = $"B{i}", Quantity = i })
                }
            }));

            // Port 0 lets the OS pick a free port, so the actual address is only known after
            // StartAsync.
            _server = StandIn.Build(new[] { "--urls", "http://127.0.0.1:0", "--ReplenishmentFile", _replenishmentFile });
            await _server.StartAsync();
            BaseAddress = _server.Urls.First();
            State = _server.Services.GetRequiredService<StandInState>();
        }

        public async Task DisposeAsync()
        {
            await _server.StopAsync();
            File.Delete(_replenishmentFile);
        }
    }

    /// <summary>
    /// Test classes marked [Collection("server")] share a single ServerFixture and therefore a
    /// single running server.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
