using System;
using System.Net.Sockets;
using GNET.Common;

namespace GNET.IO
{
	/// <summary>
	/// One TCP connection of a Manager: its state, its securities and the bytes received but not yet
	/// decoded. PollIO reads it; Manager.Send writes it.
	/// </summary>
	public class Session
	{
		private Manager mManager;
		private Socket mSocket;
		private string mPeerAddress;
		private State mState;
		private Common.Security.Security mISecurity;
		private Common.Security.Security mOSecurity;
		private OctetsStream mInput = new OctetsStream();
		private byte[] mReadBuffer = new byte[8192];
		private object mSendLocker = new object();
		private object mRecvLocker = new object();
		private bool mClosed;

		/// <summary>
		/// Set when the session is closed by this side (Manager.CloseSession), not by the peer or an
		/// error.
		/// </summary>
		public bool isCloseManually;

		public Session(Manager manager, Socket socket, State state)
		{
			mManager = manager;
			mSocket = socket;
			mState = state;
			mPeerAddress = socket.RemoteEndPoint != null ? socket.RemoteEndPoint.ToString() : string.Empty;
			isCloseManually = false;
			mClosed = false;
		}

		public Manager Manager
		{
			get { return mManager; }
		}

		public Socket Socket
		{
			get { return mSocket; }
		}

		public bool IsClosed
		{
			get { return mClosed; }
		}

		public string getPeerAddress()
		{
			return mPeerAddress;
		}

		public State GetCurState()
		{
			return mState;
		}

		public void SetState(State state)
		{
			mState = state;
		}

		public void SetOSecurity(Common.Security.Security security)
		{
			lock (mSendLocker)
			{
				mOSecurity = security;
			}
		}

		public void SetISecurity(Common.Security.Security security)
		{
			lock (mRecvLocker)
			{
				mISecurity = security;
			}
		}

		/// <summary>
		/// Encodes the protocol, applies the outgoing security and writes it; false when the session is
		/// closed or the write fails.
		/// </summary>
		public bool Send(Protocol protocol)
		{
			lock (mSendLocker)
			{
				if (mClosed)
				{
					return false;
				}
				Octets data = protocol.Encode(new OctetsStream());
				if (mOSecurity != null)
				{
					data = mOSecurity.Update(data);
				}
				try
				{
					int sent = 0;
					while (sent < data.size())
					{
						sent += mSocket.Send(data.buffer, sent, data.size() - sent, SocketFlags.None);
					}
				}
				catch (Exception e)
				{
					BelraVex.UELogMan.LogError("Session " + mPeerAddress + " send: " + e.Message);
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Reads what the socket holds and hands each complete protocol to the manager. Returns false
		/// when the peer closed the connection or the data is broken.
		/// </summary>
		public bool OnReadable()
		{
			int n;
			try
			{
				n = mSocket.Receive(mReadBuffer);
			}
			catch (Exception e)
			{
				if (!mClosed)
				{
					BelraVex.UELogMan.LogMsg("Session " + mPeerAddress + " receive: " + e.Message);
				}
				return false;
			}
			if (n <= 0)
			{
				return false;
			}

			lock (mRecvLocker)
			{
				Octets data = new Octets().replace(mReadBuffer, 0, n);
				if (mISecurity != null)
				{
					data = mISecurity.Update(data);
				}
				mInput.insert(mInput.size(), data.buffer, 0, data.size());
			}

			while (!mClosed)
			{
				Protocol p;
				lock (mRecvLocker)
				{
					mInput.position(0);
					try
					{
						p = Protocol.Decode(mInput);
					}
					catch (ProtocolException e)
					{
						BelraVex.UELogMan.LogError("Session " + mPeerAddress + ": " + e.Message);
						return false;
					}
					int used = mInput.position();
					mInput.erase(0, used);
					if (p == null && used == 0)
					{
						break;
					}
				}
				if (p != null)
				{
					mManager.OnRecvProtocol(this, p);
				}
			}
			return true;
		}

		/// <summary>
		/// Closes the socket; true only the first time.
		/// </summary>
		public bool Close()
		{
			lock (mSendLocker)
			{
				if (mClosed)
				{
					return false;
				}
				mClosed = true;
			}
			try
			{
				mSocket.Shutdown(SocketShutdown.Both);
			}
			catch (Exception)
			{
			}
			mSocket.Close();
			return true;
		}
	}
}
