/*
 * Talks to the service at the address of the ServiceAddress setting. An action is a path under
 * that address and its arguments are name, value pairs of the query, so Get("update", "version",
 * "1.0") asks for "<address>/update?version=1.0". Answers are JSON, read into the type asked for.
 * Downloads write into the request's file and report through the DownloadRequest events.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Exams.Views;

namespace Exams.Helpers
{
    public static class Request
    {
        static readonly HttpClient client = new HttpClient();

        public static string GetAuthority()
        {
            return Properties.Settings.Default.ServiceAddress.TrimEnd('/');
        }

        /// <summary>
        /// An odd trailing argument is dropped, as in FileDownloader.FromAction.
        /// </summary>
        static string _url(string action, string[] nameValuePairs)
        {
            var query = Enumerable.Range(0, nameValuePairs.Length / 2)
                .Select(i => nameValuePairs[i * 2] + "=" + WebUtility.UrlEncode(nameValuePairs[i * 2 + 1]));
            return GetAuthority() + "/" + action + "?" + string.Join("&", query);
        }

        public static async Task<RequestResult<T>> Get<T>(string action, params string[] nameValuePairs)
        {
            try
            {
                using (var response = await client.GetAsync(_url(action, nameValuePairs)))
                {
                    if (!response.IsSuccessStatusCode)
                        return new RequestResult<T>(response.StatusCode, true);
                    var json = await response.Content.ReadAsStringAsync();
                    return new RequestResult<T>(new JavaScriptSerializer().Deserialize<T>(json));
                }
            }
            catch (Exception e)
            {
                AppLog.Log("Request.Get " + action, e);
                return new RequestResult<T>(0, false);
            }
        }

        public static void DownloadFromAction(string action, DownloadRequest request, params string[] nameValuePairs)
        {
            _download(_url(action, nameValuePairs), request);
        }

        /// <summary>
        /// Shows the download's progress in a window, which closes itself when the download ends.
        /// </summary>
        public static void DownloadFromUrlWithUI(string title, string url, DownloadRequest request)
        {
            var window = new DownloadProgress(title, request);
            _download(url, request);
            window.ShowDialog();
        }

        /// <summary>
        /// Completed is raised once the file is written and closed, unless the download failed, was
        /// cancelled, or DownloadAsync raised it already (it does when the length is not known).
        /// </summary>
        static async void _download(string url, DownloadRequest request)
        {
            bool failed = false, completed = false;
            request.Failed += x => failed = true;
            request.Completed += x => completed = true;
            using (var destination = new FileStream(request.FileName, FileMode.Create))
                await client.DownloadAsync(url, destination, request, request.TokenSource.Token);
            if (!failed && !completed && !request.IsCancelled)
                request.RaiseCompleted();
        }
    }
}
