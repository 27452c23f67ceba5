/*
 * Sends one HTTP request with a JSON Accept header and the API key header, then buffers the whole
 * response body in memory. HttpRequestException carries the status of a completed response that
 * was not 200.
 */
using System;
using System.IO;
using System.Net;

namespace Garnoro.BusinessObjects.Risk
{
    public class HttpRequestHandler
    {
        public MemoryStream MakeRequest(String baseUri, String relativeUri,string key, String method = "GET")
        {
            // The relative path is resolved against the base, so a base without a trailing slash
            // has its last path segment replaced rather than extended.
            var uri = new Uri(new Uri(baseUri), relativeUri);

            var request = (HttpWebRequest)WebRequest.Create(uri.AbsoluteUri);

            request.Method = method;

            request.Accept = "application/json";

            request.Headers.Add("VelnozoApiKey",key);

            try
            {
                using (var response = (HttpWebResponse) request.GetResponse())
                {
                    // GetResponse already throws WebException for error statuses; this check also
                    // rejects other non-200 results.
                    if (response.StatusCode != HttpStatusCode.OK)
                        throw new HttpRequestException(response.StatusCode);

                    // The caller owns and must dispose this stream. Its position is left at the
                    // end of the copied data, and a null body yields an empty stream.
                    var output = new MemoryStream();

                    using (var stream = response.GetResponseStream())
                    {
                        if(stream != null)
                            stream.CopyTo(output);
                    }

                    return output;
                }
            }
            catch (WebException webEx)
            {
                throw webEx;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    public sealed class HttpRequestException : Exception
    {
        public HttpRequestException(HttpStatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }
}
