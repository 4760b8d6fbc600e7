using System;
using System.Runtime.Serialization;

namespace Quatevia.ePMSI.Network
  {
	/// <summary>
	/// Exception remontée en cas de souci dans la bonne distribution des méthodes sur le serveur
	/// </summary>
	[Serializable()]
	public class DispatcherException: UserException
		{
		/// <summary>
		/// Constructeur utilisé lors de la désérialisation
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public DispatcherException(SerializationInfo info,StreamingContext context):
			base(info,context){}

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="_message">Description de l'exception</param>
		public DispatcherException(string _message):
			base(_message){}

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="_message">Description de l'exception</param>
		/// <param name="_innerException">Exception périeure</param>
		public DispatcherException(string _message, Exception _innerException):
			base(_message, _innerException){}
		}
	}
