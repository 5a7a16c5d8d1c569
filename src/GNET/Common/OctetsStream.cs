/*
 * Reads and writes big-endian protocol bodies. Writes always append at count, while reads advance
 * a separate cursor, pos, from the start, so one instance can be filled and then read back from
 * zero. Every read calls need first and throws MarshalException rather than running past count.
 * Records that implement MarshalData plug in through the marshal and unmarshal overloads, which
 * hand the stream to the record.
 */
using System;
using GNET.Rpcdata;

namespace GNET.Common
{
	/// <summary>
	/// Thrown when a read runs past the end of the stream.
	/// </summary>
	public class MarshalException : Exception
	{
		public MarshalException() : base("unmarshal past the end of the stream")
		{
		}
	}

	/// <summary>
	/// Big-endian stream over Octets for protocol bodies (format at the top of Octets.cs).
	/// </summary>
	public class OctetsStream : Octets
	{
		/// <summary>
		/// The read cursor; writes ignore it and always append at the end.
		/// </summary>
		protected int pos;

		public OctetsStream()
		{
			pos = 0;
		}

		public OctetsStream(Octets o) : base(o)
		{
			pos = 0;
		}

		public int position()
		{
			return pos;
		}

		public OctetsStream position(int p)
		{
			pos = p;
			return this;
		}

		public bool eos()
		{
			return pos >= count;
		}

		public int remain()
		{
			return count - pos;
		}

		/// <summary>
		/// Throws before any byte is taken, so a failed read leaves pos where it was.
		/// </summary>
		protected void need(int n)
		{
			if (pos + n > count)
			{
				throw new MarshalException();
			}
		}

		public OctetsStream marshal(byte x)
		{
			push_back(x);
			return this;
		}

		public OctetsStream marshal(sbyte x)
		{
			push_back((byte)x);
			return this;
		}

		public OctetsStream marshal(bool x)
		{
			push_back((byte)(x ? 1 : 0));
			return this;
		}

		public OctetsStream marshal(short x)
		{
			return marshal((ushort)x);
		}

		public OctetsStream marshal(ushort x)
		{
			push_back((byte)(x >> 8));
			push_back((byte)x);
			return this;
		}

		public OctetsStream marshal(int x)
		{
			return marshal((uint)x);
		}

		public OctetsStream marshal(uint x)
		{
			push_back((byte)(x >> 24));
			push_back((byte)(x >> 16));
			push_back((byte)(x >> 8));
			push_back((byte)x);
			return this;
		}

		/// <summary>
		/// Writes the high 32 bits first, so 0x0000000100000002 becomes 00 00 00 01 00 00 00 02.
		/// </summary>
		public OctetsStream marshal(long x)
		{
			marshal((uint)((ulong)x >> 32));
			return marshal((uint)x);
		}

		public OctetsStream marshal(float x)
		{
			// The BitConverter round trip gives the float's raw IEEE bits as an int, which is then
			// written big-endian like any other int.
			return marshal(BitConverter.ToInt32(BitConverter.GetBytes(x), 0));
		}

		/// <summary>
		/// Writes a variable-length count. Values below 0x80 take one byte; below 0x4000, two bytes
		/// tagged 10; below 0x20000000, four bytes tagged 110; anything larger takes an E0 byte
		/// followed by the full four. For example, 300 becomes 0x812C, written as 81 2C.
		/// </summary>
		public OctetsStream compact_uint32(uint x)
		{
			if (x < 0x80)
			{
				return marshal((byte)x);
			}
			if (x < 0x4000)
			{
				return marshal((ushort)(x | 0x8000));
			}
			if (x < 0x20000000)
			{
				return marshal(x | 0xC0000000);
			}
			marshal((byte)0xE0);
			return marshal(x);
		}

		/// <summary>
		/// The count is compact, so a 10-byte Octets takes 11 bytes.
		/// </summary>
		public OctetsStream marshal(Octets o)
		{
			compact_uint32((uint)o.size());
			insert(count, o.buffer, 0, o.size());
			return this;
		}

		public OctetsStream marshal(MarshalData data)
		{
			return data.marshal(this);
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

		public ushort unmarshal_ushort()
		{
			need(2);
			ushort x = (ushort)((buffer[pos] << 8) | buffer[pos + 1]);
			pos += 2;
			return x;
		}

		public short unmarshal_short()
		{
			return (short)unmarshal_ushort();
		}

		public uint unmarshal_uint()
		{
			need(4);
			uint x = ((uint)buffer[pos] << 24) | ((uint)buffer[pos + 1] << 16) | ((uint)buffer[pos + 2] << 8) | buffer[pos + 3];
			pos += 4;
			return x;
		}

		public int unmarshal_int()
		{
			return (int)unmarshal_uint();
		}

		public long unmarshal_long()
		{
			ulong hi = unmarshal_uint();
			ulong lo = unmarshal_uint();
			return (long)((hi << 32) | lo);
		}

		public float unmarshal_float()
		{
			return BitConverter.ToSingle(BitConverter.GetBytes(unmarshal_int()), 0);
		}

		/// <summary>
		/// Peeks at the first byte without moving pos. The chosen branch then reads that byte again
		/// along with the rest and masks off the tag bits, so 81 2C gives 0x812C &amp; 0x3FFF =
		/// 300.
		/// </summary>
		public uint uncompact_uint32()
		{
			need(1);
			byte b = buffer[pos];
			if (b < 0x80)
			{
				return unmarshal_byte();
			}
			if (b < 0xC0)
			{
				return (uint)(unmarshal_ushort() & 0x3FFF);
			}
			if (b < 0xE0)
			{
				return unmarshal_uint() & 0x1FFFFFFF;
			}
			unmarshal_byte();
			return unmarshal_uint();
		}

		public Octets unmarshal_Octets()
		{
			Octets o = new Octets();
			unmarshal(o);
			return o;
		}

		public OctetsStream unmarshal(Octets o)
		{
			int len = (int)uncompact_uint32();
			// Fails the read before copying when fewer than len bytes remain.
			need(len);
			o.replace(buffer, pos, len);
			pos += len;
			return this;
		}

		public OctetsStream unmarshal(MarshalData data)
		{
			return data.unmarshal(this);
		}

		public OctetsStream unmarshal(ref byte x)
		{
			x = unmarshal_byte();
			return this;
		}

		public OctetsStream unmarshal(ref sbyte x)
		{
			x = unmarshal_sbyte();
			return this;
		}

		public OctetsStream unmarshal(ref bool x)
		{
			x = unmarshal_boolean();
			return this;
		}

		public OctetsStream unmarshal(ref short x)
		{
			x = unmarshal_short();
			return this;
		}

		public OctetsStream unmarshal(ref ushort x)
		{
			x = unmarshal_ushort();
			return this;
		}

		public OctetsStream unmarshal(ref int x)
		{
			x = unmarshal_int();
			return this;
		}

		public OctetsStream unmarshal(ref uint x)
		{
			x = unmarshal_uint();
			return this;
		}

		public OctetsStream unmarshal(ref long x)
		{
			x = unmarshal_long();
			return this;
		}

		public OctetsStream unmarshal(ref float x)
		{
			x = unmarshal_float();
			return this;
		}

		/// <summary>
		/// The copy resumes reading at the same position.
		/// </summary>
		public override object Clone()
		{
			OctetsStream os = new OctetsStream(this);
			os.pos = pos;
			return os;
		}
	}
}
