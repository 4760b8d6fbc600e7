/*
 * Sorts the .dat and .txt files of a directory into kept and rejected lists by matching each
 * file's first line against header texts from a pipe-separated referential. FichiersExperimentaux
 * resets the shared static state and drives the run. AnalyseFichiers loads the referential through
 * ChargerRefDatexp, then passes each header to RechercherEnq, which records matches in htFicsEnq
 * and repeats in htDoublons and lstEnqEnDoublons. A final pass rejects every survey key that
 * matched more than one file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Quatevia.FicsDatExp
{
    public static class PrecontrolDatExp
    {

        #region Variables statiques
        static List<String> fichiersIn = new List<String>();

        /// <summary>
        /// Kept entries are (survey key, file path), but rejected entries are (file path, TypeRejet
        /// name), so the item order differs between the two lists.
        /// </summary>
        public static List<Tuple<String,String>> fichiersRetenus = new List<Tuple<String, String>>();
        public static List<Tuple<String, String>> fichiersNonRetenus = new List<Tuple<String, String>>();
        #endregion

        #region Variables statiques
        /// <summary>
        /// Maps a survey key to the number of files that matched it. The first count is stored as
        /// the string "2" and later counts as Int32.
        /// </summary>
        public static Hashtable htDoublons = new Hashtable();
        public static String ficRefDatexp = String.Empty;
        /// <summary>
        /// Maps the uppercased first referential column to the third column, which is the text
        /// searched for in file headers.
        /// </summary>
        public static Hashtable htRefEnq = new Hashtable();
        public static Hashtable htFicsEnq = new Hashtable();
        public static List<String> lstEnqEnDoublons = new List<String>();
        #endregion

        #region Méthodes statiques
        public static void FichiersExperimentaux(String repFics,String ficRef)
        {
            try
            {
                fichiersIn.Clear();
                fichiersRetenus.Clear();
                fichiersNonRetenus.Clear();
                htDoublons.Clear();
                htFicsEnq.Clear();
                lstEnqEnDoublons.Clear();
                ficRefDatexp = ficRef;

                // A null or empty directory only resets the state and leaves every list empty,
                // with no error.
                if (!String.IsNullOrEmpty(repFics))
                {
                    if (Directory.Exists(repFics))
                    {
                        // Path.GetExtension keeps the case, so it is compared ignoring case: ".DAT" or
                        // ".Txt" files are collected too.
                        foreach (String fic in (from o in Directory.EnumerateFiles(repFics, "*.*") where new[] { ".dat", ".txt" }.Any(c => c.Equals(Path.GetExtension(o), StringComparison.OrdinalIgnoreCase)) select o))
                        {
                             fichiersIn.Add(fic);
                        }

                        // With no candidate file the referential is not loaded, so htRefEnq keeps
                        // its previous content.
                        if(fichiersIn.Count>0)
                            AnalyseFichiers();
                    }
                    else
                    {
                        throw new Exception(@"Le répertoire des fichiers (" + repFics + @") est inexistant. Veuillez réindiquer le chemin et relancer l'analyse.");
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        static void AnalyseFichiers()
        {
            try
            {
                ChargerRefDatexp();
                foreach (String fic in fichiersIn)
                {
                    using (StreamReader sr = new StreamReader(fic, Encoding.Default))
                    {
                        String enteteFic = sr.ReadLine();
                        // An empty file gives a null first line, which is rejected here as a
                        // header fault just like an empty line.
                        if (String.IsNullOrEmpty(enteteFic))
                        {
                            Tuple<String, String> tpRetNon = new Tuple<String, String>(fic, TypeRejet.entete.ToString());
                            fichiersNonRetenus.Add(tpRetNon);
                        }
                        else
                        {
                            if (!RechercherEnq(enteteFic, fic))
                            {
                                Tuple<String, String> tpRetNon = new Tuple<String, String>(fic, TypeRejet.entete.ToString());
                                fichiersNonRetenus.Add(tpRetNon);
                            }
                        }
                    }
                }
                
                // A key lands in lstEnqEnDoublons once for each extra file, so the first file kept
                // for it is also rejected here. Example: files A and then B both match key K. B
                // was rejected in RechercherEnq, A is rejected now, and no file stays kept for K.
                if (htDoublons.Count > 0)
                {
                    List<Tuple<String,String>> lstFicAdoublonner = new List<Tuple<String, String>>();
                    foreach (Tuple<String,String> tps in fichiersRetenus)
                    {
                        if (lstEnqEnDoublons.Contains(tps.Item1))
                        {
                            Tuple<String, String> tpRetNon = new Tuple<String, String>(tps.Item2, TypeRejet.doublons.ToString());
                            fichiersNonRetenus.Add(tpRetNon);
                            lstFicAdoublonner.Add(tps);
                        }
                    }

                    // Removal is done in a second loop because changing fichiersRetenus inside the
                    // foreach above would throw InvalidOperationException.
                    foreach (Tuple<String, String> tps in lstFicAdoublonner)
                    {
                        fichiersRetenus.Remove(tps);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static Boolean RechercherEnq(String ligne,String fic)
        {
            // Hashtable keys come in no set order, so when a header contains the texts of several
            // keys, which key wins is not fixed. The search stops at the first match and returns
            // true whether the file was kept or rejected as a duplicate.
            foreach (var cleEnq in htRefEnq.Keys)
            {
                if (ligne.IndexOf(htRefEnq[cleEnq].ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    if (!htFicsEnq.ContainsKey(cleEnq))
                    {
                        htFicsEnq.Add(cleEnq, fic);
                        Tuple<String, String> t = new Tuple<String, String>(cleEnq.ToString(), fic);
                        fichiersRetenus.Add(t);
                    }
                    else
                    {
                        lstEnqEnDoublons.Add(cleEnq.ToString());

                        Tuple<String, String> tpRetNon = new Tuple<String, String>(fic, TypeRejet.doublons.ToString());
                        fichiersNonRetenus.Add(tpRetNon);

                        if (htDoublons.ContainsKey(cleEnq))
                        {
                            // Example: a third file for the same key reads "2", converts it to 2
                            // and stores 3.
                            Int32 nb = Convert.ToInt32(htDoublons[cleEnq])+ 1;
                            htDoublons.Remove(cleEnq);
                            htDoublons.Add(cleEnq, nb);
                        }
                        else
                        {
                            htDoublons.Add(cleEnq, "2");
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        public static void ChargerRefDatexp()
        {
            String ligne = String.Empty;
            String[] ligneDecoup;
            Int32 positionCleEnq = 0;
            Int32 positionCleCorrespond = 2;

            List<String> lstLignes = new List<string>();
            htRefEnq.Clear();

            // The whole file is read and closed before any line is parsed.
            using (StreamReader sr = new StreamReader(ficRefDatexp, Encoding.Default))
            {
                while ((ligne = sr.ReadLine()) != null)
                {
                    lstLignes.Add(ligne);

                }
            }

            foreach (String ligneRef in lstLignes)
            {
                ligneDecoup = ligneRef.Split('|');
                // Lines with fewer than three fields are skipped. If two keys are equal after
                // uppercasing, Hashtable.Add throws ArgumentException and the load stops.
                if(ligneDecoup.Length>positionCleCorrespond)
                    htRefEnq.Add(ligneDecoup[positionCleEnq].ToUpper(), ligneDecoup[positionCleCorrespond]);
            }
        }
        #endregion

        /// <summary>
        /// Reasons are stored through ToString, so fichiersNonRetenus holds these member names.
        /// </summary>
        public enum TypeRejet { entete=0,doublons=1,nbchamps=2,enqueteInexistante=3 }
    }
}
