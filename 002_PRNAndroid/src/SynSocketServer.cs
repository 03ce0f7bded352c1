using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PRNAndroid
{
    /// <summary>
    /// Synchronous listener, a copy of 001's synsocketserver: takes one client after another,
    /// reads its message up to &lt;EOF&gt; and sends it back. The program holds no message handler
    /// of its own, so the message is answered with itself.
    /// </summary>
    public class synsocketserver
    {

        public static string data = null;

        public void StartListening(IPAddress ip, int port)
        {
            byte[] buffer = new byte[1024];

            string datain = string.Empty;

            IPEndPoint ipEndPoint = new IPEndPoint(ip, port);

            Socket sListener = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                sListener.Bind(ipEndPoint);
                sListener.Listen(10);

                while (true)
                {
                    utt.TrcLogA("DBEG", "Waiting for a connection...");
                    Socket listener = sListener.Accept();

                    data = string.Empty;
                    try
                    {
                        while (true)
                        {
                            //Program is suspended while waiting for incoming data
                            int numByte = listener.Receive(buffer);
                            if (numByte == 0) break;
                            datain = Encoding.Default.GetString(buffer, 0, numByte);
                            data += datain;

                            utt.TrcLogA("DREC", datain);
                            if (data.IndexOf("<EOF>") > -1) break;
                        }

                        utt.TrcLogA("DECH", data);

                        SendDataToClent(listener, data);
                        listener.Shutdown(SocketShutdown.Both);
                    }
                    catch (SocketException ex) { utt.TrcLogA("DERR", ex.ToString()); }
                    finally { listener.Close(); }
                }
            }
            catch (Exception ex) { utt.TrcLogA("DERR", ex.ToString()); }
            finally { sListener.Close(); }
        }
        public static void SendDataToClent(Socket handler, string data)
        {
            byte[] msg = Encoding.Default.GetBytes(data);
            handler.Send(msg);
        }
    }
}
