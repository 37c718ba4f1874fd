/*
 * Splits raw request text at the first head/body separator from the string table, reads method,
 * path and protocol from the first line, then walks the header lines, picking out content length
 * and content type and joining the rest into one string. Parse fills the fields the getters
 * return; before it runs they hold their defaults.
 */
using System;
using PrecisionManagementService;
using App.Strings;

namespace DeviceRequests
{
    /// <summary>
    /// Parses one HTTP request: the request line, the header lines and the body. Every getter
    /// returns an empty string until Parse has run.
    /// </summary>
    internal class RequestHeaders
    {
        /// <summary>
        /// Defaults until Parse: RDSERVICE as method and "0" as content length, the others empty.
        /// </summary>
        private HttpMethod method = HttpMethod.RDSERVICE;
        private string path = string.Empty;
        private string protocol = string.Empty;
        private string contentType = string.Empty;
        private string contentLength = "0";
        private string headers = string.Empty;
        private string body = string.Empty;

        /// <summary>
        /// The header lines are kept joined on one line, so they can be searched and echoed.
        /// </summary>
        public void Parse(string request)
        {
            int end = request.IndexOf(StringTable.GetText93());
            string head = end < 0 ? request : request.Substring(0, end);
            // With no separator the whole text is the head and the body stays empty.
            body = end < 0 ? string.Empty : request.Substring(end + StringTable.GetText93().Length);
            // Both CR LF and bare LF endings split lines; Split always returns at least one
            // element, so lines[0] exists even for empty input.
            string[] lines = head.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            // "POST /rd/capture HTTP/1.1" gives POST, /rd/capture and HTTP/1.1; missing parts
            // leave path or protocol empty.
            string[] requestLine = lines[0].Split(' ');
            // IsDefined compares case-sensitively, so "POST" maps to POST while "post" or "GET"
            // fall back to RDSERVICE.
            method = Enum.IsDefined(typeof(HttpMethod), requestLine[0]) ? (HttpMethod)Enum.Parse(typeof(HttpMethod), requestLine[0]) : HttpMethod.RDSERVICE;
            path = requestLine.Length > 1 ? requestLine[1] : string.Empty;
            protocol = requestLine.Length > 2 ? requestLine[2] : string.Empty;
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                // Lines with no colon, or one at the start, are skipped and not added to the
                // joined headers either.
                if (colon <= 0)
                {
                    continue;
                }
                // Only the first colon splits, so "Host: localhost:11100" keeps "localhost:11100"
                // as its value.
                string name = lines[i].Substring(0, colon).Trim();
                string value = lines[i].Substring(colon + 1).Trim();
                if (name.Equals(StringTable.GetText586(), StringComparison.OrdinalIgnoreCase))
                {
                    contentLength = value;
                }
                else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    contentType = value;
                }
                // The separator goes only between lines; each whole trimmed line, name included,
                // is kept.
                headers += (headers.Length > 0 ? StringTable.GetText100() : string.Empty) + lines[i].Trim();
            }
        }

        public HttpMethod GetMethod() { return method; }
        public string GetPath() { return path; }
        public string GetProtocol() { return protocol; }
        public string GetContentType() { return contentType; }
        public string GetContentLength() { return contentLength; }
        public string GetHeaders() { return headers; }
        public string GetBody() { return body; }
        public void SetBody(string value) { body = value; }
    }
}
