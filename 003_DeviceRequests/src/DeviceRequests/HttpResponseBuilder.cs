/*
 * Builds the raw text of an HTTP response for the local listener. The constructor fills defaults;
 * Populate copies in the body, method, content type, protocol string and requested headers, and
 * derives the status code from the method. ToString then concatenates the status line, header
 * fields and body, joined by string-table separators. OPTIONS responses carry two extra header
 * fields for allowed and requested methods; every other method omits them.
 */
using PrecisionManagementHelper;
using PrecisionManagementService;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System;
using App.Strings;

namespace DeviceRequests
{
    internal class HttpResponseBuilder
    {
        private const string AllowOriginHeader = "Access-Control-Allow-Origin:";
        private const string AllowHeadersHeader = "Access-Control-Allow-Headers:";
        private const string AllowMethodsHeader = "Access-Control-Allow-Methods:";
        private const string RequestMethodHeader = "Access-Control-Request-Method:";
        private const string CacheControlHeader = "CACHE-CONTROL:";
        private const string LocationHeader = "LOCATION:";
        private const string ContentLengthHeader = "Content-Length:";
        private const string ContentTypeHeader = "Content-Type:";
        private const string ConnectionHeader = "Connection:";
        private int contentLength;
        private string responseBody;
        private string protocolVersion;
        private string allowHeaders;
        private string allowOrigin;
        private string cacheControl;
        private string connection;
        private string contentType;
        private string requestMethod;
        private string allowMethods;
        private string requestType;
        private PrecisionManagementService.HttpMethod method;
        private HttpStatusCode statusCode;

        /// <summary>
        /// Defaults give a 500 InternalServerError status and the RDSERVICE method, so ToString on
        /// an unpopulated builder still yields a complete response. allowMethods becomes the POST
        /// and OPTIONS member names joined by a string-table separator.
        /// </summary>
        public HttpResponseBuilder() {
            this.contentLength = 0;
            this.responseBody = StringTable.GetText64();
            this.protocolVersion = StringTable.GetText64();
            this.allowHeaders = StringTable.GetText64();
            this.allowOrigin = StringTable.GetText96();
            this.cacheControl = StringTable.GetText97();
            this.connection = StringTable.GetText98();
            this.contentType = StringTable.GetText88();
            this.requestMethod = StringTable.GetText99();
            this.requestType = StringTable.GetText86();
            this.allowMethods = HttpMethod.POST.ToString() + StringTable.GetText100() + HttpMethod.OPTIONS.ToString();
            this.method = HttpMethod.RDSERVICE;
            this.statusCode = HttpStatusCode.InternalServerError;
        }

        public void Populate(
          string responsexml,
          PrecisionManagementService.HttpMethod httpMethod,
          string statusCode,
          string responseContentType,
          string requestType,
          string requestHeaders)
        {
            // Length counts UTF-16 characters of the body string, so a 120-character body gives
            // 120. responsexml must not be null, or this line throws.
            this.contentLength = responsexml.Length;
            this.responseBody = responsexml;
            this.method = httpMethod;
            this.contentType = responseContentType;
            // The statusCode argument is stored as protocolVersion and opens the status line; the
            // listener passes the request's protocol string here.
            this.protocolVersion = statusCode;
            // Echoes the caller's header text between two string-table fragments to form the
            // allowed-headers value.
            this.allowHeaders = StringTable.GetText101() + requestHeaders + StringTable.GetText86();
            this.requestType = requestType;
            // Must come after method is assigned above, because the status is derived from it.
            this.statusCode = this.GetStatusCode();
        }

        /// <summary>
        /// RDSERVICE, POST and OPTIONS map to 200 OK; any other method, for example GET, maps to
        /// 405 MethodNotAllowed.
        /// </summary>
        private HttpStatusCode GetStatusCode()
        {
            HttpStatusCode httpStatusCode = HttpStatusCode.InternalServerError;
            return this.method == HttpMethod.RDSERVICE || this.method == HttpMethod.POST || this.method == HttpMethod.OPTIONS ? HttpStatusCode.OK : HttpStatusCode.MethodNotAllowed;
        }

        public override string ToString()
        {
            string str = StringTable.GetText64();
            // The status line is protocol, numeric code and enum name, for example 200 then OK, or
            // 405 then MethodNotAllowed. The OPTIONS branch inserts allowMethods and requestMethod
            // after the content type; both branches then add origin, headers, length, cache
            // control and connection before the body.
            return this.method.Equals((object)HttpMethod.OPTIONS) ? this.protocolVersion + StringTable.GetText102() + ((int)this.statusCode).ToString() + StringTable.GetText102() + this.statusCode.ToString() + StringTable.GetText103() + this.contentType + StringTable.GetText104() + this.allowMethods + StringTable.GetText105() + this.requestMethod + StringTable.GetText106() + this.allowOrigin + StringTable.GetText107() + this.allowHeaders + StringTable.GetText108() + this.contentLength.ToString() + StringTable.GetText109() + this.cacheControl + StringTable.GetText110() + this.connection + StringTable.GetText93() + this.responseBody : this.protocolVersion + StringTable.GetText102() + ((int)this.statusCode).ToString() + StringTable.GetText102() + this.statusCode.ToString() + StringTable.GetText103() + this.contentType + StringTable.GetText106() + this.allowOrigin + StringTable.GetText107() + this.allowHeaders + StringTable.GetText108() + this.contentLength.ToString() + StringTable.GetText109() + this.cacheControl + StringTable.GetText110() + this.connection + StringTable.GetText93() + this.responseBody;
        }
    }
}
