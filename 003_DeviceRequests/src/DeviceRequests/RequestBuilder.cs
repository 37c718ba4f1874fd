/*
 * Builds the XML request text for a device operation and reads an XML reply back into a
 * ServiceResponse. BuildRequestXml first checks the arguments the chosen DeviceOperation needs. It
 * then writes one root element whose attributes carry the operation, device id and serial number,
 * followed by optional child elements for client, device, location, remark, an extra value and
 * diagnostics. ParseResponse loads a reply, copies four common fields, then the fields for the
 * operation named in the reply. In both methods, exceptions raised inside the try block are
 * logged, not rethrown, so failure surfaces as a null or partly filled return value.
 */
using App.Strings;
using PrecisionManagementHelper;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DeviceRequests
{
    /// <summary>
    /// Holds no fields, so each call depends only on its arguments. The two methods are linked only
    /// by the DeviceOperation names that BuildRequestXml writes into the request and ParseResponse
    /// compares against the reply.
    /// </summary>
    internal sealed class RequestBuilder
    {
        /// <summary>
        /// Returns the indented XML text, or null when a required argument is missing. Required for
        /// every operation: deviceId, serialNumber, and a clientInfo whose FirstValue is non-empty.
        /// Each operation adds its own requirement. Only six DeviceOperation values are accepted;
        /// any other is rejected.
        /// </summary>
        public string BuildRequestXml(ClientInfo clientInfo, DeviceInfo deviceInfo, LocationInfo locationInfo, Remark remark, DeviceOperation operation, string deviceId, string serialNumber, string updateValue1, string updateValue2, string updateValue3, string updateValue4, string updateValue5, string updateValue6, string extraValue, DiagnosticInfo diagnosticInfo)
        {

            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText496());
            // Starts as empty, not null. Every explicit rejection below sets it to null before
            // throwing. So a null return means rejected input, while an exception raised anywhere
            // else in the try leaves this empty string as the returned value.
            string result = string.Empty;
            try
            {
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText497());
                // These identity checks apply to every operation. Each failure throws the same
                // Code3101 message, so the reason for a rejection survives only in the log entry
                // written just before the throw.
                if (string.IsNullOrEmpty(deviceId))
                {
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText498());
                    result = null;
                    // The throw never leaves this method; control jumps to the catch at the end,
                    // which logs the exception and falls through to return result.
                    throw new Exception(MessageCodes.Code3101.ToString());
                }

                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText499());
                if (string.IsNullOrEmpty(serialNumber))
                {
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText498());
                    result = null;
                    throw new Exception(MessageCodes.Code3101.ToString());
                }
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText500());
                if (clientInfo == null)
                {
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText501());
                    result = null;
                    throw new Exception(MessageCodes.Code3101.ToString());
                }

                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText502());
                // Each operation needs one extra argument. all needs deviceInfo, devreg and devrot
                // need remark, and devupdate needs the first two update values. devdia and
                // KeyAccess need diagnosticInfo. Arguments an operation does not require may still
                // be passed, and are written further down when present.
                if (operation == DeviceOperation.all)
                {
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText503());
                    if (deviceInfo == null)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText504());
                        result = null;
                        throw new Exception(MessageCodes.Code3101.ToString());
                    }
                }
                else if (operation == DeviceOperation.devreg)
                {
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText505());
                    if (remark == null)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText506());
                        result = null;
                        throw new Exception(MessageCodes.Code3101.ToString());
                    }
                }
                else if (operation == DeviceOperation.devrot)
                {
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText507());
                    if (remark == null)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText506());
                        result = null;
                        throw new Exception(MessageCodes.Code3101.ToString());
                    }
                }
                else if (operation == DeviceOperation.devupdate)
                {
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText508());
                    // Only the first two update values are checked here. The fifth and sixth are
                    // checked again when the attributes are written, and the third and fourth may
                    // be empty.
                    if (string.IsNullOrEmpty(updateValue1) || string.IsNullOrEmpty(updateValue2))
                    {

                        // The log text appends the raw second and first update values, in that
                        // order, after the table message; either may be null or empty at this
                        // point.
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText509() + updateValue2 + updateValue1);
                        result = null;
                        throw new Exception(MessageCodes.Code3101.ToString());
                    }
                }
                else if (operation == DeviceOperation.devdia)
                {
                    // Unlike the other branches, devdia and KeyAccess write no log entry before
                    // rejecting, so only the catch's error entry records the failure.
                    if (diagnosticInfo == null)
                    {
                        result = null;
                        throw new Exception(MessageCodes.Code3101.ToString());
                    }
                }
                else if (operation == DeviceOperation.KeyAccess)
                {
                    if (diagnosticInfo == null)
                    {
                        result = null;
                        throw new Exception(MessageCodes.Code3101.ToString());
                    }
                }
                else
                {
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText510());
                    result = null;
                    throw new Exception(MessageCodes.Code3101.ToString());
                }
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText511());
                // After the checks above, both conditions always hold, so this block runs for
                // every accepted request.
                if (clientInfo != null && !string.IsNullOrEmpty(deviceId))
                {

                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText512());
                    StringBuilder stringBuilder = new StringBuilder();
                    // The writer targets a StringWriter over stringBuilder. The XML declaration
                    // therefore reports the StringWriter's UTF-16 encoding, whatever encoding is
                    // later used to send the text.
                    StringWriter stringWriter = new StringWriter(stringBuilder);
                    XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
                    // Passing true marks the declaration standalone="yes". The two-space
                    // indentation only adds whitespace between elements.
                    xmlTextWriter.WriteStartDocument(true);
                    xmlTextWriter.Formatting = Formatting.Indented;
                    xmlTextWriter.Indentation = 2;
                    xmlTextWriter.WriteStartElement(StringTable.GetText513());
                    // The operation is written by its enum name, the same text ParseResponse
                    // compares against the operation field of a reply.
                    xmlTextWriter.WriteAttributeString(StringTable.GetText514(), operation.ToString());
                    xmlTextWriter.WriteAttributeString(StringTable.GetText515(), deviceId);
                    xmlTextWriter.WriteAttributeString(StringTable.GetText516(), serialNumber);
                    // Update attributes must be written here, before any child element is started,
                    // because XmlTextWriter only accepts attributes while the root start tag is
                    // still open.
                    if (operation == DeviceOperation.devupdate)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText517());
                        // This check is stricter than the earlier one. For example, updateValue1
                        // "a", updateValue2 "b" and an empty updateValue5 pass the first check but
                        // fail here, and the method returns null. The third and fourth values are
                        // written even when empty.
                        if (!string.IsNullOrEmpty(updateValue1) && !string.IsNullOrEmpty(updateValue2) && !string.IsNullOrEmpty(updateValue5) && !string.IsNullOrEmpty(updateValue6))
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText518());
                            xmlTextWriter.WriteAttributeString(StringTable.GetText519(), updateValue1);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText520(), updateValue2);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText521(), updateValue3);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText522(), updateValue4);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText523(), updateValue5);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText524(), updateValue6);
                        }
                        else
                        {
                            result = null;
                            throw new Exception(MessageCodes.Code3101.ToString());
                        }
                    }
                    // clientInfo is always non-null here. An empty FirstValue rejects the whole
                    // request even though earlier checks passed. The other three client values are
                    // written without checks.
                    if (clientInfo != null)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText525());
                        if (clientInfo.FirstValue != null && !clientInfo.FirstValue.Equals(string.Empty))
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText526());
                            xmlTextWriter.WriteStartElement(StringTable.GetText527());
                            xmlTextWriter.WriteAttributeString(StringTable.GetText440(), clientInfo.FirstValue);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText435(), clientInfo.SecondValue);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText528(), clientInfo.ThirdValue);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText529(), clientInfo.FourthValue);
                            xmlTextWriter.WriteEndElement();
                        }
                        else
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText530());
                            result = null;
                            throw new Exception(MessageCodes.Code3101.ToString());
                        }
                    }
                    // deviceInfo is only required for all, but when supplied for any operation its
                    // ThirdValue must be non-empty or the request is rejected. Its other four
                    // values are written unchecked.
                    if (deviceInfo != null)
                    {
                        if (!string.IsNullOrEmpty(deviceInfo.ThirdValue))
                        {
                            xmlTextWriter.WriteStartElement(StringTable.GetText162());
                            xmlTextWriter.WriteAttributeString(StringTable.GetText163(), deviceInfo.FirstValue);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText531(), deviceInfo.SecondValue);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText532(), deviceInfo.ThirdValue);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText533(), deviceInfo.FourthValue);
                            xmlTextWriter.WriteAttributeString(StringTable.GetText534(), deviceInfo.FifthValue);
                            xmlTextWriter.WriteEndElement();
                        }
                        else
                        {
                            result = null;
                            throw new Exception(MessageCodes.Code3101.ToString());
                        }
                    }
                    // Location is optional for every operation, and its five values are written
                    // without any checks.
                    if (locationInfo != null)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText535());
                        xmlTextWriter.WriteStartElement(StringTable.GetText536());
                        xmlTextWriter.WriteAttributeString(StringTable.GetText537(), locationInfo.FirstValue);
                        xmlTextWriter.WriteAttributeString(StringTable.GetText538(), locationInfo.SecondValue);
                        xmlTextWriter.WriteAttributeString(StringTable.GetText539(), locationInfo.ThirdValue);
                        xmlTextWriter.WriteAttributeString(StringTable.GetText540(), locationInfo.FourthValue);
                        xmlTextWriter.WriteAttributeString(StringTable.GetText541(), locationInfo.FifthValue);
                        xmlTextWriter.WriteEndElement();
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText542());
                    }
                    // A remark whose FirstValue is empty is skipped silently rather than rejected.
                    // This holds even for devreg and devrot, whose check only required the remark
                    // object. The text becomes content of a child element nested inside a wrapper
                    // element, not an attribute.
                    if (remark != null)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText543());
                        if (!string.IsNullOrEmpty(remark.FirstValue))
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText544());
                            xmlTextWriter.WriteStartElement(StringTable.GetText545());
                            xmlTextWriter.WriteStartElement(StringTable.GetText546());
                            xmlTextWriter.WriteString(remark.FirstValue);
                            xmlTextWriter.WriteEndElement();
                            xmlTextWriter.WriteEndElement();
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText547());
                        }
                    }
                    // The extra value becomes a one-attribute element, written for any operation
                    // whenever it is non-empty.
                    if (!string.IsNullOrEmpty(extraValue))
                    {
                        xmlTextWriter.WriteStartElement(StringTable.GetText548());
                        xmlTextWriter.WriteAttributeString(StringTable.GetText161(), extraValue);
                        xmlTextWriter.WriteEndElement();
                    }
                    // devdia and KeyAccess both require diagnosticInfo but write different parts
                    // of it. devdia writes FirstValue and ThirdValue as element text, each only
                    // when non-empty; neither branch writes SecondValue.
                    if (operation == DeviceOperation.devdia && diagnosticInfo != null)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText549());
                        if (!string.IsNullOrEmpty(diagnosticInfo.FirstValue))
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText550());
                            xmlTextWriter.WriteStartElement(StringTable.GetText551());
                            xmlTextWriter.WriteString(diagnosticInfo.FirstValue);
                            xmlTextWriter.WriteEndElement();
                        }
                        if (!string.IsNullOrEmpty(diagnosticInfo.ThirdValue))
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText552());
                            xmlTextWriter.WriteStartElement(StringTable.GetText553());
                            xmlTextWriter.WriteString(diagnosticInfo.ThirdValue);
                            xmlTextWriter.WriteEndElement();
                        }
                    }
                    // KeyAccess writes only FourthValue, as an attribute. If it is empty, the
                    // request still succeeds with no diagnostic element at all.
                    if (operation == DeviceOperation.KeyAccess && diagnosticInfo != null)
                    {
                        Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText554());
                        if (!string.IsNullOrEmpty(diagnosticInfo.FourthValue))
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText555());
                            xmlTextWriter.WriteStartElement(StringTable.GetText556());
                            xmlTextWriter.WriteAttributeString(StringTable.GetText557(), diagnosticInfo.FourthValue);
                            xmlTextWriter.WriteEndElement();
                        }
                    }
                    // Closes the root element; WriteEndDocument would also close any element still
                    // left open.
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                    // Close flushes the writer's buffered output into stringBuilder, so it has to
                    // come before ToString or the returned text could be incomplete.
                    xmlTextWriter.Close();
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText558());
                    result = stringBuilder.ToString();
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText559());
                }
            }
            catch (Exception msg)
            {
                // Failures are logged at level 3 with the full exception text, unlike the level 1
                // progress entries. Execution then continues to the return.
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText560() + msg.ToString());
            }
            return result;
        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise it returns a ServiceResponse whose
        /// fields are set only for nodes found in the reply. Each node is located by an XPath
        /// string from StringTable, and its inner text is stored with trailing whitespace trimmed
        /// and leading whitespace kept.
        /// </summary>
        public ServiceResponse ParseResponse(string responseXml)
        {
            ServiceResponse response = null;
            try
            {
                if (!string.IsNullOrEmpty(responseXml))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // With no resolver, loading does not fetch external resources such as an
                    // external DTD or external entities the reply refers to.
                    xmlDocument.XmlResolver = null;
                    // The response is created before LoadXml. Malformed XML therefore still yields
                    // a non-null ServiceResponse with no fields set once the catch has logged the
                    // parse error, so callers must check its fields rather than test for null.
                    response = new ServiceResponse();
                    xmlDocument.LoadXml(responseXml);
                    // Each lookup evaluates its XPath twice, once to test for the node and once to
                    // read it. A missing node leaves that field at whatever ServiceResponse holds
                    // by default.
                    if (xmlDocument.SelectSingleNode(StringTable.GetText561()) != null)
                    {
                        response.Operation(xmlDocument.SelectSingleNode(StringTable.GetText561()).InnerText.ToString().TrimEnd());
                    }
                    if (xmlDocument.SelectSingleNode(StringTable.GetText562()) != null)
                    {
                        response.ErrorCode(xmlDocument.SelectSingleNode(StringTable.GetText562()).InnerText.ToString().TrimEnd());
                    }
                    if (xmlDocument.SelectSingleNode(StringTable.GetText563()) != null)
                    {
                        response.ErrorMessage(xmlDocument.SelectSingleNode(StringTable.GetText563()).InnerText.ToString().TrimEnd());
                    }
                    if (xmlDocument.SelectSingleNode(StringTable.GetText564()) != null)
                    {
                        response.DeviceId(xmlDocument.SelectSingleNode(StringTable.GetText564()).InnerText.ToString().TrimEnd());
                    }
                    // The operation field read above decides which extra fields are read. The
                    // comparison is case-sensitive against enum names: a reply operation of
                    // "devupdate  " matches after TrimEnd, but " devupdate" or "DevUpdate" matches
                    // no branch, and only the four common fields are set.
                    if (response.Operation().Equals(DeviceOperation.devreg.ToString()) || response.Operation().Equals(DeviceOperation.devrot.ToString()))
                    {
                        if (xmlDocument.SelectSingleNode(StringTable.GetText565()) != null)
                        {
                            response.PublicKey(xmlDocument.SelectSingleNode(StringTable.GetText565()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText566()) != null)
                        {
                            response.ExpiryDate(xmlDocument.SelectSingleNode(StringTable.GetText566()).InnerText.ToString().TrimEnd());
                        }
                    }
                    else if (response.Operation().Equals(DeviceOperation.devupdate.ToString()))
                    {
                        if (xmlDocument.SelectSingleNode(StringTable.GetText567()) != null)
                        {
                            response.TimeSync(xmlDocument.SelectSingleNode(StringTable.GetText567()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText568()) != null)
                        {
                            response.CertExpiryDate(xmlDocument.SelectSingleNode(StringTable.GetText568()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText569()) != null)
                        {
                            response.CertCreateDate(xmlDocument.SelectSingleNode(StringTable.GetText569()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText570()) != null)
                        {
                            response.CertPublicKey(xmlDocument.SelectSingleNode(StringTable.GetText570()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText571()) != null)
                        {
                            response.IdName(xmlDocument.SelectSingleNode(StringTable.GetText571()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText572()) != null)
                        {
                            response.LockingType(xmlDocument.SelectSingleNode(StringTable.GetText572()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText573()) != null)
                        {
                            response.StagingKey(xmlDocument.SelectSingleNode(StringTable.GetText573()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText574()) != null)
                        {
                            response.IdValue(xmlDocument.SelectSingleNode(StringTable.GetText574()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText575()) != null)
                        {
                            response.TimeOut(xmlDocument.SelectSingleNode(StringTable.GetText575()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText576()) != null)
                        {
                            response.ProductionKey(xmlDocument.SelectSingleNode(StringTable.GetText576()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText577()) != null)
                        {
                            response.PreProductionKey(xmlDocument.SelectSingleNode(StringTable.GetText577()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText578()) != null)
                        {
                            response.KeyPolicy(xmlDocument.SelectSingleNode(StringTable.GetText578()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText579()) != null)
                        {
                            response.LockingKey(xmlDocument.SelectSingleNode(StringTable.GetText579()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText580()) != null)
                        {
                            response.CustomerName(xmlDocument.SelectSingleNode(StringTable.GetText580()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText581()) != null)
                        {
                            response.ResultCode(xmlDocument.SelectSingleNode(StringTable.GetText581()).InnerText.ToString().TrimEnd());
                        }
                        if (xmlDocument.SelectSingleNode(StringTable.GetText582()) != null)
                        {
                            response.CustomerCode(xmlDocument.SelectSingleNode(StringTable.GetText582()).InnerText.ToString().TrimEnd());
                        }
                    }
                }
            }
            catch (Exception msg)
            {
                // Parse and lookup failures are logged at level 3 with the exception text; the
                // partly filled response is still returned.
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText583() + msg.ToString());
            }
            // Reached after both success and a logged failure, so the returned object may hold
            // only the fields read before an exception.
            return response;
        }
    }
}
