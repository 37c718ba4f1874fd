using App.Strings;

namespace DeviceRequests {
internal sealed class CustomerInfo
{
    private string certificateData;
    private string businessCode;
    private string deviceId;
    private string value04;
    private string responseId;
    private string messageId;
    private string value07;
    private string value08;
    private string value09;
    private string value10;
    private string value11;
    private string value12;
    private string value13;
    private string value14;
    private string value15;
    private string value16;

    private string value17;
    private string value18;
    private string value19;
    private string value20;
    private string value21;
    private string value22;
    private string value23;
    private string value24;
    private string value25;
    private string value26;
    private string apiId;
    private string value28;
    private string value29;

    public string CertificateData()
    {
        return certificateData;
    }
    public void CertificateData(string value)
    {
        certificateData = value;
    }
    public string BusinessCode()
    {
        return businessCode;
    }
    public void BusinessCode(string value)
    {
        businessCode = value;
    }
    public string DeviceId()
    {
        return deviceId;
    }
    public void DeviceId(string value)
    {
        deviceId = value;
    }
    public string Value04()
    {
        return value04;
    }
    public void Value04(string value)
    {
        value04 = value;
    }
    public string ResponseId()
    {
        return responseId;
    }
    public void ResponseId(string value)
    {
        responseId = value;
    }
    public string MessageId()
    {
        return messageId;
    }
    public void MessageId(string value)
    {
        messageId = value;
    }
    public string Value07()
    {
        return value07;
    }
    public void Value07(string value)
    {
        value07 = value;
    }
    public string Value08()
    {
        return value08;
    }
    public void Value08(string value)
    {
        value08 = value;
    }
    public string Value09()
    {
        return value09;
    }
    public void Value09(string value)
    {
        value09 = value;
    }
    public string Value10()
    {
        return value10;
    }
    public void Value10(string value)
    {
        value10 = value;
    }
    public string Value11()
    {
        return value11;
    }
    public void Value11(string value)
    {
        value11 = value;
    }
    public string Value12()
    {
        return value12;
    }
    public void Value12(string value)
    {
        value12 = value;
    }
    public string Value13()
    {
        return value13;
    }
    public void Value13(string value)
    {
        value13 = value;
    }
    public string Value14()
    {
        return value14;
    }
    public void Value14(string value)
    {
        value14 = value;
    }
    public string Value15()
    {
        return value15;
    }
    public void Value15(string value)
    {
        value15 = value;
    }
    public string Value16()
    {
        return value16;
    }
    public void Value16(string value)
    {
        value16 = value;
    }
    public string Value17()
    {
        return value17;
    }
    public void Value17(string value)
    {
        value17 = value;
    }
    public string Value18()
    {
        return value18;
    }
    public void Value18(string value)
    {
        value18 = value;
    }
    public string Value19()
    {
        return value19;
    }
    public void Value19(string value)
    {
        value19 = value;
    }
    public string Value20()
    {
        return value20;
    }
    public void Value20(string value)
    {
        value20 = value;
    }
    public string Value21()
    {
        return value21;
    }
    public void Value21(string value)
    {
        value21 = value;
    }
    public string Value22()
    {
        return value22;
    }
    public void Value22(string value)
    {
        value22 = value;
    }
    public string Value23()
    {
        return value23;
    }
    public void Value23(string value)
    {
        value23 = value;
    }
    public string Value24()
    {
        return value24;
    }
    public void Value24(string value)
    {
        value24 = value;
    }
    public string Value25()
    {
        return value25;
    }
    public void Value25(string value)
    {
        value25 = value;
    }
    public string Value26()
    {
        return value26;
    }
    public void Value26(string value)
    {
        value26 = value;
    }
    public string ApiId()
    {
        return apiId;
    }
    public void ApiId(string value)
    {
        apiId = value;
    }
    public string Value28()
    {
        return value28;
    }
    public void Value28(string value)
    {
        value28 = value;
    }
    public string Value29()
    {
        return value29;
    }
    public void Value29(string value)
    {
        value29 = value;
    }

    public CustomerInfo()
    {
        this.CertificateData(StringTable.GetText64());
        this.BusinessCode(StringTable.GetText64());
        this.DeviceId(StringTable.GetText64());
        this.Value04(StringTable.GetText64());
        this.ResponseId(StringTable.GetText64());
        this.MessageId(StringTable.GetText64());
        this.Value07(StringTable.GetText64());
        this.Value08(StringTable.GetText64());
        this.Value09(StringTable.GetText64());
        this.Value10(StringTable.GetText64());
        this.Value11(StringTable.GetText64());
        this.Value12(StringTable.GetText64());
        Value13(StringTable.GetText64());
        this.Value14(StringTable.GetText64());
        this.Value16(StringTable.GetText64());
        this.Value17(StringTable.GetText64());
        this.Value18(StringTable.GetText64());
        this.Value19(StringTable.GetText64());
        this.Value20(StringTable.GetText64());
        this.Value21(StringTable.GetText64());
        this.Value22(StringTable.GetText64());
        this.Value23(StringTable.GetText64());
        this.Value24(StringTable.GetText91());
        this.Value25(StringTable.GetText91());
        Value26(StringTable.GetText64());
        ApiId(StringTable.GetText64());
        Value28(StringTable.GetText64());
        Value29(StringTable.GetText64());
        this.Value15(StringTable.GetText64());
    }
    public CustomerInfo(string businesscode, string deviceid, string certificatedata, int messageid, int responseid, int apiid)
    {
        this.BusinessCode(businesscode);
        this.DeviceId(deviceid);
        this.CertificateData(certificatedata);
        this.MessageId(messageid.ToString());
        this.ResponseId(responseid.ToString());
        ApiId(apiid.ToString());

        this.Value04(StringTable.GetText64());
        this.Value15(StringTable.GetText64());
        this.Value07(StringTable.GetText64());
        this.Value08(StringTable.GetText64());
        this.Value09(StringTable.GetText64());
        this.Value10(StringTable.GetText64());
        this.Value11(StringTable.GetText64());
        this.Value12(StringTable.GetText64());
        Value13(StringTable.GetText64());
        this.Value14(StringTable.GetText64());
        this.Value16(StringTable.GetText64());
        this.Value17(StringTable.GetText64());
        this.Value18(StringTable.GetText64());
        this.Value19(StringTable.GetText64());
        this.Value20(StringTable.GetText64());
        this.Value21(StringTable.GetText64());
        this.Value22(StringTable.GetText64());
        this.Value23(StringTable.GetText64());
        this.Value24(StringTable.GetText91());
        this.Value25(StringTable.GetText91());
        Value26(StringTable.GetText64());
        Value28(StringTable.GetText64());
        Value29(StringTable.GetText64());
    }
}
}
