/*
 * Drives a native fingerprint-scanner library through P/Invoke, following a sequence of calls. The
 * sequence checks that a signed bin file is present and the scanner is connected, reads device
 * details, pushes request parameters and captures, then forms the output data and reads its pieces
 * back. Every public wrapper holds the shared Constant.lockobject while it talks to the library.
 * This matters because values set by one native call are read by later calls: the setters feed
 * GetFeatureUIDAIData, and FormUIDAIData feeds the getters. Native results arrive as pointers and
 * are copied with Marshal.PtrToStringAnsi or Marshal.Copy. Failures become error-code strings in
 * OutputParam, an empty string, or a PBException, depending on the method.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalleVia
{
    /// <summary>
    /// Container type only; all behaviour sits in the nested RDService class.
    /// </summary>
    public class BiometricCapture
    {

        /// <summary>
        /// Holds no managed fields. Every value it passes around either comes from InputParam,
        /// comes from Constant, or is kept inside the native library between calls. That is why
        /// callers must keep the setter, capture, form and read order within one lock.
        /// </summary>
        public class RDService
        {
            /// <summary>
            /// Native entry points below all use the Cdecl convention. Those returning IntPtr hand
            /// back a native string or int buffer that the wrappers copy into managed memory; those
            /// returning void report their outcome only through GetErrorCode.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void EnableLog(int Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int CaptureAttempt();

            /// <summary>
            /// Returns a pointer to an int array with one quality value per captured finger;
            /// NFormUIDAIData copies fCount entries from it.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr NFIQValue();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr VersionNumber();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void SessionID(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void TimeStamp(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void UIDAIXMLVersion(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void DemoXML(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void PVXML(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr TerminalID();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr SerialNumber();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr EncTimeStamp();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void GetFeatureUIDAIData(int fingerid);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr DataXML();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr HmacXML();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr UIDAIEncSessionKey();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr UIDAICertExpiryDate();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void UIDAICert(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr ComputerMacID();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern string SetLicenseString(string licString);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int CheckLicense();

            /// <summary>
            /// Takes a bool, which the capture wrapper always sets to false whatever the request
            /// carries.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void IsGUIRequired(bool Val);

            #region Scanning-Library-APIs
            /// <summary>
            /// Returns 0 when the scanner answers; NIsScannerConnected treats any other value as an
            /// error code and passes it through unchanged.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int IsScannerConnected();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int WriteDataToScannerMemory(string buff, int bufferSize);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int ReadDataFromScanner(int readSize);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr GetReadData();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int GetReadDataSize();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int DeleteDataFromScanner();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern string GetScannerName();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr GetScannerMake();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr GetScannerModel();
            #endregion

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void StopCapture();

            /// <summary>
            /// Bound to the native export "ErrorCode" under a different managed name, so it does
            /// not clash with the ErrorCode type this class uses when building exceptions and
            /// outputs.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", EntryPoint = "ErrorCode", CallingConvention = CallingConvention.Cdecl)]
            static extern int GetErrorCode();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void ServerData(string Val);

            /// <summary>
            /// The one- and two-letter getters below are read after GetDeviceInfo or FormUIDAIData
            /// and copied into OutputParam fields of the same name.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr DllData();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr udc();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr rdsId();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr rdsVer();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr dpId();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr dc();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr mi();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr mc();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int GetDeviceInfo();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setrdsId(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setrdsVer(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setDeviceCode(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setMc(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setWadh(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setOTPValue(string val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setPINValue(string val);

            /// <summary>
            /// Like NFIQValue, returns a pointer to an int array of fCount entries, which
            /// NFormUIDAIData joins into a string.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr GetnmPoints();

            /// <summary>
            /// Receives 2, 1 or 0 as chosen from the request's fType in NCaptureFingerPrint.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setfType(int Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setfCount(int Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setUIDAIDataFormat(int Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setCapturTimeout(int Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void ClearUIDAIData();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int FormUIDAIData();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setProcessorid(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void SetEncryptedCert(string Val);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern void setCreateDate(string Val);

            /// <summary>
            /// Bound under a Native prefix so the public wrapper below can keep the export's own
            /// name while adding the lock.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", EntryPoint = "FormInternalToken", CallingConvention = CallingConvention.Cdecl)]
            static extern int NativeFormInternalToken(string txno);

            [DllImport("PBRDServiceAPI.dll", EntryPoint = "GetInternalToken", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr NativeGetInternalToken();

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern int ValidateInternalToken(string tkn, string txno);

            [DllImport("PBRDServiceAPI.dll", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr GetUserSerialNumber();

            /// <summary>
            /// Native-prefixed for the same reason; the managed GetEncryptedCert wraps it with
            /// locking and exception handling.
            /// </summary>
            [DllImport("PBRDServiceAPI.dll", EntryPoint = "GetEncryptedCert", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr NativeGetEncryptedCert(string internalid);

            #region Function to form Internal token

            /// <summary>
            /// Forms an internal token for the transaction number inside the library and returns
            /// the native status code unchanged. GetInternalToken reads the result afterwards.
            /// </summary>
            public int FormInternalToken(string txno)
            {
                // Taken so no other wrapper can change the library's state between this call and a
                // following read.
                lock (Constant.lockobject)
                    return NativeFormInternalToken(txno);
            }

            #endregion

            #region Function to Get Internal token generated

            /// <summary>
            /// Copies the token most recently formed by FormInternalToken; a null native pointer
            /// yields null rather than an empty string.
            /// </summary>
            public string GetInternalToken()
            {
                lock (Constant.lockobject)
                    return Marshal.PtrToStringAnsi(NativeGetInternalToken());
            }

            #endregion

            #region Function to validate the internal token and transactionNo to generate encrypted token

            /// <summary>
            /// Passes the token and transaction number to the library and returns its integer
            /// result as-is; the meaning of the value is decided on the native side.
            /// </summary>
            public int ValidateToken(string tkn, string txno)
            {
                lock (Constant.lockobject)
                    return ValidateInternalToken(tkn, txno);
            }
            #endregion

            #region Function to get the serial number from scanner  Usercode

            /// <summary>
            /// Reads the user-assigned serial number from the scanner as a managed string.
            /// </summary>
            public string GetCustomSerialNumber()
            {
                lock (Constant.lockobject)
                    return Marshal.PtrToStringAnsi(GetUserSerialNumber());
            }

            #endregion

            #region Function to Get Encrypted internal token with the helper. The internaltoken is generated using the form internal token Method

            /// <summary>
            /// Unlike the device-info wrapper, this never throws to the caller. Any exception is
            /// logged at level 3 and the method returns string.Empty, so callers must treat an
            /// empty result as failure.
            /// </summary>
            public string GetEncryptedCert(string internalid)
            {
                try
                {
                    lock (Constant.lockobject)
                    {
                        string encCert = string.Empty;

                        // The encrypted certificate is produced natively from internalid and
                        // copied before the lock is released, so a later call cannot overwrite the
                        // native buffer first.
                        encCert = Marshal.PtrToStringAnsi(NativeGetEncryptedCert(internalid));

                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Getting Encrypted Internal ID ends Here ---->");
                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Encrypted Internal ID : ");
                        return encCert;
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, "Exception While Getting Encrypted Internal ID : " + exception.ToString());
                }

                return string.Empty;
            }

            #endregion

            #region Function to get RD Device Details from Scanner

            /// <summary>
            /// Sets logging, service ID, service version, device code and manufacturer certificate,
            /// falling back to Constant defaults for empty fields. It then asks the library for
            /// device info and copies each field back. Any exception becomes a PBException:
            /// SDK-not-installed when the message matches the DLL-load text, communication failure
            /// otherwise.
            /// </summary>
            public OutputParam NGetDeviceInfo(InputParam objInput)
            {
                OutputParam objOutput = new OutputParam();
                try
                {
                    Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Entering into GetRDDeviceInfo Function expose in Communication Helper ----> ");

                    lock (Constant.lockobject)
                    {
                        // An empty EnableLog string means 0. A non-numeric value such as "yes"
                        // makes int.Parse throw FormatException, which surfaces as the
                        // communication PBException. A null field fails here the same way.
                        if (objInput.EnableLog.Length > 0)
                        {
                            EnableLog(int.Parse(objInput.EnableLog));
                        }
                        else
                        {
                            EnableLog(0);
                        }

                        // Empty strings fall back to Constant.RD_SERVICE_ID, and below to
                        // RD_SERVICE_VERSION or Constant.EMPTY. Each setter is called on every
                        // request, so a value from an earlier request never stays in effect.
                        if (objInput.rdsId.Length > 0)
                        {
                            setrdsId(objInput.rdsId);
                        }
                        else
                        {
                            setrdsId(Constant.RD_SERVICE_ID);
                        }

                        if (objInput.rdsVer.Length > 0)
                        {
                            setrdsVer(objInput.rdsVer);
                        }
                        else
                        {
                            setrdsVer(Constant.RD_SERVICE_VERSION);
                        }

                        if (objInput.DeviceCode.Length > 0)
                        {
                            setDeviceCode(objInput.DeviceCode);
                        }
                        else
                        {
                            setDeviceCode(Constant.EMPTY);
                        }

                        if (objInput.ManufacturerCert.Length > 0)
                        {
                            setMc(objInput.ManufacturerCert);
                        }
                        else
                        {
                            setMc(Constant.EMPTY);
                        }

                        Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, "RD Service ID : " + Constant.RD_SERVICE_ID + "   RD Service Version : " + Constant.RD_SERVICE_VERSION);

                        // The integer result is discarded; the outcome is taken from GetErrorCode
                        // further down, after the fields are read.
                        GetDeviceInfo();

                        // These reads must follow GetDeviceInfo so they return the values it just
                        // filled in, and they run inside the lock so another request cannot reset
                        // them first.
                        objOutput.rdsId = Marshal.PtrToStringAnsi(rdsId());
                        objOutput.rdsVer = Marshal.PtrToStringAnsi(rdsVer());
                        objOutput.dpId = Marshal.PtrToStringAnsi(dpId());
                        objOutput.dc = Marshal.PtrToStringAnsi(dc());
                        objOutput.mi = Marshal.PtrToStringAnsi(mi());
                        objOutput.mc = Marshal.PtrToStringAnsi(mc());
                        objOutput.SerialNumber = Marshal.PtrToStringAnsi(SerialNumber());
                        objOutput.ErrorCode = GetErrorCode().ToString();
                        // The caller's transaction number is echoed back so responses can be
                        // matched to requests.
                        objOutput.txno = objInput.txno;
                    }
                }
                catch (Exception objException)
                {
                    // Only a missing or unloadable native library is told apart from other
                    // failures, by matching the exception message text.
                    if (objException.Message.Contains(Constant.DLL_NOT_LOAD_EXCEPTION_MESSAGE))
                    {
                        throw new PBException(ErrorCode.PB_BIOMETRIC_SDK_NOT_INSTALLED, objException.ToString());
                    }
                    else
                    {
                        throw new PBException(ErrorCode.PB_BIOMETRIC_SDK_COMMUNICATION_EXCEPTION, objException.ToString());
                    }
                }

                Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Getting RD Device Info Ends Here ---->");

                return objOutput;
            }

            #endregion

            #region Function to check the Scanner is connected and Get Serial Number

            /// <summary>
            /// First verifies the signature of the bin file, and only asks the scanner anything
            /// when that check returns 0. Result codes map as follows: 0 means connected and the
            /// identity fields are filled; -1 means DLL-not-available; any other value means
            /// DLL-not-valid. Exceptions are rethrown as PBException in the same way as
            /// NGetDeviceInfo.
            /// </summary>
            public OutputParam NIsScannerConnected()
            {
                OutputParam objOutput = new OutputParam();
                try
                {
                    lock (Constant.lockobject)
                    {
                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Connecting Scanner Entered In ----> ");

                        // The path is plain concatenation, so BIN_FILE_FOLDER_PATH must be
                        // relative to the application base directory and carry no leading
                        // separator that would be doubled.
                        string binFilePath = AppDomain.CurrentDomain.BaseDirectory + Constant.BIN_FILE_FOLDER_PATH;
                        int response = CheckPrimaryAuthenticcityOfSignedBinFile(binFilePath);

                        if (response == 0)
                        {
                            Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Bin File Signed By Precision ");
                            // Runs only after the signature check passed; a non-zero response is
                            // reported in ErrorCode and the serial and model fields stay unset.
                            int responseCode = IsScannerConnected();
                            if (responseCode == 0)
                            {
                                Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Scanner Connected ");
                                // Serial number, model and user serial number are read only on a 0
                                // response, so callers should check ErrorCode before using them.
                                objOutput.SerialNumber = Marshal.PtrToStringAnsi(SerialNumber());
                                objOutput.ScannerModel = Marshal.PtrToStringAnsi(GetScannerModel());
                                objOutput.UserSerialNumber = Marshal.PtrToStringAnsi(GetUserSerialNumber());
                                objOutput.ErrorCode = responseCode.ToString();
                            }
                            else
                            {
                                Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Issue with Scanner - Error Code: " + responseCode);
                                objOutput.ErrorCode = responseCode.ToString();
                            }
                        }
                        else if (response == -1)
                        {
                            Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Bin File Not Found ");
                            objOutput.ErrorCode = ErrorCode.PB_BIOMETRIC_DLL_NOT_AVAILABLE.ToString();
                        }
                        else
                        {
                            Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Bin File Signed By Another Agency Not Precision ");
                            objOutput.ErrorCode = ErrorCode.PB_BIOMETRIC_DLL_NOT_VALID.ToString();
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, "Exception While Connecting Scanner : " + exception.ToString());

                    if (exception.Message.Contains(Constant.DLL_NOT_LOAD_EXCEPTION_MESSAGE))
                    {
                        throw new PBException(ErrorCode.PB_BIOMETRIC_SDK_NOT_INSTALLED, exception.ToString());
                    }
                    else
                    {
                        throw new PBException(ErrorCode.PB_BIOMETRIC_SDK_COMMUNICATION_EXCEPTION, exception.ToString());
                    }
                }

                Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Connecting Scanner Ends Here ---->");

                return objOutput;
            }

            #endregion

            #region Function to capture the finger

            /// <summary>
            /// Pushes every capture parameter into the library, substituting Constant.EMPTY or a
            /// numeric default for empty fields, then triggers the capture for fingerid. The result
            /// is only an error code and the echoed txno; captured data stays inside the library
            /// until NFormUIDAIData collects it. Exceptions are not rethrown and come back as
            /// PB_CAPTURE_FAILED.
            /// </summary>
            public OutputParam NCaptureFingerPrint(int fingerid, InputParam objInput)
            {
                OutputParam objOutput = null;
                try
                {
                    Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Entering into NCaptureFingerprint Function expose in Communication Helper ----> ");
                    lock (Constant.lockobject)
                    {
                        // Created inside the lock; the catch block below writes into this object.
                        objOutput = new OutputParam();

                        // Each setter is called with either the request value or Constant.EMPTY,
                        // so a field left empty clears whatever an earlier capture set.
                        if (objInput.UIDAIXMLVersion.Length > 0)
                        {
                            UIDAIXMLVersion(objInput.UIDAIXMLVersion);
                        }
                        else
                        {
                            UIDAIXMLVersion(Constant.EMPTY);
                        }

                        if (objInput.UIDAICert.Length > 0)
                        {
                            UIDAICert(objInput.UIDAICert);
                        }
                        else
                        {
                            UIDAICert(Constant.EMPTY);
                        }
                        if (objInput.rdsId.Length > 0)
                        {
                            setrdsId(objInput.rdsId);
                        }
                        else
                        {
                            setrdsId(Constant.RD_SERVICE_ID);
                        }

                        if (objInput.rdsVer.Length > 0)
                        {
                            setrdsVer(objInput.rdsVer);
                        }
                        else
                        {
                            setrdsVer(Constant.RD_SERVICE_VERSION);
                        }

                        if (objInput.DeviceCode.Length > 0)
                        {
                            setDeviceCode(objInput.DeviceCode);
                        }
                        else
                        {
                            setDeviceCode(Constant.EMPTY);
                        }

                        if (objInput.ManufacturerCert.Length > 0)
                        {
                            setMc(objInput.ManufacturerCert);
                        }
                        else
                        {
                            setMc(Constant.EMPTY);
                        }

                        if (objInput.wadh.Length > 0)
                        {
                            setWadh(objInput.wadh);
                        }
                        else
                        {
                            setWadh(Constant.EMPTY);
                        }

                        if (objInput.DemoXML.Length > 0)
                        {
                            DemoXML(objInput.DemoXML);
                        }
                        else
                        {
                            DemoXML(Constant.EMPTY);
                        }

                        if (objInput.PvXML.Length > 0)
                        {
                            PVXML(objInput.PvXML);
                        }
                        else
                        {
                            PVXML(Constant.EMPTY);
                        }

                        if (objInput.otp.Length > 0)
                        {
                            setOTPValue(objInput.otp);
                        }
                        else
                        {
                            setOTPValue(Constant.EMPTY);
                        }

                        if (objInput.pin.Length > 0)
                        {
                            setPINValue(objInput.pin);
                        }
                        else
                        {
                            setPINValue(Constant.EMPTY);
                        }

                        // Case-insensitive mapping: NMPOINTS gives 2, FMR gives 1, anything else
                        // including an empty string gives 0. For example, "fmr" sends 1.
                        if (objInput.fType.Equals(Constant.NMPOINTS, StringComparison.InvariantCultureIgnoreCase))
                        {
                            setfType(2);
                        }
                        else if (objInput.fType.Equals(Constant.FMR, StringComparison.InvariantCultureIgnoreCase))
                        {
                            setfType(1);
                        }
                        else
                        {
                            setfType(0);
                        }

                        // Defaults to one finger. NFormUIDAIData sizes its result arrays from the
                        // same fCount field, so both calls must receive the same value.
                        if (objInput.fCount.Length > 0)
                        {
                            setfCount(int.Parse(objInput.fCount));
                        }
                        else
                        {
                            setfCount(1);
                        }

                        // FMR (any case) selects data format 1, everything else 0; NFormUIDAIData
                        // applies the same test to label DataXMLType as ISO or XML.
                        if (objInput.format.Equals(Constant.FMR, StringComparison.InvariantCultureIgnoreCase))
                        {
                            setUIDAIDataFormat(1);
                        }
                        else
                        {
                            setUIDAIDataFormat(0);
                        }

                        // Both branches pass false, so the library is told no GUI is needed
                        // whatever IsGUIRequired contains.
                        if (objInput.IsGUIRequired.Length > 0)
                        {
                            IsGUIRequired(false);
                        }
                        else
                        {
                            IsGUIRequired(false);
                        }

                        // The && stops int.Parse from running on an empty string. Values of "0" or
                        // "-5" fall back to 15000, while "8000" is sent as 8000. A non-numeric
                        // value throws and the capture reports PB_CAPTURE_FAILED.
                        if (objInput.timeout.Length > 0 && int.Parse(objInput.timeout) > 0)
                        {
                            setCapturTimeout(int.Parse(objInput.timeout));
                        }
                        else
                        {
                            setCapturTimeout(15000);
                        }

                        if (objInput.processorID.Length > 0)
                        {
                            setProcessorid(objInput.processorID);
                        }
                        else
                        {
                            setProcessorid(Constant.EMPTY);
                        }

                        if (objInput.createdDate.Length > 0)
                        {
                            setCreateDate(objInput.createdDate);
                        }
                        else
                        {
                            setCreateDate(Constant.EMPTY);
                        }

                        if (objInput.encCertificate.Length > 0)
                        {
                            SetEncryptedCert(objInput.encCertificate);
                        }
                        else
                        {
                            SetEncryptedCert(Constant.EMPTY);
                        }

                        // All parameters must be set before this point, because the capture call
                        // reads them from the library's state.
                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Entering into the Cpure Finger Function -----> ");

                        // Blocks until the native capture finishes or times out; it returns
                        // nothing, so success or failure is read only from GetErrorCode.
                        GetFeatureUIDAIData(fingerid);

                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Finger Capture Stopped  -----> ");

                        // Read inside the same lock so the code belongs to this capture and not a
                        // later call.
                        objOutput.ErrorCode = GetErrorCode().ToString();
                        objOutput.txno = objInput.txno;
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, "Exception in NCaptureFingerprint Function expose in Communication Helper = " + exception.ToString());
                    // Converts the enum member to its integer before formatting, so ErrorCode
                    // holds a number string here rather than a member name.
                    objOutput.ErrorCode = ((int)ErrorCode.PB_CAPTURE_FAILED).ToString();
                }

                Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "NCaptureFingerprint function expose in Communication Helper ends Here ---->");

                return objOutput;
            }

            #endregion

            #region Function to form data xml for the fingerprint captured

            /// <summary>
            /// Asks the library to build the output data from the last capture. Only when
            /// FormUIDAIData returns 0 does it copy the version, serial, timestamp, data, HMAC,
            /// session key, device fields, quality values and point counts. On any other result
            /// only txno is set, so ErrorCode keeps OutputParam's default.
            /// </summary>
            public OutputParam NFormUIDAIData(InputParam objInput)
            {
                OutputParam objOutput = null;

                try
                {
                    Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Entering into the NFormUIDAIData Function expose in Communication Helper ----> ");
                    lock (Constant.lockobject)
                    {
                        objOutput = new OutputParam();
                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Calling the Form UIDAI Data for the capture finger prints  -----> ");

                        // Must run after NCaptureFingerPrint and before NClearUIDAIData, since it
                        // works on the captured data the library still holds.
                        if (FormUIDAIData() == 0)
                        {
                            Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Form UIDAI Data Called is Successful -----> ");

                            objOutput.VersionNumber = Marshal.PtrToStringAnsi(VersionNumber());
                            objOutput.SerialNumber = Marshal.PtrToStringAnsi(SerialNumber());
                            // The TimeStamp output is filled from EncTimeStamp.
                            objOutput.TimeStamp = Marshal.PtrToStringAnsi(EncTimeStamp());
                            objOutput.TerminalID = Marshal.PtrToStringAnsi(TerminalID());
                            objOutput.DataXML = Marshal.PtrToStringAnsi(DataXML());
                            objOutput.HmacXML = Marshal.PtrToStringAnsi(HmacXML());
                            objOutput.UIDAIEncSessionKey = Marshal.PtrToStringAnsi(UIDAIEncSessionKey());
                            objOutput.UIDAICertExpiryDate = Marshal.PtrToStringAnsi(UIDAICertExpiryDate());
                            objOutput.ComputerMacID = Marshal.PtrToStringAnsi(ComputerMacID());
                            objOutput.udc = Marshal.PtrToStringAnsi(udc());
                            objOutput.rdsId = Marshal.PtrToStringAnsi(rdsId());
                            objOutput.rdsVer = Marshal.PtrToStringAnsi(rdsVer());
                            objOutput.dpId = Marshal.PtrToStringAnsi(dpId());
                            objOutput.dc = Marshal.PtrToStringAnsi(dc());
                            objOutput.mi = Marshal.PtrToStringAnsi(mi());
                            objOutput.mc = Marshal.PtrToStringAnsi(mc());

                            // Recomputed from the request rather than from the library.
                            // Marshal.Copy reads exactly fCount ints from the native buffer, so
                            // the request must carry the same fCount used for the capture; an
                            // empty value means 1.
                            int fCount = objInput.fCount.Length > 0 ? int.Parse(objInput.fCount) : 1;
                            int[] arr = new int[fCount];
                            Marshal.Copy(NFIQValue(), arr, 0, fCount);

                            // Joins values with Constant.COMP_CHAR between them and not after the
                            // last. For fCount 3 and qualities {2, 1, 3}, the result is "2",
                            // COMP_CHAR, "1", COMP_CHAR, "3". It starts from OutputParam's initial
                            // NFIQValue.
                            for (int i = 0; i < fCount; i++)
                            {
                                if (i > 0)
                                {
                                    objOutput.NFIQValue = objOutput.NFIQValue + Constant.COMP_CHAR;
                                }
                                objOutput.NFIQValue = objOutput.NFIQValue + arr[i];
                            }

                            // Read after FormUIDAIData and the quality copy but before the point
                            // counts; the reads that follow do not change it in the managed
                            // result.
                            objOutput.ErrorCode = GetErrorCode().ToString();

                            // Same copy-and-join as the quality values, taking fCount entries from
                            // GetnmPoints into nmPoints.
                            int[] arrNM = new int[fCount];
                            Marshal.Copy(GetnmPoints(), arrNM, 0, fCount);
                            for (int i = 0; i < fCount; i++)
                            {
                                if (i > 0)
                                {
                                    objOutput.nmPoints = objOutput.nmPoints + Constant.COMP_CHAR;
                                }
                                objOutput.nmPoints = objOutput.nmPoints + arrNM[i];
                            }

                            // Finger, iris and palm counts and types are echoed from the request,
                            // not read back from the library.
                            objOutput.fCount = objInput.fCount;
                            objOutput.fType = objInput.fType;
                            objOutput.iCount = objInput.iCount;
                            objOutput.iType = objInput.iType;
                            objOutput.pCount = objInput.pCount;
                            objOutput.pType = objInput.pType;

                            // Mirrors the data-format choice made at capture time: an FMR format
                            // means the data is labelled ISO, anything else XML.
                            if (objInput.format.Equals(Constant.FMR, StringComparison.InvariantCultureIgnoreCase))
                            {
                                objOutput.DataXMLType = Constant.ISO;
                            }
                            else
                            {
                                objOutput.DataXMLType = Constant.XML;
                            }
                        }
                        // Set whether or not forming succeeded, so even a failed response can be
                        // matched to its request.
                        objOutput.txno = objInput.txno;
                    }

                    Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Calling the Form UIDAI Data for the capture finger prints is finished  -----> ");
                }
                catch (Exception exception)
                {
                    Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, "Exception in NFormUIDAIData Function expose in Communication Helpe = " + exception.ToString());
                    // Integer PB_CAPTURE_FAILED replaces any partly filled error; fields already
                    // copied before the exception stay in the output.
                    objOutput.ErrorCode = ((int)ErrorCode.PB_CAPTURE_FAILED).ToString();
                }

                Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "NFormUIDAIData Function expose in Communication Helper ends Here ---->");

                return objOutput;
            }

            #endregion

            #region Function to clear UIDAIData and reset the scanning

            /// <summary>
            /// Resets the library's captured data so the next capture starts clean. Exceptions are
            /// logged and swallowed, so the caller never learns whether clearing failed.
            /// </summary>
            public void NClearUIDAIData()
            {
                try
                {
                    Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Entering into the NClearUIDAIData Function expose in Communication Helper ----> ");

                    lock (Constant.lockobject)
                    {
                        ClearUIDAIData();
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, "Exception in NClearUIDAIData Function expose in Communication Helper = " + exception.ToString());
                }

                Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "NClearUIDAIData function expose in Communication Helper ends Here ---->");
            }

            #endregion

            #region Function check the Primary Authenticity of DLL file

            /// <summary>
            /// Returns -1 when the file is missing and 0 only when it is signed, its certificate
            /// chain builds under online revocation checking, and the signer subject contains
            /// Constant.COMPANY_NAME. Every other outcome, exceptions included, returns 1.
            /// </summary>
            private int CheckPrimaryAuthenticcityOfSignedBinFile(string binFilePath)
            {
                try
                {
                    Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Entering into the Check Promary Authenticcity Of Signed Bin File Function to verify the Bin signature ----> ");
                    if (!File.Exists(binFilePath))
                    {
                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Bin File Not Found");
                        return -1;
                    }

                    X509Certificate2 licenseCert;
                    try
                    {
                        // CreateFromSignedFile extracts the certificate from the file's embedded
                        // Authenticode signature and throws when there is none; that case is
                        // mapped to 1 below.
                        licenseCert = new X509Certificate2(X509Certificate.CreateFromSignedFile(binFilePath));
                    }
                    catch (Exception)
                    {
                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Bin File Not Signed");
                        return 1;
                    }

                    X509Chain chain = new X509Chain();
                    // Revocation is checked for every certificate except the root, fetching lists
                    // online with up to one minute per retrieval. No verification flags are
                    // relaxed, so an expired or untrusted certificate fails the build.
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

                    // A false result covers any chain error, including an unreachable revocation
                    // server when online status cannot be determined.
                    if (!chain.Build(licenseCert))
                    {
                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Bin File Certificate Chain Not Valid");
                        return 1;
                    }

                    // A substring test on the full subject distinguished name, so the company name
                    // may appear in any attribute, not only the common name.
                    if (licenseCert.SubjectName.Name.Contains(Constant.COMPANY_NAME))
                    {
                        Logger.WriteLog(1, Constant.COMMUNICATION_HELPER_HEADER, "Bin File Signed By Precision - 0");
                        return 0;
                    }
                }
                catch (Exception exception)
                {
                    Logger.WriteLog(3, Constant.COMMUNICATION_HELPER_HEADER, "Exception in Check Promary Authenticcity Of Signed Bin File Function to verify the Bin signature = " + exception.ToString());
                }
                // Reached when the subject lacks the company name or an unexpected exception was
                // logged; both count as invalid.
                return 1;
            }

            #endregion

        }
    }
}
