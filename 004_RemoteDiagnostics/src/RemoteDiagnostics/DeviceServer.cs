using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FensaZoService;
using JalleVia;

namespace RemoteDiagnostics
{
    /// <summary>
    /// The device server on 127.0.0.1 at the service's communication port, which RequestServer's
    /// requests reach: it reads one InputParam per connection, checks its token (Device2
    /// excepted), runs the matching scanner call and answers an OutputParam with the same
    /// transaction number and a fresh token. StartListening serves until Stop stops it.
    /// </summary>
    internal class DeviceServer
    {
        private TcpListener listener;
        private readonly BiometricCapture.RDService device = new BiometricCapture.RDService();

        public void StartListening()
        {
            try
            {
                // The listener is bound to loopback, so only processes on this machine can
                // connect.
                listener = new TcpListener(IPAddress.Loopback, SHFensaZoService.communicationport);
                listener.Start();
                // stopthread is read only between accepts; Stop closes the listener, which makes a
                // waiting AcceptSocket throw and ends this loop through the catch.
                while (!SHFensaZoService.stopthread)
                {
                    Socket client = listener.AcceptSocket();
                    // Each connection gets its own thread, and nothing limits how many run at
                    // once.
                    new Thread(() => Serve(client)).Start();
                }
            }
            catch (Exception ex)
            {
                JalleVia.Logger.WriteLog(Constant.Logger_Type_ERROR, Constant.COMMUNICATION_APPLICATION_HEADER, ex.ToString());
            }
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
        }

        private void Serve(Socket client)
        {
            using (client)
            {
                try
                {
                    StringBuilder request = new StringBuilder();
                    byte[] buffer = new byte[client.ReceiveBufferSize];
                    int read;
                    // Reading stops when the text holds XML_END_TAG or the peer closes; each chunk
                    // is decoded as ASCII, so any non-ASCII byte becomes '?'.
                    while (!request.ToString().Contains(Constant.XML_END_TAG) && (read = client.Receive(buffer)) > 0)
                    {
                        request.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    }
                    string requestType = new XMLConstant().CheckRequestType(request.ToString());
                    byte[] reply = Encoding.ASCII.GetBytes(Answer(request.ToString(), requestType).toString(requestType));
                    client.Send(reply);
                }
                catch (Exception ex)
                {
                    JalleVia.Logger.WriteLog(Constant.Logger_Type_ERROR, Constant.COMMUNICATION_APPLICATION_HEADER, ex.ToString());
                }
            }
        }

        private OutputParam Answer(string request, string requestType)
        {
            InputParam input = new InputParam();
            OutputParam output = new OutputParam();
            try
            {
                input.parseString(request);
                // Every request type except Device2 needs a token valid for its txno; a failed
                // check answers INVALID_REQUEST_INPUT without calling the scanner.
                if (input.RequestType != Constant.Request_Type.Device2 && device.ValidateToken(input.tkn, input.txno) != 0)
                {
                    output.ErrorCode = ((int)Constant.ErrorCode.INVALID_REQUEST_INPUT).ToString();
                }
                else if (input.RequestType == Constant.Request_Type.GetDeviceInfo || input.RequestType == Constant.Request_Type.Device2)
                {
                    output = device.NGetDeviceInfo(input);
                }
                else if (input.RequestType == Constant.Request_Type.GetFeatureUIDAIData)
                {
                    // Only the first requested finger position goes to the capture; with none
                    // given, 0 is passed.
                    int finger = input.FingerID != null && input.FingerID.Count > 0 ? (int)input.FingerID[0] : 0;
                    output = device.NCaptureFingerPrint(finger, input);
                    if (output.ErrorCode == ((int)JalleVia.ErrorCode.PB_TRUE).ToString())
                    {
                        // The data is formed only after a capture that returned PB_TRUE.
                        output = device.NFormUIDAIData(input);
                    }
                    // The captured data is cleared whether the capture succeeded or failed, as
                    // long as no call before it has thrown.
                    device.NClearUIDAIData();
                }
                else
                {
                    output.ErrorCode = ((int)JalleVia.ErrorCode.PB_REQUEST_TYPE_INVALID).ToString();
                }
            }
            catch (PBException ex)
            {
                output.ErrorCode = ((int)ex.ErrorCode).ToString();
                output.ErrorMsg = ex.Message;
            }
            // The reply always carries the request's txno, even on error; tkn is set only when
            // FormInternalToken returns 0.
            output.txno = input.txno;
            if (device.FormInternalToken(input.txno) == 0)
            {
                output.tkn = device.GetInternalToken();
            }
            return output;
        }
    }
}
