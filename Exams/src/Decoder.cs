/*
 * Sends a multipart/form-data POST built by hand from name/value pairs and returns the response
 * body as a CallResult. The boundary comes from the current clock ticks in hex, each pair becomes
 * one form part, and a closing boundary ends the body. Failures while opening the request stream
 * or while getting and reading the response come back as an Aborted result carrying the exception
 * message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Text;
using System.Windows;

namespace Exams {
    public class Decoder : DependencyObject {
        private HttpWebRequest Request;
        private const string Req = "https://api-adresse.data.gouv.fr/search/csv/";

        public async Task<CallResult> GetDataFromAPI(string url, string paramName,string contentType,List<string[]> nvc) {
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            byte[] boundarybytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
            
            Request = (HttpWebRequest)WebRequest.Create(url);
            Request.ContentType = "multipart/form-data; boundary=" + boundary;
            Request.Method = "POST";
            Stream requestStream = null;
            Request.KeepAlive = true;
            string format;
            try {
                requestStream = Request.GetRequestStream();
            } catch (Exception e) {
                return new CallResult(State.Aborted, null, e.Message);
            }
            
            format = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
            
            // Each entry needs at least two elements: entry[0] is the field name and entry[1] its
            // value. Every part is preceded by the boundary line; part text is written as UTF-8
            // and boundary lines as ASCII. A null list sends only the closing boundary.
            if (nvc != null) {
                foreach (var item in nvc) {
                    requestStream.Write(boundarybytes, 0, boundarybytes.Length);
                    string formitem = string.Format(format, item[0],item[1]);
                    byte[] formitembytes = Encoding.UTF8.GetBytes(formitem);
                    requestStream.Write(formitembytes, 0, formitembytes.Length);
                }
            }
            // The closing boundary carries two extra trailing dashes, which marks the end of the
            // multipart body.
            byte[] trailerbytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
            requestStream.Write(trailerbytes, 0, trailerbytes.Length);
            requestStream.Close();
            try {
                var httpResponse = await Request.GetResponseAsync();
                Request.KeepAlive = false;
                System.IO.Stream responseStream = httpResponse.GetResponseStream();
                // The body is decoded as text by StreamReader and then re-encoded as UTF-8, so a
                // completed result holds UTF-8 bytes.
                var content = Encoding.UTF8.GetBytes(new StreamReader(responseStream).ReadToEnd());
                return new CallResult (State.Completed, content, null);
            } catch(Exception e) {
                return new CallResult(State.Aborted, null, e.Message);
            } finally {
                // Clears the request field once the response attempt ends, whether it succeeded or
                // failed.
                Request = null;
            }
        }
    }
}
