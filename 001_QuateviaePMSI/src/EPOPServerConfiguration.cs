/*
 * Holds a server's settings as fields with matching properties, and reads them from or writes them
 * to one XML file at fileName. LoadFromFile goes through the file one element at a time and sets
 * the field whose element name matches. It falls back to LoadDefault when the file is absent or
 * when reading fails. SaveToFile writes every field as a child of one root element, with the
 * allowed clients nested under their own wrapper. The proxy password stays plain text in memory
 * and goes through the shared Rijndael instance only on its way into or out of the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Quatevia.ePMSI.Tools;

namespace Quatevia.ePMSI
{
	public class EPOPServerConfiguration
	{
		/// <summary>
		/// Only stores the path; the fields keep their initializer values until LoadFromFile or
		/// LoadDefault is called.
		/// </summary>
		public EPOPServerConfiguration(string _fileName)
		{
			this.fileName = _fileName;
		}

		/// <summary>
		/// Resets the settings to the same values as the field initializers and empties the
		/// allowed-client list. epmsiURL and fileName are left as they are, so a URL loaded earlier
		/// survives a reset.
		/// </summary>
		public void LoadDefault()
		{
			this.runAtStart = true;
			this.silentTray = false;
			this.serverAddress = string.Empty;
			this.serverPort = Network.Constants.DefaultPort;
			this.useProxy = false;
			this.proxyHost = string.Empty;
			this.proxyPort = 0;
			this.proxyAutentification = false;
			this.proxyUser = string.Empty;
			this.proxyPassword = string.Empty;
			this.allowAllClients = true;
			this.allowedClients.Clear();
			this.runAsTrayIcon = false;
		}

		/// <summary>
		/// If the file is missing, nothing is read and the defaults apply. Otherwise an element
		/// absent from the file leaves its field at the value it held before, apart from
		/// allowedClients, which is rebuilt. Any exception while reading or converting closes the
		/// reader, resets to defaults and is rethrown to the caller. Examples are non-boolean text
		/// in a boolean element or a password that fails to decrypt.
		/// </summary>
		public void LoadFromFile()
		{
			if (File.Exists(this.fileName))
			{
				XmlTextReader xmlTextReader = null;
				try
				{
					this.allowedClients.Clear(); // a reload reads the list again
					if (!Directory.Exists(Path.GetDirectoryName(this.fileName)))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(this.fileName));
					}
					xmlTextReader = new XmlTextReader(this.fileName);
					// With Prohibit the reader throws on any DOCTYPE, which lands in the catch
					// block and a reset to defaults.
					xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
					if (xmlTextReader.Read())
					{
						// Each ReadElementContentAs call consumes the whole element and leaves the
						// reader on the following node, so a matched branch continues without
						// calling Read. Calling Read there would skip that node, which may be the
						// next setting. Nodes that match nothing fall through to Read, so the loop
						// steps into them; these include the root and the wrapper around the
						// allowed clients. Nesting depth is not checked, so a matching name
						// anywhere in the document is read.
						while (true)
						{
							if (xmlTextReader.NodeType == XmlNodeType.Element)
							{
								string name = xmlTextReader.Name;
								if (name == StringPool.GetString(6016))
								{
									this.runAtStart = xmlTextReader.ReadElementContentAsBoolean();
									continue;
								}
								if (name == StringPool.GetString(6040))
								{
									this.silentTray = xmlTextReader.ReadElementContentAsBoolean();
									continue;
								}
								if (name == StringPool.GetString(6064))
								{
									this.serverPort = xmlTextReader.ReadElementContentAsInt();
									continue;
								}
								if (name == StringPool.GetString(6084))
								{
									this.serverAddress = xmlTextReader.ReadElementContentAsString();
									continue;
								}
								if (name == StringPool.GetString(5644))
								{
									this.useProxy = xmlTextReader.ReadElementContentAsBoolean();
									continue;
								}
								if (name == StringPool.GetString(5664))
								{
									this.proxyHost = xmlTextReader.ReadElementContentAsString();
									continue;
								}
								if (name == StringPool.GetString(5686))
								{
									this.proxyPort = xmlTextReader.ReadElementContentAsInt();
									continue;
								}
								if (name == StringPool.GetString(5708))
								{
									this.proxyAutentification = xmlTextReader.ReadElementContentAsBoolean();
									continue;
								}
								if (name == StringPool.GetString(5758))
								{
									this.proxyUser = xmlTextReader.ReadElementContentAsString();
									continue;
								}
								if (name == StringPool.GetString(5780))
								{
									// The stored text is the separated decimal byte list made by
									// Rijndael.Encrypt; a malformed or empty value throws and
									// triggers the reset.
									this.proxyPassword = this.rijndael.Decrypt(xmlTextReader.ReadElementContentAsString());
									continue;
								}
								if (name == StringPool.GetString(5862))
								{
									this.epmsiURL = xmlTextReader.ReadElementContentAsString();
									continue;
								}
								if (name == StringPool.GetString(6114))
								{
									this.allowAllClients = xmlTextReader.ReadElementContentAsBoolean();
									continue;
								}
								if (name == StringPool.GetString(6148))
								{
									// Each occurrence adds one entry in file order; duplicates are
									// kept.
									this.allowedClients.Add(xmlTextReader.ReadElementContentAsString());
									continue;
								}
								if (name == StringPool.GetString(6170))
								{
									this.runAsTrayIcon = xmlTextReader.ReadElementContentAsBoolean();
									continue;
								}
							}
							if (!xmlTextReader.Read())
							{
								break;
							}
						}
					}
					xmlTextReader.Close();
				}
				catch (Exception ex)
				{
					if (xmlTextReader != null)
						xmlTextReader.Close();
					// Defaults are applied before the rethrow, so the caller gets the exception
					// while the object holds default values rather than a partial load. epmsiURL
					// is the exception, since LoadDefault does not touch it.
					this.LoadDefault();
					throw ex;
				}
			}
			else
			{
				this.LoadDefault();
			}
		}

		/// <summary>
		/// Creates the folder if needed and rewrites the whole file. The element order differs from
		/// the order LoadFromFile checks names in, which does not matter because the reader matches
		/// by name. Flush and Close run in finally, so the file handle is released even when a
		/// write throws.
		/// </summary>
		public void SaveToFile()
		{
			if (!Directory.Exists(Path.GetDirectoryName(this.fileName)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(this.fileName));
			}
			XmlTextWriter xmlTextWriter = new XmlTextWriter(this.fileName, System.Text.Encoding.Default);
			try
			{
				// The argument true marks the document as standalone in the XML declaration.
				xmlTextWriter.WriteStartDocument(true);
				xmlTextWriter.WriteStartElement(StringPool.GetString(5944));
				xmlTextWriter.WriteStartElement(StringPool.GetString(6016));
				xmlTextWriter.WriteValue(this.runAtStart);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(6040));
				xmlTextWriter.WriteValue(this.silentTray);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(6084));
				xmlTextWriter.WriteValue(this.serverAddress);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(6064));
				xmlTextWriter.WriteValue(this.serverPort);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(5644));
				xmlTextWriter.WriteValue(this.useProxy);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(5664));
				xmlTextWriter.WriteValue(this.proxyHost);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(5686));
				xmlTextWriter.WriteValue(this.proxyPort);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(5708));
				xmlTextWriter.WriteValue(this.proxyAutentification);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(5758));
				xmlTextWriter.WriteValue(this.proxyUser);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(5780));
				// Only the encrypted form reaches the disk: the password's UTF-16 bytes, encrypted
				// and written as decimal numbers joined by a separator. An empty password still
				// yields one full cipher block, which is 16 numbers.
				xmlTextWriter.WriteValue(this.rijndael.Encrypt(this.proxyPassword));
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(5862));
				xmlTextWriter.WriteValue(this.epmsiURL);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(6170));
				xmlTextWriter.WriteValue(this.runAsTrayIcon);
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteStartElement(StringPool.GetString(6114));
				xmlTextWriter.WriteValue(this.allowAllClients);
				xmlTextWriter.WriteEndElement();
				// LoadFromFile never looks for this wrapper; it finds each child element inside it
				// by name.
				xmlTextWriter.WriteStartElement(StringPool.GetString(6200));
				foreach (string value in this.allowedClients)
				{
					xmlTextWriter.WriteStartElement(StringPool.GetString(6148));
					xmlTextWriter.WriteValue(value);
					xmlTextWriter.WriteEndElement();
				}
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndDocument();
			}
			finally
			{
				xmlTextWriter.Flush();
				xmlTextWriter.Close();
			}
		}

		public bool RunAtStart
		{
			get
			{
				return this.runAtStart;
			}
			set
			{
				this.runAtStart = value;
			}
		}

		public bool SilentTray
		{
			get
			{
				return this.silentTray;
			}
			set
			{
				this.silentTray = value;
			}
		}

		/// <summary>
		/// Maps to serverPort, and UsedIPAddress below maps to serverAddress; neither setter checks
		/// range or format.
		/// </summary>
		public int UsedPort
		{
			get
			{
				return this.serverPort;
			}
			set
			{
				this.serverPort = value;
			}
		}

		public string UsedIPAddress
		{
			get
			{
				return this.serverAddress;
			}
			set
			{
				this.serverAddress = value;
			}
		}

		public bool UseProxy
		{
			get
			{
				return this.useProxy;
			}
			set
			{
				this.useProxy = value;
			}
		}

		public bool RunAsTrayIcon
		{
			get
			{
				return this.runAsTrayIcon;
			}
			set
			{
				this.runAsTrayIcon = value;
			}
		}

		public string ProxyHost
		{
			get
			{
				return this.proxyHost;
			}
			set
			{
				this.proxyHost = value;
			}
		}

		public int ProxyPort
		{
			get
			{
				return this.proxyPort;
			}
			set
			{
				this.proxyPort = value;
			}
		}

		public bool UseProxyAutentification
		{
			get
			{
				return this.proxyAutentification;
			}
			set
			{
				this.proxyAutentification = value;
			}
		}

		public string ProxyUser
		{
			get
			{
				return this.proxyUser;
			}
			set
			{
				this.proxyUser = value;
			}
		}

		/// <summary>
		/// Plain text in memory; encryption happens only in SaveToFile and decryption only in
		/// LoadFromFile.
		/// </summary>
		public string ProxyPassword
		{
			get
			{
				return this.proxyPassword;
			}
			set
			{
				this.proxyPassword = value;
			}
		}

		public string EpmsiURL
		{
			get
			{
				return this.epmsiURL;
			}
			set
			{
				this.epmsiURL = value;
			}
		}

		public bool AllowAllClients
		{
			get
			{
				return this.allowAllClients;
			}
			set
			{
				this.allowAllClients = value;
			}
		}

		/// <summary>
		/// Returns the live list, not a copy, so callers edit it in place and there is no setter.
		/// LoadDefault and LoadFromFile clear this same instance.
		/// </summary>
		public List<string> AllowedClients
		{
			get
			{
				return this.allowedClients;
			}
		}

		/// <summary>
		/// A new path only affects later LoadFromFile and SaveToFile calls; the current values are
		/// not reloaded.
		/// </summary>
		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				this.fileName = value;
			}
		}

		private bool runAtStart = true;
		private bool silentTray;
		private string serverAddress = string.Empty;
		private int serverPort = Network.Constants.DefaultPort;
		private bool useProxy;
		private string proxyHost = string.Empty;
		private int proxyPort;
		private bool proxyAutentification;
		private string proxyUser = string.Empty;
		private string proxyPassword = string.Empty;
		private bool allowAllClients = true;
		private List<string> allowedClients = new List<string>();
		private string fileName = string.Empty;
		private string epmsiURL = string.Empty;
		private bool runAsTrayIcon;
		/// <summary>
		/// The key string's UTF-16 bytes go through the implicit byte[]-to-Keys conversion, which
		/// takes the first Key.Length bytes as the key and the next IV.Length bytes as the IV. With
		/// the RijndaelManaged defaults that is 32 plus 16 bytes, so the string needs at least 24
		/// characters. Every instance derives the same key, so a saved file can be read by a later
		/// run.
		/// </summary>
		private Rijndael rijndael = new Rijndael(System.Text.Encoding.Unicode.GetBytes(Constants.Cryptography.PasswordCryptographyKey));
	}
}
