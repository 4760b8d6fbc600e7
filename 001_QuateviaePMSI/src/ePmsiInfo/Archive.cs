/*
 * Finds, among zip archives in a backup folder, the one whose unpacked contents match a given
 * signature, and can also unpack a single archive into a scratch folder. ControlBackUpFile and
 * SearchBackUpFile build a file-name pattern, list the matching archives and pass them to
 * UnzipResultFromSearch. That method unpacks each archive with its companion .rss.zip into the
 * temp folder, filters and sorts the files, and checks them with Signature.VerifSignList. The temp
 * folder is shared state: EmptyUnzipDirectory moves it off the backup folder and clears it before
 * extraction, and SupprimeFichiers deletes its files. DossierSauvegarde must be set before any
 * search.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using Quatevia.ePMSI.Properties;

namespace Quatevia.ePMSI.ePmsiInfo
{
    public class Archive
    {
        private string dossierSauvegarde;
        private string dossierTemp;
        /// <summary>
        /// Files with these extensions are left out of the signature check, not kept; see
        /// ListeFiltree.
        /// </summary>
        private string[] _extensionsFiltrees = { ".dat", ".pdf", ".int" };
        /// <summary>
        /// Extra files copied into the temp folder beside each archive's contents so that they take
        /// part in the signature check.
        /// </summary>
        private FileInfo[] _fichiersSupplementCalcSignature = null;

        public string DossierSauvegarde
        {
            get { return dossierSauvegarde; }
            // Normalises the path to exactly one trailing backslash, so D:\Sauv\\ becomes
            // D:\Sauv\, because later code appends file names directly; a null value throws from
            // TrimEnd.
            set { dossierSauvegarde = value.TrimEnd('\\') + "\\"; }
        }

        public string RepertoireTmp
        {
            get { return dossierTemp; }
            // Same normalisation, needed because file paths are built as dossierTemp + name.
            set { dossierTemp = value.TrimEnd('\\') + "\\"; }
        }

        public string[] ExtensionsFiltrees
        {
            get { return _extensionsFiltrees; }
            set { _extensionsFiltrees = value; }
        }

        public FileInfo[] FichiersSupplementCalcSignature
        {
            get { return _fichiersSupplementCalcSignature; }
            set { _fichiersSupplementCalcSignature = value; }
        }

        /// <summary>
        /// Checks only archives named after nomArchiveRecherchee and returns the matching one's
        /// path without .zip. Throws if the folder is unset or missing, if no name matches, or,
        /// from UnzipResultFromSearch, if no signature matches.
        /// </summary>
        public string ControlBackUpFile(string nomArchiveRecherchee, string signatureRecherchee)
        {
            if (String.IsNullOrEmpty(dossierSauvegarde))
            {
                throw new Exception(Resources.ERROR_NO_SAVE_FOLDER);
            }

            // Trailing dots collapse to one so the pattern is name.*.zip: "abc.." gives
            // "abc.*.zip".
            nomArchiveRecherchee = nomArchiveRecherchee.TrimEnd('.') + ".";
            string recherche = nomArchiveRecherchee + "*.zip";

            if (!Directory.Exists(dossierSauvegarde))
            {
                throw new EPmsiInfoException(EPmsiInfoException.CodErreur.DOSSIER_INEXITANT, string.Format(Resources.MSG_DOSSIER_INEXISTANT, dossierSauvegarde));
            }

            string[] listeArchives = Directory.GetFiles(dossierSauvegarde, recherche);

            if (listeArchives.Length == 0)
            {
                throw new EPmsiInfoException(EPmsiInfoException.CodErreur.ARCHIVE_TRANSMISE_NON_TROUVE, string.Format(Resources.MSG_ARCHIVE_TRANSMISE_NON_TROUVE, nomArchiveRecherchee + "*.zip"));
            }

            return UnzipResultFromSearch(listeArchives, signatureRecherchee);
        }

        public string SearchBackUpFile(string finess, string annee, string periode, string signature)
        {
            return SearchBackUpFile(finess, annee, periode, signature, "");
        }

        /// <summary>
        /// Tries the exact archive name first. Any failure there, including a missing file or a
        /// signature mismatch, is swallowed, and the search falls back to the finess/annee/periode
        /// pattern over the whole folder.
        /// </summary>
        public string SearchBackUpFile(string finess, string annee, string periode, string signature, string nomArchiveRecherchee)
        {
            if (String.IsNullOrEmpty(dossierSauvegarde))
            {
                throw new Exception(Resources.ERROR_NO_SAVE_FOLDER);
            }

            if (!Directory.Exists(dossierSauvegarde))
            {
                throw new EPmsiInfoException(EPmsiInfoException.CodErreur.DOSSIER_INEXITANT, string.Format(Resources.MSG_DOSSIER_INEXISTANT, dossierSauvegarde));
            }

            if (!String.IsNullOrEmpty(nomArchiveRecherchee))
            {
                nomArchiveRecherchee = nomArchiveRecherchee.TrimEnd('.') + ".";
                string recherche1 = nomArchiveRecherchee + "*.zip";
                string[] listearchives = Directory.GetFiles(dossierSauvegarde, recherche1);

                try
                {
                    if (listearchives.Length == 0)
                    {
                        throw new EPmsiInfoException(EPmsiInfoException.CodErreur.ARCHIVE_TRANSMISE_NON_TROUVE, string.Format(Resources.MSG_ARCHIVE_TRANSMISE_NON_TROUVE, nomArchiveRecherchee + "*.zip"));
                    }

                    return UnzipResultFromSearch(listearchives, signature);
                }
                catch
                {
                }
            }

            // Empty parts are skipped: finess "F", an empty annee and periode "P" give
            // "F.P.*.zip"; with all three empty the pattern is "*.zip", which matches every
            // archive in the folder.
            string sDebutnomArchive = "";
            if (!String.IsNullOrEmpty(finess))
            {
                sDebutnomArchive += finess + ".";
            }
            if (!String.IsNullOrEmpty(annee))
            {
                sDebutnomArchive += annee + ".";
            }
            if (!String.IsNullOrEmpty(periode))
            {
 sDebutnomArchive += periode + ".";
            }

            sDebutnomArchive += "*.";
            string recherche = sDebutnomArchive + "zip";
            string[] listeArchives = Directory.GetFiles(dossierSauvegarde, recherche);

            if (listeArchives.Length == 0)
            {
                throw new EPmsiInfoException(EPmsiInfoException.CodErreur.DOSSIER_VIDE, string.Format(Resources.MSG_DOSSIER_VIDE, dossierSauvegarde));
            }

            return UnzipResultFromSearch(listeArchives, signature);
        }

        /// <summary>
        /// Unpacks one archive into the cleared temp folder. On failure the temp folder's files are
        /// deleted and the error is rethrown wrapped, so the method either returns true or throws.
        /// </summary>
        public bool DezipperFichier(string filepath)
        {
            var unzipOk = false;

            try
            {
                EmptyUnzipDirectory();

                ZipFile.ExtractToDirectory(filepath, dossierTemp);
                unzipOk = true;
            }
            catch (Exception ex)
            {
                SupprimeFichiers(dossierTemp);
                unzipOk = false; ;
                throw new Exception(ex.Message, ex);
            }

            return unzipOk;
        }

        private void EmptyUnzipDirectory()
        {
            // The temp folder is moved to a Temp_EPMSI subfolder when it is unset or equal to the
            // backup folder, because clearing it deletes every file directly inside and would
            // erase the backup archives.
            if (string.IsNullOrEmpty(dossierTemp) || dossierTemp.Trim() == dossierSauvegarde.Trim())
            {
                RepertoireTmp = DossierSauvegarde + "Temp_EPMSI";
            }

            if (!Directory.Exists(dossierTemp))
            {
                Directory.CreateDirectory(dossierTemp);
            }
            else
            {
                // Only top-level files are removed; subfolders left by earlier extractions remain.
                SupprimeFichiers(dossierTemp);
            }
        }

        /// <summary>
        /// Returns the first archive, in the given order, whose unpacked files match
        /// signatureRecherchee, as its path without .zip; throws ARCHIVE_NON_TROUVE when none
        /// match.
        /// </summary>
        private string UnzipResultFromSearch(string[] listeArchives, string signatureRecherchee)
        {
            string fichier;
            string[] listeFichier = null;
            string[] listeFichierFiltre = null;
            Signature signature = new Signature();

            EmptyUnzipDirectory();

            foreach (string nomArchive in listeArchives)
            {
                if (nomArchive.EndsWith(".rss.zip")) continue; // a companion, unpacked with its archive
                // Cleared for each archive because ExtractToDirectory throws when a file it writes
                // already exists, and the previous archive's files would also distort the check.
                EmptyUnzipDirectory();

                try
                {
                    ZipFile.ExtractToDirectory(nomArchive, dossierTemp);
                }
                catch (Exception ex)
                {
                    SupprimeFichiers(dossierTemp);
                    throw new Exception(ex.Message + Environment.NewLine + nomArchive);
                }

                // The companion name is derived from the main one, so X.zip gives X.rss.zip; a
                // missing companion makes the whole search throw.
                fichier = nomArchive.Substring(0, nomArchive.LastIndexOf(".zip")) + ".rss.zip";

                try
                {
                    ZipFile.ExtractToDirectory(fichier, dossierTemp);
                }
                catch (Exception ex)
                {
                    SupprimeFichiers(dossierTemp);
                    throw new Exception("Erreur lors du dezippage du fichier : " + fichier + Environment.NewLine + ex.Message);
                }

                #region Ajout des fichiers a calc signature
                if (_fichiersSupplementCalcSignature != null)
                {
                    try
                    {
                        foreach (FileInfo fileInfo in _fichiersSupplementCalcSignature)
                        {
                            // Files already present, such as ones unpacked from the archive, are
                            // kept and not overwritten.
                            if (!File.Exists(dossierTemp + fileInfo.Name))
                            {
                                fileInfo.CopyTo(dossierTemp + fileInfo.Name);
                            }
                        }
                    }
                    catch
                    {
                        throw new ArgumentException("Erreur lors de l'ajout des fichiers supplémentaire pour calculer la signature.", fichier);
                    }
                }
                #endregion

                listeFichier = Directory.GetFiles(dossierTemp);
                if (_extensionsFiltrees != null && _extensionsFiltrees.Length > 0)
                {
                    listeFichierFiltre = ListeFiltree(listeFichier, _extensionsFiltrees);
                }
                else
                {
                    listeFichierFiltre = listeFichier;
                }
                // Sorted by full path so the list passed to VerifSignList has a fixed order
                // whatever GetFiles returns.
                Array.Sort(listeFichierFiltre);

                // Calcul du resultat de la signature
                if (signature.VerifSignList(listeFichierFiltre, signatureRecherchee))
                {
                    // On a match the temp folder is cleared; on a mismatch its files stay until
                    // the next archive's EmptyUnzipDirectory.
                    SupprimeFichiers(dossierTemp);
                    return nomArchive.Substring(0, nomArchive.LastIndexOf(".zip"));
                }
            }

            throw new EPmsiInfoException(EPmsiInfoException.CodErreur.ARCHIVE_NON_TROUVE, Resources.MSG_ARCHIVE_NON_TROUVE);
        }

        /// <summary>
        /// Deletes only files directly inside dossier, not subfolders; a missing folder raises
        /// DirectoryNotFoundException.
        /// </summary>
        public static void SupprimeFichiers(string dossier)
        {
            try
            {
                if (!Directory.Exists(dossier))
                {
                    throw new DirectoryNotFoundException();
                }

                foreach (string deleteFile in Directory.GetFiles(dossier))
                {
                    File.Delete(deleteFile);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the files whose names end with none of the filters. They are joined with ';' and
        /// then split back, so an empty result is an array holding one empty string.
        /// </summary>
        public static string[] ListeFiltree(string[] listeFichiers, string[] listeFiltres)
        {
            IEnumerator ienum = listeFichiers.GetEnumerator();
            string sListeFiltree = string.Empty;

            bool first = true;
            while (ienum.MoveNext())
            {
                int i = 0;
                // i counts the filters that did not match, and the file is added only when i
                // reaches listeFiltres.Length, so an empty filter list adds nothing. With filters
                // .dat, .pdf and .int, a.txt is kept and b.pdf is dropped.
                foreach (string filtreNomFichier in listeFiltres)
                {
                    if (ienum.Current.ToString().EndsWith(filtreNomFichier))
                    {
                        break;
                    }

                    i++;
                    if (i == listeFiltres.Length)
                    {
                        if (!first)
                        {
                            sListeFiltree += ";";
                        }

                        sListeFiltree += ienum.Current.ToString();
                        first = false;
                    }
                }
            }

            return sListeFiltree.Split(';');
        }
    }
}
