#region Namespaces
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using Microsoft.CSharp;
#endregion
namespace Quatevia.ePMSI.Network
{
    #region Delegates
    /// <summary>
    /// Closed and state-changed events share the same argument type, so a handler can serve both.
    /// </summary>
    public delegate void NetworkConnectionClosedEventHandler(object sender,NetworkConnectionEventArgs e); //évènement déclenché à chaque fois qu'une connexion est fermée
    public delegate void NetworkConnectionOpenedEventHandler(object sender,NetworkConnectionOpenedEventArgs e); //évènement déclenché à chaque fois qu'une connexion est ouverte
    public delegate void NetworkConnectionStateChangedEventHandler(object sender,NetworkConnectionEventArgs e); //évènement déclenché à chaque fois qu'une connexion change d'état
    public delegate void NetworkEmissionEventHandler(object sender,NetworkDataSendedEventArgs e); //évènement déclenché quand on veut envoyer des données
    public delegate void NetworkListenerStateChangedEventHandler(object sender,NetworkListenerEventArgs e);//évènement déclenché à chaque fois qu'il y a un changement d'état du listenner (de l'écouteur)
    /// <summary>
    /// Unlike the state-changed event above, this one may fire asynchronously, so handlers may run
    /// off the UI thread.
    /// </summary>
    public delegate void NetworkListenerLogEventHandler(object sender,NetworkListenerLogEventArgs e);//évènement déclenché à chaque fois qu'il y a un chgt d'état du listenner (de l'écoureur) (asynchrone)
    public delegate void NetworkObjectInstanciationEventHandler(object sender,NetworkObjectInstantiationEventArgs e);//évènement déclenché losrque l'on ouvre une connexion pour signaler un objet instancié
    public delegate void NetworkObjectReleaseEventHandler(object sender,NetworkObjectReleaseEventArgs e);//évènement déclenché lorsque l'on ferme une connexion pour signaler qu'un objet instancié a été détruit
    public delegate void NetworkReceptionEventHandler(object sender, NetworkDataReceivedEventArgs e); //évènement déclenché quand on reçoit des données
    #endregion

    //indique une "direction" de dialogue
    public enum NetworkConnectionState
    {
        Closed=0,
        Listening=1,
        Sending=2,
        Receiving=3
    }

    //indique un état de connexion
    public enum NetworkListenerState
    {
        Closed=0,
        Connecting=1,
        Listening=2,
        Closing=3,
        Crashed=4
    }

    /// <summary>
    /// Kind of event reported in a network log entry; Misc is the default zero value.
    /// </summary>
    public enum NetworkEventType
    {
        Misc=0,
        ConnectionOpened=1,
        ConnectionRejected=2,
        ConnectionClosed=3,
        ListenerOpened=4,
        ListenerClosed=5,
        Exception=6,
        DataReceived=7,
        DataSent=8,
        ObjectInstanciated=9,
        ObjectInstanciationRejected=10,
        ObjectReleased=11
    }

    //décrit d'où provient une erreur de connexion
    public enum UserExceptionLocation
    {
        Client=0,
        Server=1,
        Unknown=2
    }
}
