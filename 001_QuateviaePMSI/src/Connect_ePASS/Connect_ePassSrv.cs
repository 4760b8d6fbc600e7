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
		public enum Env_ePMSI
		{
			PROD,
			DEVEL,
			VALID
		}

		private Env_ePMSI environnement;

		private string typeArchive;

		private string nomPlateforme;

		private string nomDomaine;

		private string ficEPass;

		private bool listeLocale;

		private bool droitPlage;

		private FileInfo ficListeIdent;

		private EPOPClientConfiguration configClient;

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

		private string UrlServiceControlePlage()
		{
			string text = OM10487T7f9Pf4nvpg.JxnuuWO9y9(37662);
			string @string = OM10487T7f9Pf4nvpg.JxnuuWO9y9(3638) + text;
			if (environnement == Env_ePMSI.DEVEL)
			{
				@string = OM10487T7f9Pf4nvpg.JxnuuWO9y9(21576) + text;
				return @string;
			}
			if (environnement == Env_ePMSI.VALID)
			{
				@string = OM10487T7f9Pf4nvpg.JxnuuWO9y9(21648) + text;
				return @string;
			}
			return @string;
		}

		private string CleChiffrementListe()
		{
			return OM10487T7f9Pf4nvpg.JxnuuWO9y9(37712);
		}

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
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				environnement = env;
				typeArchive = archiveType.ToLower();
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
			catch (Exception innerException)
			{
				throw innerException;
			}
		}

		public Identification_ePass VerifierConnexion(string login, string mdpSaisi, string cleSalt, string fic_ePass)
		{
			try
			{
				Identification_ePass identification_ePass = new Identification_ePass();
				identification_ePass.Login = login;
				identification_ePass.PasswordSaisie = mdpSaisi;
				identification_ePass.Salt = cleSalt;
				identification_ePass.ArchiveType = typeArchive;
				ficEPass = fic_ePass;
				if (IsOnline())
				{
					identification_ePass.Valide = AuthentificiationConnectee(ref identification_ePass);
				}
				else
				{
					Identification_ePass identification_ePass2 = RechercherIdentDansListe(identification_ePass.Login, typeArchive);
					if (identification_ePass2 == null || !string.IsNullOrEmpty(fic_ePass))
					{
						VerifierParametresFichier(identification_ePass);
						identification_ePass.Valide = AuthentificationNonConnectee(ref identification_ePass, mdpSaisi, ficEPass);
						if (listeLocale && identification_ePass.Valide)
						{
							if (identification_ePass2 == null)
							{
								ListeIdent_ePass.Add(identification_ePass);
							}
							else
							{
								identification_ePass2.ArchiveType = identification_ePass.ArchiveType;
								identification_ePass2.Salt = identification_ePass.Salt;
								identification_ePass2.HashedPassword = identification_ePass.HashedPassword;
								identification_ePass2.DateImport = identification_ePass.DateImport;
							}
							EnregistrerListeIdent(ListeIdent_ePass);
						}
					}
					else
					{
						identification_ePass2.Valide = AuthentificationNonConnectee(identification_ePass2, mdpSaisi);
						return identification_ePass2;
					}
				}
				return identification_ePass;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public Identification_ePass RechercherIdentDansListe(string login, string archiveType)
		{
			Identification_ePass result = null;
			if (ListeIdent_ePass != null)
			{
				result = ListeIdent_ePass.FindLast((Identification_ePass i) => i.Login == login && i.ArchiveType.Contains(archiveType));
			}
			return result;
		}

		public async Task<string> AppelWS_ControlePlageAsync(string login, string password, string archiveType)
		{
			try
			{
				string text = UrlServiceControlePlage();
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				EPOPClientConfiguration ePOPClientConfiguration = new EPOPClientConfiguration();
				ePOPClientConfiguration.LoadFromFile();
				HttpClientHandler httpClientHandler = new HttpClientHandler
				{
					Proxy = Quatevia.ePMSI.Tools.Library.CreateProxy(ePOPClientConfiguration.UseProxy, ePOPClientConfiguration.ProxyHost, ePOPClientConfiguration.ProxyPort, ePOPClientConfiguration.UseProxyAutentification, ePOPClientConfiguration.ProxyUser, ePOPClientConfiguration.ProxyPassword),
					UseProxy = true
				};
				using (HttpClient httpClient = new HttpClient(httpClientHandler))
				{
					httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(OM10487T7f9Pf4nvpg.JxnuuWO9y9(44410)));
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
					using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, text)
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
				string text2 = ex.Message;
				if (ex.InnerException != null)
				{
					text2 = ex.InnerException.Message;
				}
				return OM10487T7f9Pf4nvpg.JxnuuWO9y9(48640) + text2;
			}
		}

		public bool AuthentificiationConnectee(ref Identification_ePass ident)
		{
			try
			{
				string text = (typeArchive.Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(37960)) ? OM10487T7f9Pf4nvpg.JxnuuWO9y9(38028) : OM10487T7f9Pf4nvpg.JxnuuWO9y9(37974));
				string text2 = AppelWS_ControlePlageAsync(ident.Login, ident.PasswordSaisie, typeArchive).Result.ToString();
				if (text2.ToLower().Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38042)))
				{
					throw new Exception(text2);
				}
				string[] array = text2.Split(new char[1] { '\n' });
				ident.Valide = false;
				if (array.Count() > 1 && array[0] == OM10487T7f9Pf4nvpg.JxnuuWO9y9(35774))
				{
					throw new Exception(array[1]);
				}
				if (array.Count() > 1 && array[0] == OM10487T7f9Pf4nvpg.JxnuuWO9y9(976))
				{
					if (!string.IsNullOrEmpty(array[1].Trim()) && array[1].Trim().Length >= 9)
					{
						ident.Valide = true;
						ident.FinessListe = array[1].Trim();
						return true;
					}
					throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38058) + text + OM10487T7f9Pf4nvpg.JxnuuWO9y9(38326) + NomDomaine + OM10487T7f9Pf4nvpg.JxnuuWO9y9(38370));
				}
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38378) + text + OM10487T7f9Pf4nvpg.JxnuuWO9y9(38326) + NomDomaine + OM10487T7f9Pf4nvpg.JxnuuWO9y9(38370));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public bool AuthentificationNonConnectee(Identification_ePass ident, string mdpSaisi)
		{
			Identification_ePass identification_ePass = RechercherIdentDansListe(ident.Login, typeArchive);
			if (identification_ePass == null)
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38600));
			}
			if (string.IsNullOrWhiteSpace(identification_ePass.Salt))
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38600));
			}
			if (EncodePassword(mdpSaisi, identification_ePass.Salt) != identification_ePass.HashedPassword)
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(38908));
			}
			return true;
		}

		public bool AuthentificationNonConnectee(ref Identification_ePass ident, string mdpSaisi, string ficSecurePASS)
		{
			try
			{
				ident.Valide = false;
				ident.ArchiveType = typeArchive;
				droitPlage = false;
				string[] array = LireInfoFichierSecurePass(ficSecurePASS, ident.Salt).Split(new char[1] { '\n' });
				foreach (string text in array)
				{
					if (text.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39136)))
					{
						continue;
					}
					if (text.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39146)))
					{
						ident.HashedPassword = text.Substring(text.IndexOf('=') + 1, text.Length - (text.IndexOf('=') + 1)).Trim();
						continue;
					}
					if (text.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39180)))
					{
						ident.Salt = text.Substring(text.IndexOf('=') + 1, text.Length - (text.IndexOf('=') + 1)).Trim();
						continue;
					}
					if (text.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39194)))
					{
						ident.FinessListe = text.Substring(text.IndexOf('=') + 1, text.Length - (text.IndexOf('=') + 1)).Trim();
						continue;
					}
					if (text.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39208)))
					{
						string text2 = text.Substring(text.IndexOf('=') + 1, text.Length - (text.IndexOf('=') + 1)).Trim().ToLower();
						bool flag = false;
						if (text2 == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39230) || text2 == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39254))
						{
							if (typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(39254) && typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(39278))
							{
								flag = true;
							}
						}
						if (text2 == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39298) || text2 == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39328))
						{
							if (typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(37824) && typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(37798))
							{
								flag = true;
							}
						}
						if (text2 == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39358) || text2 == OM10487T7f9Pf4nvpg.JxnuuWO9y9(39388))
						{
							if (typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(39388) && typeArchive != OM10487T7f9Pf4nvpg.JxnuuWO9y9(39418))
							{
								flag = true;
							}
						}
						if (flag)
						{
							throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39444) + text2 + OM10487T7f9Pf4nvpg.JxnuuWO9y9(39728) + nomPlateforme + OM10487T7f9Pf4nvpg.JxnuuWO9y9(39898));
						}
						continue;
					}
					if (text.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39904)))
					{
						droitPlage = text.Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39930));
						if (typeArchive.Contains(OM10487T7f9Pf4nvpg.JxnuuWO9y9(37960)) && !droitPlage)
						{
							throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(39942) + NomDomaine + OM10487T7f9Pf4nvpg.JxnuuWO9y9(40114));
						}
					}
				}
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
				if (EncodePassword(mdpSaisi, ident.Salt) != ident.HashedPassword)
				{
					throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40486));
				}
				ident.PasswordSaisie = mdpSaisi;
				ident.DateImport = DateTime.UtcNow.ToString(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40658));
				ident.Valide = true;
				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public static string EncodePassword(string password, string salt)
		{
			using (SHA256 sHA = SHA256.Create())
			{
				byte[] bytes = Encoding.UTF8.GetBytes(password);
				byte[] array = Convert.FromBase64String(salt);
				byte[] array2 = new byte[array.Length + bytes.Length];
				Buffer.BlockCopy(array, 0, array2, 0, array.Length);
				Buffer.BlockCopy(bytes, 0, array2, array.Length, bytes.Length);
				return Convert.ToBase64String(sHA.ComputeHash(array2));
			}
		}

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
						webClient.Proxy = Quatevia.ePMSI.Tools.Library.CreateProxy(configClient.UseProxy, configClient.ProxyHost, configClient.ProxyPort, configClient.UseProxyAutentification, configClient.ProxyUser, configClient.ProxyPassword);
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

		public bool TestPing(string NomSiteOuIP = "plateforme.example")
		{
			Ping ping = new Ping();
			PingOptions options = new PingOptions
			{
				DontFragment = true
			};
			string s = OM10487T7f9Pf4nvpg.JxnuuWO9y9(41006);
			byte[] bytes = Encoding.ASCII.GetBytes(s);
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

		public string LireInfoFichierSecurePass(string path, string saltIdent)
		{
			try
			{
				string text;
				string text2 = string.Empty;
				int num = 0;
				StreamReader streamReader = new StreamReader(path);
				while ((text = streamReader.ReadLine()) != null)
				{
					if (num >= 4 && !text.StartsWith(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41074)))
					{
						text2 += text.Trim();
					}
					num++;
				}
				streamReader.Close();
				UTF8Encoding uTF8Encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
				string s = OM10487T7f9Pf4nvpg.JxnuuWO9y9(41084);
				byte[] key = uTF8Encoding.GetBytes(saltIdent);
				byte[] iV = uTF8Encoding.GetBytes(s);
				string text3 = "";
				try
				{
					text3 = DechiffrerAes(Convert.FromBase64String(text2), key, iV);
				}
				catch
				{
					throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41120));
				}
				string text4 = text3.Replace(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41204) + Environment.NewLine, "");
				text4 = text4.Substring(0, text4.IndexOf(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41074)));
				string signstr = text3.Substring(text3.IndexOf(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41240)) + 15);
				X509Certificate2 cert = new X509Certificate2(new ePOPArchive().ePassCertifFileName);
				if (!VerifSign(text4, signstr, cert))
				{
					throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41272));
				}
				byte[] bytes = Convert.FromBase64String(text4);
				return Encoding.UTF8.GetString(bytes);
			}
			catch (Exception)
			{
				throw new Exception(OM10487T7f9Pf4nvpg.JxnuuWO9y9(41604));
			}
		}

		public static bool VerifSign(string data, string signstr, X509Certificate2 cert)
		{
			UTF8Encoding uTF8Encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
			RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PublicKey.Key;
			byte[] data2 = uTF8Encoding.GetBytes(data);
			byte[] signature = Convert.FromBase64String(signstr);
			return rsa.VerifyData(data2, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}

		private static string DechiffrerAes(byte[] cipherText, byte[] Key, byte[] IV)
		{
			string result = null;
			try
			{
				using (AesCryptoServiceProvider aesCryptoServiceProvider = new AesCryptoServiceProvider())
				{
					aesCryptoServiceProvider.Key = Key;
					aesCryptoServiceProvider.IV = IV;
					ICryptoTransform transform = aesCryptoServiceProvider.CreateDecryptor(Key, IV);
					using (MemoryStream stream = new MemoryStream(cipherText))
					{
						using (CryptoStream stream2 = new CryptoStream(stream, transform, CryptoStreamMode.Read))
						{
							using (StreamReader streamReader = new StreamReader(stream2))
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

		private List<Identification_ePass> ChargerListeIdent()
		{
			UTF8Encoding uTF8Encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
			try
			{
				List<Identification_ePass> list = new List<Identification_ePass>();
				if (ficListeIdent.Exists)
				{
					ChiffrementFichier(ficListeIdent.FullName, CleChiffrementListe(), encryptMode: false, ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918));
					using (StreamReader streamReader = new StreamReader(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918), uTF8Encoding))
					{
						string text = "";
						while ((text = streamReader.ReadLine()) != null)
						{
							string[] array = text.Split(new char[1] { ';' });
							Identification_ePass identification_ePass = new Identification_ePass();
							identification_ePass.Login = array[0].Trim();
							identification_ePass.HashedPassword = array[1].Trim();
							identification_ePass.Salt = array[2].Trim();
							identification_ePass.FinessListe = array[3].Trim();
							identification_ePass.ArchiveType = array[4].Trim();
							if (array.Length > 5)
							{
								identification_ePass.DateImport = array[5].Trim();
								int result = 0;
								int result2 = 0;
								int.TryParse(identification_ePass.DateImport, out result);
								DateTime utcNow = DateTime.UtcNow;
								utcNow = utcNow.AddMonths(-6);
								int.TryParse(utcNow.ToString(OM10487T7f9Pf4nvpg.JxnuuWO9y9(40658)), out result2);
								if (result == 0 || result >= result2)
								{
									list.Add(identification_ePass);
								}
							}
							else
							{
								list.Add(identification_ePass);
							}
						}
					}
					File.Delete(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918));
				}
				return list;
			}
			catch (Exception ex)
			{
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
						streamWriter.WriteLine(item.Login + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.HashedPassword + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.Salt + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.FinessListe + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.ArchiveType + OM10487T7f9Pf4nvpg.JxnuuWO9y9(33368) + item.DateImport);
					}
				}
				ChiffrementFichier(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918), CleChiffrementListe(), encryptMode: true, ficListeIdent.FullName);
				File.Delete(ficListeIdent.FullName + OM10487T7f9Pf4nvpg.JxnuuWO9y9(41918));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public static void ChiffrementFichier(string inputPath, string password, bool encryptMode, string outputPath)
		{
			using (AesManaged aesManaged = new AesManaged())
			{
				using (FileStream fileStream = new FileStream(inputPath, FileMode.Open))
				{
					using (FileStream fileStream2 = new FileStream(outputPath, FileMode.Create))
					{
						byte[] array = new byte[256];
						byte[] array2 = new byte[aesManaged.BlockSize / 8];
						if (encryptMode)
						{
							using (RNGCryptoServiceProvider rNGCryptoServiceProvider = new RNGCryptoServiceProvider())
							{
								rNGCryptoServiceProvider.GetBytes(array);
								rNGCryptoServiceProvider.GetBytes(array2);
							}
							fileStream2.Write(array, 0, array.Length);
							fileStream2.Write(array2, 0, array2.Length);
						}
						else
						{
							fileStream.Read(array, 0, 256);
							fileStream.Read(array2, 0, array2.Length);
						}
						byte[] bytes = new Rfc2898DeriveBytes(password, array).GetBytes(aesManaged.KeySize / 8);
						using (ICryptoTransform transform = (encryptMode ? aesManaged.CreateEncryptor(bytes, array2) : aesManaged.CreateDecryptor(bytes, array2)))
						{
							using (CryptoStream cryptoStream = new CryptoStream(fileStream2, transform, CryptoStreamMode.Write))
							{
								fileStream.CopyTo(cryptoStream);
							}
						}
					}
				}
			}
		}
	}
}
