/*
 * Holds one record as 29 private string fields, each read and written through a pair of methods
 * with the field's name: the parameterless overload returns the field and the one-string overload
 * replaces it. Both constructors give every field a value. The parameterless one takes all values
 * from StringTable. The other takes six identifying and status values from its arguments, turning
 * the three int arguments into decimal text, and fills the rest from StringTable. No method
 * validates or converts a value, so callers decide the format of every string, including counts,
 * flags and dates.
 */
using App.Strings;

namespace DeviceRequests {
/// <summary>
/// The overloaded method pairs stand in for properties, so a value is read as x.Field() and written
/// as x.Field(value); internal and sealed, so only this assembly creates or uses it.
/// </summary>
internal sealed class CustomerInfo
{
    /// <summary>
    /// Every field is a string, and both constructors write each one through its setter overload
    /// rather than assigning it directly.
    /// </summary>
    private string synchDate;
    private string internalId;
    private string serialNumber;
    private string uuid;
    private string registerStatus;
    private string isSynch;
    private string certExpiryDate;
    private string certCreateDate;
    private string signedPublicKey;
    private string keyPolicy;
    private string productionKey;
    private string preProductionKey;
    private string stagingKey;
    private string timeOut;
    private string isTimeSync;
    private string errorCode;

    /// <summary>
    /// Second group of fields; like the first, each is given a value by both constructors, and
    /// regCount, rotCount and uptCount hold counts as text that callers must parse themselves.
    /// </summary>
    private string customerName;
    private string customerCode;
    private string lockingKey;
    private string lockingType;
    private string uniqueIdName;
    private string uniqueIdValue;
    private string regCount;
    private string rotCount;
    private string uptCount;
    private string diaReportStatus;
    private string keyAccessViolationStatus;
    private string keyAccessedTime;
    private string isLockingReq;

    /// <summary>
    /// Getter overload: returns whatever the last SynchDate(string) call stored, or the
    /// constructor's value if no call was made, with no check or conversion.
    /// </summary>
    public string SynchDate()
    {
        return synchDate;
    }
    /// <summary>
    /// Setter overload: stores the argument as given, including null, and the getter later returns
    /// it unchanged.
    /// </summary>
    public void SynchDate(string value)
    {
        synchDate = value;
    }
    public string InternalID()
    {
        return internalId;
    }
    public void InternalID(string value)
    {
        internalId = value;
    }
    public string SerialNumber()
    {
        return serialNumber;
    }
    public void SerialNumber(string value)
    {
        serialNumber = value;
    }
    public string UUID()
    {
        return uuid;
    }
    public void UUID(string value)
    {
        uuid = value;
    }
    public string RegisterStatus()
    {
        return registerStatus;
    }
    public void RegisterStatus(string value)
    {
        registerStatus = value;
    }
    /// <summary>
    /// Returns text: after the second constructor this is isSynch.ToString(), so an argument of 1
    /// reads back as "1".
    /// </summary>
    public string IsSynch()
    {
        return isSynch;
    }
    public void IsSynch(string value)
    {
        isSynch = value;
    }
    public string CertExpiryDate()
    {
        return certExpiryDate;
    }
    public void CertExpiryDate(string value)
    {
        certExpiryDate = value;
    }
    public string CertCreateDate()
    {
        return certCreateDate;
    }
    public void CertCreateDate(string value)
    {
        certCreateDate = value;
    }
    public string SignedPublicKey()
    {
        return signedPublicKey;
    }
    public void SignedPublicKey(string value)
    {
        signedPublicKey = value;
    }
    public string KeyPolicy()
    {
        return keyPolicy;
    }
    public void KeyPolicy(string value)
    {
        keyPolicy = value;
    }
    public string ProductionKey()
    {
        return productionKey;
    }
    public void ProductionKey(string value)
    {
        productionKey = value;
    }
    public string PreProductionKey()
    {
        return preProductionKey;
    }
    public void PreProductionKey(string value)
    {
        preProductionKey = value;
    }
    public string StagingKey()
    {
        return stagingKey;
    }
    public void StagingKey(string value)
    {
        stagingKey = value;
    }
    public string TimeOut()
    {
        return timeOut;
    }
    public void TimeOut(string value)
    {
        timeOut = value;
    }
    public string IsTimeSync()
    {
        return isTimeSync;
    }
    public void IsTimeSync(string value)
    {
        isTimeSync = value;
    }
    public string ErrorCode()
    {
        return errorCode;
    }
    public void ErrorCode(string value)
    {
        errorCode = value;
    }
    public string CustomerName()
    {
        return customerName;
    }
    public void CustomerName(string value)
    {
        customerName = value;
    }
    public string CustomerCode()
    {
        return customerCode;
    }
    public void CustomerCode(string value)
    {
        customerCode = value;
    }
    public string LockingKey()
    {
        return lockingKey;
    }
    public void LockingKey(string value)
    {
        lockingKey = value;
    }
    public string LockingType()
    {
        return lockingType;
    }
    public void LockingType(string value)
    {
        lockingType = value;
    }
    public string UniqueIDName()
    {
        return uniqueIdName;
    }
    public void UniqueIDName(string value)
    {
        uniqueIdName = value;
    }
    public string UniqueIDValue()
    {
        return uniqueIdValue;
    }
    public void UniqueIDValue(string value)
    {
        uniqueIdValue = value;
    }
    /// <summary>
    /// Defaults to StringTable.GetText64(), while RotCount and UptCount default to GetText91(), so
    /// an untouched record can hold different default text in these three counters.
    /// </summary>
    public string RegCount()
    {
        return regCount;
    }
    public void RegCount(string value)
    {
        regCount = value;
    }
    public string RotCount()
    {
        return rotCount;
    }
    public void RotCount(string value)
    {
        rotCount = value;
    }
    public string UptCount()
    {
        return uptCount;
    }
    public void UptCount(string value)
    {
        uptCount = value;
    }
    public string DiaReportStatus()
    {
        return diaReportStatus;
    }
    public void DiaReportStatus(string value)
    {
        diaReportStatus = value;
    }
    /// <summary>
    /// The only field in the second group taken from a constructor argument; the parameterless
    /// constructor fills it from StringTable like the rest.
    /// </summary>
    public string KeyAccessViolationStatus()
    {
        return keyAccessViolationStatus;
    }
    public void KeyAccessViolationStatus(string value)
    {
        keyAccessViolationStatus = value;
    }
    public string KeyAccessedTime()
    {
        return keyAccessedTime;
    }
    public void KeyAccessedTime(string value)
    {
        keyAccessedTime = value;
    }
    public string IsLockingReq()
    {
        return isLockingReq;
    }
    public void IsLockingReq(string value)
    {
        isLockingReq = value;
    }

    /// <summary>
    /// Gives all 29 fields a value by calling each setter in turn; the order has no effect because
    /// each setter only assigns its own field.
    /// </summary>
    public CustomerInfo()
    {
        this.SynchDate(StringTable.GetText64());
        this.InternalID(StringTable.GetText64());
        this.SerialNumber(StringTable.GetText64());
        this.UUID(StringTable.GetText64());
        this.RegisterStatus(StringTable.GetText64());
        this.IsSynch(StringTable.GetText64());
        this.CertExpiryDate(StringTable.GetText64());
        this.CertCreateDate(StringTable.GetText64());
        this.SignedPublicKey(StringTable.GetText64());
        this.KeyPolicy(StringTable.GetText64());
        this.ProductionKey(StringTable.GetText64());
        this.PreProductionKey(StringTable.GetText64());
        StagingKey(StringTable.GetText64());
        this.TimeOut(StringTable.GetText64());
        this.ErrorCode(StringTable.GetText64());
        this.CustomerName(StringTable.GetText64());
        this.CustomerCode(StringTable.GetText64());
        this.LockingKey(StringTable.GetText64());
        this.LockingType(StringTable.GetText64());
        this.UniqueIDName(StringTable.GetText64());
        this.UniqueIDValue(StringTable.GetText64());
        this.RegCount(StringTable.GetText64());
        // These two counters take their default from GetText91() rather than GetText64(), in both
        // constructors.
        this.RotCount(StringTable.GetText91());
        this.UptCount(StringTable.GetText91());
        DiaReportStatus(StringTable.GetText64());
        KeyAccessViolationStatus(StringTable.GetText64());
        KeyAccessedTime(StringTable.GetText64());
        IsLockingReq(StringTable.GetText64());
        this.IsTimeSync(StringTable.GetText64());
    }
    /// <summary>
    /// Takes the values that identify the record and its sync, registration and key-violation
    /// state; the int status values are stored through ToString(), so a registerStatus of 2 is kept
    /// as "2".
    /// </summary>
    public CustomerInfo(string internalId, string serialNumber, string synchDate, int isSynch, int registerStatus, int keyAccessViolationStatus)
    {
        this.InternalID(internalId);
        this.SerialNumber(serialNumber);
        this.SynchDate(synchDate);
        this.IsSynch(isSynch.ToString());
        this.RegisterStatus(registerStatus.ToString());
        KeyAccessViolationStatus(keyAccessViolationStatus.ToString());

        // Every field not supplied above is filled from StringTable exactly as in the
        // parameterless constructor, so both constructors leave the same defaults in the other 23
        // fields.
        this.UUID(StringTable.GetText64());
        this.IsTimeSync(StringTable.GetText64());
        this.CertExpiryDate(StringTable.GetText64());
        this.CertCreateDate(StringTable.GetText64());
        this.SignedPublicKey(StringTable.GetText64());
        this.KeyPolicy(StringTable.GetText64());
        this.ProductionKey(StringTable.GetText64());
        this.PreProductionKey(StringTable.GetText64());
        StagingKey(StringTable.GetText64());
        this.TimeOut(StringTable.GetText64());
        this.ErrorCode(StringTable.GetText64());
        this.CustomerName(StringTable.GetText64());
        this.CustomerCode(StringTable.GetText64());
        this.LockingKey(StringTable.GetText64());
        this.LockingType(StringTable.GetText64());
        this.UniqueIDName(StringTable.GetText64());
        this.UniqueIDValue(StringTable.GetText64());
        this.RegCount(StringTable.GetText64());
        this.RotCount(StringTable.GetText91());
        this.UptCount(StringTable.GetText91());
        DiaReportStatus(StringTable.GetText64());
        KeyAccessedTime(StringTable.GetText64());
        IsLockingReq(StringTable.GetText64());
    }
}
}
