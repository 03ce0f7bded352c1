/*
 * Runs a blocking TCP server that serves one client at a time. It accepts a connection and reads
 * until the peer closes or the accumulated text contains "<EOF>". It then sends that whole text
 * back unchanged, marker included, and closes the connection. Bytes are converted with
 * Encoding.Default in both directions.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace FUSSoapApache
{
    public class synsocketserver
    {

        /// <summary>
        /// Static, so all instances share it; it holds the text read from the current connection
        /// and keeps it until the next accept resets it.
        /// </summary>
        public static string data = null;

        public void StartListening(IPAddress ip, int port)
        {
            //В буфере будем хранить то, что отправит клиент
            byte[] buffer = new byte[1024];
            
            string datain = string.Empty;

            // устанавливаем локальную точку для сокета

            IPHostEntry ipHost = Dns.GetHostEntry(Dns.GetHostName());
            IPEndPoint ipEndPoint = new IPEndPoint(ip, port);

            //создаем сокет Tcp/Ip
            Socket sListener = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                //Назначем сокет локальной конечной точке и слушаем входящие сокеты
                
                sListener.Bind(ipEndPoint);
                // Up to 10 pending connections can queue while one client is being served, because
                // the loop handles them one after another.
                sListener.Listen(10);

                AppHelpers.TrcLogA("DBEG", "Waiting for a connection...");

                while (true)
                {
                    //Начинаем слушать соединения
                    Socket listener = sListener.Accept();

                    data = string.Empty;
                    // A SocketException ends only this connection, and the outer loop goes on
                    // accepting. Any other exception passes to the outer catch and stops the
                    // server, after both finally blocks close the sockets.
                    try
                    {
                        while (true)
                        {
                            //Program is suspended while waiting for incoming data
                            int numByte = listener.Receive(buffer);
                            // A zero-byte read means the client has shut down its sending side, so
                            // whatever has arrived so far is echoed.
                            if (numByte == 0) break;
                            datain = Encoding.Default.GetString(buffer, 0, numByte);
                            data += datain;

                            AppHelpers.TrcLogA("DREC", datain);
                            // The marker is searched for in the whole accumulated text, so it is
                            // found even when it is split across two reads.
                            if (data.IndexOf("<EOF>") > -1) break;
                        }

                        AppHelpers.TrcLogA("DECH", data);

                        SendDataToClent(listener, data);
                        listener.Shutdown(SocketShutdown.Both);
                    }
                    catch (SocketException ex) { AppHelpers.TrcLogA("DERR", ex.ToString()); }
                    finally { listener.Close(); }
                }
            }
            catch (Exception ex) { AppHelpers.TrcLogA("DERR", ex.ToString()); }
            finally { sListener.Close(); }
        }
        public static void SendDataToClent(Socket handler, string data)
        {
            byte[] msg = Encoding.Default.GetBytes(data);
            handler.Send(msg);
        }
    }
}
