using System;
using System.Collections.Generic;
using System.Reflection;

namespace Quatevia.ePMSI.Network
  {
  /// <summary>
  /// Server-side dispatcher: keeps every object created for a client, keyed by a process-wide id,
  /// and routes method, property and release requests to it by reflection. The instance list is a
  /// plain List with no locking, so it holds only if listener callbacks are not run concurrently.
  /// </summary>
  public class NetworkServerDispatcher : NetworkDispatcher
    {
    // Contient les objets instanciés
    List<NetworkServerInstanciatedObject> mlInstanciatedObjects;

    // Compteur de création d'objets
    int miObjectCreationCounter;

    #region Types manipulables

    // Liste contenant la liste des types instanciables
    List<Type> mlInstanciableType;

    #endregion

    // Evénement déclenché lors de l'instantiation d'un objet
    NetworkObjectInstanciationEventHandler moObjectInstanciated;

    // Evénement déclenché lors de la libération d'un objet
    NetworkObjectReleaseEventHandler moObjectReleased;

    // Constructeur
    public NetworkServerDispatcher()
    {
        // These two lists are exposed as-is through InstanciatedObjects and InstanciableType, so
        // callers can add or remove entries directly. The instanciable types list must be filled
        // before clients connect, or every creation request fails.
        mlInstanciatedObjects = new List<NetworkServerInstanciatedObject>();
        mlInstanciableType = new List<Type>();

        // Création l'écouteur réseau

        listener = new NetworkServerListener();
        // Handlers are attached here because the base class only sees the listener through its
        // protected field; the overridden ConnectionClosed handler is what frees a client's
        // objects.
        listener.ListenerStateChanged += new NetworkListenerStateChangedEventHandler(listener_ListenerStateChanged);
        listener.ConnectionStateChanged += new NetworkConnectionStateChangedEventHandler(listener_ConnectionStateChanged);
        listener.ConnectionOpened += new NetworkConnectionOpenedEventHandler(listener_ConnectionOpened);
        listener.ConnectionClosed += new NetworkConnectionClosedEventHandler(listener_ConnectionClosed);
        listener.DataReceived += new NetworkReceptionEventHandler(listener_DataReceived);
        listener.DataSended += new NetworkEmissionEventHandler(listener_DataSended);
        }

    // Crée un dialogue
    protected override NetworkDialog CreateDialog(Int32 _connectionId, int _dialogType)
      {
      // The numbers are the dialog type codes sent on the wire and must match the client side;
      // note that 4 is set and 5 is get. Any other code, including 0, throws.
      switch (_dialogType)
        {
        case 1: return new NetworkServerMethodCallDialog(this, _connectionId);
        case 2: return new NetworkServerObjectInstanciationDialog(this, _connectionId);
        case 3: return new NetworkServerObjectReleaseDialog(this, _connectionId);
        case 5: return new NetworkServerPropertyGetDialog(this, _connectionId);
        case 4: return new NetworkServerPropertySetDialog(this, _connectionId);
        default: throw new DispatcherException("Type de dialogue non prévu: " + _dialogType);
        }
      }

    // Déclenchement de l'événement lors de la fermeture d'une connexion
    protected override void listener_ConnectionClosed(object sender, NetworkConnectionEventArgs e)
    {
        // The base handler runs first. FindAll returns a snapshot, so ReleaseObject can remove
        // from mlInstanciatedObjects inside this loop without breaking the enumeration.
        base.listener_ConnectionClosed(sender, e);

        // Libération des objets liés à la connexion

        foreach (NetworkServerInstanciatedObject lInstanciatedObject in mlInstanciatedObjects.FindAll(o => o.ConnectionId == e.Connection.Id))
        {
            // Objects with connection id 0 are not matched here, so they survive client
            // disconnects.
            ReleaseObject(lInstanciatedObject.ConnectionId, lInstanciatedObject.ObjectId);
        }
    }

    // Autorise une adresse IP à se connecter au serveur
    public void AddAllowedClient(string _clientIPAdress)
    {
        // Adds to the listener's list; duplicates are not checked here.
        ServerListener.AllowedClients.Add(_clientIPAdress);
    }

    // Retourne la méthode correspondant à l'entête, null si elle n'est pas trouvée
    public MethodInfo FindMethod(Int32 _connectionId, NetworkMessageMethodHeader _methodHeader)
    {
      // Recherche de la méthode
      MemberInfo[] lCandidats = InstanciatedObjetById(_connectionId, _methodHeader.ObjectId).InstanciatedObject.GetType().FindMembers(MemberTypes.Method, BindingFlags.Instance | BindingFlags.Public, delegate(MemberInfo m, object toSearch) { return m.Name.ToString().ToUpper().Equals(toSearch.ToString().ToUpper()); }, _methodHeader.MethodName);

      // Si il y a des candidats
      if ((lCandidats != null) && (lCandidats.Length > 0))
      {
        // On boucle sur tout les candidats
        foreach (MemberInfo lMethod in lCandidats)
        {
          // Names are matched case-insensitively by ToUpper, so overloads and names differing only
          // in case are all candidates. The first candidate whose return type and parameters fit
          // wins, in reflection order.
          MethodInfo lMethodInfo = lMethod as MethodInfo;

          // Si le candidat est bien une méthode et qu'il retourne bien le bon type 
          if ((lMethodInfo != null) && (lMethodInfo.ReturnType.Equals(_methodHeader.ReturnedType)))
          {
            // Recherche des paramètres de la méthode
            ParameterInfo[] lParametersInfo = lMethodInfo.GetParameters();

            // Si nous avons le même nombre de paramètres que le message
            if (lParametersInfo.Length == _methodHeader.ParametersTypes.ParametersCount)
            {
              // Si il n'y a pas de paramètres
              if (lParametersInfo.Length == 0)
              {
                // On a trouvé ce que l'on cherchait
                return lMethodInfo;
              }
              else // Sinon
              {
                // On verifie que les types de paramètres correspondent
                int i = 0;
                bool lFound = true;
                foreach (ParameterInfo lParameterInfo in lParametersInfo)
                {
                  // The match uses IsAssignableFrom, so a method taking a base type or interface
                  // is accepted for a derived argument type; CallMethod checks it the same way.
                  if (!(lParameterInfo.ParameterType.IsAssignableFrom(_methodHeader.ParametersTypes.ParameterType(i))))
                  {
                    lFound = false;
                    break;
                  }

                  i++;
                }

                // Si la méthode correspond
                if (lFound)
                {
                  // On a trouvé ce que l'on cherchait
                  return lMethodInfo;
                }
              }
            }
          }
        }
      }

      // Méthode non trouvée
      return null;
    }

    // Retourne un type instantiable depuis son nom
    public Type FindInstanciableType(string _typeName)
    {
      // An empty list means nothing may be created, whatever the name.
      if (mlInstanciableType.Count > 0)
      {
        // Recherche du nom de la classe complet correspondant
        string lsInstanciableClassName = _typeName.Trim().ToUpper();

        // The full name is tried first; the short name is used only if that fails. For example,
        // "a.b.Foo" tries "A.B.FOO" then "FOO", and the first type named Foo in list order is
        // returned.
        Type lInstanciableType = mlInstanciableType.Find(delegate(Type t)
                                 {
                                 return (t.FullName.ToUpper().Equals(lsInstanciableClassName));
                                 });

        // Si le type n'a pas été trouvé
        if (lInstanciableType == null)
        {
          // Recherche du nom de la classe correspondant
          int liIndex = lsInstanciableClassName.LastIndexOf('.');
          // A name with no dot that failed the full-name search is not retried.
          if (liIndex >= 0)
          {
            lsInstanciableClassName = lsInstanciableClassName.Substring(liIndex + 1);

            lInstanciableType = mlInstanciableType.Find(delegate(Type t)
                                {
                                return (t.Name.ToUpper().Equals(lsInstanciableClassName));
                                });
          }
        }

        // Retourne le résultat
        return lInstanciableType;
      }

      // Objet non trouvé
      return null;
    }

    // Retourne le constructeur correspondant à l'entête, null si il n'est pas trouvé
    public ConstructorInfo FindConstructor(NetworkMessageObjectInstanciation _objectDesc)
    {
      // Recherche du type instantiable
      Type lInstanciableType = FindInstanciableType(_objectDesc.TypeName);

      // Si il y a un type instantiable
      if (lInstanciableType != null)
      {
        // Recherche des constructeurs
        ConstructorInfo[] lsConstructorsInfo = lInstanciableType.GetConstructors();

        // Si il y a des candidats
        if ((lsConstructorsInfo != null) && (lsConstructorsInfo.Length > 0))
        {
          // On boucle sur tout les candidats
          foreach (ConstructorInfo lConstructorInfo in lsConstructorsInfo)
          {
            // Recherche des paramètres de la méthode
            ParameterInfo[] lParametersInfo = lConstructorInfo.GetParameters();

            // Si nous avons le même nombre de paramètres que le message
            if (lParametersInfo.Length == _objectDesc.ConstructorParametersTypes.ParametersCount)
            {
              // Si il n'y a pas de paramètres
              if (lParametersInfo.Length == 0)
              {
                // On a trouvé ce que l'on cherchait
                return lConstructorInfo;
              }
              else // Sinon
              {
                // On verifie que les types de paramètres correspondent
                int i = 0;
                // Same assignability rule as for methods; the first public constructor that fits,
                // in reflection order, is returned.
                bool lFound = true;
                foreach (ParameterInfo lParameterInfo in lParametersInfo)
                {
                  if (!(lParameterInfo.ParameterType.IsAssignableFrom(_objectDesc.ConstructorParametersTypes.ParameterType(i))))
                  {
                    lFound = false;
                    break;
                  }

                  i++;
                }

                // Si le constructeur correspond
                if (lFound)
                {
                  // On a trouvé ce que l'on cherchait
                  return lConstructorInfo;
                }
              }
            }
          }
        }
      }

      // Constructeur non trouvé
      return null;
    }

    // Retourne la propriété correspondant à l'entête, null si elle n'est pas trouvée
    public PropertyInfo FindProperty(Int32 _connectionId, Int32 _objectId, NetworkMessagePropertyHeader _propertyHeader)
    {
      // Recherche de la propriété
      MemberInfo[] lCandidats = InstanciatedObjetById(_connectionId, _objectId).InstanciatedObject.GetType().FindMembers(MemberTypes.Property, BindingFlags.Instance | BindingFlags.Public, delegate(MemberInfo m, object toSearch) { return m.Name.ToString().ToUpper().Equals(toSearch.ToString().ToUpper()); }, _propertyHeader.PropertyName);

      // Si il y a des candidats
      if ((lCandidats != null) && (lCandidats.Length > 0))
      {
        // On boucle sur tout les candidats
        foreach (MemberInfo lMember in lCandidats)
        {
          // The property type must equal the header type exactly; assignability is not enough
          // here, unlike for methods.
          PropertyInfo lPropertyInfo = lMember as PropertyInfo;

          // Si le candidat est bien une propriété et qu'elle est du bon type
          if ((lPropertyInfo != null) && (lPropertyInfo.PropertyType.Equals(_propertyHeader.PropertyType)))
          {
            // On a trouvé ce que l'on cherchait
            return lPropertyInfo;
          }
        }
      }

      // Propriété non trouvée
      return null;
    }

    // Appel une méthode de l'objet instantiable
    public object CallMethod(Int32 _connectionId, NetworkMessageMethodHeader _methodHeader, List<NetworkMessageValue> _parametersValues)
    {
      // Récupère l'objet
      object lInstance = InstanciatedObjetById(_connectionId, _methodHeader.ObjectId).InstanciatedObject;

      // Recherche de la méthode
      MethodInfo lMethodInfo = FindMethod(_connectionId, _methodHeader);

      // Si elle n'a pas été trouvée
      if (lMethodInfo == null)
      {
        throw new DispatcherException(String.Format("Méthode '{0}' de l'objet {1} non trouvée", _methodHeader.MethodName, _methodHeader.ObjectId));
      }

      // Construction des paramètres
      object[] loParameters = new object[_parametersValues.Count];

      // Recherche des paramètres de la méthode
      ParameterInfo[] lParametersInfo = lMethodInfo.GetParameters();

      // The loop runs over the header's count, while the array is sized from the value list. If
      // the two differ, either an index error is thrown or trailing null arguments are passed.
      for (int i = 0; i < _methodHeader.ParametersTypes.ParametersCount; i++)
      {
        // Vérification de correspondance entre paramètres et entête
        if (!(lParametersInfo[i].ParameterType.IsAssignableFrom(_methodHeader.ParametersTypes.ParameterType(i))))
        {
          throw new DispatcherException(String.Format("Paramètre {0} ({1}) de la méthode {2} de l\'objet {3} ne correspond pas à celui du message", i, lParametersInfo[i].Name, _methodHeader.MethodName, _methodHeader.ObjectId));
        }

        // Mise à jour du paramètre
        loParameters[i] = _parametersValues[i].Value;
      }

      // Appel de la méthode
      object lReturnValue = lMethodInfo.Invoke(lInstance, loParameters);

      // Retourne la valeur
      return lReturnValue;
    }

    // Appel la propriété get de l'objet
    public NetworkMessageValue CallPropertyGet(Int32 _connectionId, Int32 _objectId, NetworkMessagePropertyHeader _propertyHeader)
    {
      // Récupère l'objet
      object lInstance = InstanciatedObjetById(_connectionId, _objectId).InstanciatedObject;

      // Recherche de la propriété
      PropertyInfo lPropertyInfo = FindProperty(_connectionId, _objectId, _propertyHeader);

      // Si elle n'a pas été trouvée
      if (lPropertyInfo == null)
      {
        // The third format argument is not used by the message.
        throw new DispatcherException(String.Format("Méthode '{0}' de l'objet {1} non trouvée", _propertyHeader.PropertyName, _objectId, lInstance.GetType().Name));
      }

      // Si la propriété peut être lue
      if (lPropertyInfo.CanRead)
      {
        // Properties with index parameters are not supported: the null index array requires a
        // plain property.
        return new NetworkMessageValue(lPropertyInfo.GetValue(lInstance, null));
      }

      // On ne peut pas lire cette propriété
      throw new DispatcherException(String.Format("La propriété '{0}' de l\'objet {1} est en écriture seule", _propertyHeader.PropertyName, _objectId));
    }

    // Appel la propriété set de l'objet
    public void CallPropertySet(Int32 _connectionId, Int32 _objectId, NetworkMessagePropertyHeader _propertyHeader, NetworkMessageValue _propertyValue)
    {
      // Récupère l'objet
      object lInstance = InstanciatedObjetById(_connectionId, _objectId).InstanciatedObject;

      // Recherche de la propriété
      PropertyInfo lPropertyInfo = FindProperty(_connectionId, _objectId, _propertyHeader);

      // Si elle n'a pas été trouvée
      if (lPropertyInfo == null)
      {
        throw new DispatcherException(String.Format("Propriété '{0}' de l'objet {1} ({2}) non trouvée", _propertyHeader.PropertyName, _objectId, lInstance.GetType().Name));
      }

      // Si le type de la valeur correspond dont on peut caster la valeur dans le même type que la propriété
      if ((_propertyValue.Value == null) || lPropertyInfo.PropertyType.IsAssignableFrom(_propertyValue.Value.GetType()))
      {
        // Si la propriété peut être écrite
        if (lPropertyInfo.CanWrite)
        {
          lPropertyInfo.SetValue(lInstance, _propertyValue.Value, null);
        }
        else // Sinon
        {
          throw new DispatcherException(String.Format("La propriété '{0}' de l\'objet {1} est en lecture seule", _propertyHeader.PropertyName, _objectId));
        }
      }
      else
      {
        throw new DispatcherException(String.Format("Impossible d\'affecter la valeur \"{0}\" à la propriété '{1}' de l'objet {2}", _propertyValue.Value.ToString(), _propertyHeader.PropertyName, _objectId));
      }
    }

    // Instantie un objet
    public Int32 InstanciateObject(Int32 _connectionId, NetworkMessageObjectInstanciation _objectInstanciation, object[] _constructorArgs)
    {
      // Recherche du type instantiable
      Type lInstanciableType = FindInstanciableType(_objectInstanciation.TypeName);

      // The ObjectInstanciated handler may veto, supply a ready-made instance, or replace the
      // type. When there is no handler, the type list alone decides.
      object lInstance = null;

      // Si l'événement a été défini
      if (moObjectInstanciated != null)
      {
        // Déclenche l'événement 
        NetworkObjectInstantiationEventArgs lEvent = new NetworkObjectInstantiationEventArgs(listener.ConnectionById(_connectionId), _objectInstanciation.TypeName, lInstanciableType);
        // When Allow is false the type is dropped, so the creation is refused below even for a
        // listed type.
        moObjectInstanciated(this, lEvent);

        // Si acceptation de l'événement
        if (lEvent.Allow)
        {
          // Si l'événement a rempli le paramètre InstanciatedObject
          if (lEvent.InstanciatedObject != null)
          {
            lInstance = lEvent.InstanciatedObject;
          }
          else
          {
            // On récupère le type de l'objet
            lInstanciableType = lEvent.ObjectType;
          }
        }
        else
          lInstanciableType = null;
      }

      // Si le type n'est pas trouvé et l'objet n'a pas été construit
      if ((lInstance == null) && (lInstanciableType == null))
      {
        // The rejection is logged before the exception is thrown, so refused requests stay
        // traceable.
        listener.AddEventToLog(new NetworkEvent(NetworkEventType.ObjectInstanciationRejected, listener.ConnectionById(_connectionId).RemoteIPAdress, "Demande de création du type " + _objectInstanciation.TypeName, string.Empty));
        throw new DispatcherException(String.Format("Type '{0}' non instantiable", _objectInstanciation.TypeName));
      }

      // Si l'objet n'a pas d'instance
      if (lInstance == null)
      {
        // création de l'instance
        lInstance = AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(lInstanciableType.Assembly.Location, lInstanciableType.FullName, true, BindingFlags.CreateInstance, null, _constructorArgs, null, null);
      }

      // Incrémente le compteur de création d'objets
      miObjectCreationCounter++;

      // Création de l'objet
      NetworkServerInstanciatedObject lInstanciateObject = new NetworkServerInstanciatedObject(_connectionId, miObjectCreationCounter, lInstance);
      // Ownership is recorded here; objects owned by connection 0 can be reached from any
      // connection.
      mlInstanciatedObjects.Add(lInstanciateObject);

      // Ajout d'un événement
      listener.AddEventToLog(new NetworkEvent(NetworkEventType.ObjectInstanciated, listener.ConnectionById(_connectionId).RemoteIPAdress, "Création de l'instance de l'objet " + lInstance.GetType().Name, string.Empty));

      // Retourne l'identifiant de l'objet
      return lInstanciateObject.ObjectId;
    }

    // Libère un objet
    public void ReleaseObject(Int32 _connectionId, NetworkMessageObjectRelease _objectRelease)
    {
      ReleaseObject(_connectionId, _objectRelease.ObjectId);
    }
    /// <summary>
    /// Lookup throws for an unknown or foreign id, so releasing twice raises a DispatcherException
    /// rather than doing nothing.
    /// </summary>
    public void ReleaseObject(Int32 _connectionId, Int32 _objectId)
    {
      // Recherche de l'objet
      NetworkServerInstanciatedObject lInstanciatedObject = InstanciatedObjetById(_connectionId, _objectId);

      // Si l'objet existe
      if (lInstanciatedObject != null)
      {
        // Si l'événement a été défini
        if (moObjectReleased != null)
        {
          // Déclenche l'événement 
          NetworkObjectReleaseEventArgs lEvent = new NetworkObjectReleaseEventArgs(listener.ConnectionById(_connectionId), lInstanciatedObject.InstanciatedObject);
          // The handler is called while the object is still registered, so it can clean up before
          // removal.
          moObjectReleased(this, lEvent);
        }

        // Libère l'objet
        mlInstanciatedObjects.Remove(lInstanciatedObject);

        // Ajout d'un événement
        listener.AddEventToLog(new NetworkEvent(NetworkEventType.ObjectReleased, listener.ConnectionById(_connectionId).RemoteIPAdress, "Libération de l'objet " + lInstanciatedObject.InstanciatedObject.GetType().Name, string.Empty));
      }
    }

    // Retourne l'objet instancié
    public NetworkServerInstanciatedObject InstanciatedObjetById(Int32 _connectionId, Int32 _objectId)
    {
      // Recherche l'objet
      NetworkServerInstanciatedObject lInstanciatedObject = mlInstanciatedObjects.Find(o => o.ObjectId == _objectId);

      // Si l'objet existe
      if (lInstanciatedObject != null)
      {
        // Verifie que l'objet peut être maniplé par le client
        if ((lInstanciatedObject.ConnectionId != 0) && (lInstanciatedObject.ConnectionId != _connectionId))
        {
          // Owner 0 acts as shared; any other owner must match the caller's connection.
          throw new DispatcherException(string.Format("Accès non autorisé à l'objet numéro {0}", _objectId));
        }

        // Retourne l'objet
        return lInstanciatedObject;
      }

      // Objet non trouvé
      throw new DispatcherException(string.Format("L'objet instantié numéro {0} n'existe pas", _objectId));
    }

    #region Propriétés publiques

    // Retourne la liste des objets instanciés
    public List<NetworkServerInstanciatedObject> InstanciatedObjects { get { return mlInstanciatedObjects; } }
    
    // Type instanciables
    public List<Type> InstanciableType { get { return mlInstanciableType; } }

    // Retourne l'objet écouteur réseau serveur
    public NetworkServerListener ServerListener { get { return listener as NetworkServerListener; } }

    // Autorise tous les clients à se connecter
    public bool AllowAllClients
    { 
      get { return ServerListener.AllowAllClients; } 
      set { ServerListener.AllowAllClients = value; }
    }

    #endregion

    #region Evénements publiques

    // Evénement déclenché lors de l'instantiation d'un objet
    public event NetworkObjectInstanciationEventHandler ObjectInstanciated { add { moObjectInstanciated += value; } remove { moObjectInstanciated -= value; } }
    
    // Evénement déclenché lors de la libération d'un objet
    public event NetworkObjectReleaseEventHandler ObjectReleased { add { moObjectReleased += value; } remove { moObjectReleased -= value; } }

    #endregion
  }
}
