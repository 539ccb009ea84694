/*
 * Downloads a single blob from the Azure storage account named in the current login result into a
 * local folder. Every call builds a fresh blob client from the account name and key in
 * Solrifen.LoginResult, so a login must have completed first. DownloadBlob first asks GetBlobInfo
 * whether the blob exists, then streams it to disk and logs the outcome. It returns the error
 * instead of throwing it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Shell.PCL.Components;
using Shell.PCL.Helpers;
using Shell.Droid.Helpers;
using SOLRIFEN;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using SOLRIFEN.Model.Interafces;
using SOLRIFEN.Model.Enums;

namespace Shell.Droid.PlatformVM
{
    public class AzureViewModel
    {
        private static CloudBlobClient GetClient()
        {
            var creds = new StorageCredentials(
                    Solrifen.LoginResult.EnrollmentSetup.StorageAccount.Name,
                    Solrifen.LoginResult.EnrollmentSetup.StorageAccount.Key);

            // The second argument selects HTTPS endpoints for the account.
            var account = new CloudStorageAccount(creds, true);

            return account.CreateCloudBlobClient();
        }

        /// <summary>
        /// Contains no await, so the transfer runs on the caller's thread and the returned task is
        /// already complete when handed back; it holds null on success and when the blob is
        /// missing.
        /// </summary>
        public async Task<Exception> DownloadBlob(Uri sourceFileUri, string destinationPath)
        {
            var w = Stopwatch.StartNew();

            Exception err = null;

            // The file keeps the blob's name: for a URI ending in /u1/dashboards.meta,
            // Segments.Last() is dashboards.meta.
            var dest = Path.Combine(destinationPath,
                sourceFileUri.Segments.Last());

            try
            {
                var blobInfo = this.GetBlobInfo(sourceFileUri);

                // A missing blob is only a warning and yields null, so callers cannot tell it
                // apart from a completed download.
                if (blobInfo == null)
                {
                    Solrifen.Log(
                        "Dashboard info is not in the cloud",
                        "Downboard info was not found in the configured cloud container",
                        w.Elapsed,
                        DeviceLogLevel.Warn,
                        "DownlodBlob");

                    return null;
                }

                var client = GetClient();

                // The blob is written to a side file that replaces dest only once it is complete,
                // so a failed transfer leaves the existing file as it was.
                using (var dwn = new FileStream(dest + ".part", FileMode.Create))
                {
                    // The reference is fetched again here; the earlier lookup only decides whether
                    // to continue.
                    var srcBlobFile = client.GetBlobReferenceFromServer(sourceFileUri);
                    srcBlobFile.DownloadToStream(dwn);

                    dwn.Flush();
                }
                File.Move(dest + ".part", dest, true);
            }
            catch (Exception e)
            {
                err = e;
            }
            finally
            {
                // Runs on every exit from the try, including the early return for a missing blob.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            var logEvent = $"Download file {sourceFileUri.Segments.Last()}";

            // Errors are logged as Critical; successes are logged as Information with an empty
            // detail.
            if (err != null)
            {
                Solrifen.Log(
                   logEvent,
                   err,
                   w.Elapsed,
                   DeviceLogLevel.Critical,
                   "DownlodBlob");
            }
            else
            {
                Solrifen.Log(
                   logEvent,
                   string.Empty,
                   w.Elapsed,
                   DeviceLogLevel.Information,
                   nameof(DownloadBlob));
            }

            return err;
        }

        /// <summary>
        /// Returns null when the blob is missing; any other failure, such as bad credentials or a
        /// network error, is thrown.
        /// </summary>
        public ICloudBlob GetBlobInfo(Uri uriPath)
        {
            var client = GetClient();

            try
            {
                return client.GetBlobReferenceFromServer(uriPath);
            }
            catch (StorageException e) when (e.RequestInformation?.HttpStatusCode == 404)
            {
                return null;
            }
        }
    }
}
