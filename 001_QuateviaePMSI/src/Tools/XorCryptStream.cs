using System.IO;
using System.Text;

namespace Quatevia.ePMSI.Tools
{
	public class XorCryptStream : Stream
	{
		public XorCryptStream(Stream stream, byte[] key)
		{
			this.key = Crypt(key, XorCryptStream.CryptKey);
			this.keylen = this.key.Length;
			this.stream = stream;
		}

		public static byte[] Crypt(byte[] data, byte[] key)
		{
			byte[] array = new byte[data.Length];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = (byte)(data[i] ^ key[i % key.Length]);
			}
			return array;
		}

		public static string Crypt(string data, string key)
		{
			char[] array = new char[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				array[i] = (char)(data[i] ^ key[i % key.Length]);
			}
			return new string(array);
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
			byte[] array = new byte[count];
			long position = this.stream.Position;
			int result = this.stream.Read(array, 0, count);
			for (int i = 0; i < result; i++)
			{
				buffer[offset + i] = (byte)(array[i] ^ this.key[(i + position) % (long)this.keylen]);
			}
			return result;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			byte[] array = new byte[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = (byte)(buffer[offset + i] ^ this.key[(i + this.Position) % (long)this.keylen]);
			}
			this.stream.Write(array, 0, count);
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
