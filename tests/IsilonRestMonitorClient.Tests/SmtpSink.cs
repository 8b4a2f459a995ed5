/*
 * Receives mail over SMTP on a loopback port the system picks, keeping each message's DATA text,
 * and lets tests wait for mails by subject and pull out an attachment. The constructor starts the
 * listener and a background thread that serves one connection at a time. The mail list is shared
 * with test threads and is read or written only under its lock. Dispose stops the listener, which
 * makes the pending accept throw and ends the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace IsilonRestMonitorClient.Tests
{
    /// <summary>A small SMTP server on loopback that keeps every mail it receives.</summary>
    public sealed class SmtpSink : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> _mails = new List<string>();

        public SmtpSink()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public string[] Mails
        {
            get { lock (_mails) return _mails.ToArray(); }
        }

        /// <summary>Waits until count mails whose subject contains the text have arrived, and returns them.</summary>
        public string[] WaitFor(string subject, int count, int seconds = 60)
        {
            // Polls every 200 ms; on timeout it returns the mails found so far, possibly fewer
            // than count, so callers check the length.
            var until = DateTime.Now.AddSeconds(seconds);
            string[] found;
            while ((found = Mails.Where(m => Subject(m).Contains(subject)).ToArray()).Length < count && DateTime.Now < until)
                Thread.Sleep(200);
            return found;
        }

        public static string Subject(string mail)
        {
            // Headers end at the first blank line; folded lines (CRLF then space or tab) are
            // joined so a long subject reads as one line. A mail without a blank line makes
            // Substring throw.
            var headers = mail.Substring(0, mail.IndexOf("\r\n\r\n", StringComparison.Ordinal)).Replace("\r\n ", " ").Replace("\r\n\t", " ");
            // In multiline mode $ matches before the \n, so the captured subject keeps the \r,
            // which is trimmed.
            return Regex.Match(headers, "^Subject: (.*)$", RegexOptions.Multiline).Groups[1].Value.TrimEnd('\r');
        }

        /// <summary>The bytes of the mail's (only) base64 attachment.</summary>
        public static byte[] Attachment(string mail)
        {
            // MIME boundary lines start with --, so splitting on CRLF-- yields the parts; First
            // throws if no part is marked as an attachment.
            var part = Regex.Split(mail, "\r\n--").First(p => p.IndexOf("content-disposition: attachment", StringComparison.OrdinalIgnoreCase) >= 0);
            var body = part.Substring(part.IndexOf("\r\n\r\n", StringComparison.Ordinal));
            // The body starts at the blank line and runs to the next boundary; dropping every CRLF
            // joins the base64 lines for decoding.
            return Convert.FromBase64String(body.Replace("\r\n", ""));
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                using (client)
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    writer.WriteLine("220 sink");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Every verb other than DATA and QUIT, including HELO, MAIL and RCPT, just
                        // gets 250.
                        var verb = line.Split(' ')[0].ToUpperInvariant();
                        if (verb == "DATA")
                        {
                            writer.WriteLine("354 go on");
                            var data = new StringBuilder();
                            while ((line = reader.ReadLine()) != null && line != ".")
                                data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                            lock (_mails) _mails.Add(data.ToString());
                            writer.WriteLine("250 kept");
                        }
                        else if (verb == "QUIT")
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                            writer.WriteLine("250 ok");
                    }
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
