/*
 * Holds the helper library's shared string values as public static fields, grouped as request
 * types, device names, XML names, registry and log-folder names, log-line formats and
 * error-message prefixes. No member does any work, and other code reads each value by naming its
 * field. Because these are static fields rather than const, each value is read at run time, and
 * LOG_MGT_FEILD_FILE is computed from two other fields during static initialization.
 */
using System;


namespace PrecisionManagementHelper
{
    /// <summary>
    /// String values of the helper library: request and device names, XML names and paths,
    /// registry names, log formats, folders and file names.
    /// </summary>
    public class PMH_STRING_CONSTANTS
    {
        public static String NA = "NA";

        /// <summary>
        /// The request-type values. C# == on strings compares content ordinally, so a value that
        /// differs only in letter case does not match.
        /// </summary>
        public static String CONST_DOWNLOAD_FILE_REQUEST = "DOWNLOAD_FILE_REQUEST";
        public static String CONST_SEND_HTTP_REQUEST = "SEND_HTTP_REQUEST";
        public static String CONST_DEVICE_PB510 = "PB510";
        public static String CONST_DEVICE_PB300 = "PB300";
        public static String CONST_DEVICE_PB400 = "PB400";
        public static String CONST_DEVICE_CSD200 = "CSD200";
        public static String CONST_DEVICE_DEFAULT = "DEFAULT";

        public static String DOC_ROOT = "/";
        public static String DOC_ATTRIBUTE = "/@";

        /// <summary>
        /// XML names are case-sensitive, so each must match the document exactly; "ProcessorID"
        /// does not match "ProcessorId".
        /// </summary>
        public static String XMLCONST_HEADER = "PrecisionManagementHelper";
        public static String XMLCONST_REQUEST_TYPE = "RequestType";
        public static String XMLCONST_INTERNALID = "InternalID";
        public static String XMLCONST_KEY_POLICY = "KeyPolicy";
        public static String XMLCONST_CREATE_DATE = "CreateDate";
        public static String XMLCONST_DOWNLOAD_LINK = "DownloadLink";
        public static String XMLCONST_PROCESSORID = "ProcessorID";
        public static String XMLCONST_REQUEST_XML = "RequestXml";
        public static String XMLCONST_REQUEST_URL = "RequestUrl";
        public static String XMLCONST_REQUEST_TIMEOUT = "RequestTimeout";
        public static String XMLCONST_PROXY_ENABLE = "ProxyEnable";
        public static String XMLCONST_PROXY_USERNAME = "ProxyUsername";
        public static String XMLCONST_PROXY_PASSWORD = "ProxyPassword";
        public static String XMLCONST_PROXY_IPADDRESS = "ProxyIpAddress";
        public static String XMLCONST_PROXY_PORT = "ProxyPort";
        public static String XMLCONST_PUB_CERT = "PublicCert";
        public static String XMLCONST_RESPONSE_XML = "ResponseXml";

        /// <summary>
        /// In C# source "\\" is one backslash, so at run time this path has one separator between
        /// SOFTWARE and the key name; the same holds for the Logs\\ folder names below.
        /// </summary>
        public static String PMC_REGKEY_NAME = "SOFTWARE\\PrecisionManagementClient";
        public static String LOG_MGT_APP_LOGSETTINGS = "LogSettings";
        public static String LOG_MGT_APP_LOGPATH = "LogPath";
        public static String LOG_MGT_APP_PATH = "Logs\\";
        public static String LOG_MGT_SERVICE_APPNAME = "Logs\\PrecisionManagementClient";

        public static String LOG_MGT_HELPER_HEADER = "PrecisionManagementHelper";
        public static String LOG_MGT_APP_HEADER = "PrecisionManagementApp";
        public static String LOG_MGT_SERVICE_HEADER = "PrecisionManagementService";

        /// <summary>
        /// FOR_DOUBLE_BACKSLASH, FOR_FILE_SLASH and LOG_MGT_APP_STRING_FORSLASH each hold the same
        /// one-character string, a single backslash.
        /// </summary>
        public static String FOR_DOUBLE_BACKSLASH = "\\";
        public static String FOR_FILE_SLASH = "\\";
        public static String LOG_MGT_HELPER_LOGFILENAME = "PrecisionManagementClient.txt";
        public static String LOG_MGT_APP_STRING_FORSLASH = "\\";
        public static String LOG_MGT_FILEWATCHERLOGGER_FILENAME = "FileWatcherLog.txt";
        /// <summary>
        /// Static field initializers run in textual order, and both operands are declared above, so
        /// this field holds a backslash followed by "FileWatcherLog.txt", 19 characters. If it were
        /// moved above an operand, that operand would still be null here, C# would concatenate it
        /// as empty, and it would drop out.
        /// </summary>
        public static String LOG_MGT_FEILD_FILE = LOG_MGT_APP_STRING_FORSLASH + LOG_MGT_FILEWATCHERLOGGER_FILENAME;

        /// <summary>
        /// Yields eight digits, year then month then day with no separators, so names built from it
        /// sort in date order as plain text.
        /// </summary>
        public static String LOG_MGT_APP_DATETIME = "yyyyMMdd";
        public static String LOG_MGT_APP_LOG = ".log";
        /// <summary>
        /// In .NET format strings MM is the month and mm the minute, HH is the 24-hour clock, and
        /// fff adds milliseconds; TIMESPAN2 is the same pattern without milliseconds.
        /// </summary>
        public static String LOG_MGT_APP_TIMESPAN = "yyyy-MM-dd HH:mm:ss.fff";
        public static String LOG_MGT_APP_TIMESPAN2 = "yyyy-MM-dd HH:mm:ss";
        public static String LOG_MGT_APP_TIMESPAN2_CLOSE = " : ";
        /// <summary>
        /// Each fragment carries its own spaces, so joining " [", a name and "]" gives " [name]"
        /// with no extra spacing.
        /// </summary>
        public static String LOG_MGT_APP_OPEN = " [";
        public static String LOG_MGT_APP_CLOSE = "]";
        public static String LOG_MGT_APP_TAG = " <";
        public static String LOG_MGT_APP_CLOSETIP = "> ";

        public static String LOG_MGT_APP_WRITELOG = "WriteLog";
        public static String LOG_MGT_APP_WRITE_DETAIL_LOG = "WriteInvestigateLog";
        public static String LOG_MGT_APP_WRITE_DETAIL_FILE_LOG = "WriteFileWatcherLog";

        /// <summary>
        /// Each failure prefix ends in ": " so that an exception message can be appended directly.
        /// </summary>
        public static String LOG_MGT_APP_READ_EXCEPTION = "readRegistry failed: ";
        public static String LOG_MGT_APP_WRITE_DETAIL_LOG_EXCEPTION = "WriteInvestigateLog failed: ";
        public static String LOG_MGT_APP_READ_INVESTIGATE_DATA_EXCEPTION = "ReadInvestigateData failed: ";
        public static String LOG_MGT_APP_REMOVED_INVESTIGATE_DATA_EXCEPTION = "RemoveInvestigateData failed: ";
        public static String LOG_MGT_APP_WRITTEN_EXCEPTION = "writefileLog write failed: ";
        public static String LOG_MGT_APP_DETAIL_FILE_LOG_EXCEPTION = "writefileLog failed: ";
        public static String LOG_MGT_APP_GET_FILE_WATCHLOGGER_EXCEPTION = "GetFileWatcherLog failed: ";
        public static String LOG_MGT_APP_REMOVED_FILE_WATCHER_TEXT = "Removing the file watcher log";
        public static String LOG_MGT_APP_REMOVED_FILE_WATCHER_TAP_TEXT = "File watcher log removed";
        public static String REMOVED_FILE_WATCHER_TEXT = "No file watcher log to remove";
        public static String REMOVED_FILE_WATCHER_TAP_EXCEPTION = "RemoveFileWatcherLog failed: ";
        public static String IPARM_TO_STRING_EXCEPTION = "InputParm.toString failed: ";
        public static String IPARM_PARSE_STRING_EXCEPTION = "InputParm.parseString failed: ";
        public static String OUT_PARM_TO_STRING_EXEXCEPTION = "OutputParam.toString failed: ";
        public static String OUT_PARM_PARSE_STRING_EXEXCEPTION = "OutputParam.parseString failed: ";
    }
}
