/*
 * Keeps a device store as one XML document in an encrypted file, and offers string-in, string-out
 * helpers to build, read and edit it. A change reaches the file only in three steps: getDatbasexml
 * decrypts the file through the native helper library and returns its text, a Get or Update method
 * reads or edits that text, and WriteXml encrypts the edited text and replaces the file. As
 * FormDatabaseXml and AppendnewSerial build it, the root holds one element per device id plus one
 * shared configuration element and one manual-count element. The lock objects in Constant guard
 * the native calls and the file.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.InteropServices;

namespace JalleVia
{
    /// <summary>
    /// Every method takes the store XML as a string, and each one that edits returns a new string,
    /// so a change lasts only after the returned text goes to WriteXml. The Get and Update methods
    /// catch and log their own exceptions. Instead of throwing they return an empty string or a
    /// details object, so an empty result is the failure sign a caller has to test. Only
    /// getDecCert, the Base64 helpers and the native declarations let exceptions through.
    /// </summary>
    public sealed class PBDataBase
    {

        /// <summary>
        /// Prefix of every XPath that the Get and Update methods build, such as RootElement + "/" +
        /// id. It is public, static and not readonly, so assigning it changes lookups for every
        /// instance and thread at once. FormDatabaseXml, AppendnewSerial, getDatbasexml, WriteXml
        /// and getLatestSerialFromDatabase use Constant.ROOT directly, so the two must name the
        /// same element, or reads and updates stop finding what those methods write.
        /// </summary>
        public static string RootElement = Constant.ROOT;

        #region : Encryption & Decryption - Extern Functions :

        /// <summary>
        /// Encrypted Database - PBLib Call
        /// </summary>
        [DllImport("PBManagementHelper.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetEncryptedDatabase();

        /// <summary>
        /// Decrypted Database - PBLib Call
        /// </summary>
        [DllImport("PBManagementHelper.dll", EntryPoint = "GetDecrptedDatabase", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetDecryptedDatabase();

        /// <summary>
        /// Returns Decrypted Certificate
        /// </summary>
        [DllImport("PBManagementHelper.dll", EntryPoint = "GetDecrptedSSL", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetDecryptedSSL();


        /// <summary>
        /// Method to Encrypt Database
        /// </summary>
        /// <param name="originalData"></param>
        /// <returns>0 - Successful</returns>
        [DllImport("PBManagementHelper.dll", EntryPoint = "FormEncryptedDatabase", CallingConvention = CallingConvention.StdCall)]
        public static extern int EncryptDatabase(string originalData);

        /// <summary>
        /// Method to Decrypt Database
        /// </summary>
        /// <returns>0 - Decryption Success</returns>
        [DllImport("PBManagementHelper.dll", EntryPoint = "FormDecrptedDatabase", CallingConvention = CallingConvention.StdCall)]
        public static extern int DecryptDatabase(string encrypteddata);

        /// <summary>
        /// Method to Decrypt Certificate
        /// </summary>
        [DllImport("PBManagementHelper.dll", EntryPoint = "FormDecrptedSSL", CallingConvention = CallingConvention.StdCall)]
        public static extern int DecryptSSL(string encrypteddata);

        #endregion

        #region : Write XML :

        /// <summary>
        /// To Form PBDB XML from Input Struct
        /// </summary>
        /// <param name="data"></param>
        public string FormDatabaseXml(DataBaseDetails data)
        {
            string strRoot = string.Empty;
            try
            {
                Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, Constant.START_METHOD);
                // The device element is named by data.InternalID itself, so the id must be a valid
                // XML name. An id that starts with a digit or holds a space makes XElement throw,
                // and the method then returns an empty string. XAttribute also throws on a null
                // value, so every field of data placed here must be non-null. The configuration
                // and manual-count elements sit beside the device element under the root, not
                // inside it, and the Get methods look them up there.
                XElement xml = new XElement(Constant.ROOT,
                                    new XElement(data.InternalID,
                                                   new XElement(Constant.DEVICE_SYNCH,
                                                                   new XAttribute(Constant.SYNCH_DATE, data.date),
                                                                   new XAttribute(Constant.IS_SYNCH, data.isSynch)),
                                                new XElement(Constant.UNIQUE_ID,
                                                                   new XAttribute(Constant.ID_NAME, data.uniqueIDName),
                                                                   new XAttribute(Constant.ID_VALUE, data.uniqueIDValue)),
                                                new XElement(Constant.CUSTOMER,
                                                                   new XAttribute(Constant.CUST_NAME, data.customerName),
                                                                   new XAttribute(Constant.LOCK_KEY, data.lockingKey),
                                                                   new XAttribute(Constant.LOCK_TYPE, data.lockingType),
                                                                   new XAttribute(Constant.ISLOCK_STATUS, data.isLockingreq),
                                                                   new XAttribute(Constant.CUST_CODE, data.customerCode)),
                                                new XElement(Constant.REGISTRATION,
                                                                   new XAttribute(Constant.UUID, data.UUID),
                                                                   new XAttribute(Constant.REG_STATUS, data.RegisterStatus),
                                                                   new XAttribute(Constant.EXP_DATE, data.CertExpiryDate),
                                                                   new XAttribute(Constant.CREATE_DATE, data.CertCreateDate),
                                                                   new XAttribute(Constant.PUBLIC_KEY, data.SignedPublicKey),
                                                                   new XAttribute(Constant.ERROR_CODE, data.ErrorCode))),
                                     new XElement(Constant.CONFIGURATION,
                                                                   new XAttribute(Constant.PRO_KEY, data.UIDAIProductionKey),
                                                                   new XAttribute(Constant.PREPRO_KEY, data.UIDAIPreProductionKey),
                                                                   new XAttribute(Constant.STAGING_KEY, data.UIDAIStagingKey),
                                                                   new XAttribute(Constant.KEYPOLICY, data.KeyPolicy),
                                                                   new XAttribute(Constant.TIMEOUT, data.timeOut),
                                                                   new XAttribute(Constant.TIMESYNC, data.isTimeSync),
                                                                   new XAttribute(Constant.DIA_STATUS, data.diaReportStatus),
                                                                   new XAttribute(Constant.KEYACESS_STATUS, data.KeyaccessViolationStatus),
                                                                   new XAttribute(Constant.KEYACCESS_TIME, data.KeyaccessedTime)),
                                       new XElement(Constant.MANUAL_COUNT,
                                                                   new XAttribute(Constant.REG_COUNT, data.regCount),
                                                                   new XAttribute(Constant.ROT_COUNT, data.rotCount),
                                                                   new XAttribute(Constant.UPT_COUNT, data.uptCount))
                                              );
                                      // XElement.ToString writes indented text with no XML
                                      // declaration. WriteXml accepts that text, because it only
                                      // checks that the root name appears in it.
                                      strRoot = xml.ToString();

            }
            catch (Exception e)
            {
                // A null data argument, an invalid id or a null field all land here and leave
                // strRoot empty.
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION + e.ToString());
            }

            return strRoot;
        }
        /// <summary>
        /// Adds one more device element to an existing store and returns the whole document as
        /// text. Only the sync, id, customer and registration children are added, and the
        /// configuration and manual-count elements stay as single shared elements under the root.
        /// Nothing checks whether an element with the same id already exists. Appending an id twice
        /// therefore leaves two elements, and every SelectSingleNode lookup in this class then
        /// reads and edits only the first of them.
        /// </summary>
        public string AppendnewSerial(DataBaseDetails data, string strinputxml)
        {
            string strRoot = string.Empty;
            try
            {
                // Element returns null when the document root is not named Constant.ROOT, and the
                // Add below then throws. Like a parse failure or null input, this is caught and
                // gives an empty string.
                XElement fullroot = XDocument.Parse(strinputxml).Element(Constant.ROOT);
                // The naming and null rules of FormDatabaseXml hold here too: the id becomes an
                // element name, and every attribute value must be non-null.
                fullroot.Add(new XElement(data.InternalID,
                                                  new XElement(Constant.DEVICE_SYNCH,
                                                                  new XAttribute(Constant.SYNCH_DATE, data.date),
                                                                  new XAttribute(Constant.IS_SYNCH, data.isSynch)),
                                               new XElement(Constant.UNIQUE_ID,
                                                                  new XAttribute(Constant.ID_NAME, data.uniqueIDName),
                                                                  new XAttribute(Constant.ID_VALUE, data.uniqueIDValue)),
                                               new XElement(Constant.CUSTOMER,
                                                                  new XAttribute(Constant.CUST_NAME, data.customerName),
                                                                  new XAttribute(Constant.LOCK_KEY, data.lockingKey),
                                                                  new XAttribute(Constant.LOCK_TYPE, data.lockingType),
                                                                  new XAttribute(Constant.ISLOCK_STATUS, data.isLockingreq),
                                                                  new XAttribute(Constant.CUST_CODE, data.customerCode)),
                                               new XElement(Constant.REGISTRATION,
                                                                  new XAttribute(Constant.UUID, data.UUID),
                                                                  new XAttribute(Constant.REG_STATUS, data.RegisterStatus),
                                                                  new XAttribute(Constant.EXP_DATE, data.CertExpiryDate),
                                                                  new XAttribute(Constant.CREATE_DATE, data.CertCreateDate),
                                                                  new XAttribute(Constant.PUBLIC_KEY, data.SignedPublicKey),
                                                                  new XAttribute(Constant.ERROR_CODE, data.ErrorCode)))
                                        );
                // Serialises from the root element, so an XML declaration in the input text is not
                // carried into the result.
                strRoot = fullroot.ToString();

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_APND + e.ToString());
            }

            return strRoot;
        }
        #endregion

        #region : Get Details from Database :

        /// <summary>
        /// Reads every field for one device id, plus the shared configuration and manual-count
        /// values, in a single pass. The result is never null unless the DataBaseDetails
        /// constructor itself throws. Empty input, a missing device element and a parse error all
        /// return the object, with each field it could not read left at its default. A caller
        /// therefore cannot tell a missing device from an empty one by the return value alone.
        /// </summary>
        public DataBaseDetails SplitDatabasexml(string strinputxml, string intid)
        {
            DataBaseDetails details = null;
            try
            {
                details = new DataBaseDetails();
                if (!string.IsNullOrEmpty(strinputxml))
                {
                    XmlDocument xmlbody = new XmlDocument();
                    xmlbody.LoadXml(strinputxml);
                    // intid is pasted into the XPath as it is, so it must be a plain element name.
                    // A value such as "a b", or one holding a quote, makes SelectSingleNode throw
                    // an XPathException, which is caught and leaves every field at its default.
                    string strmain = RootElement + @"/" + intid;
                    // The configuration and count values are read only inside this check. For an
                    // unknown id none of them are filled, even though they do not belong to the
                    // device.
                    if (xmlbody.SelectSingleNode(strmain) != null)
                    {

                        // Each attribute is looked up twice, once to test for null and once to
                        // read it. TrimEnd drops only trailing whitespace, so a value stored as "
                        // 12 " comes back as " 12".
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH + @"/@" + Constant.SYNCH_DATE) != null)
                        {
                            details.date = xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH + @"/@" + Constant.SYNCH_DATE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH + @"/@" + Constant.IS_SYNCH) != null)
                        {
                            details.isSynch = xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH + @"/@" + Constant.IS_SYNCH).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID + @"/@" + Constant.ID_NAME) != null)
                        {
                            details.uniqueIDName = xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID + @"/@" + Constant.ID_NAME).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID + @"/@" + Constant.ID_VALUE) != null)
                        {
                            details.uniqueIDValue = xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID + @"/@" + Constant.ID_VALUE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.UUID) != null)
                        {
                            details.UUID = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.UUID).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.REG_STATUS) != null)
                        {
                            details.RegisterStatus = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.REG_STATUS).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.EXP_DATE) != null)
                        {
                            details.CertExpiryDate = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.EXP_DATE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.CREATE_DATE) != null)
                        {
                            details.CertCreateDate = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.CREATE_DATE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.PUBLIC_KEY) != null)
                        {
                            details.SignedPublicKey = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.PUBLIC_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.ERROR_CODE) != null)
                        {
                            details.ErrorCode = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.ERROR_CODE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.CUST_NAME) != null)
                        {
                            details.customerName = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.CUST_NAME).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.LOCK_KEY) != null)
                        {
                            details.lockingKey = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.LOCK_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.LOCK_TYPE) != null)
                        {
                            details.lockingType = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.LOCK_TYPE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.ISLOCK_STATUS) != null)
                        {
                            details.isLockingreq = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.ISLOCK_STATUS).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.CUST_CODE) != null)
                        {
                            details.customerCode = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.CUST_CODE).InnerText.ToString().TrimEnd();
                        }
                        // From here on, the values are looked up under the configuration element,
                        // not under the device entry.
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.PRO_KEY) != null)
                        {
                            details.UIDAIProductionKey = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.PRO_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.PREPRO_KEY) != null)
                        {
                            details.UIDAIPreProductionKey = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.PREPRO_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.STAGING_KEY) != null)
                        {
                            details.UIDAIStagingKey = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.STAGING_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYPOLICY) != null)
                        {
                            details.KeyPolicy = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYPOLICY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.TIMEOUT) != null)
                        {
                            details.timeOut = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.TIMEOUT).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.TIMESYNC) != null)
                        {
                            details.isTimeSync = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.TIMESYNC).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.DIA_STATUS) != null)
                        {
                            details.diaReportStatus = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.DIA_STATUS).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYACESS_STATUS) != null)
                        {
                            details.KeyaccessViolationStatus = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYACESS_STATUS).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYACCESS_TIME) != null)
                        {
                            details.KeyaccessedTime = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYACCESS_TIME).InnerText.ToString().TrimEnd();
                        }
                        // The manual counts are also read from the root-level element, so these
                        // three fields hold the same values for every known id.
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.REG_COUNT) != null)
                        {
                            details.regCount = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.REG_COUNT).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.ROT_COUNT) != null)
                        {
                            details.rotCount = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.ROT_COUNT).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.UPT_COUNT) != null)
                        {
                            details.uptCount = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.UPT_COUNT).InnerText.ToString().TrimEnd();
                        }

                    }

                }

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_SPLIT + e.ToString());
            }

            return details;

        }

        /// <summary>
        /// Fills only the two sync fields of a fresh DataBaseDetails for one device, and every
        /// other field stays at its default. Empty input and an unknown id also return the object
        /// with both fields unset, so the caller sees no difference between the two cases.
        /// </summary>
        public DataBaseDetails GetSyncDetails(string strinputxml, string intid)
        {
            DataBaseDetails details = null;
            try
            {
                details = new DataBaseDetails();
                if (!string.IsNullOrEmpty(strinputxml))
                {
                    XmlDocument xmlbody = new XmlDocument();
                    xmlbody.LoadXml(strinputxml);
                    string strmain = RootElement + @"/" + intid;
                    if (xmlbody.SelectSingleNode(strmain) != null)
                    {
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH + @"/@" + Constant.SYNCH_DATE) != null)
                        {
                            details.date = xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH + @"/@" + Constant.SYNCH_DATE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH + @"/@" + Constant.IS_SYNCH) != null)
                        {
                            details.isSynch = xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH + @"/@" + Constant.IS_SYNCH).InnerText.ToString().TrimEnd();
                        }

                    }

                }

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_SYNCH + e.ToString());
            }

            return details;

        }
        /// <summary>
        /// Works like GetSyncDetails, but for the five customer attributes of one device. A missing
        /// attribute leaves its field at the default instead of failing the whole read, so an entry
        /// with fewer attributes still returns the ones it has.
        /// </summary>
        public DataBaseDetails GetCustomerDetails(string strinputxml, string intid)
        {
            DataBaseDetails details = null;
            try
            {
                details = new DataBaseDetails();
                if (!string.IsNullOrEmpty(strinputxml))
                {
                    XmlDocument xmlbody = new XmlDocument();
                    xmlbody.LoadXml(strinputxml);
                    string strmain = RootElement + @"/" + intid;
                    if (xmlbody.SelectSingleNode(strmain) != null)
                    {
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.CUST_NAME) != null)
                        {
                            details.customerName = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.CUST_NAME).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.LOCK_KEY) != null)
                        {
                            details.lockingKey = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.LOCK_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.LOCK_TYPE) != null)
                        {
                            details.lockingType = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.LOCK_TYPE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.ISLOCK_STATUS) != null)
                        {
                            details.isLockingreq = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.ISLOCK_STATUS).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.CUST_CODE) != null)
                        {
                            details.customerCode = xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER + @"/@" + Constant.CUST_CODE).InnerText.ToString().TrimEnd();
                        }

                    }

                }

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_CUST + e.ToString());
            }

            return details;

        }

        /// <summary>
        /// Returns the six registration attributes of one device in a fresh DataBaseDetails.
        /// getLatestSerialFromDatabase reads the creation date attribute from this same element. A
        /// date stored here through UpdateRegistrationStatus therefore also decides which device
        /// that method picks.
        /// </summary>
        public DataBaseDetails GetRegistrationDetails(string strinputxml, string intid)
        {
            DataBaseDetails details = null;
            try
            {
                details = new DataBaseDetails();
                if (!string.IsNullOrEmpty(strinputxml))
                {
                    XmlDocument xmlbody = new XmlDocument();
                    xmlbody.LoadXml(strinputxml);
                    string strmain = RootElement + @"/" + intid;
                    if (xmlbody.SelectSingleNode(strmain) != null)
                    {
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.UUID) != null)
                        {
                            details.UUID = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.UUID).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.REG_STATUS) != null)
                        {
                            details.RegisterStatus = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.REG_STATUS).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.EXP_DATE) != null)
                        {
                            details.CertExpiryDate = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.EXP_DATE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.CREATE_DATE) != null)
                        {
                            details.CertCreateDate = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.CREATE_DATE).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.PUBLIC_KEY) != null)
                        {
                            details.SignedPublicKey = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.PUBLIC_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.ERROR_CODE) != null)
                        {
                            details.ErrorCode = xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION + @"/@" + Constant.ERROR_CODE).InnerText.ToString().TrimEnd();
                        }

                    }

                }

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_REG + e.ToString());
            }

            return details;

        }
        /// <summary>
        /// Reads the shared configuration element, which appears once per store and needs no device
        /// id. Empty input, or a store with no configuration element, returns an object with all
        /// these fields unset.
        /// </summary>
        public DataBaseDetails GetConfigurationDetails(string strinputxml)
        {
            DataBaseDetails details = null;
            try
            {
                details = new DataBaseDetails();
                if (!string.IsNullOrEmpty(strinputxml))
                {
                    XmlDocument xmlbody = new XmlDocument();
                    xmlbody.LoadXml(strinputxml);
                    // Adding a char to a string concatenates it, so this path matches the
                    // "/"-joined paths used elsewhere.
                    string strmain = RootElement + '/' + Constant.CONFIGURATION;
                    if (xmlbody.SelectSingleNode(strmain) != null)
                    {
                        if (xmlbody.SelectSingleNode(strmain + @"/@" + Constant.PRO_KEY) != null)
                        {
                            details.UIDAIProductionKey = xmlbody.SelectSingleNode(strmain + @"/@" + Constant.PRO_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/@" + Constant.PREPRO_KEY) != null)
                        {
                            details.UIDAIPreProductionKey = xmlbody.SelectSingleNode(strmain + @"/@" + Constant.PREPRO_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/@" + Constant.STAGING_KEY) != null)
                        {
                            details.UIDAIStagingKey = xmlbody.SelectSingleNode(strmain + @"/@" + Constant.STAGING_KEY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/@" + Constant.KEYPOLICY) != null)
                        {
                            details.KeyPolicy = xmlbody.SelectSingleNode(strmain + @"/@" + Constant.KEYPOLICY).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/@" + Constant.TIMEOUT) != null)
                        {
                            details.timeOut = xmlbody.SelectSingleNode(strmain + @"/@" + Constant.TIMEOUT).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(strmain + @"/@" + Constant.TIMESYNC) != null)
                        {
                            details.isTimeSync = xmlbody.SelectSingleNode(strmain + @"/@" + Constant.TIMESYNC).InnerText.ToString().TrimEnd();
                        }
                        // These three values are looked up under the configuration element too.
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.DIA_STATUS) != null)
                        {
                            details.diaReportStatus = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.DIA_STATUS).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYACESS_STATUS) != null)
                        {
                            details.KeyaccessViolationStatus = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYACESS_STATUS).InnerText.ToString().TrimEnd();
                        }
                        if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYACCESS_TIME) != null)
                        {
                            details.KeyaccessedTime = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.CONFIGURATION + @"/@" + Constant.KEYACCESS_TIME).InnerText.ToString().TrimEnd();
                        }
                    }

                }

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_CONFIG + e.ToString());
            }

            return details;

        }
        /// <summary>
        /// There is no check for a device or section element here. Each count is looked up in the
        /// manual-count element under the root, and a missing count stays at its default.
        /// </summary>
        public DataBaseDetails GetManualProcessCount(string strinputxml)
        {
            DataBaseDetails details = null;
            try
            {
                // Empty or null input returns this object with all three counts unset, and so does
                // a parse error, after it is logged.
                details = new DataBaseDetails();
                if (!string.IsNullOrEmpty(strinputxml))
                {
                    XmlDocument xmlbody = new XmlDocument();
                    xmlbody.LoadXml(strinputxml);
                    if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.REG_COUNT) != null)
                    {
                        details.regCount = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.REG_COUNT).InnerText.ToString().TrimEnd();
                    }
                    if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.ROT_COUNT) != null)
                    {
                        details.rotCount = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.ROT_COUNT).InnerText.ToString().TrimEnd();
                    }
                    if (xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.UPT_COUNT) != null)
                    {
                        details.uptCount = xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT + @"/@" + Constant.UPT_COUNT).InnerText.ToString().TrimEnd();
                    }

                }

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_COUNT + e.ToString());
            }

            return details;

        }
        /// <summary>
        /// Reads the id name and value for one device. It does not first test for the device
        /// element, so an unknown id finds no attributes and returns both fields unset.
        /// </summary>
        public DataBaseDetails GetUniqueID(string strinputxml, string intid)
        {
            DataBaseDetails details = null;
            try
            {
                details = new DataBaseDetails();
                if (!string.IsNullOrEmpty(strinputxml))
                {
                    XmlDocument xmlbody = new XmlDocument();
                    xmlbody.LoadXml(strinputxml);
                    string strmain = RootElement + @"/" + intid;
                    if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID + @"/@" + Constant.ID_NAME) != null)
                    {
                        details.uniqueIDName = xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID + @"/@" + Constant.ID_NAME).InnerText.ToString().TrimEnd();
                    }
                    if (xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID + @"/@" + Constant.ID_VALUE) != null)
                    {
                        details.uniqueIDValue = xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID + @"/@" + Constant.ID_VALUE).InnerText.ToString().TrimEnd();
                    }


                }

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_COUNT + e.ToString());
            }

            return details;

        }
        #endregion

        #region : Update Methods

        /// <summary>
        /// Sets both sync attributes of one device and returns the whole document as text. Unlike
        /// the other Update methods, it writes both values without testing them for empty. Passing
        /// an empty date therefore stores an empty attribute in place of the old one.
        /// </summary>
        public string UpdateDeviceSynchronization(string internalid, string Date, string isSynch, string strinputxml)
        {
            string strRoot = string.Empty;
            try
            {
                XmlDocument xmlbody = new XmlDocument();
                xmlbody.LoadXml(strinputxml);
                string strmain = RootElement + @"/" + internalid;
                // The XPath selects an element, so the cast holds whenever a node is found. A
                // missing device or sync element gives null, and the document is then returned
                // unchanged.
                XmlElement root = (XmlElement)xmlbody.SelectSingleNode(strmain + @"/" + Constant.DEVICE_SYNCH);

                if (root != null)
                {
                    root.SetAttribute(Constant.SYNCH_DATE, Date);
                    root.SetAttribute(Constant.IS_SYNCH, isSynch);
                }
                // OuterXml returns the document without the input's indentation and keeps any XML
                // declaration it had, unlike the ToString output of FormDatabaseXml. Input that is
                // null or does not parse never reaches here, and the method returns an empty
                // string instead.
                strRoot = xmlbody.OuterXml;




            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_DEV + e.ToString());
            }

            return strRoot;
        }


        /// <summary>
        /// Overwrites the three root-level manual counts and returns the whole document. Each count
        /// is set only when its argument is non-empty, so a caller can change one count by passing
        /// empty strings for the others. It also means no count can be cleared to an empty value
        /// through this method. The counts are stored as the given strings, with no numeric check.
        /// </summary>
        public string UpdateManualProcessCount(string regcount, string rotcount, string uptcount, string strinputxml)
        {
            string strRoot = string.Empty;
            try
            {
                XmlDocument xmlbody = new XmlDocument();
                xmlbody.LoadXml(strinputxml);
                XmlElement root = (XmlElement)xmlbody.SelectSingleNode(RootElement + @"/" + Constant.MANUAL_COUNT);

                if (root != null)
                {
                    if (!string.IsNullOrEmpty(regcount))
                    {
                        root.SetAttribute(Constant.REG_COUNT, regcount);
                    }
                    if (!string.IsNullOrEmpty(rotcount))
                    {
                        root.SetAttribute(Constant.ROT_COUNT, rotcount);
                    }
                    if (!string.IsNullOrEmpty(uptcount))
                    {
                        root.SetAttribute(Constant.UPT_COUNT, uptcount);
                    }
                }
                strRoot = xmlbody.OuterXml;




            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_COUNT + e.ToString());
            }

            return strRoot;
        }
        /// <summary>
        /// Edits the id name and value of one device. An empty argument keeps the stored value, and
        /// a missing device or id element returns the document unchanged.
        /// </summary>
        public string UpdateUniqueID(string internalid, string idName, string idValue, string strinputxml)
        {
            string strRoot = string.Empty;
            try
            {
                XmlDocument xmlbody = new XmlDocument();
                xmlbody.LoadXml(strinputxml);
                string strmain = RootElement + @"/" + internalid;
                XmlElement root = (XmlElement)xmlbody.SelectSingleNode(strmain + @"/" + Constant.UNIQUE_ID);

                if (root != null)
                {
                    if (!string.IsNullOrEmpty(idName))
                    {
                        root.SetAttribute(Constant.ID_NAME, idName);
                    }
                    if (!string.IsNullOrEmpty(idValue))
                    {
                        root.SetAttribute(Constant.ID_VALUE, idValue);
                    }
                }
                strRoot = xmlbody.OuterXml;




            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_COUNT + e.ToString());
            }

            return strRoot;
        }
        /// <summary>
        /// Updates up to five customer attributes of one device. Each empty argument leaves its
        /// attribute untouched, and SetAttribute adds any attribute that did not exist yet. For
        /// example, passing only custcode changes that one attribute and keeps the name, key and
        /// locking values.
        /// </summary>
        public string UpdateCustomerDetails(string internalid, string name, string key, string lockingtype, string islockreq, string custcode, string strinputxml)
        {
            string strRoot = string.Empty;
            try
            {
                XmlDocument xmlbody = new XmlDocument();
                xmlbody.LoadXml(strinputxml);
                string strmain = RootElement + @"/" + internalid;
                XmlElement root = (XmlElement)xmlbody.SelectSingleNode(strmain + @"/" + Constant.CUSTOMER);

                if (root != null)
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        root.SetAttribute(Constant.CUST_NAME, name);
                    }
                    if (!string.IsNullOrEmpty(key))
                    {
                        root.SetAttribute(Constant.LOCK_KEY, key);
                    }
                    if (!string.IsNullOrEmpty(lockingtype))
                    {
                        root.SetAttribute(Constant.LOCK_TYPE, lockingtype);
                    }
                    if (!string.IsNullOrEmpty(islockreq))
                    {
                        root.SetAttribute(Constant.ISLOCK_STATUS, islockreq);
                    }
                    if (!string.IsNullOrEmpty(custcode))
                    {
                        root.SetAttribute(Constant.CUST_CODE, custcode);
                    }
                }
                strRoot = xmlbody.OuterXml;




            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_CUST + e.ToString());
            }

            return strRoot;
        }
        /// <summary>
        /// Updates the shared configuration element, not any device. The three key attributes that
        /// GetConfigurationDetails reads are not set here; UpdateUIDAIKey writes them. Each empty
        /// argument keeps its stored value.
        /// </summary>
        public string UpdateConfiguration(string keyPolicy, string timeout, string istimesync, string diaStatus, string keyaccessStatus, string keyaccesstime, string strinputxml)
        {
            string strRoot = string.Empty;
            try
            {
                XmlDocument xmlbody = new XmlDocument();
                xmlbody.LoadXml(strinputxml);
                XmlElement root = (XmlElement)xmlbody.SelectSingleNode(RootElement + '/' + Constant.CONFIGURATION);

                if (root != null)
                {
                    if (!string.IsNullOrEmpty(keyPolicy))
                    {
                        root.SetAttribute(Constant.KEYPOLICY, keyPolicy);
                    }
                    if (!string.IsNullOrEmpty(timeout))
                    {
                        root.SetAttribute(Constant.TIMEOUT, timeout);
                    }
                    if (!string.IsNullOrEmpty(istimesync))
                    {
                        root.SetAttribute(Constant.TIMESYNC, istimesync);
                    }
                    if (!string.IsNullOrEmpty(diaStatus))
                    {
                        root.SetAttribute(Constant.DIA_STATUS, diaStatus);
                    }
                    if (!string.IsNullOrEmpty(keyaccessStatus))
                    {
                        root.SetAttribute(Constant.KEYACESS_STATUS, keyaccessStatus);
                    }
                    if (!string.IsNullOrEmpty(keyaccesstime))
                    {
                        root.SetAttribute(Constant.KEYACCESS_TIME, keyaccesstime);
                    }

                }
                strRoot = xmlbody.OuterXml;




            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_CONFIG + e.ToString());
            }

            return strRoot;
        }
        /// <summary>
        /// Writes registration results for one device. The arguments are not in attribute order:
        /// UUID comes after the dates and the key, so calls by position must follow the signature.
        /// Each non-empty value overwrites its attribute, and each empty one keeps the stored
        /// value. getLatestSerialFromDatabase parses the creation date written here with
        /// Convert.ToDateTime, so it must be in a form the current culture can read.
        /// </summary>
        public string UpdateRegistrationStatus(string internalid, string RegistrationStatus, string expDate, string Createdate, string pubKey, string UUID, string strerrCode, string strinputxml)
        {
            string strRoot = string.Empty;
            try
            {
                XmlDocument xmlbody = new XmlDocument();
                xmlbody.LoadXml(strinputxml);
                string strmain = RootElement + @"/" + internalid;
                XmlElement root = (XmlElement)xmlbody.SelectSingleNode(strmain + @"/" + Constant.REGISTRATION);

                if (root != null)
                {
                    if (!string.IsNullOrEmpty(UUID))
                    {
                        root.SetAttribute(Constant.UUID, UUID);
                    }
                    if (!string.IsNullOrEmpty(RegistrationStatus))
                    {
                        root.SetAttribute(Constant.REG_STATUS, RegistrationStatus);
                    }
                    if (!string.IsNullOrEmpty(expDate))
                    {
                        root.SetAttribute(Constant.EXP_DATE, expDate);
                    }
                    if (!string.IsNullOrEmpty(Createdate))
                    {
                        root.SetAttribute(Constant.CREATE_DATE, Createdate);
                    }
                    if (!string.IsNullOrEmpty(pubKey))
                    {
                        root.SetAttribute(Constant.PUBLIC_KEY, pubKey);
                    }
                    if (!string.IsNullOrEmpty(strerrCode))
                    {
                        root.SetAttribute(Constant.ERROR_CODE, strerrCode);
                    }

                }
                strRoot = xmlbody.OuterXml;




            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_REG + e.ToString());
            }

            return strRoot;
        }

        /// <summary>
        /// Sets the three key attributes of the shared configuration element, each only when its
        /// argument is non-empty. Values are stored as given, and XmlDocument escapes characters
        /// such as &lt; or &amp; when OuterXml writes the text.
        /// </summary>
        public string UpdateUIDAIKey(string ProKey, string PreProKey, string Staging, string strinputxml)
        {
            string strRoot = string.Empty;
            try
            {
                XmlDocument xmlbody = new XmlDocument();
                xmlbody.LoadXml(strinputxml);
                string strmain = RootElement + '/' + Constant.CONFIGURATION;
                XmlElement root = (XmlElement)xmlbody.SelectSingleNode(strmain);

                if (root != null)
                {
                    if (!string.IsNullOrEmpty(ProKey))
                    {
                        root.SetAttribute(Constant.PRO_KEY, ProKey);
                    }
                    if (!string.IsNullOrEmpty(PreProKey))
                    {
                        root.SetAttribute(Constant.PREPRO_KEY, PreProKey);
                    }
                    if (!string.IsNullOrEmpty(Staging))
                    {
                        root.SetAttribute(Constant.STAGING_KEY, Staging);
                    }
                }
                strRoot = xmlbody.OuterXml;




            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_COUNT + e.ToString());
            }

            return strRoot;
        }

        #endregion
        #region : Database manage - Read & Write

        /// <summary>
        /// To Get the PBDB Xml from File
        /// </summary>
        public string getDatbasexml()
        {
            // Reads the store file from a fixed folder under the common application data folder
            // and has the native library decrypt it. It returns the plain XML, or an empty string
            // when the file is missing, decryption fails or anything throws.
            string strRoot = string.Empty;
            string strxml = string.Empty;
            try
            {
                // Takes Constant.lockStart and then Constant.lockStart2, the same order WriteXml
                // uses. Keeping that order everywhere stops two threads from each holding one lock
                // while they wait for the other. The outer lock also spans the decrypt call and
                // the separate fetch of its result, so no other call made under this lock can run
                // between the two.
                lock (Constant.lockStart)
                {
                    strRoot = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    // The path is fixed and built with backslashes, so it names the same file that
                    // WriteXml creates.
                    strRoot += @"\UIDAI\Config\ConfigStore";
                    lock (Constant.lockStart2)
                    {
                        // File.ReadAllText decodes the file as text, which the native call
                        // receives as an ANSI string because the import sets no CharSet. The
                        // native call returns 0 on success, and any other value leaves the result
                        // empty.
                        if (File.Exists(strRoot) && DecryptDatabase(File.ReadAllText(strRoot)) == 0)
                        {
                            // The decrypted text is fetched by a second call that takes no
                            // arguments, and it is copied from the returned pointer as ANSI. A
                            // null pointer gives a null string, the next line then throws, and the
                            // catch returns an empty string.
                            string strdecrypteddata = Marshal.PtrToStringAnsi(GetDecryptedDatabase());
                            // Keeps everything up to the first closing root tag, adds the tag back
                            // and drops any characters after it. For example, with a root named R,
                            // decrypted text "<R><a/></R>xx" becomes "<R><a/></R>". If the closing
                            // tag is absent, IndexOf gives -1, Substring throws, and the result is
                            // empty.
                            strxml = strdecrypteddata.Substring(0, strdecrypteddata.IndexOf("</" + Constant.ROOT + ">")) + "</" + Constant.ROOT + ">";
                        }
                    }
                }

            }


            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_DBREAD + e.ToString());
                strxml = string.Empty;

            }

            return strxml;
        }
        /// <summary>
        /// To write PBDB Xml to File
        /// </summary>
        /// <param name="Strxml"></param>
        public int WriteXml(string Strxml)
        {
            // Encrypts the given XML through the native library and replaces the store file with
            // the result. It returns 0 both after a write and when the text does not contain
            // Constant.ROOT, in which case nothing is written, so 0 alone does not prove that the
            // file changed. A null argument makes Contains throw, and 999 is returned.
            try
            {
                // Contains is a plain substring test, so text that holds the root name anywhere
                // passes. The XML itself is not parsed before it is stored.
                if (Strxml.Contains(Constant.ROOT))
                {
                    // Both locks are taken in the same order as in getDatbasexml. A read made
                    // through that method in this process therefore never runs between the delete
                    // and the write below.
                    lock (Constant.lockStart)
                    {

                        // The native encrypt call returns 0 on success, and the encrypted text is
                        // then fetched by a separate call, so the pair stays inside lockStart. Any
                        // other return code yields 999 and leaves the stored file as it was.
                        if (EncryptDatabase(Strxml) == 0)
                        {
                            string EncryptedData = Marshal.PtrToStringAnsi(GetEncryptedDatabase());

                            string strpath = string.Empty;
                            // Each folder level is created if it is missing before the file path
                            // is completed, so the first write also creates the folders.
                            lock (Constant.lockStart2)
                            {
                                strpath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                                strpath = strpath + @"\UIDAI";
                                if (!Directory.Exists(strpath))
                                    Directory.CreateDirectory(strpath);

                                strpath = strpath + @"\Config";
                                if (!Directory.Exists(strpath))
                                    Directory.CreateDirectory(strpath);
                                strpath = strpath + @"\ConfigStore";
                                // The old file is deleted before the new text is written. If
                                // writing then fails, no store file remains, and 999 is returned.
                                if (File.Exists(strpath))
                                    File.Delete(strpath);
                                File.WriteAllText(strpath, EncryptedData);
                            }
                        }
                        else
                            return 999;
                    }
                }

            }

            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_REV + e.ToString());
                return 999;
            }

            // A failed encryption or a failed write returns 999.
            return 0;
        }

        /// <summary>
        /// Decrypts a certificate string through the native library and returns the result. It
        /// returns an empty string for null or empty input and for a non-zero return code. It has
        /// no catch of its own, so an exception from the native call or from marshalling reaches
        /// the caller.
        /// </summary>
        public string getDecCert(string strcert)
        {
            string strdata = string.Empty;

            // Only lockStart is taken here, the same lock that spans the database calls. In this
            // process, a certificate decrypt therefore never runs between the decrypt and fetch
            // steps of getDatbasexml or WriteXml.
            lock (Constant.lockStart)
            {
                if (!string.IsNullOrEmpty(strcert) && DecryptSSL(strcert) == 0)
                {
                    strdata = Marshal.PtrToStringAnsi(GetDecryptedSSL());
                }
            }

            return strdata;
        }
        #endregion

        #region : Miscellaneous - Base64 Conversion & latest Serial Number fetch

        /// <summary>
        /// Encodes the text as UTF-8 and then as Base64. For example, "Hi" becomes the bytes 0x48
        /// 0x69 and then "SGk=". Null and empty input both give an empty string.
        /// </summary>
        public string Base64Encode(string plainText)
        {
            if (!string.IsNullOrEmpty(plainText))
            {
                var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
                return System.Convert.ToBase64String(plainTextBytes);
            }
            else return String.Empty;
        }

        /// <summary>
        /// Reverses Base64Encode: "SGk=" becomes the bytes 0x48 0x69 and then "Hi". Input that is
        /// not valid Base64 makes FromBase64String throw a FormatException, which is not caught
        /// here. Byte runs that are not valid UTF-8 come back as replacement characters.
        /// </summary>
        public string Base64Decode(string base64EncodedData)
        {
            if (!string.IsNullOrEmpty(base64EncodedData))
            {
                var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
                return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
            }
            else return string.Empty;

        }
        /// <summary>
        /// Returns the id of the device whose registration creation date is the most recent one
        /// within the last 30 days, judged against the local clock. It returns an empty string if
        /// no device qualifies. It walks every element child of the document root, including the
        /// configuration and manual-count elements. As FormDatabaseXml builds those two, they have
        /// no registration child, so they are passed over.
        /// </summary>
        public string getLatestSerialFromDatabase(string strxml)
        {
            string internalId = string.Empty;
            string strid = string.Empty;
            // Starts as the upper bound and then holds the smallest day count found so far. Each
            // later candidate must therefore be newer by at least one whole day to win.
            int dateDays = 30;
            int Days = -1;
            try
            {
                XmlDocument xmlbody = new XmlDocument();
                xmlbody.LoadXml(strxml);
                // The loop walks the children of DocumentElement whatever the root is named. The
                // lookup below uses Constant.ROOT, though, so a document with any other root name
                // matches nothing and returns an empty id.
                XmlNodeList list = xmlbody.DocumentElement.ChildNodes;
                for(int i =0; i < list.Count; i++)
                {
                    var node = list.Item(i);
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        strid = ((System.Xml.XmlElement)node).Name;
                        if (xmlbody.SelectSingleNode(Constant.ROOT + @"/" + strid + @"/" + Constant.REGISTRATION + @"/@" + Constant.CREATE_DATE) != null)
                        {
                            // Convert.ToDateTime parses with the current culture, so a date
                            // written with a different day and month order can be misread or
                            // throw. A throw ends the whole loop, and the id chosen up to that
                            // point is still returned.
                            DateTime expdate = Convert.ToDateTime(xmlbody.SelectSingleNode(Constant.ROOT + @"/" + strid + @"/" + Constant.REGISTRATION + @"/@" + Constant.CREATE_DATE).InnerText.ToString().TrimEnd());
                            // The cast truncates toward zero, so a date 2.9 days ago counts as 2.
                            // A date less than a day in the future gives a value between -1 and 0,
                            // which truncates to 0 and so still counts.
                            Days = (int)(DateTime.Now - expdate).TotalDays;
                            // Worked case with entries created 5, 40 and 2 days ago: the first
                            // sets dateDays to 5, 40 fails the bound, and 2 is below 5 and wins.
                            // When two entries are both 2 days old, the first in document order is
                            // kept, because the test is strict.
                            if ( Days >=0 && Days < dateDays)
                            {
                                dateDays = Days;
                                internalId = strid;
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, Constant.EXCEPTION_SERIAL + e.ToString());

            }
            finally
            {
                strid = string.Empty;
                dateDays = 30;
                Days = -1;
            }
            return internalId;
        }
        
        #endregion
    }
}
