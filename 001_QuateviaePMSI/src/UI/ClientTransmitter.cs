/*
 * Sends a basket of files to a remote service from the UI thread, first picking credentials from
 * the configuration, then from the basket, and otherwise from a login dialog. The basket's
 * progression events are shown in a progress form while the transmission runs on a background
 * thread. The UI thread keeps pumping messages and passes any cancel request from the form to the
 * basket. Disconnect always follows the connect attempt. A worker exception is rethrown on the UI
 * thread and shown in the form, and the method returns only after the user closes that form.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Quatevia.ePMSI.UI {
	public static class ClientTransmitter {

		#region public functions
		
		/// <summary>
		/// Transmit Basket according to EPOP Configuration
		/// </summary>
		/// <param name="_basket">Basket to transmit.</param>
		/// <param name="_configuration">EPOPConfiguration to transmit.</param>
		public static bool TransmitBasket(Basket _basket, EPOPClientConfiguration _configuration) {
			//
			// Validations prélables.
			//
			if (_basket.FilesCount == 0) {
				// An empty basket fails before any dialog is shown or connection is made.
				throw new Exception(Messages.strErrorBasketEmpty);
			}

			//
			// Collecte des information utilisateur
			//
			string userLogin = "";
			string userPassword = "";

			// Utilisateur
			if (_configuration.EpmsiUser == null || _configuration.EpmsiUser.Equals(string.Empty)) {
				// Identifiant
				if (_basket.EpmsiLogin == null || _basket.EpmsiLogin.Equals(string.Empty)) {
					string info = "";
					// The dialog hint depends on a substring of the lower-cased URL; when neither
					// matches, the hint stays empty.
					if (_configuration.EpmsiURL.ToLower().Contains(Messages.EpmsiurlDiamant)) {
						info = Messages.strDiamantInformation;
					} else if (_configuration.EpmsiURL.ToLower().Contains(Messages.EpmsiurlZephir)) {
						info = Messages.strZephirInformation;
					}
					if (!EPMSILoginForm.Identify(ref userLogin, ref userPassword, info)) {
						// When the dialog reports no identification, nothing is connected and the
						// method returns false.
						return false;
					}
				} else {
					userLogin = _basket.EpmsiLogin;
					userPassword = _basket.EpmsiPassword;
				}
			} else {
				userLogin = _configuration.EpmsiUser;
				userPassword = _configuration.EpmsiPassword;
			}

			//
			// Affiche le formulaire de progression
			//
			var pForm = new ClientProgressionForm();
			pForm.Show();
			// Abonne aux évènements de progression.
			BasketProgressionEventHandler bpEH = (s, pe) => {
				if (pForm != null) {
					pForm.ShowMessage(pe.MessageType, (pe.MessageType == BasketProgressionType.Error ? "ERREUR #" : pe.MessageType == BasketProgressionType.Warning ? "AVERTISSEMENT #" : "") + pe.Message, pe.Description);
				}
			};
			// The handler is removed in the outer finally, so repeated calls on the same basket do
			// not stack handlers.
			_basket.Progression += bpEH;

			bool result = false;
			try {
				try {
					Exception thEx = null;
					try {
						//
						// Connection à EPOP
						//
						if (_configuration.DirectConnect) {
							_basket.Connect(_configuration.EpmsiURL, userLogin, userPassword, _configuration.UseProxy, _configuration.ProxyHost, _configuration.ProxyPort, _configuration.UseProxyAutentification, _configuration.ProxyUser, _configuration.ProxyPassword);
						} else {
							_basket.Connect(_configuration.EpopServerIP, _configuration.EpopServerPort, userLogin, userPassword, _configuration.EncryptTransmission);
						}

						//
						// Transmission du panier.
						//
						Thread th = new Thread(delegate () {
							try {
								// Both result and thEx are written on the worker thread and read
								// only after the polling loop sees the thread end.
								result = _basket.TransmitPanier();
							} catch (Exception ex) {
								result = false;
								thEx = ex;
							}
						});
						th.Name = "TransmissionBasket";
						th.Priority = ThreadPriority.AboveNormal;
						th.IsBackground = true;
						th.Start();
						// Busy-polls while pumping messages so the form stays responsive; the
						// cancel flag is copied only while the basket is not already cancelling.
						while (th.IsAlive) {
							Application.DoEvents();
							if (pForm != null && pForm.CancelNeeded && !_basket.CancelNeeded) {
								_basket.CancelNeeded = true;
							}
						}
					} finally {
						//Deconnection
						_basket.Disconnect();
					}
					if (thEx != null) {
						// Raised only after Disconnect has run, so the catch below handles it.
						throw thEx;
					}

					//
					// Tout s'est bien passé !
					//
					pForm.Terminated = true;
				} 
				//
				// Erreur
				//
				catch (Exception ex) {
					// Connect, transmission and disconnect errors are shown in the form rather
					// than propagated to the caller.
					pForm.ShowMessage(BasketProgressionType.Error, ex.Message, ex.ToString());
					pForm.Terminated = true;
				}
				// Blocks until the user closes the progress form.
				while (pForm.Visible) {
					Application.DoEvents();
				}
			} 
			//
			// Finalise.
			//
			finally {
				// Désabonne des évènements de progression.
				_basket.Progression -= bpEH;
				pForm.Close();
				pForm = null;
			}
			return result;
		}
		#endregion
	}

}
