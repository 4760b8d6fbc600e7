/*
 * Drives the client side of a remote method call as a step machine, where each server reply is
 * read according to the current step. The dispatcher's CallServerMethod opens the dialog, then
 * pumps the listener until State leaves Running and returns Result. The client sends the method
 * header once the opening is accepted. It then sends the parameters one at a time, each only after
 * the server accepts the previous message, and finishes with the value that comes back. A reply of
 * the wrong type, or a refusal, aborts the dialog with a DispatcherException, and that exception
 * becomes Result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Quatevia.ePMSI.Network
{
	/// <summary>
	/// Boîte de dialogue pour appel de méthode.
	/// </summary>
	public class NetworkClientMethodCallDialog : NetworkClientDialog
	{
		/// <summary>
		/// Each step names the reply expected next, so the same message type means something
		/// different at each step.
		/// </summary>
		public enum NetworkClientMethodCallDialogStep { Begin = 0, WaitMethodValidation, WaitParameterValidation, WaitReturnValue, End };
		private NetworkClientMethodCallDialogStep step;
		private NetworkMessageMethodHeader netMethodHeader;
		private List<NetworkMessageValue> netParameters;
		/// <summary>
		/// Index of the parameter most recently sent; it is only meaningful once the method header
		/// has been accepted.
		/// </summary>
		private int iParameter;

		public NetworkClientMethodCallDialog(NetworkClientDispatcher _dispatcher, int _connexionId, int _objectId, MethodInfo _methodInfo, object[] _parametersValues)
			: base(_dispatcher, _connexionId)
		{
			this.netParameters = new List<NetworkMessageValue>();
			this.name = "NetworkClientMethodCallDialog";

			this.netMethodHeader = new NetworkMessageMethodHeader(_objectId, _methodInfo);
			// A null argument array is treated as no parameters, so the call goes straight to
			// waiting for the return value after validation.
			if (_parametersValues != null)
			{
				for (int i = 0; i < _parametersValues.Length; i++)
					this.netParameters.Add(new NetworkMessageValue(_parametersValues[i]));
			}
		}

		/// <summary>
		/// Etape courante de la boîte de dialogue.
		/// </summary>
		private NetworkClientMethodCallDialogStep Step { get { return this.step; } }

		public override void Begin()
		{
			// The step is reset before anything is sent so that the first reply is read as the
			// answer to the opening message.
			this.step = NetworkClientMethodCallDialogStep.Begin;
			base.Begin();
			this.Send(new NetworkMessageDialogBegin(1));
		}

		public override void Receive(NetworkMessage _message)
		{
			base.Receive(_message);
			switch (this.step)
			{
				#region Case Begin
				case NetworkClientMethodCallDialogStep.Begin:
                    if (typeof(NetworkMessageValue).IsInstanceOfType(_message))
					{
						// Only a value equal to boolean true counts as acceptance; false or any
						// other value aborts the dialog.
						if ((_message as NetworkMessageValue).Value.Equals(true))
						{
							this.step = NetworkClientMethodCallDialogStep.WaitMethodValidation;
							this.Send(this.netMethodHeader);
						}
						else
							this.Abort(new DispatcherException(String.Format("{0} : Fermeture de la boîte de dialogue demandée.", this.GetType().Name)), true);
					}
					else
						this.Abort(new DispatcherException(String.Format("{0} : Valeur de type {1} attendue. Type reçu {2}.", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
					break;
				#endregion
				#region Case WaitMethodValidation
				case NetworkClientMethodCallDialogStep.WaitMethodValidation:
					if (typeof(NetworkMessageValue).IsInstanceOfType(_message))
					{
						if ((_message as NetworkMessageValue).Value.Equals(true))
						{
							// With 0 parameters nothing more is sent. With 1, it is sent and the
							// next reply is the return value. With 2 or more, the first is sent
							// and each further one waits for a validation.
							if (this.netParameters.Count == 0)
								this.step = NetworkClientMethodCallDialogStep.WaitReturnValue;
							else if (this.netParameters.Count == 1)
							{
								this.iParameter = 0;
								this.step = NetworkClientMethodCallDialogStep.WaitReturnValue;
								this.Send(this.netParameters[0]);
							}
							else
							{
								this.iParameter = 0;
								this.step = NetworkClientMethodCallDialogStep.WaitParameterValidation;
								this.Send(this.netParameters[0]);
							}
						}
						else
							this.Abort(new DispatcherException(String.Format("Serveur : Echec de l'invocation de {0}.", this.netMethodHeader.MethodName)), true);
					}
					else
						this.Abort(new DispatcherException(String.Format("{0} : Valeur de type {1} attendue. Type reçu {2}.", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
					break;
				#endregion
				#region case WaitParameterValidation
				case NetworkClientMethodCallDialogStep.WaitParameterValidation:
					if (typeof(NetworkMessageValue).IsInstanceOfType(_message))
					{
						if ((_message as NetworkMessageValue).Value.Equals(true))
						{
							this.iParameter++;
							// For 3 parameters: the first validation moves to index 1 (1 < 2, keep
							// validating), and the next moves to index 2 and switches step. The
							// reply to the last parameter is therefore read as the return value,
							// not as a validation.
							if (this.iParameter >= this.netParameters.Count - 1)
								this.step = NetworkClientMethodCallDialogStep.WaitReturnValue;
							this.Send(this.netParameters[this.iParameter]);
						}
						else
							this.Abort(new DispatcherException(String.Format("Serveur : Echec à la réception du parametre numéro {0} pour l'invocation de {1}.", this.iParameter, this.netMethodHeader.MethodName)), true);
					}
					else
						this.Abort(new DispatcherException(String.Format("{0} : Valeur de type {1} attendue. Type reçu {2}.", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
					break;
				#endregion
				#region case WaitReturnValue
				// Any value, null included, ends the dialog as Result, and passing true sends the
				// end message to the server.
				case NetworkClientMethodCallDialogStep.WaitReturnValue:
					if (typeof(NetworkMessageValue).IsInstanceOfType(_message))
						this.End((_message as NetworkMessageValue).Value, true);
					else
						this.Abort(new DispatcherException(String.Format("{0} : Valeur de type {1} attendue. Type reçu {2}.", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
					break;
				#endregion
			}
		}
	}
}
