using System;
using System.Collections.Generic;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;
using EasyAzure.Core;

namespace EasyAzure.WindowsAzure
{
    /// <summary>
    /// Each operation builds a fresh blob client from the account set up in the constructor, so
    /// instances hold no per-call state.
    /// </summary>
    public class WAStorageUtility
    {
        private string _storageAccountName = null;

        private string _storageAccountKey = null;

        private CloudStorageAccount _storageAccount = null;

        /// <summary>
        /// 取得 Windows Azure 儲存體帳戶 (可用於 Blob, Table, Queue)
        /// </summary>
        public CloudStorageAccount StorageAccount
        {
            get
            {
                return _storageAccount;
            }
        }

        /// <summary>
        /// WAStorageUtility 儲存體相關工具 (可用於 Blob, Table, Queue)
        /// </summary>
        /// <param name="StorageAccountName">儲存體名稱</param>
        /// <param name="StorageAccountKey">儲存體金鑰(Base64編碼)</param>
        public WAStorageUtility(string StorageAccountName, string StorageAccountKey)
        {
            _storageAccountName = StorageAccountName;
            _storageAccountKey = StorageAccountKey;
            // The key must be valid Base64 or FromBase64String throws FormatException here, before
            // any request is made. The true argument makes every client built from this account
            // use HTTPS.
            _storageAccount = new CloudStorageAccount(
                            new StorageCredentialsAccountAndKey(_storageAccountName, Convert.FromBase64String(_storageAccountKey)), true);
        }

        /// <summary>
        /// 建立 BLOB 容器
        /// </summary>
        /// <param name="BlobContainerName">BLOB 容器名稱。 有效的容器名稱必須為有效的 DNS 名稱，該名稱須符合以下的格式：1. 唯一性。 在帳戶內的容器之間都必須是唯一的。2. 字母開頭。 名稱必須由小寫英文字母或數字開始。3. 大小寫。 不支援大寫字母。4. 英數字元。 只能包含英數字元和連字號，第一個字元除外。5. 使用有效的 CNAME。 當容器後加上斜線專用於存取容器資源時，在 DNS 內的保留 \"\" 和 \"www\" CNAME 項目不會被採用。容器名稱的長度也有一些限制。 容器名稱最少 3 個字元，最多 63 個字元。 若要進一步了解容器名稱的命名，請參閱 http://go.microsoft.com/fwlink/?LinkID=98015。</param>
        public void CreateBlobContainer(string BlobContainerName)
        {
            CloudBlobClient blobStorage = _storageAccount.CreateCloudBlobClient();
            CloudBlobContainer container = new CloudBlobContainer(BlobContainerName, blobStorage);
            bool isSuccess = false;

            try
            {
                isSuccess = container.CreateIfNotExist();
            }
            catch (StorageException ex)
            {
                // Only StorageException is translated; other exceptions from the call propagate
                // unchanged.
                throw new WAException((int)ex.StatusCode
                            , ex.ExtendedErrorInformation.ErrorCode
                            , ex.ExtendedErrorInformation.ErrorMessage);
            }

            // CreateIfNotExist returns false when the container already exists, so calling this
            // for an existing name throws rather than succeeding silently.
            if (!isSuccess)
            {
                // Status code 0 and error code "-1" mark this as raised locally, not by the
                // service, so callers can tell it apart from a rethrown StorageException.
                throw new WAException(0
                                , "-1"
                                , "BLOB storage can't create storage account, the most reason is the container is exist.");
            }
        }

        /// <summary>
        /// 刪除 BLOB 容器
        /// </summary>
        /// <param name="BlobContainerName">BLOB 容器名稱。 有效的容器名稱必須為有效的 DNS 名稱，該名稱須符合以下的格式：1. 唯一性。 在帳戶內的容器之間都必須是唯一的。2. 字母開頭。 名稱必須由小寫英文字母或數字開始。3. 大小寫。 不支援大寫字母。4. 英數字元。 只能包含英數字元和連字號，第一個字元除外。5. 使用有效的 CNAME。 當容器後加上斜線專用於存取容器資源時，在 DNS 內的保留 \"\" 和 \"www\" CNAME 項目不會被採用。容器名稱的長度也有一些限制。 容器名稱最少 3 個字元，最多 63 個字元。 若要進一步了解容器名稱的命名，請參閱 http://go.microsoft.com/fwlink/?LinkID=98015。</param>
        public void DeleteBlobContainer(string BlobContainerName)
        {
            CloudBlobClient blobStorage = _storageAccount.CreateCloudBlobClient();
            CloudBlobContainer container = new CloudBlobContainer(BlobContainerName, blobStorage);

            try
            {
                // Delete does not check for existence first, so a missing container surfaces as a
                // WAException carrying the service's status and error code.
                container.Delete();
            }
            catch (StorageException ex)
            {
                throw new WAException((int)ex.StatusCode
                            , ex.ExtendedErrorInformation.ErrorCode
                            , ex.ExtendedErrorInformation.ErrorMessage);
            }
        }

        /// <summary>
        /// 刪除 BLOB 檔案
        /// </summary>
        /// <param name="BlobUri">BLOB 檔案的完整路徑</param>
        public void DeleteBlobFile(string BlobUri)
        {
            CloudBlobClient blobStorage = _storageAccount.CreateCloudBlobClient();
            // BlobUri is passed as the blob's address and resolved through this client, so a
            // relative path is taken against this account's blob endpoint.
            CloudBlob blob = new CloudBlob(BlobUri, blobStorage);

            try
            {
                blob.Delete();
            }
            catch (StorageException ex)
            {
                throw new WAException((int)ex.StatusCode
                            , ex.ExtendedErrorInformation.ErrorCode
                            , ex.ExtendedErrorInformation.ErrorMessage);
            }
        }
    }
}
