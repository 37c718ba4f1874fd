namespace DeviceRequests
{
    /// <summary>
    /// One reply of the management server, as RequestBuilder.ParseResponse reads it: the operation,
    /// its error code and message and the device id, then the values of a registration or key
    /// rotation (C, c) or of an update (the rest). Each value has a getter and a setter of one name.
    /// </summary>
    internal sealed class ServiceResponse
    {
        private string _operation = string.Empty;
        private string _errorCode = string.Empty;
        private string _errorMessage = string.Empty;
        private string _deviceId = string.Empty;
        private string _publicKey = string.Empty;
        private string _expiryDate = string.Empty;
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
        private string _resultCode = string.Empty;
        private string _customerCode = string.Empty;

        /// <summary>Operation</summary>
        public string A() { return _operation; }
        public void A(string value) { _operation = value; }
        /// <summary>ErrorCode</summary>
        public string B() { return _errorCode; }
        public void B(string value) { _errorCode = value; }
        /// <summary>ErrorMessage</summary>
        public void b(string value) { _errorMessage = value; }
        /// <summary>DeviceId</summary>
        public string a() { return _deviceId; }
        public void a(string value) { _deviceId = value; }
        /// <summary>PublicKey</summary>
        public string C() { return _publicKey; }
        public void C(string value) { _publicKey = value; }
        /// <summary>ExpiryDate</summary>
        public string c() { return _expiryDate; }
        public void c(string value) { _expiryDate = value; }
        /// <summary>TimeSync</summary>
        public string H() { return _timeSync; }
        public void H(string value) { _timeSync = value; }
        /// <summary>CertExpiryDate</summary>
        public string D() { return _certExpiryDate; }
        public void D(string value) { _certExpiryDate = value; }
        /// <summary>CertCreateDate</summary>
        public string d() { return _certCreateDate; }
        public void d(string value) { _certCreateDate = value; }
        /// <summary>CertPublicKey</summary>
        public string E() { return _certPublicKey; }
        public void E(string value) { _certPublicKey = value; }
        /// <summary>IdName</summary>
        public string K() { return _idName; }
        public void K(string value) { _idName = value; }
        /// <summary>LockingType</summary>
        public string j() { return _lockingType; }
        public void j(string value) { _lockingType = value; }
        /// <summary>StagingKey</summary>
        public string ng() { return _stagingKey; }
        public void ng(string value) { _stagingKey = value; }
        /// <summary>IdValue</summary>
        public string k() { return _idValue; }
        public void k(string value) { _idValue = value; }
        /// <summary>TimeOut</summary>
        public string g() { return _timeOut; }
        public void g(string value) { _timeOut = value; }
        /// <summary>ProductionKey</summary>
        public string F() { return _productionKey; }
        public void F(string value) { _productionKey = value; }
        /// <summary>PreProductionKey</summary>
        public string f() { return _preProductionKey; }
        public void f(string value) { _preProductionKey = value; }
        /// <summary>KeyPolicy</summary>
        public string G() { return _keyPolicy; }
        public void G(string value) { _keyPolicy = value; }
        /// <summary>LockingKey</summary>
        public string J() { return _lockingKey; }
        public void J(string value) { _lockingKey = value; }
        /// <summary>CustomerName</summary>
        public string I() { return _customerName; }
        public void I(string value) { _customerName = value; }
        /// <summary>ResultCode</summary>
        public string h() { return _resultCode; }
        public void h(string value) { _resultCode = value; }
        /// <summary>CustomerCode</summary>
        public string i() { return _customerCode; }
        public void i(string value) { _customerCode = value; }
    }
}
