/*
 * Contract for sending one typed batch of upload data to the service.
 */
using Daldetro.Bsos.Contracts.Requests;
using System.Threading.Tasks;

namespace Daldetro.Bsos.Api.Client.Api.Bsos
{
    public interface IUploadProvider<T> where T:class
    {
        Task Upload(UploadRequest<T> request);
    }
}
