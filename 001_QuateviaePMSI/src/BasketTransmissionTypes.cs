/*
 * Declares the contract for a basket transmitter: clear it, add named text values or files, then
 * send everything in one TransmitData call, with progress reported through handlers that carry a
 * severity level.
 */
#region Namespaces
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using Microsoft.CSharp;
using Quatevia.ePMSI.Connect_ePASS;
#endregion
namespace Quatevia.ePMSI
{
    public delegate void BasketProgressionEventHandler(object sender, BasketProgressionEventArgs e);
    public enum BasketProgressionType : int
    {
        Information=0,
        Warning=1,
        Error=2,
        Done=3
    }
    #region Basket Transmitter Interface
    public interface IBasketTransmitterInterface
    {
        string HelloWorld(string _message);
        void Clear();
        void Add(string name, string value);
        void Add(string name, FileInfo fileinfo);
        /// <summary>
        /// Sends the accumulated entries and returns the outcome as a string; the flag asks for a
        /// login test run.
        /// </summary>
        string TransmitData(bool _testLogin);
        void TestURL();
        IWebProxy CreerProxyEpop();
    }
    #endregion
}
