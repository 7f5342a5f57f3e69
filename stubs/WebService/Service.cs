// A stand-in for the vendor's web service of the program, which cannot be had: a local server answering from files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;

namespace WebService
{
    /// <summary>
    /// Answers the program's calls (an action is a path, its arguments the query) on http://localhost:port/ from
    /// the data folder, read anew at each call:
    /// update/&lt;version&gt;/&lt;installer&gt; (the highest version is offered; with none, the version asked about, which
    /// is nothing new), report-cards/*.zip and
    /// student-cards/*.zip (each holds a provider's folder with its Manifest.xml), rating-templates/*.xml, and
    /// accounts.txt (lines "id key" of the accounts that may list providers). A list of nothing is an empty list.
    /// Licence activation is always refused.
    /// </summary>
    public class Service
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;

        public Service(int port, string folder)
        {
            this.folder = Path.GetFullPath(folder);
            Address = "http://localhost:" + port + "/";
            listener.Prefixes.Add(Address);
        }

        public string Address { get; }

        public void Start()
        {
            listener.Start();
            _listen();
        }

        public void Stop()
        {
            listener.Close();
        }

        async void _listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; } // stopped
                try { _answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString, context.Response); }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    try { _send(context.Response, 500, null, null); } catch (Exception) { }
                }
            }
        }

        void _answer(string action, System.Collections.Specialized.NameValueCollection query, HttpListenerResponse response)
        {
            if (action == "activate")
            {
                _send(response, 403, null, null);
                return;
            }
            if (action.StartsWith("files/"))
            {
                _sendFile(response, _file(action.Substring(6)));
                return;
            }
            if (action == "download-rating-template")
            {
                _sendFile(response, _files("rating-templates", "*.xml").FirstOrDefault(x => _xml(x).GetAttribute("Id") == query["id"]));
                return;
            }
            if (action == "download-student-card-provider")
            {
                _sendFile(response, _files("student-cards", "*.zip").FirstOrDefault(x => _manifest(x, "StudentCard")?.GetAttribute("Id") == query["id"]));
                return;
            }
            if ((action == "report-card-providers" || action == "get-student-card-providers") && !_isAccount(query["accessId"], query["accessKey"]))
            {
                _send(response, 401, null, null);
                return;
            }
            object answer = null;
            if (action == "update")
                answer = _update(query["Channel"], query["Edition"]) ?? new Dictionary<string, object> { { "Version", query["version"] } };
            else if (action == "report-card-providers")
                answer = _files("report-cards", "*.zip").Select(x => _provider(x, "ReportCard", Address + "files/report-cards/" + Uri.EscapeDataString(Path.GetFileName(x))))
                    .Where(x => x != null).ToArray();
            else if (action == "get-student-card-providers")
                answer = _files("student-cards", "*.zip").OrderByDescending(File.GetLastWriteTimeUtc)
                    .Select(x => _provider(x, "StudentCard", null)).FirstOrDefault();
            else if (action == "rating-templates")
                answer = _files("rating-templates", "*.xml").Select(_xml).Where(x => query["version"] == null || x.GetAttribute("Version") == query["version"])
                    .Select(x => new Dictionary<string, object> { { "Uid", x.GetAttribute("Id") }, { "Name", x.GetAttribute("Name") },
                        { "Ceiling", double.Parse(x.GetAttribute("Ceiling"), System.Globalization.CultureInfo.InvariantCulture) } }).ToArray();
            if (answer == null)
                _send(response, 404, null, null);
            else
                _send(response, 200, Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(answer)), "application/json; charset=utf-8");
        }

        /// <summary>
        /// The installer of the highest version folder; null when there is none
        /// </summary>
        Dictionary<string, object> _update(string channel, string edition)
        {
            var dir = Path.Combine(folder, "update");
            if (!Directory.Exists(dir)) return null;
            var latest = Directory.GetDirectories(dir)
                .Where(x => Version.TryParse(Path.GetFileName(x), out _) && Directory.GetFiles(x).Length > 0)
                .OrderByDescending(x => Version.Parse(Path.GetFileName(x))).FirstOrDefault();
            if (latest == null) return null;
            var file = new FileInfo(Directory.GetFiles(latest)[0]);
            return new Dictionary<string, object>
            {
                { "Version", Path.GetFileName(latest) }, { "Channel", channel }, { "Edition", edition },
                { "DownloadLink", Address + "files/update/" + Uri.EscapeDataString(Path.GetFileName(latest)) + "/" + Uri.EscapeDataString(file.Name) },
                { "LastModified", file.LastWriteTime }, { "Length", file.Length }, { "FileName", file.Name },
            };
        }

        /// <summary>
        /// What the Manifest.xml inside a provider's zip tells; without a link, the provider is downloaded by its id
        /// </summary>
        Dictionary<string, object> _provider(string zip, string kind, string link)
        {
            var definition = _manifest(zip, kind);
            if (definition == null) return null;
            return new Dictionary<string, object>
            {
                { "DownloadLink", link ?? Address + "download-student-card-provider?id=" + Uri.EscapeDataString(definition.GetAttribute("Id")) },
                { "Id", definition.GetAttribute("Id") }, { "Uid", definition.GetAttribute("Id") }, { "Name", definition.GetAttribute("Name") },
                { "Version", definition.OwnerDocument.DocumentElement.GetAttribute("Version") }, { "LastModified", File.GetLastWriteTime(zip) },
            };
        }

        /// <summary>
        /// The provider's element (ReportCard or StudentCard) of the Manifest.xml in the zip, or null
        /// </summary>
        static XmlElement _manifest(string zip, string kind)
        {
            using (var archive = new ZipArchive(File.OpenRead(zip)))
            {
                var entry = archive.Entries.FirstOrDefault(x => string.Equals(x.Name, "Manifest.xml", StringComparison.OrdinalIgnoreCase));
                if (entry == null) return null;
                var doc = new XmlDocument();
                using (var stream = entry.Open())
                    doc.Load(stream);
                return (XmlElement)doc.DocumentElement.GetElementsByTagName(kind)[0];
            }
        }

        static XmlElement _xml(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            return doc.DocumentElement;
        }

        string[] _files(string area, string pattern)
        {
            var dir = Path.Combine(folder, area);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern).OrderBy(x => x).ToArray() : new string[0];
        }

        /// <summary>
        /// Only the installers and the report-card providers are files to be fetched by their path
        /// </summary>
        string _file(string relative)
        {
            var path = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(relative)));
            return new[] { "update", "report-cards" }.Any(x => path.StartsWith(Path.Combine(folder, x) + Path.DirectorySeparatorChar)) ? path : null;
        }

        bool _isAccount(string id, string key)
        {
            var accounts = Path.Combine(folder, "accounts.txt");
            return File.Exists(accounts) && File.ReadAllLines(accounts)
                .Select(x => x.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Any(x => x.Length == 2 && x[0] == id && x[1] == key);
        }

        static void _sendFile(HttpListenerResponse response, string path)
        {
            if (path != null && File.Exists(path))
                _send(response, 200, File.ReadAllBytes(path), "application/octet-stream");
            else
                _send(response, 404, null, null);
        }

        /// <summary>
        /// Every answer gives its length: the program's downloads only report their end when the length is known
        /// </summary>
        static void _send(HttpListenerResponse response, int status, byte[] body, string contentType)
        {
            body = body ?? new byte[0];
            response.StatusCode = status;
            if (contentType != null) response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
