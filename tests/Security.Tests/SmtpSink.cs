using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Security.Tests
{
    /// <summary>A one-message SMTP listener on 127.0.0.1 for the tests: it answers the commands and keeps the DATA.</summary>
    public sealed class SmtpSink : IDisposable
    {
        private readonly TcpListener m_objListener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Task<string> m_objMessage;

        public SmtpSink()
        {
            m_objListener.Start();
            m_objMessage = Task.Run(() => Receive());
        }

        public int Port { get { return ((IPEndPoint)m_objListener.LocalEndpoint).Port; } }

        /// <summary>The message's DATA, or null when none came within the time.</summary>
        public string Message(int p_intSeconds = 20)
        {
            return m_objMessage.Wait(TimeSpan.FromSeconds(p_intSeconds)) ? m_objMessage.Result : null;
        }

        private string Receive()
        {
            using (TcpClient objClient = m_objListener.AcceptTcpClient())
            using (NetworkStream objStream = objClient.GetStream())
            using (StreamReader objReader = new StreamReader(objStream, Encoding.ASCII))
            using (StreamWriter objWriter = new StreamWriter(objStream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
            {
                StringBuilder objData = new StringBuilder();
                objWriter.WriteLine("220 localhost");
                string strLine;
                while ((strLine = objReader.ReadLine()) != null)
                {
                    string strCommand = strLine.ToUpperInvariant();
                    if (strCommand.StartsWith("EHLO") || strCommand.StartsWith("HELO")) objWriter.WriteLine("250 localhost");
                    else if (strCommand.StartsWith("DATA"))
                    {
                        objWriter.WriteLine("354 go on");
                        while ((strLine = objReader.ReadLine()) != null && strLine != ".") objData.AppendLine(strLine);
                        objWriter.WriteLine("250 kept");
                    }
                    else if (strCommand.StartsWith("QUIT")) { objWriter.WriteLine("221 bye"); break; }
                    else objWriter.WriteLine("250 ok");
                }
                return objData.ToString();
            }
        }

        public void Dispose()
        {
            m_objListener.Stop();
        }
    }
}
