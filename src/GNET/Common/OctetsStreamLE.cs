/*
 * Reads and writes in little-endian order. Numbers are produced with BitConverter and
 * byte-reversed on big-endian machines, so the bytes are little-endian on every host. Writes
 * append at count; reads advance pos and call need first, throwing MarshalException instead of
 * running past count. Octets here carry a plain 4-byte int count rather than the big-endian
 * stream's compact count, so one stream's length-prefixed data can't be read by the other.
 */
using System;

namespace GNET.Common
{
	/// <summary>
	/// Little-endian stream for game-server commands (LineData.command_data) and saved game config;
	/// Octets, byte arrays and strings carry an int32 byte count (see Octets.cs).
	/// </summary>
	public class OctetsStreamLE : Octets
	{
		/// <summary>
		/// The read cursor, separate from the append point that writes use.
		/// </summary>
		protected int pos;

		public OctetsStreamLE()
		{
			pos = 0;
		}

		public OctetsStreamLE(Octets o) : base(o)
		{
			pos = 0;
		}

		public int position()
		{
			return pos;
		}

		public OctetsStreamLE position(int p)
		{
			pos = p;
			return this;
		}

		public bool eos()
		{
			return pos >= count;
		}

		protected void need(int n)
		{
			if (pos + n > count)
			{
				throw new MarshalException();
			}
		}

		protected OctetsStreamLE append(byte[] bytes)
		{
			insert(count, bytes, 0, bytes.Length);
			return this;
		}

		// BitConverter uses the machine's order; the game data is little-endian.
		private OctetsStreamLE appendNumber(byte[] bytes)
		{
			if (!BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			return append(bytes);
		}

		public OctetsStreamLE marshal(byte x)
		{
			push_back(x);
			return this;
		}

		public OctetsStreamLE marshal(sbyte x)
		{
			push_back((byte)x);
			return this;
		}

		public OctetsStreamLE marshal(bool x)
		{
			push_back((byte)(x ? 1 : 0));
			return this;
		}

		public OctetsStreamLE marshal(short x)
		{
			return appendNumber(BitConverter.GetBytes(x));
		}

		public OctetsStreamLE marshal(ushort x)
		{
			return appendNumber(BitConverter.GetBytes(x));
		}

		/// <summary>
		/// For example, 1 becomes 01 00 00 00.
		/// </summary>
		public OctetsStreamLE marshal(int x)
		{
			return appendNumber(BitConverter.GetBytes(x));
		}

		public OctetsStreamLE marshal(uint x)
		{
			return appendNumber(BitConverter.GetBytes(x));
		}

		public OctetsStreamLE marshal(long x)
		{
			return appendNumber(BitConverter.GetBytes(x));
		}

		public OctetsStreamLE marshal(ulong x)
		{
			return appendNumber(BitConverter.GetBytes(x));
		}

		public OctetsStreamLE marshal(float x)
		{
			return appendNumber(BitConverter.GetBytes(x));
		}

		/// <summary>
		/// int32 byte count, then UTF-16LE bytes; null is written as empty.
		/// </summary>
		public OctetsStreamLE marshal(string x)
		{
			byte[] bytes = Octets.wrap(x == null ? string.Empty : x, "UNICODE").buffer;
			marshal(bytes.Length);
			return append(bytes);
		}

		/// <summary>
		/// The bytes alone, no count (callers write their own length before them); null writes nothing.
		/// </summary>
		public OctetsStreamLE marshal(byte[] bytes)
		{
			return bytes == null ? this : append(bytes);
		}

		/// <summary>
		/// The count is a plain int, so a 10-byte Octets takes 14 bytes here.
		/// </summary>
		public OctetsStreamLE marshal(Octets o)
		{
			marshal(o.size());
			insert(count, o.buffer, 0, o.size());
			return this;
		}

		/// <summary>
		/// Copies n bytes and then puts them into machine order, so BitConverter decodes the
		/// little-endian value correctly on any host.
		/// </summary>
		private byte[] read(int n)
		{
			need(n);
			byte[] bytes = new byte[n];
			Buffer.BlockCopy(buffer, pos, bytes, 0, n);
			pos += n;
			if (!BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			return bytes;
		}

		public byte unmarshal_byte()
		{
			need(1);
			return buffer[pos++];
		}

		public sbyte unmarshal_sbyte()
		{
			return (sbyte)unmarshal_byte();
		}

		public bool unmarshal_boolean()
		{
			return unmarshal_byte() != 0;
		}

		public short unmarshal_short()
		{
			return BitConverter.ToInt16(read(2), 0);
		}

		public ushort unmarshal_ushort()
		{
			return BitConverter.ToUInt16(read(2), 0);
		}

		public int unmarshal_int()
		{
			return BitConverter.ToInt32(read(4), 0);
		}

		public uint unmarshal_uint()
		{
			return BitConverter.ToUInt32(read(4), 0);
		}

		public long unmarshal_long()
		{
			return BitConverter.ToInt64(read(8), 0);
		}

		public ulong unmarshal_ulong()
		{
			return BitConverter.ToUInt64(read(8), 0);
		}

		public float unmarshal_float()
		{
			return BitConverter.ToSingle(read(4), 0);
		}

		/// <summary>
		/// int32 byte count, then the bytes.
		/// </summary>
		public byte[] unmarshal_bytes()
		{
			int len = unmarshal_int();
			// Rejected up front, so a bad count surfaces as a MarshalException instead of failing
			// the array allocation.
			if (len < 0)
			{
				throw new MarshalException();
			}
			need(len);
			byte[] bytes = new byte[len];
			Buffer.BlockCopy(buffer, pos, bytes, 0, len);
			pos += len;
			return bytes;
		}

		public Octets unmarshal_Octets()
		{
			return new Octets(unmarshal_bytes());
		}

		public string unmarshal_String(string enc)
		{
			// To read back what marshal(string) wrote, pass the same encoding name it uses.
			return Octets.GetEncoding(enc).GetString(unmarshal_bytes());
		}

		public override object Clone()
		{
			// The copy resumes reading at the same position.
			OctetsStreamLE os = new OctetsStreamLE(this);
			os.pos = pos;
			return os;
		}
	}
}
