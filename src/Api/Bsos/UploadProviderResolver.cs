/*
 * Picks and builds a new upload provider for the data type T around the given client on every
 * call.
 */
using Daldetro.Bsos.Contracts;
using System;

namespace Daldetro.Bsos.Api.Client.Api.Bsos
{
    public static class UploadProviderResolver
    {
        public static IUploadProvider<T> Resolve<T>(IBsosApi client) where T : class
        {
            // Types are compared exactly, so a subclass of one of these types falls through to the
            // exception; each cast holds because T then equals the provider's type.
            if (typeof(T) == typeof(Barcode))
                return (IUploadProvider<T>)new UploadBarcodeProvider(client);
            if (typeof(T) == typeof(Department))
                return (IUploadProvider<T>)new UploadDepartmentProvider(client);
            if (typeof(T) == typeof(Product))
                return (IUploadProvider<T>)new UploadProductProvider(client);
            if (typeof(T) == typeof(User))
                return (IUploadProvider<T>)new UploadUserProvider(client);

            throw new ArgumentException($"Invalid request data type: {typeof(T)}");
        }
    }
}
