/*
 * Converts customer records between CustomerInfo objects and an XML store, edits that XML, and
 * keeps a copy of it in memory and in an encoded file. Each record is a child of one root element,
 * is named by its InternalID() value and holds four attribute-only sections, while two more
 * sections under the root hold document-wide values. The parsers build a fresh CustomerInfo from
 * chosen XPath lookups. The setters load the text, change attributes on one element and return the
 * whole document as new text; neither the parsers nor the setters touch the cache. LoadCache and
 * SaveCache move the text between the static CachedContent and a file through DeviceRegistration's
 * DecodeStore and EncodeStore. Most XML and cache failures are logged and turned into an empty
 * string, a default record or a message code instead of being thrown.
 */
namespace DeviceRequests
{
    using App.Strings;
    using PrecisionManagementHelper;
    using System;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// The class has no instance fields, so every instance shares the two static fields below and
    /// gives the same results. A new instance can be created for each call without losing anything.
    /// </summary>
    internal sealed class CustomerRecords
    {
        /// <summary>
        /// The decoded store text kept in memory. LoadCache replaces it with the decoded file
        /// content, or with an empty string when the file is missing or loading fails. SaveCache
        /// replaces it before encoding, and GetCachedContent returns it. Because it is static, one
        /// value is shared by every instance in the process.
        /// </summary>
        public static string CachedContent = string.Empty;
        /// <summary>
        /// Start of nearly every XPath expression in this class. Record paths append the separator
        /// from GetText86 and the record id, and document-wide paths append a suffix directly. It
        /// is set once when the type initializes; because it is a public mutable field, reassigning
        /// it redirects every later lookup and edit.
        /// </summary>
        public static string XPathPrefix = StringTable.GetText253();

        /// <summary>
        /// Builds a complete single-record document: the root, the record element with its four
        /// sections, then the two document-wide sections. Every attribute value comes from the
        /// matching CustomerInfo getter. XAttribute throws ArgumentNullException for a null value,
        /// so a getter returning null ends in the catch with an empty result.
        /// </summary>
        public string SerializeRecord(CustomerInfo record)
        {
            string rStr = string.Empty;

            try
            {
                // Written on each call before anything is built, so every attempt leaves a log
                // line even when construction fails.
                PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText154());

                // The record's InternalID() value becomes the element name, so it must be a valid XML name
                // or XElement throws. The 175 and 185 sections are siblings of the record under
                // the root, so they occur once per document rather than once per record.
                XElement xmlTree = new XElement(StringTable.GetText155(),
                    new XElement(record.InternalID(),
                    new XElement(StringTable.GetText156(),
                        new XAttribute(StringTable.GetText157(), record.SynchDate()),
                        new XAttribute(StringTable.GetText158(), record.IsSynch())
                    ),
                    new XElement(StringTable.GetText159(),
                        new XAttribute(StringTable.GetText160(), record.UniqueIDName()),
                        new XAttribute(StringTable.GetText161(), record.UniqueIDValue())
                    ),
                    new XElement(StringTable.GetText162(),
                        new XAttribute(StringTable.GetText163(), record.CustomerName()),
                        new XAttribute(StringTable.GetText164(), record.LockingKey()),
                        new XAttribute(StringTable.GetText165(), record.LockingType()),
                        new XAttribute(StringTable.GetText166(), record.IsLockingReq()),
                        new XAttribute(StringTable.GetText167(), record.CustomerCode())
                    ),
                    new XElement(StringTable.GetText168(),
                        new XAttribute(StringTable.GetText169(), record.UUID()),
                        new XAttribute(StringTable.GetText170(), record.RegisterStatus()),
                        new XAttribute(StringTable.GetText171(), record.CertExpiryDate()),
                        new XAttribute(StringTable.GetText172(), record.CertCreateDate()),
                        new XAttribute(StringTable.GetText173(), record.SignedPublicKey()),
                        new XAttribute(StringTable.GetText174(), record.ErrorCode())
                    )),
                    new XElement(StringTable.GetText175(),
                        new XAttribute(StringTable.GetText176(), record.ProductionKey()),
                        new XAttribute(StringTable.GetText177(), record.PreProductionKey()),
                        new XAttribute(StringTable.GetText178(), record.StagingKey()),
                        new XAttribute(StringTable.GetText179(), record.KeyPolicy()),
                        new XAttribute(StringTable.GetText180(), record.TimeOut()),
                        new XAttribute(StringTable.GetText181(), record.IsTimeSync()),
                        new XAttribute(StringTable.GetText182(), record.DiaReportStatus()),
                        new XAttribute(StringTable.GetText183(), record.KeyAccessViolationStatus()),
                        new XAttribute(StringTable.GetText184(), record.KeyAccessedTime())),
                    new XElement(StringTable.GetText185(),
                        new XAttribute(StringTable.GetText186(), record.RegCount()),
                        new XAttribute(StringTable.GetText187(), record.RotCount()),
                        new XAttribute(StringTable.GetText188(), record.UptCount())));

                // XElement.ToString indents the output and adds no XML declaration. The layout
                // therefore differs from the OuterXml text the setters return, though the data is
                // the same.
                rStr = xmlTree.ToString();
            }
            catch (Exception ex)
            {
                // Any failure here, such as an InternalID() that is not a valid XML name or a null
                // attribute value, is logged with its stack trace and leaves rStr empty.
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText189() + ex.ToString());
            }

            // An empty string is the only sign of failure, because no exception leaves this
            // method.
            return rStr;
        }

        /// <summary>
        /// Adds one record to an existing document and returns the updated root as text. Only the
        /// four per-record sections are written. Document-wide sections already in xml are kept as
        /// they are, and none are created if they are absent.
        /// </summary>
        public string AppendRecordToXml(CustomerInfo record, string xml)
        {
            string rStr = string.Empty;

            try
            {
                // Element returns null when the root is not named by GetText155, so the Add below
                // throws NullReferenceException, which is caught and gives an empty result. A
                // null, empty or badly formed xml fails in Parse the same way.
                XElement xmlTree = XDocument.Parse(xml).Element(StringTable.GetText155());

                // The new record is appended after the existing children. An element that already
                // has the same InternalID() name is not replaced, so the document then holds two,
                // and the XPath lookups in the parsers and setters see only the first in document
                // order.
                xmlTree.Add(
                    new XElement(record.InternalID(),
                    new XElement(StringTable.GetText156(),
                        new XAttribute(StringTable.GetText157(), record.SynchDate()),
                        new XAttribute(StringTable.GetText158(), record.IsSynch())
                    ),
                    new XElement(StringTable.GetText159(),
                        new XAttribute(StringTable.GetText160(), record.UniqueIDName()),
                        new XAttribute(StringTable.GetText161(), record.UniqueIDValue())
                    ),
                    new XElement(StringTable.GetText162(),
                        new XAttribute(StringTable.GetText163(), record.CustomerName()),
                        new XAttribute(StringTable.GetText164(), record.LockingKey()),
                        new XAttribute(StringTable.GetText165(), record.LockingType()),
                        new XAttribute(StringTable.GetText166(), record.IsLockingReq()),
                        new XAttribute(StringTable.GetText167(), record.CustomerCode())
                    ),
                    new XElement(StringTable.GetText168(),
                        new XAttribute(StringTable.GetText169(), record.UUID()),
                        new XAttribute(StringTable.GetText170(), record.RegisterStatus()),
                        new XAttribute(StringTable.GetText171(), record.CertExpiryDate()),
                        new XAttribute(StringTable.GetText172(), record.CertCreateDate()),
                        new XAttribute(StringTable.GetText173(), record.SignedPublicKey()),
                        new XAttribute(StringTable.GetText174(), record.ErrorCode()))));

                // Only the root element is returned, so any XML declaration or comments before the
                // root in the input are dropped from the result.
                rStr = xmlTree.ToString();
            }
            catch (Exception ex)
            {
                // Uses a different message prefix from SerializeRecord, so the two failures can be
                // told apart in the log.
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText190() + ex.ToString());
            }

            // On failure the result is empty rather than the input, so storing it unchecked would
            // discard every existing record.
            return rStr;
        }

        /// <summary>
        /// Reads one record plus the document-wide values into a new CustomerInfo, finding the
        /// record through the GetText86 separator and recordId. Each value is set only when its
        /// path exists, so absent values keep whatever CustomerInfo's constructor gives them. All
        /// values are passed as trimmed strings.
        /// </summary>
        public CustomerInfo ParseRecord(string xml, string recordId)
        {
            CustomerInfo record = null;

            try
            {
                // The result is created before any parsing, so empty xml, a missing record or a
                // parse failure still return an object rather than null. Null comes back only if
                // the constructor itself throws.
                record = new CustomerInfo();

                // For null or empty xml, LoadXml is skipped and a default record is returned
                // without any log entry.
                if (!string.IsNullOrEmpty(xml))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xml);

                    // recordId is concatenated as is, so it must form a valid XPath step.
                    // Otherwise SelectSingleNode throws XPathException, which is caught, and the
                    // default record is returned.
                    string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                    // When the record is absent, everything is skipped, including the
                    // document-wide values read further down, so every field of the result stays
                    // at its default.
                    if (xmlDocument.SelectSingleNode(xPath) != null)
                    {
                        // Each lookup runs twice, once to test and once to read. TrimEnd removes
                        // only trailing whitespace, so leading spaces in stored values survive.
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText191()) != null)
                        {
                            record.SynchDate(xmlDocument.SelectSingleNode(xPath + StringTable.GetText191()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText192()) != null)
                        {
                            record.IsSynch(xmlDocument.SelectSingleNode(xPath + StringTable.GetText192()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText193()) != null)
                        {
                            record.UniqueIDName(xmlDocument.SelectSingleNode(xPath + StringTable.GetText193()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText194()) != null)
                        {
                            record.UniqueIDValue(xmlDocument.SelectSingleNode(xPath + StringTable.GetText194()).InnerText.ToString().TrimEnd());
                        }

                        // The read order differs from the write order in SerializeRecord, because
                        // this group comes before the customer group. Each value has its own path,
                        // so the order does not change the result.
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText195()) != null)
                        {
                            record.UUID(xmlDocument.SelectSingleNode(xPath + StringTable.GetText195()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText196()) != null)
                        {
                            record.RegisterStatus(xmlDocument.SelectSingleNode(xPath + StringTable.GetText196()).InnerText.ToString().TrimEnd());
                        }

                        // Dates are kept as text with no parsing or validation here, so a
                        // malformed date reaches CustomerInfo unchanged.
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText197()) != null)
                        {
                            record.CertExpiryDate(xmlDocument.SelectSingleNode(xPath + StringTable.GetText197()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText198()) != null)
                        {
                            record.CertCreateDate(xmlDocument.SelectSingleNode(xPath + StringTable.GetText198()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText199()) != null)
                        {
                            record.SignedPublicKey(xmlDocument.SelectSingleNode(xPath + StringTable.GetText199()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText200()) != null)
                        {
                            record.ErrorCode(xmlDocument.SelectSingleNode(xPath + StringTable.GetText200()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText201()) != null)
                        {
                            record.CustomerName(xmlDocument.SelectSingleNode(xPath + StringTable.GetText201()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText202()) != null)
                        {
                            record.LockingKey(xmlDocument.SelectSingleNode(xPath + StringTable.GetText202()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText203()) != null)
                        {
                            record.LockingType(xmlDocument.SelectSingleNode(xPath + StringTable.GetText203()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText204()) != null)
                        {
                            record.IsLockingReq(xmlDocument.SelectSingleNode(xPath + StringTable.GetText204()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText205()) != null)
                        {
                            record.CustomerCode(xmlDocument.SelectSingleNode(xPath + StringTable.GetText205()).InnerText.ToString().TrimEnd());
                        }


                        // From here on the paths hang off XPathPrefix alone, not the record. These
                        // twelve document-wide values are therefore the same for any recordId that
                        // exists, yet they are read only because the record check above passed.
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText206()) != null)
                        {
                            record.ProductionKey(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText206()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText207()) != null)
                        {
                            record.PreProductionKey(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText207()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText208()) != null)
                        {
                            record.StagingKey(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText208()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText209()) != null)
                        {
                            record.KeyPolicy(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText209()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText210()) != null)
                        {
                            record.TimeOut(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText210()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText211()) != null)
                        {
                            record.IsTimeSync(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText211()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText212()) != null)
                        {
                            record.DiaReportStatus(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText212()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText213()) != null)
                        {
                            record.KeyAccessViolationStatus(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText213()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText214()) != null)
                        {
                            record.KeyAccessedTime(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText214()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText215()) != null)
                        {
                            record.RegCount(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText215()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText216()) != null)
                        {
                            record.RotCount(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText216()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText217()) != null)
                        {
                            record.UptCount(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText217()).InnerText.ToString().TrimEnd());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The partly filled record is still returned after a failure, so a caller can tell
                // a failed read from missing data only through the log.
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText218() + ex.ToString());
            }

            return record;
        }

        /// <summary>
        /// Reads only the SynchDate() and IsSynch() values, from the same paths as ParseRecord.
        /// </summary>
        public CustomerInfo ParseBasicRecord(string xml, string recordId)
        {
            CustomerInfo record = null;

            try
            {
                record = new CustomerInfo();

                if (!string.IsNullOrEmpty(xml))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xml);

                    // Builds the record path exactly as ParseRecord does, so recordId follows the
                    // same validity rule.
                    string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                    // A missing record leaves both values at their defaults, the same outcome as
                    // empty xml.
                    if (xmlDocument.SelectSingleNode(xPath) != null)
                    {
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText191()) != null)
                        {
                            record.SynchDate(xmlDocument.SelectSingleNode(xPath + StringTable.GetText191()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText192()) != null)
                        {
                            record.IsSynch(xmlDocument.SelectSingleNode(xPath + StringTable.GetText192()).InnerText.ToString().TrimEnd());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText219() + ex.ToString());
            }

            return record;
        }

        /// <summary>
        /// Reads only CustomerName(), LockingKey(), LockingType(), IsLockingReq() and CustomerCode(), from the same paths as ParseRecord.
        /// </summary>
        public CustomerInfo ParseSecondaryRecord(string xml, string recordId)
        {
            // Fields other than the five listed keep their defaults, so passing this result to
            // SerializeRecord would write default values for all the other attributes.
            CustomerInfo record = null;

            try
            {
                record = new CustomerInfo();

                if (!string.IsNullOrEmpty(xml))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xml);

                    string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                    // The record element must exist before any of the five values is read. A
                    // record holding only some of them yields the rest at their defaults.
                    if (xmlDocument.SelectSingleNode(xPath) != null)
                    {
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText201()) != null)
                        {
                            record.CustomerName(xmlDocument.SelectSingleNode(xPath + StringTable.GetText201()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText202()) != null)
                        {
                            record.LockingKey(xmlDocument.SelectSingleNode(xPath + StringTable.GetText202()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText203()) != null)
                        {
                            record.LockingType(xmlDocument.SelectSingleNode(xPath + StringTable.GetText203()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText204()) != null)
                        {
                            record.IsLockingReq(xmlDocument.SelectSingleNode(xPath + StringTable.GetText204()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText205()) != null)
                        {
                            record.CustomerCode(xmlDocument.SelectSingleNode(xPath + StringTable.GetText205()).InnerText.ToString().TrimEnd());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText220() + ex.ToString());
            }

            return record;
        }

        /// <summary>
        /// Reads only UUID(), RegisterStatus(), CertExpiryDate(), CertCreateDate(), SignedPublicKey() and ErrorCode(), from the same paths as ParseRecord.
        /// </summary>
        public CustomerInfo ParseTertiaryRecord(string xml, string recordId)
        {
            CustomerInfo record = null;

            try
            {
                record = new CustomerInfo();

                if (!string.IsNullOrEmpty(xml))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xml);

                    string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                    // The six values are read only when the record element exists; each missing
                    // one stays at its default.
                    if (xmlDocument.SelectSingleNode(xPath) != null)
                    {
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText195()) != null)
                        {
                            record.UUID(xmlDocument.SelectSingleNode(xPath + StringTable.GetText195()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText196()) != null)
                        {
                            record.RegisterStatus(xmlDocument.SelectSingleNode(xPath + StringTable.GetText196()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText197()) != null)
                        {
                            record.CertExpiryDate(xmlDocument.SelectSingleNode(xPath + StringTable.GetText197()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText198()) != null)
                        {
                            record.CertCreateDate(xmlDocument.SelectSingleNode(xPath + StringTable.GetText198()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText199()) != null)
                        {
                            record.SignedPublicKey(xmlDocument.SelectSingleNode(xPath + StringTable.GetText199()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText200()) != null)
                        {
                            record.ErrorCode(xmlDocument.SelectSingleNode(xPath + StringTable.GetText200()).InnerText.ToString().TrimEnd());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText221() + ex.ToString());
            }

            return record;
        }

        /// <summary>
        /// Reads document-wide values without any record id. The first six come from paths under
        /// the element at suffix 222, the same element the SetHeader methods edit, and are read
        /// only if that element exists. The last three use the same XPathPrefix paths as
        /// ParseRecord, and RegCount(), RotCount() and UptCount() are not read here.
        /// </summary>
        public CustomerInfo ParseExtendedRecord(string xml)
        {
            CustomerInfo record = null;

            try
            {
                record = new CustomerInfo();

                if (!string.IsNullOrEmpty(xml))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xml);

                    // Unlike the record parsers, no separator or id is appended, so this path does
                    // not depend on any record.
                    string xPath = XPathPrefix + StringTable.GetText222();

                    if (xmlDocument.SelectSingleNode(xPath) != null)
                    {
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText223()) != null)
                        {
                            record.ProductionKey(xmlDocument.SelectSingleNode(xPath + StringTable.GetText223()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText224()) != null)
                        {
                            record.PreProductionKey(xmlDocument.SelectSingleNode(xPath + StringTable.GetText224()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText225()) != null)
                        {
                            record.StagingKey(xmlDocument.SelectSingleNode(xPath + StringTable.GetText225()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText226()) != null)
                        {
                            record.KeyPolicy(xmlDocument.SelectSingleNode(xPath + StringTable.GetText226()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText227()) != null)
                        {
                            record.TimeOut(xmlDocument.SelectSingleNode(xPath + StringTable.GetText227()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText228()) != null)
                        {
                            record.IsTimeSync(xmlDocument.SelectSingleNode(xPath + StringTable.GetText228()).InnerText.ToString().TrimEnd());
                        }

                        // These three paths do not start from xPath, but they are still read only
                        // when the element at 222 exists.
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText212()) != null)
                        {
                            record.DiaReportStatus(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText212()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText213()) != null)
                        {
                            record.KeyAccessViolationStatus(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText213()).InnerText.ToString().TrimEnd());
                        }

                        if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText214()) != null)
                        {
                            record.KeyAccessedTime(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText214()).InnerText.ToString().TrimEnd());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText229() + ex.ToString());
            }

            return record;
        }

        /// <summary>
        /// Reads RegCount(), RotCount() and UptCount() without checking any record, so it works on any document
        /// containing those paths.
        /// </summary>
        public CustomerInfo ParseMinimalRecord(string xml)
        {
            CustomerInfo record = null;

            try
            {
                record = new CustomerInfo();

                if (!string.IsNullOrEmpty(xml))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xml);

                    // Absent paths leave the counts at their defaults, so a document holding only
                    // some of the three paths gives a partial result without any error.
                    if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText215()) != null)
                    {
                        record.RegCount(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText215()).InnerText.ToString().TrimEnd());
                    }
                    if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText216()) != null)
                    {
                        record.RotCount(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText216()).InnerText.ToString().TrimEnd());
                    }
                    if (xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText217()) != null)
                    {
                        record.UptCount(xmlDocument.SelectSingleNode(XPathPrefix + StringTable.GetText217()).InnerText.ToString().TrimEnd());
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses the same message prefix as ParseKeyRecord, so the two failures look alike
                // in the log.
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText230() + ex.ToString());
            }

            return record;
        }

        /// <summary>
        /// Unlike the other parsers, this does not check that the record node exists first. A
        /// missing record still just leaves UniqueIDName() and UniqueIDValue() unset.
        /// </summary>
        public CustomerInfo ParseKeyRecord(string xml, string recordId)
        {
            CustomerInfo record = null;

            try
            {
                record = new CustomerInfo();

                if (!string.IsNullOrEmpty(xml))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(xml);

                    // recordId is concatenated as in ParseRecord. An invalid id surfaces in the
                    // first SelectSingleNode as XPathException and is caught below.
                    string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                    if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText193()) != null)
                    {
                        record.UniqueIDName(xmlDocument.SelectSingleNode(xPath + StringTable.GetText193()).InnerText.ToString().TrimEnd());
                    }
                    if (xmlDocument.SelectSingleNode(xPath + StringTable.GetText194()) != null)
                    {
                        record.UniqueIDValue(xmlDocument.SelectSingleNode(xPath + StringTable.GetText194()).InnerText.ToString().TrimEnd());
                    }
                }
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText230() + ex.ToString());
            }

            return record;
        }

        /// <summary>
        /// Writes value1 and value2 to the attributes that SerializeRecord fills from SynchDate()
        /// and IsSynch(), on the element at the record path plus suffix 231. Unlike the other
        /// setters, there is no empty check, so an empty string overwrites the stored value.
        /// </summary>
        public string SetIdentityAttributes(string recordId, string value1, string value2, string xml)
        {
            string retXML = string.Empty;

            try
            {
                XmlDocument document = new XmlDocument();
                // Null, empty or badly formed xml throws here, and the method then returns an
                // empty string instead of the input.
                document.LoadXml(xml);


                string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                // The cast throws InvalidCastException if the path selects a node that is not an
                // element, and that is caught too. A missing element gives null, so the document
                // comes back unchanged apart from being serialized again.
                XmlElement element = (XmlElement)document.SelectSingleNode(xPath + StringTable.GetText231());
                if (element != null)
                {
                    element.SetAttribute(StringTable.GetText157(), value1);
                    element.SetAttribute(StringTable.GetText158(), value2);
                }

                // OuterXml writes the document without indentation and keeps any declaration, so
                // the returned layout can differ from the input even when nothing changed.
                retXML = document.OuterXml;
            }
            catch (Exception ex)
            {
                // Like every setter, a failure returns an empty string, so the original xml is
                // lost unless the caller keeps it.
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText232() + ex.ToString());
            }

            return retXML;
        }

        /// <summary>
        /// Edits the document-wide 185 section, the one written from RegCount(), RotCount() and UptCount(). A null or
        /// empty value leaves its attribute untouched.
        /// </summary>
        public string SetContactAttributes(string value1, string value2, string value3, string xml)
        {
            string retXML = string.Empty;

            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);

                // No record id is involved. A document without this element comes back unchanged
                // except for being serialized again.
                XmlElement element = (XmlElement)document.SelectSingleNode(XPathPrefix + StringTable.GetText233());
                if (element != null)
                {
                    // For example, the values "3", "" and null set only the first attribute and
                    // leave the other two as they were.
                    if (!String.IsNullOrEmpty(value1))
                        element.SetAttribute(StringTable.GetText186(), value1);
                    if (!String.IsNullOrEmpty(value2))
                        element.SetAttribute(StringTable.GetText187(), value2);
                    if (!String.IsNullOrEmpty(value3))
                        element.SetAttribute(StringTable.GetText188(), value3);
                }

                retXML = document.OuterXml;
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText234() + ex.ToString());
            }

            return retXML;
        }

        /// <summary>
        /// Edits the record's UniqueIDName() and UniqueIDValue() attributes and skips empty values.
        /// </summary>
        public string SetSecondaryAttributes(string recordId, string value1, string value2, string xml)
        {
            string retXML = string.Empty;

            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);

                string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                // Suffix 235 selects the element. If the record or the element is missing, nothing
                // changes, but the text is still serialized again.
                XmlElement element = (XmlElement)document.SelectSingleNode(xPath + StringTable.GetText235());
                if (element != null)
                {
                    if (!String.IsNullOrEmpty(value1))
                        element.SetAttribute(StringTable.GetText160(), value1);
                    if (!String.IsNullOrEmpty(value2))
                        element.SetAttribute(StringTable.GetText161(), value2);
                }

                retXML = document.OuterXml;
            }
            catch (Exception ex)
            {
                // Shares message prefix 234 with SetContactAttributes and SetHeaderValues, so the
                // log line alone does not show which setter failed.
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText234() + ex.ToString());
            }

            return retXML;
        }

        /// <summary>
        /// Edits the record's CustomerName(), LockingKey(), LockingType(), IsLockingReq() and CustomerCode() attributes, in that order, and skips empty
        /// values.
        /// </summary>
        public string SetTimingAttributes(string recordId, string value1, string value2, string value3, string value4, string value5, string xml)
        {
            string retXML = string.Empty;

            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);

                string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                // The element at the record path plus suffix 236 is edited; if it is missing, the
                // document is returned without changes.
                XmlElement element = (XmlElement)document.SelectSingleNode(xPath + StringTable.GetText236());
                if (element != null)
                {
                    // Passing empty strings for all but one value changes just that attribute. For
                    // example, only value3 set changes only the attribute SerializeRecord fills
                    // from LockingType().
                    if (!String.IsNullOrEmpty(value1))
                        element.SetAttribute(StringTable.GetText163(), value1);
                    if (!String.IsNullOrEmpty(value2))
                        element.SetAttribute(StringTable.GetText164(), value2);
                    if (!String.IsNullOrEmpty(value3))
                        element.SetAttribute(StringTable.GetText165(), value3);
                    if (!String.IsNullOrEmpty(value4))
                        element.SetAttribute(StringTable.GetText166(), value4);
                    if (!String.IsNullOrEmpty(value5))
                        element.SetAttribute(StringTable.GetText167(), value5);
                }

                retXML = document.OuterXml;
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText237() + ex.ToString());
            }

            return retXML;
        }

        /// <summary>
        /// Attribute names 179 to 184 are the ones SerializeRecord fills from KeyPolicy(), TimeOut(), IsTimeSync(), DiaReportStatus(),
        /// KeyAccessViolationStatus() and KeyAccessedTime(). SetHeaderValues writes the rest of this element.
        /// </summary>
        public string SetHeaderAttributes(string value1, string value2, string value3, string value4, string value5, string value6, string xml)
        {
            string retXML = string.Empty;

            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);

                // This is the same element that SetHeaderValues and ParseExtendedRecord use, found
                // without a record id, so one call changes values that every record shares.
                XmlElement element = (XmlElement)document.SelectSingleNode(XPathPrefix + StringTable.GetText222());
                if (element != null)
                {
                    if (!String.IsNullOrEmpty(value1))
                        element.SetAttribute(StringTable.GetText179(), value1);
                    if (!String.IsNullOrEmpty(value2))
                        element.SetAttribute(StringTable.GetText180(), value2);
                    if (!String.IsNullOrEmpty(value3))
                        element.SetAttribute(StringTable.GetText181(), value3);
                    if (!String.IsNullOrEmpty(value4))
                        element.SetAttribute(StringTable.GetText182(), value4);
                    if (!String.IsNullOrEmpty(value5))
                        element.SetAttribute(StringTable.GetText183(), value5);
                    if (!String.IsNullOrEmpty(value6))
                        element.SetAttribute(StringTable.GetText184(), value6);
                }

                // Returned even when the element was missing, so a caller cannot tell from the
                // text alone whether anything was written.
                retXML = document.OuterXml;
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText238() + ex.ToString());
            }

            return retXML;
        }

        /// <summary>
        /// The parameter order does not follow the attribute order. value5 goes to 169, which
        /// SerializeRecord fills from UUID(). value1 to value4 go to 170 to 173, and value6 goes to
        /// 174.
        /// </summary>
        public string SetFlagAttributes(string recordId, string value1, string value2, string value3, string value4, string value5, string value6, string xml)
        {
            string retXML = string.Empty;

            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);

                string xPath = XPathPrefix + StringTable.GetText86() + recordId;

                // The element at the record path plus suffix 239 is edited; if it is absent,
                // nothing is changed.
                XmlElement element = (XmlElement)document.SelectSingleNode(xPath + StringTable.GetText239());
                if (element != null)
                {
                    // For example, SetFlagAttributes(id, "1", "", "", "", "abc", "", xml) sets 169
                    // to "abc" and 170 to "1" and leaves the other four attributes as they were.
                    if (!String.IsNullOrEmpty(value5))
                        element.SetAttribute(StringTable.GetText169(), value5);
                    if (!String.IsNullOrEmpty(value1))
                        element.SetAttribute(StringTable.GetText170(), value1);
                    if (!String.IsNullOrEmpty(value2))
                        element.SetAttribute(StringTable.GetText171(), value2);
                    if (!String.IsNullOrEmpty(value3))
                        element.SetAttribute(StringTable.GetText172(), value3);
                    if (!String.IsNullOrEmpty(value4))
                        element.SetAttribute(StringTable.GetText173(), value4);
                    if (!String.IsNullOrEmpty(value6))
                        element.SetAttribute(StringTable.GetText174(), value6);
                }

                retXML = document.OuterXml;
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText240() + ex.ToString());
            }

            return retXML;
        }

        /// <summary>
        /// Writes the attributes SerializeRecord fills from ProductionKey(), PreProductionKey() and StagingKey() on the same element
        /// that SetHeaderAttributes edits. Empty values are skipped.
        /// </summary>
        public string SetHeaderValues(string value1, string value2, string value3, string xml)
        {
            string retXML = string.Empty;

            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);

                string xPath = XPathPrefix + StringTable.GetText222();

                // The XPath here is the element itself rather than a child suffix. It is the same
                // expression that ParseExtendedRecord checks before reading.
                XmlElement element = (XmlElement)document.SelectSingleNode(xPath);
                if (element != null)
                {
                    if (!String.IsNullOrEmpty(value1))
                        element.SetAttribute(StringTable.GetText176(), value1);
                    if (!String.IsNullOrEmpty(value2))
                        element.SetAttribute(StringTable.GetText177(), value2);
                    if (!String.IsNullOrEmpty(value3))
                        element.SetAttribute(StringTable.GetText178(), value3);
                }

                retXML = document.OuterXml;
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText234() + ex.ToString());
            }

            return retXML;
        }

        /// <summary>
        /// Returns the shared static text as last set by LoadCache or SaveCache. It is empty until
        /// one of them has run, and empty again after a failed load.
        /// </summary>
        public string GetCachedContent()
        {
            return CachedContent;
        }

        /// <summary>
        /// Returns MessageCodes.Code0 on success and also when the file is missing. Returns
        /// MessageCodes.Code730 on any exception.
        /// </summary>
        public int LoadCache()
        {
            string storeXml = string.Empty;
            string filePath = string.Empty;

            try
            {
                // CommonApplicationData is a machine-wide folder, so every user of the machine
                // sees the same file. Suffix 241 is appended directly, so it must carry its own
                // leading separator.
                filePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                filePath += StringTable.GetText241();

                // File access is serialized on the object that StringTable.GetText242() returns,
                // the same call SaveCache locks on.
                lock (StringTable.GetText242())
                {
                    if (System.IO.File.Exists(filePath))
                    {
                        // ReadAllText detects the encoding from a byte-order mark and otherwise
                        // reads UTF-8.
                        string fileText = System.IO.File.ReadAllText(filePath);

                        DeviceRegistration registration = new DeviceRegistration();
                        // The cache holds the output of registration.DecodeStore, not the raw file text.
                        storeXml = registration.DecodeStore(fileText);
                    }
                    else
                        storeXml = string.Empty;
                }
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText243() + ex.ToString());
                // Returning from the catch still runs the finally. storeXml is still empty at that
                // point, so CachedContent is cleared and the previous cache is lost.
                return MessageCodes.Code730;
            }
            finally
            {
                // Runs on every path: a successful load stores the decoded text, and a missing
                // file stores an empty string.
                CachedContent = storeXml;

                storeXml = string.Empty;
                filePath = string.Empty;
            }

            return MessageCodes.Code0;
        }

        /// <summary>
        /// Returns MessageCodes.Code730 when EncodeStore yields nothing or the save throws, as a null
        /// content does in its Contains call. Every other path returns 0.
        /// </summary>
        public int SaveCache(string content)
        {
            try
            {
                // Content that does not contain the root element's name anywhere is ignored.
                // Nothing is cached or written, and 0 is returned, the same code as a successful
                // save. The test is a plain substring search, so the name appearing inside any
                // value also passes.
                if (content.Contains(StringTable.GetText155()))
                {
                    // The cache is updated before encoding and writing. After a Code730 failure,
                    // the in-memory copy already holds the new content while the file keeps the
                    // old one or none.
                    CachedContent = content;

                    DeviceRegistration registration = new DeviceRegistration();
                    string fileText = registration.EncodeStore(content);

                    // Checked before the lock is taken and before any directory is created, so a
                    // failed encoding changes nothing on disk.
                    if (string.IsNullOrEmpty(fileText))
                    {
                        PrecisionManagementHelper.Logger.WriteLog(2, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText244());
                        return MessageCodes.Code730;
                    }

                    string filePath = string.Empty;

                    // Uses the same lock object call as LoadCache, so a save and a load in this
                    // process do not interleave their file access.
                    lock (StringTable.GetText242())
                    {
                        filePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                        filePath += StringTable.GetText245();

                        // Each level, first 245 and then 246, is created only if it is missing, so
                        // an existing directory is left alone and repeated saves succeed.
                        if (!System.IO.Directory.Exists(filePath))
                        {
                            System.IO.Directory.CreateDirectory(filePath);
                        }

                        filePath += StringTable.GetText246();

                        if (!System.IO.Directory.Exists(filePath))
                        {
                            System.IO.Directory.CreateDirectory(filePath);
                        }


                        filePath += StringTable.GetText247();
                        // If writing fails after the delete, no file is left on disk and Code730 is
                        // returned.
                        if (System.IO.File.Exists(filePath))
                        {
                            System.IO.File.Delete(filePath);
                        }

                        // WriteAllText writes fileText as UTF-8 without a byte-order mark, and any
                        // exception here is caught and returns Code730.
                        System.IO.File.WriteAllText(filePath, fileText);
                    }
                }
            }
            catch (Exception ex)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText248() + ex.ToString());
                return MessageCodes.Code730;
            }

            return 0;
        }

        /// <summary>
        /// For example, "hi" becomes the UTF-8 bytes 0x68 0x69 and then "aGk=". Null and empty
        /// input both give an empty string, so the two cannot be told apart after encoding.
        /// </summary>
        public string EncodeBase64(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(plainTextBytes);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Unlike EncodeBase64, this method is static. Text that is not valid Base64 makes
        /// FromBase64String throw FormatException, which is not caught here, and bytes that are not
        /// valid UTF-8 become replacement characters.
        /// </summary>
        public static string DecodeBase64(string encoded)
        {
            if (!string.IsNullOrEmpty(encoded))
            {
                byte[] base64EncodedBytes = Convert.FromBase64String(encoded);
                return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Returns the name of the root child element whose time value is the most recent within
        /// the last 30 days, or an empty string when none qualifies.
        /// </summary>
        public string FindMostRecentEntry(string xml)
        {
            string lastLoggedonUser = string.Empty;
            string userId = string.Empty;
            string userLastLoggedOnTime = string.Empty;
            // This bound starts at 30 and shrinks to the best age found. A candidate must be
            // strictly below it, so on a tie the earlier element wins.
            int lastLogOnDaysForLogOff = 30;
            int totalDaysDiffirentLastLoggedUser = -1;

            try
            {
                // The lock is held for the whole scan, including parsing the document.
                lock (StringTable.GetText249())
                {
                    XmlDocument mfpDocument = new XmlDocument();
                    mfpDocument.LoadXml(xml);

                    // Each child element of the root contributes its name as the user id.
                    XmlNodeList nodes = mfpDocument.DocumentElement.ChildNodes;
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        XmlNode node = nodes.Item(i);
                        // Text, comment and whitespace nodes among the root's children are
                        // skipped, so only elements count as users.
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            XmlElement element = (XmlElement)node;
                            
                            userId = element.Name;
                            // The time is read with the same suffix, 198, that ParseRecord uses
                            // for CertCreateDate().
                            if (mfpDocument.SelectSingleNode(StringTable.GetText250() + userId + StringTable.GetText198()) != null)
                            {
                                // Unlike the parsers, this path starts from GetText250 rather than
                                // XPathPrefix and uses the element's own name as the step.
                                userLastLoggedOnTime = mfpDocument.SelectSingleNode(StringTable.GetText250() + userId + StringTable.GetText198()).InnerText.ToString().TrimEnd();
                                // A single child with an empty time ends the whole search with an
                                // empty result, even if an earlier child had already been chosen.
                                if (string.IsNullOrEmpty(userLastLoggedOnTime))
                                {
                                    PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText251());
                                    return string.Empty;
                                }

                                // Convert.ToDateTime parses with the current culture. An
                                // unparsable value throws FormatException, which leaves the loop
                                // for the catch.
                                DateTime logonDate = Convert.ToDateTime(userLastLoggedOnTime);

                                // The cast truncates toward zero. A time 5.7 days ago gives 5, and
                                // one 0.4 days in the future gives -0.4, which also truncates to 0
                                // and counts as today.
                                totalDaysDiffirentLastLoggedUser = (int)(DateTime.Now - logonDate).TotalDays;

                                // Take children A at 5 days, B at 2 and C at 2. A sets the bound
                                // to 5, B lowers it to 2, and C is not below 2, so B is returned.
                                // Ages of 30 or more and future times of a day or more are
                                // ignored.
                                if (totalDaysDiffirentLastLoggedUser >= 0 && totalDaysDiffirentLastLoggedUser < lastLogOnDaysForLogOff)
                                {
                                    lastLogOnDaysForLogOff = totalDaysDiffirentLastLoggedUser;
                                    lastLoggedonUser = userId;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The return follows the try, so a failure still returns the user chosen before
                // it, or an empty string if none was chosen.
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText252() + ex.ToString());
            }
            finally
            {
                userId = string.Empty;
                userLastLoggedOnTime = string.Empty;
                lastLogOnDaysForLogOff = 30;
                totalDaysDiffirentLastLoggedUser = -1;
            }

            return lastLoggedonUser;
        }

    }
}
