using System;
using PrecisionManagementHelper;
using PrecisionManagementService;

namespace DeviceRequests
{
    /// <summary>
    /// The connected scanner and its record in the store, and the requests that register it, rotate
    /// its key, update it and report key-access violations and diagnostics to the management server.
    /// </summary>
    internal class DeviceRegistration
    {
        /// <summary>The connected scanner; empty while none is connected.</summary>
        public static string ScannerSerial = string.Empty;
        public static string ScannerModel = string.Empty;
        public static string ScannerIdentifier = string.Empty;
        /// <summary>Set by the hourly timer: the next Server_Connect also updates the device.</summary>
        public static bool IsScheduledRequest;
        /// <summary>Id of the device whose record the service keeps in the store.</summary>
        public static string CachedRecord = string.Empty;
        /// <summary>A manual key rotation or update was asked for through the local API.</summary>
        public static bool KeyRotationRequested;
        public static bool UpdateRequested;

        private const int MaxManualAttempts = 3;
        private static readonly System.Collections.Generic.Queue<DateTime> ownDeletes = new System.Collections.Generic.Queue<DateTime>();

        /// <summary>
        /// True when a deletion of the store file is the service's own rewrite (SaveCache deletes,
        /// then writes the file), so the watcher does not take it for someone else's. Each
        /// rewrite answers true once, within a few seconds of its write.
        /// </summary>
        public static bool IsUpdating
        {
            get
            {
                lock (ownDeletes)
                {
                    while (ownDeletes.Count > 0)
                    {
                        if ((DateTime.Now - ownDeletes.Dequeue()).TotalSeconds < 3)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
        }

        /// <summary>Store file text to store XML.</summary>
        public string DecodeStore(string fileText)
        {
            return CustomerRecords.DecodeBase64(fileText);
        }

        /// <summary>Store XML to store file text; the caller writes it next.</summary>
        public string EncodeStore(string content)
        {
            if (System.IO.File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + App.Strings.StringTable.GetText241()))
            {
                lock (ownDeletes)
                {
                    ownDeletes.Enqueue(DateTime.Now);
                }
            }
            return new CustomerRecords().EncodeBase64(content);
        }

        /// <summary>Wire form of a request to the management server, and back for its reply.</summary>
        public string PrepareRequest(string requestXml)
        {
            return new CustomerRecords().EncodeBase64(requestXml);
        }

        public string ReadResponse(string responseText)
        {
            return CustomerRecords.DecodeBase64(responseText);
        }

        /// <summary>0 when there is no record to protect, 1 when the store holds this record.</summary>
        public int CheckRecord(string recordId)
        {
            if (string.IsNullOrEmpty(recordId))
            {
                return MessageCodes.Code0;
            }
            return HasRecord(CustomerRecords.CachedContent, recordId) ? 1 : MessageCodes.Code0;
        }

        /// <summary>
        /// Adds the connected scanner to the store when it has no record yet, and notes the
        /// connection in the investigate log.
        /// </summary>
        public void RecordDevice(string model, string message)
        {
            Logger.WriteInvestigateLog(message + model + " " + ScannerSerial);
            CustomerRecords records = new CustomerRecords();
            string xml = records.GetCachedContent();
            if (!HasRecord(xml, ScannerIdentifier))
            {
                CustomerInfo record = new CustomerInfo(ScannerIdentifier, ScannerSerial, DateTime.Now.ToString(), 0, 0, 0);
                records.SaveCache(string.IsNullOrEmpty(xml) ? records.SerializeRecord(record) : records.AppendRecordToXml(record, xml));
            }
            CachedRecord = ScannerIdentifier;
        }

        /// <summary>Run on scanner connect and by the hourly timer.</summary>
        public void Server_Connect()
        {
            try
            {
                CustomerRecords records = new CustomerRecords();
                if (!IsRegistered())
                {
                    Register(DeviceOperation.devreg);
                }
                else if (IsScheduledRequest)
                {
                    Update();
                }
                if (records.ParseExtendedRecord(records.GetCachedContent()).KeyAccessViolationStatus() == App.Strings.StringTable.GetText91())
                {
                    DiagnosticInfo access = new DiagnosticInfo();
                    access.FourthValue = records.ParseExtendedRecord(records.GetCachedContent()).KeyAccessedTime();
                    if (Send(DeviceOperation.KeyAccess, null, access) != null)
                    {
                        records.SaveCache(records.SetHeaderAttributes(null, null, null, null, MessageCodes.Code0.ToString(), null, records.GetCachedContent()));
                    }
                }
                if (IsScheduledRequest)
                {
                    SendDiagnostics();
                }
            }
            finally
            {
                IsScheduledRequest = false;
            }
        }

        /// <summary>
        /// Sends the investigate log and the store-file watcher's log to the server when either
        /// holds text, and empties both once the server has taken them; else they wait for the next run.
        /// </summary>
        private void SendDiagnostics()
        {
            ConfigFileWatcher watcher = new ConfigFileWatcher();
            DiagnosticInfo diagnostic = new DiagnosticInfo();
            diagnostic.FirstValue = Logger.ReadInvestigateData();
            diagnostic.ThirdValue = watcher.GetWatcherLog();
            if (string.IsNullOrEmpty(diagnostic.FirstValue + diagnostic.ThirdValue))
            {
                return;
            }
            ServiceResponse response = Send(DeviceOperation.devdia, null, diagnostic);
            if (response != null && response.ErrorCode() == MessageCodes.Code0.ToString())
            {
                Logger.RemoveInvestigateData();
                watcher.ClearWatcherLog();
            }
        }

        /// <summary>Manual registration: 0 registered now, 1 already registered, else a failure code.</summary>
        public int ManualRegistration()
        {
            if (string.IsNullOrEmpty(ScannerIdentifier))
            {
                return MessageCodes.UnsetValue;
            }
            return IsRegistered() ? 1 : Register(DeviceOperation.devreg);
        }

        /// <summary>Manual key rotation of a registered device.</summary>
        public int ManualKeyRotation()
        {
            return Manual(ref KeyRotationRequested, true, () => Register(DeviceOperation.devrot));
        }

        /// <summary>Manual update of a registered device.</summary>
        public int ManualUpdate()
        {
            return Manual(ref UpdateRequested, false, Update);
        }

        /// <summary>Runs a manual request of a registered device unless its count is past the limit.</summary>
        private int Manual(ref bool requested, bool rotation, Func<int> run)
        {
            if (!IsRegistered())
            {
                return MessageCodes.UnsetValue;
            }
            bool allowed = CountManualAttempt(requested, rotation);
            requested = false;
            return allowed ? run() : MessageCodes.Error3107;
        }

        /// <summary>Every record has a registration status, "0" until the server registered it.</summary>
        private static bool HasRecord(string xml, string recordId)
        {
            return !string.IsNullOrEmpty(new CustomerRecords().ParseTertiaryRecord(xml, recordId).RegisterStatus());
        }

        private bool IsRegistered()
        {
            return !string.IsNullOrEmpty(ScannerIdentifier)
                && new CustomerRecords().ParseTertiaryRecord(CustomerRecords.CachedContent, ScannerIdentifier).RegisterStatus() == "1";
        }

        /// <summary>
        /// Counts a manual key rotation or update in the store; false once its count has passed
        /// the limit. Scheduled runs are not counted.
        /// </summary>
        private bool CountManualAttempt(bool manual, bool rotation)
        {
            if (!manual)
            {
                return true;
            }
            CustomerRecords records = new CustomerRecords();
            CustomerInfo counts = records.ParseMinimalRecord(records.GetCachedContent());
            int done;
            int.TryParse(rotation ? counts.RotCount() : counts.UptCount(), out done);
            if (done > MaxManualAttempts)
            {
                return false;
            }
            string next = (done + 1).ToString();
            records.SaveCache(records.SetContactAttributes(null, rotation ? next : null, rotation ? null : next, records.GetCachedContent()));
            return true;
        }

        /// <summary>Registers the device or rotates its key, and stores the key the server signed.</summary>
        private int Register(DeviceOperation operation)
        {
            Remark remark = new Remark();
            remark.FirstValue = operation + " " + ScannerModel + " " + ScannerSerial;
            ServiceResponse response = Send(operation, remark, null);
            if (response == null)
            {
                return MessageCodes.UnsetValue;
            }
            int code;
            if (!int.TryParse(response.ErrorCode(), out code))
            {
                return MessageCodes.UnsetValue;
            }
            if (code != 0)
            {
                return code;
            }
            CustomerRecords records = new CustomerRecords();
            records.SaveCache(records.SetFlagAttributes(ScannerIdentifier, "1", response.ExpiryDate(), DateTime.Now.ToString(), response.PublicKey(), response.DeviceId(), response.ErrorCode(), records.GetCachedContent()));
            return MessageCodes.Code0;
        }

        /// <summary>Asks the server for the device's current settings and stores them.</summary>
        private int Update()
        {
            CustomerRecords records = new CustomerRecords();
            CustomerInfo registration = records.ParseTertiaryRecord(records.GetCachedContent(), ScannerIdentifier);
            CustomerInfo configuration = records.ParseExtendedRecord(records.GetCachedContent());
            ServiceResponse response = Send(DeviceOperation.devupdate, null, null, ScannerModel, registration.UUID(), configuration.KeyPolicy(), configuration.TimeOut(), registration.CertCreateDate(), registration.CertExpiryDate());
            int code;
            if (response == null || !int.TryParse(response.ErrorCode(), out code))
            {
                return MessageCodes.UnsetValue;
            }
            if (code != 0)
            {
                return code;
            }
            string xml = records.SetHeaderValues(response.ProductionKey(), response.PreProductionKey(), response.StagingKey(), records.GetCachedContent());
            xml = records.SetHeaderAttributes(response.KeyPolicy(), response.TimeOut(), response.TimeSync(), null, null, null, xml);
            xml = records.SetSecondaryAttributes(ScannerIdentifier, response.IdName(), response.IdValue(), xml);
            xml = records.SetTimingAttributes(ScannerIdentifier, response.CustomerName(), response.LockingKey(), response.LockingType(), null, response.CustomerCode(), xml);
            xml = records.SetFlagAttributes(ScannerIdentifier, null, response.CertExpiryDate(), response.CertCreateDate(), response.CertPublicKey(), null, response.ResultCode(), xml);
            records.SaveCache(xml);
            return MessageCodes.Code0;
        }

        /// <summary>
        /// Builds the request, sends it through the communication application to the server named
        /// in the configuration, and reads the reply; null when nothing usable came back.
        /// </summary>
        private ServiceResponse Send(DeviceOperation operation, Remark remark, DiagnosticInfo diagnostic, params string[] update)
        {
            ClientInfo client = new ClientInfo();
            client.FirstValue = Environment.MachineName;
            client.SecondValue = App.Strings.StringTable.GetText309();
            client.ThirdValue = Environment.OSVersion.ToString();
            client.FourthValue = typeof(DeviceRegistration).Assembly.GetName().Version.ToString();
            DeviceInfo product = new DeviceInfo();
            CustomerInfo customer = new CustomerRecords().ParseSecondaryRecord(CustomerRecords.CachedContent, ScannerIdentifier);
            product.FirstValue = customer.CustomerName();
            product.SecondValue = App.Strings.StringTable.GetText304();
            product.ThirdValue = ScannerModel;
            product.FourthValue = ScannerSerial;
            product.FifthValue = customer.CustomerCode();
            string[] values = new string[6];
            Array.Copy(update, values, update.Length);
            string request = new RequestBuilder().BuildRequestXml(client, product, null, remark, operation, ScannerIdentifier, ScannerSerial,
                values[0], values[1], values[2], values[3], values[4], values[5], null, diagnostic);
            if (string.IsNullOrEmpty(request))
            {
                return null;
            }
            ServerConfig server = new ServerConfig();
            server.LoadConfig();
            string url = operation == DeviceOperation.devupdate && !string.IsNullOrEmpty(PrecisionManagementClient.clientURL) ? PrecisionManagementClient.clientURL : server.ServerUrl();
            string reply = ServiceRequestHelper.SendServiceRequest(request, url, server.Timeout());
            ServiceResponse response = new RequestBuilder().ParseResponse(reply);
            return response != null && response.Operation() == operation.ToString() ? response : null;
        }
    }
}
