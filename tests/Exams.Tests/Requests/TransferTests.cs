/*
 * Form fields are posted with Decoder.GetDataFromAPI to an HttpListener on a free loopback port.
 * The test checks that the raw body ends with the last field's value followed by the closing
 * multipart boundary.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Exams.Tests.Requests
{
    /// <summary>
    /// What goes up in a form post, on loopback.
    /// </summary>
    public class TransferTests
    {
        [Fact]
        public async Task FormFields_EndWithTheClosingBoundary()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            string address = "http://localhost:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
            tcp.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(address);
                listener.Start();
                var call = new Decoder().GetDataFromAPI(address, "data", "text/csv", new List<string[]> { new[] { "columns", "adresse" } });
                var context = await listener.GetContextAsync();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                // The response is closed before call is awaited, so the post can complete.
                context.Response.Close();
                await call;

                // The boundary is the Content-Type text after '=', and a multipart body must end
                // with two dashes, the boundary, two dashes and CRLF.
                Assert.EndsWith("adresse\r\n--" + context.Request.ContentType.Split('=')[1] + "--\r\n", body);
            }
        }
    }
}
