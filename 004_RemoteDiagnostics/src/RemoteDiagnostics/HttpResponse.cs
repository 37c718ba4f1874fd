using System.Net;
using Localization;

namespace RemoteDiagnostics
{
    /// <summary>
    /// Builds the reply to one request: RDSERVICE, DEVICEINFO, CAPTURE and OPTIONS are answered
    /// 200, any other method 405; OPTIONS also carries the allowed methods.
    /// </summary>
    internal class HttpResponse
    {
        private string body = StringTable.Literal0();
        private string protocol = StringTable.Literal0();
        private string contentType = StringTable.Literal0();
        private string allowHeaders = StringTable.Literal0();
        private HttpMethod method = HttpMethod.OPTIONS;
        /// <summary>
        /// Until Populate runs, the status stays 500.
        /// </summary>
        private HttpStatusCode status = HttpStatusCode.InternalServerError;

        /// <summary>
        /// secure tells which listener answers (TLS or not); the reply has the same form on both.
        /// </summary>
        public void Populate(string responseBody, HttpMethod requestMethod, string requestProtocol, string requestContentType, string requestPath, string requestHeaders, bool secure)
        {
            body = responseBody ?? StringTable.Literal0();
            method = requestMethod;
            // A missing protocol gives HTTP/1.1 and a missing content type gives text/xml.
            protocol = string.IsNullOrEmpty(requestProtocol) ? "HTTP/1.1" : requestProtocol;
            contentType = string.IsNullOrEmpty(requestContentType) ? "text/xml" : requestContentType;
            // The request's joined header lines are echoed as Access-Control-Allow-Headers.
            allowHeaders = requestHeaders;
            // All four HttpMethod values get 200, so 405 comes only from a number cast to
            // HttpMethod outside the enum.
            status = method == HttpMethod.RDSERVICE || method == HttpMethod.DEVICEINFO || method == HttpMethod.CAPTURE || method == HttpMethod.OPTIONS ? HttpStatusCode.OK : HttpStatusCode.MethodNotAllowed;
        }

        public override string ToString()
        {
            string nl = ServiceConstants.NewLine;
            // The status is written as its number and its enum name, e.g. "HTTP/1.1 200 OK"; 405
            // reads "MethodNotAllowed", without spaces.
            string head = protocol + ServiceConstants.Space + (int)status + ServiceConstants.Space + status + nl + "Content-Type: " + contentType + nl;
            if (method == HttpMethod.OPTIONS)
            {
                head += "Access-Control-Allow-Methods: " + HttpMethod.RDSERVICE + ServiceConstants.Comma + HttpMethod.DEVICEINFO + ServiceConstants.Comma + HttpMethod.CAPTURE + nl;
            }
            // Content-Length counts UTF-8 bytes, so the reply must be sent UTF-8 encoded: "é"
            // counts as 2.
            return head + "Access-Control-Allow-Origin: *" + nl + "Access-Control-Allow-Headers: " + allowHeaders + nl + StringTable.Literal227() + ": " + System.Text.Encoding.UTF8.GetByteCount(body)
                + nl + "CACHE-CONTROL: no-cache" + nl + "Connection: close" + StringTable.Literal35() + body;
        }
    }
}
