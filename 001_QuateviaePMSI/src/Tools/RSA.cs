/*
 * Wraps RSACryptoServiceProvider so that data of any length can be encrypted. The data is cut into
 * blocks of key size minus 11 bytes, and each block is encrypted with PKCS#1 v1.5 padding (the
 * false argument) into a block of full key size. Decrypt reverses this block by block. The string
 * overloads add a text form in which UTF-16 bytes are encrypted and written as decimals separated
 * by backslashes. ComputeBlockSize must run after the key is loaded, because it fixes the sizes
 * that the offset overloads and Decrypt reuse.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Quatevia.ePMSI.Tools
{
	public sealed class RSA
	{
		private RSACryptoServiceProvider rsa;

		private UnicodeEncoding EncoderUnicode;
		/// <summary>
		/// Size of one ciphertext block; for a 1024-bit key it is 128.
		/// </summary>
		private int KeySizeInBytes;
		/// <summary>
		/// Largest plaintext chunk per block, 11 bytes less because of PKCS#1 v1.5 padding; for a
		/// 1024-bit key it is 117.
		/// </summary>
		private int BlockSize;

		/// <summary>
		/// Uses the provider's own generated key pair.
		/// </summary>
		public RSA()
		{
			this.rsa = new RSACryptoServiceProvider();
			this.EncoderUnicode = new UnicodeEncoding();
			this.ComputeBlockSize();
		}

		/// <summary>
		/// Loads the key from XML. Decrypting needs the private parameters to be present in that
		/// XML.
		/// </summary>
		public RSA(string xmlPublicKey)
		{
			this.rsa = new RSACryptoServiceProvider();
			this.EncoderUnicode = new UnicodeEncoding();

			this.rsa.FromXmlString(xmlPublicKey);

			this.ComputeBlockSize();
		}

		private void ComputeBlockSize()
		{
			this.KeySizeInBytes = this.rsa.KeySize / 8;
			this.BlockSize = this.KeySizeInBytes - 11;
		}

		/// <summary>Size of one encrypted block: an encrypted stream is a whole number of them.</summary>
		public int EncryptedBlockSize
		{
			get { return this.KeySizeInBytes; }
		}

		public string PublicKey
		{
			get { return this.rsa.ToXmlString(true); }
		}

		/// <summary>
		/// Recomputes the sizes from the current KeySize instead of the stored fields. Example with
		/// a 1024-bit key: 300 bytes give 3 blocks of 117, 117 and 66 bytes, which encrypt to 384
		/// bytes. Empty input returns the same array.
		/// </summary>
		public byte[] Encrypt(byte[] data)
		{
			if (data.Length == 0)
				return data;

			int localKeySizeInBytes = this.rsa.KeySize / 8;
			int localBlockSize = localKeySizeInBytes - 11;

			int BlocksCount = data.Length / localBlockSize;
			if (data.Length % localBlockSize > 0)
				BlocksCount++;

			byte[] returnData = new byte[localKeySizeInBytes * BlocksCount];
			int startByte, endByte;
			for (int i = 0; i < BlocksCount; i++)
			{
				startByte = i * localBlockSize;
				endByte = startByte + localBlockSize - 1;

				// The final block is shorter because GetByteArrayRange clamps it to the end of
				// data.
				Library.CopyByteArray(this.rsa.Encrypt(Library.GetByteArrayRange(data, startByte, endByte - startByte + 1), false), 0, returnData, i * localKeySizeInBytes, localKeySizeInBytes);
			}
			return returnData;
		}

		/// <summary>
		/// Writes from dst[0] whatever srcOffset is, returns the number of bytes written, and
		/// throws when dst is too small.
		/// </summary>
		public int Encrypt(byte[] src, int srcOffset, int srcLength, byte[] dst)
		{
			if (src.Length == 0 || srcLength == 0 || this.rsa == null)
				return 0;

			int BlocksCount = (srcLength / this.BlockSize);
			if (srcLength % this.BlockSize > 0)
				BlocksCount++;

			int dstLength = BlocksCount * this.KeySizeInBytes;
			if (dst.Length < dstLength)
				throw new Exception("Brivador.ePOP.Common.Tools.RSA output buffer is not large enough");

			int count = 0;
			int pos = srcOffset;
			int outPos = 0;
			while (count < BlocksCount)
			{
				// Math.Min gives the final block only the bytes that remain in the range.
				Library.CopyByteArray(this.rsa.Encrypt(Library.GetByteArrayRange(src, pos, Math.Min(this.BlockSize, srcOffset + srcLength - pos)), false), 0, dst, outPos, this.KeySizeInBytes);
				count++;
				pos += this.BlockSize;
				outPos += this.KeySizeInBytes;
			}
			return dstLength;
		}

		/// <summary>
		/// Decrypts the last block first to learn its plaintext length, then decrypts the leading
		/// blocks into the front of the result. Example: 384 bytes whose last block holds 66 bytes
		/// give 117*2+66 = 300 bytes.
		/// </summary>
		public byte[] Decrypt(byte[] data)
		{
			if (data.Length == 0 || this.rsa == null)
				return new byte[0];

			byte[] dataEnd = new byte[this.BlockSize];
			int returnEndLength = this.Decrypt(data, data.Length - this.KeySizeInBytes, this.KeySizeInBytes, dataEnd);
			// Assumes every block but the last decrypts to exactly BlockSize bytes, which holds
			// for output of Encrypt.
			byte[] returnData = new byte[this.BlockSize * (data.Length / this.KeySizeInBytes - 1) + returnEndLength];
			Library.CopyByteArray(dataEnd, 0, returnData, returnData.Length - returnEndLength, returnEndLength);

			this.Decrypt(data, 0, data.Length - this.KeySizeInBytes, returnData);

			return returnData;
		}

		/// <summary>
		/// Each block is copied into tmp because rsa.Decrypt takes a whole array. If dst is too
		/// short, CopyByteArray clamps the copy without raising an error.
		/// </summary>
		public int Decrypt(byte[] src, int srcOffset, int srcLength, byte[] dst)
		{
			if (src.Length == 0 || srcLength == 0 || this.rsa == null)
				return 0;

			if (srcLength % this.KeySizeInBytes > 0)
				throw new Exception("Brivador.ePOP.Common.Tools.RSA L'entrée doit être composé de " + this.KeySizeInBytes.ToString() + " octets pour être décryptée");

			int destLength = 0;
			int blocksCount = srcLength / this.KeySizeInBytes;
			int pos;
			byte[] tmp = new byte[this.KeySizeInBytes];
			for (int i = 0; i < blocksCount; i++)
			{
				pos = srcOffset + i * this.KeySizeInBytes;
				Library.CopyByteArray(src, pos, tmp, 0, this.KeySizeInBytes);
				byte[] data = this.rsa.Decrypt(tmp, false);

				Library.CopyByteArray(data, 0, dst, destLength, data.Length);
				destLength += data.Length;
			}
			return destLength;

		}

		/// <summary>
		/// Parses the backslash-separated decimal format that Encrypt(string) produces. Any piece
		/// that is not a byte value throws.
		/// </summary>
		public string Decrypt(string data)
		{
			if (data.Equals(string.Empty))
				return string.Empty;

			string[] dataTable = data.Split('\\');
			if (dataTable.Length != 0)
			{
				byte[] bytesArray = new byte[dataTable.Length];
				for (int i = 0; i < dataTable.Length; i++)
					if (!byte.TryParse(dataTable[i], out bytesArray[i]))
						throw new Exception(this.GetType().Name + "scenNET > Impossible de parser le paramètre 'ToDecrypt' comme étant un tableau d'octets");

				return this.EncoderUnicode.GetString(this.Decrypt(bytesArray));
			}

			return string.Empty;
		}

		/// <summary>
		/// Example: "A" gives 2 UTF-16 bytes, which become one block of KeySizeInBytes bytes
		/// written as decimals separated by backslashes.
		/// </summary>
		public string Encrypt(string data)
		{
			byte[] encryptedData = this.Encrypt(this.EncoderUnicode.GetBytes(data));

			StringBuilder ret = new StringBuilder();
			for (int i = 0; i < encryptedData.Length; i++)
			{
				if (ret.Length > 0) ret.Append("\\");
				ret.Append(encryptedData[i].ToString());
			}

			return ret.ToString();
		}
	}
}
