/*
 * Wraps a RijndaelManaged key and IV to encrypt and decrypt bytes. It also handles strings,
 * carried as UTF-16 bytes written out as separated decimal numbers. The nested Keys class owns the
 * provider. It is built either from random values or from one byte array holding the key followed
 * by the IV, and converts implicitly both ways.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Quatevia.ePMSI.Tools
{
	public sealed class Rijndael
	{
		public Rijndael()
		{
			this.unicode = new UnicodeEncoding();
			this.keys = new Keys();
		}

		public Rijndael(Keys keys)
		{
			this.unicode = new UnicodeEncoding();
			this.keys = keys;
		}

		public Keys UsedKeys
		{
			get
			{
				return this.keys;
			}
			set
			{
				this.keys = value;
			}
		}

		/// <summary>
		/// By the provider defaults this uses CBC mode with PKCS7 padding, so the output rounds up
		/// to the next 16-byte block: 10 bytes give 16, and exactly 16 give 32.
		/// </summary>
		public byte[] Encrypt(byte[] data)
		{
			ICryptoTransform transform = this.keys.RijndaelProvider.CreateEncryptor(this.keys.RijndaelProvider.Key, this.keys.RijndaelProvider.IV);
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
			cryptoStream.Write(data, 0, data.Length);
			cryptoStream.FlushFinalBlock();
			return memoryStream.ToArray();
		}

		public byte[] Decrypt(byte[] data)
		{
			// Padding only adds bytes, so a buffer as long as the ciphertext is enough room for
			// the plaintext; it is then trimmed to the count Read reports.
			using (ICryptoTransform transform = this.keys.RijndaelProvider.CreateDecryptor(this.keys.RijndaelProvider.Key, this.keys.RijndaelProvider.IV))
			using (CryptoStream cryptoStream = new CryptoStream(new MemoryStream(data), transform, CryptoStreamMode.Read))
			{
				byte[] decrypted = new byte[data.Length];
				int read = cryptoStream.Read(decrypted, 0, decrypted.Length);
				Array.Resize(ref decrypted, read);
				return decrypted;
			}
		}

		/// <summary>
		/// Reverses Encrypt(string). Each separated part must parse as a byte from 0 to 255, or an
		/// exception naming this type is thrown. An empty input splits into one empty part and so
		/// throws as well.
		/// </summary>
		public string Decrypt(string data)
		{
			string[] values = data.Split(new string[] { StringPool.GetString(984) }, StringSplitOptions.None);
			if (values.Length != 0)
			{
				byte[] bytes = new byte[values.Length];
				for (int i = 0; i < values.Length; i++)
				{
					if (!byte.TryParse(values[i], out bytes[i]))
					{
						throw new Exception(base.GetType().Name + StringPool.GetString(6264));
					}
				}
				return this.unicode.GetString(this.Decrypt(bytes));
			}
			return string.Empty;
		}

		/// <summary>
		/// Example: "ab" is 4 UTF-16 bytes, which encrypt to 16 bytes and come out as 16 decimal
		/// numbers. The separator goes between each pair of numbers, with none at either end.
		/// </summary>
		public string Encrypt(string data)
		{
			byte[] encrypted = this.Encrypt(this.unicode.GetBytes(data));
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < encrypted.Length; i++)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(StringPool.GetString(984));
				}
				stringBuilder.Append(encrypted[i].ToString());
			}
			return stringBuilder.ToString();
		}

		private UnicodeEncoding unicode;

		private Keys keys;

		public sealed class Keys
		{
			internal RijndaelManaged RijndaelProvider
			{
				get
				{
					return this.rijndaelProvider;
				}
			}

			/// <summary>
			/// The key and IV are random, so data encrypted here can only be decrypted through this
			/// Keys object or its byte[] form.
			/// </summary>
			public Keys()
			{
				this.rijndaelProvider = new RijndaelManaged();
				this.rijndaelProvider.GenerateKey();
				this.rijndaelProvider.GenerateIV();
			}

			/// <summary>
			/// The first Key.Length bytes become the key and the next IV.Length bytes become the
			/// IV; with the defaults that is bytes 0–31 and 32–47. A shorter array throws
			/// IndexOutOfRangeException, and bytes past Size are ignored.
			/// </summary>
			public Keys(byte[] key)
			{
				this.rijndaelProvider = new RijndaelManaged();
				byte[] part = new byte[this.rijndaelProvider.Key.Length];
				for (int i = 0; i < this.rijndaelProvider.Key.Length; i++)
				{
					part[i] = key[i];
				}
				this.rijndaelProvider.Key = part;
				part = new byte[this.rijndaelProvider.IV.Length];
				for (int j = 0; j < this.rijndaelProvider.IV.Length; j++)
				{
					part[j] = key[j + this.rijndaelProvider.Key.Length];
				}
				this.rijndaelProvider.IV = part;
			}

			public int Size
			{
				get
				{
					return this.rijndaelProvider.Key.Length + this.rijndaelProvider.IV.Length;
				}
			}

			public static implicit operator Keys(byte[] key)
			{
				return new Keys(key);
			}

			/// <summary>
			/// Inverse of the byte[] constructor: it writes the key followed by the IV, Size bytes
			/// in all, so converting the result back gives the same key and IV.
			/// </summary>
			public static implicit operator byte[](Keys key)
			{
				byte[] bytes = new byte[key.Size];
				key.rijndaelProvider.Key.CopyTo(bytes, 0);
				key.rijndaelProvider.IV.CopyTo(bytes, key.rijndaelProvider.Key.Length);
				return bytes;
			}

			private RijndaelManaged rijndaelProvider;
		}
	}
}
