using System;
using System.Runtime.CompilerServices;
using Quatevia.ePMSI.Tools;

namespace Quatevia.ePMSI.ePmsiInfo
{
    /// <summary>
    /// Paramètres générique pour l'info ePMSI
    /// </summary>
    public class ParamInfoPMSI
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ParamInfoPMSI()
        {
            _urlAdressEpmsi = ePMsi.urlAdressEpmsiWeb.TrimEnd('/') + "/epmsiinfo/";
            // Finess starts as an empty string rather than null.
            _finess = String.Empty;
        }

        string _urlAdressEpmsi;
        public string UrlAdressEpmsi
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _urlAdressEpmsi; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _urlAdressEpmsi = value; }
        }
        string _finess;
        public string Finess
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _finess; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _finess = value; }
        }
        int _annee;
        public int Annee
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _annee; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _annee = value; }
        }
        /// <summary>
        /// Unlike the period in GetVersions, this one is not nullable, so 0 is its default when it
        /// is not set.
        /// </summary>
        int _periode;
        public int Periode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _periode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _periode = value; }
        }
        EnumParamEpmsi.ChampPMSI _champDuPMSI;
        public EnumParamEpmsi.ChampPMSI ChampDuPMSI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _champDuPMSI; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _champDuPMSI = value; }
        }
        EnumParamEpmsi.StatutEtab _statutEtablissement;
        public EnumParamEpmsi.StatutEtab StatutEtablissement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _statutEtablissement; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _statutEtablissement = value; }
        }
        /// <summary>
        /// Has no default set in the constructor, so it starts at the enum's zero value.
        /// </summary>
        EnumParamEpmsi.TypeFichier _typeFichier;
        public EnumParamEpmsi.TypeFichier TypeFichier
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _typeFichier; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _typeFichier = value; }
        }
    }
}
