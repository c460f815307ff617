using System;
using System.IO;
using System.Linq;
using System.Text;
using EasyAzure.Core;
using EasyAzure.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;
using Xunit;

namespace Tests
{
    /// <summary>
    /// WAStorageUtility (BLOB containers and blob delete) against Azurite, which test.sh
    /// starts with the accounts of stubs/storage-accounts.txt; App.config's StorageEndpoint points
    /// the storage client at it. Azurite keeps its state across tests, so each test works on a
    /// container of its own.
    /// </summary>
    public class StorageTests
    {
        readonly WAStorageUtility _storage = new WAStorageUtility("lazystore", AccountKey("lazystore"));

        internal static string AccountKey(string Name)
        {
            string accounts = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "storage-accounts.txt"))
                .Single(l => !l.StartsWith("#"));
            return accounts.Split(';').Select(a => a.Split(new[] { ':' }, 2)).Single(a => a[0] == Name)[1];
        }

        static string NewName()
        {
            return "blobs" + Guid.NewGuid().ToString("N");
        }

        bool Listed(string Name)
        {
            return _storage.StorageAccount.CreateCloudBlobClient().ListContainers().Any(c => c.Name == Name);
        }

        [Fact]
        public void CreateBlobContainer_IsListed()
        {
            string name = NewName();
            _storage.CreateBlobContainer(name);
            Assert.True(Listed(name));
        }

        [Fact]
        public void DeleteBlobContainer_RemovesIt()
        {
            string name = NewName();
            _storage.CreateBlobContainer(name);
            _storage.DeleteBlobContainer(name);
            Assert.False(Listed(name));
        }

        [Fact]
        public void DeleteBlobFile_DeletesTheUploadedBlob()
        {
            string name = NewName();
            _storage.CreateBlobContainer(name);
            CloudBlobContainer container = _storage.StorageAccount.CreateCloudBlobClient().GetContainerReference(name);
            container.GetBlockBlobReference("deploy package.cspkg").UploadByteArray(Encoding.UTF8.GetBytes("package"));
            container.GetBlockBlobReference("kept.cscfg").UploadByteArray(Encoding.UTF8.GetBytes("<x/>"));

            // As the console does: the listed blob's absolute URI.
            CloudBlob blob = container.ListBlobs().OfType<CloudBlob>().Single(b => b.Uri.AbsolutePath.EndsWith(".cspkg"));
            _storage.DeleteBlobFile(blob.Uri.AbsoluteUri);

            Assert.Equal(new[] { "kept.cscfg" }, container.ListBlobs().Select(b => Path.GetFileName(b.Uri.AbsolutePath)));
        }

        [Fact]
        public void CreateBlobContainer_Existing_ThrowsLocalError()
        {
            string name = NewName();
            _storage.CreateBlobContainer(name);
            WAException ex = Assert.Throws<WAException>(() => _storage.CreateBlobContainer(name));
            Assert.Equal(0, ex.HttpStatusCode);
            Assert.Equal("-1", ex.Code);
        }

        [Fact]
        public void DeleteBlobContainer_Missing_ThrowsServiceError()
        {
            WAException ex = Assert.Throws<WAException>(() => _storage.DeleteBlobContainer(NewName()));
            Assert.Equal(404, ex.HttpStatusCode);
            Assert.Equal("ContainerNotFound", ex.Code);
        }
    }
}
