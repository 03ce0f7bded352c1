using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PUSSoapApache
{
    public class StateObject
    {
        // Client  socket.
        public Socket workSocket = null;
        // Size of receive buffer.
        public const int BufferSize = 1024;
        // Receive buffer.
        public byte[] buffer = new byte[BufferSize];
        // Received data string.
        public StringBuilder ReceivedText = new StringBuilder();
        // Keeps a multi-byte character that is split between two reads.
        public Decoder decoder = Encoding.UTF8.GetDecoder();
    }

    public class AsynchronousSocketListener
    {
        // Thread signal.
        public static ManualResetEvent allDone = new ManualResetEvent(false);
        private static readonly object msgLock = new object();

        public AsynchronousSocketListener()
        {
        }

        public static void StartListening( IPAddress ip, int port)
        {
            // Establish the local endpoint for the socket.
            IPEndPoint localEndPoint = new IPEndPoint(ip, port);

            // Create a TCP/IP socket.
            Socket listener = new Socket(ip.AddressFamily,
                SocketType.Stream, ProtocolType.Tcp);
            try
            {
                // Bind the socket to the local endpoint and listen for incoming connections.
                listener.Bind(localEndPoint);
                listener.Listen(100);

                while (true)
                {
                    // Set the event to nonsignaled state.
                    allDone.Reset();
                    // Start an asynchronous socket to listen for connections.
                    utt.TrcLogA("DBGE", "Waiting for a connection...");
                    listener.BeginAccept(new AsyncCallback(AcceptCallback), listener);
                    // Wait until a connection is made before continuing.
                    allDone.WaitOne();
                }
            }
            catch (Exception ex)
            {
                utt.TrcLogA("DBGE", "StartListening()-Exception: " + ex.ToString());
            }
        }

        public static void AcceptCallback(IAsyncResult ar)
        {
            // Signal the main thread to continue.
            allDone.Set();

            // Get the socket that handles the client request.
            Socket listener = (Socket)ar.AsyncState;
            Socket handler = listener.EndAccept(ar);

            // Create the state object.
            StateObject state = new StateObject();
            state.workSocket = handler;
            handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0,
                new AsyncCallback(ReadCallback), state);
        }

        public static void ReadCallback(IAsyncResult ar)
        {
            String content = String.Empty;

            // Retrieve the state object and the handler socket
            // from the asynchronous state object.
            StateObject state = (StateObject)ar.AsyncState;
            Socket handler = state.workSocket;

            try
            {
                // Read data from the client socket. 
                int bytesRead = handler.EndReceive(ar);

                if (bytesRead > 0)
                {
                    // There  might be more data, so store the data received so far.
                    char[] chars = new char[state.decoder.GetCharCount(state.buffer, 0, bytesRead)];
                    state.decoder.GetChars(state.buffer, 0, bytesRead, chars, 0);
                    state.ReceivedText.Append(chars);

                    // Check for end-of-file tag. If it is not there, read
                    // more data.
                    content = state.ReceivedText.ToString();
                    if (content.IndexOf("<EOF>") > -1)
                    {
                        // All the data has been read from the 
                        // client. Process it and send the reply back.

                        Send(handler, content.Replace("<EOF>", ""));
                    }
                    else
                    {
                        // Not all data received. Get more.
                        handler.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0,
                        new AsyncCallback(ReadCallback), state);
                    }
                }
                else handler.Close();
            }
            catch (Exception ex)
            {
                utt.TrcLogA("DRCE", "ReadCallback()-Exception: " + ex.ToString());
                handler.Close();
            }
        }
        private static void Send(Socket handler, String data_in)
        {
            // Convert the string data to byte data using UTF-8 encoding.

            utt.TrcLogA("DSND", String.Format("ReadCallback(): Read {0} bytes from socket: Data : {1}", data_in.Length, data_in));
            String data;
            // The message handlers keep their data in static fields, so one message at a time.
            lock (msgLock)
            {
                PUSSoapApache.Fiscalization.Razno.SendOneInMsg(data_in);
                data = AppParams.sRetMsg;
            }

            utt.TrcLogA("DRET", String.Format("Message out: {0}", data));

            byte[] byteData = Encoding.UTF8.GetBytes(data);

            // Begin sending the data to the remote device.
            handler.BeginSend(byteData, 0, byteData.Length, 0,
                new AsyncCallback(SendCallback), handler);
        }

        private static void SendCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object.
                Socket handler = (Socket)ar.AsyncState;

                // Complete sending the data to the remote device.
                int bytesSent = handler.EndSend(ar);

                utt.TrcLogA("DSCB", String.Format("SendCallback(): Sent {0} bytes to client.", bytesSent));

                handler.Shutdown(SocketShutdown.Both);
                handler.Close();
            }
            catch (Exception ex)
            {
                utt.TrcLogA("DSCE", "SendCallback()-Exception: " + ex.ToString());
            }
        }

    }
}
