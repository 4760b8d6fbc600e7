/*
 * Computes MD5 digests of files, byte buffers and file lists, rendering each as a 32-character
 * string over the digits 0-9 and letters A-V, and uses them to write and check one-line manifest
 * files. IntToBin writes each digest byte as 10 binary digits, and BinToBase32 turns each
 * five-digit group, read by BinToInt, into one symbol. CalculHashFiles and CalculVersion first
 * build a temporary file, then hash it through CalculHashFile. Manifests match only when written
 * and checked with this same encoding. Most methods rethrow failures as a plain Exception whose
 * message is the method tag directly followed by the original message.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.CodeDom.Compiler;

namespace Quatevia.ePMSI
{
    /// <summary>
    /// Classe de calcul et de contrôle des fichiers d'intégrité
    /// </summary>
    public class ControlIntegrite
    {
        #region DATA MEMBERS
        /// <summary>
        /// Symbol for each 5-bit value 0 to 31, in order, so value 10 maps to 'A' and 31 to 'V'.
        /// </summary>
        private static char[] ctablebase32 = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V' };
        #endregion

        #region MAIN METHODS

        /// <summary>
        /// Calcul du Hash de plusieurs fichiers
        /// </summary>
        public static string CalculHashFiles(string[] sFilesPath)
        {
            // An empty list returns an empty string without touching the disk; a null array throws
            // here, before the try, so that exception is not wrapped.
            if (sFilesPath.Length == 0)
            {
                return "";
            }

            // Declared outside the try so the finally block can close and delete whatever was
            // opened before a failure.
            TempFileCollection tfcCollecteTemporaire = null;
            FileStream fsTmp = null;
            FileStream fsFileCible = null;

            try
            {
                tfcCollecteTemporaire = new TempFileCollection();

                //concaténation des fichiers dans un fichier temporaire
                tfcCollecteTemporaire.AddFile(tfcCollecteTemporaire.BasePath + "CalculHashFiles.tmp", false);
                // FileMode.Create truncates any existing file of that name, so only bytes copied
                // in this call reach the hash.
                fsTmp = new FileStream(tfcCollecteTemporaire.BasePath + "CalculHashFiles.tmp", FileMode.Create);

                // Files are appended in array order with no separators, so the digest covers only
                // the concatenated bytes: the same bytes split at a different file boundary give
                // the same digest, while reordering the files changes it.
                for (int i = 0; i < sFilesPath.Length; i++)
                {
                    // Reset before each open so a failed open leaves null rather than the
                    // previous, already closed stream for the outer finally.
                    fsFileCible = null;
                    try
                    {
                        fsFileCible = new FileStream(sFilesPath[i], FileMode.Open, FileAccess.Read);
                        // Each file is read whole into one buffer, so memory use grows with the
                        // largest file.
                        byte[] aTable = new byte[fsFileCible.Length];
                        fsFileCible.Read(aTable, 0, Convert.ToInt32(fsFileCible.Length));
                        fsTmp.Write(aTable, 0, Convert.ToInt32(fsFileCible.Length));
                        fsTmp.Flush();
                    }
                    finally
                    {
                        if (fsFileCible != null)
                        {
                            fsFileCible.Close();
                        }
                    }
                }
                // Closed before hashing because CalculHashFile opens the temporary file again to
                // read it; the later Close in finally then does nothing.
                fsTmp.Close();

                return CalculHashFile(tfcCollecteTemporaire.BasePath + "CalculHashFiles.tmp");
            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::CalculHashFiles()" + ex.Message);
            }
            finally
            {
                if (fsTmp != null)
                {
                    fsTmp.Close();
                }
                if (fsFileCible != null)
                {
                    fsFileCible.Close();
                }
                // Deleted once closed, or the file stays behind.
                if (tfcCollecteTemporaire != null)
                {
                    tfcCollecteTemporaire.Delete();
                }
            }
        }

        /// <summary>
        /// Calcul du Hash d'un fichier
        /// </summary>
        public static string CalculHashFile(string sFilePath)
        {
            FileStream fsFileCible = null;

            try
            {
                fsFileCible = new FileStream(sFilePath, FileMode.Open, FileAccess.Read);

                var sbStringBuilder = new StringBuilder();

                //calcul du Hash
                MD5CryptoServiceProvider HashCalculator = new MD5CryptoServiceProvider();
                // ComputeHash reads the stream to its end and returns the 16-byte MD5 digest.
                byte[] aTableByte = HashCalculator.ComputeHash(fsFileCible);

                for (int i = 0; i < aTableByte.Length; i++)
                {
                    // Each byte becomes 10 binary digits, then two symbols: byte 5 gives
                    // 0000000101, split as 00000 and 00101, which is "05"; byte 255 gives
                    // 0011111111, which is "7V". The first symbol of each pair therefore only
                    // ranges 0 to 7, and the 16 bytes yield 32 symbols.
                    sbStringBuilder.Append(BinToBase32(IntToBin(Convert.ToInt32(aTableByte[i]), 10)));
                }
                return sbStringBuilder.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::CalculHashFile()" + ex.Message);
            }
            finally
            {
                if (fsFileCible != null)
                {
                    fsFileCible.Close();
                }
            }
        }

        /// <summary>
        /// Calcul du Hash du buffer d'octets
        /// </summary>
        public static string CalculHashBuf(byte[] aTable)
        {
            try
            {

                var sbStringBuilder = new StringBuilder();

                //calcul du Hash
                MD5CryptoServiceProvider HashCalculator = new MD5CryptoServiceProvider();
                // Same digest and encoding as CalculHashFile, so a buffer and a file with
                // identical bytes produce the same string; a null buffer surfaces as the wrapped
                // exception.
                byte[] aTableByte = HashCalculator.ComputeHash(aTable);

                for (int i = 0; i < aTableByte.Length; i++)
                {
                    sbStringBuilder.Append(BinToBase32(IntToBin(Convert.ToInt32(aTableByte[i]), 10)));
                }
                return sbStringBuilder.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::CalculHashBuf()" + ex.Message);
            }
        }

        /// <summary>
        /// convertit la chaine de caractère contenant le chiffre 
        /// en binaire en base 32, avec
        /// utilisation des 32 caractères de l'alphabet dont les chiffres
        /// </summary>
        public static string BinToBase32(string sValue)
        {
            try
            {
                int iLength;

                var sbStringBuilder = new StringBuilder();
                String sLocalFormatage = "";

                iLength = sValue.Length;
                // Pads on the left with zeros up to the next multiple of five: a 7-digit input
                // such as 1010101 becomes 0001010101, read as 00010 and 10101, giving "2L"; an
                // empty input yields an empty string.
                if (iLength % 5 != 0)
                {
                    iLength = ((iLength / 5) + 1) * 5;
                }
                sLocalFormatage = sValue.PadLeft(iLength, '0');

                for (int i = 0; i < iLength / 5; i++)
                {
                    // Each 5-digit binary group gives a value 0 to 31 from BinToInt, which indexes
                    // the symbol table.
                    sbStringBuilder.Append(ctablebase32[BinToInt(sLocalFormatage.Substring(5 * i, 5))]);
                }
                return sbStringBuilder.ToString();

            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::BinToBase32()" + ex.Message);
            }
        }

        /// <summary>
        /// convertit la chaine de caractère contenant le chiffre 
        /// binaire en un entier
        /// </summary>
        public static int BinToInt(string sValue)
        {
            int iRetour = 0;
            try
            {
                for (int i = 0; i < sValue.Length; i++)
                {
                    // Accumulates most significant digit first: 00101 runs through 0, 0, 1, 2, 5.
                    // An empty string gives 0; a non-digit character makes Convert.ToInt32 throw,
                    // and that is wrapped.
                    iRetour = Convert.ToInt32(sValue.Substring(i, 1)) + 2 * iRetour;
                }
                return iRetour;
            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::BinToInt()" + ex.Message);
            }
        }

        /// <summary>
        /// convertit un entier en Binaire puis le retourne
        /// sous forme de string
        /// </summary>
        public static string IntToBin(int iValue, Int32 iNbDigit)
        {
            try
            {
                // Recursion ends at the leading bit, padded to the width still left; each outer
                // call appends one lower bit and lowers the width by one, so the result is
                // iNbDigit long when the value fits. For 5 with width 10 the base case pads "1" to
                // 8 digits and two calls append "0" and "1". PadLeft never truncates.
                if ((iValue / 2) == 0)
                {
                    return Convert.ToString(iValue % 2).PadLeft(iNbDigit, '0');
                }
                else
                {
                    return IntToBin(iValue / 2, iNbDigit - 1) + Convert.ToString(iValue % 2);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::IntToBin()" + ex.Message);
            }
        }

        /// <summary>
        /// Calcul le Hash d'un ensemble de fichier
        /// </summary>
        public static string CalculVersion(string[] saLstFic)
        {
            StreamWriter swFichierSortie = null;
            TempFileCollection tfcCollecteTemporaire = null;

            try
            {
                tfcCollecteTemporaire = new TempFileCollection();
                // AddFile with keepFile false marks the temporary file for removal by Delete in
                // the finally block.
                tfcCollecteTemporaire.AddFile(tfcCollecteTemporaire.BasePath + "HashTemp.tmp", false);

                // Encoding.UTF8 makes the writer emit a byte-order mark, and WriteLine adds the
                // platform newline after each hash; both are part of the hashed bytes, so another
                // computation must write the same preamble and line ends to match.
                swFichierSortie = new StreamWriter(tfcCollecteTemporaire.BasePath + "HashTemp.tmp", false, System.Text.Encoding.UTF8);

                // Per-file hashes are written in array order, so reordering the list changes the
                // result; an empty list still yields a digest, of a file holding only the
                // preamble.
                for (int i = 0; i < saLstFic.Length; i++)
                {
                    swFichierSortie.WriteLine(CalculHashFile(saLstFic[i]));
                }
                // Must be closed, flushing buffered text, before CalculHashFile reads the file
                // back.
                swFichierSortie.Close();
                return CalculHashFile(tfcCollecteTemporaire.BasePath + "HashTemp.tmp");
            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::CalculVersion():" + ex.Message);
            }
            finally
            {
                if (swFichierSortie != null)
                {
                    swFichierSortie.Close();
                }
                // Deleted once closed, or the file stays behind.
                if (tfcCollecteTemporaire != null)
                {
                    tfcCollecteTemporaire.Delete();
                }
            }
        }

        /// <summary>
        /// Délivre un manifeste pour un fichier
        /// 
        /// Note :   Le fichier d'intégrité est écrasé s'il existe
        /// </summary>
        /// <returns>
        /// true  : le fichier d'intégrité est créé avec succès
        /// </returns>
        public static bool GenereManifeste(string sFilePath, string sFileManifestePath)
        {
            StreamWriter sw = null;

            try
            {
                // Hashing happens before the manifest is opened, so a missing source file leaves
                // any existing manifest untouched.
                string sHash = CalculHashFile(sFilePath);

                // This constructor overwrites an existing file and writes UTF-8 without a
                // byte-order mark; the newline after the hash is stripped by ReadLine in
                // VerifieIntegrite.
                sw = new StreamWriter(sFileManifestePath);
                sw.WriteLine(sHash);

                // Returns true or throws; it never returns false.
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::GenereManifeste():" + ex.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Délivre un manifeste pour plusieurs fichiers
        /// 
        /// Note :  Le fichier d'intégrité est écrasé s'il existe
        /// </summary>
        /// <returns>
        /// true  : le fichier d'intégrité est créé avec succès
        /// </returns>
        public static bool GenereManifesteMulti(string[] sFilePath, string sFileManifestePath)
        {
            StreamWriter sw = null;

            try
            {

                // An empty list makes CalculHashFiles return an empty string, so the manifest then
                // holds only an empty line.
                string sHash = CalculHashFiles(sFilePath);

                sw = new StreamWriter(sFileManifestePath);
                sw.WriteLine(sHash);

                sw.Close();

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::GenereManifesteMulti()" + ex.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Vérifie l'intégrité d'un fichier en fonction d'un manifeste
        /// </summary>
        /// <returns>
        /// true  : le fichier d'intégrité est intègre
        /// false : le fichier d'intégrité n'est pas intègre
        /// </returns>
        public static bool VerifieIntegrite(string sFilePath, string sFileManifestePath)
        {
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(sFileManifestePath);
                // Only the first line is used; an empty manifest gives null, which never equals a
                // digest, so the result is false.
                string sHashManifeste = sr.ReadLine();
                sr.Close();

                // Ordinal, case-sensitive comparison. Only sFilePath is hashed, so a manifest from
                // GenereManifesteMulti matches only a file holding the same concatenated bytes.
                return (sHashManifeste == CalculHashFile(sFilePath));
            }
            catch (Exception ex)
            {
                throw new Exception("ControlIntegrite::VerifieIntegrite()" + ex.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Supprime le répertoire
        /// </summary>
        public static bool DeleteFolder(string sFolderPath)
        {
            try
            {
                // Recursive delete removes all contents; the two catch blocks rethrow, and other
                // exceptions, such as IOException for a file in use, pass through. True is
                // returned only when no exception occurs.
                Directory.Delete(sFolderPath, true);
            }
            catch (DirectoryNotFoundException e)
            {
                throw e;
            }
            catch (System.Security.SecurityException e)
            {
                throw e;
            }

            return true;
        }

        /// <summary>
        /// Crée le répertoire
        /// </summary>
        public static bool CreateFolder(string sFolderPath)
        {
            try
            {
                // CreateDirectory also creates missing parent folders and does nothing if the
                // folder exists, so true is returned in both cases.
                Directory.CreateDirectory(sFolderPath);
            }
            catch (DirectoryNotFoundException e)
            {
                throw e;
            }
            catch (System.Security.SecurityException e)
            {
                throw e;
            }
            return true;
        }

        #endregion
    }
}
