/*
 * Builds the XML text of the RD service's answers. Each public method gives a fresh transaction
 * number to an InputParam, asks RequestServer.ProcessRequest for one request type and turns the
 * returned OutputParam into XML. Capture first checks the PidOptions document and, when an option
 * is rejected, answers with an error PidData without calling ProcessRequest. Success everywhere
 * means an error code of exactly "0".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JalleVia;

namespace RemoteDiagnostics
{
    /// <summary>
    /// The RD service's three answers, each built from a RequestServer.ProcessRequest reply: the
    /// service status (RDSERVICE), the device information (DEVICEINFO) and the captured PID data
    /// (CAPTURE).
    /// </summary>
    internal class ApiHandlers
    {
        /// <summary>
        /// Any other error code from ProcessRequest is treated as a failure.
        /// </summary>
        private const string Success = "0";

        private static OutputParam Ask(InputParam input, Constant.Request_Type requestType)
        {
            // "N" format gives 32 hex digits without hyphens; every call gets its own number.
            input.txno = Guid.NewGuid().ToString("N");
            return new RequestServer().ProcessRequest(input, requestType, Constant.Capture_Component.RDService);
        }

        public string GetServiceStatus()
        {
            // READY only when the device request returns "0"; the interface paths come from
            // ServiceConstants.
            OutputParam device = Ask(new InputParam(), Constant.Request_Type.Device2);
            return new XElement("RDService",
                new XAttribute("status", device.ErrorCode == Success ? "READY" : "NOTREADY"),
                new XAttribute("info", Constant.RD_SERVICE_ID + " " + Constant.RD_SERVICE_VERSION),
                new XElement("Interface", new XAttribute("id", "CAPTURE"), new XAttribute("path", ServiceConstants.CapturePath)),
                new XElement("Interface", new XAttribute("id", "DEVICEINFO"), new XAttribute("path", ServiceConstants.InfoPath))).ToString();
        }

        public string GetDeviceInfo()
        {
            // A failed request still yields a DeviceInfo element, then carrying errCode and
            // errInfo.
            return DeviceInfo(Ask(new InputParam(), Constant.Request_Type.GetDeviceInfo)).ToString();
        }

        /// <summary>A PidOptions value that the scanner cannot take is answered with its PB_RDSERVICE_* code.</summary>
        public string Capture(string pidOptions)
        {
            InputParam input = new InputParam();
            // ReadOptions writes into input only after all checks pass, so a rejected document
            // leaves input untouched.
            ErrorCode invalid = ReadOptions(pidOptions, input);
            if (invalid != ErrorCode.PB_TRUE)
            {
                // errCode is the numeric value of the enum member, errInfo its description.
                return PidData(((int)invalid).ToString(), Constant.EnumDescription(invalid)).ToString();
            }
            OutputParam capture = Ask(input, Constant.Request_Type.GetFeatureUIDAIData);
            // A null failure message becomes an empty errInfo inside PidData.
            XElement pid = PidData(capture.ErrorCode, capture.ErrorCode == Success ? "Success" : capture.ErrorMsg);
            if (capture.ErrorCode == Success)
            {
                XElement resp = pid.Element("Resp");
                // fType here is the mapped string ReadOptions stored, not the number from
                // PidOptions.
                resp.Add(new XAttribute("fCount", capture.fCount), new XAttribute("fType", input.fType), new XAttribute("nmPoints", capture.nmPoints), new XAttribute("qScore", capture.NFIQValue));
                // Children follow Resp in the order DeviceInfo, Skey, Hmac, Data; Data type is "X"
                // when DataXMLType equals Constant.XML, else "P".
                pid.Add(DeviceInfo(capture),
                    new XElement("Skey", new XAttribute("ci", capture.UIDAICertExpiryDate ?? string.Empty), capture.UIDAIEncSessionKey),
                    new XElement("Hmac", capture.HmacXML),
                    new XElement("Data", new XAttribute("type", capture.DataXMLType == Constant.XML ? "X" : "P"), capture.DataXML));
            }
            return pid.ToString();
        }

        private static XElement PidData(string code, string info)
        {
            return new XElement("PidData", new XElement("Resp", new XAttribute("errCode", code), new XAttribute("errInfo", info ?? string.Empty)));
        }

        private static XElement DeviceInfo(OutputParam device)
        {
            XElement info = new XElement("DeviceInfo");
            // Six attributes in fixed order; null values become empty because XAttribute does not
            // accept a null value.
            foreach (var value in new[] { new[] { "dpId", device.dpId }, new[] { "rdsId", device.rdsId }, new[] { "rdsVer", device.rdsVer }, new[] { "dc", device.dc }, new[] { "mi", device.mi }, new[] { "mc", device.mc } })
            {
                info.Add(new XAttribute(value[0], value[1] ?? string.Empty));
            }
            if (device.ErrorCode != Success)
            {
                info.Add(new XAttribute("errCode", device.ErrorCode), new XAttribute("errInfo", device.ErrorMsg ?? string.Empty));
            }
            // The serial number is always added, as a Param named srno, even when the request
            // failed.
            info.Add(new XElement("additional_info", new XElement("Param", new XAttribute("name", "srno"), new XAttribute("value", device.SerialNumber ?? string.Empty))));
            return info;
        }

        /// <summary>Copies the Opts of a PidOptions document into the capture request.</summary>
        private static ErrorCode ReadOptions(string pidOptions, InputParam input)
        {
            XElement opts;
            try
            {
                // Malformed XML throws and is caught, so bad XML and a root without a direct Opts
                // child both give INVALID_PIDOPTIONS.
                opts = XElement.Parse(pidOptions).Element("Opts");
            }
            catch (Exception)
            {
                opts = null;
            }
            if (opts == null)
            {
                return ErrorCode.PB_RDSERVICE_INVALID_PIDOPTIONS;
            }
            // The fallback applies only to a missing attribute; a present but empty one returns
            // "", so fCount="" fails parsing and gives INVALID_FCOUNT.
            Func<string, string, string> opt = (name, fallback) => (string)opts.Attribute(name) ?? fallback;
            int count, timeout;
            // Default 1; accepted range is 1 to 10.
            if (!int.TryParse(opt("fCount", "1"), out count) || count < 1 || count > 10)
            {
                return ErrorCode.PB_RDSERVICE_INVALID_FCOUNT;
            }
            // fType indexes this array: "2" selects Constant.NMPOINTS, while "3" or "-1" is
            // rejected.
            string[] fingerTypes = { Constant.FMR, "FIR", Constant.NMPOINTS };
            int fType;
            if (!int.TryParse(opt("fType", "0"), out fType) || fType < 0 || fType >= fingerTypes.Length)
            {
                return ErrorCode.PB_RDSERVICE_INVALID_FTYPE;
            }
            // Only the exact text "0" passes, so "00" or an empty iCount is rejected too.
            if (opt("iCount", "0") != "0")
            {
                return ErrorCode.PB_RDSERVICE_IRIS_NOT_SUPPORTED;
            }
            string format = opt("format", "0");
            // "1" later maps to Constant.FMR and "0" to Constant.FALSE_STRING.
            if (format != "0" && format != "1")
            {
                return ErrorCode.PB_RDSERVICE_INVALID_FORMAT;
            }
            // Default 10000; zero is accepted, negatives are not.
            if (!int.TryParse(opt("timeout", "10000"), out timeout) || timeout < 0)
            {
                return ErrorCode.PB_RDSERVICE_INVALID_TIMEOUT;
            }
            List<Constant.FingerPosition> fingers = new List<Constant.FingerPosition>();
            // Empty entries are dropped, so "" or "," gives an empty finger list; each name is
            // trimmed and matched ignoring case.
            foreach (string posh in opt("posh", "UNKNOWN").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Constant.FingerPosition finger;
                // Enum.TryParse also accepts numbers, so IsDefined rejects a number that is no
                // member of FingerPosition.
                if (!Enum.TryParse(posh.Trim(), true, out finger) || !Enum.IsDefined(typeof(Constant.FingerPosition), finger))
                {
                    return ErrorCode.PB_RDSERVICE_INVALID_POSITION;
                }
                fingers.Add(finger);
            }
            input.fCount = count.ToString();
            input.fType = fingerTypes[fType];
            input.format = format == "1" ? Constant.FMR : Constant.FALSE_STRING;
            input.timeout = timeout.ToString();
            input.FingerID = fingers;
            // These four are copied as given, empty when absent.
            input.otp = opt("otp", string.Empty);
            input.wadh = opt("wadh", string.Empty);
            input.env = opt("env", string.Empty);
            input.pidOptsVer = opt("pidVer", string.Empty);
            return ErrorCode.PB_TRUE;
        }
    }
}
