/*
 * Tests the RDService capture class and the encrypted device store. The PB_SCANNER_CONNECTED
 * environment variable is set to "1" before and after each test and switched to "0" where a
 * missing scanner is wanted, so device calls follow its value. Capture tests call
 * NCaptureFingerPrint and then NFormUIDAIData. A failed capture or NClearUIDAIData leaves
 * NFormUIDAIData with an empty DataXML. The token, certificate and serial tests check values the
 * class derives from its inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JalleVia;
using Xunit;

namespace Tests
{
    public class ScannerTests : IDisposable
    {
        private readonly BiometricCapture.RDService rd = new BiometricCapture.RDService();

        public ScannerTests()
        {
            Environment.SetEnvironmentVariable("PB_SCANNER_CONNECTED", "1");
        }

        public void Dispose()
        {
            // Restores "1" so a test that set "0" does not leave it for the next test.
            Environment.SetEnvironmentVariable("PB_SCANNER_CONNECTED", "1");
        }

        [Fact]
        public void DeviceInfoComesFromTheScannerOrFails()
        {
            var info = rd.NGetDeviceInfo(new InputParam { txno = "T1", rdsId = "RDS-X", rdsVer = "1.2" });
            Assert.Equal("0", info.ErrorCode);
            Assert.Equal("T1", info.txno);
            // rdsId and rdsVer echo the request, while the serial, model and provider come from
            // the scanner.
            Assert.Equal("RDS-X|1.2|PBSIM0001|PB510|Precision", string.Join("|", info.rdsId, info.rdsVer, info.SerialNumber, info.mi, info.dpId));
            Assert.NotEmpty(info.dc);

            Environment.SetEnvironmentVariable("PB_SCANNER_CONNECTED", "0");
            // With the scanner reported absent, device info fails with -206.
            Assert.Equal("-206", rd.NGetDeviceInfo(new InputParam { txno = "T2" }).ErrorCode);
        }

        [Fact]
        public void CaptureFormsDataFromTheRequest()
        {
            var input = new InputParam { txno = "T3", fCount = "2", fType = "FMR", format = "FMR", timeout = "10000", wadh = "w", otp = "123", FingerID = new List<Constant.FingerPosition> { Constant.FingerPosition.RIGHT_INDEX } };
            Assert.Equal("0", rd.NCaptureFingerPrint(2, input).ErrorCode);
            var data = rd.NFormUIDAIData(input);
            Assert.Equal("0", data.ErrorCode);
            Assert.Equal("T3", data.txno);
            // An fCount of 2 yields two comma-separated NFIQ values and two nmPoints values.
            Assert.Equal(2, data.NFIQValue.Split(',').Length);
            Assert.Equal(2, data.nmPoints.Split(',').Length);
            // format "FMR" gives DataXMLType "ISO", and format "0" below gives "XML".
            Assert.Equal("ISO", data.DataXMLType);
            Assert.NotEmpty(data.HmacXML);
            Assert.NotEmpty(data.UIDAIEncSessionKey);

            input.otp = "456";
            input.format = "0";
            rd.NCaptureFingerPrint(2, input);
            var other = rd.NFormUIDAIData(input);
            Assert.Equal("XML", other.DataXMLType);
            // A new otp and format must change the formed data.
            Assert.NotEqual(data.DataXML, other.DataXML);

            rd.NClearUIDAIData();
            // After NClearUIDAIData the formed DataXML is empty.
            Assert.Equal("", rd.NFormUIDAIData(input).DataXML);

            // A timeout that is not a number ends the capture in its catch, as a failed capture.
            var failed = rd.NCaptureFingerPrint(2, new InputParam { txno = "T4", fCount = "1", timeout = "soon" });
            // The error code is compared as the enum's number in text form.
            Assert.Equal(((int)ErrorCode.PB_CAPTURE_FAILED).ToString(), failed.ErrorCode);
            // The failed capture leaves no data to form, even though this input's earlier capture
            // succeeded.
            Assert.Equal("", rd.NFormUIDAIData(input).DataXML);

            // An empty timeout and finger count take their defaults: one finger.
            var defaults = new InputParam { txno = "T5", fCount = "" };
            Assert.Equal("0", rd.NCaptureFingerPrint(2, defaults).ErrorCode);
            var single = rd.NFormUIDAIData(defaults);
            Assert.Equal("0|1", single.ErrorCode + "|" + single.NFIQValue.Split(',').Length);
        }

        [Fact]
        public void TokensCertificatesAndCustomSerial()
        {
            // FormInternalToken returns 0 on success, and GetInternalToken returns the token it
            // formed. ValidateToken returns 0 for the same transaction number, and nonzero for
            // another one or for a forged token.
            Assert.Equal(0, rd.FormInternalToken("TX1"));
            string token = rd.GetInternalToken();
            Assert.Equal(0, rd.ValidateToken(token, "TX1"));
            Assert.NotEqual(0, rd.ValidateToken(token, "TX2"));
            Assert.NotEqual(0, rd.ValidateToken("forged", "TX1"));

            Assert.StartsWith("ENC", rd.GetEncryptedCert("DEV1"));
            Assert.NotEqual(rd.GetEncryptedCert("DEV1"), rd.GetEncryptedCert("DEV2"));
            // The custom serial is the model followed directly by the serial, with no separator.
            Assert.Equal("PB510PBSIM0001", rd.GetCustomSerialNumber());
        }

        [Fact]
        public void UnsignedScannerLibraryIsRefused()
        {
            // Here the code is compared as the enum member's name from ToString, not as its
            // number.
            Assert.Equal(ErrorCode.PB_BIOMETRIC_DLL_NOT_AVAILABLE.ToString(), rd.NIsScannerConnected().ErrorCode);
        }

        [Fact]
        public void StoreIsSavedEncryptedAndLoadedBack()
        {
            var db = new PBDataBase();
            var details = new DataBaseDetails { InternalID = "DEV9", CertCreateDate = "2026-01-01" };
            string xml = db.FormDatabaseXml(details);
            Assert.Equal(0, db.WriteXml(xml));
            // The store lives under the common application data folder, and its contents must not
            // show the device ID in plain text.
            string file = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/UIDAI/Config/ConfigStore";
            string onDisk = File.ReadAllText(file);
            Assert.DoesNotContain("DEV9", onDisk);
            Assert.Equal(xml, db.getDatbasexml());
            File.Delete(file);
            // A missing store reads as an empty string.
            Assert.Equal("", db.getDatbasexml());

            // A store that cannot be written is reported.
            Directory.CreateDirectory(file);
            try
            {
                Assert.Equal(999, db.WriteXml(xml));
            }
            finally
            {
                Directory.Delete(file);
            }
        }
    }
}
