/*
 * Holds the parameters of one request as plain strings and turns them into XML and back. The
 * constructor sets every field to PMH_STRING_CONSTANTS.NA. toString writes an indented document
 * whose root element, named XML_HEADER, carries RequestType as an attribute and has one child
 * element for each other field. parseString loads such a document and looks each value up by name,
 * so it can read what toString wrote. Neither method throws: failures go to Logger.WriteLog,
 * toString then returns an empty string, and parseString leaves some fields unchanged.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Runtime.Serialization;

namespace PrecisionManagementHelper
{
    /// <summary>
    /// Every property is a string, including the timeout, the port and the proxy flag; nothing here
    /// checks or converts these values, so code that uses them must parse them itself.
    /// </summary>
    public class InputParm
    {
        /// <summary>
        /// Backing fields for the properties below; the constructor puts PMH_STRING_CONSTANTS.NA in
        /// each of the fourteen, and only the setters or parseString change them.
        /// </summary>
        private String _InternalID;
        private String _ProcessorID;
        private String _KeyPolicy;
        private String _CreateDate;
        private String _RequestType;
        private String _downloadlink;
        private String _requestXml;
        private String _requesturl;
        private String _requesttimeout;
        private String _proxy_enable;
        private String _proxy_username;
        private String _proxy_password;
        private String _proxy_ip;
        private String _proxy_port;

        [DataMember]
        public String InternalID
        {
            get { return _InternalID; }
            set { _InternalID = value; }
        }

        [DataMember]
        public String ProcessorID
        {
            get { return _ProcessorID; }
            set { _ProcessorID = value; }
        }

        [DataMember]
        public String KeyPolicy
        {
            get { return _KeyPolicy; }
            set { _KeyPolicy = value; }
        }

        /// <summary>
        /// The property name differs from the others, but it maps to the XML_CREATE_DATE element in
        /// both toString and parseString; the date stays text and is never parsed as a date.
        /// </summary>
        [DataMember]
        public String strCreateDate
        {
            get { return _CreateDate; }
            set { _CreateDate = value; }
        }

        [DataMember]
        public String RequestType
        {
            get { return _RequestType; }
            set { _RequestType = value; }
        }

        [DataMember]
        public String Downloadlink
        {
            get { return _downloadlink; }
            set { _downloadlink = value; }
        }

        [DataMember]
        public String Requestxml
        {
            get { return _requestXml; }
            set { _requestXml = value; }
        }

        [DataMember]
        public String Requesturl
        {
            get { return _requesturl; }
            set { _requesturl = value; }
        }

        [DataMember]
        public String Requesttimeout
        {
            get { return _requesttimeout; }
            set { _requesttimeout = value; }
        }

        [DataMember]
        public String ProxyEnable
        {
            get { return _proxy_enable; }
            set { _proxy_enable = value; }
        }

        [DataMember]
        public String ProxyUsername
        {
            get { return _proxy_username; }
            set { _proxy_username = value; }
        }

        [DataMember]
        public String ProxyPassword
        {
            get { return _proxy_password; }
            set { _proxy_password = value; }
        }

        [DataMember]
        public String ProxyIpAddress
        {
            get { return _proxy_ip; }
            set { _proxy_ip = value; }
        }

        [DataMember]
        public String ProxyPort
        {
            get { return _proxy_port; }
            set { _proxy_port = value; }
        }


        /// <summary>
        /// Default Constructor to set the member variables with "NA".
        /// </summary>
        public InputParm()
        {
            // Because every field starts as NA, toString writes a value for all fourteen fields
            // even when a caller sets only a few, and parseString leaves NA in any field whose
            // node is missing from its input.
            InternalID = PMH_STRING_CONSTANTS.NA;
            KeyPolicy = PMH_STRING_CONSTANTS.NA;
            RequestType = PMH_STRING_CONSTANTS.NA;
            strCreateDate = PMH_STRING_CONSTANTS.NA;
            Downloadlink = PMH_STRING_CONSTANTS.NA;
            ProcessorID = PMH_STRING_CONSTANTS.NA;
            Requestxml = PMH_STRING_CONSTANTS.NA;
            Requesturl = PMH_STRING_CONSTANTS.NA;
            Requesttimeout = PMH_STRING_CONSTANTS.NA;
            ProxyEnable = PMH_STRING_CONSTANTS.NA;
            ProxyUsername = PMH_STRING_CONSTANTS.NA;
            ProxyPassword = PMH_STRING_CONSTANTS.NA;
            ProxyIpAddress = PMH_STRING_CONSTANTS.NA;
            ProxyPort = PMH_STRING_CONSTANTS.NA;
        }


        /// <summary>
        /// To convert the InputParm object to an XML string.
        /// </summary>
        /// <returns>string INPUT+PARM object</returns>
        public string toString()
        {
            // Stays empty if any writer call throws, so a caller gets an empty string instead of
            // an exception.
            string returnString = string.Empty;
            try
            {
                // The StringWriter and XmlTextWriter write into this builder, which is read only
                // after the root element has been closed.
                StringBuilder XmlDocument = new StringBuilder();
                System.IO.StringWriter objStringWriter = new StringWriter(XmlDocument);
                // The writer targets a StringWriter, so the declaration that WriteStartDocument
                // writes names UTF-16 as the encoding, whatever encoding the string is sent in
                // later.
                System.Xml.XmlTextWriter objReq = new System.Xml.XmlTextWriter(objStringWriter);
                // Passing true adds standalone="yes" to the declaration; Formatting and
                // Indentation are set before the first element is written, so every element comes
                // out on its own line, indented two spaces for each level.
                objReq.WriteStartDocument(true);
                objReq.Formatting = System.Xml.Formatting.Indented;
                objReq.Indentation = 2;
                // The root element carries RequestType as its only attribute, and it is written
                // here because an attribute must be written before the first child element.
                objReq.WriteStartElement(XMLConstants.XML_HEADER);
                objReq.WriteAttributeString(XMLConstants.XML_REQUEST_TYPE, RequestType);
                // The children follow a fixed order, but parseString finds each one by name, so
                // changing the order here does not break reading it back.
                objReq.WriteStartElement(XMLConstants.XML_INTERNALID);
                objReq.WriteString(InternalID);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_PROCESSORID);
                objReq.WriteString(ProcessorID);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_KEY_POLICY);
                objReq.WriteString(KeyPolicy);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_CREATE_DATE);
                objReq.WriteString(strCreateDate);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_DOWNLOAD_LINK);
                objReq.WriteString(Downloadlink);
                objReq.WriteEndElement();
                // WriteString escapes markup characters, so an XML request held in Requestxml is
                // stored as escaped text inside this element and not as nested elements.
                objReq.WriteStartElement(XMLConstants.XML_REQUEST_XML);
                objReq.WriteString(Requestxml);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_REQUEST_URL);
                objReq.WriteString(Requesturl);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_REQUEST_TIMEOUT);
                objReq.WriteString(Requesttimeout);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_PROXY_ENABLE);
                objReq.WriteString(ProxyEnable);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_PROXY_USERNAME);
                objReq.WriteString(ProxyUsername);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_PROXY_PASSWORD);
                objReq.WriteString(ProxyPassword);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_PROXY_IPADDRESS);
                objReq.WriteString(ProxyIpAddress);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_PROXY_PORT);
                objReq.WriteString(ProxyPort);
                objReq.WriteEndElement();
                // This second WriteEndElement closes the root element, which completes the
                // document before the builder is read.
                objReq.WriteEndElement();

                returnString = XmlDocument.ToString();
                objStringWriter.Dispose();
                if (objStringWriter != null)
                {
                    objStringWriter.Close();
                    objStringWriter = null;
                }
            }
            catch (Exception e)
            {
                // The exception text is appended to a fixed message and logged; the exception is
                // not rethrown, so the empty string is returned.
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, Logger.LOG_MGT_HELPER_HEADER, PMH_STRING_CONSTANTS.IPARM_TO_STRING_EXCEPTION + e.ToString());
            }
            return returnString;
        }

        /// <summary>
        /// To parse a string and fill the Inputparm Object.
        /// </summary>
        /// <param name="strInputString"></param>
        public void parseString(string strInputString)
        {
            string toSearch = string.Empty;
            try
            {
                // LoadXml throws on empty or malformed input; the catch below then logs the error
                // and returns before any field has changed.
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch anything a document refers to, such as
                // an external DTD or an external entity.
                doc.XmlResolver = null;
                doc.LoadXml(strInputString);
                // This path selects the XML_REQUEST_TYPE attribute of the root element, and an
                // attribute node is read through Value; the element lookups below use InnerText.
                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ATTRIBUTE + XMLConstants.XML_REQUEST_TYPE;
                // SelectSingleNode runs twice for each field, once to test for the node and once
                // to read it; a field whose node is missing keeps whatever it held before, either
                // NA or the value from an earlier parse.
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    // TrimEnd(null) removes only trailing whitespace, so " abc \n" becomes " abc";
                    // leading whitespace is kept.
                    RequestType = doc.SelectSingleNode(toSearch).Value.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_INTERNALID;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    InternalID = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_PROCESSORID;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    ProcessorID = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_KEY_POLICY;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    KeyPolicy = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_CREATE_DATE;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    strCreateDate = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }


                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_DOWNLOAD_LINK;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    Downloadlink = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_REQUEST_XML;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    // InnerText undoes the escaping that toString applied, so the original XML
                    // string comes back, except that any trailing whitespace or newline is removed
                    // by TrimEnd.
                    Requestxml = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }
                // The lookups may run in a different order from the elements in toString, because
                // each one is found by name.
                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_REQUEST_TIMEOUT;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    Requesttimeout = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_REQUEST_URL;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    Requesturl = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_PROXY_ENABLE;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    ProxyEnable = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_PROXY_USERNAME;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    ProxyUsername = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }

                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_PROXY_PASSWORD;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    ProxyPassword = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }
                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_PROXY_IPADDRESS;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    ProxyIpAddress = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }
                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_PROXY_PORT;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    ProxyPort = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }
            }
            catch (Exception e)
            {
                // Fields are assigned one at a time, so an exception after LoadXml leaves earlier
                // fields updated and later ones unchanged.
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, Logger.LOG_MGT_HELPER_HEADER, PMH_STRING_CONSTANTS.IPARM_PARSE_STRING_EXCEPTION + e.ToString());
            }
        }

    }
}
