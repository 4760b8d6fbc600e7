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
			using (ICryptoTransform transform = this.keys.RijndaelProvider.CreateDecryptor(this.keys.RijndaelProvider.Key, this.keys.RijndaelProvider.IV))
			using (CryptoStream cryptoStream = new CryptoStream(new MemoryStream(data), transform, CryptoStreamMode.Read))
			{
				byte[] array = new byte[data.Length];
				int read = cryptoStream.Read(array, 0, array.Length);
				Array.Resize(ref array, read);
				return array;
			}
		}

		public string Decrypt(string data)
		{
			string[] array = data.Split(new string[] { StringPool.GetString(984) }, StringSplitOptions.None);
			if (array.Length != 0)
			{
				byte[] array2 = new byte[array.Length];
				for (int i = 0; i < array.Length; i++)
				{
					if (!byte.TryParse(array[i], out array2[i]))
					{
						throw new Exception(base.GetType().Name + StringPool.GetString(6264));
					}
				}
				return this.unicode.GetString(this.Decrypt(array2));
			}
			return string.Empty;
		}

		public string Encrypt(string data)
		{
			byte[] array = this.Encrypt(this.unicode.GetBytes(data));
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(StringPool.GetString(984));
				}
				stringBuilder.Append(array[i].ToString());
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

			public Keys()
			{
				this.rijndaelProvider = new RijndaelManaged();
				this.rijndaelProvider.GenerateKey();
				this.rijndaelProvider.GenerateIV();
			}

			public Keys(byte[] key)
			{
				this.rijndaelProvider = new RijndaelManaged();
				byte[] array = new byte[this.rijndaelProvider.Key.Length];
				for (int i = 0; i < this.rijndaelProvider.Key.Length; i++)
				{
					array[i] = key[i];
				}
				this.rijndaelProvider.Key = array;
				array = new byte[this.rijndaelProvider.IV.Length];
				for (int j = 0; j < this.rijndaelProvider.IV.Length; j++)
				{
					array[j] = key[j + this.rijndaelProvider.Key.Length];
				}
				this.rijndaelProvider.IV = array;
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

			public static implicit operator byte[](Keys key)
			{
				byte[] array = new byte[key.Size];
				key.rijndaelProvider.Key.CopyTo(array, 0);
				key.rijndaelProvider.IV.CopyTo(array, key.rijndaelProvider.Key.Length);
				return array;
			}

			private RijndaelManaged rijndaelProvider;
		}
	}
}
