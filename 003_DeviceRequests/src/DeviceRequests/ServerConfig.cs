/*
 * Holds a server URL and a timeout as strings, both defaulting to StringTable.GetText64(), and
 * overwrites them from an XML file in the application folder when LoadConfig is called. A missing
 * or empty file, or a missing node, leaves the matching default in place. A parse error is logged
 * and swallowed, and any value set before it is kept.
 */
using System;
using App.Strings;

namespace DeviceRequests {
internal sealed class ServerConfig
{
    private string serverUrl;
    private string timeout;
    public string ServerUrl()
    {
        return serverUrl;
    }
    public void ServerUrl(string value)
    {
        serverUrl = value;
    }
    public string Timeout()
    {
        return timeout;
    }
    public void Timeout(string value)
    {
        timeout = value;
    }

    public ServerConfig()
    {
        this.Timeout(StringTable.GetText64());
        this.ServerUrl(StringTable.GetText64());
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
                // TrimEnd with an empty array removes trailing whitespace.
                filecontent = System.IO.File.ReadAllText(configFilePath).TrimEnd(new char[0]);
            }

            if (string.IsNullOrEmpty(filecontent))
            {
                PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText271());
                return;
            }

            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            // With no resolver, the document loads without fetching any external resource it
            // refers to.
            document.XmlResolver = null;
            document.LoadXml(filecontent);
            // The child nodes are found by appending StringTable suffixes to this path, so both
            // values must sit under it.
            string serverNode = StringTable.GetText272();
            if (document.SelectSingleNode(serverNode) != null)
            {
                if (document.SelectSingleNode(serverNode + StringTable.GetText273()) != null)
                {
                    this.ServerUrl(document.SelectSingleNode(serverNode + StringTable.GetText273()).InnerText.ToString().TrimEnd(new char[0]));
                }

                if (document.SelectSingleNode(serverNode + StringTable.GetText274()) != null)
                {
                    // Stored as text; callers parse the timeout themselves.
                    this.Timeout(document.SelectSingleNode(serverNode + StringTable.GetText274()).InnerText.ToString().TrimEnd(new char[0]));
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
