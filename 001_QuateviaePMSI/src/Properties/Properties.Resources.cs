namespace Quatevia.ePMSI.Properties {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        /// <summary>
        /// Built on first access to ResourceManager and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, so lookups follow the calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creation is not locked. Racing threads may each build a manager; the later
                // assignment wins and both load the same base name.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name, or every lookup throws
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quatevia.ePMSI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap BackColor {
            get {
                // GetObject returns null for a missing key, so this getter then yields null
                // instead of throwing.
                object obj = ResourceManager.GetObject("BackColor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Icon similaire à (Icône).
        /// </summary>
        internal static System.Drawing.Icon epop {
            get {
                object obj = ResourceManager.GetObject("epop", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à L'adresse IP saisie n'est pas valide.
        /// </summary>
        internal static string ERROR_IP_ADDRESS {
            get {
                // GetString returns null for a missing key. Callers that format the result need
                // the key to exist.
                return ResourceManager.GetString("ERROR_IP_ADDRESS", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le dossier de sauvegarde n'est pas renseigné.
        /// </summary>
        internal static string ERROR_NO_SAVE_FOLDER {
            get {
                return ResourceManager.GetString("ERROR_NO_SAVE_FOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le dossier de sauvegarde {0} n'existe pas.
        /// </summary>
        internal static string MSG_DOSSIER_INEXISTANT {
            get {
                // Template whose {0} receives the folder path.
                return ResourceManager.GetString("MSG_DOSSIER_INEXISTANT", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucune archive transmise ne correspond à {0}.
        /// </summary>
        internal static string MSG_ARCHIVE_TRANSMISE_NON_TROUVE {
            get {
                return ResourceManager.GetString("MSG_ARCHIVE_TRANSMISE_NON_TROUVE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le dossier {0} ne contient aucune archive de sauvegarde.
        /// </summary>
        internal static string MSG_DOSSIER_VIDE {
            get {
                return ResourceManager.GetString("MSG_DOSSIER_VIDE", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucune archive de sauvegarde ne correspond à la signature recherchée.
        /// </summary>
        internal static string MSG_ARCHIVE_NON_TROUVE {
            get {
                return ResourceManager.GetString("MSG_ARCHIVE_NON_TROUVE", resourceCulture);
            }
        }
    }
}
