/*
 * Holds one version entry read from the info page: the raw version text, the batch digits taken
 * after "ver", the parsed Version (null if parsing failed) and the signature text taken from the
 * next signature line.
 */
using System;

namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>
    /// Objet contenant les informations lié à la version de l'ePMSI
    /// </summary>
    public class VersionLogiciel
    {
        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _id_lot;
        /// <summary>
        /// Digits and separators taken from the text starting at "ver". It stays null when no "ver"
        /// follows position 0.
        /// </summary>
        public string ID_Lot
        {
            get { return _id_lot; }
            set { _id_lot = value; }
        }
        private Version _versionCalc;
        /// <summary>
        /// Parsed form of the version text, usable for ordering. It is null when the text does not
        /// parse as major.minor.
        /// </summary>
        public Version VersionCalc
        {
            get { return _versionCalc; }
            set { _versionCalc = value; }
        }

        private string _versionApplication;
        public string VersionApplication
        {
            get { return _versionApplication; }
            set { _versionApplication = value; }
        }

        private string _signatureApplication;
        public string SignatureApplication
        {
            get { return _signatureApplication; }
            set { _signatureApplication = value; }
        }

        private string _urlInfo;
        public string UrlInfo
        {
            get { return _urlInfo; }
            set { _urlInfo = value; }
        }
    }
}
