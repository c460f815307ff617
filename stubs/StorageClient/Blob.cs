// Replacement for the old Windows Azure storage client library: BLOB client, containers,
// directories and blobs, with only the members this project calls. The work is handed on to
// WindowsAzure.Storage 9.3.3; each listing walks all segments.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.WindowsAzure.StorageClient
{
    /// <summary>
    /// Wraps WindowsAzure.Storage client, container, directory and blob objects in same-named
    /// classes of the old namespace, and passes each service request through StorageException.Call.
    /// Listings gather their results into lists, turning each directory and blob into its wrapper
    /// and leaving out items of other kinds. CloudBlockBlob reaches its upload method by casting
    /// the Blob property it inherits from CloudBlob.
    /// </summary>
    public class CloudBlobClient
    {
        internal Storage.Blob.CloudBlobClient Client { get; private set; }

        internal CloudBlobClient(Storage.Blob.CloudBlobClient client)
        {
            Client = client;
        }

        public IEnumerable<CloudBlobContainer> ListContainers()
        {
            List<CloudBlobContainer> containers = new List<CloudBlobContainer>();
            Storage.Blob.BlobContinuationToken token = null;

            do
            {
                Storage.Blob.ContainerResultSegment segment = StorageException.Call(() => Client.ListContainersSegmented(token));
                foreach (Storage.Blob.CloudBlobContainer container in segment.Results)
                    containers.Add(new CloudBlobContainer(container));
                token = segment.ContinuationToken;
            }
            while (token != null);

            return containers;
        }

        public CloudBlobContainer GetContainerReference(string containerName)
        {
            return new CloudBlobContainer(containerName, this);
        }

        /// <summary>
        /// Lists every item that listSegment gives, segment by segment, as this library's items.
        /// </summary>
        internal static IEnumerable<IListBlobItem> ListBlobs(Func<Storage.Blob.BlobContinuationToken, Storage.Blob.BlobResultSegment> listSegment)
        {
            List<IListBlobItem> items = new List<IListBlobItem>();
            Storage.Blob.BlobContinuationToken token = null;

            do
            {
                Storage.Blob.BlobResultSegment segment = StorageException.Call(() => listSegment(token));
                foreach (Storage.Blob.IListBlobItem item in segment.Results)
                {
                    if (item is Storage.Blob.CloudBlobDirectory)
                        items.Add(new CloudBlobDirectory(item as Storage.Blob.CloudBlobDirectory));
                    else if (item is Storage.Blob.CloudBlob)
                        items.Add(new CloudBlob(item as Storage.Blob.CloudBlob));
                }
                token = segment.ContinuationToken;
            }
            while (token != null);

            return items;
        }
    }

    public class BlobRequestOptions
    {
        /// <summary>
        /// True lists every blob of the container, with no directories.
        /// </summary>
        public bool UseFlatBlobListing { get; set; }
    }

    public interface IListBlobItem
    {
        Uri Uri { get; }
    }

    public class CloudBlobContainer
    {
        private Storage.Blob.CloudBlobContainer _container = null;

        public CloudBlobContainer(string containerName, CloudBlobClient serviceClient)
        {
            _container = serviceClient.Client.GetContainerReference(containerName);
        }

        internal CloudBlobContainer(Storage.Blob.CloudBlobContainer container)
        {
            _container = container;
        }

        public string Name
        {
            get
            {
                return _container.Name;
            }
        }

        /// <summary>
        /// Creates the container; false when it already exists.
        /// </summary>
        public bool CreateIfNotExist()
        {
            return StorageException.Call(() => _container.CreateIfNotExists());
        }

        public void Delete()
        {
            StorageException.Call(() => _container.Delete());
        }

        public IEnumerable<IListBlobItem> ListBlobs()
        {
            return ListBlobs(new BlobRequestOptions());
        }

        public IEnumerable<IListBlobItem> ListBlobs(BlobRequestOptions options)
        {
            return CloudBlobClient.ListBlobs(token => _container.ListBlobsSegmented(null, options.UseFlatBlobListing,
                            Storage.Blob.BlobListingDetails.None, null, token, null, null));
        }

        public CloudBlockBlob GetBlockBlobReference(string blobName)
        {
            return new CloudBlockBlob(_container.GetBlockBlobReference(blobName));
        }
    }

    public class CloudBlobDirectory : IListBlobItem
    {
        private Storage.Blob.CloudBlobDirectory _directory = null;

        internal CloudBlobDirectory(Storage.Blob.CloudBlobDirectory directory)
        {
            _directory = directory;
        }

        public Uri Uri
        {
            get
            {
                return _directory.Uri;
            }
        }

        /// <summary>
        /// The blobs and directories just under this directory.
        /// </summary>
        public IEnumerable<IListBlobItem> ListBlobs()
        {
            return CloudBlobClient.ListBlobs(token => _directory.ListBlobsSegmented(false,
                            Storage.Blob.BlobListingDetails.None, null, token, null, null));
        }
    }

    public class CloudBlob : IListBlobItem
    {
        internal Storage.Blob.CloudBlob Blob { get; private set; }

        /// <summary>
        /// A blob by its absolute http(s) URI, or by a path ("container/blob") taken against the
        /// client's blob endpoint.
        /// </summary>
        public CloudBlob(string blobAddress, CloudBlobClient serviceClient)
        {
            Uri uri;

            // Mono takes "/container/blob" for an absolute file URI, hence the scheme check.
            if (!Uri.TryCreate(blobAddress, UriKind.Absolute, out uri)
                || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                uri = new Uri(serviceClient.Client.BaseUri.AbsoluteUri.TrimEnd('/') + "/" + blobAddress.TrimStart('/'));

            Blob = new Storage.Blob.CloudBlob(uri, serviceClient.Client);
        }

        internal CloudBlob(Storage.Blob.CloudBlob blob)
        {
            Blob = blob;
        }

        public Uri Uri
        {
            get
            {
                return Blob.Uri;
            }
        }

        public void Delete()
        {
            StorageException.Call(() => Blob.Delete());
        }

        public byte[] DownloadByteArray()
        {
            using (MemoryStream content = new MemoryStream())
            {
                StorageException.Call(() => Blob.DownloadToStream(content));
                return content.ToArray();
            }
        }
    }

    public class CloudBlockBlob : CloudBlob
    {
        internal CloudBlockBlob(Storage.Blob.CloudBlockBlob blob)
            : base(blob)
        {
        }

        public void UploadByteArray(byte[] content)
        {
            StorageException.Call(() => (Blob as Storage.Blob.CloudBlockBlob).UploadFromByteArray(content, 0, content.Length));
        }
    }
}
