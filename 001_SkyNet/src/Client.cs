/*
 * Wraps a native networking client so managed code can connect, send serialized messages and
 * receive typed callbacks. The constructor pins a ClientCallback behind a GCHandle and passes its
 * IntPtr, with two static dispatch delegates, to the native library. Native code calls those
 * static methods, which turn the IntPtr back into the ClientCallback. That object then either
 * turns socket-event bytes into a string for subscribers, or builds the registered Message type
 * for a protocol id, deserializes it and invokes the typed handler chain. Outgoing messages are
 * serialized into a byte array that is pinned for the native send call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

using AOT;

namespace SkyNet {

    public class Client : IDisposable
    {
        /// <summary>
        /// Untyped form kept in ProtocolCallbackInfo.callback: the first argument is the
        /// deserialized message, the second is the typed user delegate stored in obj.
        /// </summary>
        private delegate void DelegateProtocolCallback(object p, object p2);
        /// <summary>
        /// Signatures native code calls back with; obj is always the GCHandle IntPtr given at
        /// creation, and info or buffer is valid for len bytes.
        /// </summary>
        private unsafe delegate void DispatchSocketEventCallback(IntPtr obj, int e, byte* info, uint len);
        private unsafe delegate void DispatchProtocolCallback(IntPtr obj, uint uniqueClassId, byte* buffer, uint len);

        public delegate void DelegateProtocolCallback<T>(T p);
        public delegate void DelegateSocketEvent(Event e, string info);

        // The numbers are those the native library reports; the callers' names for one event are aliases.
        public enum Event
        {
            CONNECT_SUCCESS = 0, ConnectSuccess = 0,
            CONNECT_FAIL = 1, ConnectFaile = 1, Connect_Error = 1, event_net_disconnect = 1,
            SOCKET_CLOSE = 2, SessionClosed = 2, event_net_timeout = 2,
            TIMEOUT = 3,
            HandleProtocolError = 4
        };

        [DllImport("SkyNet")]
        static extern ulong SkyNet_CreateClient(IntPtr obj, string host, uint port, uint timeout, DispatchProtocolCallback callback1, DispatchSocketEventCallback callback2);
        [DllImport("SkyNet")]
        static extern void SkyNet_DestoryClient(ulong clientHandle);
        [DllImport("SkyNet")]
        static extern void SkyNet_AddRawdataProtocol(ulong clientHandle, uint uniqueClassId);
        [DllImport("SkyNet")]
        static extern ulong SkyNet_SessionId(ulong clientHandle);
        [DllImport("SkyNet")]
        static extern void SkyNet_Connect(ulong clientHandle);
        [DllImport("SkyNet")]
        static extern void SkyNet_Close(ulong clientHandle);
        [DllImport("SkyNet")]
        static extern void SkyNet_Update(ulong clientHandle);
        [DllImport("SkyNet")]
        static extern unsafe void SkyNet_SendGroupMessage(ulong clientHandle, uint uniqueClassId, ulong groupId, byte* buffer, uint len);
        [DllImport("SkyNet")]
        static extern unsafe void SkyNet_SendServerMessage(ulong clientHandle, uint uniqueClassId, uint serverType, byte* buffer, uint len);
        [DllImport("SkyNet")]
        static extern uint SkyNet_ServerId(ulong clientHandle);

        public unsafe Client(string host, uint port, uint timeout)
        {
            // Field initializers have already created m_clientCallback. The handle must exist
            // before the native client, because its IntPtr is the context handed back to both
            // dispatchers and it keeps the callback object reachable while native code holds only
            // that pointer.
            m_gcHandle = GCHandle.Alloc(m_clientCallback);
            m_clientHandle = SkyNet_CreateClient((IntPtr)m_gcHandle, host, port, timeout, s_protocolCallback, s_socketEventCallback);
        }

        // Native code keeps these for the client's whole life, so they must stay alive.
        private static readonly unsafe DispatchProtocolCallback s_protocolCallback = s_dispatchProtocol;
        private static readonly unsafe DispatchSocketEventCallback s_socketEventCallback = s_dispatchSocketEvent;

        public ulong sessionId
        {
            get
            {
                // After Dispose the handle is zero, so this returns 0 instead of calling native
                // code with a destroyed client.
                if (m_clientHandle != 0)
                {
                    return SkyNet_SessionId(m_clientHandle);
                }
                return 0;
            }
        }

        private void onProtocolCallback<T>(object message, object callback)
        {
            // Casts the stored delegate back to its typed form; when several handlers were
            // combined in obj, each runs in the order it was added.
            DelegateProtocolCallback<T> c = callback as DelegateProtocolCallback<T>;
            c((T)message);
        }

	    public void Dispose()
        {
            Dispose(true);
	        GC.SuppressFinalize(this);
	    }
	
	    protected virtual void Dispose(bool disposing)
        {    
            // Both steps are guarded so repeated calls do nothing: the handle is zeroed after
            // destroy, and IsAllocated turns false after Free. The cleanup is the same whether it
            // is reached from Dispose or from the finalizer.
            if (m_clientHandle != 0)
            {
                SkyNet_DestoryClient(m_clientHandle);
                m_clientHandle = 0;
            }
            if (m_gcHandle.IsAllocated)
            {
                m_gcHandle.Free();
            }
	    }

	    ~Client()
	    {
            Dispose(false);
	    }

        public void addSocketEvent(DelegateSocketEvent callback)
        {
            // Subscribers are reached only through ClientCallback.dispatchSocketEvent, which skips
            // decoding when none are attached.
            m_clientCallback.delegateSocketEvents += callback;
        }

        public void removeSocketEvent(DelegateSocketEvent callback)
        {
            m_clientCallback.delegateSocketEvents -= callback;
        }

        public void addProtocol<P>(DelegateProtocolCallback<P> callback)
        {
            Type t = typeof(P);
            // P must expose a public static uint property named uniqueClassId. If it is missing, p
            // is null and GetValue throws; if its type differs, the unboxing cast throws.
            PropertyInfo p = t.GetProperty("uniqueClassId", BindingFlags.Public | BindingFlags.Static);
            uint uniqueClassId = (uint)p.GetValue(null, null);
            // The first registration for an id records the message type and asks native code to
            // deliver raw data for that id. Later registrations for the same id only chain
            // delegates, and the stored type stays the one from the first registration.
            if (!m_clientCallback.delegateProtocolCallbacks.ContainsKey(uniqueClassId))
            {
                ClientCallback.ProtocolCallbackInfo ns = new ClientCallback.ProtocolCallbackInfo();
                ns.type = t;
                ns.callback = onProtocolCallback<P>;
                ns.obj = callback;
                m_clientCallback.delegateProtocolCallbacks.Add(uniqueClassId, ns);
                SkyNet_AddRawdataProtocol(m_clientHandle, uniqueClassId);
            }
            else
            {
                ClientCallback.ProtocolCallbackInfo ns = m_clientCallback.delegateProtocolCallbacks[uniqueClassId];
                DelegateProtocolCallback<P> temp = ns.obj as DelegateProtocolCallback<P>;
                // Delegates are immutable, so += makes a new combined delegate, which must be
                // written back. ns is a class instance, so assigning ns.obj updates the dictionary
                // entry in place.
                temp += callback;
                ns.obj = temp;
            }
        }

        public void connect()
        {
            SkyNet_Connect(m_clientHandle);
        }

        public void close()
        {
            SkyNet_Close(m_clientHandle);
        }

        public void update()
        {
            SkyNet_Update(m_clientHandle);
        }

        public uint serverId()
        {
            return SkyNet_ServerId(m_clientHandle);
        }

        public unsafe void sendServerMessage<T>(T msg, uint serverType = 0) where T : Message
        {
            byte[] buffer = serializeMessage(msg);
            // fixed pins the array so the garbage collector cannot move it during the native call,
            // and the pointer is valid only inside this block.
            fixed (byte* p = buffer)
            {
                // messageId comes from the message's virtual property and serverType is passed
                // through unchanged; its default is 0.
                SkyNet_SendServerMessage(m_clientHandle, msg.messageId, serverType, p, (uint)buffer.Length);
            }
        }

        public unsafe void sendGroupMessage<T>(T msg, ulong groupId) where T : Message
        {
            byte[] buffer = serializeMessage(msg);
            fixed (byte* p = buffer)
            {
                SkyNet_SendGroupMessage(m_clientHandle, msg.messageId, groupId, p, (uint)buffer.Length);
            }
        }

        private static byte[] serializeMessage(Message msg)
        {
            MemoryStream ms = new MemoryStream();
            msg.serialize(new BinaryWriter(ms));
            // ToArray copies only the bytes written, not the stream's spare capacity.
            return ms.ToArray();
        }

        /// <summary>
        /// Static so native code can hold a plain function pointer; the attribute marks it for AOT
        /// reverse calls. Exceptions are logged here rather than unwinding into the native caller.
        /// </summary>
        [MonoPInvokeCallback(typeof(DispatchSocketEventCallback))]
        private static unsafe void s_dispatchSocketEvent(IntPtr obj, int e, byte* info, uint len)
        {
            try
            {
                ((ClientCallback)((GCHandle)obj).Target).dispatchSocketEvent(e, info, len);
            }
            catch (Exception e1)
            {
                Debug.LogException(e1);
            }
        }

        [MonoPInvokeCallback(typeof(DispatchProtocolCallback))]
        private static unsafe void s_dispatchProtocol(IntPtr obj, uint uniqueClassId, byte* buffer, uint len)
        {
            try
            {
                ((ClientCallback)((GCHandle)obj).Target).dispatchProtocol(uniqueClassId, buffer, len);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        class ClientCallback
        {
            public ClientCallback()
            {

            }

            public class ProtocolCallbackInfo
            {
                public Type type;
                public DelegateProtocolCallback callback;
                public object obj;
            }

            public Dictionary<uint, ProtocolCallbackInfo> delegateProtocolCallbacks = new Dictionary<uint, ProtocolCallbackInfo>();
            public event DelegateSocketEvent delegateSocketEvents;
            public unsafe void dispatchSocketEvent(int e, byte* info, uint len)
            {
                if (delegateSocketEvents != null)
                {
                    // Copies len bytes out of native memory, converts them from Encoding.Default
                    // to UTF-8, then decodes them as UTF-8. With len 0 the string is empty.
                    byte[] bytes = new byte[len];
                    Marshal.Copy((IntPtr)info, bytes, 0, (int)len);
                    byte[] outBytes = Encoding.Convert(Encoding.Default, Encoding.UTF8, bytes);
                    delegateSocketEvents((Event)e, Encoding.UTF8.GetString(outBytes));
                }
            }

            public unsafe void dispatchProtocol(uint uniqueClassId, byte* buffer, uint len)
            {
                // Ids with no registered handler are dropped silently.
                if (delegateProtocolCallbacks.ContainsKey(uniqueClassId))
                {
                    ProtocolCallbackInfo callbackInfo = delegateProtocolCallbacks[uniqueClassId];
                    // Each delivery builds a fresh instance through the parameterless constructor.
                    // With len 0, deserialization is skipped and the handler receives that default
                    // instance.
                    Message m = Activator.CreateInstance(callbackInfo.type) as Message;
                    if (len > 0)
                    {
                        // Reads straight from the native buffer without copying, so the message
                        // must be fully deserialized before this call returns.
                        using (UnmanagedMemoryStream uum = new UnmanagedMemoryStream(buffer, len))
                        {
                            BinaryReader br = new BinaryReader(uum);
                            m.deserialize(br);
                        }
                    }
                    callbackInfo.callback(m, callbackInfo.obj);
                }
            }
        }

        private const string SkyNetDll = "SkyNet";
        /// <summary>
        /// Zero means there is no live native client; Dispose resets it to zero.
        /// </summary>
        private ulong m_clientHandle = 0;
	    private GCHandle m_gcHandle;
	    private ClientCallback m_clientCallback = new ClientCallback();
    }
}
