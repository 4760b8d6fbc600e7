/*
 * Authenticates a user for an archive type in one of two ways. When online, it posts the
 * credentials to a range-control web service and parses a line-based reply. When offline, it
 * checks a salted SHA-256 hash against either an encrypted, RSA-signed credentials file or a
 * locally cached identification list. The constructor fixes the environment, archive type, domain
 * and platform names. When no list is supplied, it also loads the cache from an encrypted file in
 * the roaming application-data folder. VerifierConnexion is the entry point: IsOnline picks the
 * path, and a successful file check in local mode updates the list and rewrites the whole cache
 * through EnregistrerListeIdent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Quatevia.ePMSI.Tools;
using cjhpbQFy2hwk8rt40L;
namespace Quatevia.ePMSI.Connect_ePASS
{
	public class Connect_ePassSrv
	{
		/// <summary>
		/// Selects the base URL in UrlServiceControlePlage; only DEVEL and VALID change it.
		/// </summary>
		public enum Env_ePMSI
		{
			PROD,
			DEVEL,
			VALID
		}

		private Env_ePMSI environnement;

		/// <summary>
		/// Lowercased in the constructor, so every comparison against it expects lowercase
		/// constants.
		/// </summary>
		private string typeArchive;

		private string nomPlateforme;

		private string nomDomaine;

		/// <summary>
		/// Replaced on each VerifierConnexion call and read by VerifierParametresFichier.
		/// </summary>
		private string ficEPass;

		/// <summary>
		/// True only when the constructor loaded the list itself; only then are successful file
		/// checks persisted back to disk.
		/// </summary>
		private bool listeLocale;

		/// <summary>
		/// Reset at the start of each file check and set from the range line; it decides how
		/// ArchiveType is rewritten.
		/// </summary>
		private bool droitPlage;

		/// <summary>
		/// Encrypted cache file; its decrypted plain-text form is written beside it under the same
		/// name plus a fixed suffix, and then deleted.
		/// </summary>
		private FileInfo ficListeIdent;

		/// <summary>
		/// Rebuilt and reloaded from its file on every IsOnline call.
		/// </summary>
		private EPOPClientConfiguration configClient;

		/// <summary>
		/// When a list is passed to the constructor, this is that same list object, so additions
		/// are visible to the caller.
		/// </summary>
		public List<Identification_ePass> ListeIdent_ePass;

		public string NomDomaine
		{
			get
			{
				return nomDomaine;
			}
			set
			{
				nomDomaine = value;
			}
		}

		/// <summary>
		/// Appends one service path to an environment-specific base; PROD, like any value other
		/// than DEVEL or VALID, keeps the default base.
		/// </summary>
		private string UrlServiceControlePlage()
		{
			string service = OM10487T7f9Pf4nvpg.JxnuuWO9y9(37662);
			string url = OM10487T7f9Pf4nvpg.JxnuuWO9y9(3638) + service;
			if (environnement == Env_ePMSI.DEVEL)
			{
				url = OM10487T7f9Pf4nvpg.JxnuuWO9y9(21576) + service;
				return url;
			}
			if (environnement == Env_ePMSI.VALID)
			{
				url = OM10487T7f9Pf4nvpg.JxnuuWO9y9(21648) + service;
				return url;
			}
			return url;
		}

		/// <summary>
		/// The same passphrase is used to encrypt and decrypt the cache, so loads and saves must
		/// both go through this method.
		/// </summary>
		private string CleChiffrementListe()
		{
			return OM10487T7f9Pf4nvpg.JxnuuWO9y9(37712);
		}

		/// <summary>
		/// archiveType must not be null: ToLower would throw, and the catch rethrows it.
		/// </summary>
		public Connect_ePassSrv(string archiveType, List<Identification_ePass> listIdent, Env_ePMSI env, string nomPlateforme = "", string nomDomainePlage = "")
		{
			RuntimeSupport.RuntimeStub.Initialize();
			typeArchive = "";
			this.nomPlateforme = "";
			nomDomaine = "";
			ficEPass = "";
			ficListeIdent = new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + OM10487T7f9Pf4nvpg.JxnuuWO9y9(37748));
			configClient = new EPOPClientConfiguration();
			try
			{
				// Sets the process-wide protocol, so it affects every later ServicePointManager
				// connection in the process, not just this class.
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				environnement = env;
				typeArchive = archiveType.ToLower();
				// An explicit domain wins. Otherwise the Contains test runs after the if/else, so
				// when it matches it overrides the earlier choice. The platform name below follows
				// the same order.
				if (!string.IsNullOrEmpty(nomDomainePlage))
				{
					nomDomaine = nomDomainePlage;
				}
				else
				{
					if (typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(37798) || typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(37824))
					{
						nomDomaine = OM10487T7f9Pf4nvpg.JxnuuWO9y9(37842);
					}
					else if (typeArchive.EndsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(37864)))
					{
						nomDomaine = OM10487T7f9Pf4nvpg.JxnuuWO9y9(37872);
					}
					if (typeArchive.Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(37880)))
					{
						nomDomaine = OM10487T7f9Pf4nvpg.JxnuuWO9y9(37894);
					}
				}
				if (!string.IsNullOrEmpty(nomPlateforme))
				{
					this.nomPlateforme = nomPlateforme;
				}
				else
				{
					if (typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(37798) || typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(37824))
					{
						this.nomPlateforme = OM10487T7f9Pf4nvpg.JxnuuWO9y9(37908);
					}
					else if (typeArchive.EndsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(37864)))
					{
						this.nomPlateforme = OM10487T7f9Pf4nvpg.JxnuuWO9y9(37930);
					}
					if (typeArchive.Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(37880)))
					{
						this.nomPlateforme = OM10487T7f9Pf4nvpg.JxnuuWO9y9(37942);
					}
				}
				// A null list switches to local mode and loads the cache; a supplied list is used
				// as is and never written to disk.
				if (listIdent == null)
				{
					listeLocale = true;
					ListeIdent_ePass = ChargerListeIdent();
				}
				else
				{
					ListeIdent_ePass = listIdent;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Rejection is reported by exceptions from the authentication methods rather than by
		/// Valide being false. The offline cached branch returns the stored entry, not the new
		/// ident.
		/// </summary>
		public Identification_ePass VerifierConnexion(string login, string mdpSaisi, string cleSalt, string fic_ePass)
		{
			try
			{
				Identification_ePass ident = new Identification_ePass();
				ident.Login = login;
				ident.PasswordSaisie = mdpSaisi;
				ident.Salt = cleSalt;
				ident.ArchiveType = typeArchive;
				ficEPass = fic_ePass;
				if (IsOnline())
				{
					ident.Valide = AuthentificiationConnectee(ref ident);
				}
				else
				{
					Identification_ePass identEnregistre = RechercherIdentDansListe(ident.Login, typeArchive);
					// A login with no cached entry, or any call that names a file, re-reads the
					// file. A cached login with an empty file path is checked against the stored
					// hash only.
					if (identEnregistre == null || !string.IsNullOrEmpty(fic_ePass))
					{
						VerifierParametresFichier(ident);
						ident.Valide = AuthentificationNonConnectee(ref ident, mdpSaisi, ficEPass);
						if (listeLocale && ident.Valide)
						{
							if (identEnregistre == null)
							{
								ListeIdent_ePass.Add(ident);
							}
							else
							{
								// Updates the existing entry in place so the list keeps one entry
								// for the login instead of gaining a duplicate.
								identEnregistre.ArchiveType = ident.ArchiveType;
								identEnregistre.Salt = ident.Salt;
								identEnregistre.HashedPassword = ident.HashedPassword;
								identEnregistre.DateImport = ident.DateImport;
							}
							// Writes the whole list each time, not just the changed entry.
							EnregistrerListeIdent(ListeIdent_ePass);
						}
					}
					else
					{
						identEnregistre.Valide = AuthentificationNonConnectee(identEnregistre, mdpSaisi);
						return identEnregistre;
					}
				}
				return ident;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// FindLast makes the most recently added match win. The login must match exactly, while
		/// the stored ArchiveType only has to contain the requested type, so a stored "ab" matches
		/// a query for "b". The result is null when the list is null or nothing matches.
		/// </summary>
		public Identification_ePass RechercherIdentDansListe(string login, string archiveType)
		{
			Identification_ePass result = null;
			if (ListeIdent_ePass != null)
			{
				result = ListeIdent_ePass.FindLast((Identification_ePass i) => i.Login == login && i.ArchiveType.Contains(archiveType));
			}
			return result;
		}

		/// <summary>
		/// Posts four multipart form fields and returns the body on HTTP 200. Every failure,
		/// including the non-200 exception thrown below, is caught and returned as text with a
		/// fixed prefix instead of being thrown.
		/// </summary>
		public async Task<string> AppelWS_ControlePlageAsync(string login, string password, string archiveType)
		{
			try
			{
				string url = UrlServiceControlePlage();
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				// Proxy settings are reread from the configuration file on every call.
				EPOPClientConfiguration configuration = new EPOPClientConfiguration();
				configuration.LoadFromFile();
				HttpClientHandler httpClientHandler = new HttpClientHandler
				{
					Proxy = Library.CreateProxy(configuration.UseProxy, configuration.ProxyHost, configuration.ProxyPort, configuration.UseProxyAutentification, configuration.ProxyUser, configuration.ProxyPassword),
					UseProxy = true
				};
				using (HttpClient httpClient = new HttpClient(httpClientHandler))
				{
					httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(OM10487T7f9Pf4nvpg.JxnuuWO9y9(44410)));
					// One-minute timeout for the whole request.
					httpClient.Timeout = new TimeSpan(0, 1, 0);
					MultipartFormDataContent content = new MultipartFormDataContent
					{
						{
							new StringContent(OM10487T7f9Pf4nvpg.JxnuuWO9y9(48438)),
							OM10487T7f9Pf4nvpg.JxnuuWO9y9(48470)
						},
						{
							new StringContent(login ?? ""),
							OM10487T7f9Pf4nvpg.JxnuuWO9y9(44446)
						},
						{
							new StringContent(password ?? ""),
							OM10487T7f9Pf4nvpg.JxnuuWO9y9(48486)
						},
						{
							new StringContent(archiveType),
							OM10487T7f9Pf4nvpg.JxnuuWO9y9(44592)
						}
					};
					using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url)
					{
						Content = content
					})
					{
						using (HttpResponseMessage httpResponseMessage = await httpClient.SendAsync(request).ConfigureAwait(continueOnCapturedContext: false))
						{
							if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
							{
								throw new InvalidOperationException(OM10487T7f9Pf4nvpg.JxnuuWO9y9(48496) + httpResponseMessage.StatusCode);
							}
							return await httpResponseMessage.Content.ReadAsStringAsync();
						}
					}
				}
			}
			catch (Exception ex)
			{
				string message = ex.Message;
				// Takes the inner message only one level deep when one exists.
				if (ex.InnerException != null)
				{
					message = ex.InnerException.Message;
				}
				return OM10487T7f9Pf4nvpg.JxnuuWO9y9(48640) + message;
			}
		}

		/// <summary>
		/// Blocks on the async call through Result. It returns true or throws, and never returns
		/// false.
		/// </summary>
		public bool AuthentificiationConnectee(ref Identification_ePass ident)
		{
			try
			{
				// libelle is used only to build the error messages below.
				string libelle = (typeArchive.Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(37960)) ? OM10487T7f9Pf4nvpg.JxnuuWO9y9(38028) : OM10487T7f9Pf4nvpg.JxnuuWO9y9(37974));
				string reponse = AppelWS_ControlePlageAsync(ident.Login, ident.PasswordSaisie, typeArchive).Result.ToString();
				// Detects the failure text that AppelWS_ControlePlageAsync returns instead of
				// throwing; the test ignores case.
				if (reponse.ToLower().Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38042)))
				{
					throw new Exception(reponse);
				}
				string[] lignes = reponse.Split('\n');
				// The reply is split on '\n' only, so a trailing '\r' would stay on lignes[0] and
				// the status comparisons need replies with bare line feeds.
				ident.Valide = false;
				if (lignes.Length > 1 && lignes[0] == OM10487T7f9Pf4nvpg.JxnuuWO9y9(35774))
				{
					throw new Exception(lignes[1]);
				}
				if (lignes.Length > 1 && lignes[0] == OM10487T7f9Pf4nvpg.JxnuuWO9y9(976))
				{
					// The trimmed second line must have at least 9 characters: "123456789" is
					// accepted and "12345678" is rejected.
					if (!string.IsNullOrEmpty(lignes[1].Trim()) && lignes[1].Trim().Length >= 9)
					{
						ident.Valide = true;
						ident.FinessListe = lignes[1].Trim();
						return true;
					}
					throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38058) + libelle + OM10487T7f9Pf4nvpg.JxnuuWO9y9(38326) + NomDomaine + OM10487T7f9Pf4nvpg.JxnuuWO9y9(38370));
				}
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38378) + libelle + OM10487T7f9Pf4nvpg.JxnuuWO9y9(38326) + NomDomaine + OM10487T7f9Pf4nvpg.JxnuuWO9y9(38370));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Looks the entry up again by login and this instance's typeArchive, so only ident.Login
		/// is used. It throws when there is no entry or no salt, or when the hash differs.
		/// </summary>
		public bool AuthentificationNonConnectee(Identification_ePass ident, string mdpSaisi)
		{
			Identification_ePass identEnregistre = RechercherIdentDansListe(ident.Login, typeArchive);
			if (identEnregistre == null)
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38600));
			}
			if (string.IsNullOrWhiteSpace(identEnregistre.Salt))
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38600));
			}
			if (EncodePassword(mdpSaisi, identEnregistre.Salt) != identEnregistre.HashedPassword)
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38908));
			}
			return true;
		}

		/// <summary>
		/// Decrypts the file with the caller's salt, then reads key=value lines. Each line goes to
		/// the first prefix test it passes, in the order below. Afterwards it normalises
		/// ArchiveType, checks the hash and stamps DateImport in UTC.
		/// </summary>
		public bool AuthentificationNonConnectee(ref Identification_ePass ident, string mdpSaisi, string ficSecurePASS)
		{
			try
			{
				ident.Valide = false;
				ident.ArchiveType = typeArchive;
				droitPlage = false;
				string[] lignes = LireInfoFichierSecurePass(ficSecurePASS, ident.Salt).Split('\n');
				foreach (string ligne in lignes)
				{
					if (ligne.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39136)))
					{
						continue;
					}
					if (ligne.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39146)))
					{
						// The value is everything after the first '=', trimmed: "k = a=b" yields
						// "a=b". A line without '=' gives IndexOf -1, so the whole line is taken.
						ident.HashedPassword = ligne.Substring(ligne.IndexOf('=') + 1, ligne.Length - (ligne.IndexOf('=') + 1)).Trim();
						continue;
					}
					if (ligne.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39180)))
					{
						// Replaces the caller's salt, so the hash check below uses the file's salt
						// even though decryption used the caller's.
						ident.Salt = ligne.Substring(ligne.IndexOf('=') + 1, ligne.Length - (ligne.IndexOf('=') + 1)).Trim();
						continue;
					}
					if (ligne.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39194)))
					{
						ident.FinessListe = ligne.Substring(ligne.IndexOf('=') + 1, ligne.Length - (ligne.IndexOf('=') + 1)).Trim();
						continue;
					}
					if (ligne.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39208)))
					{
						string valeur = ligne.Substring(ligne.IndexOf('=') + 1, ligne.Length - (ligne.IndexOf('=') + 1)).Trim().ToLower();
						// Each pair of rights values admits only two archive types; a value
						// outside the three pairs leaves access allowed.
						bool accesRefuse = false;
						if (valeur == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39230) || valeur == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39254))
						{
							if (typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(39254) && typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(39278))
							{
								accesRefuse = true;
							}
						}
						if (valeur == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39298) || valeur == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39328))
						{
							if (typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(37824) && typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(37798))
							{
								accesRefuse = true;
							}
						}
						if (valeur == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39358) || valeur == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39388))
						{
							if (typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(39388) && typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(39418))
							{
								accesRefuse = true;
							}
						}
						if (accesRefuse)
						{
							throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39444) + valeur + OM10487T7f9Pf4nvpg.JxnuuWO9y9(39728) + nomPlateforme + OM10487T7f9Pf4nvpg.JxnuuWO9y9(39898));
						}
						continue;
					}
					if (ligne.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39904)))
					{
						// True when the marker appears anywhere in the line, including the key
						// part.
						droitPlage = ligne.Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39930));
						if (typeArchive.Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(37960)) && !droitPlage)
						{
							throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39942) + NomDomaine + OM10487T7f9Pf4nvpg.JxnuuWO9y9(40114));
						}
					}
				}
				// Maps the archive type to its stored form. The droitPlage checks that follow run
				// afterwards, so with the range right they override this mapping.
				if (typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(37798))
				{
					ident.ArchiveType = OM10487T7f9Pf4nvpg.JxnuuWO9y9(40348);
				}
				else if (typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39278))
				{
					ident.ArchiveType = OM10487T7f9Pf4nvpg.JxnuuWO9y9(40390);
				}
				else if (typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39418))
				{
					ident.ArchiveType = OM10487T7f9Pf4nvpg.JxnuuWO9y9(40432);
				}
				if (typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(37824) && droitPlage)
				{
					ident.ArchiveType = OM10487T7f9Pf4nvpg.JxnuuWO9y9(40348);
				}
				if (typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39254) && droitPlage)
				{
					ident.ArchiveType = OM10487T7f9Pf4nvpg.JxnuuWO9y9(40348);
				}
				if (typeArchive == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39388) && droitPlage)
				{
					ident.ArchiveType = OM10487T7f9Pf4nvpg.JxnuuWO9y9(40432);
				}
				// EncodePassword needs a Base64 salt; a malformed salt line throws FormatException
				// here.
				if (EncodePassword(mdpSaisi, ident.Salt) != ident.HashedPassword)
				{
					throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40486));
				}
				ident.PasswordSaisie = mdpSaisi;
				// ChargerListeIdent later reads this stamp with int.TryParse and compares it
				// numerically with the same format applied to a date six months back.
				ident.DateImport = DateTime.UtcNow.ToString(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40658));
				ident.Valide = true;
				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Hashes the salt bytes followed by the UTF-8 password bytes. For example, a 16-byte salt
		/// and "abc" give a 19-byte buffer; the 32-byte digest encodes to 44 Base64 characters.
		/// </summary>
		public static string EncodePassword(string password, string salt)
		{
			using (SHA256 sha256 = SHA256.Create())
			{
				byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
				byte[] saltBytes = Convert.FromBase64String(salt);
				byte[] saltedPassword = new byte[saltBytes.Length + passwordBytes.Length];
				Buffer.BlockCopy(saltBytes, 0, saltedPassword, 0, saltBytes.Length);
				Buffer.BlockCopy(passwordBytes, 0, saltedPassword, saltBytes.Length, passwordBytes.Length);
				return Convert.ToBase64String(sha256.ComputeHash(saltedPassword));
			}
		}

		/// <summary>
		/// Requires a non-blank salt and an existing file path, and throws otherwise.
		/// </summary>
		private bool VerifierParametresFichier(Identification_ePass e)
		{
			if (string.IsNullOrWhiteSpace(e.Salt))
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40678));
			}
			if (string.IsNullOrWhiteSpace(ficEPass) || !File.Exists(ficEPass))
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40798));
			}
			return true;
		}

		/// <summary>
		/// Online means opening the fixed URL succeeds. Any exception, including proxy or
		/// configuration errors, yields false.
		/// </summary>
		public bool IsOnline()
		{
			try
			{
				configClient = new EPOPClientConfiguration();
				configClient.LoadFromFile();
				using (WebClient webClient = new WebClient())
				{
					if (configClient.UseProxy)
					{
						webClient.Proxy = Library.CreateProxy(configClient.UseProxy, configClient.ProxyHost, configClient.ProxyPort, configClient.UseProxyAutentification, configClient.ProxyUser, configClient.ProxyPassword);
					}
					else
					{
						webClient.Credentials = CredentialCache.DefaultCredentials;
					}
					using (webClient.OpenRead(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40948)))
					{
						return true;
					}
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Uses a 300 ms timeout with DontFragment set. Only PingException is turned into false;
		/// other exceptions, such as a null host, propagate.
		/// </summary>
		public bool TestPing(string NomSiteOuIP = "plateforme.example")
		{
			Ping ping = new Ping();
			PingOptions options = new PingOptions
			{
				DontFragment = true
			};
			string donnees = OM10487T7f9Pf4nvpg.JxnuuWO9y9(41006);
			byte[] bytes = Encoding.ASCII.GetBytes(donnees);
			int timeout = 300;
			try
			{
				if (ping.Send(NomSiteOuIP, timeout, bytes, options).Status == IPStatus.Success)
				{
					return true;
				}
				return false;
			}
			catch (PingException)
			{
				return false;
			}
			finally
			{
				ping.Dispose();
			}
		}

		/// <summary>
		/// Skips the first four lines and any line starting with the marker, and joins the rest as
		/// Base64 ciphertext. After decryption it cuts out the signed data and the signature,
		/// verifies them against the certificate from ePOPArchive, and returns the decoded data as
		/// UTF-8 text.
		/// </summary>
		public string LireInfoFichierSecurePass(string path, string saltIdent)
		{
			try
			{
				string ligne;
				string contenuChiffre = string.Empty;
				int noLigne = 0;
				StreamReader streamReader = new StreamReader(path);
				while ((ligne = streamReader.ReadLine()) != null)
				{
					if (noLigne >= 4 && !ligne.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41074)))
					{
						contenuChiffre += ligne.Trim();
					}
					noLigne++;
				}
				streamReader.Close();
				UTF8Encoding utf8 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
				string ivTexte = OM10487T7f9Pf4nvpg.JxnuuWO9y9(41084);
				// The key is the UTF-8 bytes of the salt string, so the salt's length must be a
				// valid AES key size: a 24-character Base64 salt gives a 24-byte, AES-192 key.
				byte[] key = utf8.GetBytes(saltIdent);
				byte[] iv = utf8.GetBytes(ivTexte);
				string contenu = "";
				try
				{
					contenu = DechiffrerAes(Convert.FromBase64String(contenuChiffre), key, iv);
				}
				catch
				{
					throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41120));
				}
				string donnees = contenu.Replace(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41204) + Environment.NewLine, "");
				donnees = donnees.Substring(0, donnees.IndexOf(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41074)));
				// The signature starts 15 characters after where the marker begins and runs to the
				// end of the text.
				string signstr = contenu.Substring(contenu.IndexOf(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41240)) + 15);
				X509Certificate2 cert = new X509Certificate2(new ePOPArchive().ePassCertifFileName);
				if (!VerifSign(donnees, signstr, cert))
				{
					throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41272));
				}
				byte[] bytes = Convert.FromBase64String(donnees);
				return Encoding.UTF8.GetString(bytes);
			}
			catch (Exception)
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41604));
			}
		}

		/// <summary>
		/// The cast requires the certificate's public key to be an RSACryptoServiceProvider; any
		/// other RSA implementation throws InvalidCastException. It checks a SHA-256 signature with
		/// PKCS#1 v1.5 padding over the UTF-8 bytes of data.
		/// </summary>
		public static bool VerifSign(string data, string signstr, X509Certificate2 cert)
		{
			UTF8Encoding utf8 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
			RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PublicKey.Key;
			byte[] dataBytes = utf8.GetBytes(data);
			byte[] signature = Convert.FromBase64String(signstr);
			return rsa.VerifyData(dataBytes, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}

		/// <summary>
		/// Uses the provider's default mode and padding (CBC with PKCS7), and reads the plaintext
		/// as text through StreamReader.
		/// </summary>
		private static string DechiffrerAes(byte[] cipherText, byte[] Key, byte[] IV)
		{
			string result = null;
			try
			{
				using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
				{
					aes.Key = Key;
					aes.IV = IV;
					ICryptoTransform transform = aes.CreateDecryptor(Key, IV);
					using (MemoryStream memoryStream = new MemoryStream(cipherText))
					{
						using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
						{
							using (StreamReader streamReader = new StreamReader(cryptoStream))
							{
								result = streamReader.ReadToEnd();
							}
						}
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Each line holds ';'-separated fields: login, hash, salt, FinessListe, archive type and
		/// an optional import stamp. A line with fewer than five fields throws here, and the catch
		/// then deletes the cache.
		/// </summary>
		private List<Identification_ePass> ChargerListeIdent()
		{
			UTF8Encoding utf8 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
			try
			{
				List<Identification_ePass> list = new List<Identification_ePass>();
				if (ficListeIdent.Exists)
				{
					ChiffrementFichier(ficListeIdent.FullName, CleChiffrementListe(), encryptMode: false, ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918));
					using (StreamReader streamReader = new StreamReader(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918), utf8))
					{
						string ligne = "";
						while ((ligne = streamReader.ReadLine()) != null)
						{
							string[] champs = ligne.Split(';');
							Identification_ePass ident = new Identification_ePass();
							ident.Login = champs[0].Trim();
							ident.HashedPassword = champs[1].Trim();
							ident.Salt = champs[2].Trim();
							ident.FinessListe = champs[3].Trim();
							ident.ArchiveType = champs[4].Trim();
							if (champs.Length > 5)
							{
								ident.DateImport = champs[5].Trim();
								int dateImport = 0;
								int dateLimite = 0;
								int.TryParse(ident.DateImport, out dateImport);
								DateTime sixMoisAvant = DateTime.UtcNow.AddMonths(-6);
								int.TryParse(sixMoisAvant.ToString(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40658)), out dateLimite);
								// A stamp that fails to parse counts as 0 and is kept; a parsed
								// stamp is kept only if it is not below the limit computed six
								// months back.
								if (dateImport == 0 || dateImport >= dateLimite)
								{
									list.Add(ident);
								}
							}
							else
							{
								list.Add(ident);
							}
						}
					}
					File.Delete(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918));
				}
				return list;
			}
			catch (Exception ex)
			{
				// Removes both the plain copy and the encrypted cache, so an unreadable cache is
				// discarded and starts empty next time.
				if (File.Exists(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918)))
				{
					File.Delete(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918));
				}
				if (File.Exists(ficListeIdent.FullName))
				{
					File.Delete(ficListeIdent.FullName);
				}
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41930) + ex.Message);
			}
		}

		private void EnregistrerListeIdent(List<Identification_ePass> listIdent)
		{
			UTF8Encoding encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
			try
			{
				if (!Directory.Exists(ficListeIdent.DirectoryName))
				{
					Directory.CreateDirectory(ficListeIdent.DirectoryName);
				}
				using (StreamWriter streamWriter = new StreamWriter(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918), append: true, encoding))
				{
					foreach (Identification_ePass item in listIdent)
					{
						// The separator constant must be the ';' that ChargerListeIdent splits on,
						// and the fields must stay in the order the loader reads them.
						streamWriter.WriteLine(item.Login + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.HashedPassword + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.Salt + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.FinessListe + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.ArchiveType + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.DateImport);
					}
				}
				// Encrypting into the cache path with FileMode.Create replaces the previous cache
				// before the plain copy is deleted.
				ChiffrementFichier(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918), CleChiffrementListe(), encryptMode: true, ficListeIdent.FullName);
				File.Delete(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// The encrypted layout is a 256-byte random salt, then an IV of one block (16 bytes), then
		/// the ciphertext. The key comes from Rfc2898DeriveBytes over the passphrase and salt,
		/// sized to KeySize/8. For example, a 100-byte file encrypts to 256 + 16 + 112 = 384 bytes,
		/// because PKCS7 pads the data to 112 bytes.
		/// </summary>
		public static void ChiffrementFichier(string inputPath, string password, bool encryptMode, string outputPath)
		{
			using (AesManaged aesManaged = new AesManaged())
			{
				using (FileStream input = new FileStream(inputPath, FileMode.Open))
				{
					using (FileStream output = new FileStream(outputPath, FileMode.Create))
					{
						byte[] salt = new byte[256];
						byte[] iv = new byte[aesManaged.BlockSize / 8];
						if (encryptMode)
						{
							using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
							{
								rng.GetBytes(salt);
								rng.GetBytes(iv);
							}
							output.Write(salt, 0, salt.Length);
							output.Write(iv, 0, iv.Length);
						}
						else
						{
							// Reads the salt and IV back in the order encryption wrote them,
							// leaving the input positioned at the ciphertext.
							input.Read(salt, 0, 256);
							input.Read(iv, 0, iv.Length);
						}
						byte[] key = new Rfc2898DeriveBytes(password, salt).GetBytes(aesManaged.KeySize / 8);
						using (ICryptoTransform transform = (encryptMode ? aesManaged.CreateEncryptor(key, iv) : aesManaged.CreateDecryptor(key, iv)))
						{
							// Disposing the CryptoStream flushes the final padded block; without
							// it the output would be truncated.
							using (CryptoStream cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write))
							{
								input.CopyTo(cryptoStream);
							}
						}
					}
				}
			}
		}
	}
}
