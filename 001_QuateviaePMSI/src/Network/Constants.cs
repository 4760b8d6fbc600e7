namespace Quatevia.ePMSI.Network
{
	/// <summary>
	/// Network settings and protocol codes shared by the client and server sides.
	/// </summary>
	public class Constants
	{
		#region Constants

		public const int DefaultPort = 3358;
		public const int ConnectionTimeOut = 5;
		public const int ListeningTimeOut = 10;
		/// <summary>
		/// 262144 is 256 × 1024, so one receive fills at most 256 KiB.
		/// </summary>
		public const int ReceptionBufferSize = 262144; // 256Ko
		public const int FileTransfertBufferSize = 128450;
		public const string AsyncListeningTreadName = "Quatevia.ePMSI.NetworkListening";

		#endregion

		public static class Cryptography
		{
			public const string PublicCryptographyKey = "<RSAKeyValue><Modulus>nWG8qr4GwDXInBrSc8jwQsKTlBpVHI3GJwyFNQTE/bhdMTqyI+WXcrvDK1e12GNFXY/kyqh85BdDpmjAqaYNGaYS+OQlDHW6RXlUZZ7uLwi03T0eZWJTD8bow4Hn2bKNQhwVX4KUaXOp1JjgLC1Ewym2ys1HKzD2aVzyYIQ8nFM=</Modulus><Exponent>AQAB</Exponent><P>tSiOA03UBbJ1Br57iwXLfBPr5mqYUmlcQokxvaVnXWO6y7iZM9LGbc8qh7wMFI0gF+0hcJfrOuCL7p3cxC+1aw==</P><Q>3maMZ1JMOnbTt9WlMqDFeZgcoToe3Qb6ji82OZfSyvDrttDW4cr/RcRZT5n8q6RxDAYQQ70i8zLM9vgG3QYGuQ==</Q><DP>Z+SfNTPgQXgr9zcswPkMztbZ9iXxv2mfOKVXumxukDeOvCDc88SQeg9SU8+7mdmpqy8ae2kUxYpblfhA0N6Piw==</DP><DQ>eFnUNwFxIN422i+yMwCPfKqVK6ZxFzj0k8b2uBnxx0Kyu/6tmgipNY74qbvx4MyfJFuPp6iNZkAibK9xv1/IeQ==</DQ><InverseQ>ITU6F4yih8OeqZQ6UZhZVBrbJtTmh7krCGZXwddhQSS26IFeiusQIo+/BN5qsb+khaMh1uzc2pBQZjv8NFtAKQ==</InverseQ><D>DAzhv0kRh0IW/CzplEf8bYAsgJiLj8YjN/YzdN3Kn4qwSAawgSMhN3288eKjX9AqDYHpCMNh3K0TVviKV/MI6aDxS+WOEfAAC/nYou2E6EuYz4CdsoLe7T6ccUXqzpBsyS02k7yKHfulOcW36AKAB8J9OYm5cBM6g5ZAFKflbOE=</D></RSAKeyValue>";
		}

		/// <summary>
		/// Both ends must use the same integer codes for each kind of exchange. Renumbering one
		/// breaks peers that still send the old value.
		/// </summary>
		public static class DialogTypes
		{
			#region Constants

			/// <summary>This kind of dialog is used for network method call - NetworkClientDialogMethodCall, NetworkServerDialogMethodCall</summary>
			public const int MethodCall = 1;
			/// <summary>This kind of dialog is used for object instanciation - NetworkClientDialogInstanciation, NetworkServerDialogInstanciation</summary>
			public const int ObjetInstanciation = 2;
			/// <summary>This kind of dialog is used for object release</summary>
			public const int ObjectRelease = 3;
			/// <summary>This kind of dialog is used for network property set</summary>
			public const int PropertySet = 4;
			/// <summary>This kind of dialog is used for network property get</summary>
			public const int PropertyGet = 5;

			#endregion
		}
	}
}
