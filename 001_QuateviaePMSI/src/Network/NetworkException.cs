using System;
using System.Runtime.Serialization;

namespace Quatevia.ePMSI.Network
  {
	/// <summary>
	/// Exception remontée en cas de soucis d'ordre réseau
	/// </summary>
	[Serializable()]
	public class NetworkException:UserException
		{
		/// <summary>
		/// Constructeur utilisé lors de la désérialisation
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public NetworkException(SerializationInfo info,StreamingContext context):
			base(info,context){}

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="_message">Description de l'exception</param>
		public NetworkException(string _message):
			base(_message){}

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="_message">Description de l'exception</param>
		/// <param name="_innerException">Exception périeure</param>
		public NetworkException(string _message, Exception _innerException):
			base(_message, _innerException){}
		}
	}
