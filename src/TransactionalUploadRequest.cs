/*
 * Buffers entities for one page of a transactional upload. Add appends an entity to Data and
 * counts it. IsPageFull becomes true once the count since the last Reset reaches UploadPageSize,
 * so with a size of 500 it turns true on the 500th Add. Reset empties the buffer for the next
 * page. DataStream is set only through CreateInstance.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Daldetro.Bsos.Api.Client
{
    public class TransactionalUploadRequest<T> where T : class
    {
        internal Stream DataStream;
        public readonly int UploadPageSize;
        private int _counter;

        public static TransactionalUploadRequest<T> CreateInstance(Stream stream, int uploadPageSize)
        {
            return new TransactionalUploadRequest<T>(uploadPageSize) { DataStream = stream };
        }

        public List<T> Data { get; } = new List<T>();

        private TransactionalUploadRequest(int uploadPageSize)
        {
            UploadPageSize = uploadPageSize;
        }

        public void Add(T entity)
        {
            Data.Add(entity);

            AddOne();
        }

        public bool IsPageFull()
        {
            return _counter >= UploadPageSize;
        }

        public bool HasData()
        {
            return Data.Any();
        }

        private void AddOne()
        {
            _counter++;
        }

        public void Reset()
        {
            Data.Clear();
            _counter = 0;
        }
    }
}
