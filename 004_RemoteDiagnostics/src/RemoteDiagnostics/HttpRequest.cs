using System;
using Localization;

namespace RemoteDiagnostics
{
    /// <summary>
    /// Methods of the RD service's requests.
    /// </summary>
    internal enum HttpMethod
    {
        RDSERVICE,
        DEVICEINFO,
        CAPTURE,
        OPTIONS
    }

    /// <summary>
    /// Parses one HTTP request: Parse(text) reads the request line, the header lines and the body, and
    /// throws FormatException when the request line is not "METHOD PATH PROTOCOL" with a method of
    /// HttpMethod. Before parsing every text getter returns an empty string.
    /// </summary>
    internal class HttpRequest
    {
        private HttpMethod method = HttpMethod.OPTIONS;
        private string path = StringTable.Literal0();
        private string protocol = StringTable.Literal0();
        private string contentType = StringTable.Literal0();
        private string contentLength = "0";
        private string headers = StringTable.Literal0();
        private string body = StringTable.Literal0();

        public void Parse(string request)
        {
            int end = request.IndexOf(StringTable.Literal35(), StringComparison.Ordinal);
            string head = end < 0 ? request : request.Substring(0, end);
            string[] lines = head.Split(new string[] { ServiceConstants.NewLine, "\n" }, StringSplitOptions.None);
            string[] requestLine = lines[0].Split(' ');
            if (requestLine.Length != 3 || !Enum.IsDefined(typeof(HttpMethod), requestLine[0]))
            {
                throw new FormatException(lines[0]);
            }
            method = (HttpMethod)Enum.Parse(typeof(HttpMethod), requestLine[0]);
            path = requestLine[1];
            protocol = requestLine[2];
            body = end < 0 ? StringTable.Literal0() : request.Substring(end + StringTable.Literal35().Length);
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }
                string name = lines[i].Substring(0, colon).Trim();
                string value = lines[i].Substring(colon + 1).Trim();
                if (name.Equals(StringTable.Literal227(), StringComparison.OrdinalIgnoreCase))
                {
                    contentLength = value;
                }
                else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    contentType = value;
                }
                headers += (headers.Length > 0 ? ServiceConstants.Comma + ServiceConstants.Space : StringTable.Literal0()) + lines[i].Trim();
            }
        }

        /// <summary>The Content-Length header, "0" when there is none.</summary>
        public string GetContentLength() { return contentLength; }
        public string GetBody() { return body; }
        public void SetBody(string value) { body = value; }
        public HttpMethod GetMethod() { return method; }
        public string GetPath() { return path; }
        public string GetProtocol() { return protocol; }
        public string GetContentType() { return contentType; }
        /// <summary>The header lines, joined on one line.</summary>
        public string GetHeaders() { return headers; }
    }
}
