/*
 * Wraps Azure blob storage access for downloading and inspecting files, using credentials read
 * from the current login result's enrollment setup. Every public method builds a fresh blob client
 * through GetClient. GetBlobsInFolder pages through one user's folder. The lookup methods fetch a
 * blob reference from the server and read its properties. The DownloadBlob overloads write into
 * app local storage, either in one stream or in 1 MiB ranges with progress callbacks. They return
 * the caught exception instead of throwing it, delete the partial file on failure, and can log the
 * elapsed time.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Model.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;
using FileAccess = PCLStorage.FileAccess;

namespace Model.Se
{
    public class AzureWorker
    {
        /// <summary>
        /// Local storage root used to create, check and delete the downloaded files; the paths
        /// given to it are full paths built from Tool.DocumentsPath.
        /// </summary>
        private IFolder _folder;

        public string AzureCloudAccUrl { get; set; }

        public string AzureContainer { get; set; }


        public AzureWorker() 
        {
            _folder = FileSystem.Current.LocalStorage;

        }

        /// <summary>
        /// The account name and key come through a null-conditional chain, so a missing login
        /// result or storage account passes nulls to StorageCredentials; the true argument selects
        /// HTTPS endpoints.
        /// </summary>
        private static CloudBlobClient GetClient() {
            StorageCredentials storageCredentials = new Microsoft.WindowsAzure.Storage.Auth.StorageCredentials(
                    SOLRIFEN.Solrifen.LoginResult?.EnrollmentSetup?.StorageAccount?.Name,
                    SOLRIFEN.Solrifen.LoginResult?.EnrollmentSetup?.StorageAccount?.Key);

            CloudStorageAccount cloudStorageAccount = new Microsoft.WindowsAzure.Storage.CloudStorageAccount(
                                storageCredentials, true);

            var cloudClient = cloudStorageAccount.CreateCloudBlobClient();
            return cloudClient;
        }

        /// <summary>
        /// Returns every item under the prefix, including snapshots and uncommitted blobs, because
        /// of the listing detail flags; an empty folder yields an empty list. The trailing slash
        /// keeps user "ab" from matching blobs of user "abc".
        /// </summary>
        public async Task<List<IListBlobItem>> GetBlobsInFolder(string bundleId, string user) {
            var cloudClient = GetClient();

           
            BlobContinuationToken blobContinuationToken = null;
            var cloudBlobList = new List<IListBlobItem>();
            do
            {
                
                    // Flat listing of the folder data/<bundleId>/<user>/ (the layout of
                    // Util.GetAzureStorageFileUrl). Pages are followed until the continuation token
                    // is null.
                    var results = cloudClient.ListBlobsSegmented($"data/{bundleId}/{user}/", true, BlobListingDetails.Snapshots | BlobListingDetails.Metadata | BlobListingDetails.UncommittedBlobs | BlobListingDetails.Copy, null, blobContinuationToken, null, null);

                    if (results.Results.Any())
                    {
                        cloudBlobList.AddRange(results.Results);
                    }

                    blobContinuationToken = results.ContinuationToken;

            } while (blobContinuationToken != null);
            return cloudBlobList;
            
        }

        /// <summary>
        /// GetBlobReferenceFromServer makes a server request, and any exception it throws (missing
        /// blob, bad credentials, no network) is swallowed, so false covers both absence and
        /// failure.
        /// </summary>
        public async Task<bool> BlobExists(Uri path)
        {
            var cloudClient = GetClient();
            ICloudBlob blob = null;
            try {
                blob = cloudClient.GetBlobReferenceFromServer(path);
            }
            catch { }
            
            return blob != null;
        }

        /// <summary>
        /// Unlike BlobExists, a missing blob or failed request propagates as an exception to the
        /// caller.
        /// </summary>
        public async Task<BlobProperties> GetBlobProperties(Uri uriPath) {
            var cloudClient = GetClient();
            
            var cloudBlob = cloudClient.GetBlobReferenceFromServer(uriPath).Properties;
            return cloudBlob;
        }

        /// <summary>
        /// Converts the server's last-modified time to local time and returns DateTime.MinValue
        /// when none is set; Util.IsMinValue is true for that value.
        /// </summary>
        public async Task<DateTime> GetBlobInfo(Uri uriPath)
        {
            DateTimeOffset? lastModified = GetClient().GetBlobReferenceFromServer(uriPath).Properties.LastModified;
            return lastModified.HasValue ? lastModified.GetValueOrDefault().LocalDateTime : DateTime.MinValue;
        }

        /// <summary>
        /// Size in bytes as reported by the server; Util.SizeSuffix can turn it into text such as
        /// "1.5 KB".
        /// </summary>
        public async Task<Int64> GetBlobSizeInBytes(Uri uriPath)
        {
            return GetClient().GetBlobReferenceFromServer(uriPath).Properties.Length;
        }

        public async Task<Exception> DownloadBlob(IListBlobItem item, string destinationFolder = "Temp", bool saveLog = false) {
            var uri = item.Uri;
            // The local file name is the last URI segment in lower case, for example
            // ".../Report.PDF" saved as "Temp/report.pdf" under DocumentsPath, the folder created
            // if missing.
            destinationFolder = Path.Combine(Tool.GetFolder(destinationFolder), item.Uri.Segments.Last().ToLower());
            return await DownloadBlob(uri, destinationFolder, saveLog);
            
        }



        /// <summary>
        /// Downloads the whole blob with one DownloadToStream call into a file created with
        /// ReplaceExisting; returns null on success or the caught exception.
        /// </summary>
        public async Task<Exception> DownloadBlob(Uri sourceFileUri, string destinationFilePath, bool saveLog = false) {
            var stopwatch = new Stopwatch();
            if (saveLog) {
                stopwatch.Start();
            }
            Exception err = null;
            var fullDestinationFilePath = "";

            try
            {
                
                // A path that already contains Tool.DocumentsPath is used as the file path;
                // otherwise it is treated as a folder under DocumentsPath and the URI's last
                // segment is appended in its original case, e.g. "Temp" and ".../Report.PDF" give
                // DocumentsPath/Temp/Report.PDF.
                fullDestinationFilePath = destinationFilePath.Contains(Tool.DocumentsPath) ? destinationFilePath : Path.Combine(Tool.DocumentsPath, destinationFilePath, sourceFileUri.Segments.Last());
                var client = GetClient();

                var fileData = await _folder.CreateFileAsync(fullDestinationFilePath, CreationCollisionOption.ReplaceExisting);
                using var fileStream = await fileData.OpenAsync(FileAccess.ReadAndWrite);
                

                // The blob is looked up on the server again here, so a missing blob fails after
                // the empty file was already created; the cleanup below then removes it.
                client.GetBlobReferenceFromServer(sourceFileUri).DownloadToStream(fileStream);
                fileStream.Flush();
                fileStream.Dispose();
            }
            catch (Exception e) {
                err = e;
            }
            finally {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }


            // Runs outside the try, so a download that failed after the file was created leaves no
            // partial file behind.
            var existsResult = await _folder.CheckExistsAsync(fullDestinationFilePath);
            if (err != null && existsResult == ExistenceCheckResult.FileExists)
            {
                var file = await _folder.GetFileAsync(fullDestinationFilePath);
                await file.DeleteAsync();
            }

            // The stopwatch only runs when saveLog is set, so Elapsed is meaningful here; the
            // message carries the exception on failure and an empty string on success.
            if (saveLog) 
            {
                stopwatch.Stop();
                var logMsg = "Download file " + sourceFileUri.Segments.Last();
                if (err != null) {
                    SOLRIFEN.Solrifen.Log(logMsg, err, stopwatch.Elapsed);
                }
                else {
                    SOLRIFEN.Solrifen.Log(logMsg, string.Empty, stopwatch.Elapsed);
                }
                

            }
            return err;
        }

        /// <summary>
        /// Same contract as the single-stream overload, but copies the blob in 1 MiB ranges, each
        /// written at its own file offset, and reports progress after each range; progressChanged
        /// may be null.
        /// </summary>
        public async Task<Exception> DownloadBlob(Uri sourceFileUri, string destinationFilePath, Action<double> progressChanged, bool saveLog = false) {
            var stopwatch = new Stopwatch();
            if (saveLog)
            {
                stopwatch.Start();
            }
            Exception err = null;
            var fullDestinationFilePath = "";
            try
            {
                
                fullDestinationFilePath = destinationFilePath.Contains(Tool.DocumentsPath) ? destinationFilePath : Path.Combine(Tool.DocumentsPath, destinationFilePath, sourceFileUri.Segments.Last());
                var client = GetClient();
                

                var blob = client.GetBlobReferenceFromServer(sourceFileUri);
                int segmentSize = 1024 * 1024;
                // Loads the blob's attributes so Properties.Length holds the size that drives the
                // range loop.
                blob.FetchAttributes();
                long blobLengthRemaining = blob.Properties.Length;
                long blobFullLength = blob.Properties.Length;
                long startPosition = 0;

                var fileData = await _folder.CreateFileAsync(fullDestinationFilePath, CreationCollisionOption.ReplaceExisting);
                
                
                // A zero-length blob makes no pass, so no empty range is requested and no
                // progress is reported.
                while (blobLengthRemaining > 0)
                {
                    // For a 2.5 MiB blob the ranges are 1 MiB at offset 0, 1 MiB at offset 1048576
                    // and 0.5 MiB at offset 2097152.
                    long blockSize = Math.Min(segmentSize, blobLengthRemaining);
                    byte[] blobContents = new byte[blockSize];
                    using (MemoryStream ms = new MemoryStream())
                    {
                        blob.DownloadRangeToStream(ms, startPosition, blockSize);
                             
                        ms.Position = 0;
                        // The buffer is exactly blockSize long, so it holds just this range before
                        // being written.
                        ms.Read(blobContents, 0, blobContents.Length);

                        // The file is reopened for every range and positioned at startPosition, so
                        // each range lands at its own offset rather than at the stream start.
                        using (Stream fileStream = await fileData.OpenAsync(FileAccess.ReadAndWrite))
                        {
                            fileStream.Position = startPosition;
                            fileStream.Write(blobContents, 0, blobContents.Length);
                        }
                    }
                    startPosition += blockSize;
                    blobLengthRemaining -= blockSize;
                    // Reports the fraction done: for a 3 MiB blob the values are 0.33, 0.67 and 1.
                    // It is rounded to two decimals.
                    var progress = Math.Round((double)startPosition / blobFullLength, 2);
                    progressChanged?.Invoke(progress);
                }
            }
            catch (Exception e)
            {
                err = e;
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }


            // Same cleanup as the single-stream overload: after a failure mid-loop, the file
            // already holding the earlier ranges is deleted.
            var existsResult = await _folder.CheckExistsAsync(fullDestinationFilePath);
            if (err != null && existsResult == ExistenceCheckResult.FileExists)
            {
                var file = await _folder.GetFileAsync(fullDestinationFilePath);
                await file.DeleteAsync();
            }



            if (saveLog)
            {
                stopwatch.Stop();
                var logMsg = "Download file " + sourceFileUri.Segments.Last();
                if (err != null)
                {
                    SOLRIFEN.Solrifen.Log(logMsg, err, stopwatch.Elapsed);
                }
                else
                {
                    SOLRIFEN.Solrifen.Log(logMsg, string.Empty, stopwatch.Elapsed);
                }


            }
            return err;
        }
    }
}
