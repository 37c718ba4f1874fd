/*
 * Holds one record of device and key details as a flat set of string properties, with no behavior
 * beyond plain get and set. Every value is kept as text, including dates, counts, flags and keys,
 * so whoever fills or reads the object does any parsing or formatting. The constructor sets all
 * twenty-nine properties to an empty string, so a fresh instance returns string.Empty, not null,
 * until a caller assigns something else. Setters do no checking, so null or malformed text is
 * stored as given.
 */
namespace JalleVia
{
    /// <summary>
    /// Sealed, so no subclass can add to the property set; a new value means editing this class and
    /// adding its reset to the constructor.
    /// </summary>
    public sealed class DataBaseDetails
    {
        private string _date;

        /// <summary>
        /// Property names mix lower and upper camel case, and callers reach them by these exact
        /// spellings, so renaming one breaks every caller that uses it.
        /// </summary>
        public string date
        {
            get { return _date; }
            set { _date = value; }
        }
        private string _internalID;

        public string InternalID
        {
            get { return _internalID; }
            set { _internalID = value; }
        }
        private string _serialNumber;

        public string serialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }
        private string _uuid;

        public string UUID
        {
            get { return _uuid; }
            set { _uuid = value; }
        }
        private string _registerStatus;

        public string RegisterStatus
        {
            get { return _registerStatus; }
            set { _registerStatus = value; }
        }
        private string _isSynch;

        /// <summary>
        /// Flag values such as isSynch are strings, not bool, so callers compare text; an unset
        /// flag reads as string.Empty, and a comparison against a chosen text value must treat
        /// empty as its own case.
        /// </summary>
        public string isSynch
        {
            get { return _isSynch; }
            set { _isSynch = value; }
        }
        private string _certExpiryDate;

        public string CertExpiryDate
        {
            get { return _certExpiryDate; }
            set { _certExpiryDate = value; }
        }

        private string _certCreateDate;

        public string CertCreateDate
        {
            get { return _certCreateDate; }
            set { _certCreateDate = value; }
        }

        /// <summary>
        /// Key and certificate material is held as text; the class does not encode, decode or check
        /// it.
        /// </summary>
        private string _signedPublicKey;

        public string SignedPublicKey
        {
            get { return _signedPublicKey; }
            set { _signedPublicKey = value; }
        }

        private string _keyPolicy;

        public string KeyPolicy
        {
            get { return _keyPolicy; }
            set { _keyPolicy = value; }
        }

        private string _uidaiProductionKey;

        public string UIDAIProductionKey
        {
            get { return _uidaiProductionKey; }
            set { _uidaiProductionKey = value; }
        }

        private string _uidaiPreProductionKey;

        public string UIDAIPreProductionKey
        {
            get { return _uidaiPreProductionKey; }
            set { _uidaiPreProductionKey = value; }
        }

        private string _uidaiStagingKey;

        public string UIDAIStagingKey
        {
            get { return _uidaiStagingKey; }
            set { _uidaiStagingKey = value; }
        }

        private string _timeOut;

        public string timeOut
        {
            get { return _timeOut; }
            set { _timeOut = value; }
        }

        private string _isTimeSync;

        public string isTimeSync
        {
            get { return _isTimeSync; }
            set { _isTimeSync = value; }
        }

        private string _errorCode;

        /// <summary>
        /// Text form of an error code, separate from the ErrorCode type that PBException carries;
        /// nothing here converts between the two.
        /// </summary>
        public string ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        private string _customerName;

        public string customerName
        {
            get { return _customerName; }
            set { _customerName = value; }
        }

        private string _customerCode;

        public string customerCode
        {
            get { return _customerCode; }
            set { _customerCode = value; }
        }

        private string _lockingKey;

        public string lockingKey
        {
            get { return _lockingKey; }
            set { _lockingKey = value; }
        }

        private string _lockingType;

        public string lockingType
        {
            get { return _lockingType; }
            set { _lockingType = value; }
        }

        private string _uniqueIDName;

        public string uniqueIDName
        {
            get { return _uniqueIDName; }
            set { _uniqueIDName = value; }
        }
        private string _uniqueIDValue;

        public string uniqueIDValue
        {
            get { return _uniqueIDValue; }
            set { _uniqueIDValue = value; }
        }

        /// <summary>
        /// regCount, rotCount and uptCount are count values stored as strings, so arithmetic needs
        /// parsing first, and an unset value is empty, which int.Parse rejects with a
        /// FormatException.
        /// </summary>
        private string _regCount;

        public string regCount
        {
            get { return _regCount; }
            set { _regCount = value; }
        }

        private string _rotCount;

        public string rotCount
        {
            get { return _rotCount; }
            set { _rotCount = value; }
        }

        private string _uptCount;

        public string uptCount
        {
            get { return _uptCount; }
            set { _uptCount = value; }
        }

        private string _diaReportStatus;

        public string diaReportStatus
        {
            get { return _diaReportStatus; }
            set { _diaReportStatus = value; }
        }

        private string _keyaccessViolationStatus;

        public string KeyaccessViolationStatus
        {
            get { return _keyaccessViolationStatus; }
            set { _keyaccessViolationStatus = value; }
        }

        private string _keyaccessedTime;

        public string KeyaccessedTime
        {
            get { return _keyaccessedTime; }
            set { _keyaccessedTime = value; }
        }

        private string _isLockingreq;

        public string isLockingreq
        {
            get { return _isLockingreq; }
            set { _isLockingreq = value; }
        }

        /// <summary>
        /// Assigns string.Empty through each property setter rather than the backing fields; the
        /// setters are plain stores, so the effect is the same, but any logic later added to a
        /// setter will also run during construction.
        /// </summary>
        public DataBaseDetails()
        {
            this.date = string.Empty;
            this.InternalID = string.Empty;
            this.serialNumber = string.Empty;
            this.UUID = string.Empty;
            this.RegisterStatus = string.Empty;
            this.isSynch = string.Empty;
            this.CertExpiryDate = string.Empty;
            this.CertCreateDate = string.Empty;
            this.SignedPublicKey = string.Empty;
            this.KeyPolicy = string.Empty;
            this.UIDAIProductionKey = string.Empty;
            this.UIDAIPreProductionKey = string.Empty;
            this.UIDAIStagingKey = string.Empty;
            this.timeOut = string.Empty;
            this.ErrorCode = string.Empty;
            this.customerName = string.Empty;
            this.customerCode = string.Empty;
            this.lockingKey = string.Empty;
            this.lockingType = string.Empty;
            this.uniqueIDName = string.Empty;
            this.uniqueIDValue = string.Empty;
            this.regCount = string.Empty;
            this.rotCount = string.Empty;
            this.uptCount = string.Empty;
            this.diaReportStatus = string.Empty;
            this.KeyaccessViolationStatus = string.Empty;
            this.KeyaccessedTime = string.Empty;
            this.isLockingreq = string.Empty;
            // isTimeSync is reset last, out of declaration order; the order has no effect since
            // each assignment is independent, but a property added later needs its own line here
            // or it starts as null.
            this.isTimeSync = string.Empty;
        }
    }
}
