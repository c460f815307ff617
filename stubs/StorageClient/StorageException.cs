// Replacement for the old Windows Azure storage client library: the storage error its callers catch,
// made from the WindowsAzure.Storage 9.3.3 exception.
using System;
using System.Net;

namespace Microsoft.WindowsAzure.StorageClient
{
    /// <summary>
    /// An error answered by the storage service (or met on the way to it).
    /// </summary>
    public class StorageException : Exception
    {
        /// <summary>
        /// The HTTP status of the answer, as 9.3.3 reports it.
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        /// The service's error code and message; never null.
        /// </summary>
        public StorageExtendedErrorInformation ExtendedErrorInformation { get; private set; }

        private StorageException(Storage.StorageException inner)
            : base(inner.Message, inner)
        {
            Storage.RequestResult result = inner.RequestInformation;
            Storage.StorageExtendedErrorInformation info = result == null ? null : result.ExtendedErrorInformation;

            StatusCode = (HttpStatusCode)(result == null ? 0 : result.HttpStatusCode);
            // Answers without a body (HEAD) carry the code only in the x-ms-error-code header.
            ExtendedErrorInformation = new StorageExtendedErrorInformation(
                                info != null ? info.ErrorCode : (result == null ? null : result.ErrorCode),
                                info != null ? info.ErrorMessage : inner.Message);
        }

        /// <summary>
        /// Runs a call to the service, turning a 9.3.3 StorageException into this one.
        /// </summary>
        internal static T Call<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (Storage.StorageException ex)
            {
                throw new StorageException(ex);
            }
        }

        internal static void Call(Action call)
        {
            Call(() => { call(); return true; });
        }
    }

    /// <summary>
    /// The error code and message of a storage error.
    /// </summary>
    public class StorageExtendedErrorInformation
    {
        public string ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; }

        internal StorageExtendedErrorInformation(string errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }
    }
}
