/*
 * Static folder paths for TransMRC, each ending in a backslash so that file and sub-folder names
 * can be appended directly. A RecalculeRepertoire overload must run before the working-folder
 * paths are used; each overload rebuilds every folder from the working folder it is given. Fic
 * holds two file paths computed once, when Fic is first used.
 */
using System.Windows.Forms;

namespace Quatevia.Lets.TransMRC.Metier
{
    public class Rep
    {
        public static string Demarrage = Application.StartupPath + "\\";
        public static string AppData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\";
        public static string RepTravail;
        public static string Sys = Application.StartupPath + "sys\\";
        public static string Ref = Sys + "ref\\";
        public static string Doc = Demarrage + "doc\\";
        public static string RepSauvegarde;
        /// <summary>
        /// RepTravail is still null when these initializers run, so Exporter, Export, Wks, Log and
        /// WksTemp start as relative paths such as "exporter\" until a RecalculeRepertoire call.
        /// </summary>
        public static string Exporter = RepTravail + "exporter\\";
        public static string Export = RepTravail + "export\\";
        public static string Wks = RepTravail + "wks\\";
        public static string Log = RepTravail + "log\\";
        public static string WksTemp = Wks + "temp\\";

        /// <summary>
        /// Recalcule tous les répertoires en fonction du répertoire de travail standard, situé dans AppData
        /// </summary>
        public static void RecalculeRepertoire()
        {
            // For example, an AppData of "C:\Users\x\AppData\Roaming\" gives a Wks of
            // "C:\Users\x\AppData\Roaming\QUATEVIA\TransMRC\wks\".
            RepTravail = AppData + "QUATEVIA\\TransMRC\\";
            RepSauvegarde = RepTravail + "sauvegarde\\";
            Sys = Demarrage + "sys\\";
            Ref = Sys + "ref\\";
            Log = RepTravail + "log\\";
            Wks = RepTravail + "wks\\";
            WksTemp = Wks + "temp\\";

            Exporter = RepTravail + "exporter\\";
            Export = RepTravail + "export\\";
        }
        /// <summary>
        /// Recalcule tous les répertoires en fonction d'un répertoire de travail passé en paramètre et qui en standard est AppData
        /// </summary>
        /// <param name="monRepTravail">le répertoire de travail</param>
        public static void RecalculeRepertoire(string monRepTravail)
        {
            // The caller must pass a trailing backslash; Init.InitialiserRepTravailSvg adds one.
            RepTravail = monRepTravail;
            RepSauvegarde = RepTravail + "sauvegarde\\";
            Sys = Demarrage + "sys\\";
            Ref = Sys + "ref\\";
            Log = RepTravail + "log\\";
            Wks = RepTravail + "wks\\";
            WksTemp = Wks + "temp\\";

            Exporter = RepTravail + "exporter\\";
            Export = RepTravail + "export\\";
        }

        public static void RecalculeRepertoire(string monRepTravail, string monRepSauvegarde)
        {
            RepTravail = monRepTravail;
            RepSauvegarde = monRepSauvegarde;
            // Unlike the other two overloads, this one places Sys under the working folder rather
            // than the startup folder.
            Sys = RepTravail + "sys\\";
            Ref = Sys + "ref\\";
            Log = RepTravail + "log\\";
            Wks = RepTravail + "wks\\";
            WksTemp = Wks + "temp\\";

            Exporter = RepTravail + "exporter\\";
            Export = RepTravail + "export\\";
        }
    }

    public class Fic
    {
        public static string allUsers = Rep.Demarrage + Cst.App.nomFicAllUsers;
        /// <summary>
        /// Joined once, when Fic is first used, and not updated by RecalculeRepertoire. Init builds
        /// Moteur.FichierIniTransMRC from Rep.RepTravail instead.
        /// </summary>
        public static string fichierIniTransMRC = Rep.RepTravail + Cst.App.nomFichierIni;
    }
}
