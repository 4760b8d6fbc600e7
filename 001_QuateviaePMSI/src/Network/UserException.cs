using System;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Reflection;

namespace Quatevia.ePMSI.Network
  {
	/// <summary>
	/// Toutes les exceptions à utiliser par ses utilisateurs doivent dériver de celle-ci
	/// </summary>
	[Serializable()]
	public class UserException: Exception
    {
    #region Membres privées

    // Specifie si l'exception est localisée dans le client ou le serveur
    UserExceptionLocation meLocation;

    #endregion

    #region Initialisation
    
    /// <summary>
		/// Constructeur utilisé par la désérialisation
		/// </summary>
		public UserException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
      // Localisation de l'exception, telle qu'elle a été envoyée
      meLocation = (UserExceptionLocation)info.GetValue("Location", typeof(UserExceptionLocation));
    }

    /// <summary>
    /// Sérialisation : la localisation accompagne l'exception
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("Location", meLocation);
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="_message">Description de l'exception</param>
    public UserException(string _message)
			: base(_message)
		{
      // Localisation par défaut de l'exception
      meLocation = UserExceptionLocation.Unknown;

      // Recherche de la localisation de l'exception
      SearchLocation();
		}

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="_message">Description de l'exception</param>
    /// <param name="_innerException">Exception périeure</param>
    public UserException(string _message, Exception _innerException)
			: base(_message, _innerException)
		{
      // Localisation par défaut de l'exception
      meLocation = UserExceptionLocation.Unknown;

      // Recherche de la localisation de l'exception
      SearchLocation();
		}

    #endregion

    #region Méthodes privées

    // Recherche de la localisation de l'exception
    private void SearchLocation()
    {
      // Récupère le backtrace
      StackTrace lStackTrace = new StackTrace();
    
      // Pour chaque méthode du backtrace
      foreach (StackFrame lStackFrame in lStackTrace.GetFrames())
      {
        // Récupère la méthode
        MethodBase lMethod = lStackFrame.GetMethod();

        // Si la classe, dont on souhaite appeler la méthode, est du côté serveur
        if (lMethod.DeclaringType.Name.ToLower().StartsWith("server"))
        {
          // The first frame whose declaring type name starts with "server" or "client", ignoring
          // case, decides the location; stack frames are walked innermost first. This is called
          // from the constructor, so the exception's own constructor frames are walked before any
          // others.
          meLocation = UserExceptionLocation.Server;
          break;
        }

        // Si la classe, dont on souhaite appeler la méthode, est du côté client
        if (lMethod.DeclaringType.Name.ToLower().StartsWith("client"))
        {
          // Frames with no declaring type, such as dynamic methods, would throw here. When no
          // frame matches, the location stays Unknown; deserialization keeps the one sent.
          meLocation = UserExceptionLocation.Client;
          break;
        }
      }
    }
    #endregion

    #region Propriétés publiques
    
    // Retourne la localisation de l'exception
    public UserExceptionLocation Location { get { return meLocation; } }
    
    #endregion
    }
}
