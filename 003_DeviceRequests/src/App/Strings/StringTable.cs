/*
 * Supplies the service's fixed texts through numbered static methods, each taking no arguments and
 * returning one string literal, so callers reach a value by its number rather than by a
 * descriptive name. The texts come in runs: message-code labels, log labels with failure prefixes,
 * HTTP header fragments and values, local endpoint paths, XML element and attribute names with
 * XPath expressions built from them, and file, folder and setting names. No method holds state or
 * calls another, so they can be called in any order and from any thread.
 */
namespace App.Strings
{
    /// <summary>
    /// Texts of the management-client service: names, paths and keys, and its log and message texts.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// C# interns string literals, so each call returns the same instance every time. Methods
        /// with identical literals, such as the repeated log labels further down, return strings
        /// that are equal and also the same reference.
        /// </summary>
        public static string GetText0() { return "FirstMessage"; }
        public static string GetText1() { return "SecondMessage"; }
        /// <summary>
        /// The code in each text is not the method number. GetText2 through GetText12 give 90 +
        /// 10n, so n = 2 gives 110 and n = 12 gives 210. GetText13 through GetText20 restart at 700
        /// and step by 10, so n = 20 gives 770.
        /// </summary>
        public static string GetText2() { return "Message code 110"; }
        public static string GetText3() { return "Message code 120"; }
        public static string GetText4() { return "Message code 130"; }
        public static string GetText5() { return "Message code 140"; }
        public static string GetText6() { return "Message code 150"; }
        public static string GetText7() { return "Message code 160"; }
        public static string GetText8() { return "Message code 170"; }
        public static string GetText9() { return "Message code 180"; }
        public static string GetText10() { return "Message code 190"; }
        public static string GetText11() { return "Message code 200"; }
        public static string GetText12() { return "Message code 210"; }
        public static string GetText13() { return "Message code 700"; }
        public static string GetText14() { return "Message code 710"; }
        public static string GetText15() { return "Message code 720"; }
        public static string GetText16() { return "Message code 730"; }
        public static string GetText17() { return "Message code 740"; }
        public static string GetText18() { return "Message code 750"; }
        public static string GetText19() { return "Message code 760"; }
        public static string GetText20() { return "Message code 770"; }
        /// <summary>
        /// From here the codes rise by one. GetText22 through GetText60 give 978 + n, so n = 22
        /// gives 1000 and n = 60 gives 1038. From GetText61 the offset is 981, so n = 61 gives 1042
        /// and n = 63 gives 1044.
        /// </summary>
        public static string GetText21() { return "Message code 999"; }
        public static string GetText22() { return "Message code 1000"; }
        public static string GetText23() { return "Message code 1001"; }
        public static string GetText24() { return "Message code 1002"; }
        public static string GetText25() { return "Message code 1003"; }
        public static string GetText26() { return "Message code 1004"; }
        public static string GetText27() { return "Message code 1005"; }
        public static string GetText28() { return "Message code 1006"; }
        public static string GetText29() { return "Message code 1007"; }
        public static string GetText30() { return "Message code 1008"; }
        public static string GetText31() { return "Message code 1009"; }
        public static string GetText32() { return "Message code 1010"; }
        public static string GetText33() { return "Message code 1011"; }
        public static string GetText34() { return "Message code 1012"; }
        public static string GetText35() { return "Message code 1013"; }
        public static string GetText36() { return "Message code 1014"; }
        public static string GetText37() { return "Message code 1015"; }
        public static string GetText38() { return "Message code 1016"; }
        public static string GetText39() { return "Message code 1017"; }
        public static string GetText40() { return "Message code 1018"; }
        public static string GetText41() { return "Message code 1019"; }
        public static string GetText42() { return "Message code 1020"; }
        public static string GetText43() { return "Message code 1021"; }
        public static string GetText44() { return "Message code 1022"; }
        public static string GetText45() { return "Message code 1023"; }
        public static string GetText46() { return "Message code 1024"; }
        public static string GetText47() { return "Message code 1025"; }
        public static string GetText48() { return "Message code 1026"; }
        public static string GetText49() { return "Message code 1027"; }
        public static string GetText50() { return "Message code 1028"; }
        public static string GetText51() { return "Message code 1029"; }
        public static string GetText52() { return "Message code 1030"; }
        public static string GetText53() { return "Message code 1031"; }
        public static string GetText54() { return "Message code 1032"; }
        /// <summary>
        /// Names of the stored record. Each element name (GetText156, 159, 162, 168, 175, 185) is
        /// followed by the attribute names that the XPath expressions below pair with it; for
        /// example, DeviceSynch owns SynchDate and IsSynch.
        /// </summary>
        public static string GetText55() { return "Message code 1033"; }
        public static string GetText56() { return "Message code 1034"; }
        public static string GetText57() { return "Message code 1035"; }
        public static string GetText58() { return "Message code 1036"; }
        public static string GetText59() { return "Message code 1037"; }
        public static string GetText60() { return "Message code 1038"; }
        public static string GetText61() { return "Message code 1042"; }
        public static string GetText62() { return "Message code 1043"; }
        public static string GetText63() { return "Message code 1044"; }
        public static string GetText64() { return ""; }
        /// <summary>
        /// A log label followed by the matching failure prefix. The prefix ends in ": " so an
        /// exception message can follow it directly.
        /// </summary>
        public static string GetText65() { return "SendRequest"; }
        public static string GetText66() { return "SendRequest failed: "; }
        public static string GetText67() { return "Device connected: "; }
        /// <summary>
        /// Numbered message texts whose digits are not the method numbers; GetText68 returns
        /// "Message 02" and GetText74 returns "Message 10".
        /// </summary>
        public static string GetText68() { return "Message 02"; }
        public static string GetText69() { return "Message 03"; }
        public static string GetText70() { return "Message 04"; }
        public static string GetText71() { return "Message 05"; }
        public static string GetText72() { return "Message 06"; }
        public static string GetText73() { return "Message 07"; }
        public static string GetText74() { return "Message 10"; }
        public static string GetText75() { return "Message 11"; }
        public static string GetText76() { return "Message 12"; }
        public static string GetText77() { return "Message 13"; }
        public static string GetText78() { return "Message 14"; }
        public static string GetText79() { return "Message 15"; }
        public static string GetText80() { return "Message 16"; }
        public static string GetText81() { return "Message 17"; }
        public static string GetText82() { return "Message 18"; }
        public static string GetText83() { return "Message 19"; }
        public static string GetText84() { return "Message 20"; }
        public static string GetText85() { return "Message 21"; }
        public static string GetText86() { return "/"; }
        /// <summary>
        /// Standard HTTP values: "text/xml" is a media type for Content-Type, "no-cache" a
        /// Cache-Control directive, "close" a Connection value telling the peer the connection ends
        /// after this message, and "POST" a request method.
        /// </summary>
        public static string GetText88() { return "text/xml"; }
        public static string GetText91() { return "1"; }
        /// <summary>
        /// Two CRLF pairs. In HTTP/1.1 an empty line ends the header block, so this goes after the
        /// last header and before the body; with only one CRLF the peer keeps reading the body as
        /// headers.
        /// </summary>
        public static string GetText93() { return "\r\n\r\n"; }
        /// <summary>
        /// Under CORS, "*" as an Access-Control-Allow-Origin value permits any origin.
        /// </summary>
        public static string GetText96() { return "*"; }
        /// <summary>
        /// Each expression is "/" + element + "/@" + attribute and selects one attribute of an
        /// element at the document root. The pieces above and these combined paths are separate
        /// literals, so renaming an element or attribute means editing both places.
        /// </summary>
        public static string GetText97() { return "no-cache"; }
        public static string GetText98() { return "close"; }
        public static string GetText99() { return "POST"; }
        /// <summary>
        /// HTTP joins several values of one header with commas, which ", " fits, for example a list
        /// of allowed methods; " " is a single space separator.
        /// </summary>
        public static string GetText100() { return ", "; }
        public static string GetText101() { return ""; }
        public static string GetText102() { return " "; }
        /// <summary>
        /// Each header fragment begins with CRLF, so it closes the line before it and opens its
        /// own. Appending fragment then value in turn, a status line + GetText103 + GetText88 +
        /// GetText108 + "12" gives "...\r\nContent-Type: text/xml\r\nContent-Length: 12" for a
        /// 12-byte body, and GetText93 then ends the block. Content-Length counts encoded bytes,
        /// not characters, so non-ASCII text raises the count above the character count.
        /// </summary>
        public static string GetText103() { return "\r\nContent-Type: "; }
        public static string GetText104() { return "\r\nAccess-Control-Allow-Methods: "; }
        public static string GetText105() { return "\r\nAccess-Control-Request-Method: "; }
        public static string GetText106() { return "\r\nAccess-Control-Allow-Origin: "; }
        public static string GetText107() { return "\r\nAccess-Control-Allow-Headers: "; }
        public static string GetText108() { return "\r\nContent-Length: "; }
        /// <summary>
        /// HTTP header names are case-insensitive, so "CACHE-CONTROL" is read the same as
        /// Cache-Control.
        /// </summary>
        public static string GetText109() { return "\r\nCACHE-CONTROL: "; }
        public static string GetText110() { return "\r\nConnection: "; }
        public static string GetText111() { return "StartListening: "; }
        public static string GetText112() { return "StartListening failed: "; }
        public static string GetText113() { return "StartListening failed: "; }
        public static string GetText114() { return "localhost"; }
        public static string GetText115() { return "127.0.0.1"; }
        /// <summary>
        /// Endpoint paths of the local API. Each begins with "/" so it can follow a host and port
        /// directly, and the last two use inner capitals, so any comparison has to keep letter
        /// case.
        /// </summary>
        public static string GetText116() { return "/PrecisionManagementClient/registration"; }
        public static string GetText117() { return "/PrecisionManagementClient/keyrotation"; }
        public static string GetText118() { return "/PrecisionManagementClient/update"; }
        public static string GetText119() { return "/PrecisionManagementClient/customercode"; }
        public static string GetText120() { return "/PrecisionManagementClient/devicedetails"; }
        public static string GetText121() { return "/PrecisionManagementClient/setProxyConfig"; }
        public static string GetText122() { return "/PrecisionManagementClient/getProxyConfig"; }
        public static string GetText123() { return "HandleClient"; }
        public static string GetText124() { return "HandleClient failed: "; }
        public static string GetText125() { return "StopListening"; }
        public static string GetText126() { return "StopListening"; }
        public static string GetText127() { return "StopListening"; }
        /// <summary>
        /// The split form of the Configuration paths: GetText222 + GetText223 equals GetText206,
        /// and the six "/@" suffixes through GetText228 cover six of the nine Configuration
        /// attributes in GetText206 to GetText214.
        /// </summary>
        public static string GetText128() { return "StopListening failed: "; }
        public static string GetText129() { return "http://"; }
        /// <summary>
        /// These proxy setting names begin in lowercase, while the helper library's XML names begin
        /// in uppercase, as in ProxyEnable. XML names are case-sensitive, so the two sets do not
        /// match each other.
        /// </summary>
        public static string GetText130() { return "proxyEnable"; }
        public static string GetText131() { return "proxyUsername"; }
        public static string GetText132() { return "proxyPassword"; }
        public static string GetText133() { return "proxyIpAddress"; }
        public static string GetText134() { return "proxyPort"; }
        public static string GetText135() { return "SendServiceRequest failed: "; }
        public static string GetText136() { return "SendServiceRequest failed: "; }
        public static string GetText137() { return "ServiceText 1"; }
        public static string GetText138() { return "ServiceText 2"; }
        public static string GetText139() { return "ServiceText 3"; }
        public static string GetText140() { return "ServiceText 4"; }
        public static string GetText141() { return "ServiceText 5"; }
        public static string GetText142() { return "ServiceText 6"; }
        /// <summary>
        /// GetText145 joined with GetText86 ("/") and GetText146 gives exactly the path GetText241
        /// returns.
        /// </summary>
        public static string GetText143() { return "StartWatching"; }
        public static string GetText144() { return "StartWatching: "; }
        public static string GetText145() { return "/Precision/ManagementClient"; }
        public static string GetText146() { return "ClientStore"; }
        /// <summary>
        /// The full store path, equal to GetText245 + GetText246 + GetText247, which build the same
        /// path one segment at a time.
        /// </summary>
        public static string GetText147() { return "StartWatching failed: "; }
        public static string GetText148() { return "OnChanged"; }
        public static string GetText149() { return "File watcher: "; }
        public static string GetText150() { return "OnDeleted"; }
        public static string GetText151() { return "OnDeleted failed: "; }
        public static string GetText152() { return "OnRenamed"; }
        public static string GetText153() { return " renamed to "; }
        public static string GetText154() { return "SerializeRecord"; }
        public static string GetText155() { return "PBDatabase"; }
        /// <summary>
        /// The trailing slash makes appending a child name give a child path: GetText250 +
        /// "Registration" yields "/PBDatabase/Registration". Appending the same name to GetText253,
        /// which has no trailing slash, would run the two names together.
        /// </summary>
        public static string GetText156() { return "DeviceSynch"; }
        public static string GetText157() { return "SynchDate"; }
        public static string GetText158() { return "IsSynch"; }
        public static string GetText159() { return "UniqueID"; }
        public static string GetText160() { return "IDName"; }
        /// <summary>
        /// ".pfx" is the PKCS #12 file extension for a certificate together with its private key.
        /// The leading "/" lets the name be appended to a folder path.
        /// </summary>
        public static string GetText161() { return "IDValue"; }
        public static string GetText162() { return "Customer"; }
        public static string GetText163() { return "CustName"; }
        public static string GetText164() { return "LockingKey"; }
        public static string GetText165() { return "LockingType"; }
        public static string GetText166() { return "IsLockingReq"; }
        public static string GetText167() { return "CustCode"; }
        public static string GetText168() { return "Registration"; }
        public static string GetText169() { return "UUID"; }
        public static string GetText170() { return "RegStatus"; }
        public static string GetText171() { return "ExpiryDate"; }
        public static string GetText172() { return "CreateDate"; }
        public static string GetText173() { return "PublicKey"; }
        public static string GetText174() { return "ErrorCode"; }
        public static string GetText175() { return "Configuration"; }
        public static string GetText176() { return "ProKey"; }
        public static string GetText177() { return "PreProKey"; }
        public static string GetText178() { return "StagingKey"; }
        public static string GetText179() { return "KeyPolicy"; }
        public static string GetText180() { return "TimeOut"; }
        public static string GetText181() { return "TimeSync"; }
        public static string GetText182() { return "DiaStatus"; }
        public static string GetText183() { return "KeyAccessStatus"; }
        public static string GetText184() { return "KeyAccessTime"; }
        public static string GetText185() { return "ManualCount"; }
        public static string GetText186() { return "RegCount"; }
        /// <summary>
        /// Log labels repeated for several call sites of the same method; the single failure prefix
        /// after each group ends in ": ".
        /// </summary>
        public static string GetText187() { return "RotCount"; }
        public static string GetText188() { return "UptCount"; }
        public static string GetText189() { return "SerializeRecord failed: "; }
        public static string GetText190() { return "AppendRecordToXml failed: "; }
        public static string GetText191() { return "/DeviceSynch/@SynchDate"; }
        public static string GetText192() { return "/DeviceSynch/@IsSynch"; }
        public static string GetText193() { return "/UniqueID/@IDName"; }
        public static string GetText194() { return "/UniqueID/@IDValue"; }
        public static string GetText195() { return "/Registration/@UUID"; }
        public static string GetText196() { return "/Registration/@RegStatus"; }
        public static string GetText197() { return "/Registration/@ExpiryDate"; }
        public static string GetText198() { return "/Registration/@CreateDate"; }
        public static string GetText199() { return "/Registration/@PublicKey"; }
        public static string GetText200() { return "/Registration/@ErrorCode"; }
        public static string GetText201() { return "/Customer/@CustName"; }
        public static string GetText202() { return "/Customer/@LockingKey"; }
        public static string GetText203() { return "/Customer/@LockingType"; }
        public static string GetText204() { return "/Customer/@IsLockingReq"; }
        public static string GetText205() { return "/Customer/@CustCode"; }
        public static string GetText206() { return "/Configuration/@ProKey"; }
        public static string GetText207() { return "/Configuration/@PreProKey"; }
        public static string GetText208() { return "/Configuration/@StagingKey"; }
        public static string GetText209() { return "/Configuration/@KeyPolicy"; }
        public static string GetText210() { return "/Configuration/@TimeOut"; }
        public static string GetText211() { return "/Configuration/@TimeSync"; }
        public static string GetText212() { return "/Configuration/@DiaStatus"; }
        public static string GetText213() { return "/Configuration/@KeyAccessStatus"; }
        public static string GetText214() { return "/Configuration/@KeyAccessTime"; }
        public static string GetText215() { return "/ManualCount/@RegCount"; }
        public static string GetText216() { return "/ManualCount/@RotCount"; }
        public static string GetText217() { return "/ManualCount/@UptCount"; }
        public static string GetText218() { return "ParseRecord failed: "; }
        public static string GetText219() { return "ParseBasicRecord failed: "; }
        public static string GetText220() { return "ParseSecondaryRecord failed: "; }
        public static string GetText221() { return "ParseTertiaryRecord failed: "; }
        public static string GetText222() { return "/Configuration"; }
        public static string GetText223() { return "/@ProKey"; }
        public static string GetText224() { return "/@PreProKey"; }
        public static string GetText225() { return "/@StagingKey"; }
        public static string GetText226() { return "/@KeyPolicy"; }
        public static string GetText227() { return "/@TimeOut"; }
        public static string GetText228() { return "/@TimeSync"; }
        public static string GetText229() { return "ParseExtendedRecord failed: "; }
        public static string GetText230() { return "ParseMinimalRecord failed: "; }
        public static string GetText231() { return "/DeviceSynch"; }
        public static string GetText232() { return "SetIdentityAttributes failed: "; }
        public static string GetText233() { return "/ManualCount"; }
        public static string GetText234() { return "SetContactAttributes failed: "; }
        public static string GetText235() { return "/UniqueID"; }
        public static string GetText236() { return "/Customer"; }
        public static string GetText237() { return "SetTimingAttributes failed: "; }
        public static string GetText238() { return "SetHeaderAttributes failed: "; }
        public static string GetText239() { return "/Registration"; }
        public static string GetText240() { return "SetFlagAttributes failed: "; }
        public static string GetText241() { return "/Precision/ManagementClient/ClientStore"; }
        public static string GetText242() { return "ClientStoreLock"; }
        public static string GetText243() { return "LoadCache failed: "; }
        public static string GetText244() { return "SaveCache"; }
        public static string GetText245() { return "/Precision"; }
        public static string GetText246() { return "/ManagementClient"; }
        public static string GetText247() { return "/ClientStore"; }
        public static string GetText248() { return "SaveCache failed: "; }
        public static string GetText249() { return "RecentEntryLock"; }
        public static string GetText250() { return "/PBDatabase/"; }
        public static string GetText251() { return "FindMostRecentEntry"; }
        public static string GetText252() { return "FindMostRecentEntry failed: "; }
        public static string GetText253() { return "/PBDatabase"; }
        public static string GetText254() { return "StartListening"; }
        public static string GetText255() { return "/PrecisionManagementClient.pfx"; }
        public static string GetText256() { return "StartListening"; }
        public static string GetText257() { return "StartListening"; }
        public static string GetText258() { return "localhost"; }
        public static string GetText259() { return "StartListening: "; }
        public static string GetText260() { return "StartListening failed: "; }
        public static string GetText261() { return "StartListening failed: "; }
        public static string GetText262() { return "HandleConnection failed: "; }
        public static string GetText263() { return "ReadRequest failed: "; }
        public static string GetText264() { return "Stop"; }
        public static string GetText265() { return "Stop"; }
        public static string GetText266() { return "Stop"; }
        public static string GetText267() { return "Stop failed: "; }
        public static string GetText268() { return "LoadConfig"; }
        public static string GetText269() { return "/ServerConfig.xml"; }
        public static string GetText270() { return "LoadConfig"; }
        public static string GetText271() { return "LoadConfig"; }
        public static string GetText272() { return "/ServerConfig/Server"; }
        public static string GetText273() { return "/@Url"; }
        public static string GetText274() { return "/@Timeout"; }
        public static string GetText275() { return "LoadConfig failed: "; }
        public static string GetText276() { return "LogStatus"; }
        public static string GetText277() { return "CommunicationPort"; }
        public static string GetText278() { return "HTTPPort"; }
        public static string GetText279() { return "HTTPSPort"; }
        public static string GetText280() { return "UpdateURL"; }
        public static string GetText281() { return "OnStart"; }
        public static string GetText282() { return "OnStart"; }
        public static string GetText283() { return "OnStart"; }
        public static string GetText284() { return "OnStart"; }
        public static string GetText285() { return "OnStart"; }
        public static string GetText286() { return "OnStart"; }
        public static string GetText287() { return "OnStart failed: "; }
        public static string GetText288() { return "OnStop"; }
        public static string GetText289() { return "OnStop"; }
        public static string GetText290() { return "OnStop"; }
        public static string GetText291() { return "OnStop"; }
        public static string GetText292() { return "OnStop"; }
        public static string GetText293() { return "OnStop"; }
        public static string GetText294() { return "OnStop"; }
        public static string GetText295() { return "OnStop failed: "; }
        public static string GetText296() { return "ScannerStatusThread"; }
        public static string GetText297() { return "ScannerStatusThread"; }
        public static string GetText298() { return "ScannerStatusThread: "; }
        public static string GetText299() { return "ScannerStatusThread failed: "; }
        public static string GetText300() { return "startRequestThread"; }
        public static string GetText301() { return "startRequestThread failed: "; }
        public static string GetText302() { return "StartTimerThread"; }
        public static string GetText303() { return "StartTimerThread failed: "; }
        public static string GetText304() { return "PrecisionCommunicationApp"; }
        public static string GetText305() { return "LIBUsageEnabled"; }
        public static string GetText306() { return "LIBUsageEnabled"; }
        public static string GetText307() { return "LIBUsageEnabled failed: "; }
        public static string GetText308() { return "CheckForPortStatus failed: "; }
        public static string GetText309() { return "PrecisionManagementClient"; }
        public static string GetText310() { return "PrecisionManagementClient"; }
        public static string GetText311() { return "Registers the fingerprint scanner with the management server and answers the local management API."; }
        public static string GetText435() { return "ClientName"; }
        public static string GetText440() { return "ClientId"; }
        public static string GetText489() { return "sendDataToServer"; }
        public static string GetText490() { return "sendDataToServer failed: "; }
        public static string GetText491() { return "sendDataToServer"; }
        public static string GetText492() { return "sendDataToServer"; }
        public static string GetText493() { return "sendDataToServer"; }
        public static string GetText494() { return "sendDataToServer"; }
        public static string GetText495() { return "sendDataToServer failed: "; }
        public static string GetText496() { return "BuildRequestXml"; }
        public static string GetText497() { return "BuildRequestXml"; }
        public static string GetText498() { return "BuildRequestXml"; }
        public static string GetText499() { return "BuildRequestXml"; }
        public static string GetText500() { return "BuildRequestXml"; }
        public static string GetText501() { return "BuildRequestXml"; }
        public static string GetText502() { return "BuildRequestXml"; }
        public static string GetText503() { return "BuildRequestXml"; }
        public static string GetText504() { return "BuildRequestXml"; }
        public static string GetText505() { return "BuildRequestXml"; }
        public static string GetText506() { return "BuildRequestXml"; }
        public static string GetText507() { return "BuildRequestXml"; }
        public static string GetText508() { return "BuildRequestXml"; }
        public static string GetText509() { return "BuildRequestXml: "; }
        public static string GetText510() { return "BuildRequestXml"; }
        public static string GetText511() { return "BuildRequestXml"; }
        public static string GetText512() { return "BuildRequestXml"; }
        public static string GetText513() { return "DeviceRequest"; }
        public static string GetText514() { return "Operation"; }
        public static string GetText515() { return "DeviceId"; }
        public static string GetText516() { return "SerialNumber"; }
        public static string GetText517() { return "BuildRequestXml"; }
        public static string GetText518() { return "BuildRequestXml"; }
        public static string GetText519() { return "Value1"; }
        public static string GetText520() { return "Value2"; }
        public static string GetText521() { return "Value3"; }
        public static string GetText522() { return "Value4"; }
        public static string GetText523() { return "Value5"; }
        public static string GetText524() { return "Value6"; }
        public static string GetText525() { return "BuildRequestXml"; }
        public static string GetText526() { return "BuildRequestXml"; }
        public static string GetText527() { return "Client"; }
        public static string GetText528() { return "OSVersion"; }
        public static string GetText529() { return "ClientVersion"; }
        public static string GetText530() { return "BuildRequestXml"; }
        public static string GetText531() { return "Make"; }
        public static string GetText532() { return "Model"; }
        public static string GetText533() { return "Serial"; }
        public static string GetText534() { return "Firmware"; }
        public static string GetText535() { return "BuildRequestXml"; }
        public static string GetText536() { return "Location"; }
        public static string GetText537() { return "HostName"; }
        public static string GetText538() { return "IPAddress"; }
        public static string GetText539() { return "MACAddress"; }
        public static string GetText540() { return "ProcessorID"; }
        public static string GetText541() { return "OSName"; }
        public static string GetText542() { return "BuildRequestXml"; }
        public static string GetText543() { return "BuildRequestXml"; }
        public static string GetText544() { return "BuildRequestXml"; }
        public static string GetText545() { return "Remarks"; }
        public static string GetText546() { return "Remark"; }
        public static string GetText547() { return "BuildRequestXml"; }
        public static string GetText548() { return "Extra"; }
        public static string GetText549() { return "BuildRequestXml"; }
        public static string GetText550() { return "BuildRequestXml"; }
        public static string GetText551() { return "Diagnostics"; }
        public static string GetText552() { return "BuildRequestXml"; }
        public static string GetText553() { return "DiagnosticLog"; }
        public static string GetText554() { return "BuildRequestXml"; }
        public static string GetText555() { return "BuildRequestXml"; }
        public static string GetText556() { return "KeyAccess"; }
        public static string GetText557() { return "AccessTime"; }
        public static string GetText558() { return "BuildRequestXml"; }
        public static string GetText559() { return "BuildRequestXml"; }
        public static string GetText560() { return "BuildRequestXml failed: "; }
        public static string GetText561() { return "/DeviceResponse/@Operation"; }
        public static string GetText562() { return "/DeviceResponse/@ErrorCode"; }
        public static string GetText563() { return "/DeviceResponse/@ErrorMessage"; }
        public static string GetText564() { return "/DeviceResponse/@DeviceId"; }
        public static string GetText565() { return "/DeviceResponse/@PublicKey"; }
        public static string GetText566() { return "/DeviceResponse/@ExpiryDate"; }
        public static string GetText567() { return "/DeviceResponse/@TimeSync"; }
        public static string GetText568() { return "/DeviceResponse/@ExpiryDate"; }
        public static string GetText569() { return "/DeviceResponse/@CreateDate"; }
        /// <summary>
        /// Log labels for sending and building requests. Many methods here return identical text
        /// and differ only in number.
        /// </summary>
        public static string GetText570() { return "/DeviceResponse/@PublicKey"; }
        public static string GetText571() { return "/DeviceResponse/@IDName"; }
        public static string GetText572() { return "/DeviceResponse/@LockingType"; }
        public static string GetText573() { return "/DeviceResponse/@StagingKey"; }
        public static string GetText574() { return "/DeviceResponse/@IDValue"; }
        public static string GetText575() { return "/DeviceResponse/@TimeOut"; }
        public static string GetText576() { return "/DeviceResponse/@ProKey"; }
        public static string GetText577() { return "/DeviceResponse/@PreProKey"; }
        public static string GetText578() { return "/DeviceResponse/@KeyPolicy"; }
        public static string GetText579() { return "/DeviceResponse/@LockingKey"; }
        public static string GetText580() { return "/DeviceResponse/@CustName"; }
        public static string GetText581() { return "/DeviceResponse/@ResultCode"; }
        public static string GetText582() { return "/DeviceResponse/@CustCode"; }
        public static string GetText583() { return "ParseResponse failed: "; }
        public static string GetText586() { return "Content-Length"; }
    }
}
