namespace SecugenCaptureHelper
{
    /// <summary>
    /// Values that OutputParam builds its defaults and XPaths from.
    /// </summary>
    public class ConstantsHelper
    {
        public static string EMPTY_STRING = "";
        public static string ZERO = "0";
        public static string XML_260 = "/";
        public static string XM_264 = "/@";
    }
}
