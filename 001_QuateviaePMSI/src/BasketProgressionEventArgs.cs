/*
 * Carries one progress notification as a type value plus two strings, all fixed at construction;
 * only getters are exposed, so a handler cannot change what other handlers of the same event
 * receive.
 */
using System;

namespace Quatevia.ePMSI
{
    public class BasketProgressionEventArgs : EventArgs
    {
        private BasketProgressionType _msgtype;
        private string _message;
        private string _messagedescription;

        #region Constructors

        /// <summary>
        /// Stores the arguments as given, with no null check, so Message or Description can be
        /// null.
        /// </summary>
        public BasketProgressionEventArgs(BasketProgressionType type, string message, string description)
        {
            _msgtype = type;
            _message = message;
            _messagedescription = description;
        }

        #endregion

        #region Public accessors

        public BasketProgressionType MessageType
        {
            get
            {
                return _msgtype;
            }
        }

        /// <summary>
        /// Message à usage de l'UI
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Message à usage interne
        /// </summary>
        public string Description
        {
            get
            {
                return _messagedescription;
            }
        }
        #endregion

    }
}
