using System;
using System.Reflection;
using System.Diagnostics;

namespace Quatevia.ePMSI.Network
{
	/// <summary>
	/// Proxy client d'objets réseau.
	/// </summary>
	public class NetworkClientProxy
	{
		private int connectionId;
		private int objectId;
		private NetworkClientDispatcher dispatcher;
		private object localObject;

		/// <summary>
		/// Constructeur de proxy sans instanciation.
		/// </summary>
		/// <param name="dispatcher"></param>
		/// <param name="connectionId"></param>
		/// <param name="objectId"></param>
		public NetworkClientProxy(NetworkClientDispatcher dispatcher, int connectionId, int objectId)
		{
			this.connectionId = connectionId;
			this.dispatcher = dispatcher;
			this.objectId = objectId;
			this.localObject = null;
		}

		/// <summary>
		/// Constructeur appelant l'instanciation distance de l'objet.
		/// </summary>
		/// <param name="dispatcher"></param>
		/// <param name="connectionId"></param>
		/// <param name="remoteTypeName"></param>
		/// <param name="argsType"></param>
		/// <param name="argsValues"></param>
		public NetworkClientProxy(NetworkClientDispatcher dispatcher, int connectionId, string remoteTypeName, Type[] argsType, object[] argsValues)
		{
			this.connectionId = connectionId;
			this.dispatcher = dispatcher;
			this.localObject = null;
			// Runs the remote instantiation in the constructor, so a failure throws before the
			// proxy exists.
			this.objectId = this.DoRemoteInstanciation(remoteTypeName, argsType, argsValues);
		}

		/// <summary>
		/// A local proxy leaves ids at zero, which makes every call run on the local object.
		/// </summary>
		public NetworkClientProxy(object localObject)
		{
			this.connectionId = 0;
			this.objectId = 0;
			this.dispatcher = null;
			this.localObject = localObject;
		}
		/// <summary>
		/// Connection id du proxy.
		/// </summary>
		public int ConnectionId { get { return this.connectionId; } set { this.connectionId = value; } }
		/// <summary>
		/// Identifiant de l'objet concerné sur le serveur.
		/// </summary>
		public int ObjectId { get { return this.objectId; } set { this.objectId = value; } }
		/// <summary>
		/// Dispatcher courant.
		/// </summary>
		public NetworkClientDispatcher Dispatcher { get { return this.dispatcher; } set { this.dispatcher = value; } }
		/// <summary>
		/// Objet local correspondant au proxy.
		/// </summary>
		public object LocalObject { get { return this.localObject; } set { this.localObject = value; } }

		/// <summary>
		/// Instanciation distante de l'objet.
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="argsType"></param>
		/// <param name="argsValues"></param>
		/// <returns></returns>
		protected int DoRemoteInstanciation(string typeName, Type[] argsType, object[] argsValues)
		{
			// Contrôle des paramètres.
			if (this.dispatcher == null || this.connectionId <= 0 || typeName == null || String.Empty.Equals(typeName) || (argsType == null && argsValues != null) || (argsType != null && argsValues == null) || (argsType != null && argsValues != null && argsType.Length != argsValues.Length))
				throw new DispatcherException(String.Format("Instanciation distante impossible pour le type {0} : Paramètres incohérents.", typeName));
			// Instanciation distante.
			return (int)this.HandleMethodCallResult(this.dispatcher.InstanciateServerObject(this.connectionId, typeName, argsType, argsValues), typeof(int));
		}

		/// <summary>
		/// Level 1 skips this method so the frame read is that of the proxy method that called it.
		/// </summary>
		protected object CallCurrentMethod(params object[] parametersValues)
		{
			return this.CallMethod(1, parametersValues);
		}
		/// <summary>
		/// Appel de méthode distante, ou locale à défaut de connexion.
		/// </summary>
		/// <param name="callStackLevel"></param>
		/// <param name="parametersValues"></param>
		/// <returns></returns>
		protected object CallMethod(int callStackLevel, object[] parametersValues)
		{
			// Obtention du contexte de l'appel
			StackTrace stack = new StackTrace();
			StackFrame[] stackFrames = stack.GetFrames();
			// One more frame is skipped for the result-formatting method each generated proxy
			// method passes through.
			callStackLevel++;    // Décalage dû à l'appel de la méhtode de mise en forme des résultats (pour toutes les méthodes), voir mappage dans le template !
			if (callStackLevel >= 0 && callStackLevel < stackFrames.Length)
			{
				MethodBase method = stackFrames[callStackLevel].GetMethod();
				MethodInfo methodInfo = method as MethodInfo;
				// Contrôle de cohérences
				if (this.dispatcher == null || this.connectionId <= 0 || this.objectId <= 0)
				{
					if (this.localObject == null)
						throw new DispatcherException(String.Format("Invocation de méthode non initialisée pour {0}.", methodInfo.Name));
				}
				object result;
				if (this.dispatcher != null && this.connectionId > 0 && this.objectId > 0)
				{
					try
					{
						// Exceptions are returned as the result so HandleMethodCallResult rethrows
						// them in one place.
						result = this.dispatcher.CallServerMethod(this.connectionId, this.objectId, methodInfo, parametersValues);
					}
					catch (Exception ex)
					{
						result = ex;
					}
				}
				else
				{
					// Local lookup is by name and parameter types, so an overload is found as the
					// proxy method declares it.
					methodInfo = this.localObject.GetType().GetMethod(method.Name, Array.ConvertAll(method.GetParameters(), p => p.ParameterType));
					if (methodInfo == null)
						throw new DispatcherException(String.Format("Méthode {0} ({1}) introuvable sur l'objet local.", method.Name, method.MemberType));
					try
					{
						// Exceptions from the invoked method arrive wrapped in
						// TargetInvocationException and are returned as the result.
						result = methodInfo.Invoke(this.localObject, parametersValues);
					}
					catch (Exception ex)
					{
						result = ex;
					}
				}
				return result;
			}
			else
				throw new DispatcherException(String.Format("Invocation de méthode CallMethod impossible (paramètre callerStackIndex {0} incorrect).", callStackLevel));
		}

		protected object CallMethod(Type type, string methodName)
		{
			return null;
		}

		protected void SetCurrentProperty(object value)
		{
		}

		protected void SetProperty(Type type, string propertyName, object value)
		{
		}

		protected object GetCurrentProperty()
		{
			return null;
		}

		protected object GetProperty(Type type, string propertyName)
		{
			return null;
		}

		protected object HandleMethodCallResult(object callResult, Type expectedType)
		{
			// Exception results, local or remote, are thrown here rather than returned.
			if (callResult is Exception)
				throw callResult as Exception;
			// A null result passes without a type check, even for value types.
			if (expectedType != null && callResult != null)
			{
				Type candidateType = callResult.GetType();
				if (expectedType.IsAssignableFrom(candidateType))
					return callResult;
				throw new Exception(String.Format("Type de résultat inattendu : type obtenu '{0}', type attendu '{1}'.", candidateType.Name, expectedType.Name));
			}
			return callResult;
		}
	}
}
