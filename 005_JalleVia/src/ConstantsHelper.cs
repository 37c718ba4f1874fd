namespace SecugenCaptureHelper
{
    /// <summary>
    /// Values that OutputParam builds its defaults and XPaths from.
    /// </summary>
    public class ConstantsHelper
    {
        public static string EMPTY_STRING = "";
        public static string ZERO = "0";
        public static string XML_PATH_HEADER = "/";
        public static string XML_PATH_ATTRIBUTE = "/@";
    }
}
