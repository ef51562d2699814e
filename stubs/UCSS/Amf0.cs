// Stand-in for the UCSS remoting client: AMF0 codec and remoting message (shared with the stand-in server).
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace AMF
{
	/// <summary>An AMF0 object or ECMA array as the game reads it.</summary>
	public class AMFObject : Hashtable
	{
	}

	/// <summary>AMF0 values: number, boolean, string, null, object, strict array.</summary>
	public static class Amf0
	{
		// A remoting message with no headers and one body.
		public static byte[] WriteMessage(string target, string response, object value)
		{
			MemoryStream ms = new MemoryStream();
			WriteU16(ms, 0);
			WriteU16(ms, 0);
			WriteU16(ms, 1);
			WriteUtf(ms, target);
			WriteUtf(ms, response);
			MemoryStream body = new MemoryStream();
			Write(body, value);
			WriteU32(ms, (uint)body.Length);
			body.WriteTo(ms);
			return ms.ToArray();
		}

		// Reads the body of a message written by WriteMessage (no headers, one body).
		public static object ReadMessage(byte[] data, out string target, out string response)
		{
			MemoryStream ms = new MemoryStream(data);
			// These six bytes are the version, header count and body count. Headers are never
			// read, so only a message with none, as WriteMessage writes, decodes here.
			ReadBytes(ms, 6);
			target = ReadUtf(ms);
			response = ReadUtf(ms);
			ReadU32(ms);
			return Read(ms);
		}

		public static void Write(Stream s, object v)
		{
			if (v == null) { s.WriteByte(0x05); return; }
			if (v is bool) { s.WriteByte(0x01); s.WriteByte((byte)((bool)v ? 1 : 0)); return; }
			if (v is string || v is char || v is Enum) { s.WriteByte(0x02); WriteUtf(s, v.ToString()); return; }
			if (v is IConvertible && !(v is DateTime)) { s.WriteByte(0x00); WriteDouble(s, Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture)); return; }
			if (v is IDictionary)
			{
				s.WriteByte(0x03);
				foreach (DictionaryEntry e in (IDictionary)v)
				{
					WriteUtf(s, e.Key.ToString());
					Write(s, e.Value);
				}
				WriteU16(s, 0);
				s.WriteByte(0x09);
				return;
			}
			if (v is IList)
			{
				IList list = (IList)v;
				s.WriteByte(0x0A);
				WriteU32(s, (uint)list.Count);
				foreach (object o in list) Write(s, o);
				return;
			}
			throw new NotSupportedException("AMF0 cannot write " + v.GetType());
		}

		public static object Read(Stream s)
		{
			int marker = s.ReadByte();
			switch (marker)
			{
				case 0x00: return ReadDouble(s);
				case 0x01: return s.ReadByte() != 0;
				case 0x02: return ReadUtf(s);
				case 0x03: return ReadPairs(s, new AMFObject());
				case 0x05: return null;
				case 0x0A:
					object[] arr = new object[ReadU32(s)];
					for (int i = 0; i < arr.Length; i++) arr[i] = Read(s);
					return arr;
				// Any marker other than the six that Write produces throws here, although the AMF0
				// format also defines dates, typed objects and references.
				default: throw new NotSupportedException("AMF0 marker " + marker);
			}
		}

		static AMFObject ReadPairs(Stream s, AMFObject obj)
		{
			while (true)
			{
				string key = ReadUtf(s);
				if (key.Length == 0)
				{
					s.ReadByte();
					return obj;
				}
				obj[key] = Read(s);
			}
		}

		static byte[] ReadBytes(Stream s, int n)
		{
			byte[] b = new byte[n];
			int got = 0;
			while (got < n)
			{
				int r = s.Read(b, got, n - got);
				if (r <= 0) throw new EndOfStreamException();
				got += r;
			}
			return b;
		}

		static int ReadU16(Stream s) { byte[] b = ReadBytes(s, 2); return (b[0] << 8) | b[1]; }
		static uint ReadU32(Stream s) { byte[] b = ReadBytes(s, 4); return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3]; }
		static string ReadUtf(Stream s) { return Encoding.UTF8.GetString(ReadBytes(s, ReadU16(s))); }

		static double ReadDouble(Stream s)
		{
			byte[] b = ReadBytes(s, 8);
			if (BitConverter.IsLittleEndian) Array.Reverse(b);
			return BitConverter.ToDouble(b, 0);
		}

		static void WriteU16(Stream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void WriteU32(Stream s, uint v) { WriteU16(s, (int)(v >> 16)); WriteU16(s, (int)(v & 0xFFFF)); }

		static void WriteUtf(Stream s, string v)
		{
			byte[] b = Encoding.UTF8.GetBytes(v);
			if (b.Length > 0xFFFF) throw new NotSupportedException("AMF0 string too long");
			WriteU16(s, b.Length);
			s.Write(b, 0, b.Length);
		}

		static void WriteDouble(Stream s, double v)
		{
			byte[] b = BitConverter.GetBytes(v);
			if (BitConverter.IsLittleEndian) Array.Reverse(b);
			s.Write(b, 0, b.Length);
		}
	}
}
