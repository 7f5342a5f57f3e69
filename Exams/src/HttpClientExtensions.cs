/*
 * Downloads a URI into a destination stream and reports progress, completion or failure through an
 * optional DownloadRequest instead of throwing. The response headers decide the route: with no
 * progress sink or no declared content length the body is copied in one plain call, and otherwise
 * it goes through StreamExtensions.CopyToAsync in 81920-byte chunks. A Progress<long> in that
 * second route turns running byte totals into fractions.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Exams.Helpers;

namespace Exams
{
    public static class HttpClientExtensions
    {
        public static async Task DownloadAsync (this HttpClient client, string requestUri, Stream destination, DownloadRequest progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            try {
                // Get the http headers first to examine the content length
                using (var response = await client.GetAsync (requestUri, HttpCompletionOption.ResponseHeadersRead, cancellationToken)) {
                    if (response.IsSuccessStatusCode) {
                        var contentLength = response.Content.Headers.ContentLength;

                        using (var download = await response.Content.ReadAsStreamAsync ()) {
                            // Only this route calls RaiseCompleted; the progress route finishes by
                            // reporting a fraction of 1 instead.
                            if ((progress == null) || !contentLength.HasValue) {
                                try {
                                    await download.CopyToAsync (destination);
                                    progress?.RaiseCompleted ();
                                } catch (Exception e) {
                                    if (AppLog.Forced) AppLog.Log ("Copying unkown download lenght data to destination", e);
                                    progress?.RequestFailed (false);
                                }
                                return;
                            }

                            // The float cast avoids integer division; for example 40960 bytes of
                            // 163840 reports 0.25 rather than 0.
                            var relativeProgress = new Progress<long> (totalBytes => progress?.Report ((float) totalBytes / contentLength.Value, contentLength));

                            try {
                                await download.CopyToAsync (destination, 81920, relativeProgress, cancellationToken);

                                if (AppLog.Forced) AppLog.Log ("Begin copy to desination: " + (destination as FileStream)?.Name, "");

                                progress?.Report (1, contentLength);
                            } catch (Exception e) {
                                if (AppLog.Forced) AppLog.Log ("Copying download to destination stream", e);
                                progress?.RequestFailed (false);
                            }
                        }
                    } else {
                        // A non-success status is the only failure reported with true and a status
                        // code; exceptions report false.
                        progress?.RequestFailed (true, response.StatusCode);
                    }
                }
            } catch (Exception e) {
                if (AppLog.Forced) AppLog.Log ("DownloadAsync", e);
                progress?.RequestFailed (false);
            }
        }
    }
}
