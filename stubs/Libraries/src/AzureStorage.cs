// Stand-in for WindowsAzure.Storage (not served by NuGet; its netstandard build lacks the synchronous blob calls):
// blob https://<account>.blob.core.windows.net/<container>/<path> is the file <root>/<account>/<container>/<path>,
// root = AZURE_STORAGE_ROOT, default <DEVICE_DATA_DIR>/azure; Last-Modified is the file's write time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.WindowsAzure.Storage.Auth
{
    public class StorageCredentials
    {
        // The key is not checked: the local folder serves any caller.
        public StorageCredentials(string accountName, string keyValue) => AccountName = accountName;
        public string AccountName { get; }
    }
}

namespace Microsoft.WindowsAzure.Storage
{
    using Microsoft.WindowsAzure.Storage.Auth;
    using Microsoft.WindowsAzure.Storage.Blob;

    public class OperationContext { }

    public class RequestResult
    {
        public int HttpStatusCode { get; set; }
    }

    public class StorageException : Exception
    {
        public StorageException(RequestResult res, string message, Exception inner) : base(message, inner) => RequestInformation = res;
        public RequestResult RequestInformation { get; }
    }

    public class CloudStorageAccount
    {
        readonly StorageCredentials _credentials;
        readonly bool _useHttps;

        public CloudStorageAccount(StorageCredentials storageCredentials, bool useHttps)
        {
            _credentials = storageCredentials;
            _useHttps = useHttps;
        }

        public CloudBlobClient CreateCloudBlobClient() => new CloudBlobClient(
            new Uri($"{(_useHttps ? "https" : "http")}://{_credentials.AccountName}.blob.core.windows.net/"), _credentials);
    }
}

namespace Microsoft.WindowsAzure.Storage.Blob
{
    using Microsoft.WindowsAzure.Storage.Auth;

    [Flags]
    public enum BlobListingDetails { Snapshots = 1, Metadata = 2, UncommittedBlobs = 4, Copy = 8 }

    public class BlobRequestOptions { }
    public class BlobContinuationToken { }

    public class BlobResultSegment
    {
        public IEnumerable<IListBlobItem> Results { get; internal set; }
        public BlobContinuationToken ContinuationToken { get; internal set; }
    }

    public interface IListBlobItem
    {
        Uri Uri { get; }
    }

    public class BlobProperties
    {
        public DateTimeOffset? LastModified { get; internal set; }
        public long Length { get; internal set; }
    }

    public interface ICloudBlob : IListBlobItem
    {
        BlobProperties Properties { get; }
        void FetchAttributes();
        void DownloadToStream(Stream target);
        void DownloadRangeToStream(Stream target, long? offset, long? length);
    }

    public class CloudBlobClient
    {
        static readonly string Root = StandIn.DeviceData.Folder("AZURE_STORAGE_ROOT", "azure");

        public CloudBlobClient(Uri baseUri, StorageCredentials credentials) { BaseUri = baseUri; Credentials = credentials; }
        public Uri BaseUri { get; }
        public StorageCredentials Credentials { get; }

        // The local file of a blob address: <root>/<account>/<container>/<path>.
        internal static string FileOf(Uri blobUri) => Path.Combine(Root, blobUri.Host.Split('.')[0],
            Uri.UnescapeDataString(blobUri.AbsolutePath).TrimStart('/').Replace('/', Path.DirectorySeparatorChar));

        // Flat listing of this account's blobs whose "<container>/<path>" starts with prefix, in one segment.
        public BlobResultSegment ListBlobsSegmented(string prefix, bool useFlatBlobListing, BlobListingDetails blobListingDetails,
            int? maxResults, BlobContinuationToken currentToken, BlobRequestOptions options, OperationContext operationContext)
        {
            var account = Path.Combine(Root, Credentials.AccountName);
            // useFlatBlobListing is ignored: every file under the account folder is listed at any
            // depth, whereas the service, given false, returns only the first level, with
            // directories as separate items.
            var names = Directory.Exists(account)
                ? Directory.EnumerateFiles(account, "*", SearchOption.AllDirectories)
                    .Select(f => Path.GetRelativePath(account, f).Replace(Path.DirectorySeparatorChar, '/'))
                    .Where(n => n.StartsWith(prefix ?? "", StringComparison.Ordinal)).OrderBy(n => n, StringComparer.Ordinal)
                : Enumerable.Empty<string>();
            // Unlike the service, which pages at most 5000 results and hands back a continuation
            // token, this stub ignores maxResults, currentToken and blobListingDetails and leaves
            // ContinuationToken null. Its listed blobs also carry empty Properties (Length 0,
            // LastModified null) until FetchAttributes, whereas real listings fill them.
            return new BlobResultSegment { Results = names.Select(n => (IListBlobItem)new CloudBlockBlob(new Uri(BaseUri, n))).ToList() };
        }

        // Throws a StorageException with status 404 when the blob does not exist, like the service.
        public ICloudBlob GetBlobReferenceFromServer(Uri blobUri)
        {
            // The stub always returns a block blob; the real call returns a page or append blob
            // when the stored blob is of that type.
            var blob = new CloudBlockBlob(blobUri);
            blob.FetchAttributes();
            return blob;
        }
    }

    public class CloudBlockBlob : ICloudBlob
    {
        public CloudBlockBlob(Uri blobAbsoluteUri) => Uri = blobAbsoluteUri;
        public Uri Uri { get; }
        public BlobProperties Properties { get; } = new BlobProperties();

        string LocalFile
        {
            get
            {
                var f = CloudBlobClient.FileOf(Uri);
                if (!File.Exists(f))
                    throw new StorageException(new RequestResult { HttpStatusCode = 404 }, "The specified blob does not exist.", null);
                return f;
            }
        }

        public void FetchAttributes()
        {
            var info = new FileInfo(LocalFile);
            Properties.Length = info.Length;
            Properties.LastModified = new DateTimeOffset(info.LastWriteTimeUtc);
        }

        public void DownloadToStream(Stream target)
        {
            using var source = File.OpenRead(LocalFile);
            source.CopyTo(target);
        }

        public void DownloadRangeToStream(Stream target, long? offset, long? length)
        {
            using var source = File.OpenRead(LocalFile);
            source.Position = offset ?? 0;
            var left = length ?? source.Length - source.Position;
            var buffer = new byte[81920];
            int n;
            while (left > 0 && (n = source.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0)
            {
                target.Write(buffer, 0, n);
                left -= n;
            }
        }
    }
}
