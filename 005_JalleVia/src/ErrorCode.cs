namespace JalleVia
{
    /// <summary>
    /// Defines the list of error code constants.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Represents Precision - Ready for capture.
        /// </summary>
        [System.ComponentModel.Description("Precision - Ready for capture")]
        PB_TRUE = 0,
        /// <summary>
        /// Represents Precision - Failure.
        /// </summary>
        [System.ComponentModel.Description("Precision - Failure")]
        PB_FALSE = -1,
        /// <summary>
        /// Represents Precision - Argument is empty.
        /// </summary>
        [System.ComponentModel.Description("Precision - Argument is empty")]
        PB_ARGUMENT_NULL = -5,
        /// <summary>
        /// Represents Precision - Invalid argument.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid argument")]
        PB_INVALID_ARGUMENT = -6,
        /// <summary>
        /// Represents Precision - Internal exception.
        /// </summary>
        [System.ComponentModel.Description("Precision - Internal exception")]
        PB_INTERNAL_EXCEPTION = 999,
        /// <summary>
        /// Represents the Failure
        /// </summary>
        PB_FAILURE = -1,
        /// <summary>
        /// Represents the Capture Failed
        /// </summary>
        PB_CAPTURE_FAILED = -200,
        /// <summary>
        /// Represents the No Scanner Found
        /// </summary>
        PB_NO_SCANNER_FOUND = -206,
        /// <summary>
        /// Represents the Start Capture already Invoked
        /// </summary>
        PB_START_CAPTURE_ALREADY_INVOKED = -207,
        /// <summary>
        /// Represents the Scanner Unplugged
        /// </summary>
        PB_SCANNER_UNPLUGGED = -210,
        /// <summary>
        /// Represents the Image quality failed
        /// </summary>
        PB_IMAGE_QUALITY_FAILED = -221,
        /// <summary>
        /// Represents Precision - User id is empty.
        /// </summary>
        [System.ComponentModel.Description("Precision - User id is empty")]
        PB_USERID_EMPTY = -1001,
        /// <summary>
        /// Represents Precision - FingerID is empty.
        /// </summary>
        [System.ComponentModel.Description("Precision - FingerID is empty")]
        PB_FINGERID_EMPTY = -1002,
        /// <summary>
        /// Represents Precision - FingerID is invalid.
        /// </summary>
        [System.ComponentModel.Description("Precision - FingerID is invalid")]
        PB_FINGERID_INVALID = -1003,
        /// <summary>
        /// Represents Precision - Capture Attempt is empty.
        /// </summary>
        [System.ComponentModel.Description("Precision - Capture attempt is empty")]
        PB_CAPTURE_ATTEMPT_EMPTY = -1004,
        /// <summary>
        /// Represents Precision - Capture Attempt is invalid.
        /// </summary>
        [System.ComponentModel.Description("Precision - Capture attempt is invalid")]
        PB_CAPTURE_ATTEMPT_INVALID = -1005,
        /// <summary>
        /// Represents Precision - Request Type is invalid.
        /// </summary>
        [System.ComponentModel.Description("Precision - Request type is invalid")]
        PB_REQUEST_TYPE_INVALID = -1006,
        /// <summary>
        /// Represents Precision - Log status is invalid.
        /// </summary>
        [System.ComponentModel.Description("Precision - Log status is invalid")]
        PB_LOG_STATUS_INVALID = -1007,
        /// <summary>
        /// Represents Precision - Save Image is invalid.
        /// </summary>
        [System.ComponentModel.Description("Precision - Save Image is invalid")]
        PB_SAVE_IMAGE_INVALID = -1008,
        /// <summary>
        /// Represents Precision - Enable encryption is invalid.
        /// </summary>
        [System.ComponentModel.Description("Precision - Enable encryption is invalid")]
        PB_ENABLE_ENCRYPTION_INVALID = -1009,
        /// <summary>
        /// Represents Precision - GUI required is invalid.
        /// </summary>
        [System.ComponentModel.Description("Precision - GUI required is invalid")]
        PB_GUI_REQUIRED_INVALID = -1010,
        /// <summary>
        /// Represents Precision - Unable to communicate to Application.
        /// </summary>
        [System.ComponentModel.Description("Precision - Unable to communicate to Application")]
        PB_UNABLE_CONNECT_PRECISION_BIOMETRIC_COMMUNICATION_APP = -1011,
        /// <summary>
        /// Represents Precision - Unable to communicate failed for the Application.
        /// </summary>
        [System.ComponentModel.Description("Precision - Unable to communicate failed for the Application")]
        PB_UNABLE_TRANSFER_DATA_PRECISION_BIOMETRIC_COMMUNICATION_APP = -1012,
        /// <summary>
        /// Represents Precision - Component is invalid.
        /// </summary>
        [System.ComponentModel.Description("Precision - Component is invalid")]
        PB_CAPTURE_COMPONENT_INVALID = -1013,
        /// <summary>
        /// Represents Precision - Live Template is empty.
        /// </summary>
        [System.ComponentModel.Description("Precision - Live Template is empty")]
        PB_LIVE_TEMPLATE_EMPTY = -1014,
        /// <summary>
        /// Represents Precision - Database template is empty.
        /// </summary>
        [System.ComponentModel.Description("Precision - Database template is empty")]
        PB_DB_TEMPLATE_EMPTY = -1015,
        /// <summary>
        /// Represents Precision - Biometric SDK is not installed.
        /// </summary>
        [System.ComponentModel.Description("Precision - Biometric SDK is not installed")]
        PB_BIOMETRIC_SDK_NOT_INSTALLED = -1016,
        /// <summary>
        /// Represents Precision - Communication failed for the biometric SDK.
        /// </summary>
        [System.ComponentModel.Description("Precision - Communication failed for the biometric SDK")]
        PB_BIOMETRIC_SDK_COMMUNICATION_EXCEPTION = -1017,
        /// <summary>
        /// Represents Precision - Biometric library not available.
        /// </summary>
        [System.ComponentModel.Description("Precision - Biometric library not available")]
        PB_BIOMETRIC_DLL_NOT_AVAILABLE = -1018,
        /// <summary>
        /// Represents Precision - Biometric library is not valid.
        /// </summary>
        [System.ComponentModel.Description("Precision - Biometric library is not valid")]
        PB_BIOMETRIC_DLL_NOT_VALID = -1019,
        /// <summary>
        /// Represents Precision - Biometric Device is not connected to the system, please connect and try again.
        /// </summary>
        [System.ComponentModel.Description("Precision - Biometric Device is not connected to the system, please connect and try again")]
        PB_SCANNER_NOT_FOUND = -1020,
        /// <summary>
        /// Represents Precision - Biometric scanner is not registered with UIDAI.
        /// </summary>
        [System.ComponentModel.Description("Precision - Biometric scanner is not registered with UIDAI")]
        PB_SCANNER_NOT_REGISTERED = -1021,
        /// <summary>
        /// Represents Precision - Biometric Device is ready for capture.
        /// </summary>
        [System.ComponentModel.Description("Precision - Biometric Device is ready for capture")]
        PB_BIOMETRIC_DEVICE_READY_CAPTURE = -1022,
        /// <summary>
        /// Represents Precision - Database Corrupted.
        /// </summary>
        [System.ComponentModel.Description("Precision - Database Corrupted")]
        PB_BIOMETRIC_DATABASE_CORRUPTED = -1023,
        /// <summary>
        /// Represents Precision - Device UUID Not available.
        /// </summary>
        [System.ComponentModel.Description("Precision - Device UUID Not available")]
        PB_DEVICE_UUID_NOT_AVAILABLE = -1024,
        /// <summary>
        /// Represents Precision - Connected scanner is incompatible.
        /// </summary>
        [System.ComponentModel.Description("Precision - Connected Scanner is incompatible")]
        PB_UNAUTHORISED_DEVICE = -1044,
        /// <summary>
        /// Represents Precision - Invalid PidOptions input. XML should strictly adhere to spec.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid PidOptions input. XML should strictly adhere to spec")]
        PB_RDSERVICE_INVALID_PIDOPTIONS = 100,
        /// <summary>
        /// Represents Precision - Invalid value for fType.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid value for fType")]
        PB_RDSERVICE_INVALID_FTYPE = 110,
        /// <summary>
        /// Represents Precision - Invalid value for fCount.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid value for fCount")]
        PB_RDSERVICE_INVALID_FCOUNT = 120,
        /// <summary>
        /// Represents Precision - Invalid value for iType.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid value for iType")]
        PB_RDSERVICE_INVALID_ITYPE = 130,
        /// <summary>
        /// Represents Precision - Invalid value for iCount.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid value for iCount")]
        PB_RDSERVICE_INVALID_ICOUNT = 140,
        /// <summary>
        /// Represents Precision - Invalid value for pidVer.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid value for pidVer")]
        PB_RDSERVICE_INVALID_PID_VER = 150,
        /// <summary>
        /// Represents Precision - Invalid value for timeout.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid value for timeout")]
        PB_RDSERVICE_INVALID_TIMEOUT = 160,
        /// <summary>
        /// Represents Precision - Invalid value for posh.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid value for posh")]
        PB_RDSERVICE_INVALID_POSITION = 170,
        /// <summary>
        /// Represents Precision - Face matching is not supported.
        /// </summary>
        [System.ComponentModel.Description("Precision - Face matching is not supported")]
        PB_RDSERVICE_FACE_MATCHING_NOT_SUPPORTED = 180,
        /// <summary>
        /// Represents Precision - Invalid value for format.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid value for format")]
        PB_RDSERVICE_INVALID_FORMAT = 190,
        /// <summary>
        /// Represents Precision - Invalid Demo structure.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid Demo structure")]
        PB_RDSERVICE_INVALID_DEMO_STRUCTURE = 200,
        /// <summary>
        /// Represents Precision - Protobuf format not supported.
        /// </summary>
        [System.ComponentModel.Description("Precision - Protobuf format not supported")]
        PB_RDSERVICE_PROTOBUFF_NOT_SUPPORTED = 210,
        /// <summary>
        /// Represents Precision - Capture timed out.
        /// </summary>
        [System.ComponentModel.Description("Precision - Capture timed out")]
        PB_RDSERVICE_CAPTURE_TIMEOUT = 700,
        /// <summary>
        /// Represents Precision - Being used by another application.
        /// </summary>
        [System.ComponentModel.Description("Precision - Being used by another application")]
        PB_RDSERVICE_DEVICE_BUSY = 710,
        /// <summary>
        /// Represents Precision - Device not ready.
        /// </summary>
        [System.ComponentModel.Description("Precision - Device not ready")]
        PB_RDSERVICE_DEVICE_NOT_READY = 720,
        /// <summary>
        /// Represents Precision - Capture Failed.
        /// </summary>
        [System.ComponentModel.Description("Precision - Capture Failed")]
        PB_RDSERVICE_CAPTURE_FAILED = 730,
        /// <summary>
        /// Represents Precision - Device needs to be re-initialized.
        /// </summary>
        [System.ComponentModel.Description("Precision - Device needs to be re-initialized")]
        PB_RDSERVICE_DEVICE_NEED_RE_INITIALIZE = 740,
        /// <summary>
        /// Represents Precision - RD Service does not support fingerprints.
        /// </summary>
        [System.ComponentModel.Description("Precision - RD Service does not support fingerprints")]
        PB_RDSERVICE_FINGERPRINT_NOT_SUPPORTED = 750,
        /// <summary>
        /// Represents Precision - RD Service does not support Iris.
        /// </summary>
        [System.ComponentModel.Description("Precision - RD Service does not support Iris")]
        PB_RDSERVICE_IRIS_NOT_SUPPORTED = 760,
        /// <summary>
        /// Represents Precision - Invalid URL.
        /// </summary>
        [System.ComponentModel.Description("Precision - Invalid URL")]
        PB_RDSERVICE_INVALID_URL = 770,
        /// <summary>
        /// Represents Precision - Internal error.
        /// </summary>
        [System.ComponentModel.Description("Precision - Internal error")]
        PB_RDSERVICE_INTERNAL_ERROR = 999,
    }
}
