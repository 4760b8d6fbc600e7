/*
 * Loads a pipe-separated survey referential into a set, then counts the files that the pre-control
 * step kept. Traitement runs these two steps in that order. TraiteFichiers reads
 * PrecontrolDatExp.fichiersRetenus, so PrecontrolDatExp.FichiersExperimentaux must have filled
 * that list first. The count is reset on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Quatevia.FicsDatExp
{
    public static class ControlDatExp
    {

        #region Objets statiques
        /// <summary>
        /// Filled by ChargeReferentiel. RefEnquete is a struct with default value equality, so two
        /// lines with the same three fields give a single entry.
        /// </summary>
        public static HashSet<RefEnquete> hsRefEnquete = new HashSet<RefEnquete>();
        #endregion

        #region Variables statiques
        static Int32 nbFichiers;
        public static String Finess;
        public static String Periode;
        public static String Annee;
        public static String RepFichiers;
        public static String RepTravail;
        public static String FicRef;
        public static TypeIdentifiant Identifiant;
        public static List<String> ListFinessGeo = new List<String>();
        /// <summary>
        /// Becomes true only once ChargeReferentiel has read the whole file, and nothing here sets
        /// it back to false.
        /// </summary>
        public static Boolean refCharge = false;
        #endregion

        #region Méthodes statiques
        public static void Traitement()
        {
            ChargeReferentiel();
            TraiteFichiers();
        }

        public static void ChargeReferentiel()
        {
            hsRefEnquete.Clear();
            String ligne;
            String[] ligneDecoup;
            using (StreamReader sr = new StreamReader(FicRef, Encoding.Default))
            {
                while ((ligne = sr.ReadLine()) != null)
                {
                    // Each line needs at least three pipe-separated fields, and fields past the
                    // third are ignored. A shorter line throws IndexOutOfRangeException, which
                    // leaves the set partly filled and refCharge unchanged.
                    ligneDecoup = ligne.Split('|');
                    hsRefEnquete.Add(new RefEnquete() { NumEnq = ligneDecoup[0], NomEnq = ligneDecoup[1], EnteteEnq = ligneDecoup[2] });
                }
            }
            refCharge = true;
        }

        public static void TraiteFichiers()
        {
            nbFichiers = 0;

            try
            {
                // Item2 of each kept tuple is a file path, so nbFichiers ends equal to
                // fichiersRetenus.Count.
                foreach (var o in PrecontrolDatExp.fichiersRetenus.Select(n => n.Item2).ToList())
                {
                    nbFichiers++;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        public struct RefEnquete
        {

            #region variables membres de structures
            String numEnq;
            String nomEnq;
            String enteteEnq;
            #endregion

            #region accesseurs
            public String NumEnq { get { return this.numEnq; } set { this.numEnq = value; } }
            public String NomEnq { get { return this.nomEnq; } set { this.nomEnq = value; } }
            public String EnteteEnq { get { return this.enteteEnq; } set { this.enteteEnq = value; } }
            #endregion
        }
        
        public enum TypeIdentifiant
        {
            sejour=0,
            IPP=1
        }
    }
}
