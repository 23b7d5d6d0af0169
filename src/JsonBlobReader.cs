/*
 * Reads line-delimited JSON one object at a time. Each Read call deserializes the next line into
 * Current as T and returns true. At the end of the stream, Read sets Current to null and returns
 * false.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace Daldetro.Bsos.Api.Client
{
    public class JsonBlobReader<T> : IDisposable where T : class
    {
        private readonly Stream _fileStream;
        private readonly StreamReader _reader;

        public JsonBlobReader(Stream stream)
        {
            _fileStream = stream;
            _reader = new StreamReader(_fileStream);
        }

        /// <summary>
        /// Also disposes the passed stream, so the caller must not use that stream after this
        /// reader is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _reader?.Dispose();
                _fileStream?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool Read()
        {
            if (_reader.EndOfStream)
            {
                Current = default(T);
                return false;
            }

            var json = _reader.ReadLine();
            Current = JsonConvert.DeserializeObject<T>(json);
            return true;
        }

        public T Current { get; set; }
    }
}
