/*
 * Builds a fixed window that fetches a serial number over HTTP and lets the user copy it. The
 * constructor reads the port from application settings and builds the shared URL. Read posts a
 * fixed body there, parses the XML reply into a LookupResult, and shows prefix, separator and
 * suffix in the read-only box. Copy puts that box's text on the clipboard. Both actions disable
 * the buttons first, re-enable them afterwards, and report errors in message boxes instead of
 * throwing them.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using App;
using Text;

namespace SerialNumberReader
{
    public partial class SerialNumberReader : Form
    {
        #region Dynamic configs
        /// <summary>
        /// Static and overwritten by each constructor, so every form uses the URL built by the last
        /// one created.
        /// </summary>
        private static string URL;
        private string HTTP_PORT_CONFIG_KEY;
        public static int httpport;
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SerialNumberReader()
        {
            InitializeComponent();
            Text = StringTable.GetFormTitle();
            // The key must be set before LoadHTTPPort reads it, and the port must be loaded before
            // the URL uses it; otherwise the default 0 would end up in the URL.
            HTTP_PORT_CONFIG_KEY = StringTable.GetHttpPortKey();
            LoadHTTPPort();
            URL = StringTable.GetUrlPrefix() + httpport + StringTable.GetUrlSuffix();


        }


        /// <summary>
        /// CopyiButton click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopyiButton_Click(object sender, EventArgs e)
        {
            try
            {
                // CopyiButton catches its own errors, so this catch mainly covers the final
                // SetProcessStatus call, which runs outside that inner try.
                CopyiButton();
            }
            catch
            {
                MessageBox.Show(StringTable.GetOperationErrorText());
            }
        }
        /// <summary>
        /// Read button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRead_Click(object sender, EventArgs e)
        {
            try
            {
                ReadButton();
            }
            catch
            {
                MessageBox.Show(StringTable.GetFetchErrorText());
            }
        }

        private void CopyiButton()
        {
            try
            {
                SetProcessStatus(false);
                // The box is filled only by a successful read, so an empty box means there is
                // nothing to copy.
                if (!string.IsNullOrEmpty(txtIButton.Text))
                {
                    Clipboard.SetText(txtIButton.Text);
                }
                else
                {
                    MessageBox.Show(StringTable.GetNothingToCopyText());
                }

            }
            catch
            {
                MessageBox.Show(StringTable.GetOperationErrorText());
            }
            // Runs after both the normal and the caught-error path, so the buttons are re-enabled
            // either way.
            SetProcessStatus(true);
        }

        /// <summary>
        /// Reads the serial number from the local service.
        /// </summary>
        private void ReadButton()
        {
            try
            {
                SetProcessStatus(false);
                var data = new LookupResult();
                // GetScanner returns null on a failed request and an empty string for an empty
                // reply; both reach the no-response branch.
                var text = GetScanner(URL);
                if (!string.IsNullOrEmpty(text))
                {
                    // A null result means the reply could not be parsed and leads to the generic
                    // fetch error.
                    data = ReadDataXml(StringTable.GetSerialNodeName(), text);
           
                    if (data != null)
                    {
                        // Both parts must be non-empty; a reply with only one falls through to its
                        // error text or the generic error.
                        if (!string.IsNullOrEmpty(data.SerialSuffix) && !string.IsNullOrEmpty(data.SerialPrefix))
                        {
                            txtIButton.Text = data.SerialPrefix + StringTable.GetSerialSeparator() + data.SerialSuffix;
                        }
                        else if (!string.IsNullOrEmpty(data.ErrorMessage))
                        {
                            // Also shows the missing-node text that ReadDataXml sets when the
                            // entry node is absent.
                            MessageBox.Show(data.ErrorMessage);
                        }
                        else
                        {
                            MessageBox.Show(StringTable.GetFetchErrorText());
                        }
                    }
                    else
                    {
                        MessageBox.Show(StringTable.GetFetchErrorText());
                    }
                }
                else
                {
                    MessageBox.Show(StringTable.GetNoResponseText());
                }

            }
            catch
            {
                MessageBox.Show(StringTable.GetFetchErrorText());
            }
            SetProcessStatus(true);
        }

        private string GetScanner(string URL)
        {

            string strParameters = string.Empty;

            try
            {
                var encode = new ASCIIEncoding();
                var postData = StringTable.GetRequestBody().ToString();
                // ASCIIEncoding replaces any non-ASCII character with '?'.
                var data = encode.GetBytes(postData);

                var request = (HttpWebRequest)WebRequest.Create(URL);
                request.KeepAlive = false;
                // Both timeouts are in milliseconds, so 300000 lets the request and each read wait
                // up to five minutes.
                request.Timeout = 300000;
                request.ReadWriteTimeout = 300000;

                //POST SENDING
                request.Method = StringTable.GetHttpMethod();
                request.ContentType = StringTable.GetContentType();
                // The byte count of the encoded body; with ASCII it equals the string length.
                request.ContentLength = data.Length;
                // SEND START
                var sendStream = request.GetRequestStream();
                sendStream.Write(data, 0, data.Length);
                sendStream.Close();
                // SEND END

                //READING RESPONSE
                var responseResult = (HttpWebResponse)request.GetResponse();
                var receiveStream = responseResult.GetResponseStream();
                // Decodes with the system default encoding and ignores any charset in the response
                // headers.
                var readStream = new StreamReader(receiveStream, Encoding.Default);

                strParameters = readStream.ReadToEnd();
                // Releases the connection: an unclosed reply holds one of the host's two
                // connections, and the third read would wait for a free one until it times out.
                responseResult.Close();

            }
            catch
            {
                // Null marks a failed request; ReadButton handles it the same way as an empty
                // reply.
                strParameters = null;
            }

            return strParameters;
        }
        
        private LookupResult ReadDataXml(string entry, string text)
        {
            var data = new LookupResult();

            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    var doc = new XmlDocument();
                    // Without a resolver, the parser does not fetch external DTDs or entities that
                    // the reply references.
                    doc.XmlResolver = null;
                    doc.LoadXml(text);

                    // Child paths are built by appending node names to root path plus entry, so
                    // the joined pieces must form valid XPath.
                    var path = StringTable.GetXmlRootPath() + entry;
    
                    if (doc.SelectSingleNode(path) != null)
                    {
                        // Each child is optional, and a missing one keeps the empty string set by
                        // the constructor.
                        if (doc.SelectSingleNode(path + StringTable.GetXmlErrorNode()) != null)
                        {
                            // TrimEnd removes trailing whitespace only, so leading spaces stay in
                            // the value.
                            data.ErrorMessage = doc.SelectSingleNode(path + StringTable.GetXmlErrorNode()).InnerText.ToString().TrimEnd();
                        }
                        if (doc.SelectSingleNode(path + StringTable.GetXmlSuffixNode()) != null)
                        {
                            data.SerialSuffix = doc.SelectSingleNode(path + StringTable.GetXmlSuffixNode()).InnerText.ToString().TrimEnd();
                        }
                        if (doc.SelectSingleNode(path + StringTable.GetXmlPrefixNode()) != null)
                        {
                            data.SerialPrefix = doc.SelectSingleNode(path + StringTable.GetXmlPrefixNode()).InnerText.ToString().TrimEnd();
                        }

                    }
                    else
                    {
                        // A reply without the entry node returns an error result rather than null,
                        // so ReadButton shows this text.
                        data.ErrorMessage = StringTable.GetMissingNodeText();

                    }
                }

            }
            catch
            {
                // Reached when the text is not well-formed XML or a path is not valid XPath.
                data = null;
            }
            return data;
        }

        private void SetProcessStatus(bool status)
        {
            // Invoke runs the update on the form's UI thread; when called from the click handlers
            // it runs synchronously on that thread.
            Invoke(new MethodInvoker(delegate
            {
                btnCopyiButton.Enabled = status;
                btnRead.Enabled = status;
            }));
        }

        private void LoadHTTPPort()
        {
            try
            {
                // A missing key gives null and a non-numeric value fails to parse; both throw and
                // fall back to 2672.
                httpport = int.Parse(ConfigurationManager.AppSettings[HTTP_PORT_CONFIG_KEY]);
            }
            catch
            {
                httpport = 2672;
            }
        }


        private void txtIButton_TextChanged(object sender, EventArgs e)
        {


        }
    }
}

namespace App
{
    #region Controller packs

    #region Class xml data

    /// <summary>
    /// Holds one parsed reply, and all three fields start empty, so an absent node reads as an
    /// empty string, not null.
    /// </summary>
    internal class LookupResult
    {
        private string errorMessage;
        private string serialSuffix;
        private string serialPrefix;


        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
            }
        }


        public string SerialSuffix
        {
            get
            {
                return serialSuffix;
            }
            set
            {
                serialSuffix = value;
            }
        }


        public string SerialPrefix
        {
            get
            {
                return serialPrefix;
            }
            set
            {
                serialPrefix = value;
            }
        }

        public LookupResult()
        {
            this.SerialSuffix = string.Empty;
            this.SerialPrefix = string.Empty;
            this.ErrorMessage = string.Empty;
        }
    }
    #endregion
    #endregion
}
