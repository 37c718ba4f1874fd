/*
 * Names the elements and attributes of the messages exchanged with the communications application,
 * and reads the request type from such a message. The names are public static fields that are not
 * readonly, so any code can read them and also reassign them at run time, which would change every
 * path built from them. CheckRequestType parses the text and builds its path from
 * Constant.FORWARD_SLASH, XML_HEADER, Constant.XML_PATH_ATTRIBUTE and XML_REQUEST_TYPE. It returns
 * the value of that attribute, and a missing attribute or badly formed XML ends as a plain
 * Exception.
 */
using System;
using System.Xml;

namespace JalleVia
{
    /// <summary>
    /// Element names for the XML exchanged with the communications application. The values are
    /// plain XML names; readers join them into an XPath with Constant.XML_PATH_HEADER.
    /// </summary>
    public class XMLConstant
    {
        /// <summary>
        /// XML_HEADER is the root element name that the path in CheckRequestType starts from.
        /// </summary>
        public static string XML_HEADER = "ServerXml";
        public static string XML_REQUEST_TYPE = "RequestType";
        public static string XML_CAPTURE_COMPONENT = "CaptureComponent";
        public static string XML_USERID = "UserID";
        public static string XML_FINGERID = "Finger";
        public static string XML_ENABLE_LOG = "EnableLog";
        public static string XML_LOCAL_FILE_PATH = "LocalFilePath";
        public static string XML_SESSION_ID = "SessionID";
        public static string XML_SAVE_IMAGE = "SaveImage";
        public static string XML_ENABLE_ENCRYPTION = "EnableEncryption";
        public static string XML_TIME_STAMP = "TimeStamp";
        public static string XML_WINDOW_TILE = "WindowTitle";
        public static string XML_IS_GUI_REQUIRED = "isGUIRequired";
        public static string XML_SERVER_DATA = "ServerData";
        public static string XML_UIDAI_XML_VERSION = "UIDAIXMLVersion";
        public static string XML_DEMO_XML = "DemoXML";
        public static string XML_PV_XML = "PvXML";
        public static string XML_UIDAI_CERT_FILE = "UIDAICertFile";
        public static string XML_UIDAI_CERT = "UIDAICert";
        /// <summary>
        /// Field names do not always match their values; XML_LIVE_TEMPLATE holds TemplateISO and
        /// XML_WINDOW_TILE holds WindowTitle, so search by value when tracing what appears in a
        /// message.
        /// </summary>
        public static string XML_LIVE_TEMPLATE = "TemplateISO";
        public static string XML_DB_TEMPLATE = "DBTemplate";
        public static string XML_TIMEOUT = "TimeOut";
        public static string XML_LOCKING_KEY = "LockingKey";
        public static string XML_OTP = "OTP";
        public static string XML_PIN = "PIN";
        public static string XML_WADH = "WADH";
        public static string XML_KEY_CREATED_DATE = "KeyCreatedDate";
        public static string XML_PROCESSOR_ID = "ProcessorID";
        public static string XML_ENC_CERT = "EncryptionCertificate";
        public static string XML_FEATURE = "Feature";
        public static string XML_STRING_IMAGE = "StringImage";
        public static string XML_VERSION_NUMBER = "VersionNumber";
        public static string XML_NFIQ_VALUE = "NfiqValue";
        public static string XML_SERIAL_NUMBER = "SerialNumber";
        public static string XML_USER_SERIAL_NUMBER = "UserSerialNumber";
        public static string XML_DEVICE_MODEL = "DeviceModel";
        public static string XML_DEVICE_MAKE = "DeviceMake";
        public static string XML_COMPUTER_MAC_ID = "ComputerMACID";
        public static string XML_BMP_IMAGE_DATA = "BMPImageData";
        public static string XML_SAVED_IMAGE_PATH = "SavedImagePath";
        public static string XML_ERROR_CODE = "ErrorCode";
        public static string XML_ERROR_MSG = "ErrorMessage";
        public static string XML_DLL_DATA = "DLLData";
        public static string XML_DATA_XML = "DataXML";
        public static string XML_DATA_TYPE_XML = "DataTypeXML";
        public static string XML_HMAC_XML = "HmacXML";
        /// <summary>
        /// From here on the values are upper case; XML names are case-sensitive, so each must match
        /// the message text exactly.
        /// </summary>
        public static string XML_UIDAI_ENC_SESSION_KEY = "UIDAIENCSESSIONKEY";
        public static string XML_LS_SESSION_KEY = "LSSESSIONKEY";
        public static string XML_UIDAI_CERT_EXPIRY_DATE = "UIDAICERTEXPIRYDATE";
        public static string XML_TERMINAL_ID = "TERMINALID";
        public static string XML_BFD_CAPTURE_STATUS = "BFDCAPTURESTATUS";
        public static string XML_DE63_DATA = "DE63DATA";
        public static string XML_DE127_PARTIAL_DATA = "DE127PARTIALDATA";
        public static string XML_DPID = "DPID";
        public static string XML_DC = "DC";
        public static string XML_MI = "MI";
        public static string XML_NM_POINTS = "NMPOINTS";
        public static string XML_CAPTURE_ATTEMPT = "CAPTUREATTEMPT";
        public static string XML_RDSERVICE_ID = "RDSERVICEID";
        public static string XML_RDSERVICE_VER = "RDSERVICEVER";
        public static string XML_DEVICE_CODE = "DEVICECODE";
        public static string XML_MC = "MC";
        public static string XML_FCOUNT = "FCOUNT";
        public static string XML_FTYPE = "FTYPE";
        public static string XML_ICOUNT = "ICOUNT";
        public static string XML_ITYPE = "ITYPE";
        public static string XML_PCOUNT = "PCOUNT";
        public static string XML_PTYPE = "PTYPE";
        public static string XML_TOKEN = "TOKEN";
        public static string XML_TXN_NO = "TXNNO";



        /// <summary>
        /// An instance is needed only to call CheckRequestType, which is not static; the constants
        /// are reached through the class name.
        /// </summary>
        public XMLConstant()
        {

        }


        /// <summary>
        /// Returns the RequestType attribute of the root element; for a ServerXml root whose
        /// RequestType attribute is Capture it returns Capture. The text is parsed again on every
        /// call and nothing is cached.
        /// </summary>
        public string CheckRequestType(string strData)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // message names.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(strData);
                // The path selects the RequestType attribute of the root, as toString writes it,
                // for example "/ServerXml/@RequestType".
                if (xmlDoc.SelectSingleNode((Constant.FORWARD_SLASH + XML_HEADER + Constant.XML_PATH_ATTRIBUTE + XML_REQUEST_TYPE)) == null)
                {
                   
                    // A root with another name, or one without the attribute, lands here; the
                    // catch just below picks up this Exception and wraps it again.
                    throw new Exception("Request Type XML Tag not found!");
                }
                else
                {
                    // Value is read from the selected attribute node itself.
                    return xmlDoc.SelectSingleNode((Constant.FORWARD_SLASH + XML_HEADER + Constant.XML_PATH_ATTRIBUTE + XML_REQUEST_TYPE)).Value.ToString();
                }

            }
            catch (Exception requestEx)
            {
                
                // Uses the caught exception's full ToString text, stack trace included, as the new
                // message, so callers get a plain Exception whose Message holds all of that text,
                // and the original is not kept as InnerException.
                throw new Exception(requestEx.ToString()); 
            }
        }
       
    }
}
