using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using Quatevia.ePMSI;
using Quatevia.FicsDatExp;
using Quatevia.Outils.ZipLib;
using Quatevia.Lets.TransMRC.Metier;

namespace Utilite
{
	public class Util
	{
		/// ===========================================================
		/// Nom fonction	: Util
		/// Description		: Constructeur
		/// Paramètres IN	: -
		/// Parametre Out	: -
		/// ===========================================================
		public Util()
		{
		}

		/// ===========================================================		
		/// Nom fonction	: LigVid		
		/// Description		: Ligne vide
		/// Paramètres IN	: -
		/// Parametre Out	: -
		/// ===========================================================		
		public static void LigVid(string sTemp)
		{
			// Appends, and creates the file if it does not exist.
			StreamWriter swTemp = new StreamWriter(sTemp, true, System.Text.Encoding.Default);
			swTemp.WriteLine();
			swTemp.Close();
		}

		/// ===========================================================		
		/// Nom fonction	: Suppr		
		/// Description		: Supprimme un fichier sFic
		/// Paramètres IN	: -
		/// Parametre Out	: -
		/// ===========================================================		
		public static void Suppr(string sFic)
		{
			FileInfo	f1 = new FileInfo (sFic);
			try
			{
				if(f1.Exists)
				{
					// All errors are swallowed, so the caller cannot tell whether the file is
					// gone.
					f1.Delete ();
				}
			}
			catch 
			{
			}
		}
		/// ===========================================================		
		/// Nom fonction	: SupprDoss		
		/// Description		: Supprime les fichiers d'un dossier donné en paramètre
		/// Paramètres IN	: string
		/// Parametre Out	: -
		/// ===========================================================		
		public static void SupprDoss (string rep)
		{
			DirectoryInfo dir = new DirectoryInfo(rep);
			// Read outside the try, so a missing folder throws to the caller. Subfolders are left
			// untouched, and deletion stops at the first failure, which is shown, then thrown to the
			// caller so it does not go on with the old files.
			FileInfo[] ls = dir.GetFiles();
			try
			{
				for (int ff = 0; ff < ls.Length; ff++)
				{
					ls[ff].Delete();
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Erreur dans la suppression des fichiers du dossier " + dir.Name);
				throw;
			}
		}

		/// <summary>
		/// Copie d'un fichier d'un path source ver un fichier du path destination
		/// </summary>
		/// <param name="sPath1"></param>
		/// <param name="sPath2"></param>
		public static bool CopieFic(string sPath1,string sPath2)
		{
			try  
			{
				if (File.Exists(sPath1))
					{
					// The old destination is removed first, since File.Copy here refuses to
					// overwrite.
					Suppr (sPath2);
					File.Copy(sPath1,sPath2);
					return (true);
				}
				return (false);
			}
			catch (Exception)
			{
				return(false);
			}
		}

		public static bool Rename(string sPath1,string sPath2)
		{
			try  
			{
				if (File.Exists(sPath1))
				{
					// Copy then delete rather than move. The destination is cleared first because
					// File.Copy without overwrite throws if it exists.
					Suppr (sPath2);
					File.Copy(sPath1,sPath2);
					File.Delete(sPath1);
					return (true);
				}
				return (false);
			}
			catch (Exception)
			{
				return(false);
			}
		}

		/// <summary>
		/// Recupère le nom d'un repertoire formater sous la forme ddmmaaaaHHMMSS
		/// </summary>
		/// <returns></returns>
		public static string NomRepVal()								
		{ 
			char[] sep={'/',':'};
			DateTime dat=System.DateTime.Now;
			string[] date = dat.Date.ToString("d").Split(sep);			
			// Assumes the culture's short date splits on '/' into day, month and year in that
			// order. Each part is zero-padded, so the name is always 14 characters:
			// ddMMyyyyHHmmss.
			return date[0].PadLeft(2,'0') + date[1].PadLeft(2,'0') + date[2].PadLeft(4,'0') + dat.Hour.ToString().PadLeft(2,'0') + dat.Minute.ToString().PadLeft(2,'0') + dat.Second.ToString().PadLeft(2,'0');
		}

		public static void Affiche(string fic)
		{
			try
			{
				// Opens the file with the program Windows associates with it.
				Process.Start(fic);
			}
			catch(Exception excep)
			{
				throw new Exception("Le fichier n'a pas encore pu être généré ou ne peut s'ouvrir" + Environment.NewLine + excep.Message, excep.InnerException);
			}
		}
		
		/// ===========================================================		
		/// Nom fonction	: SupprTemp		
		/// Description		: Supprime les fichiers temporaires de wks
		/// Paramètres IN	: -
		/// Parametre Out	: -
		/// ===========================================================		
		public static void SupprTemp(string sPath)
		{
			// Files that are not present are ignored.
			Util.Suppr (sPath + "\\fich1.ssp");
			Util.Suppr (sPath + "\\fich2.ssp");
			Util.Suppr (sPath + "\\rsab.$$$");
			Util.Suppr (sPath + "\\rsab1.$$$");
			Util.Suppr (sPath + "\\rsab2.$$$");
			Util.Suppr (sPath + "\\rsab.$$$.srt");
			Util.Suppr (sPath + "\\rsab1.$$$.srt");
			Util.Suppr (sPath + "\\rsab2.$$$.srt");
			Util.Suppr (sPath + "\\HOSP-PMSI.$$$");
			Util.Suppr (sPath + "\\ANOHOSP1B.SRT");
			Util.Suppr (sPath + "\\ANOHOSP1.SRT");
			Util.Suppr (sPath + "\\HOSPMSI1.SRT");
			Util.Suppr (sPath + "\\ANO-PMSI.$$$");
			Util.Suppr (sPath + "\\ano.fmt5");
			Util.Suppr (sPath + "\\ano.fmtret");
			Util.Suppr (sPath + "\\ANO-PMSI.$$$.SRT");
			Util.Suppr (sPath + "\\ANO-PMSI.$$$.SRT1");
			Util.Suppr (sPath + "\\etape1.err");
			Util.Suppr (sPath + "\\etape1.log");


			Util.Suppr (sPath + "\\anohospctrln.txt");
			Util.Suppr (sPath + "\\hospmsi1n.txt");
			Util.Suppr (sPath + "\\ficanotemp.txt");
		}
		
		/// <summary>
		/// Concatenation du fichier sNomFic dans le fichier swFic
		/// </summary>
		/// <param name="sNomFic"></param>
		/// <param name="swFic"></param>
		public static void ConcatFic(string sNomFic, StreamWriter swFic)
		{
			if (File.Exists(sNomFic))
			{
				StreamReader srFic = new StreamReader(sNomFic, System.Text.Encoding.Default);

				// WriteLine adds a line break after the copied text. A missing source is skipped
				// silently, and the caller owns and closes swFic.
				swFic.WriteLine(srFic.ReadToEnd());
				srFic.Close();
			}
		}
		
		/// <summary>
		/// Retourne le nombre de ligne du fichier _fic
		/// </summary>
		/// <param name="_fic"></param>
		public static long nbLignesFichier(string _fic) 
		{
			long result = 0;

			// A last line without a trailing break still counts. An empty file gives 0.
			using(StreamReader sr = new StreamReader(_fic, System.Text.Encoding.Default))
				while (sr.ReadLine() != null)
					result++;

			return result; 
		}

		public static void CreerFichierVide(string pnomfic) 
		{
			// An existing file is left as it is.
			if(!File.Exists(pnomfic))
			{
				using(StreamWriter sw = new StreamWriter(pnomfic, false, System.Text.Encoding.Default))
					sw.Flush();
			}
		}

		public static string ConvertSToHMS(int temps)
		{
			// Splits seconds into hours, minutes and seconds, using the plural above 1. For
			// example, 3725 gives "1 heure 2 minutes 5 secondes". When the seconds part is zero,
			// including zero or negative input, the text ends with " < 1 seconde".
			return (((temps/3600)>0)?Convert.ToString(temps/3600) + (((temps/3600)>1)?" heures ":" heure "):"") +
				(((temps-(3600*(temps/3600)))/60>0)?Convert.ToString((temps-(3600*(temps/3600)))/60) + (((temps-(3600*(temps/3600)))/60>1)?" minutes ":" minute "):"") +
				(((temps-(3600*(temps/3600)))-((temps-(3600*(temps/3600)))/60)*60>0)?Convert.ToString(temps-(3600*(temps/3600))-((temps-(3600*(temps/3600)))/60)*60) + (((temps-(3600*(temps/3600))-((temps-(3600*(temps/3600)))/60)*60)>1)?" secondes":" seconde"):" < 1 seconde");
		}

		/// <summary>
		///  Dezippe le fichier zip situé dans le répertoire "Sauvegarde" contenu dans le fichier Sauvegarde
		/// </summary>
		/// <param name="fichier"> Fichier à dezipper </param>
		/// <param name="rep"> Repertoire de déstination </param>
		/// <returns></returns>
		public static bool DezipperDossier(string fichier,string rep)
		{
			QuateviaZipNetLib	objZip;
			objZip=new QuateviaZipNetLib();
			try
			{
				objZip.OutputFolder=rep;   
				objZip.ZipFileName=fichier;
				objZip.Unzip();
				return true;
			}
			catch (Exception excep)
			{				
				// Failures are reported to the user and turned into false instead of an exception.
				MessageBox.Show("Problème lors de l'appel de la librairie de zip : " + Environment.NewLine + Environment.NewLine + excep.Message, "TransMRC  - Décompression d'un fichier zip ",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
		}

		/// <summary>
		///  Permet de calculer la signature MD5 des fichiers du fichier de sauvegarde d'entrée principale de l'application (ep1)
		/// </summary>		
		public static string CalculeSignatureSauvegardes()
		{
			string rep;
			ArrayList fichs = new ArrayList();
			rep=Rep.Wks + "signature";

			try
			{
				// An existing folder is emptied first so that files left from an earlier run never
				// enter the signature.
				if (Directory.Exists(rep))
					Util.SupprDoss(rep);
				else
					Directory.CreateDirectory(rep);

				if (!Util.DezipperDossier(Rep.RepSauvegarde + Moteur.nomSauvIn, rep))
					throw new Exception("Décompression impossible : " + Rep.RepSauvegarde + Moteur.nomSauvIn);
						
				fichs.AddRange(Directory.GetFiles(rep));

				for(int i=0;i<fichs.Count;i++)
				{
					string nomFic = fichs[i].ToString();
					// Error, diff and log outputs are removed so that only the saved data files
					// count in the signature.
					if(nomFic.EndsWith(".err.txt") || nomFic.EndsWith(".dif.txt") || nomFic.EndsWith(".log.txt"))
						File.Delete(fichs[i].ToString());
				}

				string[] fichiers = Directory.GetFiles(rep);
				// Sorted so the files are always passed in the same order, because GetFiles does
				// not guarantee any order.
				Array.Sort(fichiers);

				return Quatevia.ePMSI.ControlIntegrite.CalculVersion(fichiers);
			}
			catch (Exception excep)
			{				
				string message ="Une erreur s'est produite lors du calcul de la signature des fichiers de sauvegarde";
				message = message + "L'erreur est la suivante : " + Environment.NewLine + Environment.NewLine + excep.Message; 
				MessageBox.Show(message, "TransMRC - Calcul de la signature des fichiers de sauvegarde ",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				// Rethrown after the message so the caller still stops.
				throw excep;
			}
		}

		/// <summary>
		///  Permet de calculer la signature MD5 des exes des fichiers de références datexp.ref et finess.ref
		/// </summary>		
		public static string CalcCtlVersion()
		{
			// The expected signature covers these four files in this order. Any change to the list
			// or its order changes what must match.
			string[] fichiers = new string[4];

			fichiers[0] = Rep.Demarrage + "Quatevia.Lets.TransMRC.UI.exe";
			fichiers[1] = Rep.Demarrage + "Quatevia.Lets.TransMRC.Metier.dll";
			fichiers[2] = Rep.Ref + "datexp.ref";
			fichiers[3] = Rep.Ref + "finess.ref";
			
			try
			{
				return Quatevia.ePMSI.ControlIntegrite.CalculVersion(fichiers);
			}
			catch (Exception excep)
			{				
				throw new Exception("Problème lors du calcul de la signaure de l'application" + Environment.NewLine + excep.Message, excep.InnerException);
			}
		}

		/// <summary>
		/// Vérifie que le contenu du fichier signature du ep1 est égal à la signature calculée des exes et des fichiers de références
		/// </summary>
		public static void VerifSignature()
		{			
			StreamReader fichSignature = null;

			try
			{
				fichSignature = new StreamReader(Moteur.FichierSignature, System.Text.Encoding.Default);
					
				// Only the first line is read, and its second ';'-separated field must match
				// exactly. For example, "x;ABC" compares "ABC".
				if(fichSignature.ReadLine().Split(';')[1] != Moteur.SignatureApplication)
					throw new Exception("TransMRC" + Environment.NewLine + "Signature de l'application incorrecte, veuillez reeffectuer la mise à jour");
			}
			finally
			{
				if(fichSignature != null)
					fichSignature.Close();
			}
		}
	}
}
