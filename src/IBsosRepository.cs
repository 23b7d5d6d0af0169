/*
 * Declares the asynchronous device and replenishment operations a client exposes, extending the
 * inherited authentication contract so each remote call returns an awaitable task.
 */
using Daldetro.Bsos.Api.Client.Models;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client
{
	public interface IBsosRepository : IAuthApiClient
	{
		Task<List<Device>> GetDevicesAsync();
		Task<Device> GetDeviceByIdAsync(string id);
		Task<LinkDeviceResponse> LinkDeviceAsync();
		Task UnlinkDeviceAsync(string id);
		Task<bool> UpdateDeviceAsync(UpdateDeviceRequest request);
		Task<string> UploadDataTransactionalAsync(UploadDataRequest uploadDataRequest);
		/// <summary>
		/// Returns the transaction type that AcknowledgeReplenishmentTransactionAsync later takes
		/// back.
		/// </summary>
		Task<DownloadReplenishmentTransaction> GetReplenishmentTransactionForDownloadAsync();
		Task<List<ReplenishmentLine>> DownloadReplenishmentLinesAsync(DownloadReplenishmentRequest downloadRequest);
		Task AcknowledgeReplenishmentTransactionAsync(DownloadReplenishmentTransaction transaction);
	}
}
