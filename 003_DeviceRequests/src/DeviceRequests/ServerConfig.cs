using System;
using App.Strings;

namespace DeviceRequests {
internal sealed class ServerConfig
{
    private string proxyValue;
    private string proxySecondValue;
    public string ProxyValue()
    {
        return proxyValue;
    }
    public void ProxyValue(string value)
    {
        proxyValue = value;
    }
    public string ProxySecondValue()
    {
        return proxySecondValue;
    }
    public void ProxySecondValue(string value)
    {
        proxySecondValue = value;
    }

    public ServerConfig()
    {
        this.ProxySecondValue(StringTable.GetText64());
        this.ProxyValue(StringTable.GetText64());
    }

    #region Public Methods
    /// <summary>
    /// Reads the configuration file from the application folder
    /// </summary>
    public void LoadConfig()
    {
        try 
        {
            PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText268());
            
            string filecontent = string.Empty;           
            string configFilePath = System.AppDomain.CurrentDomain.BaseDirectory;            
            configFilePath += StringTable.GetText269();
            if (System.IO.File.Exists(configFilePath))
            {
                PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText270());
                filecontent = System.IO.File.ReadAllText(configFilePath).TrimEnd(new char[0]);
            }

            if (string.IsNullOrEmpty(filecontent))
            {
                PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText271());
                return;
            }

            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(filecontent);
            string baseProxyNode = StringTable.GetText272();
            if (document.SelectSingleNode(baseProxyNode) != null)
            {
                if (document.SelectSingleNode(baseProxyNode + StringTable.GetText273()) != null)
                {
                    this.ProxyValue(document.SelectSingleNode(baseProxyNode + StringTable.GetText273()).InnerText.ToString().TrimEnd(new char[0]));
                }

                if (document.SelectSingleNode(baseProxyNode + StringTable.GetText274()) != null)
                {
                    this.ProxySecondValue(document.SelectSingleNode(baseProxyNode + StringTable.GetText274()).InnerText.ToString().TrimEnd(new char[0]));
                }
            }
        }
        catch (System.Exception e)
        {
            PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText275()+ e.ToString());
        }
    }
    #endregion
}
}
