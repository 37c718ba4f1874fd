/*
 * Test helpers that talk to a local server over raw TCP. Send builds an HTTP/1.1 request by hand,
 * optionally over TLS and optionally in two writes, and reads until the reply's Content-Length is
 * met or the stream ends. The other helpers wait for a condition, start and stop a child process
 * with its output drained, and probe whether a port accepts connections. Unclosed counts
 * half-closed connections on a port from the Linux /proc/net/tcp table.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>Raw HTTP and HTTPS requests, so a test controls every header, and helpers to wait and start programs.</summary>
    static class Net
    {
        /// <summary>split sends the headers and half the body, then the rest 300 ms later.</summary>
        public static string Send(int port, string method, string path, string body = "", string host = "localhost", bool tls = false, bool split = false)
        {
            using (var client = new TcpClient("127.0.0.1", port))
            {
                Stream stream = client.GetStream();
                if (tls)
                {
                    // The validation callback returns true for any server certificate, so a
                    // locally made one is accepted; only TLS 1.2 is offered, and revocation is not
                    // checked.
                    var ssl = new SslStream(stream, false, (a, b, c, d) => true);
                    ssl.AuthenticateAsClient("localhost", null, System.Security.Authentication.SslProtocols.Tls12, false);
                    stream = ssl;
                }
                // Content-Length counts UTF-8 bytes rather than characters, so a body with
                // non-ASCII text still matches what is written.
                string head = method + " " + path + " HTTP/1.1\r\nHost: " + host + ":" + port + "\r\nContent-Type: text/xml\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\n\r\n";
                // With split, the body is cut at half its character count. A 10-character body
                // goes out as the head plus 5 characters, then the other 5 after 300 ms.
                foreach (string part in split ? new[] { head + body.Substring(0, body.Length / 2), body.Substring(body.Length / 2) } : new[] { head + body })
                {
                    byte[] request = Encoding.UTF8.GetBytes(part);
                    stream.Write(request, 0, request.Length);
                    stream.Flush();
                    Thread.Sleep(split ? 300 : 0);
                }
                // Each read may wait up to 20 seconds; a timeout raises IOException, which the
                // catch below turns into returning whatever has arrived.
                stream.ReadTimeout = 20000;
                // The reply ends where its Content-Length says, or where the listener closes.
                var reply = new MemoryStream();
                var buffer = new byte[8192];
                int read;
                try
                {
                    // The completeness check runs before every read, so reading stops as soon as
                    // the body is whole even if the server keeps the connection open; a read of 0
                    // means the server closed.
                    while (!Complete(Encoding.UTF8.GetString(reply.ToArray())) && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        reply.Write(buffer, 0, read);
                }
                catch (IOException) { }
                return Encoding.UTF8.GetString(reply.ToArray());
            }
        }

        private static bool Complete(string response)
        {
            // Group 1 is the Content-Length value and group 2 is everything after the first blank
            // line that follows it. For example, Content-Length: 5 with body "hello" is complete,
            // while "hel" is not. A reply without Content-Length never counts as complete.
            var match = System.Text.RegularExpressions.Regex.Match(response, "\r\nContent-Length: (\\d+)\r\n[\\s\\S]*?\r?\n\r?\n([\\s\\S]*)$");
            return match.Success && Encoding.UTF8.GetByteCount(match.Groups[2].Value) >= int.Parse(match.Groups[1].Value);
        }

        public static string Body(string response)
        {
            // Returns everything after the first blank line, trimmed, or an empty string if the
            // headers never end.
            int split = response.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            return split < 0 ? "" : response.Substring(split + 4).Trim();
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            // Polls every 250 ms until the deadline, then checks once more so a condition met at
            // the last moment still counts.
            for (var watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < seconds; Thread.Sleep(250))
                if (Holds(condition)) return true;
            return Holds(condition);
        }

        /// <summary>A condition that throws (no store file yet, one half written, no such device yet) does not hold yet.</summary>
        private static bool Holds(Func<bool> condition)
        {
            try { return condition(); }
            catch (Exception) { return false; }
        }

        public static Process Start(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            var process = Process.Start(info);
            // Reading both redirected streams asynchronously keeps their pipes drained; the
            // handlers throw the text away.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        public static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>Connections on this local port that the peer has closed and this side has not (CLOSE_WAIT).</summary>
        public static int Unclosed(int port)
        {
            int count = 0;
            foreach (string line in File.ReadAllLines("/proc/net/tcp"))
            {
                string[] fields = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Column 1 is the local address as hex IP:port and column 3 is the state, where 08
                // is CLOSE_WAIT. Port 8080 appears as ":1F90". The header line's second field is
                // "local_address", so it never matches.
                if (fields[1].EndsWith(":" + port.ToString("X4")) && fields[3] == "08") count++;
            }
            return count;
        }

        public static void Stop(Process process)
        {
            // Does nothing for a null or already exited process, and waits at most 5 seconds after
            // Kill.
            if (process != null && !process.HasExited) { process.Kill(); process.WaitForExit(5000); }
        }
    }
}
