/*
 * Exposes request-type names and device identifiers as static string fields, each taken from
 * PMH_STRING_CONSTANTS before the class is first used.
 */
using System;


namespace PrecisionManagementHelper
{
    public class Constants
    {
        /// <summary>
        /// These fields are static but not readonly, so any code can reassign one, and every later
        /// reader then sees the new value.
        /// </summary>
        public static String DOWNLOAD_FILE_REQUEST = PMH_STRING_CONSTANTS.CONST_DOWNLOAD_FILE_REQUEST;
        public static String SEND_HTTP_REQUEST = PMH_STRING_CONSTANTS.CONST_SEND_HTTP_REQUEST;
        public static String DEVICE_PB510 = PMH_STRING_CONSTANTS.CONST_DEVICE_PB510;
        public static String DEVICE_PB300 = PMH_STRING_CONSTANTS.CONST_DEVICE_PB300;
        public static String DEVICE_PB400 = PMH_STRING_CONSTANTS.CONST_DEVICE_PB400;
        public static String DEVICE_CSD200 = PMH_STRING_CONSTANTS.CONST_DEVICE_CSD200;
        public static String DEVICE_DEFAULT = PMH_STRING_CONSTANTS.CONST_DEVICE_DEFAULT;
    }
}
