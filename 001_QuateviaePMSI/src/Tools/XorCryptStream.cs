/*
 * Wraps another stream and XORs every byte read or written with a repeating key. The key byte is
 * chosen by the byte's absolute position in the wrapped stream. The same position always gives the
 * same key byte, and XOR undoes itself. So data written through one instance reads back through
 * another built with the same key, even after seeking. The caller's key is itself first XORed with
 * a fixed static key.
 */
using System.IO;
using System.Text;

namespace Quatevia.ePMSI.Tools
{
	public class XorCryptStream : Stream
	{
		public XorCryptStream(Stream stream, byte[] key)
		{
			// The stored key has the caller key's length, and the static key repeats if it is
			// shorter. An empty key makes later reads and writes divide by zero.
			this.key = Crypt(key, XorCryptStream.CryptKey);
			this.keylen = this.key.Length;
			this.stream = stream;
		}

		/// <summary>
		/// The key repeats over the data: with a 3-byte key, data index 4 uses key[1].
		/// </summary>
		public static byte[] Crypt(byte[] data, byte[] key)
		{
			byte[] crypted = new byte[data.Length];
			for (int i = 0; i < crypted.Length; i++)
			{
				crypted[i] = (byte)(data[i] ^ key[i % key.Length]);
			}
			return crypted;
		}

		public static string Crypt(string data, string key)
		{
			char[] crypted = new char[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				crypted[i] = (char)(data[i] ^ key[i % key.Length]);
			}
			return new string(crypted);
		}

		public override bool CanRead
		{
			get
			{
				return this.stream.CanRead;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return this.stream.CanSeek;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return this.stream.CanWrite;
			}
		}

		public override void Flush()
		{
			this.stream.Flush();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.stream.Dispose(); // the wrapped stream is closed with the wrapper
			base.Dispose(disposing);
		}

		public override long Length
		{
			get
			{
				return this.stream.Length;
			}
		}

		public override long Position
		{
			get
			{
				return this.stream.Position;
			}
			set
			{
				this.stream.Position = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			byte[] crypted = new byte[count];
			// The position before the read anchors the key index: at position 10 with a 4-byte
			// key, the first byte uses key[2].
			long position = this.stream.Position;
			int read = this.stream.Read(crypted, 0, count);
			for (int i = 0; i < read; i++)
			{
				buffer[offset + i] = (byte)(crypted[i] ^ this.key[(i + position) % this.keylen]);
			}
			return read;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			byte[] crypted = new byte[count];
			for (int i = 0; i < count; i++)
			{
				// this.Position is the wrapped stream's position before this write, since the
				// inner Write runs after the loop; a stream that cannot report Position throws
				// here.
				crypted[i] = (byte)(buffer[offset + i] ^ this.key[(i + this.Position) % this.keylen]);
			}
			this.stream.Write(crypted, 0, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return this.stream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			this.stream.SetLength(value);
		}

		private Stream stream;

		private byte[] key;

		private int keylen;

		static XorCryptStream()
		{
			XorCryptStream.CryptKey = Encoding.ASCII.GetBytes(StringPool.GetString(6232));
		}

		private static readonly byte[] CryptKey;
	}
}
