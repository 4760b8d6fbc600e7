/*
 * Holds a generic set of query values: address, Finess, year, period, field, status and file type.
 * The constructor sets the address from a shared base URL and leaves the other values at their
 * type defaults.
 */
using System;
using Quatevia.ePMSI.Tools;

namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>
    /// Paramètres générique pour l'info ePMSI
    /// </summary>
    public class ParamInfoPMSI
    {
        public ParamInfoPMSI()
        {
            // TrimEnd removes every trailing '/' first, so "x" and "x/" both give "x/epmsiinfo/"
            // without a double slash.
            _urlAdressEpmsi = ePMsi.urlAdressEpmsiWeb.TrimEnd('/') + "/epmsiinfo/";
            // Finess starts as an empty string rather than null, while Annee and Periode start at
            // 0 and the enum values start at zero.
            _finess = String.Empty;
        }

        string _urlAdressEpmsi;
        public string UrlAdressEpmsi
        {
            get { return _urlAdressEpmsi; }
            set { _urlAdressEpmsi = value; }
        }
        string _finess;
        public string Finess
        {
            get { return _finess; }
            set { _finess = value; }
        }
        int _annee;
        public int Annee
        {
            get { return _annee; }
            set { _annee = value; }
        }
        int _periode;
        public int Periode
        {
            get { return _periode; }
            set { _periode = value; }
        }
        EnumParamEpmsi.ChampPMSI _champDuPMSI;
        public EnumParamEpmsi.ChampPMSI ChampDuPMSI
        {
            get { return _champDuPMSI; }
            set { _champDuPMSI = value; }
        }
        EnumParamEpmsi.StatutEtab _statutEtablissement;
        public EnumParamEpmsi.StatutEtab StatutEtablissement
        {
            get { return _statutEtablissement; }
            set { _statutEtablissement = value; }
        }
        EnumParamEpmsi.TypeFichier _typeFichier;
        public EnumParamEpmsi.TypeFichier TypeFichier
        {
            get { return _typeFichier; }
            set { _typeFichier = value; }
        }
    }
}
