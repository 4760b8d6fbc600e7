/*
 * Represents a success flag and a list of messages, mapped to the JSON keys "success" and
 * "messages" through Newtonsoft attributes, and can also be built from a plain-text reply that
 * starts with OK.
 */
using Newtonsoft.Json;
using System;
using System.Web;

namespace Quatevia.ePMSI
{
    public class ResultReponseJson
    {
        private bool _Success;
        [JsonProperty(PropertyName = "success")]
        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }

        private String[] _Messages;
        [JsonProperty(PropertyName = "messages")]
        public String[] Messages
        {
            get { return _Messages; }
            set { _Messages = value; }
        }

        /// <summary>
        /// Strips leading CR/LF from each message, joins them with CRLF and trims trailing CR/LF:
        /// messages "\r\nA" and "B" give "A\r\nB". Null Messages gives an empty string.
        /// </summary>
        public string MessagesAffichage
        {
            get
            {
                string retour = "";
                if (Messages != null)
                {
                    foreach (string s in Messages)
                    {
                        retour += s.TrimStart(new char[] { '\r', '\n' }) + "\r\n";
                    }
                }
                return retour.TrimEnd(new char[] { '\r', '\n' });
            }
        }
    
        /// <summary>
        /// Pour désérialiser les messages véhiculés en utilisant directement la valeur 
        /// en retour (ancien format)
        /// </summary>
        public static ResultReponseJson DeserializeDepuisAncienFormat(string val)
        {
            var retour = new ResultReponseJson();
            // The OK test ignores case and surrounding whitespace; the text after leading
            // whitespace and the two OK characters, minus leading CR/LF, becomes the single
            // message: "OK\r\nFichier reçu" gives "Fichier reçu".
            if (val.Trim().ToUpper().StartsWith("OK"))
            {
                retour.Success = true;
                val = val.TrimStart().Substring(2).TrimStart(new char[] { '\r', '\n' });
                retour.Messages = new string[] { val };
            }
            else
            {
                // Any other reply, including empty text, is a failure whose whole text, minus
                // leading CR/LF, becomes the only message.
                retour.Success = false;
                retour.Messages = new string[] { val.TrimStart(new char[] { '\r', '\n' }) } ;
            }
            return retour;
        }
    }

}
