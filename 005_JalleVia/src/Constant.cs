/*
 * Holds the shared names, flag strings, lock objects and enums of a fingerprint device service:
 * library and header names, the element and attribute names of the device store, XPath pieces,
 * exception message prefixes and request and capture kinds. Every field is a public static string
 * or object, set once when the class is first used. EnumDescription turns an enum value into the
 * text of its Description attribute, falling back to the member name.
 */
using System;
using System.ComponentModel;

namespace JalleVia
{
    public class Constant
    {
        public static string PRECISION_RDSERVICEAPI_DLL = "RDServiceAPI.dll";
        /// <summary>
        /// Three header names, one each for the service, the helper and the application side of the
        /// communication.
        /// </summary>
        public static string COMMUNICATION_SERVICE_HEADER = "RDServiceHeader";
        public static string COMMUNICATION_HELPER_HEADER = "HelperRDServiceHeader";
        public static string COMMUNICATION_APPLICATION_HEADER = "RDServiceApplicationHeader";
        public static string DLL_NOT_LOAD_EXCEPTION_MESSAGE = "RDSERVICE.DLL IS NOT LOADED";
        public static string ACTIVEX_dll_NOT_LOAD_EXCEPTION_MESSAGE = "RDSERVICE_PROXY.DLL IS NOT LOADED";
        public static string RD_SERVICE_ID = "RDService";
        public static string RD_SERVICE_VERSION = "1.0";

        // Names of the device store: the root, each device's elements and their attributes.
        public static string ROOT = "PBDatabase";
        public static string DEVICE_SYNCH = "DeviceSynch";
        public static string SYNCH_DATE = "SynchDate";
        public static string IS_SYNCH = "IsSynch";
        public static string UNIQUE_ID = "UniqueID";
        public static string ID_NAME = "IDName";
        public static string ID_VALUE = "IDValue";
        public static string CUSTOMER = "Customer";
        public static string CUST_NAME = "CustName";
        public static string LOCK_KEY = "LockingKey";
        public static string LOCK_TYPE = "LockingType";
        public static string ISLOCK_STATUS = "IsLockingReq";
        public static string CUST_CODE = "CustCode";
        public static string REGISTRATION = "Registration";
        public static string UUID = "UUID";
        public static string REG_STATUS = "RegStatus";
        public static string EXP_DATE = "ExpiryDate";
        public static string CREATE_DATE = "CreateDate";
        public static string PUBLIC_KEY = "PublicKey";
        public static string ERROR_CODE = "ErrorCode";
        public static string CONFIGURATION = "Configuration";
        public static string PRO_KEY = "ProKey";
        public static string PREPRO_KEY = "PreProKey";
        public static string STAGING_KEY = "StagingKey";
        public static string KEYPOLICY = "KeyPolicy";
        public static string TIMEOUT = "TimeOut";
        public static string TIMESYNC = "TimeSync";
        public static string DIA_STATUS = "DiaStatus";
        public static string KEYACESS_STATUS = "KeyAccessStatus";
        public static string KEYACCESS_TIME = "KeyAccessTime";
        public static string MANUAL_COUNT = "ManualCount";
        public static string REG_COUNT = "RegCount";
        public static string ROT_COUNT = "RotCount";
        public static string UPT_COUNT = "UptCount";

        // XPath steps and the end tag of a ServerXml reply.
        public static string XML_PATH_HEADER = "/";
        public static string XML_PATH_ATTRIBUTE = "/@";
        public static string FORWARD_SLASH = "/";
        /// <summary>
        /// Concatenated once during type initialization, so it holds whatever
        /// XMLConstant.XML_HEADER is at that moment, wrapped as a closing tag.
        /// </summary>
        public static string XML_END_TAG = "</" + XMLConstant.XML_HEADER + ">";

        /// <summary>
        /// Two encodings of the same flags: "1"/"0" and the upper-case words "TRUE"/"FALSE".
        /// </summary>
        public static string TRUE_STRING = "1";
        public static string FALSE_STRING = "0";
        public static string TRUE_UPPERSTRING = "TRUE";
        public static string FALSE_UPPERSTRING = "FALSE";
        public static string EMPTY = "";
        public static string COMP_CHAR = ",";
        public static string NMPOINTS = "NMPOINTS";
        public static string FMR = "FMR";
        public static string ISO = "ISO";
        public static string XML = "XML";

        // The scanner library file beside the program, and the signer its certificate must name.
        public static string BIN_FILE_FOLDER_PATH = "PBRDServiceAPI.dll";
        public static string COMPANY_NAME = "Precision";

        /// <summary>
        /// Three separate process-wide monitor objects; only code that locks the same object is
        /// serialized, so sections guarded by different ones can run together.
        /// </summary>
        public static object lockobject = new object();
        public static object lockStart = new object();
        public static object lockStart2 = new object();

        /// <summary>
        /// Copied from Logger.LOG_TYPE_EXCEPTION when the class initializes.
        /// </summary>
        public static uint Logger_Type_ERROR = JalleVia.Logger.LOG_TYPE_EXCEPTION;
        public static string START_METHOD = "Start";
        /// <summary>
        /// Message prefixes that name the failing operation; each ends in ": " so the error detail
        /// can follow directly.
        /// </summary>
        public static string EXCEPTION = "FormDatabaseXml failed: ";
        public static string EXCEPTION_APND = "AppendnewSerial failed: ";
        public static string EXCEPTION_SPLIT = "SplitDatabasexml failed: ";
        public static string EXCEPTION_SYNCH = "GetSyncDetails failed: ";
        public static string EXCEPTION_CUST = "Customer details failed: ";
        public static string EXCEPTION_REG = "Registration details failed: ";
        public static string EXCEPTION_CONFIG = "Configuration details failed: ";
        public static string EXCEPTION_COUNT = "Count, unique id or key update failed: ";
        public static string EXCEPTION_DEV = "UpdateDeviceSynchronization failed: ";
        public static string EXCEPTION_DBREAD = "getDatbasexml failed: ";
        public static string EXCEPTION_REV = "WriteXml failed: ";
        public static string EXCEPTION_SERIAL = "getLatestSerialFromDatabase failed: ";

        /// <summary>
        /// Error codes of the device service's replies.
        /// </summary>
        public enum ErrorCode
        {
            /// <summary>
            /// Full qualification is needed because this nested enum shares the name ErrorCode with
            /// the namespace-level type. Its members take their numbers from that type, so casting
            /// either one to an integer gives the same code.
            /// </summary>
            INVALID_REQUEST_INPUT = JalleVia.ErrorCode.PB_INVALID_ARGUMENT,
            GENERIC_ERROR = JalleVia.ErrorCode.PB_FAILURE
        }
        /// <summary>
        /// Finds the enum field whose name matches ToString, then returns its first
        /// DescriptionAttribute text, or the bare name if it has none. For example,
        /// Request_Type.Device2 gives "Device2", and FingerPosition.RIGHT_INDEX, which has no
        /// attribute, gives "RIGHT_INDEX".
        /// </summary>
        public static string EnumDescription(Enum value)
        {
            // A value that matches no single field, such as (FingerPosition)42 (ToString "42") or
            // a null value, fails inside this block. The failure is rethrown as a plain Exception
            // whose message is the full text of the original one.
            try
            {
                var enumName = value.ToString();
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
                    return enumName;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Numbered 0 to 10, with the right hand 1 to 5 and the left hand 6 to 10, each from thumb
        /// to little. The default value of the enum is UNKNOWN.
        /// </summary>
        public enum FingerPosition
        {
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
        /// <summary>
        /// No explicit numbers, so members count from 0 (GetFeatureAccrual = 0, Device2 = 13). Each
        /// description equals its member name, so EnumDescription returns the same text as
        /// ToString.
        /// </summary>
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
            [Description("GetFeatures")]
            GetFeatures,
            [Description("Device2")]
            Device2,
        }
        /// <summary>
        /// No Description attributes: FMR = 0, FIR = 1, IIR = 2, and EnumDescription returns these
        /// names.
        /// </summary>
        public enum ImageFormat
        {
            FMR,
            FIR,
            IIR
        }
        /// <summary>
        /// Counted from 0 to 3, from BIOM_API to CaptureBFD. Each description matches its member
        /// name.
        /// </summary>
        public enum Capture_Component
        {
            [Description("BIOM_API")]
            BIOM_API,
            [Description("Aarogyasri")]
            Aarogyasri,
            [Description("RDService")]
            RDService,
            [Description("CaptureBFD")]
            CaptureBFD,
        }
    }

}
