// Stand-in of the BSOS server: devices, master-data upload and replenishment download, under /bsos.
using System;
using System.Collections.Generic;
using System.Linq;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Daldetro.Bsos.Contracts.Responses;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;

namespace StandInServer
{
    public static class BsosRoutes
    {
        public static void Map(WebApplication app, StandInState state)
        {
            var bsos = app.MapGroup("/bsos");

            bsos.MapGet("/devices", () => Results.Json(state.Devices.Values.ToList()));

            bsos.MapGet("/devices/{id}", (string id) =>
                state.Devices.TryGetValue(id, out var device) ? Results.Json(device) : Results.NotFound());

            bsos.MapPut("/devices", (UpdateDeviceRequest request) =>
            {
                if (request.Id == null || !state.Devices.TryGetValue(request.Id, out var device))
                    return Results.NotFound();

                device.Status = request.Status;
                return Results.Ok();
            });

            bsos.MapDelete("/devices", (string id) =>
                state.Devices.TryRemove(id, out _) ? Results.Ok() : Results.NotFound());

            MapUpload(app, bsos, state);
            MapReplenishments(bsos, state);
        }

        private static void MapUpload(WebApplication app, RouteGroupBuilder bsos, StandInState state)
        {
            bsos.MapGet("/data/transactions/start", () =>
            {
                var transaction = new DataTransaction { Id = Guid.NewGuid().ToString() };
                state.DataTransactions[transaction.Id] = new MasterData();
                return Results.Json(transaction);
            });

            bsos.MapPost("/data/barcodes/", (UploadRequest<Barcode> request) => AddRows(state, request, data => data.Barcodes));
            bsos.MapPost("/data/departments/", (UploadRequest<Department> request) => AddRows(state, request, data => data.Departments));
            bsos.MapPost("/data/products/", (UploadRequest<Product> request) => AddRows(state, request, data => data.Products));
            bsos.MapPost("/data/users/", (UploadRequest<User> request) => AddRows(state, request, data => data.Users));

            bsos.MapPost("/data/transactions/commit", (string transactionId) =>
            {
                if (!TryGetOpenTransaction(state, transactionId, out var data, out var refusal))
                    return refusal;

                data.Committed = true;
                state.MasterData = data;
                app.Logger.LogInformation(
                    "Committed data transaction {Id}: {Barcodes} barcodes, {Departments} departments, {Products} products, {Users} users",
                    transactionId, data.Barcodes.Count, data.Departments.Count, data.Products.Count, data.Users.Count);
                return Results.Ok();
            });
        }

        private static IResult AddRows<T>(StandInState state, UploadRequest<T> request, Func<MasterData, List<T>> rows)
        {
            if (!TryGetOpenTransaction(state, request.TransactionId, out var data, out var refusal))
                return refusal;

            var page = request.Data ?? new List<T>();
            lock (data)
            {
                rows(data).AddRange(page);
                data.PageSizes.Add(page.Count);
            }
            return Results.Ok();
        }

        private static bool TryGetOpenTransaction(StandInState state, string transactionId, out MasterData data, out IResult refusal)
        {
            refusal = null;
            if (transactionId == null || !state.DataTransactions.TryGetValue(transactionId, out data))
            {
                data = null;
                refusal = Results.Text($"Unknown data transaction: {transactionId}", statusCode: 400);
            }
            else if (data.Committed)
            {
                refusal = Results.Text($"Data transaction {transactionId} is already committed", statusCode: 400);
            }
            return refusal == null;
        }

        private static void MapReplenishments(RouteGroupBuilder bsos, StandInState state)
        {
            bsos.MapGet("/replenishments/transactions/committed", (HttpContext context) =>
            {
                lock (state.Replenishments)
                {
                    var waiting = state.Replenishments.FirstOrDefault(r => !r.Acknowledged);
                    if (waiting == null)
                        return Results.NotFound();

                    waiting.BlockedByHandlerId = StandIn.CallingClient(context);
                    return Results.Json(new ReplenishmentTransaction
                    {
                        Id = waiting.Id,
                        BlockedByHandlerId = waiting.BlockedByHandlerId,
                        Device = waiting.Device
                    });
                }
            });

            bsos.MapGet("/replenishments", (string transactionId, string handlerId, string pageCursor, int limit) =>
            {
                var transaction = FindBlocked(state, transactionId, handlerId);
                if (transaction == null)
                    return NotBlocked(transactionId, handlerId);
                if (limit <= 0 || !int.TryParse(string.IsNullOrEmpty(pageCursor) ? "0" : pageCursor, out var offset) || offset < 0)
                    return Results.Text("Invalid page cursor or limit", statusCode: 400);

                var next = offset + limit;
                return Results.Json(new DownloadResponse<ReplenishmentLine>
                {
                    Data = transaction.Lines.Skip(offset).Take(limit).ToList(),
                    NextPageCursor = next < transaction.Lines.Count ? next.ToString() : null
                });
            });

            bsos.MapPost("/replenishments/transactions/acknowledge", (ReplenishmentAcknowledgeRequest request) =>
            {
                var transaction = FindBlocked(state, request.TransactionId, request.HandlerId);
                if (transaction == null)
                    return NotBlocked(request.TransactionId, request.HandlerId);

                transaction.Acknowledged = true;
                return Results.Ok();
            });
        }

        /// <summary>The replenishment transaction of that id, when it is blocked by that handler; else null.</summary>
        private static StoredReplenishment FindBlocked(StandInState state, string transactionId, string handlerId)
        {
            var transaction = state.Replenishments.FirstOrDefault(r => r.Id == transactionId);
            return transaction?.BlockedByHandlerId != null && transaction.BlockedByHandlerId == handlerId ? transaction : null;
        }

        private static IResult NotBlocked(string transactionId, string handlerId) =>
            Results.Text($"No replenishment transaction {transactionId} blocked by handler {handlerId}", statusCode: 400);
    }
}
