/*
 * Holds the result of a capture request as string properties and turns it into XML text and back.
 * toString writes each property in a fixed order as a child element under one root element, whose
 * attribute holds the request type the caller passes in. parseString loads text of that shape,
 * copies each child element it finds into the matching property, and returns that attribute. Both
 * methods take their element names from XMLConstant, so they stay in step only while each property
 * uses the same constant in both. The class is also a data contract, and parseString never clears
 * a field, so values already in the object stay for every element the input lacks.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using SecugenCaptureHelper;

namespace JalleVia
{
    /// <summary>
    /// DataContractSerializer handles only members marked DataMember. The private fields and
    /// outputXML are not serialized, and ErrorMsg is left out because it has no DataMember
    /// attribute.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class OutputParam
    {
        #region Variables

        /// <summary>
        /// Each field from here through strTxNo backs one public property with a plain get and set.
        /// No property checks, trims or converts what it stores, so any string, including null, can
        /// be assigned.
        /// </summary>
        private string strFeature;
        private string strStringImage;
        private string strLocalFilePath;
        private string strVersionNumber;
        private string strSaveImage;
        private string strNFIQValue;
        private string strSerialNumber;
        private string strUserSerialNumber;
        /// <summary>
        /// The constructor does not assign these two fields, strErrorMsg or strLockStatus, so all
        /// four start as null until a setter or parseString gives them a value.
        /// </summary>
        private string strScannerModel;
        private string strScannerMake;
        private string strComputerMacID;
        private string strBMPImageData;
        private string strSavedImagePath;
        private string strErrorCode;
        private string strErrorMsg;
        private string strDllData;
        private string strCaptureAttempt;
        private string strTimeStamp;
        /// <summary>
        /// DataXML is kept as a plain string even though it is named as XML. toString escapes it as
        /// text and does not nest it as elements, so no XPath query in parseString can see inside
        /// it.
        /// </summary>
        private string strDataXML;
        private string strDataXMLType;
        private string strHmacXML;
        private string strUIDAIEncSessionKey;
        private string strLSEncSessionKey;
        private string strUIDAICertExpiryDate;
        private string strTerminalID;
        private string strBFDCaptureStatus;
        private string strDE63Data;
        private string strDE127PartialData;
        private string strfCount;
        private string strfType;
        private string striCount;
        private string striType;
        private string strpCount;
        private string strpType;
        private string strnmPoints;
        private string strqScore;
        private string struDC;
        private string strrdsID;
        private string strrdsVer;
        private string strdpId;
        private string strdc;
        private string strmi;
        private string strmc;
        private string strts;
        private string strSysID;
        private string strLockStatus;
        private string strTkn;
        private string strTxNo;
        /// <summary>
        /// Holds the text from the last toString call, which replaces it on each call. parseString
        /// does not read it and no property exposes it.
        /// </summary>
        private string outputXML = ConstantsHelper.EMPTY_STRING;
        #endregion

        #region Constructor OutputParam
        /// <summary>
        /// Sets the starting values that stay in place until a setter or parseString replaces them.
        /// Because parseString only assigns a field whose element is present, these defaults are
        /// what a caller sees for every element missing from the input. Most fields take
        /// ConstantsHelper.EMPTY_STRING; the error code, the BFD capture status and the capture
        /// attempt get their own defaults.
        /// </summary>
        public OutputParam()
        {
            strFeature = ConstantsHelper.EMPTY_STRING;
            strStringImage = ConstantsHelper.EMPTY_STRING;
            strLocalFilePath = ConstantsHelper.EMPTY_STRING;
            strVersionNumber = ConstantsHelper.EMPTY_STRING;
            strSaveImage = ConstantsHelper.EMPTY_STRING;
            strNFIQValue = ConstantsHelper.EMPTY_STRING;
            strSerialNumber = ConstantsHelper.EMPTY_STRING;
            strUserSerialNumber = ConstantsHelper.EMPTY_STRING;
            strComputerMacID = ConstantsHelper.EMPTY_STRING;
            strBMPImageData = ConstantsHelper.EMPTY_STRING;
            strSavedImagePath = ConstantsHelper.EMPTY_STRING;
            // ErrorCode starts as "-1", built from the integer -1. A result whose code is never
            // set therefore reports "-1" and not an empty value, and an input with no error code
            // element keeps that value after parseString.
            strErrorCode = (-1).ToString();
            strDllData = ConstantsHelper.EMPTY_STRING;
            // CaptureAttempt starts at ConstantsHelper.ZERO, not the empty constant, so toString
            // always has a counter value to write for a fresh object.
            strCaptureAttempt = ConstantsHelper.ZERO;
            strTimeStamp = ConstantsHelper.EMPTY_STRING;
            strDataXML = ConstantsHelper.EMPTY_STRING;
            strDataXMLType = ConstantsHelper.EMPTY_STRING;
            strHmacXML = ConstantsHelper.EMPTY_STRING;
            strUIDAIEncSessionKey = ConstantsHelper.EMPTY_STRING;
            strLSEncSessionKey = ConstantsHelper.EMPTY_STRING;
            strUIDAICertExpiryDate = ConstantsHelper.EMPTY_STRING;
            strTerminalID = ConstantsHelper.EMPTY_STRING;
            // BFDCaptureStatus shares the "-1" default with ErrorCode. A status that was never set
            // can be told apart from one that a parsed input set explicitly.
            strBFDCaptureStatus = (-1).ToString();
            strDE63Data = ConstantsHelper.EMPTY_STRING;
            strDE127PartialData = ConstantsHelper.EMPTY_STRING;

            // This group covers the properties with short code names. qScore, udc, ts and sysid
            // get defaults here even though neither toString nor parseString ever touches them.
            strfCount = ConstantsHelper.EMPTY_STRING;
            strfType = ConstantsHelper.EMPTY_STRING;
            striCount = ConstantsHelper.EMPTY_STRING;
            striType = ConstantsHelper.EMPTY_STRING;
            strpCount = ConstantsHelper.EMPTY_STRING;
            strpType = ConstantsHelper.EMPTY_STRING;
            strnmPoints = ConstantsHelper.EMPTY_STRING;
            strqScore = ConstantsHelper.EMPTY_STRING;
            struDC = ConstantsHelper.EMPTY_STRING;
            strrdsID = ConstantsHelper.EMPTY_STRING;
            strrdsVer = ConstantsHelper.EMPTY_STRING;
            strdpId = ConstantsHelper.EMPTY_STRING;
            strdc = ConstantsHelper.EMPTY_STRING;
            strmi = ConstantsHelper.EMPTY_STRING;
            strmc = ConstantsHelper.EMPTY_STRING;
            strts = ConstantsHelper.EMPTY_STRING;
            strSysID = ConstantsHelper.EMPTY_STRING;
            strTkn = ConstantsHelper.EMPTY_STRING;
            strTxNo = ConstantsHelper.EMPTY_STRING;

        }
        #endregion

        #region Properties
        /// <summary>
        /// Feature maps to the XML_FEATURE element in both toString and parseString. Every other
        /// property written to XML has the same one-to-one mapping through its own XMLConstant
        /// name.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Feature
        {
            get { return strFeature; }
            set { strFeature = value; }
        }

        /// <summary>
        /// StringImage is carried only as text. toString escapes whatever it holds and parseString
        /// removes trailing whitespace, so a value that ends in spaces or a newline does not come
        /// back exactly as it was.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string StringImage
        {
            get { return strStringImage; }
            set { strStringImage = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string LocalFilePath
        {
            get { return strLocalFilePath; }
            set { strLocalFilePath = value; }
        }

        /// <summary>
        /// VersionNumber is stored as given. Nothing here compares or parses versions, so its
        /// format is whatever the setter or the input XML supplies.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string VersionNumber
        {
            get { return strVersionNumber; }
            set { strVersionNumber = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string SaveImage
        {
            get { return strSaveImage; }
            set { strSaveImage = value; }
        }

        /// <summary>
        /// NFIQValue is a string, not a number. toString writes it unchanged and parseString
        /// returns the trimmed text, so any numeric check must happen in the caller.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string NFIQValue
        {
            get { return strNFIQValue; }
            set { strNFIQValue = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string SerialNumber
        {
            get { return strSerialNumber; }
            set { strSerialNumber = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string UserSerialNumber
        {
            get { return strUserSerialNumber; }
            set { strUserSerialNumber = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string ScannerModel
        {
            get { return strScannerModel; }
            set { strScannerModel = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string ScannerMake
        {
            get { return strScannerMake; }
            set { strScannerMake = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string ComputerMacID
        {
            get { return strComputerMacID; }
            set { strComputerMacID = value; }
        }

        /// <summary>
        /// BMPImageData is written with WriteString like every other property. Whatever encoding
        /// the caller used for the image bytes passes through unchanged, apart from XML escaping
        /// and trailing-whitespace trimming on the way back.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string BMPImageData
        {
            get { return strBMPImageData; }
            set { strBMPImageData = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string SavedImagePath
        {
            get { return strSavedImagePath; }
            set { strSavedImagePath = value; }
        }

        /// <summary>
        /// ErrorCode reads "-1" until something assigns it, either a setter or an XML_ERROR_CODE
        /// element found by parseString.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ErrorCode
        {
            get { return strErrorCode; }
            set { strErrorCode = value; }
        }

        /// <summary>
        /// This is the only property without a DataMember attribute, so a DataContractSerializer
        /// round trip drops it. toString and parseString still carry it as the XML_ERROR_MSG
        /// element, and it starts as null.
        /// </summary>
        public string ErrorMsg
        {
            get { return strErrorMsg; }
            set { strErrorMsg = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string DllData
        {
            get { return strDllData; }
            set { strDllData = value; }
        }

        /// <summary>
        /// CaptureAttempt is kept as text. Nothing here increments it or parses it, so callers that
        /// count attempts must convert the string themselves.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string CaptureAttempt
        {
            get { return strCaptureAttempt; }
            set { strCaptureAttempt = value; }
        }

        /// <summary>
        /// TimeStamp is separate from the ts property further down. Only TimeStamp is written to
        /// and read from the XML by this class.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string TimeStamp
        {
            get { return strTimeStamp; }
            set { strTimeStamp = value; }
        }

        /// <summary>
        /// When DataXML holds markup, toString writes it escaped, for example "&lt;a/&gt;" becomes
        /// "&amp;lt;a/&amp;gt;". parseString's InnerText turns it back into "&lt;a/&gt;" but never
        /// loads or validates it.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string DataXML
        {
            get { return strDataXML; }
            set { strDataXML = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string DataXMLType
        {
            get { return strDataXMLType; }
            set { strDataXMLType = value; }
        }

        /// <summary>
        /// HmacXML, like DataXML, travels as escaped text inside a single element. It is neither
        /// computed nor checked here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string HmacXML
        {
            get { return strHmacXML; }
            set { strHmacXML = value; }
        }

        /// <summary>
        /// The session keys are stored and passed on as opaque strings. No method in this class
        /// decodes, decrypts or checks them.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string UIDAIEncSessionKey
        {
            get { return strUIDAIEncSessionKey; }
            set { strUIDAIEncSessionKey = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string LSEncSessionKey
        {
            get { return strLSEncSessionKey; }
            set { strLSEncSessionKey = value; }
        }

        /// <summary>
        /// The expiry date is kept as text. No date parsing happens here, so its format is whatever
        /// the setter or the input XML supplies.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string UIDAICertExpiryDate
        {
            get { return strUIDAICertExpiryDate; }
            set { strUIDAICertExpiryDate = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string TerminalID
        {
            get { return strTerminalID; }
            set { strTerminalID = value; }
        }

        /// <summary>
        /// BFDCaptureStatus reads "-1" until assigned and is written to XML_BFD_CAPTURE_STATUS like
        /// the other fields.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string BFDCaptureStatus
        {
            get { return strBFDCaptureStatus; }
            set { strBFDCaptureStatus = value; }
        }

        /// <summary>
        /// DE63Data and DE127PartialData are written and read as whole strings. No field layout
        /// inside them is built or checked in this class.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string DE63Data
        {
            get { return strDE63Data; }
            set { strDE63Data = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string DE127PartialData
        {
            get { return strDE127PartialData; }
            set { strDE127PartialData = value; }
        }

        /// <summary>
        /// fCount and fType are written and read as a pair of adjacent elements, as are iCount with
        /// iType and pCount with pType. Each is an independent string with no cross-check between
        /// count and type.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string fCount
        {
            get { return strfCount; }
            set { strfCount = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string fType
        {
            get { return strfType; }
            set { strfType = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string iCount
        {
            get { return striCount; }
            set { striCount = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string iType
        {
            get { return striType; }
            set { striType = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string pCount
        {
            get { return strpCount; }
            set { strpCount = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string pType
        {
            get { return strpType; }
            set { strpType = value; }
        }

        /// <summary>
        /// nmPoints is written near the end of toString, after the device fields, and parseString
        /// reads it by path, so its position in the output does not affect parsing.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string nmPoints
        {
            get { return strnmPoints; }
            set { strnmPoints = value; }
        }

        /// <summary>
        /// qScore, udc, ts, sysid and lockstatus are data members, but toString never writes them
        /// and parseString never reads them. They move only through data-contract serialization or
        /// direct assignment.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string qScore
        {
            get { return strqScore; }
            set { strqScore = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string udc
        {
            get { return struDC; }
            set { struDC = value; }
        }

        /// <summary>
        /// rdsId and rdsVer are written and read under their own XMLConstant names like the other
        /// properties. Their values are passed through as given.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string rdsId
        {
            get { return strrdsID; }
            set { strrdsID = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string rdsVer
        {
            get { return strrdsVer; }
            set { strrdsVer = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string dpId
        {
            get { return strdpId; }
            set { strdpId = value; }
        }

        /// <summary>
        /// dc, mi and mc are plain pass-through strings. toString writes them in the order dc, mi,
        /// mc, and parseString finds each one by path.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string dc
        {
            get { return strdc; }
            set { strdc = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string mi
        {
            get { return strmi; }
            set { strmi = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string mc
        {
            get { return strmc; }
            set { strmc = value; }
        }

        /// <summary>
        /// ts is not written to the XML. A caller that needs a timestamp in toString's output must
        /// set TimeStamp instead.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string ts
        {
            get { return strts; }
            set { strts = value; }
        }

        /// <summary>
        /// sysid is carried only through DataContractSerializer or direct assignment. It has no XML
        /// element in this class.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string sysid
        {
            get { return strSysID; }
            set { strSysID = value; }
        }

        /// <summary>
        /// lockstatus starts as null because the constructor never assigns strLockStatus. It is
        /// also absent from the XML form.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string lockstatus
        {
            get { return strLockStatus; }
            set { strLockStatus = value; }
        }

        [System.Runtime.Serialization.DataMember]
        public string tkn
        {
            get { return strTkn; }
            set { strTkn = value; }
        }

        /// <summary>
        /// txno and tkn are the last two elements toString writes and the last two that parseString
        /// looks for.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string txno
        {
            get { return strTxNo; }
            set { strTxNo = value; }
        }
        #endregion

        #region Public Method toString
        /// <summary>
        /// Builds an indented XML document from the properties and returns it, also storing it in
        /// outputXML. The root element is XMLConstant.XML_HEADER, whose one attribute
        /// XML_REQUEST_TYPE is set to strRequestType. Each child is a leaf element holding one
        /// property as escaped text. Any failure is rethrown as a plain Exception whose message is
        /// the full ToString text of the original exception, so callers lose the original exception
        /// type.
        /// </summary>
        public string toString(string strRequestType)
        {
            try
            {
                // All output builds up in this StringBuilder through the StringWriter, so the
                // document lives only in memory. Since StringWriter reports UTF-16 as its
                // encoding, the XML declaration names that encoding.
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);

                // XmlTextWriter takes its encoding for the declaration from the StringWriter.
                // WriteStartDocument(true) adds standalone="yes" to that declaration.
                XmlTextWriter xmlDoc = new XmlTextWriter(sw);

                //write start tag
                xmlDoc.WriteStartDocument(true);

                //set some properties to the output
                xmlDoc.Formatting = System.Xml.Formatting.Indented;
                // Indentation counts IndentChar characters, which are spaces by default, so each
                // nesting level adds two spaces. Leaf elements hold only text, so no whitespace is
                // added inside any value, which keeps parseString's values free of layout
                // whitespace.
                xmlDoc.Indentation = 2;

                //write remaining data
                xmlDoc.WriteStartElement(XMLConstant.XML_HEADER);

                //write request type
                xmlDoc.WriteStartAttribute(XMLConstant.XML_REQUEST_TYPE);
                // The request type is an attribute, not a child element. That is why parseString
                // reads it through the attribute path and the attribute node's Value, not through
                // InnerText.
                xmlDoc.WriteString(strRequestType);
                xmlDoc.WriteEndAttribute();

                //write feature
                xmlDoc.WriteStartElement(XMLConstant.XML_FEATURE);
                // WriteString escapes markup characters. For example, "a<b" is stored as "a&lt;b",
                // and InnerText in parseString turns it back into "a<b".
                xmlDoc.WriteString(Feature);
                xmlDoc.WriteEndElement();

                //write string image
                xmlDoc.WriteStartElement(XMLConstant.XML_STRING_IMAGE);
                // Each element below follows the same three calls: open the element, write the
                // escaped value, close it. Adding a property to the XML means adding such a block
                // here and a matching lookup in parseString under the same XMLConstant name.
                xmlDoc.WriteString(StringImage);
                xmlDoc.WriteEndElement();

                //write local file path
                xmlDoc.WriteStartElement(XMLConstant.XML_LOCAL_FILE_PATH);
                xmlDoc.WriteString(LocalFilePath);
                xmlDoc.WriteEndElement();

                //write Version Number
                xmlDoc.WriteStartElement(XMLConstant.XML_VERSION_NUMBER);
                xmlDoc.WriteString(VersionNumber);
                xmlDoc.WriteEndElement();

                //write fCount
                xmlDoc.WriteStartElement(XMLConstant.XML_FCOUNT);
                // The count and type elements come right after the version number. Their order
                // here only shapes the output text, because parseString finds each element by
                // name.
                xmlDoc.WriteString(fCount);
                xmlDoc.WriteEndElement();

                //write fType
                xmlDoc.WriteStartElement(XMLConstant.XML_FTYPE);
                xmlDoc.WriteString(fType);
                xmlDoc.WriteEndElement();

                //write iCount
                xmlDoc.WriteStartElement(XMLConstant.XML_ICOUNT);
                xmlDoc.WriteString(iCount);
                xmlDoc.WriteEndElement();

                //write iType
                xmlDoc.WriteStartElement(XMLConstant.XML_ITYPE);
                xmlDoc.WriteString(iType);
                xmlDoc.WriteEndElement();

                //write pCount
                xmlDoc.WriteStartElement(XMLConstant.XML_PCOUNT);
                xmlDoc.WriteString(pCount);
                xmlDoc.WriteEndElement();

                //write pType
                xmlDoc.WriteStartElement(XMLConstant.XML_PTYPE);
                xmlDoc.WriteString(pType);
                xmlDoc.WriteEndElement();

                //write save image
                xmlDoc.WriteStartElement(XMLConstant.XML_SAVE_IMAGE);
                xmlDoc.WriteString(SaveImage);
                xmlDoc.WriteEndElement();

                //write NFIQ value
                xmlDoc.WriteStartElement(XMLConstant.XML_NFIQ_VALUE);
                xmlDoc.WriteString(NFIQValue);
                xmlDoc.WriteEndElement();

                //write serial number
                xmlDoc.WriteStartElement(XMLConstant.XML_SERIAL_NUMBER);
                xmlDoc.WriteString(SerialNumber);
                xmlDoc.WriteEndElement();

                //write user serial number
                xmlDoc.WriteStartElement(XMLConstant.XML_USER_SERIAL_NUMBER);
                xmlDoc.WriteString(UserSerialNumber);
                xmlDoc.WriteEndElement();

                //write device model
                xmlDoc.WriteStartElement(XMLConstant.XML_DEVICE_MODEL);
                xmlDoc.WriteString(ScannerModel);
                xmlDoc.WriteEndElement();

                //write device make
                xmlDoc.WriteStartElement(XMLConstant.XML_DEVICE_MAKE);
                xmlDoc.WriteString(ScannerMake);
                xmlDoc.WriteEndElement();

                //write mac id
                xmlDoc.WriteStartElement(XMLConstant.XML_COMPUTER_MAC_ID);
                xmlDoc.WriteString(ComputerMacID);
                xmlDoc.WriteEndElement();

                //write BMP image data
                xmlDoc.WriteStartElement(XMLConstant.XML_BMP_IMAGE_DATA);
                // Image data can be long, but it is written in one WriteString call like any short
                // field. No chunking or size limit is applied.
                xmlDoc.WriteString(BMPImageData);
                xmlDoc.WriteEndElement();

                //write saved image path
                xmlDoc.WriteStartElement(XMLConstant.XML_SAVED_IMAGE_PATH);
                xmlDoc.WriteString(SavedImagePath);
                xmlDoc.WriteEndElement();

                //write error code
                xmlDoc.WriteStartElement(XMLConstant.XML_ERROR_CODE);
                // ErrorCode holds "-1" here unless it was changed, so a document built from a
                // fresh object reports that default.
                xmlDoc.WriteString(ErrorCode);
                xmlDoc.WriteEndElement();

                //write error message
                xmlDoc.WriteStartElement(XMLConstant.XML_ERROR_MSG);
                // ErrorMsg is written even though the constructor leaves it null.
                xmlDoc.WriteString(ErrorMsg);
                xmlDoc.WriteEndElement();

                //write dll data
                xmlDoc.WriteStartElement(XMLConstant.XML_DLL_DATA);
                xmlDoc.WriteString(DllData);
                xmlDoc.WriteEndElement();

                //write capture attempts
                xmlDoc.WriteStartElement(XMLConstant.XML_CAPTURE_ATTEMPT);
                xmlDoc.WriteString(CaptureAttempt);
                xmlDoc.WriteEndElement();

                //write time stamp
                xmlDoc.WriteStartElement(XMLConstant.XML_TIME_STAMP);
                xmlDoc.WriteString(TimeStamp);
                xmlDoc.WriteEndElement();

                //write data xml type
                xmlDoc.WriteStartElement(XMLConstant.XML_DATA_TYPE_XML);
                xmlDoc.WriteString(DataXMLType);
                xmlDoc.WriteEndElement();

                //write data xml
                xmlDoc.WriteStartElement(XMLConstant.XML_DATA_XML);
                // DataXML is written as text, so any markup in it is escaped and ends up as
                // character data of this one element, not as child nodes.
                xmlDoc.WriteString(DataXML);
                xmlDoc.WriteEndElement();

                //write hmac xml
                xmlDoc.WriteStartElement(XMLConstant.XML_HMAC_XML);
                xmlDoc.WriteString(HmacXML);
                xmlDoc.WriteEndElement();

                //write UIDAIEncSessionKey 
                xmlDoc.WriteStartElement(XMLConstant.XML_UIDAI_ENC_SESSION_KEY);
                xmlDoc.WriteString(UIDAIEncSessionKey);
                xmlDoc.WriteEndElement();

                //write LSEncSessionKey 
                xmlDoc.WriteStartElement(XMLConstant.XML_LS_SESSION_KEY);
                xmlDoc.WriteString(LSEncSessionKey);
                xmlDoc.WriteEndElement();

                //write UIDAI Cert expiry date
                xmlDoc.WriteStartElement(XMLConstant.XML_UIDAI_CERT_EXPIRY_DATE);
                xmlDoc.WriteString(UIDAICertExpiryDate);
                xmlDoc.WriteEndElement();

                //write Terminal ID
                xmlDoc.WriteStartElement(XMLConstant.XML_TERMINAL_ID);
                xmlDoc.WriteString(TerminalID);
                xmlDoc.WriteEndElement();

                //write BFD Capture Status
                xmlDoc.WriteStartElement(XMLConstant.XML_BFD_CAPTURE_STATUS);
                xmlDoc.WriteString(BFDCaptureStatus);
                xmlDoc.WriteEndElement();

                //write De63 data
                xmlDoc.WriteStartElement(XMLConstant.XML_DE63_DATA);
                xmlDoc.WriteString(DE63Data);
                xmlDoc.WriteEndElement();

                //write De127 data
                xmlDoc.WriteStartElement(XMLConstant.XML_DE127_PARTIAL_DATA);
                xmlDoc.WriteString(DE127PartialData);
                xmlDoc.WriteEndElement();

                //write RD Service ID
                xmlDoc.WriteStartElement(XMLConstant.XML_RDSERVICE_ID);
                // From here the write order differs from parseString, which reads dc before dpId.
                // This does not matter, because each element is looked up by its own path.
                xmlDoc.WriteString(rdsId);
                xmlDoc.WriteEndElement();

                //write RD Service Version
                xmlDoc.WriteStartElement(XMLConstant.XML_RDSERVICE_VER);
                xmlDoc.WriteString(rdsVer);
                xmlDoc.WriteEndElement();

                //write DPID
                xmlDoc.WriteStartElement(XMLConstant.XML_DPID);
                xmlDoc.WriteString(dpId);
                xmlDoc.WriteEndElement();

                //write DC
                xmlDoc.WriteStartElement(XMLConstant.XML_DC);
                // dc, mi and mc are written one after another, each under its own XMLConstant
                // name.
                xmlDoc.WriteString(dc);
                xmlDoc.WriteEndElement();

                //write MI
                xmlDoc.WriteStartElement(XMLConstant.XML_MI);
                xmlDoc.WriteString(mi);
                xmlDoc.WriteEndElement();

                //write MC
                xmlDoc.WriteStartElement(XMLConstant.XML_MC);
                xmlDoc.WriteString(mc);
                xmlDoc.WriteEndElement();

                //write nmPoints
                xmlDoc.WriteStartElement(XMLConstant.XML_NM_POINTS);
                xmlDoc.WriteString(nmPoints);
                xmlDoc.WriteEndElement();

                //write Token
                xmlDoc.WriteStartElement(XMLConstant.XML_TOKEN);
                xmlDoc.WriteString(tkn);
                xmlDoc.WriteEndElement();

                //write TXn Number
                xmlDoc.WriteStartElement(XMLConstant.XML_TXN_NO);
                xmlDoc.WriteString(txno);
                xmlDoc.WriteEndElement();


                // Closes the root element opened before the request type attribute. Every child
                // above has already been closed, so this single call balances the tree before
                // WriteEndDocument.
                xmlDoc.WriteEndElement();
                //End Primary Header-document

                //write end of tags
                xmlDoc.WriteEndDocument();

                //close the writer
                xmlDoc.Close();
                // The builder is read after WriteEndDocument and Close, when the root element is
                // finished, so the stored and returned text is a complete document.
                outputXML = sb.ToString();

                sw.Dispose();
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
                // The same string is returned that was just stored in outputXML, so a later call
                // replaces the stored copy but not strings already handed to callers.
                return outputXML;
            }
            catch (System.Exception ex)
            {
                // The new exception carries the original only as text: its type, inner exception
                // and stack frames survive only inside the message string.
                throw new Exception(ex.ToString());
            }


        }
        #endregion

        #region Public Method parseString()
        /// <summary>
        /// Loads strInputString as XML, copies each known child of the root into its property, and
        /// returns the request type attribute, or an empty string if that attribute is missing.
        /// Every lookup builds a path from ConstantsHelper and XMLConstant parts, tests
        /// SelectSingleNode for null, then selects again and keeps the text with trailing
        /// whitespace removed. A missing element leaves its property unchanged: on a fresh object,
        /// input holding only a feature element with text "abc  " sets Feature to "abc" and leaves
        /// ErrorCode at "-1". Input with a different root element matches nothing, changes nothing
        /// and returns empty.
        /// </summary>
        public string parseString(string strInputString)
        {
            string strRequestType = string.Empty;
            string Data2Search = string.Empty;

            // The document is local to this call, so nothing from one parse is kept apart from the
            // property values it assigns.
            XmlDocument objDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources such as an external DTD
            // or entity named in the input. The text is parsed from the string alone.
            objDoc.XmlResolver = null;

            try
            {
                //read all message contents
                objDoc.LoadXml(strInputString);

                //Request Type
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_ATTRIBUTE + XMLConstant.XML_REQUEST_TYPE;
                // This path ends with the attribute separator, so the node found is an attribute
                // node and its Value is the attribute text. The child paths below read InnerText
                // instead, which also turns escaped text such as &lt; back into characters.
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    // TrimEnd removes trailing whitespace only. Leading spaces are kept, so an
                    // attribute value of " x " comes back as " x".
                    strRequestType = objDoc.SelectSingleNode(Data2Search).Value.ToString().TrimEnd();
                }

                //Feature
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_FEATURE;
                // SelectSingleNode returns the first match in document order. If the input repeats
                // an element, the later copies are ignored. The path is evaluated twice, once for
                // the null test and once for the value.
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    Feature = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //String Image
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_STRING_IMAGE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    StringImage = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Local File Path
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_LOCAL_FILE_PATH;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    LocalFilePath = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Version Number
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_VERSION_NUMBER;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    VersionNumber = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //fCount
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_FCOUNT;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    fCount = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //fType
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_FTYPE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    fType = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //iCount
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_ICOUNT;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    iCount = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //iType
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_ITYPE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    iType = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //pCount
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_PCOUNT;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    pCount = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //pType
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_PTYPE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    pType = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Save Image
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_SAVE_IMAGE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    SaveImage = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //NFIQ Value
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_NFIQ_VALUE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    NFIQValue = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Serial Number
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_SERIAL_NUMBER;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    SerialNumber = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //User Serial Number
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_USER_SERIAL_NUMBER;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    UserSerialNumber = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Device Model
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DEVICE_MODEL;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    ScannerModel = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Device Make
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DEVICE_MAKE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    ScannerMake = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Computer MAC ID
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_COMPUTER_MAC_ID;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    ComputerMacID = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Image Data
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_BMP_IMAGE_DATA;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    BMPImageData = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Saved Image Path
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_SAVED_IMAGE_PATH;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    SavedImagePath = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Error Code
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_ERROR_CODE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    // A parsed error element replaces the "-1" default. If the element is present
                    // but empty, ErrorCode becomes an empty string, not "-1".
                    ErrorCode = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Error Msg
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_ERROR_MSG;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    ErrorMsg = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Dll Data
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DLL_DATA;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    DllData = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Capture Attempt
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_CAPTURE_ATTEMPT;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    // The attempt count is stored as the trimmed text from the input. It is not
                    // checked to be a number, so any text in the element becomes the new
                    // CaptureAttempt.
                    CaptureAttempt = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Time Stamp
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_TIME_STAMP;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    TimeStamp = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //DataXmlType
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DATA_TYPE_XML;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    DataXMLType = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //DataXML
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DATA_XML;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    // InnerText returns the nested XML as an unescaped string. It is not loaded or
                    // checked here, so malformed content in it does not make parseString fail.
                    DataXML = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //HmacXMLType
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HMAC_XML;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    HmacXML = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                
                //UIDAIEncSessionKey
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_UIDAI_ENC_SESSION_KEY;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    UIDAIEncSessionKey = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //LSEncSessionKey
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_LS_SESSION_KEY;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    LSEncSessionKey = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //UIDAI Cert Expiry Date
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_UIDAI_CERT_EXPIRY_DATE;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    UIDAICertExpiryDate = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //TerminalID
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_TERMINAL_ID;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    TerminalID = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //BFDCaptureStatus
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_BFD_CAPTURE_STATUS;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    BFDCaptureStatus = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //DE63Data
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DE63_DATA;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    DE63Data = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //DE127PartialData
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DE127_PARTIAL_DATA;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    DE127PartialData = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //rdsId
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_RDSERVICE_ID;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    rdsId = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //rdsVer
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_RDSERVICE_VER;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    rdsVer = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //dc
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DC;
                // dc is read before dpId, the reverse of toString's write order. Lookup by path
                // makes the order irrelevant.
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    dc = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //dpId
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_DPID;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    dpId = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //mi
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_MI;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    mi = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //mc
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_MC;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    mc = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //nmPoints
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_NM_POINTS;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    nmPoints = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //Token
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_TOKEN;
                // The token and transaction number are read last. If they are missing, the values
                // already held stay, so reusing one object across two parses can mix fields from
                // both inputs.
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    tkn = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

                //TxNo
                Data2Search = ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_HEADER + ConstantsHelper.XML_PATH_HEADER + XMLConstant.XML_TXN_NO;
                if (objDoc.SelectSingleNode(Data2Search) != null)
                {
                    txno = objDoc.SelectSingleNode(Data2Search).InnerText.ToString().TrimEnd();
                }

            }
            catch (System.Exception ex)
            {
                // Malformed input makes LoadXml throw, and that exception and any path error end
                // up here, wrapped the same way as in toString. Properties already assigned before
                // a failure keep their new values, because nothing undoes them.
                throw new Exception(ex.ToString());
            }
            
            // The request type is read before all other fields, so it is returned as found, or
            // empty if absent, whatever the child elements held.
            return strRequestType;
        }
        #endregion
    }
}
