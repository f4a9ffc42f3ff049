/*
 * Game server stand-in: one client connection. Its id is the one its snake has in a match
 * (MatchPlayer.userId). It sends the session frame first, then reads request frames on a thread of
 * its own and hands them to the server.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using SkyNet;

namespace GameServer
{
    public class Session
    {
        private readonly Server m_server;
        private readonly TcpClient m_tcp;
        private readonly NetworkStream m_stream;
        private readonly object m_sendLock = new object();

        public readonly ulong sessionId;

        /// <summary>
        /// The player logged in on this connection, or null.
        /// </summary>
        public Player player;

        /// <summary>
        /// The route of the request being handled: server type or group id.
        /// </summary>
        public ulong route;

        public Session(Server server, TcpClient tcp, ulong id)
        {
            m_server = server;
            m_tcp = tcp;
            m_tcp.NoDelay = true;
            m_stream = tcp.GetStream();
            sessionId = id;
        }

        public void Start()
        {
            byte[] serverId = new byte[4];
            BinaryPrimitives.WriteUInt32LittleEndian(serverId, Server.kServerId);
            SendFrame(0, sessionId, serverId);
            new Thread(ReadLoop) { IsBackground = true, Name = "GameServer session " + sessionId }.Start();
        }

        public void Send<T>(T msg, ulong route = 0) where T : Message
        {
            MemoryStream ms = new MemoryStream();
            msg.serialize(new BinaryWriter(ms));
            SendFrame(msg.messageId, route, ms.ToArray());
        }

        public void Close()
        {
            m_tcp.Close();
        }

        private void SendFrame(uint uniqueClassId, ulong route, byte[] payload)
        {
            byte[] frame = new byte[16 + payload.Length];
            BinaryPrimitives.WriteUInt32LittleEndian(new Span<byte>(frame, 0, 4), (uint)payload.Length);
            BinaryPrimitives.WriteUInt32LittleEndian(new Span<byte>(frame, 4, 4), uniqueClassId);
            BinaryPrimitives.WriteUInt64LittleEndian(new Span<byte>(frame, 8, 8), route);
            payload.CopyTo(frame, 16);
            lock (m_sendLock)
            {
                try
                {
                    m_stream.Write(frame, 0, frame.Length);
                }
                catch (Exception)
                {
                    // The read loop sees the closed socket and ends the session.
                }
            }
        }

        private void ReadLoop()
        {
            byte[] header = new byte[16];
            try
            {
                while (ReadFull(header))
                {
                    uint len = BinaryPrimitives.ReadUInt32LittleEndian(new ReadOnlySpan<byte>(header, 0, 4));
                    uint uniqueClassId = BinaryPrimitives.ReadUInt32LittleEndian(new ReadOnlySpan<byte>(header, 4, 4));
                    ulong route = BinaryPrimitives.ReadUInt64LittleEndian(new ReadOnlySpan<byte>(header, 8, 8));
                    byte[] payload = new byte[len];
                    if (!ReadFull(payload))
                    {
                        break;
                    }
                    m_server.Dispatch(this, uniqueClassId, route, payload);
                }
            }
            catch (Exception)
            {
            }
            m_tcp.Close();
            m_server.Closed(this);
        }

        private bool ReadFull(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = m_stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
