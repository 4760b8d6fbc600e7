namespace Quatevia.ePMSI.Network
{
	public class Constants
	{
		#region Constants

		public const int DefaultPort = 3358;
		public const int ConnectionTimeOut = 5;
		public const int ListeningTimeOut = 10;
		public const int ReceptionBufferSize = 262144; // 256Ko
		public const int FileTransfertBufferSize = 128450;
		public const string AsyncListeningTreadName = "Quatevia.ePMSI.NetworkListening";

		#endregion

		public static class Cryptography
		{
			public const string PublicCryptographyKey = "<RSAKeyValue><Modulus>RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>RSA_P_PLACEHOLDER</P><Q>RSA_Q_PLACEHOLDER</Q><DP>RSA_DP_PLACEHOLDER</DP><DQ>RSA_DQ_PLACEHOLDER</DQ><InverseQ>RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>RSA_D_PLACEHOLDER</D></RSAKeyValue>";
		}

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
