// Wire format shared by the client and the game server stand-in:
// - A protocol frame is [compact uint type][compact uint body size][body], the body written by the
//   protocol's marshal() in field order.
// - OctetsStream is big-endian. A compact uint is 1 byte below 0x80, 2 bytes (|0x8000) below 0x4000,
//   4 bytes (|0xC0000000) below 0x20000000, else 0xE0 and 4 bytes. Octets and vectors are a compact
//   uint count, then the bytes or items.
// - OctetsStreamLE (game data inside LineData) is little-endian; its Octets and strings are an int32
//   byte count, then the bytes (strings UTF-16LE unless named otherwise); marshal(byte[]) writes the
//   bytes alone.
// - Securities (GNET.Common.Security.Security): ARCFOURSECURITY is ARC4 on the byte stream.
//   COMPRESSARCFOURSECURITY (server out) / DECOMPRESSARCFOURSECURITY (client in): each block of sent
//   bytes is deflated (System.IO.Compression.DeflateStream) and written as [compact uint size][deflate
//   data], then the whole stream goes through ARC4.
// - Handshake as GLinkClient does it: the server sends Challenge(nonce); the client answers
//   Response(account, HMAC-MD5(MD5(account + password), nonce)) (Octets(string) is UTF-8). The server
//   sends KeyExchange(server nonce), then reads with ARC4(HMAC-MD5(response, server nonce)); the
//   client sends KeyExchange(16 random bytes) under that key, and from then on the server writes with
//   COMPRESSARCFOURSECURITY(HMAC-MD5(response, those bytes)). The server sends nothing between its
//   KeyExchange and the client's (the client may ping in between). Ids: UEngine.PtlTypes.
using System;
using System.Text;

namespace GNET.Common
{
	/// <summary>
	/// A growable byte buffer; size() is the used length, buffer may be longer.
	/// </summary>
	public class Octets : ICloneable
	{
		public byte[] buffer;
		protected int count;

		public Octets()
		{
			buffer = new byte[0];
			count = 0;
		}

		public Octets(string str)
		{
			buffer = Encoding.UTF8.GetBytes(str);
			count = buffer.Length;
		}

		public Octets(Octets o)
		{
			buffer = o.getBytes();
			count = buffer.Length;
		}

		public Octets(byte[] bytes)
		{
			buffer = (byte[])bytes.Clone();
			count = buffer.Length;
		}

		/// <summary>
		/// enc is "UNICODE" (UTF-16LE) or "UTF8".
		/// </summary>
		public static Octets wrap(string str, string enc)
		{
			Octets o = new Octets();
			o.buffer = GetEncoding(enc).GetBytes(str);
			o.count = o.buffer.Length;
			return o;
		}

		public static Encoding GetEncoding(string enc)
		{
			string name = enc.ToUpper().Replace("-", "");
			if (name == "UTF8")
			{
				return Encoding.UTF8;
			}
			if (name == "UNICODE" || name == "UTF16" || name == "UTF16LE")
			{
				return Encoding.Unicode;
			}
			return Encoding.GetEncoding(enc);
		}

		public int size()
		{
			return count;
		}

		public byte[] getBytes()
		{
			byte[] bytes = new byte[count];
			Buffer.BlockCopy(buffer, 0, bytes, 0, count);
			return bytes;
		}

		public string getString(string enc)
		{
			return GetEncoding(enc).GetString(buffer, 0, count);
		}

		public override string ToString()
		{
			return getString("UNICODE");
		}

		protected void reserve(int size)
		{
			if (buffer.Length < size)
			{
				byte[] tmp = new byte[Math.Max(size, buffer.Length * 2)];
				Buffer.BlockCopy(buffer, 0, tmp, 0, count);
				buffer = tmp;
			}
		}

		/// <summary>
		/// Sets the used length; new bytes are zero.
		/// </summary>
		public Octets resize(int size)
		{
			reserve(size);
			if (size > count)
			{
				Array.Clear(buffer, count, size - count);
			}
			count = size;
			return this;
		}

		public Octets replace(byte[] bytes)
		{
			return replace(bytes, 0, bytes.Length);
		}

		public Octets replace(byte[] bytes, int offset, int len)
		{
			buffer = new byte[len];
			Buffer.BlockCopy(bytes, offset, buffer, 0, len);
			count = len;
			return this;
		}

		public Octets insert(int pos, byte[] bytes, int offset, int len)
		{
			reserve(count + len);
			Buffer.BlockCopy(buffer, pos, buffer, pos + len, count - pos);
			Buffer.BlockCopy(bytes, offset, buffer, pos, len);
			count += len;
			return this;
		}

		public Octets push_back(byte b)
		{
			reserve(count + 1);
			buffer[count++] = b;
			return this;
		}

		public Octets erase(int from, int to)
		{
			Buffer.BlockCopy(buffer, to, buffer, from, count - to);
			count -= to - from;
			return this;
		}

		public Octets clear()
		{
			count = 0;
			return this;
		}

		/// <summary>
		/// Writes the bytes as hex to the log.
		/// </summary>
		public void dump()
		{
			BelraVex.UELogMan.LogMsg("Octets(" + count + "): " + BitConverter.ToString(buffer, 0, count));
		}

		public virtual object Clone()
		{
			return new Octets(this);
		}
	}
}
