/*
 * Converts an MRC survey file into a DATEXP export file. The entry point checks that the input
 * exists and that its first line holds the expected header, recreates the control log, processes
 * every data line, then runs a backup and the export. Processing checks each line with the
 * ControlesGenrsaDatExp rules and writes accepted lines to a work file with a rebuilt prefix, a
 * hashed IPP, an age in place of the birth date and month-year dates. It then appends counts and
 * error lists to the log. The outcome goes through the shared flag Moteur.trtMRC, which TraiterMRC
 * sets and TraiterN99041 clears.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using libttficpat;
using static libttficpat.ControlesGenrsaDatExp;

namespace Quatevia.Lets.TransMRC.Metier
{
    public class TraitementMRC
    {
        /// <summary>
        /// Zero-based positions of fields read directly from an input line split on ';'. They are
        /// in range only once DATEXP002 has confirmed the expected field count; the other columns
        /// are found by name in the survey header instead.
        /// </summary>
        public static class FicN99xxx
        {
            public static int FinessGeo = 0;
            public static int IPP = 1;
            public static int IdExp = 2;
            public static int NoFic = 3;
            public static int FinessJur = 4;
        }

        /// <summary>
        /// Returns false when the input file is missing or its header is wrong, when the processing
        /// fails or leaves no line to export, or when the export cannot be built; errors are shown in
        /// a message box where they happen.
        /// </summary>
        public static bool TraiterFicsDatexp()
        {
            // Set before any check, so it is filled even when the function returns false; it ends
            // with the same 998 code that TraiterN99041 writes into each exported line.
            Moteur.RacineNomFichierTraitement = Moteur.Finess + "." + Moteur.anneeTransmission + ".998.";

            if (!File.Exists(Moteur.FichierMRCEntree))
            {
                MessageBox.Show("Le fichier MRC indiqué n'existe pas. Veuillez vérifier.", "TransMRC  - Générer ",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (!string.IsNullOrEmpty(Moteur.FichierMRCEntree))
            {
                // The header check runs before the log is created, so a file with a wrong header
                // leaves the previous log untouched.
                if (!ControleFichier())
                {
                    MessageBox.Show("Le fichier pour le recueil MRC n'a pas le bon en-tête, nous vous invitons à vérifier votre fichier : " + Moteur.FichierMRCEntree, "TransMRC - Pré-traitement des fichiers de recueil expérimentaux",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // Must run before TraiterMRC: it sets Moteur.ficLogMRC and truncates the log, and
                // TraiterN99041 only appends to that path. A failure here is shown but does not
                // stop the run.
                InitLogFicsDatexp();
                TraiterMRC();
                // TraiterMRC reports only through Moteur.trtMRC, which is false when processing
                // threw or exported no line.
                if (!Moteur.trtMRC)
                    return false;
                // The backup and the export run only after a processing that exported at least one
                // line; a false result from Export.Creer is passed on as failure.
                Sauvegarde s = new Sauvegarde();
                s.CreerSauvegarde();
                Export e = new Export();
                if (!e.Creer())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads only the first line: an empty file gives null and fails, otherwise Cst.entete may
        /// appear anywhere in that line, in any case. TraiterN99041 treats this line as the header
        /// and skips it.
        /// </summary>
        private static bool ControleFichier()
        {
            using (StreamReader sr = new StreamReader(Moteur.FichierMRCEntree, System.Text.Encoding.Default))
            {
                String line = sr.ReadLine();
                if (line != null && line.IndexOf(Cst.entete,StringComparison.OrdinalIgnoreCase)>=0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Méthode qui crée le fichier de log relatif à l'export DATEXP
        /// </summary>
        private static void InitLogFicsDatexp()
        {
            StreamWriter strmLog = null;

            try
            {
                if (Directory.Exists(Rep.Log) == false)
                {
                    Directory.CreateDirectory(Rep.Log);
                }

                Moteur.ficLogMRC = Rep.Log + "MRC.log.txt";

                // Append is false, so the previous report is overwritten; TraiterN99041 later
                // reopens the same path in append mode to add counts and errors after this legend.
                strmLog = new StreamWriter(Moteur.ficLogMRC, false, System.Text.Encoding.Default);

                strmLog.WriteLine("/******************************************************************************/");
                strmLog.WriteLine("/                  RAPPORT DE CONTROLE DES FICHIERS DATEXP                     /");
                strmLog.WriteLine("/******************************************************************************/");
                strmLog.WriteLine("");
                strmLog.WriteLine("Information sur les types d'erreur - Pour les lignes traitées  ");
                strmLog.WriteLine("");
                strmLog.WriteLine("DATEXP001 : Le numéro de référence de l'enquête ne correspond pas à la référence attendue");
                strmLog.WriteLine("DATEXP002 : Le nombre de champs de la ligne ne correspond pas aux nombres de champs attendus");
                strmLog.WriteLine("DATEXP003 : Le FINESS géographique renseigné n'appartient pas à l'établissement");
                strmLog.WriteLine("DATEXP004 : Le champ IPP est vide");
                strmLog.WriteLine("Dates : Le format de date doit être JJMMAAAA");
                strmLog.WriteLine("");
            }
            catch (Exception ex)
            {
                // The error is only shown: the method returns normally and the caller goes on with
                // processing.
                string titre = "TransMRC - Fonction InitLogFicsDatexp";
                System.Windows.Forms.MessageBox.Show("Une erreur s'est produite. L'erreur est la suivante : " + ex.Message, titre, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            finally
            {
                if (strmLog != null)
                {
                    strmLog.Close();
                }
            }
        }

        /// <summary>
        /// Fonction qui traite le fichier MRC indiqué
        /// </summary>
        public static void TraiterMRC()
        {
            // Set before processing. TraiterN99041 resets it to false when no usable line was
            // found or the processing failed.
            Moteur.trtMRC = true;
            TraiterN99041(Moteur.FichierMRCEntree, Cst.refEnquete);
        }

        /// <summary>
        /// Méthode permettant de traiter toutes les lignes d'un fichier
        /// </summary>
        /// <param name="ficATraiter"></param>
        /// <param name="refenquete"></param>
        public static void TraiterN99041(string ficATraiter, string refenquete)
        {
            int noLig, noLigVide;
            noLig = noLigVide = 0;
            String lig = string.Empty;
            List<string> resultName = new List<string>();

            StreamReader strmRead = null;
            StreamWriter strmWrite = null;

            string[] colFields = null;

            int nbColFich = 0;
            int nbCol = 0;
            String strMessage = string.Empty;
            StreamWriter strmLog = null;

            int nbLgnExp =0;

            //positionnement du référentiel des Finess
            ControlesGenrsaDatExp.RefCtrlFiness = new Quatevia.ControlFiness.CtrlFinessSrv(Rep.Ref + Cst.App.finessRef);
            try
            {
                if (Directory.Exists(Rep.Wks) == false)
                {
                    Directory.CreateDirectory(Rep.Wks);
                }

                Moteur.FichierMRCSortie = Rep.Wks + Moteur.FicN99041_exp;

                // Both lists are recreated on each run because the log counts and the
                // exported-line count are read from them at the end.
                ControlesGenrsaDatExp.lstErr = new List<ErreurEnq>();
                ControlesGenrsaDatExp.lstErrNonBloq = new List<ErreurEnq>();

                // The output is truncated and opened before reading starts, so a run that fails
                // part-way leaves a partial work file.
                strmWrite = new StreamWriter(Moteur.FichierMRCSortie, false, System.Text.Encoding.Default);

                strmRead = new StreamReader(ficATraiter, System.Text.Encoding.Default);
                // The header line is read and discarded; with noLig = 1 here, each later line
                // number matches the line's position in the input file.
                lig = strmRead.ReadLine();
                noLig = 1;

                Quatevia.FicsDatExp.ControlDatExp.FicRef = Rep.Ref + "datexp.ref";

                // The DATEXP referential is loaded only while refCharge is false, so later runs in
                // the same process can reuse it.
                if (!Quatevia.FicsDatExp.ControlDatExp.refCharge)
                    Quatevia.FicsDatExp.ControlDatExp.ChargeReferentiel();


                if (Quatevia.FicsDatExp.ControlDatExp.hsRefEnquete.Count() > 0)
                {
                    // The survey's expected header, found by its reference number, gives both the
                    // expected field count for DATEXP002 and the name-to-position map used below
                    // for the stage and date columns; every name looked up later must appear in
                    // it.
                    resultName = Quatevia.FicsDatExp.ControlDatExp.hsRefEnquete.Where(datexp => datexp.NumEnq == refenquete).Select(datexp => datexp.EnteteEnq).FirstOrDefault().ToString().Split(';').ToList();
                    nbColFich = resultName.Count;
                }
                else
                {
                    string titre = "Genrsa - Fonction TraiterN99041";
                    string message = "Les références des enquêtes n'ont pas pu être chargées. Le traitement ne peut pas se poursuivre.";
                    System.Windows.Forms.MessageBox.Show(message, titre, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    // The exception sends control to the catch block, which shows a second message
                    // and sets Moteur.trtMRC to false.
                    throw new Exception(message);
                }

                // The output header is fixed and does not come from the input: its first seven
                // columns are rebuilt from the prefix built below, and the rest follow the input
                // columns from FinessJur onward.
                string entete = "finess_pmsi;id_exp;id_ord;annee_periode;mois_periode;ipp;finess_geo;finess_jur;age_annee;sex;moisannee_debut;moisannee_fin;mode_sortie;assu_sant;patho_hta;patho_diab;patho_glom;patho_kyst;patho_pyelo;patho_vasc;patho_autre;patho_inco;stade_mrc_s1;dfg_s1;moisannee_dfg_s1;prot_u_s1;spot_u_s1;stade_mrc_s2;dfg_s2;moisannee_dfg_s2;prot_u_s2;spot_u_s2;dfg_prec;moisannee_dfg_prec;com_pres;com_diab;com_tab;com_resp;com_sas;com_o2;com_card;com_coro;com_idm;com_ryth;com_aa;com_aomi;com_avc;com_ait;com_canc;com_hb;com_hc;com_cirr;com_hiv;com_sida;com_autr;mob_abm;sit_soc;cs_nephro;cs_diet;cs_ide;cs_so;cs_psy;eval_trans;envoi_synth;envoi_email";
                strmWrite.WriteLine(entete);

                while ((lig = strmRead.ReadLine()) != null)
                {
                    noLig++;
                    colFields = lig.Split(';');
                    nbCol = colFields.Length;
                    // Split always returns at least one element, even for an empty line, so a blank
                    // line is told by its text: it is counted as ignored, not as a blocking error.
                    if (nbCol > 0 && lig.Trim() != string.Empty)
                    {
                        // Blocking checks, short-circuited in this order: field count first, so
                        // the fixed positions used below are in range, then the survey reference
                        // (IdExp and NoFic joined must equal refenquete), then a non-empty IPP. A
                        // failing check adds one lstErr entry and the line is not written.
                        if (ControlesGenrsaDatExp.DATEXP002(nbCol, nbColFich, noLig)
                            && ControlesGenrsaDatExp.DATEXP001(colFields[FicN99xxx.IdExp] + colFields[FicN99xxx.NoFic], refenquete, noLig)
                            && ControlesGenrsaDatExp.DATEXP004(colFields[FicN99xxx.IPP], noLig))
                        {
                            // Non-blocking: an unknown geographic FINESS is logged but the line
                            // can still be exported.
                            ControlesGenrsaDatExp.DATEXP005(colFields[FicN99xxx.FinessGeo], noLig);
                            // Blocking checks on the juridique FINESS: it must be non-empty, then
                            // be linked to Moteur.Finess in the referential. Because every
                            // blocking check short-circuits, each rejected line adds exactly one
                            // lstErr entry, which the exported-line count below relies on.
                            if (ControlesGenrsaDatExp.DATEXP008(colFields[FicN99xxx.FinessJur], noLig)
                                && ControlesGenrsaDatExp.DATEXP007(colFields[FicN99xxx.FinessJur], Moteur.Finess, noLig))
                            {
                                // Stage values are only checked, never replaced; a value other
                                // than 4 or 5 is logged as non-blocking.
                                int noChampStadeMRCs1 = resultName.IndexOf(nomChampsEnq.N99041.stade_mrc_s1);
                                ControlesGenrsaDatExp.DATEXP009(colFields[noChampStadeMRCs1], noLig);
                                int noChampStadeMRCs2 = resultName.IndexOf(nomChampsEnq.N99041.stade_mrc_s2);
                                ControlesGenrsaDatExp.DATEXP009(colFields[noChampStadeMRCs2], noLig);

                                // TRAITEMENT DES DATES
                                var noChampDdN = resultName.IndexOf(nomChampsEnq.N99041.dates.ddn.ToString());
                                // The birth date is replaced in place by an age, so the column
                                // keeps its position but leaves as a three-character age or XXX.
                                string ddN = colFields[noChampDdN].Trim();
                                if (ddN != string.Empty)
                                {
                                    // A malformed birth date is logged as non-blocking and masked
                                    // as XXX; an empty one becomes XXX with no log entry.
                                    if (!ControleDateNonBloquant(colFields[noChampDdN], "Date de naissance", noLig))
                                    {
                                        colFields[noChampDdN] = "XXX";
                                    }
                                    else
                                    {
                                        // Age is taken at 1 January of the transmission year,
                                        // since '0101' + year forms a ddMMyyyy date. CalculAge
                                        // gives XXX for an age of zero or below and 999 above 999.
                                        string strAgeCalcule = CalculAge("0101" + Moteur.anneeTransmission, ddN);
                                        colFields[noChampDdN] = strAgeCalcule.PadLeft(3, '0');
                                    }
                                }
                                else
                                {
                                    colFields[noChampDdN] = "XXX";
                                }


                                // Each remaining date goes from ddMMyyyy to MMyyyy, dropping the
                                // day; malformed values are logged as non-blocking and become
                                // XXXXXX, and empty ones become XXXXXX silently.
                                var noChampDateDeb = resultName.IndexOf(nomChampsEnq.N99041.dates.date_debut.ToString());
                                string dateDeb = colFields[noChampDateDeb].Trim();
                                colFields[noChampDateDeb] = RenvoiDateMMAAAA(dateDeb, "Date de début", noLig);


                                var noChampDateFin = resultName.IndexOf(nomChampsEnq.N99041.dates.date_fin.ToString());
                                string dateFin = colFields[noChampDateFin].Trim();
                                colFields[noChampDateFin] = RenvoiDateMMAAAA(dateFin, "Date de fin", noLig);


                                var noDateDfgs1 = resultName.IndexOf(nomChampsEnq.N99041.dates.date_dfg_s1.ToString());
                                string dateDfgs1 = colFields[noDateDfgs1].Trim();
                                colFields[noDateDfgs1] = RenvoiDateMMAAAA(dateDfgs1, "Date DFG au 1er semestre", noLig);


                                var noDateDfgs2 = resultName.IndexOf(nomChampsEnq.N99041.dates.date_dfg_s2.ToString());
                                string dateDfgs2 = colFields[noDateDfgs2].Trim();
                                colFields[noDateDfgs2] = RenvoiDateMMAAAA(dateDfgs2, "Date DFG au 2e semestre", noLig);

                                var noPrec = resultName.IndexOf(nomChampsEnq.N99041.dates.date_dfg_prec.ToString());
                                string datePrec = colFields[noPrec].Trim();
                                colFields[noPrec] = RenvoiDateMMAAAA(datePrec, "Date DFG au 2e semestre de l'année précédente", noLig);

                                // refenquete is split into its first five characters and its
                                // sixth, which fill the id_exp and id_ord columns; it must be at
                                // least six characters long.
                                string constanteDatexp = ";" + refenquete.Substring(0,5) + ";" + refenquete.Substring(5,1) + ";";

                                // The IPP is trimmed and right-padded with spaces to 20 characters
                                // before hashing, so values differing only by surrounding spaces
                                // give the same identifier; the raw IPP is never copied to the
                                // output.
                                string identifiant = Quatevia.Outils.Crypto.CryptPMSI.hashIPP(colFields[FicN99xxx.IPP].Trim().PadRight(20, ' '));
                                // The "998" code is hard-coded here and in
                                // RacineNomFichierTraitement. They must be changed together.
                                strMessage = Moteur.Finess + constanteDatexp + Moteur.anneeTransmission + ";" + "998" + ";" + identifiant + ";" + colFields[FicN99xxx.FinessGeo];
                                // Input columns 0 to 3 are replaced by the prefix above; from
                                // index 4 (FinessJur) each column is copied with commas turned
                                // into dots, up to nbColFich, which DATEXP002 matched to the
                                // line's length.
                                for (int i = 4; i < nbColFich; i++)
                                {
                                    strMessage = strMessage + ";" + colFields[i].Replace(',', '.');
                                }

                                strmWrite.WriteLine(strMessage);
                            }

                        } // if Controle erreur bloquante
                    }
                    else
                    {
                        noLigVide++;
                    }
                }
                // Reopened in append mode so the counts and error lists follow the legend written
                // by InitLogFicsDatexp.
                strmLog = new StreamWriter(Moteur.ficLogMRC, true, System.Text.Encoding.Default);
                int nbLgnErr = ControlesGenrsaDatExp.lstErr.Count();
                // Lines read minus header, rejected and blank lines: for example noLig = 11 with 2
                // rejected and 1 blank gives 10 - 2 - 1 = 7 exported lines.
                nbLgnExp = noLig-1 - nbLgnErr - noLigVide;

                strmLog.WriteLine("");
                strmLog.WriteLine("/******************************************************************************/");
                strmLog.WriteLine("/               RAPPORT DE CONTROLE DU FICHIER DATEXP " + refenquete + "                  /");
                strmLog.WriteLine("/******************************************************************************/");
                strmLog.WriteLine("");
                strmLog.WriteLine("Nb de lignes lues, sans l'en-tête : " + (noLig - 1));
                strmLog.WriteLine("Nb de lignes exportées : " + nbLgnExp);
                strmLog.WriteLine("Nb de lignes en erreur et non exportées : " + nbLgnErr);
                // This counts entries, not lines: one line can add several non-blocking entries,
                // and a line later rejected may already have added one through DATEXP005.
                strmLog.WriteLine("Nb d'erreurs non bloquantes : " + ControlesGenrsaDatExp.lstErrNonBloq.Count());
                strmLog.WriteLine("Nb de lignes ignorées car vides : " + noLigVide);
                strmLog.WriteLine("");
                strmLog.WriteLine("/***************************************/");
                strmLog.WriteLine("/    Erreurs bloquantes                  ");
                strmLog.WriteLine("/***************************************/");
                strmLog.WriteLine("");
                strmLog.WriteLine("NUMLIGNE; CODERR; VALEUR_ERR");

                foreach (ErreurEnq erreurEnq in ControlesGenrsaDatExp.lstErr)
                {
                    strmLog.WriteLine("{0} ; {1} ; {2}", erreurEnq.ligne.ToString(), erreurEnq.CodeErr, erreurEnq.ValErr);
                }
                strmLog.WriteLine();
                strmLog.WriteLine("/***************************************/");
                strmLog.WriteLine("/    Erreurs NON bloquantes              ");
                strmLog.WriteLine("/***************************************/");
                strmLog.WriteLine("");
                strmLog.WriteLine("NUMLIGNE; CODERR; VALEUR_ERR");

                foreach (ErreurEnq erreurEnq in ControlesGenrsaDatExp.lstErrNonBloq)
                {
                    strmLog.WriteLine("{0} ; {1} ; {2}", erreurEnq.ligne.ToString(), erreurEnq.CodeErr, erreurEnq.ValErr);
                }
                strmLog.WriteLine();

                // No line is exported when every line read after the header is in error or empty.
                if (nbLgnExp == 0)
                {
                    Moteur.trtMRC = false;
                }

            }
            catch (Exception ex)
            {
                Moteur.trtMRC = false; // the work file is partial or stale: nothing is exported from it
                string titre = "TransMRC - Fonction TraiterN99041";
                System.Windows.Forms.MessageBox.Show("Une erreur s'est produite. L'erreur est la suivante : " + ex.Message, titre, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            finally
            {
                // Each stream is closed here whether the run succeeded or threw; the log writer
                // stays null when the error came before the counts were written.
                if (strmRead != null)
                {
                    strmRead.Close();
                }

                if (strmWrite != null)
                {
                    strmWrite.Close();
                }

                if (strmLog != null)
                {
                    strmLog.Close();
                }
            }
        }
    }

}
