/*
 * Builds, checks and repackages PMSI archive ZIP packages inside a working directory.
 * RepertoireTemporaire must be set first, because every working path is derived from it.
 * construitArchive zips the queued files, nests that zip in an info file and can AES-encrypt it
 * with a key wrapped by the certificate's RSA key; it then writes an XML descriptor and two hash
 * files and packs four entries. verifieArchive extracts such a package and checks both hash pairs,
 * and recupereInfosArchive loads the descriptor back into the fields. genereFichierePMSI
 * repackages a basket whole or in numbered parts, and these four operations empty the working
 * directory's files before and after running.
 */
using System;
using System.Collections;
using System.IO.Compression;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Holds one archive's descriptor metadata and the queue of files to pack. The same instance is
    /// reused across operations, so razArchive and recupereInfosArchive overwrite whatever an
    /// earlier call left in the fields.
    /// </summary>
    public class ePOPArchive
    {
        /// <summary>
        /// These five paths are computed only by the RepertoireTemporaire setter. They stay null
        /// until that setter runs, and every file operation below relies on them.
        /// </summary>
        private string m_PathZipArchiveInfo;
        private string m_PathZipArchivePopFinalSansManifest;
        /// <summary>
        /// genereDesc writes the XML descriptor to this path in all three of its calls, and
        /// recupereInfosArchive parses the descriptor from here.
        /// </summary>
        private string m_PathZipArchivekxPopFinalSansManifest;

        /// <summary>
        /// Receives a one-line hash, either of the info file or of a split chunk; verifieArchive
        /// checks the info file against it.
        /// </summary>
        private string m_PathZipArchivePopFinal;
        /// <summary>
        /// Receives the one-line hash of the descriptor written by genereDesc; verifieArchive
        /// checks the descriptor against it.
        /// </summary>
        private string m_PathZipArchiveDescFinal;

        private string m_RepertoireTemporaire;
        /// <summary>
        /// Holds the paths queued by ajoutFichier, in call order. construitArchive zips them under
        /// their bare file names, and the ArchiveID fallback casts them to string[].
        /// </summary>
        private ArrayList m_CollectionZip;

        /// <summary>
        /// Each metadata field is written as a CDATA element by genereDesc and read back by
        /// recupereInfosArchive. razArchive resets them to empty strings or to Constantes defaults.
        /// </summary>
        string m_sFinessErogates;
        string m_sAnnee;
        string m_sPeriode;
        string m_sTypeArchive;        
        string m_sApplicationGeneratrice;
        string m_sSignatureApplicationGeneratrice;
        string m_sApplicationCible;
        string m_sChampPMSI;
        string m_sStatut;
        string m_sDatafileName;
        string m_sArchiveFilePath;
        /// <summary>
        /// Written under the element TYPE_RECUEIL; in a split export, genereFichierePMSI sets it to
        /// the number of parts.
        /// </summary>
        string m_sNbPartiesArchive;
        /// <summary>
        /// Written under NUMDS; in a split export it is the zero-based part index, while the chunk
        /// files are numbered from 1.
        /// </summary>
        string m_sNumeroArchive;
        string m_sCommentaire;        
        string m_sArchiveID;
        string m_sSignaturePOP;        

        /// <summary>
        /// Set by callers or read from the CRYPTE element. When true, construitArchive generates a
        /// fresh AES key and IV and stores their RSA-wrapped Base64 forms in the two fields below.
        /// </summary>
        bool m_bIscrypted;

        string m_Secretkey;
        string m_Secretkeysalt;

        /// <summary>
        /// Raw certificate bytes passed to the X509Certificate2 constructor. When encryption is
        /// requested and this is null, construitArchive throws Constantes.noEPassCertif.
        /// </summary>
        Byte[] m_sePassCertifFileName;

        /// <summary>
        /// genereDesc writes Constantes.yes when this equals Constantes.iHVI and Constantes.no for
        /// any other value.
        /// </summary>
        int m_OnlyHvi;

        /// <summary>
        /// Starts with the same part, index, data-file, certificate and HVI defaults that
        /// razArchive restores, and takes its signature from Basket.CalculateEpopSigning. The
        /// temporary directory must still be set before any file operation.
        /// </summary>
        public ePOPArchive() {

            m_sNbPartiesArchive = Constantes.NumeroArchive;
            m_sNumeroArchive = Constantes.IndexArchive;
            m_sDatafileName = Constantes.DataFileName;
            m_sePassCertifFileName = Properties.Certificates.secure_epass;
            m_OnlyHvi = Constantes.iHVI;

            m_CollectionZip = new ArrayList();

            SignaturePOP = Basket.CalculateEpopSigning();
        }

        /// <summary>
        /// Réperoire temporaire de travail
        /// </summary>
        public string RepertoireTemporaire
        {
            get
            {
                return m_RepertoireTemporaire;
            }

            set
            {
                m_RepertoireTemporaire = value;

                // Paths are built by plain concatenation, not Path.Combine, so the directory
                // string must already end with a separator unless the constants supply one.
                // Reassigning the directory recomputes all five paths together.
                m_PathZipArchiveInfo = m_RepertoireTemporaire + Constantes.ArchiveInfoFile;
                m_PathZipArchivePopFinalSansManifest = m_RepertoireTemporaire + Constantes.FichierPopSansManifest;
                m_PathZipArchivekxPopFinalSansManifest = m_RepertoireTemporaire + Constantes.FichierPopkxSansManifest;
                m_PathZipArchivePopFinal = m_RepertoireTemporaire + Constantes.ePOPFile;
                m_PathZipArchiveDescFinal = m_RepertoireTemporaire + Constantes.DescFile;
            }
        }

        /// <summary>
        /// Numéro Finess 9 caractères de l'établissement ayant produit l'ARCHIVE
        /// </summary>
        public string Finess
        {
            get
            {
                return m_sFinessErogates;
            }

            set
            {
                m_sFinessErogates = value;
            }
        }

        /// <summary>
        /// Année de période de soins de l'ARCHIVE sous le format AAAA. Exemple : 2012.
        /// </summary>
        public string Annee
        {
            get
            {
                return m_sAnnee;
            }

            set
            {
                m_sAnnee = value;
            }
        }

        /// <summary>
        /// Nom du logiciel métier ayant généré l'ARCHIVE (Exemple : FILEMAKER)
        /// </summary>
        public string ApplicationGeneratrice
        {
            get
            {
                return m_sApplicationGeneratrice;
            }

            set
            {
                m_sApplicationGeneratrice = value;
            }
        }

        /// <summary>
        /// Signature du logiciel métier ayant généré l'ARCHIVE
        /// </summary>
        public string SignatureApplicationGeneratrice
        {
            get
            {
                return m_sSignatureApplicationGeneratrice;
            }

            set
            {
                m_sSignatureApplicationGeneratrice = value;
            }
        }

        /// <summary>
        /// Code du champ de l'application ayant généré cette ARCHIVE
        /// (exemples : MCO, SSR, ...).
        /// </summary>
        public string ChampPMSI
        {
            get
            {
                return m_sChampPMSI;
            }

            set
            {
                m_sChampPMSI = value;
            }
        }

        /// <summary>
        /// Etat de traitement de l'archive
        /// </summary>
        public string Statut
        {
            get
            {
                return m_sStatut;
            }

            set
            {
                m_sStatut = value;
            }
        }

        /// <summary>
        /// Application destinataire de l'ARCHIVE.
        /// </summary>
        public string ApplicationCible
        {
            get
            {
                return m_sApplicationCible;
            }

            set
            {
                m_sApplicationCible = value;
            }
        }

        /// <summary>
        /// Période de soins concernée par l'ARCHIVE
        /// </summary>
        public string Periode
        {
            get
            {
                return m_sPeriode;
            }

            set
            {
                m_sPeriode = value;
            }
        }

        /// <summary>
        /// Type fonctionnel de l'ARCHIVE
        /// </summary>
        public string TypeArchive
        {
            get
            {
                return m_sTypeArchive;
            }

            set
            {
                m_sTypeArchive = value;
            }
        }

        /// <summary>
        /// Chemin d'accès complet de l'ARCHIVE à générer
        /// </summary>
        public string ArchiveFilePath
        {
            get
            {
                return m_sArchiveFilePath;
            }

            set
            {
                m_sArchiveFilePath = value;
            }
        }

        /// <summary>
        /// Nombre de parties de l'ARCHIVE
        /// </summary>
        public string NbPartiesArchive
        {
            get
            {
                return m_sNbPartiesArchive;
            }

            set
            {
                m_sNbPartiesArchive = value;
            }
        }

        /// <summary>
        /// Numéro de la partie de l'ARCHIVE
        /// </summary>
        public string NumeroArchive
        {
            get
            {
                return m_sNumeroArchive;
            }

            set
            {
                m_sNumeroArchive = value;
            }
        }
        /// <summary>
        /// Identifiant de l'ARCHIVE. S'il n'est pas renseigné, il est calculé
        /// à partir de la liste des fichiers de l'archive
        /// </summary>
        public string ArchiveID
        {
            get
            {
                if (string.IsNullOrEmpty(m_sArchiveID))
                {
                    // A null or empty stored ID falls back to a value computed from the queued
                    // paths, so the result changes as ajoutFichier adds files. genereDesc writes
                    // the stored field, not this getter.
                    return ControlIntegrite.CalculVersion((string[])m_CollectionZip.ToArray(typeof(System.String)));
                }
                else
                {
                    return m_sArchiveID;
                }
            }

            set
            {
                m_sArchiveID = value;
            }
        }

        /// <summary>
        /// Signature de l'ARCHIVE POP
        /// </summary>
        public string SignaturePOP
        {
            get
            {
                return m_sSignaturePOP;
            }

            set
            {
                m_sSignaturePOP = value;
            }
        }
        /// <summary>
        /// Nom du fichier de données PMSI
        /// </summary>
        public string DatafileName
        {
            get
            {
                return m_sDatafileName;
            }

            set
            {
                m_sDatafileName = value;
            }
        }
        /// <summary>
        /// commentaires
        /// </summary>
        public string Commentaire
        {
            get
            {
                return m_sCommentaire;
            }

            set
            {
                m_sCommentaire = value;
            }
        }
        /// <summary>
        /// L'archive est cryptée ?
        /// </summary>
        public bool Iscrypted
        {
            get
            {
                return m_bIscrypted;
            }

            set
            {
                m_bIscrypted = value;
            }
        }

        /// <summary>
        /// After an encrypted construitArchive, holds the Base64 form of the AES key encrypted with
        /// the certificate's RSA public key; genereDesc writes it as A_CRYPTE.
        /// </summary>
        public string Secretkey
        {
            get
            {
                return m_Secretkey;
            }

            set
            {
                m_Secretkey = value;
            }
        }

        /// <summary>
        /// After an encrypted construitArchive, holds the Base64 form of the RSA-encrypted IV;
        /// genereDesc writes it as AA_CRYPTE.
        /// </summary>
        public string Secretkeysalt
        {
            get
            {
                return m_Secretkeysalt;
            }

            set
            {
                m_Secretkeysalt = value;
            }
        }

        public byte[] ePassCertifFileName
        {
            get
            {
                return m_sePassCertifFileName;
            }

            set
            {
                m_sePassCertifFileName = value;
            }
        }

        public int OnlyHvi
        {
            get
            {
                return m_OnlyHvi;
            }

            set
            {
                m_OnlyHvi = value;
            }
        }

        /// <summary>
        /// ajout de fichiers à la lsite des fichiers à intégrer dans l'archive
        /// </summary>
        /// <param name="sFilePath">fichier à intégrer a liste</param>
        public void ajoutFichier(string sFilePath)
        {
            try {
                // Nothing is checked here, so a missing path fails only later in construitArchive.
                // Two paths with the same file name become two zip entries with the same name.
                m_CollectionZip.Add(sFilePath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
        }
        /// <summary>
        /// Construit l'archive à partir de la liste des fichiers, du descriptif d'archive
        /// et des fichiers de contrôle d'intégrité, compressés au format ZIP
        /// </summary>
        /// <returns>est ce que l'archive est construite et sans erreur</returns>
        public bool construitArchive()
        {
            
            StreamWriter writer = null;
            try
            {
                // Clears leftovers first, so the fixed file names used below start from nothing.
                ViderRepertoireTemporaire();

                // Step one zips the queued files into the intermediate archive. Any missing path
                // throws and is rewrapped by the outer catch.
                using (var fsArchive = new FileStream(m_PathZipArchivePopFinalSansManifest, FileMode.Create))
                {
                    using (var archive = new ZipArchive(fsArchive, ZipArchiveMode.Create))
                    {
                        foreach (string sFileInCollection in m_CollectionZip)
                        {
                            archive.CreateEntryFromFile(sFileInCollection, System.IO.Path.GetFileName(sFileInCollection), CompressionLevel.Optimal);
                        }
                    }
                }

                // Step two zips that intermediate archive again, as the single entry of the info
                // file. The info file's hash goes into the hash file later; the intermediate
                // archive is not packed into the output directly.
                using (var fsArchive = new FileStream(m_PathZipArchiveInfo, FileMode.Create))
                {
                    using (var archive = new ZipArchive(fsArchive, ZipArchiveMode.Create))
                    {
                        archive.CreateEntryFromFile(m_PathZipArchivePopFinalSansManifest, System.IO.Path.GetFileName(m_PathZipArchivePopFinalSansManifest), CompressionLevel.Optimal);
                    }
                }

                if (m_bIscrypted)
                {
                    // secret key et iv
                    m_Secretkey = "";
                    m_Secretkeysalt = "";

                    byte[] key, iv, ciphSecretKey, ciphSecretKeyIV, encryptDataZip;
                    using (Aes myAes = Aes.Create())
                    {
                        // Setting KeySize regenerates the key, so the 16-byte key and 16-byte IV
                        // are read after it. The byte arrays stay usable after the Aes object is
                        // disposed.
                        myAes.KeySize = 128;
                        key = myAes.Key;
                        iv = myAes.IV;
                    }

                    // This check runs before any RSA work, so a missing certificate stops the
                    // build before the descriptor is written.
                    if (m_sePassCertifFileName == null)
                    {
                        throw new System.Exception(Constantes.noEPassCertif);
                    }
                    
                    // Crypter la clé et l'iv avec le certificat tiers
                    X509Certificate2 epassCertifTiers = new X509Certificate2(m_sePassCertifFileName);
                    // The cast throws for a certificate whose public key is not RSA, and the outer
                    // catch wraps that exception.
                    var publicKey = (RSACryptoServiceProvider)epassCertifTiers.PublicKey.Key;

                    // Passing false selects PKCS#1 v1.5 padding rather than OAEP. Key and IV are
                    // wrapped separately and kept as Base64, so genereDesc can write them as text.
                    ciphSecretKey = publicKey.Encrypt(key, false); 
                    string keyBase64 = Convert.ToBase64String(ciphSecretKey);
                    m_Secretkey = keyBase64;

                    ciphSecretKeyIV = publicKey.Encrypt(iv, false);
                    string ivBase64 = Convert.ToBase64String(ciphSecretKeyIV);
                    m_Secretkeysalt = ivBase64;

                    // The whole info file is read into memory and encrypted with the same key and
                    // IV. For example, a 100-byte file gives 112 bytes after PKCS7 padding to
                    // 16-byte blocks.
                    encryptDataZip = EncryptStringToBytes_Aes(FileToByteArray(m_PathZipArchiveInfo), key, iv);


                    // The temporary directory itself is passed in, so the ciphertext lands beside
                    // the other working files.
                    CrypterDataZip(encryptDataZip, m_RepertoireTemporaire);
                }

                // Runs after the encryption block, so the descriptor carries this build's CRYPTE,
                // A_CRYPTE and AA_CRYPTE values. The arguments are the descriptor path and the
                // path of its hash file.
                genereDesc(m_PathZipArchivekxPopFinalSansManifest, m_PathZipArchiveDescFinal);

                writer = null;
                try
                {
                    // Overwrites the file (append is false) with a single line holding the info
                    // file's hash, which verifieArchive compares through
                    // ControlIntegrite.VerifieIntegrite.
                    writer = new StreamWriter(m_PathZipArchivePopFinal, false);
                    writer.WriteLine(ControlIntegrite.CalculHashFile(m_PathZipArchiveInfo)); //1ère ligne du fichier de contrôle =>Contrôle d’intégrité du fichier basket
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Close();
                        writer = null;
                    }
                }
                // An existing output file is removed before being recreated. File.Exists returns
                // false for the empty path razArchive leaves, and the FileStream constructor then
                // throws on it.
                SupprimerFichier(m_sArchiveFilePath);
                using (var fsArchiveEpop = new FileStream(m_sArchiveFilePath, FileMode.Create))
                {
                    using (var archive = new ZipArchive(fsArchiveEpop, ZipArchiveMode.Create))
                    {
                        // The four entries are stored flat under their bare names, which is the
                        // layout verifieArchive expects after extraction.
                        archive.CreateEntryFromFile(m_PathZipArchiveInfo, System.IO.Path.GetFileName(m_PathZipArchiveInfo), CompressionLevel.Optimal);
                        archive.CreateEntryFromFile(m_PathZipArchivePopFinal, System.IO.Path.GetFileName(m_PathZipArchivePopFinal), CompressionLevel.Optimal);
                        archive.CreateEntryFromFile(m_PathZipArchivekxPopFinalSansManifest, System.IO.Path.GetFileName(m_PathZipArchivekxPopFinalSansManifest), CompressionLevel.Optimal);
                        archive.CreateEntryFromFile(m_PathZipArchiveDescFinal, System.IO.Path.GetFileName(m_PathZipArchiveDescFinal), CompressionLevel.Optimal);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure surfaces as a new Exception whose message starts with
                // Constantes.sFatalErrorMsg. Only the original message is carried over, not the
                // original exception object.
                throw new Exception(Constantes.sFatalErrorMsg + ex.Message);
            }
            finally
            {
                // Runs on both success and failure, so no working file remains in the temporary
                // directory after the call.
                ViderRepertoireTemporaire();
            }
            // Only true is ever returned; failure is reported by exception.
            return true;
        }

        /// <summary>
        /// vérification de l'intégrité de l'archive
        /// </summary>
        /// <param name="sFileArchivePop">fichier d'archive à ouvrir et vérifier</param>
        /// <returns>est ce que l'archive est valide</returns>
        public bool verifieArchive(string sFileArchivePop)
        {
            // A missing file returns false before any directory work. Missing entries and hash
            // mismatches also return false, while I/O and extraction errors throw.
            if (!File.Exists(sFileArchivePop))
            {
                return false;
            }
            try
            {
                // ZipFile.ExtractToDirectory throws when a target file already exists, so the
                // directory is emptied first.
                ViderRepertoireTemporaire();

                ZipFile.ExtractToDirectory(sFileArchivePop, m_RepertoireTemporaire);

                // All four fixed names must be present after extraction; extra entries are not
                // rejected.
                if ((!File.Exists(m_PathZipArchiveInfo)) || (!File.Exists(m_PathZipArchivePopFinal)) || (!File.Exists(m_PathZipArchivekxPopFinalSansManifest)) ||(!File.Exists(m_PathZipArchiveDescFinal)))
                {
                    // erreur de format : 4 fichiers sont attendus dans l'archive
                    return false;
                }

                // The first pair checks the info file against the hash file, and the second checks
                // the descriptor against its hash file. Either mismatch returns false, and finally
                // still empties the directory.
                if (!ControlIntegrite.VerifieIntegrite(m_PathZipArchiveInfo, m_PathZipArchivePopFinal))
                {
                    // erreur de computation
                    return false;
                }

                if (!ControlIntegrite.VerifieIntegrite(m_PathZipArchivekxPopFinalSansManifest, m_PathZipArchiveDescFinal))
                {
                    // erreur de computation
                    return false;
                }
                
            }
            catch (Exception ex)
            {
                throw new Exception(Constantes.sFatalErrorMsg + ex.Message);
            }
            finally
            {
                ViderRepertoireTemporaire();
            }
            return true;
        }

        /// <summary>
        /// fonction de génération du ou des fichiers ePOP à partir du panier
        /// </summary>
        /// <param name="sFileArchivePanier">panier à ouvrir pour en sortir le ePOP</param>
        /// <param name="sFileArchiveExportPop">nom du fichier à exporter, sans l'extension</param>
        /// <param name="sSignaturePOP">signature du POP</param>
        /// <param name="bExportPop">forcer l'export en un seul fichier</param>
        /// <param name="sRepertoireEnvoi">répertoire de travail pour le découpage du POP</param>
        /// <returns>est ce que le processus c'est bien passé ?</returns>
        public bool genereFichierePMSI(string sFileArchivePanier, string sFileArchiveExportPop, string sSignaturePOP, bool bExportPop, string sRepertoireEnvoi)
        {
            try
            {
                ViderRepertoireTemporaire();

                razArchive();

                // recupereInfosArchive resets the fields, extracts the basket, loads the
                // descriptor and then empties the temporary directory. That is why the basket is
                // extracted a second time just below.
                recupereInfosArchive(sFileArchivePanier); // récupère les infos du panier
                SignaturePOP = sSignaturePOP; // the descriptions written below carry the given signature

                ZipFile.ExtractToDirectory(sFileArchivePanier, m_RepertoireTemporaire);


                // traitement si POP <5.0Mo || (POP>=5.0Mo && ExportPop == TRUE)
                FileInfo finfoEpop = new FileInfo(sFileArchivePanier);
                // The size test applies to the basket file itself; 5120000 is 5000 × 1024. A
                // basket of 5,119,999 bytes stays whole, while one of 5,120,000 bytes is split
                // unless bExportPop forces a single file.
                if (finfoEpop.Length < 5120000 || bExportPop)
                {
                    // The descriptor and hash file extracted from the basket are removed, so files
                    // regenerated from the loaded fields take their place.
                    SupprimerFichier(m_PathZipArchivekxPopFinalSansManifest);
                    SupprimerFichier(m_PathZipArchiveDescFinal);

                    // Part count and index return to their single-part defaults, so a basket whose
                    // descriptor described a split is repackaged as one part.
                    NbPartiesArchive = Constantes.NumeroArchive;
                    NumeroArchive = Constantes.IndexArchive;

                    genereDesc(m_PathZipArchivekxPopFinalSansManifest, m_PathZipArchiveDescFinal);
                    DatafileName = Constantes.DataFileName;

                    // The single output is named from the caller's path plus
                    // Constantes.ePOPPFileExt. Its info file and hash file come unchanged from the
                    // basket.
                    using (var fsArchiveEpop = new FileStream(sFileArchiveExportPop + Constantes.ePOPPFileExt, FileMode.Create))
                    {
                        using (var archive = new ZipArchive(fsArchiveEpop, ZipArchiveMode.Create))
                        {
                            archive.CreateEntryFromFile(m_PathZipArchiveInfo, System.IO.Path.GetFileName(m_PathZipArchiveInfo), CompressionLevel.Optimal);
                            archive.CreateEntryFromFile(m_PathZipArchivePopFinal, System.IO.Path.GetFileName(m_PathZipArchivePopFinal), CompressionLevel.Optimal);
                            archive.CreateEntryFromFile(m_PathZipArchivekxPopFinalSansManifest, System.IO.Path.GetFileName(m_PathZipArchivekxPopFinalSansManifest), CompressionLevel.Optimal);
                            archive.CreateEntryFromFile(m_PathZipArchiveDescFinal, System.IO.Path.GetFileName(m_PathZipArchiveDescFinal), CompressionLevel.Optimal);
                        }
                    }
                }
                else // si POP >= 5.0Mo
                {
                    // split POP
                    string sRepertoireEnvoi1Part = sRepertoireEnvoi + Constantes.FilePart;
                    // Recreating the directory guarantees that the count and sort below see only
                    // this run's chunks.
                    RecreerRepertoire(sRepertoireEnvoi1Part);
                    // The info file, not the whole basket, is cut into 5,120,000-byte chunks named
                    // 1, 2, 3 and so on plus the extension. A 12,000,000-byte info file gives
                    // chunks 1 and 2 of 5,120,000 bytes and chunk 3 of 1,760,000 bytes.
                    DecouperFichier(m_PathZipArchiveInfo, sRepertoireEnvoi1Part, 5120000);

                    DirectoryInfo di = new DirectoryInfo(sRepertoireEnvoi1Part);
                    List<FileInfo> lfiles = new List<FileInfo>(di.GetFiles());
                    lfiles.Sort(delegate (FileInfo file1, FileInfo file2)
                    {
                        // Sorts numerically on the part before the first dot, because a plain name
                        // sort would put 10 before 2. A name that is not an integer makes
                        // int.Parse throw.
                        return int.Parse(Path.GetFileName(file1.Name).Split('.')[0]).CompareTo(int.Parse(Path.GetFileName(file2.Name).Split('.')[0]));
                    });

                    int iFilesNumber = lfiles.Count;
                    // Every part's TYPE_RECUEIL carries the total count, which would be "3" in the
                    // example above.
                    NbPartiesArchive = "" + iFilesNumber;
                        
                    for (int i = 0; i < iFilesNumber; i++)
                    {
                        // NUMDS is zero-based (0, 1, 2) while chunk names start at 1. The output
                        // file name uses the same zero-based i.
                        NumeroArchive = "" + i;

                        SupprimerFichier(m_PathZipArchivekxPopFinalSansManifest);
                        SupprimerFichier(m_PathZipArchiveDescFinal);

                        // Each part's descriptor names its own chunk in DATAFILE_NAME, and the
                        // last value stays set after the loop.
                        DatafileName = lfiles[i].Name;

                        // The descriptor is regenerated for every part because NUMDS and
                        // DATAFILE_NAME change each time, while the other fields loaded from the
                        // basket stay the same.
                        genereDesc(m_PathZipArchivekxPopFinalSansManifest, m_PathZipArchiveDescFinal);

                        StreamWriter writer = null;
                            try
                            {
                                // The hash file is overwritten on each pass with this chunk's
                                // hash, so each part zip pairs its chunk with its own hash.
                                writer = new StreamWriter(m_PathZipArchivePopFinal, false);
                                writer.WriteLine(ControlIntegrite.CalculHashFile(lfiles[i].FullName)); //1ère ligne du fichier de contrôle =>Contrôle d’intégrité de la partie
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                            finally
                            {
                                if (writer != null)
                                {
                                    writer.Close();
                                    writer = null;
                                }
                            }

                        // The output name is the caller's path, then Constantes.ePOPPartFilefix,
                        // then the zero-based index, then the extension. FileMode.Create truncates
                        // any existing file with that name.
                        using (var fsArchiveEpop = new FileStream(sFileArchiveExportPop + Constantes.ePOPPartFilefix + i.ToString() + Constantes.ePOPPFileExt, FileMode.Create))
                        {
                            using (var archive = new ZipArchive(fsArchiveEpop, ZipArchiveMode.Create))
                            {
                                archive.CreateEntryFromFile(lfiles[i].FullName, System.IO.Path.GetFileName(lfiles[i].FullName), CompressionLevel.Optimal);
                                archive.CreateEntryFromFile(m_PathZipArchivePopFinal, System.IO.Path.GetFileName(m_PathZipArchivePopFinal), CompressionLevel.Optimal);
                                archive.CreateEntryFromFile(m_PathZipArchivekxPopFinalSansManifest, System.IO.Path.GetFileName(m_PathZipArchivekxPopFinalSansManifest), CompressionLevel.Optimal);
                                archive.CreateEntryFromFile(m_PathZipArchiveDescFinal, System.IO.Path.GetFileName(m_PathZipArchiveDescFinal), CompressionLevel.Optimal);
                            }
                        }
                    }

                    // The chunk directory is removed once all parts are written. An exception in
                    // the loop skips this line, leaving the chunks until the next
                    // RecreerRepertoire.
                    SupprimerRepertoire(sRepertoireEnvoi1Part);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Constantes.sFatalErrorMsg + ex.Message);
            }
            finally
            {
                ViderRepertoireTemporaire();
            }
            return true;
        }

        
        /// <summary>
        /// Fonction de fermeture de l'archive, reset les infos d'archives
        /// </summary>
        public void razArchive()
        {
            // Clears the queue and every metadata field, including SignaturePOP, so the caller
            // must set the signature again. The temporary directory and its derived paths are left
            // as they are.
            m_CollectionZip.Clear();
            
            m_sFinessErogates = "";
            m_sAnnee = "";
            m_sApplicationGeneratrice = "";
            m_sSignatureApplicationGeneratrice = "";
            m_sApplicationCible = "";
            m_sChampPMSI = "";
            m_sStatut = "";
            m_sArchiveFilePath = "";
            m_sSignaturePOP = "";
            m_sNbPartiesArchive = Constantes.NumeroArchive;
            m_sNumeroArchive = Constantes.IndexArchive;
            m_sPeriode = "";
            m_sTypeArchive = "";
            m_sArchiveID = "";
            m_sDatafileName = Constantes.DataFileName;
            m_sCommentaire = "";
            m_bIscrypted = false;
            m_OnlyHvi = Constantes.iHVI;
            m_Secretkey = "";
            m_Secretkeysalt= "";
            // The certificate bytes are reloaded from resources, replacing any value set through
            // ePassCertifFileName.
            m_sePassCertifFileName = Properties.Certificates.secure_epass;

        }

        /// <summary>
        /// génère le fichier descriptif de l'archive et son fichier de contrôle d'intégrité
        /// </summary>
        /// <param name="sFileDesc">fichier descriptif contenant les infos de l'archive</param>
        /// <param name="sFileManifesteDesc">fichier contenant le hash du fichier descriptif</param>
        public void genereDesc(string sFileDesc, string sFileManifesteDesc)
        {
            // Writes nineteen elements in the fixed order that recupereInfosArchive reads them
            // back, then hashes the finished file into sFileManifesteDesc.
            XmlWriter myWriter = null;
            StreamWriter writer = null;
            try
            {
                // Ouverture du fichier en écriture. Le paramètre encoding permet
                // d'intégrer les accentuations dans le texte du fichier XML.
                myWriter = new XmlTextWriter(sFileDesc, Encoding.Default);


                // Ecriture du début du document XML
                myWriter.WriteStartDocument(true);

                // Ecriture de l'élément racine
                myWriter.WriteStartElement("ARCHIVE");

                // Ecriture de l'élément FINESS_EROGATEUR-------------------------
                myWriter.WriteStartElement("FINESS_EROGATEUR");
                // Values go out as CDATA, so markup characters need no escaping. A value
                // containing ]]> makes XmlTextWriter throw, and the catch below rewraps that
                // exception.
                myWriter.WriteCData(m_sFinessErogates);
                myWriter.WriteEndElement();

                // Ecriture de l'élément ANNEE-------------------------
                myWriter.WriteStartElement("ANNEE");
                myWriter.WriteCData(m_sAnnee);
                myWriter.WriteEndElement();

                // Ecriture de l'élément TYPE-------------------------
                myWriter.WriteStartElement("TYPE");
                myWriter.WriteCData(m_sTypeArchive);
                myWriter.WriteEndElement();

                // Ecriture de l'élément APP_CIBLE-------------------------
                myWriter.WriteStartElement("APP_CIBLE");
                myWriter.WriteCData(m_sApplicationCible);
                myWriter.WriteEndElement();

                // Ecriture de l'élément  APP_SOURCE-------------------------
                myWriter.WriteStartElement("APP_SOURCE");
                myWriter.WriteCData(m_sApplicationGeneratrice);
                myWriter.WriteEndElement();

                // Ecriture de l'élément SIGN_APP_SOURCE-------------------------
                myWriter.WriteStartElement("SIGN_APP_SOURCE");
                myWriter.WriteCData(m_sSignatureApplicationGeneratrice);
                myWriter.WriteEndElement();

                // Ecriture de l'élément PERIODE-------------------------
                myWriter.WriteStartElement("PERIODE");
                myWriter.WriteCData(m_sPeriode);
                myWriter.WriteEndElement();

                // Ecriture de l'élément CHAMP-------------------------
                myWriter.WriteStartElement("CHAMP");
                myWriter.WriteCData(m_sChampPMSI);
                myWriter.WriteEndElement();

                // Ecriture de l'élément STATUT-------------------------
                myWriter.WriteStartElement("STATUT");
                myWriter.WriteCData(m_sStatut);
                myWriter.WriteEndElement();

                // Ecriture de l'élément TYPE_RECUEIL-------------------------
                myWriter.WriteStartElement("TYPE_RECUEIL");
                // The part count is written under TYPE_RECUEIL and the part index under NUMDS;
                // recupereInfosArchive maps both back to the same fields.
                myWriter.WriteCData(m_sNbPartiesArchive);
                myWriter.WriteEndElement();

                // Ecriture de l'élément NUMDS-------------------------
                myWriter.WriteStartElement("NUMDS");
                myWriter.WriteCData(m_sNumeroArchive);
                myWriter.WriteEndElement();

                // Ecriture de l'élément ARCHIVE_ID-------------------------
                myWriter.WriteStartElement("ARCHIVE_ID");
                // The stored field is written here, so an ID left empty stays empty even though
                // the ArchiveID getter would compute one.
                myWriter.WriteCData(m_sArchiveID);
                myWriter.WriteEndElement();

                // Ecriture de l'élément SIGNA_ARCHIVE-------------------------
                myWriter.WriteStartElement("SIGNA_ARCHIVE");
                myWriter.WriteCData(m_sSignaturePOP);
                myWriter.WriteEndElement();

                // Ecriture de l'élément DATAFILE_NAME-------------------------
                myWriter.WriteStartElement("DATAFILE_NAME");
                myWriter.WriteCData(m_sDatafileName);
                myWriter.WriteEndElement();

                // Ecriture de l'élément COMMENTAIRE-------------------------
                myWriter.WriteStartElement("COMMENTAIRE");
                myWriter.WriteCData(m_sCommentaire);
                myWriter.WriteEndElement();

                // Ecriture de l'élément CRYPTE-------------------------
                myWriter.WriteStartElement("CRYPTE");
                // CRYPTE, like ONLY_HVI below, holds Constantes.yes or Constantes.no rather than a
                // boolean literal.
                myWriter.WriteCData(m_bIscrypted ? ePMSI.Constantes.yes : ePMSI.Constantes.no);
                myWriter.WriteEndElement();

                // Ecriture de l'élément A_CRYPTE-------------------------
                myWriter.WriteStartElement("A_CRYPTE");
                // Stays empty unless an encrypted construitArchive filled it or
                // recupereInfosArchive read it.
                myWriter.WriteCData(m_Secretkey);
                myWriter.WriteEndElement();

                // Ecriture de l'élément AA_CRYPTE-------------------------
                myWriter.WriteStartElement("AA_CRYPTE");
                myWriter.WriteCData(m_Secretkeysalt);
                myWriter.WriteEndElement();

                // Ecriture de l'élément ONLY_HVI-------------------------
                myWriter.WriteStartElement("ONLY_HVI");
                myWriter.WriteCData(m_OnlyHvi==ePMSI.Constantes.iHVI ? ePMSI.Constantes.yes : ePMSI.Constantes.no);
                myWriter.WriteEndElement();
                
                // Ecriture de la fin du document et générer le fichier
                myWriter.WriteEndDocument();
                // The writer is flushed and closed before hashing, so the hash covers the complete
                // file. The Close in finally then has no further effect.
                myWriter.Flush();
                myWriter.Close();


                // Génération du fichier de contrôle d'intégrité du fichier descriptif
                writer = new StreamWriter(sFileManifesteDesc, false);
                // Writes one line with the descriptor's hash over its written bytes, so the
                // encoding chosen above is part of what is hashed. verifieArchive checks this
                // pair.
                writer.WriteLine(ControlIntegrite.CalculHashFile(sFileDesc));
            }
            catch (Exception ex)
            {
                throw new Exception(Constantes.sFatalErrorMsg + ex.Message);
            }
            finally
            {
                // Closes whichever writer is still open when an exception is raised part way
                // through.
                if (myWriter != null)
                    myWriter.Close();
                if (writer != null)
                    writer.Close();
            }

        }
        /// <summary>
        /// récupération des infos de l'archive
        /// </summary>
        /// <param name="sFile">fichier à extraire contenant le ePOP et les infos d'archives</param>
        /// <returns>est ce que la lecture s'est bien passée</returns>
        public bool recupereInfosArchive(string sFile)
        {
            XmlTextReader reader = null;
            // All fields are reset first, so any element missing from the descriptor keeps its
            // razArchive default.
            razArchive();
            try
            {
                //récupèration des infos 
                
                ViderRepertoireTemporaire();
                // The directory was just emptied, because extraction throws if a target file
                // already exists.
                ZipFile.ExtractToDirectory(sFile, m_RepertoireTemporaire);
                // Create an XML reader for this file.
                reader = new XmlTextReader(m_PathZipArchivekxPopFinalSansManifest);
                reader.DtdProcessing = DtdProcessing.Ignore;
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // The checks run in the order genereDesc writes the elements.
                    // ReadElementString leaves the reader on the following element, so consecutive
                    // checks can consume several elements in one pass of the loop.
                    if (reader.Name.Equals("FINESS_EROGATEUR"))
                        Finess = reader.ReadElementString();
                    if (reader.Name.Equals("ANNEE"))
                        Annee = reader.ReadElementString();
                    if (reader.Name.Equals("TYPE"))
                        TypeArchive = reader.ReadElementString();
                    if (reader.Name.Equals("APP_CIBLE"))
                        ApplicationCible = reader.ReadElementString();
                    if (reader.Name.Equals("APP_SOURCE"))
                        ApplicationGeneratrice = reader.ReadElementString();
                    if (reader.Name.Equals("SIGN_APP_SOURCE"))
                        SignatureApplicationGeneratrice = reader.ReadElementString();
                    if (reader.Name.Equals("PERIODE"))
                        Periode = reader.ReadElementString();
                    if (reader.Name.Equals("CHAMP"))
                        ChampPMSI = reader.ReadElementString();
                    if (reader.Name.Equals("STATUT"))
                        Statut = reader.ReadElementString();
                    if (reader.Name.Equals("TYPE_RECUEIL"))
                        NbPartiesArchive = reader.ReadElementString();
                    if (reader.Name.Equals("NUMDS"))
                        NumeroArchive = reader.ReadElementString();
                    // Assigning through the property stores the read ID. If the element is empty,
                    // the getter falls back to the queue, which razArchive has just cleared.
                    if (reader.Name.Equals("ARCHIVE_ID"))
                        ArchiveID = reader.ReadElementString();
                    if (reader.Name.Equals("SIGNA_ARCHIVE"))
                        SignaturePOP = reader.ReadElementString();
                    if (reader.Name.Equals("DATAFILE_NAME"))
                        DatafileName = reader.ReadElementString();
                    // COMMENTAIRE and the key material below go straight to the fields.
                    if (reader.Name.Equals("COMMENTAIRE"))
                        m_sCommentaire = reader.ReadElementString();
                    if (reader.Name.Equals("CRYPTE"))
                        m_bIscrypted = reader.ReadElementString() == ePMSI.Constantes.yes ? true : false;
                    if (reader.Name.Equals("A_CRYPTE"))
                        m_Secretkey = reader.ReadElementString();
                    if (reader.Name.Equals("AA_CRYPTE"))
                        m_Secretkeysalt = reader.ReadElementString();
                    if (reader.Name.Equals("ONLY_HVI"))
                    {
                        int tmp = 0;
                        // The element text must parse as an integer equal to Constantes.iHVI
                        // before m_OnlyHvi is assigned.
                        if (int.TryParse(reader.ReadElementString(), out tmp) && tmp == ePMSI.Constantes.iHVI)
                            m_OnlyHvi = ePMSI.Constantes.iHVI;
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse and extraction errors are rewrapped with Constantes.sFatalErrorMsg.
                throw new Exception(Constantes.sFatalErrorMsg + ex.Message);
            }
            finally
            {
                if(reader!=null)
                    reader.Close();
                // The extracted files are deleted even on success, so a caller that needs them,
                // such as genereFichierePMSI, must extract again.
                ViderRepertoireTemporaire();
            }

            // Only true is returned; failures throw.
            return true;
        }        
        
        /// <summary>
        /// génère l'archive cryptée dans le dossier temporaire
        /// </summary>
        /// <param name="encryptDataZip"></param>
        /// <param name="rep"></param>
        public void CrypterDataZip(byte[] encryptDataZip, string rep)
        {
            try
            {
                // Ecriture du fichier dans le dossier temporaire
                string Chaine = rep + Constantes.ePOPFile;
                // The ciphertext is first written under Constantes.ePOPFile, then copied over any
                // file named Constantes.kEPopFile, and the first file is deleted. Only the second
                // name remains, and rep must end with a separator because the names are
                // concatenated.
                using (FileStream fstream = new FileStream(Chaine, FileMode.Create))
                {
                    for (int i = 0; i < encryptDataZip.Length; i++)
                    {
                        fstream.WriteByte(encryptDataZip[i]);
                    }
                    fstream.Seek(0, SeekOrigin.Begin);
                }
                File.Copy(Chaine, rep + Constantes.kEPopFile, true);
                File.Delete(Chaine);
            }
            catch (Exception ex) { throw new Exception("ePOPArchive CrypterDataZip" + ex.Message); }
        }
        #region cryptage
        /// <summary>
        /// fonction de convertion d'un stream en tableau de byte
        /// </summary>
        /// <param name="stream">stream à convertir en byteArray</param>
        /// <returns></returns>
        public static byte[] StreamtoByteArray(Stream stream)
        {
            // The buffer is sized from stream.Length, so the stream must be seekable, at its start
            // and shorter than int.MaxValue bytes. The loop keeps reading because Read may return
            // fewer bytes than asked, and a premature end throws EndOfStreamException.
            int pos = 0;
            int length = (int)stream.Length;
            byte[] buffer = new byte[length];
            while (length > 0)
            {
                int n = stream.Read(buffer, pos, length);
                if (n <= 0)
                    throw new EndOfStreamException();
                length -= n;
                pos += n;
            }
            return buffer;
        }
        /// <summary>
        /// fonction de convertion d'un fichier en tableau de byte
        /// </summary>
        /// <param name="path">chemin du fichier à convertir</param>
        /// <returns></returns>
        public static byte[] FileToByteArray(string path)
        {
            // FileMode.Open throws for a missing file, and the whole file is held in memory.
            Stream stream = new FileStream(path, FileMode.Open);
            byte[] buffer = StreamtoByteArray(stream);
            stream.Close();
            return buffer;
        }
        /// <summary>
        /// Encrypts raw bytes with Aes defaults (CBC mode, PKCS7 padding) using the caller's key
        /// and IV. The output is always a whole number of 16-byte blocks, so 32 input bytes give
        /// 48. An empty input, key or IV throws ArgumentNullException.
        /// </summary>
        private static byte[] EncryptStringToBytes_Aes(byte[] plainText, byte[] Key, byte[] IV)
        {
            // Test if arguments are nul
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }
            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }

            byte[] encrypted;

            // Create an Aes object
            using (Aes aes = Aes.Create())
            {
                ICryptoTransform encryptor = aes.CreateEncryptor(Key, IV);

                // Cryptage
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(plainText, 0, plainText.Length);
                        // FlushFinalBlock writes the padded last block. Closing the CryptoStream
                        // also closes the MemoryStream, but its ToArray still returns the data
                        // afterwards.
                        csEncrypt.FlushFinalBlock();
                        csEncrypt.Close();
                        encrypted = msEncrypt.ToArray();
                        msEncrypt.Close();
                    }
                }
            }

            // Return le tableau de bytes (contenant le texte crypté)
            return encrypted;
        }

        /// <summary>
        /// Remettre le dossier temporaire de l'application à zéro.
        /// </summary>
        private void ViderRepertoireTemporaire()
        {
            // Deletes only top-level files, not subdirectories. A null directory makes
            // DirectoryInfo throw and a missing one makes GetFiles throw, so RepertoireTemporaire
            // must name an existing directory.
            DirectoryInfo di = new DirectoryInfo(m_RepertoireTemporaire);

            // Supprimer tous les fichiers présents dans le dossier temporaire
            foreach (FileInfo file in di.GetFiles()) 
            {
                SupprimerFichier(file.FullName);
            }
        }

        /// <summary>
        /// supprime le fichier dont le chemin complet est indiqué en paramètre
        /// </summary>
        /// <param name="sFileToDelete"></param>
        private void SupprimerFichier(string sFileToDelete)
        {
            // A missing file is skipped without error; a failed delete is rethrown with the path
            // in the message.
            if (File.Exists(sFileToDelete))
            {
                try
                {
                    File.Delete(sFileToDelete);
                }
                catch (Exception ex)
                {
                    throw new Exception("ePOPArchive SupprimerFichier Error delete file '" + sFileToDelete + "' : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// supprime le répertoire dont le chemin complet est indiqué en paramètre
        /// </summary>
        /// <param name="sFileToDelete">répertoire à supprimer</param>
        private void SupprimerRepertoire(string sFileToDelete)
        {
            if (Directory.Exists(sFileToDelete))
            {
                try
                {
                    // The delete is recursive, so the directory's files and subdirectories go with
                    // it.
                    Directory.Delete(sFileToDelete,true);
                }
                catch (Exception ex)
                {
                    throw new Exception("ePOPArchive SupprimerRepertoire Error delete directory '" + sFileToDelete + "' : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// supprime un répertoire s'il existe et le créé à nouveau
        /// </summary>
        /// <param name="sDir">répertoire à supprimer</param>
        private void RecreerRepertoire(string sDir)
        {
            // Deleting then creating gives an empty directory whether or not it existed before.
            SupprimerRepertoire(sDir);
            try
            {
                Directory.CreateDirectory(sDir);
            }
            catch (Exception ex)
            {
                throw new Exception("ePOPArchive RecreerRepertoire Error create directory '" + sDir + "' : " + ex.Message);
            }
        }

        /// <summary>
        /// découpe un fichier par paquet de byte et le met dans un répertoire spécifique
        /// </summary>
        /// <param name="sFile">chemin du fichier complet du fichier à découper</param>
        /// <param name="sDir">répertoire de destination</param>
        /// <param name="nbyte">nombre de octets par fichier max</param>
        /// <returns></returns>
        private bool DecouperFichier(string sFile, string sDir, int nbyte)
        {
            FileStream fs = null;
            BinaryReader reader = null;
            try
            {
                fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.Read, 10000, true);
                reader = new BinaryReader(fs);
                // Chunk files are numbered from 1 and written as sDir + index +
                // Constantes.ePOPPFileExt.
                int index = 1;
                byte[] buffer;
                do
                {
                    // ReadBytes returns fewer than nbyte bytes only at the end of the file. With a
                    // 10,240,000-byte file and nbyte 5,120,000, chunks 1 and 2 are written, then
                    // an empty read writes nothing and stops the loop. An empty input writes no
                    // chunk at all.
                    buffer = reader.ReadBytes(nbyte);
                    if (buffer.Length != 0)
                    {
                        FileStream wfs = null;
                        BinaryWriter writer = null;
                        try
                        {
                            // OpenOrCreate does not truncate, so a longer file already at this
                            // name would keep its tail. genereFichierePMSI recreates the directory
                            // beforehand, so no such file exists.
                            wfs = new FileStream(sDir + index.ToString() + Constantes.ePOPPFileExt, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write, 10000, true);
                            writer = new BinaryWriter(wfs);
                            writer.Write(buffer);
                        }
                        catch(Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            if (wfs != null)
                            {
                                wfs.Close();
                                wfs = null;
                            }
                            if (writer != null)
                            {
                                writer.Close();
                                writer = null;
                            }
                        }
                        index++;
                    }
                } while (buffer.Length == nbyte); // un paquet incomplet indique la fin du fichier

            }
            catch (Exception ex)
            {
                throw new Exception("ePOPArchive DecouperFichier : " + ex.Message);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }

            // Always returns true; errors are rethrown with a method-name prefix.
            return true;
        }
        #endregion
    }
}
