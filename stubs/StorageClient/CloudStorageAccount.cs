// Replacement for the old Windows Azure storage client library (Microsoft.WindowsAzure namespace part):
// the account and its credentials, with only the members this project calls. The work is handed on
// to WindowsAzure.Storage 9.3.3.
using System;
using System.Configuration;
using Microsoft.WindowsAzure.StorageClient;

namespace Microsoft.WindowsAzure
{
    /// <summary>
    /// A storage account name with its key.
    /// </summary>
    public class StorageCredentialsAccountAndKey
    {
        internal Storage.Auth.StorageCredentials Credentials { get; private set; }

        public StorageCredentialsAccountAndKey(string accountName, byte[] key)
        {
            Credentials = new Storage.Auth.StorageCredentials(accountName, key);
        }
    }

    /// <summary>
    /// A storage account and its blob, queue and table endpoints. The appSettings key
    /// StorageEndpoint chooses them: absent or empty gives the real
    /// {scheme}://{account}.blob|queue|table.core.windows.net; set (e.g. "http://127.0.0.1") gives
    /// Azurite's path-style {value}:10000|10001|10002/{account}, whatever useHttps says.
    /// </summary>
    public class CloudStorageAccount
    {
        private Storage.CloudStorageAccount _account = null;

        public CloudStorageAccount(StorageCredentialsAccountAndKey credentials, bool useHttps)
        {
            string endpoint = ConfigurationManager.AppSettings["StorageEndpoint"];

            if (string.IsNullOrEmpty(endpoint))
            {
                _account = new Storage.CloudStorageAccount(credentials.Credentials, useHttps);
            }
            else
            {
                string account = "/" + credentials.Credentials.AccountName;
                endpoint = endpoint.TrimEnd('/');
                _account = new Storage.CloudStorageAccount(credentials.Credentials,
                                new Uri(endpoint + ":10000" + account),
                                new Uri(endpoint + ":10001" + account),
                                new Uri(endpoint + ":10002" + account),
                                null);
            }
        }

        public CloudBlobClient CreateCloudBlobClient()
        {
            return new CloudBlobClient(_account.CreateCloudBlobClient());
        }

        public CloudTableClient CreateCloudTableClient()
        {
            return new CloudTableClient(_account.CreateCloudTableClient());
        }

        public CloudQueueClient CreateCloudQueueClient()
        {
            return new CloudQueueClient(_account.CreateCloudQueueClient());
        }
    }
}
