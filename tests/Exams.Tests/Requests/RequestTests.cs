/*
 * The constructor fills a temporary folder with two update installers, an accounts file, a zipped
 * report-card provider and one rating template. It then starts WebService.Service on a free
 * loopback port and points the ServiceAddress setting at it. Dispose stops the service and deletes
 * the folder. Tests call Request.Get, Request.DownloadFromAction and FileDownloader against the
 * service, with each awaited task limited to 10 seconds by Bounded. One test points the setting at
 * a raw TcpListener instead, which answers by hand.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Exams.Helpers;
using Exams.Models;
using Exams.Rating;
using Exams.ViewModels;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Exams.Tests.Requests
{
    /// <summary>
    /// Request against the stand-in service, started here on a free loopback port with a temporary data folder.
    /// </summary>
    public class RequestTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly global::WebService.Service service;
        readonly RatingTemplate template = new RatingTemplate("Standard", 20, new[] { "fr" });

        public RequestTests()
        {
            foreach (var version in new[] { "1.1.0", "1.2.0" })
            {
                Directory.CreateDirectory(Path.Combine(folder, "update", version));
                // The 1.2.0 installer is 3000 bytes and the other is 10, so the update test can
                // tell from the length which file was offered.
                File.WriteAllBytes(Path.Combine(folder, "update", version, "setup.exe"), new byte[version == "1.2.0" ? 3000 : 10]);
            }
            // The id and key on this line are the pair the report-card test sends as accessId and
            // accessKey.
            File.WriteAllText(Path.Combine(folder, "accounts.txt"), "school secret\n");

            var provider = Path.Combine(folder, "provider", "Cards");
            Directory.CreateDirectory(provider);
            File.WriteAllText(Path.Combine(provider, "Manifest.xml"),
                "<Manifest For=\"Exams\" Version=\"3.0\"><ReportCard Name=\"Cards\" Id=\"cards-1\" Types=\"-\" Path=\"Cards.dll\" /></Manifest>");
            Directory.CreateDirectory(Path.Combine(folder, "report-cards"));
            // With recursion on, the zip of the provider folder holds Cards/Manifest.xml, whose Id
            // and Name the provider listing reports.
            new FastZip().CreateZip(Path.Combine(folder, "report-cards", "cards.zip"), Path.Combine(folder, "provider"), true, null);

            // The template gets stops at 0 and 10 before it is added, so its stored file carries
            // both, as the download test checks.
            template.Stops[0] = new[] { "Faible" };
            template.Stops[10] = new[] { "Passable" };
            Directory.CreateDirectory(Path.Combine(folder, "rating-templates"));
            var ratings = new RatingService();
            ratings.Initialize(Path.Combine(folder, "rating-templates"));
            ratings.Add(template);

            // Port 0 lets the system choose a free port. The listener is stopped at once so the
            // service can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            service = new global::WebService.Service(port, folder);
            service.Start();

            // ServiceAddress is an application setting of the program; here it points at the stand-in
            Exams.Properties.Settings.Default["ServiceAddress"] = service.Address;
        }

        public void Dispose()
        {
            service.Stop();
            Directory.Delete(folder, true);
        }

        static async Task<T> Bounded<T>(Task<T> task)
        {
            // If the 10-second delay finishes first, Assert.Same fails, so a hung call fails the
            // test instead of blocking it. Otherwise the task is awaited for its result or its
            // exception.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(10000)));
            return await task;
        }

        static Task<DownloadRequest> Download(string action, params string[] nameValuePairs)
        {
            var done = new TaskCompletionSource<DownloadRequest>();
            var request = new DownloadRequest();
            // Completed and Failed both resolve the same source with the request itself, so
            // callers read its flags. TrySetResult ignores a second event.
            request.Completed += x => done.TrySetResult(x);
            request.Failed += x => done.TrySetResult(x);
            Request.DownloadFromAction(action, request, nameValuePairs);
            return Bounded(done.Task);
        }

        [Fact]
        public async Task UpdateCheck_OffersTheHighestVersionWithItsInstaller()
        {
            var result = await Bounded(Request.Get<UpdateModel.UpdateResult>("update", "version", "1.0.0.0", "Edition", "Personal", "Channel", "Release"));

            Assert.True(result.IsSuccess);
            Assert.Equal("1.2.0", result.Result.Version);
            Assert.Equal(3000, result.Result.Length);
            Assert.Equal("setup.exe", result.Result.FileName);
            // The link is the service address, then files/, then the installer's path in the data
            // folder.
            Assert.Equal(service.Address + "files/update/1.2.0/setup.exe", result.Result.DownloadLink);
            Assert.NotNull(result.Result.LastModified);
        }

        [Fact]
        public async Task UpdateCheck_WithNoInstaller_AnswersNoHigherVersion()
        {
            // With no installers, the service answers with the version that was sent, meaning
            // nothing newer exists.
            Directory.Delete(Path.Combine(folder, "update"), true);

            var result = await Bounded(Request.Get<UpdateModel.UpdateResult>("update", "version", "1.0.0.0", "Edition", "Personal", "Channel", "Release"));

            Assert.True(result.IsSuccess);
            Assert.Equal("1.0.0.0", result.Result.Version);
        }

        [Fact]
        public async Task RatingTemplates_WithNoneOffered_AreAnEmptyList()
        {
            // A missing rating-templates folder gives an empty list, not a failure.
            Directory.Delete(Path.Combine(folder, "rating-templates"), true);

            var result = await Bounded(Request.Get<RemoteRatingTemplateModel[]>("rating-templates", "version", "2.0"));

            Assert.True(result.IsSuccess);
            Assert.Empty(result.Result);
        }

        [Fact]
        public async Task ReportCardProviders_ListEachZipByItsManifest()
        {
            var result = await Bounded(Request.Get<ReportcardInfo[]>("report-card-providers", "version", "1.0.0.0", "accessId", "school", "accessKey", "secret"));

            var info = Assert.Single(result.Result);
            Assert.Equal("cards-1", info.Id);
            Assert.Equal("Cards", info.Name);
            Assert.Equal(service.Address + "files/report-cards/cards.zip", info.DownloadLink);
        }

        [Fact]
        public async Task RatingTemplate_DownloadsToAFileTheRatingServiceReads()
        {
            // The downloaded file is read by a new RatingService that was never initialized with a
            // folder.
            var request = await Download("download-rating-template", "id", template.Id, "version", "2.0");

            var downloaded = new RatingService().Deserialize(request.FileName);
            Assert.Equal(template.Id, downloaded.Id);
            Assert.Equal("Standard", downloaded.Name);
            Assert.Equal(new[] { 0d, 10d }, downloaded.Stops.Keys.OrderBy(x => x));
        }

        [Fact]
        public async Task Download_OfAnUnknownItem_FailsWithTheServersStatus()
        {
            // The id "none" matches no template, so the service answers 404.
            var request = await Download("download-rating-template", "id", "none", "version", "2.0");

            Assert.True(request.IsServerError);
            Assert.Equal(HttpStatusCode.NotFound, request.Code);
        }

        [Fact]
        public async Task FileDownload_ThatTheServerRefuses_FailsAndIsNotCompleted()
        {
            var downloader = FileDownloader.FromAction("download-rating-template", "id", "none", "version", "2.0");
            downloader.Download();
            // The downloader is polled every 100 ms up to 100 times, about 10 seconds, until
            // either flag is set.
            for (int i = 0; i < 100 && !downloader.IsRequestFailed && !downloader.IsDownloadCompleted; i++)
                await Task.Delay(100);

            Assert.True(downloader.IsRequestFailed);
            Assert.False(downloader.IsDownloadCompleted);
        }

        [Fact]
        public async Task Download_OfUnknownLength_ThatBreaks_Fails()
        {
            // A raw listener on a free port replaces the service address, so the answer below is
            // written by hand.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            Exams.Properties.Settings.Default["ServiceAddress"] = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
            var done = new TaskCompletionSource<bool>();
            var request = new DownloadRequest();
            request.Completed += x => done.TrySetResult(true);
            request.Failed += x => done.TrySetResult(false);
            Request.DownloadFromAction("download-rating-template", request, "id", template.Id);
            using (var client = await Bounded(tcp.AcceptTcpClientAsync()))
            {
                var stream = client.GetStream();
                // One read takes in the request before the answer is sent.
                await stream.ReadAsync(new byte[4096], 0, 4096);
                // The chunked body announces a chunk of 0x400 (1024) bytes but sends only 7, and
                // then the connection closes. The body's length is unknown and it is incomplete,
                // so Failed must fire.
                var answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n400\r\npartial");
                await stream.WriteAsync(answer, 0, answer.Length);
            }
            tcp.Stop();

            Assert.False(await Bounded(done.Task));
        }

        [Fact]
        public async Task Activation_IsRefused()
        {
            // The service refuses activation with 403 Forbidden, reported as a server error.
            var result = await Bounded(Request.Get<string>("activate", "trial", "false", "key", "ABCD", "device", "device-id", "version", "1.0.0.0"));

            Assert.False(result.IsSuccess);
            Assert.True(result.IsServerError);
            Assert.Equal(HttpStatusCode.Forbidden, result.StatusCode);
        }
    }
}
