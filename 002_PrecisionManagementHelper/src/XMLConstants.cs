/*
 * Gathers the element and attribute names that InputParm and OutputParam use both to write and to
 * read their XML, each taken from PMH_STRING_CONSTANTS before the class is first used.
 */
using System;


namespace PrecisionManagementHelper
{
    /// <summary>
    /// This Class contains all the XML Constants which are required during the XML building.
    /// </summary>
    public class XMLConstants
    {
        /// <summary>
        /// XML_HEADER names the root element and XML_REQUEST_TYPE its attribute in both documents;
        /// a change here affects writing and parsing alike, so text written under the old names
        /// would no longer be found.
        /// </summary>
        public static String XML_HEADER = PMH_STRING_CONSTANTS.XMLCONST_HEADER;
        public static String XML_REQUEST_TYPE = PMH_STRING_CONSTANTS.XMLCONST_REQUEST_TYPE;
        public static String XML_INTERNALID = PMH_STRING_CONSTANTS.XMLCONST_INTERNALID;
        public static String XML_KEY_POLICY = PMH_STRING_CONSTANTS.XMLCONST_KEY_POLICY;
        public static String XML_CREATE_DATE = PMH_STRING_CONSTANTS.XMLCONST_CREATE_DATE;
        public static String XML_DOWNLOAD_LINK = PMH_STRING_CONSTANTS.XMLCONST_DOWNLOAD_LINK;
        public static String XML_PROCESSORID = PMH_STRING_CONSTANTS.XMLCONST_PROCESSORID;
        public static String XML_REQUEST_XML = PMH_STRING_CONSTANTS.XMLCONST_REQUEST_XML;
        public static String XML_REQUEST_URL = PMH_STRING_CONSTANTS.XMLCONST_REQUEST_URL;
        public static String XML_REQUEST_TIMEOUT = PMH_STRING_CONSTANTS.XMLCONST_REQUEST_TIMEOUT;
        public static String XML_PROXY_ENABLE = PMH_STRING_CONSTANTS.XMLCONST_PROXY_ENABLE;
        public static String XML_PROXY_USERNAME = PMH_STRING_CONSTANTS.XMLCONST_PROXY_USERNAME;
        public static String XML_PROXY_PASSWORD = PMH_STRING_CONSTANTS.XMLCONST_PROXY_PASSWORD;
        public static String XML_PROXY_IPADDRESS = PMH_STRING_CONSTANTS.XMLCONST_PROXY_IPADDRESS;
        public static String XML_PROXY_PORT = PMH_STRING_CONSTANTS.XMLCONST_PROXY_PORT;
		/// <summary>
		/// Only OutputParam uses these last two names; the other child-element names are used only
		/// by InputParm.
		/// </summary>
		public static String XML_PUB_CERT = PMH_STRING_CONSTANTS.XMLCONST_PUB_CERT;
        public static String XML_RESPONSE_XML = PMH_STRING_CONSTANTS.XMLCONST_RESPONSE_XML;
    }
}
