using System;
using System.Collections.Generic;
using GNET.Common;

namespace GNET
{
	/// <summary>
	/// Thrown when a received frame breaks its protocol's SizePolicy or does not parse.
	/// </summary>
	public class ProtocolException : Exception
	{
		public ProtocolException(string msg) : base(msg)
		{
		}
	}

	/// <summary>
	/// A message with a type id; on the wire [compact uint type][compact uint size][body], the body
	/// written by marshal (see the top of GNET/Common/Octets.cs). Received frames are decoded through
	/// the prototypes registered by id (ProtocolList.RegisterProtocols).
	/// </summary>
	public abstract class Protocol : ICloneable
	{
		public readonly int type;

		private static readonly Dictionary<int, Protocol> sStubs = new Dictionary<int, Protocol>();

		public Protocol(int type)
		{
			this.type = type;
		}

		public int getProtocolType()
		{
			return type;
		}

		public abstract object Clone();

		public abstract OctetsStream marshal(OctetsStream os);

		public abstract OctetsStream unmarshal(OctetsStream os);

		/// <summary>
		/// Whether a received body of this size is acceptable.
		/// </summary>
		internal virtual bool SizePolicy(int size)
		{
			return true;
		}

		/// <summary>
		/// Opens a client connection to manager.HostName:Port.
		/// </summary>
		public static ActiveIO Client(Manager manager)
		{
			return new ActiveIO(manager);
		}

		/// <summary>
		/// Registers a prototype for decoding; the first one registered for an id is kept.
		/// </summary>
		public static bool Register(Protocol stub)
		{
			lock (sStubs)
			{
				if (sStubs.ContainsKey(stub.type))
				{
					return false;
				}
				sStubs.Add(stub.type, stub);
				return true;
			}
		}

		public static Protocol GetStub(int type)
		{
			Protocol stub = null;
			lock (sStubs)
			{
				sStubs.TryGetValue(type, out stub);
			}
			return stub;
		}

		/// <summary>
		/// Appends this protocol's frame to os.
		/// </summary>
		public OctetsStream Encode(OctetsStream os)
		{
			OctetsStream body = new OctetsStream();
			marshal(body);
			os.compact_uint32((uint)type);
			return os.marshal(body);
		}

		/// <summary>
		/// Decodes the next frame of os from its position. Returns null and leaves the position when
		/// the frame is not complete yet; a frame of an unregistered type is skipped and null is
		/// returned with the position after it (check os.position() to tell the two apart).
		/// </summary>
		public static Protocol Decode(OctetsStream os)
		{
			int start = os.position();
			int ptype;
			int size;
			try
			{
				ptype = (int)os.uncompact_uint32();
				size = (int)os.uncompact_uint32();
			}
			catch (MarshalException)
			{
				os.position(start);
				return null;
			}
			if (size < 0 || os.remain() < size)
			{
				os.position(start);
				return null;
			}

			int end = os.position() + size;
			Protocol stub = GetStub(ptype);
			if (stub == null)
			{
				BelraVex.UELogMan.LogWarning("GNET: unknown protocol " + ptype + " (" + size + " bytes) skipped");
				os.position(end);
				return null;
			}
			if (!stub.SizePolicy(size))
			{
				throw new ProtocolException("protocol " + ptype + " breaks its size policy: " + size);
			}

			OctetsStream body = new OctetsStream();
			body.insert(0, os.buffer, os.position(), size);
			os.position(end);

			Protocol p = (Protocol)stub.Clone();
			try
			{
				p.unmarshal(body);
			}
			catch (MarshalException)
			{
				throw new ProtocolException("protocol " + ptype + " does not parse");
			}
			return p;
		}
	}
}
