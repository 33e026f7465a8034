/*
 * Serves WebSocket connections on the loopback address. StartListen binds the port from the Port
 * app setting and accepts connections on a background thread, giving each connection its own
 * instance and its own background receive thread. Each instance finishes the HTTP upgrade
 * handshake, then reads frames one at a time. It answers close and ping frames itself and passes
 * each text frame to ActiveXServer.BindEvent, split into MessageType and Message. Replies go back
 * on the same connection through SendMessage, which forms call from the UI thread while the
 * receive thread may be sending control frames.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ActiveXClient
{
    /// <summary>
    /// 本机WebSocket服务（RFC 6455）：每个连接一个实例，收到的消息交给ActiveXServer处理，回复发回该连接
    /// </summary>
    public class WebSocket
    {
        private readonly ActiveXServer server;
        /// <summary>
        /// 消息类型（消息的前4个字符）
        /// </summary>
        public string MessageType { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 客户端连接
        /// </summary>
        public Socket SendSocket { get; set; }

        public WebSocket(ActiveXServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// 在127.0.0.1的Port端口开始监听
        /// </summary>
        public void StartListen()
        {
            try
            {
                // A non-numeric setting throws here; the catch below logs it, and nothing listens.
                int port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
                Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                listener.Bind(new IPEndPoint(IPAddress.Loopback, port));
                listener.Listen(10);
                server.Log("开始监听端口：" + port);
                new Thread(() =>
                {
                    while (true)
                    {
                        // Every accepted socket gets a new instance sharing one server, so
                        // MessageType and Message belong to that connection only.
                        WebSocket client = new WebSocket(server) { SendSocket = listener.Accept() };
                        new Thread(client.Receive) { IsBackground = true }.Start();
                    }
                }) { IsBackground = true }.Start();
            }
            catch (Exception ex)
            {
                server.Log("监听失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 握手后逐帧接收，直到连接关闭
        /// </summary>
        private void Receive()
        {
            try
            {
                server.Log("客户端连接：" + SendSocket.RemoteEndPoint);
                Handshake();
                while (true)
                {
                    byte[] head = Read(2);
                    int opcode = head[0] & 0x0F;
                    // The low seven bits give the length. A value of 126 means a 16-bit big-endian
                    // length follows, and 127 means a 64-bit one; for example, a 300-byte payload
                    // arrives as 126 followed by 0x01 0x2C, giving (1 << 8) | 44 = 300.
                    long length = head[1] & 0x7F;
                    if (length == 126)
                    {
                        byte[] extended = Read(2);
                        length = (extended[0] << 8) | extended[1];
                    }
                    else if (length == 127)
                        length = IPAddress.NetworkToHostOrder(BitConverter.ToInt64(Read(8), 0));
                    // The mask is read only when bit 7 of byte 1 is set; payload byte i is XORed
                    // with mask byte i mod 4.
                    byte[] mask = (head[1] & 0x80) != 0 ? Read(4) : new byte[4];
                    byte[] payload = Read((int)length);
                    for (int i = 0; i < payload.Length; i++)
                        payload[i] ^= mask[i % 4];
                    // A close frame is echoed with its payload, and the loop ends, so the socket
                    // is closed below.
                    if (opcode == 8)
                    {
                        Send(8, payload);
                        break;
                    }
                    // A ping is answered with a pong (opcode 10) carrying the same payload; frames
                    // with other opcodes are read and dropped.
                    if (opcode == 9)
                        Send(10, payload);
                    if (opcode == 1)
                    {
                        string text = Encoding.UTF8.GetString(payload);
                        // The first four characters are the type and the rest is the content; for
                        // "0001<Msg>…", MessageType is "0001" and Message begins at "<Msg>".
                        MessageType = text.Substring(0, Math.Min(4, text.Length));
                        Message = text.Substring(MessageType.Length);
                        // BindEvent runs on this receive thread, and the next frame is not read
                        // until it returns.
                        server.BindEvent(this);
                    }
                }
            }
            catch (Exception ex)
            {
                server.Log("连接异常：" + ex.Message);
            }
            SendSocket.Close();
            server.Log("连接关闭");
        }

        private void Handshake()
        {
            StringBuilder request = new StringBuilder();
            // Reads the upgrade request one byte at a time up to the blank line, so no frame bytes
            // after it are consumed.
            while (!request.ToString().EndsWith("\r\n\r\n"))
                request.Append((char)Read(1)[0]);
            string key = Regex.Match(request.ToString(), @"Sec-WebSocket-Key:\s*(\S+)", RegexOptions.IgnoreCase).Groups[1].Value;
            // The accept value is the base64 of SHA-1 over the client key joined to the fixed GUID
            // of the WebSocket handshake.
            string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            SendSocket.Send(Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n"));
        }

        private byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            // Loops because Receive may return fewer bytes than asked for. A return of 0 means the
            // peer has closed; it is raised as ConnectionReset so that Receive's catch ends the
            // connection.
            for (int read = 0; read < count;)
            {
                int n = SendSocket.Receive(buffer, read, count - read, SocketFlags.None);
                if (n == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                read += n;
            }
            return buffer;
        }

        /// <summary>
        /// 向该连接发送一条文本消息
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(string message)
        {
            Send(1, Encoding.UTF8.GetBytes(message));
        }

        private void Send(int opcode, byte[] payload)
        {
            byte[] head;
            // The header size follows the payload length: under 126 bytes fits in byte 1, up to
            // 65535 uses 126 plus two big-endian bytes, and anything larger uses 127 plus eight.
            // For example, a 70000-byte signature reply gets a 10-byte header.
            if (payload.Length < 126)
                head = new byte[] { (byte)(0x80 | opcode), (byte)payload.Length };
            else if (payload.Length <= ushort.MaxValue)
                head = new byte[] { (byte)(0x80 | opcode), 126, (byte)(payload.Length >> 8), (byte)payload.Length };
            else
            {
                head = new byte[10];
                head[0] = (byte)(0x80 | opcode);
                head[1] = 127;
                BitConverter.GetBytes(IPAddress.HostToNetworkOrder((long)payload.Length)).CopyTo(head, 2);
            }
            // The lock keeps the header and payload of one frame together when two threads send at
            // once.
            lock (this)
            {
                SendSocket.Send(head);
                SendSocket.Send(payload);
            }
        }
    }
}
