/*
 * Holds the values of one server reply as private strings that start empty, so a value the reply
 * lacks reads back as an empty string. Each value uses an overloaded pair: the method without
 * arguments reads it and the one taking a string replaces it. DeviceRegistration reads these
 * values to decide success and to fill the store.
 */
namespace DeviceRequests
{
    /// <summary>
    /// One reply of the management server, as RequestBuilder.ParseResponse reads it: the operation,
    /// its error code and message and the device id, then the values of a registration or key
    /// rotation (PublicKey, ExpiryDate) or of an update (the rest). Each value has a getter and a
    /// setter of one name.
    /// </summary>
    internal sealed class ServiceResponse
    {
        /// <summary>
        /// Send returns the reply only when this equals the enum name of the operation it sent;
        /// otherwise the caller sees null.
        /// </summary>
        private string _operation = string.Empty;
        /// <summary>
        /// Kept as text; Register and Update parse it with int.TryParse, so an empty or non-numeric
        /// code becomes UnsetValue, and 0 means success. SendDiagnostics compares it as a string
        /// with Code0.
        /// </summary>
        private string _errorCode = string.Empty;
        /// <summary>
        /// Has a setter only, so the message can be stored here but not read back through this
        /// class.
        /// </summary>
        private string _errorMessage = string.Empty;
        /// <summary>
        /// Register stores this with PublicKey, ExpiryDate and the error code into the record's
        /// flag attributes after a successful devreg or devrot.
        /// </summary>
        private string _deviceId = string.Empty;
        private string _publicKey = string.Empty;
        private string _expiryDate = string.Empty;
        /// <summary>
        /// TimeSync through CustomerCode are what Update writes into the store, spread over the
        /// header values, header, secondary, timing and flag attributes of the device record.
        /// </summary>
        private string _timeSync = string.Empty;
        private string _certExpiryDate = string.Empty;
        private string _certCreateDate = string.Empty;
        private string _certPublicKey = string.Empty;
        private string _idName = string.Empty;
        private string _lockingType = string.Empty;
        private string _stagingKey = string.Empty;
        private string _idValue = string.Empty;
        private string _timeOut = string.Empty;
        private string _productionKey = string.Empty;
        private string _preProductionKey = string.Empty;
        private string _keyPolicy = string.Empty;
        private string _lockingKey = string.Empty;
        private string _customerName = string.Empty;
        /// <summary>
        /// Update stores this result code in the flag attributes, where Register stores the error
        /// code instead.
        /// </summary>
        private string _resultCode = string.Empty;
        private string _customerCode = string.Empty;

        public string Operation() { return _operation; }
        public void Operation(string value) { _operation = value; }
        public string ErrorCode() { return _errorCode; }
        public void ErrorCode(string value) { _errorCode = value; }
        /// <summary>
        /// No getter exists for the error message, unlike every other value here.
        /// </summary>
        public void ErrorMessage(string value) { _errorMessage = value; }
        public string DeviceId() { return _deviceId; }
        public void DeviceId(string value) { _deviceId = value; }
        public string PublicKey() { return _publicKey; }
        public void PublicKey(string value) { _publicKey = value; }
        public string ExpiryDate() { return _expiryDate; }
        public void ExpiryDate(string value) { _expiryDate = value; }
        public string TimeSync() { return _timeSync; }
        public void TimeSync(string value) { _timeSync = value; }
        public string CertExpiryDate() { return _certExpiryDate; }
        public void CertExpiryDate(string value) { _certExpiryDate = value; }
        public string CertCreateDate() { return _certCreateDate; }
        public void CertCreateDate(string value) { _certCreateDate = value; }
        public string CertPublicKey() { return _certPublicKey; }
        public void CertPublicKey(string value) { _certPublicKey = value; }
        public string IdName() { return _idName; }
        public void IdName(string value) { _idName = value; }
        public string LockingType() { return _lockingType; }
        public void LockingType(string value) { _lockingType = value; }
        public string StagingKey() { return _stagingKey; }
        public void StagingKey(string value) { _stagingKey = value; }
        public string IdValue() { return _idValue; }
        public void IdValue(string value) { _idValue = value; }
        public string TimeOut() { return _timeOut; }
        public void TimeOut(string value) { _timeOut = value; }
        public string ProductionKey() { return _productionKey; }
        public void ProductionKey(string value) { _productionKey = value; }
        public string PreProductionKey() { return _preProductionKey; }
        public void PreProductionKey(string value) { _preProductionKey = value; }
        public string KeyPolicy() { return _keyPolicy; }
        public void KeyPolicy(string value) { _keyPolicy = value; }
        public string LockingKey() { return _lockingKey; }
        public void LockingKey(string value) { _lockingKey = value; }
        public string CustomerName() { return _customerName; }
        public void CustomerName(string value) { _customerName = value; }
        public string ResultCode() { return _resultCode; }
        public void ResultCode(string value) { _resultCode = value; }
        public string CustomerCode() { return _customerCode; }
        public void CustomerCode(string value) { _customerCode = value; }
    }
}
