/*
 * Manager subclass shaped like GLinkClient, with its own singleton and callback slot. ConnectTo
 * sets HostName and Port, asks Protocol.Client for a connection and runs PollIO.Init when one
 * comes back. The session hooks only take mLocker, Update, Disconnect and OnRecvProtocol perform
 * no work, and Connect returns false without connecting.
 */
using System;
using GNET.Common;
using GNET.IO;
using BelraVex;

namespace GNET
{
    public class GPingClient : Manager
    {
        public delegate int IOCallback(Session session, int evt);          // 连接事件回调
        private IOCallback mCallback;           // 回调函数
        public GPingClient()
        {

        }
        /// <summary>
        /// Created at type initialization; GetInstance always returns this one object.
        /// </summary>
        private static readonly GPingClient mInstance = new GPingClient();

        private object mLocker = new object();
        public static GPingClient GetInstance()
        {
            return mInstance;
        }

        public void Attach(IOCallback callback)
        {
            mCallback = callback;
        }
        public void Detach()
        {
            mCallback = null;
        }

        protected internal override void OnAddSession(Session session)
        {
            lock (mLocker) { }
        }
        protected internal override void OnDelSession(Session session)
        {
            lock (mLocker) { }
        }
        protected internal override void OnAbortSession(Session session)
        {
            lock (mLocker) { }
        }

        public override string Identification()
        {
            return "GLinkClient";
        }

        public override void Update()
        {
        }

        public void Disconnect() { }

        public bool Connect(string host, ushort port)
        {
            lock (mLocker)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns false, logging any exception message, when Protocol.Client gives null; unlike
        /// GLinkClient it doesn't check the net session's validity.
        /// </summary>
        public bool ConnectTo(string host, ushort port)
        {
            try
            {
                HostName = host;
                Port = port;
                if (Protocol.Client(this) != null)
                {
                    PollIO.Init();
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception e)
            {
                UELogMan.LogMsg(e.Message.ToString());
                return false;
            }

            return true;
        }

        public override void OnRecvProtocol(Session session, Protocol protocol)
        {
            if (protocol == null)
            {
                return;
            }
        }
    }
}
