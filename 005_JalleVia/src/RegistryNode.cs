namespace JalleVia
{
    /// <summary>
    /// Registry names, folders, formats and texts of the Logger.
    /// </summary>
    public class RegistryNode
    {
        public static string PRECISION_REGISTRY = "SOFTWARE\\Precision\\RDService";
        public static string LOG_STATUS = "LogStatus";
        public static string INSTALLATION_PATH = "InstallationPath";
        public static string LOGPATH = "Logs";
        public static string LOGGER_PATH = "Logs\\";
        public static string BACKSLASH = "\\";
        public static string DATE_FORMATE = "yyyyMMdd";
        public static string TEXT_FORMAT = ".txt";
        public static string TIME_FORMATE = "yyyy-MM-dd HH:mm:ss.fff";
        public static string EMPTY_STRING = "";
        public static string SPACE_STRING = " ";
        public static string COLON = ":";
        public static string HASH = "#";
        public static string INFORMATION = "DEBUG";
        public static string LOGICAL_ERROR = "ERROR";
        public static string EXCEPTION = "EXCEP";
        public static string WARNING = "WARN";
        public static string ERROR_READING_LOG = "Error reading the log settings: ";
        public static string ERROR_WRITEING_LOG = "Error writing the log: ";
        public static string PRECISION_EVENTLOG = "Application";
        public static string EVENT_SOURCE = "JalleVia";
        public static object _OBJ = new object();
    }

    /// <summary>
    /// Log types under the names SocketCommunication uses.
    /// </summary>
    public class LogLevel
    {
        public const uint Info = Logger.LOG_TYPE_INFORMATION;
        public const uint Error = Logger.LOG_TYPE_EXCEPTION;
    }
}
