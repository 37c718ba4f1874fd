/*
 * Holds the result of a request as five strings, all starting as PMH_STRING_CONSTANTS.NA, and
 * turns it into XML and back. toString writes a root element named XML_HEADER with ReqType as its
 * attribute and two children, PublicCert and Responsexml; parseString reads those same three
 * values by name. ErrorCode and Errormsg are neither written nor read by these methods. Failures
 * are logged through Logger.WriteLog and never thrown.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Runtime.Serialization;

namespace PrecisionManagementHelper
{
    public class OutputParam
    {
        private String _pubCert;
        private String _ReqType;
        private String _Errorcode;
        private String _Errormsg;
        private String _Responsexml;

        [DataMember]
        public String PublicCert
        {
            get { return _pubCert; }
            set { _pubCert = value; }
        }

        [DataMember]
        public String ReqType
        {
            get { return _ReqType; }
            set { _ReqType = value; }
        }

        /// <summary>
        /// ErrorCode and Errormsg exist only on the object, so an object filled by parseString
        /// keeps NA in both unless a caller sets them.
        /// </summary>
        [DataMember]
        public String ErrorCode
        {
            get { return _Errorcode; }
            set { _Errorcode = value; }
        }

        [DataMember]
        public String Errormsg
        {
            get { return _Errormsg; }
            set { _Errormsg = value; }
        }

        [DataMember]
        public String Responsexml
        {
            get { return _Responsexml; }
            set { _Responsexml = value; }
        }

        /// <summary>
        /// Default Constructor to set the member variables with "NA".
        /// </summary>
        public OutputParam()
        {
            // The NA defaults mean toString always has text for both child elements and the
            // attribute, even if the caller sets nothing.
            PublicCert = PMH_STRING_CONSTANTS.NA;
            ReqType = PMH_STRING_CONSTANTS.NA;
            ErrorCode = PMH_STRING_CONSTANTS.NA;
            Errormsg = PMH_STRING_CONSTANTS.NA;
            Responsexml = PMH_STRING_CONSTANTS.NA;
        }

        /// <summary>
        /// To convert the OutParam object to a string
        /// </summary>
        /// <returns>string of the data </returns>
        public string toString()
        {
            string returnString = string.Empty;
            try
            {
                StringBuilder XmlDocument = new StringBuilder();
                System.IO.StringWriter objStringWriter = new StringWriter(XmlDocument);
                System.Xml.XmlTextWriter objReq = new System.Xml.XmlTextWriter(objStringWriter);
                objReq.WriteStartDocument(true);
                objReq.Formatting = System.Xml.Formatting.Indented;
                objReq.Indentation = 2;
                // The root element and its attribute have the same names as in InputParm, so the
                // two documents differ only in their child elements; passing one to the other's
                // parseString picks up just the request type.
                objReq.WriteStartElement(XMLConstants.XML_HEADER);
                objReq.WriteAttributeString(XMLConstants.XML_REQUEST_TYPE, ReqType);
                objReq.WriteStartElement(XMLConstants.XML_PUB_CERT);
                objReq.WriteString(PublicCert);
                objReq.WriteEndElement();
                objReq.WriteStartElement(XMLConstants.XML_RESPONSE_XML);
                // WriteString escapes the response XML, so it is stored as text inside this
                // element.
                objReq.WriteString(Responsexml);
                objReq.WriteEndElement();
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
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, Logger.LOG_MGT_HELPER_HEADER, PMH_STRING_CONSTANTS.OUT_PARM_TO_STRING_EXEXCEPTION + e.ToString());
            }
            return returnString;
        }

        /// <summary>
        /// To parse a string and fill the OutputParam Object
        /// </summary>
        /// <param name="strInputString"></param>
        public void parseString(string strInputString)
        {
            string toSearch = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // Empty or malformed input makes LoadXml throw, and the catch then leaves all
                // three values unchanged; with no resolver set, LoadXml does not load external
                // references.
                doc.LoadXml(strInputString);
                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ATTRIBUTE + XMLConstants.XML_REQUEST_TYPE;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    ReqType = doc.SelectSingleNode(toSearch).Value.ToString().TrimEnd(null);
                }
                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_PUB_CERT;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    PublicCert = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }
                toSearch = PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_HEADER + PMH_STRING_CONSTANTS.DOC_ROOT + XMLConstants.XML_RESPONSE_XML;
                if (doc.SelectSingleNode(toSearch) != null)
                {
                    // InnerText gives back the unescaped response XML, and TrimEnd removes only
                    // its trailing whitespace.
                    Responsexml = doc.SelectSingleNode(toSearch).InnerText.ToString().TrimEnd(null);
                }
            }
            catch (Exception e)
            {
                // Only the error is logged and the method returns normally, so callers cannot tell
                // whether the parse succeeded except by checking for leftover NA values.
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, Logger.LOG_MGT_HELPER_HEADER, PMH_STRING_CONSTANTS.OUT_PARM_PARSE_STRING_EXEXCEPTION + e.ToString());
            }
        } 
        
    }
}
