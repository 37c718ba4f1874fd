/*
 * Exposes device-management operations from a WCF service class, and each operation returns a
 * small XML string rooted at PrecisionManagementClient. Registration, key rotation and update each
 * create a new DeviceRegistration, call it, and map its integer result to an ErrorCode/Errormsg
 * pair through FormOutputXML. Key rotation and update first raise a static request flag on
 * DeviceRegistration. UpdateCustomerCode takes a customer code from caller XML, merges it into the
 * cached record for the current scanner and saves the cache. setProxy writes proxy values into the
 * executable's appSettings, and getProxyDetails reads them back. Most public methods log
 * exceptions and return an empty string instead of throwing.
 */
using System;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.ServiceProcess;
using System.Xml;
using System.Xml.Linq;
using PrecisionManagementHelper;
using System.Configuration;
using DeviceRequests;


namespace PrecisionManagementService
{
    /// <summary>
    /// Allowed lets the service run with or without ASP.NET compatibility, and
    /// AddressFilterMode.Any makes WCF accept messages whatever their To address is.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Any)]
    class PrecisionMgtClient
    {
        public string custvalue { get; set; }

        public string Registration()
        {

            string xmlResponse = string.Empty;

            try
            {
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, "Manual Registration Starts");

                DeviceRegistration objReg = new DeviceRegistration();

                Int32 nRetVal = objReg.ManualRegistration();

                // Result 0 means success and 1 means the device was already registered; any other
                // value is reported as a failure, with the raw code kept in ErrorCode.
                if (nRetVal == 0)
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Registration Success", "Registration");
                }
                else if (nRetVal == 1)
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Device Already Registered", "Registration");
                }
                else
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Registration Failed", "Registration");
                }
            }
            catch (Exception ex)
            {
                // An exception gives an empty string rather than error XML, so callers must treat
                // an empty response as a failure.
                xmlResponse = string.Empty;
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception in Manul Registration -->" + ex.ToString());
            }

            return xmlResponse;
        }

        public string KeyRotation()
        {

            string xmlResponse = string.Empty;
         
            try
            {
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, "Manual KeyRotation Starts");

                // The static flag is set before the instance is created and called, so it is
                // shared state across all DeviceRegistration objects; nothing in this class resets
                // it.
                DeviceRegistration.KeyRotationRequested = true;

                DeviceRegistration objReg = new DeviceRegistration();

                Int32 nRetVal = objReg.ManualKeyRotation();

                if (nRetVal == 0)
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Key Rotation Success", "KeyRotation");
                }
                else if (nRetVal == MessageCodes.Error3107)
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Maximum attempts for Manual KeyRotation exceeds", "KeyRotation");
                }
                else
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Key Rotation Failed", "KeyRotation");
                }
            }
            catch (Exception ex)
            {
                xmlResponse = string.Empty;
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception in Manul Key Rotation -->" + ex.ToString());
            }

            return xmlResponse;
        }

        public string UpdateCustomerCode(string custxml)
        {
            CustomerRecords objcustomer = null;
            CustomerInfo objCust = null;
            string customerCode = string.Empty;
            string storeXml = string.Empty;
            string serial = string.Empty;
            string updateinput = string.Empty;

            

            try
            {
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, "UpdateCustomerCode --> Inside function");
                objcustomer = new CustomerRecords();
                storeXml = objcustomer.GetCachedContent();
                // A missing, malformed or attribute-less input gives an empty code here, which the
                // empty check below turns into an ErrorCode of -1.
                customerCode = splitcustxml(custxml);
                // The cached record is keyed by ScannerIdentifier, not by the ScannerSerial that
                // GetDeviceDetails reports.
                serial = DeviceRegistration.ScannerIdentifier;

                // All three values must be present before the cache is touched, so a failed check
                // leaves the stored record unchanged.
                if (string.IsNullOrEmpty(storeXml) || string.IsNullOrEmpty(serial) || string.IsNullOrEmpty(customerCode))
                {
                    Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, "UpdateCustomerCode --> Values are empty");
                    return FormOutputXML("-1", "CustomerCode Update Failed", "Customerinfo");
                }

                objCust = new CustomerInfo();

                // This replaces the empty CustomerInfo created on the line above with the parsed
                // record for this serial.
                objCust = objcustomer.ParseSecondaryRecord(storeXml, serial);

                if (string.IsNullOrEmpty(objCust.CustomerCode()))
                {
                    updateinput = objcustomer.SetTimingAttributes(serial, null, null, null, null, customerCode, storeXml);

                    objcustomer.SaveCache(updateinput);
                }
                else
                {
                    Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, "UpdateCustomerCode --> Customer code already available");

                    // Codes accumulate as a comma-separated list with no duplicate check; for
                    // example, an existing "A1" plus an incoming "B2" saves "A1,B2", and sending
                    // "A1" again saves "A1,A1".
                    string updatecust = objCust.CustomerCode() + "," + customerCode;

                    // Only the customer-code argument is given a value here; the four nulls are
                    // passed through to SetTimingAttributes unchanged, together with the current
                    // cached XML.
                    updateinput = objcustomer.SetTimingAttributes(serial, null, null, null, null, updatecust, storeXml);

                    objcustomer.SaveCache(updateinput);
                }

                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, "UpdateCustomerCode --> End of function");

                return FormOutputXML("0", "CustomerCode Update Success", "Customerinfo");
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception in UpdateCustomerCode --> " + ex.ToString());

                // Any failure in parsing, merging or saving gives an empty string, not the -1
                // failure XML returned by the validation branch.
                return string.Empty;
            }
            finally
            {
                objcustomer = null;
                objCust = null;
                customerCode = string.Empty;
                storeXml = string.Empty;
                serial = string.Empty;
                updateinput = string.Empty;
            }

        }
        /// <summary>
        /// Reads the CustCode attribute from input shaped like &lt;Precision&gt;&lt;Customerinfo
        /// CustCode="C100 "/&gt;&lt;/Precision&gt; and returns "C100" with trailing whitespace
        /// removed; empty input, a missing attribute or malformed XML all give an empty string.
        /// </summary>
        private string splitcustxml(string _custxml)
        {
            string _custcode = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(_custxml))
                {
                    return _custcode;
                }

                XmlDocument xmldoc = new XmlDocument();
                // With no resolver, the document does not fetch external DTDs or entities while it
                // loads caller-supplied XML.
                xmldoc.XmlResolver = null;

                xmldoc.LoadXml(_custxml);

                if (xmldoc.SelectSingleNode("/Precision/Customerinfo/@CustCode") != null)
                {
                   _custcode= xmldoc.SelectSingleNode("/Precision/Customerinfo/@CustCode").InnerText.ToString().TrimEnd();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception in split customer details --> " + ex.ToString());

                _custcode = string.Empty;
            }

            return _custcode;

        }

        public string Update()
        {

            string xmlResponse = string.Empty;

            try
            {
                DeviceRegistration.UpdateRequested = true;

                DeviceRegistration objReg = new DeviceRegistration();

                Int32 nRetVal = objReg.ManualUpdate();

                if (nRetVal == 0)
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Update Success", "Update");
                }
                else if (nRetVal == MessageCodes.Error3107)
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Maximum attempts for Manual update exceeds", "Update");
                }
                else
                {
                    xmlResponse = FormOutputXML(nRetVal.ToString(), "Update Failed", "Update");
                }
            }

            catch (Exception ex)
            {
                xmlResponse = string.Empty;
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception in Manual Update -->" + ex.ToString());
            }

            return xmlResponse;
        }
        
        public string GetDeviceDetails()
        {
            string serial =string.Empty;
            string model = string.Empty;
            string err = string.Empty;
            string xml = string.Empty;

            try
            {
              // Serial and model are reported only when both are set; if either is empty, both
              // come back empty with the connect-the-scanner message.
              if(!string.IsNullOrEmpty(DeviceRegistration.ScannerSerial) && !string.IsNullOrEmpty(DeviceRegistration.ScannerModel))
                {
                    serial = DeviceRegistration.ScannerSerial;
                    model = DeviceRegistration.ScannerModel;
                    err = string.Empty;
                }
                else
                {
                    serial = string.Empty;
                    model = string.Empty;
                    err = "Scanner not connected, please connect the scanner";
                }
              xml = formSerialXml(serial, model, err);
            }
            catch(Exception ex)
            {
                xml = string.Empty;
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception in GetSerialNumber -->" + ex.ToString());
            }

            return xml;
        }

        /// <summary>
        /// Builds &lt;PrecisionManagementClient&gt;&lt;DeviceDetails SerialNumber Model
        /// ErrorMsg/&gt;&lt;/PrecisionManagementClient&gt;, where ErrorMsg is empty on success.
        /// </summary>
        private string formSerialXml(string serial, string model , string err)
        {
            string outxml = string.Empty;
            try
            {
                XElement root = new XElement("PrecisionManagementClient");
                root.Add(new XElement("DeviceDetails", new XAttribute("SerialNumber", serial),
                                          new XAttribute("Model", model),
                                          new XAttribute("ErrorMsg", err)));
                outxml = root.ToString();
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception during formation of Manual response xml -->" + ex.ToString());

            }
            return outxml;

        }

        /// <summary>
        /// Adds the key if it is absent and overwrites it otherwise, then saves only the modified
        /// parts of the executable's config file.
        /// </summary>
        private void SetSetting(string key, string value)
        {
            try
            {
                Configuration configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                KeyValueConfigurationCollection settings = configFile.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                configFile.Save(ConfigurationSaveMode.Modified);
                // Refreshing the section drops ConfigurationManager's cached appSettings, so
                // getProxyDetails sees the value just written and not the value from startup.
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException e1)
            {
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_APP_HEADER, "unable to write proxy settings to config file" + e1.BareMessage);
                // The rethrow reaches setProxy's catch, which returns an empty string; settings
                // saved before the failing key stay written.
                throw;
            }
        }

        public string setProxy(string xmlInput)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            string str = string.Empty;

            try
            {
                xmldoc.LoadXml(xmlInput);

                // As a relative path evaluated from the document node, this matches only a root
                // element named PrecisionManagementClient; any other root gives the -1 response.
                string xPath = "PrecisionManagementClient";
                if (xmldoc.SelectSingleNode(xPath) != null)
                {
                    // Each ProxyDetails attribute is optional; an absent attribute leaves that
                    // setting as it was, and a present one is saved with trailing whitespace
                    // trimmed.
                    if (xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyEnable") != null)
                    {
                        string strproxyEnable = xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyEnable").InnerText.ToString().TrimEnd();
                        SetSetting("proxyEnable", strproxyEnable);
                    }

                    if (xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyUsername") != null)
                    {
                        string strproxyUsername = xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyUsername").InnerText.ToString().TrimEnd();
                        SetSetting("proxyUsername", strproxyUsername);
                    }

                    if (xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyPassword") != null)
                    {
                        string strproxyPassword = xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyPassword").InnerText.ToString().TrimEnd();
                        SetSetting("proxyPassword", strproxyPassword);
                    }

                    if (xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyIpAddress") != null)
                    {
                        string strproxyIpAddress = xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyIpAddress").InnerText.ToString().TrimEnd();
                        SetSetting("proxyIpAddress", strproxyIpAddress);
                    }

                    if (xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyPort") != null)
                    {
                        string strproxyPort = xmldoc.SelectSingleNode(xPath + "/ProxyDetails/@proxyPort").InnerText.ToString().TrimEnd();
                        SetSetting("proxyPort", strproxyPort);
                    }

                    // Success is reported with "0" as both the code and the message, and a wrong
                    // root element with "-1" for both.
                    str = FormOutputXML("0", "0", "ProxyDetails");
                }
                else
                {
                    str = FormOutputXML("-1", "-1", "ProxyDetails");
                }

            }
            catch (Exception exp)
            {
                // Malformed input or a failed save is logged, and str is returned still empty.
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_APP_HEADER, "unable to parse xml input" + exp.Message);
            }

            return str;

        }

        public string getProxyDetails()
        {
            String proxyEnable = null;
            String proxyUsername = null;
            String proxyPassword = null;
            String proxyIpAddress = null; 
            String proxyPort = null; 
            string resXml = string.Empty;


            try
            {
                // A key that is missing from appSettings reads as null; formProxyResponseXml
                // writes it as an empty attribute.
                proxyEnable = System.Configuration.ConfigurationManager.AppSettings["proxyEnable"];
                proxyUsername = System.Configuration.ConfigurationManager.AppSettings["proxyUsername"];
                proxyPassword = System.Configuration.ConfigurationManager.AppSettings["proxyPassword"];
                proxyIpAddress = System.Configuration.ConfigurationManager.AppSettings["proxyIpAddress"];
                proxyPort = System.Configuration.ConfigurationManager.AppSettings["proxyPort"];

                resXml = formProxyResponseXml(proxyEnable, proxyUsername, proxyPassword, proxyIpAddress, proxyPort,"0");
            }
            catch(Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception while read config file -->" + ex.ToString());

                // On a read failure all five attributes are returned empty, so the caller still
                // receives well-formed XML.
                resXml = formProxyResponseXml(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "-1");
            }

            return resXml;
        }

        private string formProxyResponseXml(string proxyEnable, string proxyUsername, string proxyPassword, string proxyIpAddress, string proxyPort, string err)
        {
            string outxml = string.Empty;

            try
            {
                XElement root = new XElement("PrecisionManagementClient");
                // The ?? fallbacks are needed because XAttribute rejects a null value.
                root.Add(new XElement("ProxyDetails", new XAttribute("proxyEnable", proxyEnable ?? string.Empty),
                                          new XAttribute("proxyUsername", proxyUsername ?? string.Empty),
                                          new XAttribute("proxyPassword", proxyPassword ?? string.Empty),
                                          new XAttribute("proxyIpAddress", proxyIpAddress ?? string.Empty),
                                          new XAttribute("proxyPort", proxyPort ?? string.Empty)));

                outxml = root.ToString();
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception during formation of Manual response xml -->" + ex.ToString());

            }
            return outxml;
        }
        /// <summary>
        /// The method argument becomes the child element's name, so FormOutputXML("1", "Device
        /// Already Registered", "Registration") yields
        /// &lt;PrecisionManagementClient&gt;&lt;Registration ErrorCode="1" Errormsg="Device Already
        /// Registered" /&gt;&lt;/PrecisionManagementClient&gt;.
        /// </summary>
        private string FormOutputXML(string errorcode,string errormsg,string method)
        {
            string outxml = string.Empty;
            try
            {
                
                XElement root = new XElement("PrecisionManagementClient");
                root.Add(new XElement(method, new XAttribute("ErrorCode", errorcode),
                                          new XAttribute("Errormsg", errormsg)));
                outxml = root.ToString();
            }
            catch (Exception ex)
            {
                // A name that is not a valid XML element name throws while the element is built;
                // it is logged here and an empty string is returned.
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, "Exception during formation of Manual response xml -->" + ex.ToString());

            }
            return outxml;
        }
    }
}
