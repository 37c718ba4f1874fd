/*
 * Holds one request's parameters and converts them to and from an XML text form. Most parameters
 * are strings; there is also a list of finger positions and two enum selectors. toString writes
 * every field as a child element of one root element, and the root's attributes carry the request
 * type and capture component text. parseString reads the same element names back and overwrites
 * only the fields whose node is present. validateparameter checks the filled object against a
 * request type and capture component, throwing a PBException with a specific ErrorCode at the
 * first rule that fails. Within parseString, the request type and the finger count are read before
 * the finger list, because the finger loop depends on both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace JalleVia
{
    /// <summary>
    /// DataContractSerializer writes only the properties tagged DataMember. RequestType and
    /// CaptureCompnent have no tag, so they are left out of that form and travel instead as root
    /// attributes in the XML built by toString.
    /// </summary>
    [DataContract]
    public class InputParam
    {
        /// <summary>
        /// Backing fields for the properties below. The constructor gives every string field a
        /// non-null starting value, and parseString only assigns InnerText or attribute text, so
        /// neither path leaves a string field null.
        /// </summary>
        private string m_UserID;
        /// <summary>
        /// Stays null after construction. parseString replaces it with a new list only for the five
        /// finger-capture request types, and validateparameter treats null and an empty list alike.
        /// </summary>
        private List<Constant.FingerPosition> m_FingerID;
        private string m_EnableLog;
        private string m_LocalFilePath;
        private string m_SessionID;
        private string m_SaveImage;
        private string m_EnableEncryption;
        private string m_TimeStamp;
        private string m_WindowTitle;
        private string m_IsGUIRequired;
        private string m_ServerData;
        private string m_CaptureAttempt;
        private string m_UIDAIXMLVersion;
        private string m_DemoXML;
        private string m_PvXML;
        private string m_UIDAICertFile;
        private string m_UIDAICert;
        private string m_LiveTemplate;
        private string m_DBTemplate;
        /// <summary>
        /// parseString reads this as the number of numbered finger child elements to look for, and
        /// only when the text consists entirely of digits.
        /// </summary>
        private string m_fCount;
        private string m_fType;
        private string m_iCount;
        private string m_iType;
        private string m_pCount;
        private string m_pType;
        private string m_format;
        private string m_timeout;
        private string m_otp;
        private string m_pin;
        private string m_wadh;
        private string m_env;
        private string m_rdsId;
        private string m_rdsVer;
        private string m_DeviceCode;
        private string m_ManufacturerCert;
        private string m_errCode;
        private string m_isUIRequired;
        private string m_pidOptsVer;
        private string m_lockingKey;
        private string m_createdDate;
        private string m_processorID;
        private string m_encCertificate;
        private string m_tkn;
        private string m_txno;

        #region "Properties"
        /// <summary>
        /// Required, ignoring trailing whitespace, only when validateparameter sees GetFeature or
        /// GetFeatures together with CaptureBFD.
        /// </summary>
        [DataMember]
        public string UserID
        {
            get { return this.m_UserID; }
            set { this.m_UserID = value; }
        }
        /// <summary>
        /// toString writes the entries as numbered children of the finger element in list order,
        /// with suffixes starting at 1. parseString rebuilds the list from those children.
        /// </summary>
        [DataMember]
        public List<Constant.FingerPosition> FingerID
        {
            get { return this.m_FingerID; }
            set { this.m_FingerID = value; }
        }
        /// <summary>
        /// Kept as text. validateparameter only requires that a non-blank value parse as an int, so
        /// surrounding spaces are allowed but text such as "yes" is rejected with
        /// PB_LOG_STATUS_INVALID.
        /// </summary>
        [DataMember]
        public string EnableLog
        {
            get { return this.m_EnableLog; }
            set { this.m_EnableLog = value; }
        }
        [DataMember]
        public string LocalFilePath
        {
            get { return this.m_LocalFilePath; }
            set { this.m_LocalFilePath = value; }
        }
        [DataMember]
        public string SessionID
        {
            get { return this.m_SessionID; }
            set { this.m_SessionID = value; }
        }
        /// <summary>
        /// Checked by validateparameter with the same int-parse rule as EnableLog, but failing with
        /// PB_SAVE_IMAGE_INVALID.
        /// </summary>
        [DataMember]
        public string SaveImage
        {
            get { return this.m_SaveImage; }
            set { this.m_SaveImage = value; }
        }
        /// <summary>
        /// Same int-parse rule again, failing with PB_ENABLE_ENCRYPTION_INVALID when a non-blank
        /// value is not an integer.
        /// </summary>
        [DataMember]
        public string EnableEncryption
        {
            get { return this.m_EnableEncryption; }
            set { this.m_EnableEncryption = value; }
        }
        [DataMember]
        public string TimeStamp
        {
            get { return this.m_TimeStamp; }
            set { this.m_TimeStamp = value; }
        }
        /// <summary>
        /// Written and read under the XMLConstant.XML_WINDOW_TILE element name.
        /// </summary>
        [DataMember]
        public string WindowTitle
        {
            get { return this.m_WindowTitle; }
            set { this.m_WindowTitle = value; }
        }
        /// <summary>
        /// validateparameter rewrites an accepted value in place to Constant.TRUE_UPPERSTRING or
        /// Constant.FALSE_UPPERSTRING. Reading this after validation therefore gives the upper-case
        /// constant, not the text that was parsed.
        /// </summary>
        [DataMember]
        public string IsGUIRequired
        {
            get { return this.m_IsGUIRequired; }
            set { this.m_IsGUIRequired = value; }
        }
        [DataMember]
        public string ServerData
        {
            get { return this.m_ServerData; }
            set { this.m_ServerData = value; }
        }
        /// <summary>
        /// For GetFeatureTFAData this must be a non-blank integer. parseString also normalises it
        /// through Convert.ToInt32, so "007" is stored as "7".
        /// </summary>
        [DataMember]
        public string CaptureAttempt
        {
            get { return this.m_CaptureAttempt; }
            set { this.m_CaptureAttempt = value; }
        }
        [DataMember]
        public string UIDAIXMLVersion
        {
            get { return this.m_UIDAIXMLVersion; }
            set { this.m_UIDAIXMLVersion = value; }
        }
        [DataMember]
        public string DemoXML
        {
            get { return this.m_DemoXML; }
            set { this.m_DemoXML = value; }
        }
        [DataMember]
        public string PvXML
        {
            get { return this.m_PvXML; }
            set { this.m_PvXML = value; }
        }

        /// <summary>
        /// toString writes this element before UIDAICert, while parseString reads UIDAICert first.
        /// Lookup is by element name, so the differing order does not matter.
        /// </summary>
        [DataMember]
        public string UIDAICertFile
        {
            get { return this.m_UIDAICertFile; }
            set { this.m_UIDAICertFile = value; }
        }

        [DataMember]
        public string UIDAICert
        {
            get { return this.m_UIDAICert; }
            set { this.m_UIDAICert = value; }
        }
        /// <summary>
        /// A BioCompare request needs both this and DBTemplate to contain non-whitespace text,
        /// whatever the capture component.
        /// </summary>
        [DataMember]
        public string LiveTemplate
        {
            get { return this.m_LiveTemplate; }
            set { this.m_LiveTemplate = value; }
        }
        /// <summary>
        /// Checked before LiveTemplate in validateparameter, so when both are blank the reported
        /// error is PB_DB_TEMPLATE_EMPTY.
        /// </summary>
        [DataMember]
        public string DBTemplate
        {
            get { return this.m_DBTemplate; }
            set { this.m_DBTemplate = value; }
        }
        /// <summary>
        /// Controls how many finger child elements parseString reads; see the digit rule in the
        /// finger block there.
        /// </summary>
        [DataMember]
        public string fCount
        {
            get { return this.m_fCount; }
            set { this.m_fCount = value; }
        }
        [DataMember]
        public string fType
        {
            get { return this.m_fType; }
            set { this.m_fType = value; }
        }
        [DataMember]
        public string iCount
        {
            get { return this.m_iCount; }
            set { this.m_iCount = value; }
        }
        [DataMember]
        public string iType
        {
            get { return this.m_iType; }
            set { this.m_iType = value; }
        }
        [DataMember]
        public string pCount
        {
            get { return this.m_pCount; }
            set { this.m_pCount = value; }
        }
        [DataMember]
        public string pType
        {
            get { return this.m_pType; }
            set { this.m_pType = value; }
        }
        /// <summary>
        /// Written and read under the XMLConstant.XML_DATA_TYPE_XML element, not under a name
        /// matching this property.
        /// </summary>
        [DataMember]
        public string format
        {
            get { return this.m_format; }
            set { this.m_format = value; }
        }
        [DataMember]
        public string timeout
        {
            get { return this.m_timeout; }
            set { this.m_timeout = value; }
        }
        [DataMember]
        public string otp
        {
            get { return this.m_otp; }
            set { this.m_otp = value; }
        }
        [DataMember]
        public string pin
        {
            get { return this.m_pin; }
            set { this.m_pin = value; }
        }
        [DataMember]
        public string wadh
        {
            get { return this.m_wadh; }
            set { this.m_wadh = value; }
        }
        [DataMember]
        public string env
        {
            get { return this.m_env; }
            set { this.m_env = value; }
        }

        [DataMember]
        public string rdsId
        {
            get { return this.m_rdsId; }
            set { this.m_rdsId = value; }
        }

        [DataMember]
        public string rdsVer
        {
            get { return this.m_rdsVer; }
            set { this.m_rdsVer = value; }
        }

        [DataMember]
        public string DeviceCode
        {
            get { return this.m_DeviceCode; }
            set { this.m_DeviceCode = value; }
        }

        /// <summary>
        /// Mapped to the XMLConstant.XML_MC element in both toString and parseString.
        /// </summary>
        [DataMember]
        public string ManufacturerCert
        {
            get { return this.m_ManufacturerCert; }
            set { this.m_ManufacturerCert = value; }
        }

        [DataMember]
        public string errCode
        {
            get { return this.m_errCode; }
            set { this.m_errCode = value; }
        }

        [DataMember]
        public string isUIRequired
        {
            get { return this.m_isUIRequired; }
            set { this.m_isUIRequired = value; }
        }

        [DataMember]
        public string pidOptsVer
        {
            get { return this.m_pidOptsVer; }
            set { this.m_pidOptsVer = value; }
        }

        [DataMember]
        public string lockingKey
        {
            get { return this.m_lockingKey; }
            set { this.m_lockingKey = value; }
        }

        [DataMember]
        public string createdDate
        {
            get { return this.m_createdDate; }
            set { this.m_createdDate = value; }
        }

        [DataMember]
        public string processorID
        {
            get { return this.m_processorID; }
            set { this.m_processorID = value; }
        }

        [DataMember]
        public string encCertificate
        {
            get { return this.m_encCertificate; }
            set { this.m_encCertificate = value; }
        }
        /// <summary>
        /// Mapped to XMLConstant.XML_TOKEN. No check applies to it in validateparameter.
        /// </summary>
        [DataMember]
        public string tkn
        {
            get { return this.m_tkn; }
            set { this.m_tkn = value; }
        }
        /// <summary>
        /// Mapped to XMLConstant.XML_TXN_NO and copied without any check.
        /// </summary>
        [DataMember]
        public string txno
        {
            get { return this.m_txno; }
            set { this.m_txno = value; }
        }
        /// <summary>
        /// Not a DataMember. parseString sets it from the root's request-type attribute. When that
        /// attribute is missing, it keeps its previous value, or the enum's default on a new
        /// object.
        /// </summary>
        private Constant.Request_Type m_RequestType;
        public Constant.Request_Type RequestType
        {
            get { return this.m_RequestType; }
            set { this.m_RequestType = value; }
        }

        /// <summary>
        /// Set by parseString from the root's capture-component attribute. Like RequestType, it is
        /// absent from data-contract serialization.
        /// </summary>
        private Constant.Capture_Component m_CaptureCompnent;
        public Constant.Capture_Component CaptureCompnent
        {
            get { return this.m_CaptureCompnent; }
            set { this.m_CaptureCompnent = value; }
        }
        #endregion

        /// <summary>
        /// Receives the XML text built by toString and is reassigned on each successful call.
        /// </summary>
        private string m_InputString = string.Empty;
        
        /// <summary>
        /// Gives every string field a non-null start, so toString and validateparameter can run on
        /// an object that was never parsed. Flag-like fields get Constant's true/false strings, and
        /// FingerID stays null. Some fields are set through their properties, which has the same
        /// effect because those setters only store the value.
        /// </summary>
        public InputParam()
        {
            m_UserID = string.Empty;
            m_FingerID = null;
            m_EnableLog = Constant.FALSE_STRING;
            m_LocalFilePath = string.Empty;
            m_SessionID = string.Empty;
            m_SaveImage = Constant.FALSE_STRING;
            m_EnableEncryption = Constant.FALSE_STRING;
            m_TimeStamp = string.Empty;
            m_WindowTitle = string.Empty;
            m_IsGUIRequired = Constant.TRUE_STRING;
            m_ServerData = string.Empty;
            m_CaptureAttempt = Constant.TRUE_STRING;
            m_UIDAIXMLVersion = string.Empty;
            m_DemoXML = string.Empty;
            m_PvXML = string.Empty;
            m_UIDAICert = string.Empty;
            m_UIDAICertFile = string.Empty;
            m_LiveTemplate = string.Empty;
            m_DBTemplate = string.Empty;
            m_fCount = Constant.FALSE_STRING;
            m_fType = string.Empty;
            m_iCount = string.Empty;
            m_iType = string.Empty;
            m_pCount = string.Empty;
            m_pType = string.Empty;
            m_format = Constant.FALSE_STRING;
            m_timeout = string.Empty;
            m_otp = string.Empty;
            m_pin = string.Empty;
            m_wadh = string.Empty;
            m_env = string.Empty;
            m_DeviceCode = string.Empty;
            rdsId = string.Empty;
            rdsVer = string.Empty;
            isUIRequired = Constant.TRUE_STRING;
            m_errCode = string.Empty;
            pidOptsVer = string.Empty;
            ManufacturerCert = string.Empty;
            lockingKey = string.Empty;
            createdDate = string.Empty;
            processorID = string.Empty;
            encCertificate = string.Empty;
            tkn = string.Empty;
            txno = string.Empty;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure throws, so a GetFeature/CaptureBFD
        /// request missing both UserID and FingerID reports PB_USERID_EMPTY. It reads this object's
        /// properties, not XML, so it belongs after parseString or manual assignment. Apart from
        /// normalising IsGUIRequired, it changes no state.
        /// </summary>
        public void validateparameter(Constant.Request_Type reqtype, Constant.Capture_Component captureComponent)
        {
            // UserID is demanded only for the two plain feature request types with CaptureBFD.
            // Null, empty or all-whitespace text counts as missing.
            if (reqtype == Constant.Request_Type.GetFeature || reqtype == Constant.Request_Type.GetFeatures)
            {
                if (captureComponent == Constant.Capture_Component.CaptureBFD)
                {
                    if (UserID == null || UserID.TrimEnd().Length == 0)
                    {
                        throw new PBException(ErrorCode.PB_USERID_EMPTY);
                    }
                }
            }

            // The finger list is required for these five request types, but only with CaptureBFD.
            // Other capture components pass even with a null list.
            if (reqtype == Constant.Request_Type.GetFeature || reqtype == Constant.Request_Type.GetFeatures || reqtype == Constant.Request_Type.GetFeatureBFDData || reqtype == Constant.Request_Type.GetFeatureUIDAIData || reqtype == Constant.Request_Type.GetFeatureTFAData)
            {
                if (captureComponent == Constant.Capture_Component.CaptureBFD)
                {
                    if (FingerID == null || FingerID.Count == 0)
                    {
                        throw new PBException(ErrorCode.PB_FINGERID_EMPTY);
                    }
                }
            }

            // For the TFA request the attempt count must be present and parse as an int. For
            // example, "3 " passes, while "three" (FormatException) or "99999999999"
            // (OverflowException) both end as PB_CAPTURE_ATTEMPT_INVALID.
            if (reqtype == Constant.Request_Type.GetFeatureTFAData)
            {
                if (CaptureAttempt == null || CaptureAttempt.TrimEnd().Length == 0)
                {
                    throw new PBException(ErrorCode.PB_CAPTURE_ATTEMPT_EMPTY);
                }
                else
                {
                    try
                    {
                        // The parsed value n is discarded; the call serves only as a format check,
                        // and any exception it raises is mapped to the error code below.
                        int n = int.Parse(CaptureAttempt.TrimEnd());
                    }
                    catch
                    {
                        throw new PBException(ErrorCode.PB_CAPTURE_ATTEMPT_INVALID);
                    }
                }
            }

            // Null or blank flag values are accepted unchanged; only non-blank text must be an
            // integer. The same pattern repeats below for SaveImage and EnableEncryption, each
            // with its own error code.
            if (EnableLog != null && EnableLog.TrimEnd().Length != 0)
            {
                try
                {
                    int n = int.Parse(EnableLog.TrimEnd());
                }
                catch
                {
                    throw new PBException(ErrorCode.PB_LOG_STATUS_INVALID);
                }

            }

            if (SaveImage != null && SaveImage.TrimEnd().Length != 0)
            {
                try
                {
                    int n = int.Parse(SaveImage.TrimEnd());
                }
                catch
                {
                    throw new PBException(ErrorCode.PB_SAVE_IMAGE_INVALID);
                }
            }

            if (EnableEncryption != null && EnableEncryption.TrimEnd().Length != 0)
            {
                try
                {
                    int n = int.Parse(EnableEncryption.TrimEnd());
                }
                catch
                {
                    throw new PBException(ErrorCode.PB_ENABLE_ENCRYPTION_INVALID);
                }
            }

            // Accepts an exact match of Constant.TRUE_STRING or a case-insensitive match of
            // TRUE_UPPERSTRING, and likewise for false. The upper-case constant is stored back.
            // Anything else is rejected.
            if (IsGUIRequired != null && IsGUIRequired.TrimEnd().Length != 0)
            {
                try
                {
                    if (IsGUIRequired.CompareTo(Constant.TRUE_STRING) == 0 || (string.Compare(IsGUIRequired, Constant.TRUE_UPPERSTRING, true)) == 0)
                    {
                        IsGUIRequired = Constant.TRUE_UPPERSTRING;                     
                    }
                    else if (IsGUIRequired.CompareTo(Constant.FALSE_STRING) == 0 || (string.Compare(IsGUIRequired, Constant.FALSE_UPPERSTRING, true)) == 0)
                    {
                        IsGUIRequired = Constant.FALSE_UPPERSTRING;
                    }
                    else
                    {
                        // This throw lands in the catch below, which throws a fresh PBException
                        // with the same code, so callers see PB_GUI_REQUIRED_INVALID either way.
                        throw new PBException(ErrorCode.PB_GUI_REQUIRED_INVALID);
                    }
                }
                catch
                {
                    throw new PBException(ErrorCode.PB_GUI_REQUIRED_INVALID);
                }
            }
            // BioCompare needs both templates to contain non-whitespace text, and this check runs
            // regardless of the capture component argument.
            if (reqtype == Constant.Request_Type.BioCompare)
            {
                if (DBTemplate == null || DBTemplate.Trim().Length == 0)
                {
                    throw new PBException(ErrorCode.PB_DB_TEMPLATE_EMPTY);
                }
                if (LiveTemplate == null || LiveTemplate.Trim().Length == 0)
                {
                    throw new PBException(ErrorCode.PB_LIVE_TEMPLATE_EMPTY);
                }
            }
        }

        /// <summary>
        /// Builds an indented XML string from every field. The two string arguments, not the
        /// RequestType and CaptureCompnent properties, become the root attributes, so the caller
        /// decides that text. parseString reads the same XMLConstant names, so this output can be
        /// parsed back. The finger list round-trips only if fCount holds the matching count as
        /// digits.
        /// </summary>
        public string toString(string strRequestType, string strCaptureComponent)
        {
            try
            {
                // The writer chain ends in stringBuilder, which collects all the text written
                // through xmlDoc.
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                System.IO.StringWriter writer = new System.IO.StringWriter(stringBuilder);
                System.Xml.XmlTextWriter xmlDoc = new System.Xml.XmlTextWriter(writer);

                // WriteStartDocument(true) emits the XML declaration with standalone set to yes,
                // ahead of the root element.
                xmlDoc.WriteStartDocument(true);
                // Formatting is set after the declaration but before any element, so every element
                // level is indented by two spaces.
                xmlDoc.Formatting = System.Xml.Formatting.Indented;
                xmlDoc.Indentation = 2;

                // Root element; everything written until the matching WriteEndElement near the end
                // is its child.
                xmlDoc.WriteStartElement(XMLConstant.XML_HEADER);

                xmlDoc.WriteStartAttribute(XMLConstant.XML_REQUEST_TYPE);
                xmlDoc.WriteString(strRequestType);
                xmlDoc.WriteEndAttribute();

                xmlDoc.WriteStartAttribute(XMLConstant.XML_CAPTURE_COMPONENT);
                xmlDoc.WriteString(strCaptureComponent);
                xmlDoc.WriteEndAttribute();

                xmlDoc.WriteStartElement(XMLConstant.XML_USERID);
                xmlDoc.WriteString(this.UserID);
                xmlDoc.WriteEndElement();

                // The finger element is always written, and stays empty when FingerID is null.
                // Each entry becomes a child named by appending a 1-based index, so a two-entry
                // list yields XML_FINGERID+"1" and XML_FINGERID+"2", each holding an enum member
                // name.
                xmlDoc.WriteStartElement(XMLConstant.XML_FINGERID);  
                if(this.FingerID != null)
                {
                    for (int i = 0; i < this.FingerID.Count; i++)
                    {
                        xmlDoc.WriteStartElement(XMLConstant.XML_FINGERID + (i + 1).ToString());
                        xmlDoc.WriteString(this.FingerID[i].ToString());
                        xmlDoc.WriteEndElement();
                    }
                }
                xmlDoc.WriteEndElement();

                // Each scalar field follows the same start-element, text, end-element pattern. The
                // order here fixes the layout of the output, but parseString finds elements by
                // name, so reordering would not affect parsing.
                xmlDoc.WriteStartElement(XMLConstant.XML_ENABLE_LOG);
                xmlDoc.WriteString(this.EnableLog);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_LOCAL_FILE_PATH);
                xmlDoc.WriteString(this.LocalFilePath);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_SESSION_ID);
                xmlDoc.WriteString(this.SessionID);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_SAVE_IMAGE);
                xmlDoc.WriteString(this.SaveImage);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_ENABLE_ENCRYPTION);
                xmlDoc.WriteString(this.EnableEncryption);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_TIME_STAMP);
                xmlDoc.WriteString(this.TimeStamp);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_WINDOW_TILE);
                xmlDoc.WriteString(this.WindowTitle);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_IS_GUI_REQUIRED);
                xmlDoc.WriteString(this.IsGUIRequired);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_SERVER_DATA);
                xmlDoc.WriteString(this.ServerData);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_CAPTURE_ATTEMPT);
                xmlDoc.WriteString(this.CaptureAttempt);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_UIDAI_XML_VERSION);
                xmlDoc.WriteString(this.UIDAIXMLVersion);
                xmlDoc.WriteEndElement();

                // fCount is written as its own element, and parseString uses it to decide how many
                // finger children to read back.
                xmlDoc.WriteStartElement(XMLConstant.XML_FCOUNT);
                xmlDoc.WriteString(this.fCount);
                xmlDoc.WriteEndElement();
                xmlDoc.WriteStartElement(XMLConstant.XML_FTYPE);
                xmlDoc.WriteString(this.fType);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_ICOUNT);
                xmlDoc.WriteString(this.iCount);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_ITYPE);
                xmlDoc.WriteString(this.iType);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_PCOUNT);
                xmlDoc.WriteString(this.pCount);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_PTYPE);
                xmlDoc.WriteString(this.pType);
                xmlDoc.WriteEndElement();

                // format is stored under the XML_DATA_TYPE_XML element name.
                xmlDoc.WriteStartElement(XMLConstant.XML_DATA_TYPE_XML);
                xmlDoc.WriteString(this.format);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_TIMEOUT);
                xmlDoc.WriteString(this.timeout);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_OTP);
                xmlDoc.WriteString(this.otp);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_PIN);
                xmlDoc.WriteString(this.pin);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_DEMO_XML);
                xmlDoc.WriteString(this.DemoXML);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_PV_XML);
                xmlDoc.WriteString(this.PvXML);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_UIDAI_CERT_FILE);
                xmlDoc.WriteString(this.UIDAICertFile);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_UIDAI_CERT);
                xmlDoc.WriteString(this.UIDAICert);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_LIVE_TEMPLATE);
                xmlDoc.WriteString(this.LiveTemplate);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_DB_TEMPLATE);
                xmlDoc.WriteString(this.DBTemplate);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_RDSERVICE_ID);
                xmlDoc.WriteString(this.rdsId);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_RDSERVICE_VER);
                xmlDoc.WriteString(this.rdsVer);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_DEVICE_CODE);
                xmlDoc.WriteString(this.DeviceCode);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_MC);
                xmlDoc.WriteString(this.ManufacturerCert);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_WADH);
                xmlDoc.WriteString(this.wadh);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_LOCKING_KEY);
                xmlDoc.WriteString(this.lockingKey);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_KEY_CREATED_DATE);
                xmlDoc.WriteString(this.createdDate);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_PROCESSOR_ID);
                xmlDoc.WriteString(this.processorID);
                xmlDoc.WriteEndElement();

                xmlDoc.WriteStartElement(XMLConstant.XML_ENC_CERT);
                xmlDoc.WriteString(this.encCertificate);
                xmlDoc.WriteEndElement();
                xmlDoc.WriteStartElement(XMLConstant.XML_TOKEN);
                xmlDoc.WriteString(this.tkn);
                xmlDoc.WriteEndElement();
                xmlDoc.WriteStartElement(XMLConstant.XML_TXN_NO);
                xmlDoc.WriteString(this.txno);
                xmlDoc.WriteEndElement();

                // Closes the root element; WriteEndDocument then closes anything still open.
                xmlDoc.WriteEndElement();

                xmlDoc.WriteEndDocument();

                // Closing the XmlTextWriter flushes its buffered output into stringBuilder, so the
                // builder is read only after this call.
                xmlDoc.Close();

                this.m_InputString = stringBuilder.ToString();

                writer.Dispose();
                if (writer != null)
                {
                    writer.Close();
                    writer = null;
                }

                return this.m_InputString;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message is the full text of
                // the original, including its type and stack trace. Callers therefore cannot catch
                // the original exception type.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Loads the XML and copies each node that exists into the matching property, trimming
        /// trailing whitespace. Absent nodes leave current values untouched, so parsing into a
        /// fresh object keeps constructor defaults. RequestType and fCount are read before the
        /// finger list because that block depends on both. It does not call validateparameter.
        /// </summary>
        public void parseString(string strInputString)
        {
            var reqType = string.Empty;
            var captureComponent = string.Empty;
            var nodeName = string.Empty;
            try
            {
                System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
                // With XmlResolver set to null, LoadXml does not fetch external DTDs or entities
                // that the input refers to.
                xd.XmlResolver = null;
                xd.LoadXml(strInputString);

                // Builds the path to the request-type attribute on the root from the header
                // constant, the root name, the attribute marker and the attribute name.
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_ATTRIBUTE + XMLConstant.XML_REQUEST_TYPE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    // An attribute node's Value gives its text, which is trimmed at the end before
                    // being parsed into the enum.
                    reqType = xd.SelectSingleNode(nodeName).Value.ToString().TrimEnd();
                    try
                    {
                        // Enum.Parse with ignoreCase true accepts any casing of a member name, and
                        // also a numeric string. Text matching neither throws, which becomes
                        // PB_REQUEST_TYPE_INVALID.
                        this.RequestType = (Constant.Request_Type)Enum.Parse(typeof(Constant.Request_Type), reqType, true);
                    }
                    catch
                    {
                        throw new PBException(ErrorCode.PB_REQUEST_TYPE_INVALID);
                    }
                }

                // The capture component attribute follows the same path rule and case-insensitive
                // parse, failing with PB_CAPTURE_COMPONENT_INVALID.
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_ATTRIBUTE + XMLConstant.XML_CAPTURE_COMPONENT;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    captureComponent = xd.SelectSingleNode(nodeName).Value.ToString().TrimEnd();
                    try
                    {
                        this.CaptureCompnent = (Constant.Capture_Component)Enum.Parse(typeof(Constant.Capture_Component), captureComponent, true);
                    }
                    catch
                    {
                        throw new PBException(ErrorCode.PB_CAPTURE_COMPONENT_INVALID);
                    }
                }

                // Child elements are addressed with the path header constant in place of the
                // attribute marker. Their InnerText is taken, so any nested markup contributes
                // only its text.
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_USERID;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.UserID = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                // The count and type fields, fCount included, are read here so the finger block
                // below can use fCount.
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_FCOUNT;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.fCount = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_FTYPE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.fType = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_ICOUNT;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.iCount = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_ITYPE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.iType = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_PCOUNT;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.pCount = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_PTYPE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.pType = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_DATA_TYPE_XML;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.format = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                // Finger block: runs only when the finger element exists, and combines fCount with
                // RequestType, both parsed above.
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_FINGERID;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    // fingercount stays 0 unless fCount is non-empty and every character is a
                    // digit. "3" gives 3, while "", "-1" or "3a" give 0, and then no fingers are
                    // read. A digit run too large for int makes Convert.ToInt32 throw
                    // OverflowException, which the outer handler rethrows as a plain Exception.
                    int fingercount = 0;
                    if (!string.IsNullOrEmpty(fCount) && fCount.All(char.IsDigit))
                    {
                        fingercount = Convert.ToInt32(fCount);
                    }
                    // The list is built only for these five request types. For any other type,
                    // FingerID keeps its previous value even though the finger element is present.
                    if (this.RequestType == Constant.Request_Type.GetFeature || this.RequestType == Constant.Request_Type.GetFeatures || this.RequestType == Constant.Request_Type.GetFeatureBFDData || this.RequestType == Constant.Request_Type.GetFeatureUIDAIData || this.RequestType == Constant.Request_Type.GetFeatureTFAData)
                    {
                        // A new list replaces any earlier one, so parsing twice into the same
                        // object does not append to old entries.
                        this.FingerID = new List<Constant.FingerPosition>();
                        for (int count = 0; count < fingercount; count++)
                        {
                            // Each finger is looked up as a child of the finger element, with a
                            // 1-based suffix matching the names toString writes.
                            string fingerPostion = nodeName + Constant.XML_PATH_HEADER + XMLConstant.XML_FINGERID + (count + 1).ToString();
                            string fingerid = string.Empty;
                            if (xd.SelectSingleNode(fingerPostion) != null)
                            {
                                fingerid = xd.SelectSingleNode(fingerPostion).InnerText.ToString().TrimEnd();
                            }
                            // Missing or empty positions are skipped rather than rejected. With
                            // fCount "3" and only children 1 and 3 present, the list ends with two
                            // entries, and validateparameter still sees it as non-empty.
                            if (!string.IsNullOrEmpty(fingerid))
                            {
                                try
                                {
                                    this.FingerID.Add((Constant.FingerPosition)Enum.Parse(typeof(Constant.FingerPosition), fingerid, true));
                                }
                                catch (Exception ex)
                                {
                                    // The parse error is logged, then replaced by
                                    // PB_FINGERID_INVALID, which the PBException handler at the
                                    // end rethrows with the same code.
                                    Logger.WriteLog(3u, Constant.COMMUNICATION_HELPER_HEADER, ex.ToString());
                                    throw new PBException(ErrorCode.PB_FINGERID_INVALID);
                                }
                            }
                        }
                    }
                }

                // From here on, most fields are plain copies with no checks; validateparameter
                // applies the flag and template rules afterwards.
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_ENABLE_LOG;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.EnableLog = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_LOCAL_FILE_PATH;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.LocalFilePath = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_SESSION_ID;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.SessionID = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_SAVE_IMAGE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.SaveImage = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_ENABLE_ENCRYPTION;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.EnableEncryption = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_TIME_STAMP;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.TimeStamp = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_WINDOW_TILE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.WindowTitle = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_IS_GUI_REQUIRED;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    // Stored as read. The TRUE/FALSE normalisation happens only when
                    // validateparameter runs.
                    this.IsGUIRequired = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_SERVER_DATA;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.ServerData = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_CAPTURE_ATTEMPT;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.CaptureAttempt = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                    // Only for GetFeatureTFAData, using the RequestType set earlier in this
                    // method, a non-empty attempt is rewritten through Convert.ToInt32; for
                    // example, "05" becomes "5". Non-numeric or out-of-range text is logged and
                    // reported as PB_CAPTURE_ATTEMPT_INVALID.
                    if (this.RequestType == Constant.Request_Type.GetFeatureTFAData && CaptureAttempt != null && CaptureAttempt.Length != 0)
                        try
                        {
                            this.CaptureAttempt = Convert.ToInt32(CaptureAttempt).ToString();
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteLog(3u, Constant.COMMUNICATION_HELPER_HEADER, ex.ToString());
                            throw new PBException(ErrorCode.PB_CAPTURE_ATTEMPT_INVALID);
                        }
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_UIDAI_XML_VERSION;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.UIDAIXMLVersion = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_TIMEOUT;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.timeout = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_OTP;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.otp = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_PIN;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.pin = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_DEMO_XML;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.DemoXML = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_PV_XML;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.PvXML = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_UIDAI_CERT;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.UIDAICert = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_UIDAI_CERT_FILE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.UIDAICertFile = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_LIVE_TEMPLATE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.LiveTemplate = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_DB_TEMPLATE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.DBTemplate = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_RDSERVICE_ID;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.rdsId = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_RDSERVICE_VER;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.rdsVer = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_DEVICE_CODE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.DeviceCode = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_MC;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.ManufacturerCert = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_WADH;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.wadh = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_LOCKING_KEY;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.lockingKey = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_KEY_CREATED_DATE;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.createdDate = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_PROCESSOR_ID;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.processorID = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }

                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_ENC_CERT;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.encCertificate = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_TOKEN;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.tkn = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
                // Last field read. Like tkn, txno has no validation here or in validateparameter.
                nodeName = Constant.XML_PATH_HEADER + XMLConstant.XML_HEADER + Constant.XML_PATH_HEADER + XMLConstant.XML_TXN_NO;
                if (xd.SelectSingleNode(nodeName) != null)
                {
                    this.txno = xd.SelectSingleNode(nodeName).InnerText.ToString().TrimEnd();
                }
            }
            catch (PBException ex)
            {
                // A PBException raised above is rethrown as a new instance carrying only its
                // ErrorCode, so the code survives but the original stack trace does not.
                throw new PBException(ex.ErrorCode);
            }
            catch (Exception ex)
            {
                // Every other failure, such as malformed XML rejected by LoadXml, is rethrown as a
                // plain Exception wrapping the original's full text.
                throw new Exception(ex.ToString());
            }
        }
    }
}
