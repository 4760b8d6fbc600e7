/*
 * Drives the client side of creating an object on the server, as a step machine advanced by each
 * server reply. The dispatcher's InstanciateServerObject opens the dialog, pumps the listener
 * while State is Running and returns Result. The proxy then requires that result to be an int
 * object id. The client sends the type name and argument types once the opening is accepted, then
 * the argument values one at a time, each after the server accepts the previous message. A reply
 * of the wrong type or a refusal aborts with a DispatcherException. A returned Exception value
 * aborts with that exception instead of ending normally.
 */
using System;
using System.Collections.Generic;

namespace Quatevia.ePMSI.Network
{
	/// <summary>
	/// Boîte de dialogue client pour instanciation de type.
	/// </summary>
	public class NetworkClientObjectInstanciationDialog : NetworkClientDialog
	{
		/// <summary>
		/// Each step names the server reply expected next.
		/// </summary>
		public enum NetworkClientObjectInstanciationDialogStep { Begin = 0, WaitTypeValidation = 1, WaitParameterValidation = 2, WaitInstanciationResult = 3, End = 4 };
		private NetworkClientObjectInstanciationDialogStep step;
		/// <summary>
		/// Carries the type name and argument types; it is sent as one message once the server
		/// accepts the opening.
		/// </summary>
		private NetworkMessageObjectInstanciation netObjectInstanciation;
		private List<NetworkMessageValue> netParameters;
		/// <summary>
		/// Index of the argument most recently sent.
		/// </summary>
		private int iParameter;

		public NetworkClientObjectInstanciationDialog(NetworkClientDispatcher _dispatcher, int _connexionId, string _typeName, Type[] _argsTypes, object[] _argsValues)
			: base(_dispatcher, _connexionId)
		{
			this.netParameters = new List<NetworkMessageValue>();
			this.name = "NetworkClientObjectInstanciationDialog";
			
			this.netObjectInstanciation = new NetworkMessageObjectInstanciation(_typeName, _argsTypes);
			// A null value array yields no arguments, so validation of the type leads directly to
			// waiting for the result.
			if (_argsValues != null) {
				for (int i = 0; i < _argsValues.Length; i++) {
					this.netParameters.Add(new NetworkMessageValue(_argsValues[i]));
				}
			}
		}

		/// <summary>
		/// Etape courante de la boîte de dialogue.
		/// </summary>
		private NetworkClientObjectInstanciationDialogStep Step { get { return this.step; } }

		public override void Begin()
		{
			// Resetting the step first makes the reply to the opening message the first one
			// examined.
			this.step = NetworkClientObjectInstanciationDialogStep.Begin;
			base.Begin();
			this.Send(new NetworkMessageDialogBegin(2));
		}

		public override void Receive(NetworkMessage _message)
		{
			base.Receive(_message);
			switch (this.step)
			{
				#region Case Begin
				case NetworkClientObjectInstanciationDialogStep.Begin:
                    if (typeof(NetworkMessageValue).IsInstanceOfType(_message))
					{
						// Acceptance requires a value equal to boolean true; anything else closes
						// the dialog with an error.
						if ((_message as NetworkMessageValue).Value.Equals(true))
						{
							this.step = NetworkClientObjectInstanciationDialogStep.WaitTypeValidation;
							this.Send(this.netObjectInstanciation);
						}
						else
							this.Abort(new DispatcherException(String.Format("{0} : Fermeture de la boîte de dialogue demandée.", this.GetType().Name)), true);
					}
					else
						this.Abort(new DispatcherException(String.Format("{0} : Valeur de type {1} attendue. Type reçu {2}.", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
					break;
				#endregion
				#region case WaitTypeValidation
				case NetworkClientObjectInstanciationDialogStep.WaitTypeValidation:
					if (typeof(NetworkMessageValue).IsInstanceOfType(_message))
					{
						if ((_message as NetworkMessageValue).Value.Equals(true))
						{
							// With 0 arguments nothing more is sent. With 1, it is sent and its
							// reply is the result. With more, the first is sent and validations
							// follow.
							if (this.netParameters.Count == 0) {
								this.step = NetworkClientObjectInstanciationDialogStep.WaitInstanciationResult;
							}
							else if (this.netParameters.Count == 1)
							{
								this.iParameter = 0;
								this.step = NetworkClientObjectInstanciationDialogStep.WaitInstanciationResult;
								this.Send(this.netParameters[0]);
							}
							else
							{
								this.iParameter = 0;
								this.step = NetworkClientObjectInstanciationDialogStep.WaitParameterValidation;
								this.Send(this.netParameters[0]);
							}
						}
						else
							this.Abort(new DispatcherException(String.Format("Serveur : Echec de l'instanciation de {0}", this.netObjectInstanciation.TypeName)), true);
					}
					else
						this.Abort(new DispatcherException(String.Format("{0} : Valeur de type {1} attendue. Type reçu {2}.", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
					break;
				#endregion
				#region Case WaitParameterValidation
				case NetworkClientObjectInstanciationDialogStep.WaitParameterValidation:
					if (typeof(NetworkMessageValue).IsInstanceOfType(_message))
					{
						if ((_message as NetworkMessageValue).Value.Equals(true))
						{
							this.iParameter++;
							// For 3 arguments, the validations move the index to 1 and then to 2.
							// The second of these switches step, so the reply to the third
							// argument is read as the result.
							if (this.iParameter >= this.netParameters.Count - 1)
								this.step = NetworkClientObjectInstanciationDialogStep.WaitInstanciationResult;
							this.Send(this.netParameters[this.iParameter]);
						}
						else
							this.Abort(new DispatcherException(String.Format("Serveur : Echec à la réception du parametre numéro {0} pour l'instanciation de {1}.", this.iParameter, this.netObjectInstanciation.TypeName)), true);
					}
					else
						this.Abort(new DispatcherException(String.Format("{0} : Valeur de type {1} attendue. Type reçu {2}.", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
					break;
				#endregion
				case NetworkClientObjectInstanciationDialogStep.WaitInstanciationResult:
					if (typeof(NetworkMessageValue).IsInstanceOfType(_message))
					{
						#region Analyse du résultat
						// The server can answer with an exception object as the value; the dialog
						// then aborts with it, so it becomes Result and the abort is sent back.
						if ((_message as NetworkMessageValue).Value is Exception)
						{
							this.Abort((_message as NetworkMessageValue).Value as Exception, true);
							return;
						}
						#endregion
						// Any non-exception value, including null, ends the dialog as its Result
						// and sends the end message.
						this.End((_message as NetworkMessageValue).Value, true);
					}
					else
						this.Abort(new DispatcherException(String.Format("{0} : Valeur de type {1} attendue. Type reçu {2}.", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
					break;
			}
		}
	}
}
