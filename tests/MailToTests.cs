/*
 * Runs the mail helper's entry point in-process with the same encrypted argument the UI and
 * service build, capturing what it prints to the console. Delivery is checked against a Python
 * smtpd DebuggingServer child process listening on a free loopback port. The tests cover three
 * cases: two recipients separated by "; " give two messages, a port with no server gives no
 * success text, and an empty body sends nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Encryption;
using MailService;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>MailTo.exe run through its own entry point with the argument the UI and the service build.</summary>
    public class MailToTests
    {
        internal static int FreePort()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped so that the sink or
            // the failure test can use that number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // The password as SMSSettingForm.EnCode writes it (DES, the same key and IV as MailTo's DecryptText).
        static string DesEncrypt(string text)
        {
            byte[] key = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
            byte[] input = Encoding.UTF8.GetBytes(text);
            var t = new DESCryptoServiceProvider().CreateEncryptor(key, new byte[8]);
            // TransformFinalBlock pads the input, and the Base64 text is the form
            // MailSettings.Password carries.
            return Convert.ToBase64String(t.TransformFinalBlock(input, 0, input.Length));
        }

        static string Argument(int port, string to, string body)
        {
            // EnableSsl stays false because the debugging server speaks plain SMTP.
            var settings = new MailSettings
            {
                FormUserName = "UPS Monitor", FormAddress = "ups@example.com",
                MailToUserName = "Admin", MailToAddress = to, MailTitle = "Power failure",
                StmpServer = "127.0.0.1", StmpPort = port, Account = "ups@example.com",
                Password = DesEncrypt("secret"), Text = body, EnableSsl = false
            };
            return AES.Encrypt(JsonConvert.SerializeObject(settings), AES.EncryptionKey.EmailandSMS);
        }

        static string RunMailTo(string argument)
        {
            var output = new StringWriter();
            TextWriter old = Console.Out;
            // Console output is redirected to capture the entry point's printed status; finally
            // restores it even if Main throws.
            Console.SetOut(output);
            // Main's string[] is wrapped in an object[] because Invoke takes one object per
            // parameter.
            try { typeof(MailSettings).Assembly.EntryPoint.Invoke(null, new object[] { new[] { argument } }); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        /// <summary>Python's smtpd DebuggingServer on a loopback port; Output holds what it printed.</summary>
        internal sealed class SmtpSink : IDisposable
        {
            readonly Process process;
            readonly StringBuilder output = new StringBuilder();
            public readonly int Port = FreePort();

            public SmtpSink()
            {
                // -u makes Python unbuffered, so each printed line reaches OutputDataReceived
                // promptly.
                process = Process.Start(new ProcessStartInfo("python3", "-u -W ignore -m smtpd -n -c DebuggingServer 127.0.0.1:" + Port)
                { UseShellExecute = false, RedirectStandardOutput = true });
                // The event fires on another thread, so every access to the buffer takes the same
                // lock.
                process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.BeginOutputReadLine();
                // Polls up to 100 times, 100 ms apart (about 10 seconds), until a connection
                // succeeds.
                for (int i = 0; i < 100; i++)
                {
                    try { using (new TcpClient("127.0.0.1", Port)) return; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
            }

            public string WaitFor(int messages)
            {
                // The server prints "END MESSAGE" after each mail; waiting stops at the wanted
                // count or after about 10 seconds.
                for (int i = 0; i < 100 && Count(Output, "END MESSAGE") < messages; i++) Thread.Sleep(100);
                return Output;
            }

            public string Output { get { lock (output) return output.ToString(); } }

            public void Dispose() { process.Kill(); process.WaitForExit(); }
        }

        internal static int Count(string text, string part)
        {
            int n = 0;
            // Searching again from i + 1 counts overlapping matches: "aa" occurs twice in "aaa".
            for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) n++;
            return n;
        }

        [Fact]
        public void SendsOneMailPerRecipientAndPrintsSuccess()
        {
            using (var sink = new SmtpSink())
            {
                string printed = RunMailTo(Argument(sink.Port, "a@example.com; b@example.com", "<b>Mains failed</b>"));
                string received = sink.WaitFor(2);

                Assert.Contains("MailMSG:OK", printed);
                Assert.Equal(2, Count(received, "END MESSAGE"));
                Assert.Contains("a@example.com", received);
                Assert.Contains("b@example.com", received);
                Assert.Equal(2, Count(received, "Subject: Power failure"));
                Assert.Equal(2, Count(received, "From: \"UPS Monitor\" <ups@example.com>"));
                // The body is checked in its Base64 form of the UTF-8 bytes, once per message.
                Assert.Equal(2, Count(received, Convert.ToBase64String(Encoding.UTF8.GetBytes("<b>Mains failed</b>"))));
            }
        }

        [Fact]
        public void PrintsFailureWhenNoServerAnswers()
        {
            // No server is started on this port, so the connection is refused.
            string printed = RunMailTo(Argument(FreePort(), "a@example.com", "<b>Mains failed</b>"));

            Assert.DoesNotContain("MailMSG:OK", printed);
            Assert.NotEqual("", printed.Trim());
        }

        [Fact]
        public void EmptyBodySendsNothing()
        {
            using (var sink = new SmtpSink())
            {
                RunMailTo(Argument(sink.Port, "a@example.com", ""));
                // No message is expected, so a fixed wait stands in for WaitFor; "MESSAGE FOLLOWS"
                // marks the start of each received mail.
                Thread.Sleep(1000);
                Assert.Equal(0, Count(sink.Output, "MESSAGE FOLLOWS"));
            }
        }
    }
}
