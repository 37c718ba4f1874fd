using System;
using System.ComponentModel;

namespace JalleVia
{
    /// <summary>
    /// All fields are public static and not readonly, so any caller can reassign them at run time.
    /// </summary>
    public class Constant
    {
        public static string PRECISION_RDSERVICEAPI_DLL = "RDServiceAPI.dll";
        public static string COMMUNICATION_SERVICE_HEADER = "RDServiceHeader";
        public static string COMMUNICATION_HELPER_HEADER = "HelperRDServiceHeader";
        public static string COMMUNICATION_APPLICATION_HEADER = "RDServiceApplicationHeader";
        public static string DLL_NOT_LOAD_EXCEPTION_MESSAGE = "RDSERVICE.DLL IS NOT LOADED";
        public static string ACTIVEX_dll_NOT_LOAD_EXCEPTION_MESSAGE = "RDSERVICE_PROXY.DLL IS NOT LOADED";
        public static string RD_SERVICE_ID = "RDService";
        public static string RD_SERVICE_VERSION = "1.0";
        public static string EnumDescription(Enum value)
        {
            try
            {
                var enumName = value.ToString();
                // GetField looks the member up by the ToString name. A value with no named member,
                // such as a cast number or a combination of flags, finds no field, and the
                // resulting error is rethrown below.
                var desc = value
                    .GetType()
                    .GetField(enumName)
                    .GetCustomAttributes(typeof(DescriptionAttribute), inherit: false);



                if (desc.Length > 0)
                {
                    return ((DescriptionAttribute)desc[0]).Description;
                }
                else
                {
                    // Members without a Description attribute fall back to their own name, so
                    // ImageFormat and FingerPosition values return names like FMR or RIGHT_THUMB.
                    return enumName;
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message is the full text of
                // the original, so callers lose the original exception type and can only match on
                // the message.
                throw new Exception(ex.ToString());
            }
        }
        public enum FingerPosition
        {
            /// <summary>
            /// Right-hand fingers take 1 to 5 and left-hand fingers 6 to 10, thumb first, so the
            /// numbering relies on these explicit values rather than declaration order.
            /// </summary>
            UNKNOWN = 0,
            RIGHT_THUMB = 1,
            RIGHT_INDEX = 2,
            RIGHT_MIDDLE = 3,
            RIGHT_RING = 4,
            RIGHT_LITTLE = 5,
            LEFT_THUMB = 6,
            LEFT_INDEX = 7,
            LEFT_MIDDLE = 8,
            LEFT_RING = 9,
            LEFT_LITTLE = 10
        }
        public enum Request_Type
        {
            [Description("GetFeatureAccrual")]
            GetFeatureAccrual,
            [Description("GetFeature")]
            GetFeature,
            [Description("GetFeatureUIDAIData")]
            GetFeatureUIDAIData,
            [Description("GetFeatureTFAData")]
            GetFeatureTFAData,
            [Description("GetFeatureBFDData")]
            GetFeatureBFDData,
            [Description("GetFeatureNPCIData")]
            GetFeatureNPCIData,
            [Description("FormBFDData")]
            FormBFDData,
            [Description("ClearBFDData")]
            ClearBFDData,
            [Description("BioCompare")]
            BioCompare,
            [Description("IsScannerConnected")]
            IsScannerConnected,
            [Description("StopCapture")]
            StopCapture,
            [Description("GetDeviceInfo")]
            GetDeviceInfo,
        }
        public enum ImageFormat
        {
            FMR,
            FIR,
            IIR
        }
        public enum Capture_Component
        {
            [Description("BIOM_API")]
            BIOM_API,
            [Description("Aarogyasri")]
            Aarogyasri,
            [Description("RDService")]
            RDService,
        }
    }

}
