/*
 * Static helpers for the application: detecting the running Windows version, uppercasing French
 * text while dropping accents, bounds-clamped byte array copying, and building a WebProxy from
 * settings. RSA uses CopyByteArray and GetByteArrayRange to cut data into blocks and to place
 * cipher output, so their clamping rules shape its results. The only shared state is the cached
 * s_systemVersion field.
 */
using System;
using System.Text;
using System.Net;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace Quatevia.ePMSI.Tools
{
	public static class Library
	{
		#region System

		/// <summary>
		/// Caches the detected version. It stays Unknown when no case matches, so detection runs
		/// again on every call in that case.
		/// </summary>
		internal static WindowsVersion s_systemVersion;

		public static WindowsVersion GetSystemVersion()
		{
			if (s_systemVersion == WindowsVersion.Unknown)
			{
				s_systemVersion = WindowsVersion.Unknown;

				OperatingSystem os = Environment.OSVersion;

				// Win32Windows is split on the minor version and Win32NT on the major version.
				// Other platforms, and NT majors other than 3, 4 and 5, leave the result Unknown.
				switch (os.Platform)
				{
					case PlatformID.Win32Windows:
						// Minor version 10 is split into two values by testing for build 2222.
						switch (os.Version.Minor)
						{
							case 0: s_systemVersion = WindowsVersion.Windows95; break;
							case 10: if (os.Version.Build == 2222) s_systemVersion = WindowsVersion.Windows98SecondEdition; else s_systemVersion = WindowsVersion.Windows98; break;
							case 90: s_systemVersion = WindowsVersion.WindowsMe; break;
						}
						break;
					case PlatformID.Win32NT:
						switch (os.Version.Major)
						{
							case 3: s_systemVersion = WindowsVersion.WindowsNT3_51; break;
							case 4: s_systemVersion = WindowsVersion.WindowsNT4; break;
							// Major 5 with minor 0 gives Windows2000, and any other minor under
							// major 5 gives WindowsXP.
							case 5: if (os.Version.Minor == 0) s_systemVersion = WindowsVersion.Windows2000; else s_systemVersion = WindowsVersion.WindowsXP; break;
						}
						break;
				}
			}

			return s_systemVersion;
		}

		#endregion

		#region Strings

		/// <summary>
		/// Example: "Crème brûlée" becomes "CREME BRULEE". Uppercase accented letters and unlisted
		/// lowercase ones such as 'ü' go through ToUpper, which uses the current culture, so they
		/// keep their accent.
		/// </summary>
		public static string UpperAndFilterEmphasis(string _string)
		{
			StringBuilder ret = new StringBuilder();
			for (int i = 0; i < _string.Length; i++)
				switch (_string[i])
				{
					case 'à': ret.Append("A"); break;
					case 'â': ret.Append("A"); break;
					case 'ä': ret.Append("A"); break;
					case 'é': ret.Append("E"); break;
					case 'è': ret.Append("E"); break;
					case 'ê': ret.Append("E"); break;
					case 'ë': ret.Append("E"); break;
					case 'ç': ret.Append("C"); break;
					case 'î': ret.Append("I"); break;
					case 'ï': ret.Append("I"); break;
					case 'ù': ret.Append("U"); break;
					case 'û': ret.Append("U"); break;
					case 'ô': ret.Append("O"); break;
					default: ret.Append(_string[i].ToString().ToUpper()); break;
				}

			return ret.ToString();
		}

		#endregion

		#region Copy

		/// <summary>
		/// Clamps length so that it fits in both arrays. Example: a 10-byte source with
		/// sourceOffset 8 and length 5 copies 2 bytes. A length that ends up zero or negative
		/// copies nothing.
		/// </summary>
		public static void CopyByteArray(byte[] source, int sourceOffset, byte[] destination, int destinationOffset, int length)
		{
			if (sourceOffset + length > source.Length) length = source.Length - sourceOffset;
			if (destinationOffset + length > destination.Length) length = destination.Length - destinationOffset;

			for (int i = 0; i < length; i++)
			{
				destination[destinationOffset] = source[sourceOffset];
				destinationOffset++;
				sourceOffset++;
			}

		}

		public static byte[] GetByteArrayRange(byte[] array, int offset, int length)
		{
			// An offset equal to the array length passes this test, but the clamp below then makes
			// length 0, so the result is still empty.
			if (offset > array.Length)
				return new byte[0];

			// Example: for a 10-byte array with offset 6 and length 8, the length becomes 4.
			if (offset + length > array.Length)
				length = array.Length - offset;

			byte[] returnedArray = new byte[length];
			CopyByteArray(array, offset, returnedArray, 0, length);
			return returnedArray;
		}

		#endregion

		#region Network Connection

		/// <summary>
		/// Returns null when _useProxy is false. Otherwise it builds the proxy from the host text
		/// and port and attaches credentials if asked.
		/// </summary>
		public static System.Net.WebProxy CreateProxy(bool _useProxy, string _proxyHost, int _proxyPort, bool _useAuthentification, string _proxyUser, string _proxyPassword)
		{
			WebProxy proxy = null;

			if (_useProxy)
			{
				Uri proxyURL = null;

				// Appends ":port" after trimming any trailing slash or backslash, unless the port
				// is not positive or the host text already contains it. Example: "proxy.example/"
				// with port 8080 becomes "proxy.example:8080".
				if ((_proxyPort > 0) && !_proxyHost.Contains(":" + _proxyPort.ToString()))
					_proxyHost = _proxyHost.TrimEnd('/').TrimEnd('\\') + ":" + _proxyPort.ToString();

				// If the text does not parse as a Uri, the proxy falls back to WebProxy(host,
				// port).
				if (Uri.TryCreate(_proxyHost, UriKind.RelativeOrAbsolute, out proxyURL))
				{
					bool hasPort = false;
					// Port throws on a relative Uri, leaving hasPort false. Port 80 also counts as
					// no port here.
					try { hasPort = (proxyURL.Port != 80); }
					catch { }

					string absoluteUrl = proxyURL.OriginalString;
					// AbsoluteUri throws on a relative Uri, so the original text is kept in that
					// case.
					try { absoluteUrl = proxyURL.AbsoluteUri; }
					catch { }

					// When the parsed address has no usable port, UriBuilder forces the configured
					// one onto it.
					if ((_proxyPort != 0) && !hasPort)
						proxy = new WebProxy(new UriBuilder(absoluteUrl) { Port = _proxyPort }.Uri);
					else
						proxy = new WebProxy(absoluteUrl);
				}
				else
					proxy = new WebProxy(_proxyHost, _proxyPort);

				if (_useAuthentification)
				{
					_proxyUser = _proxyUser.Replace("%5C", @"\");

					if (_proxyUser.Contains(@"\"))
					{
						// Element 0 is the domain and element 1 the user name. Anything after a
						// second backslash is ignored.
						string[] username = _proxyUser.Split('\\');
						NetworkCredential PC = new NetworkCredential(username[1], _proxyPassword, username[0]);
						proxy.Credentials = PC;
					}
					else
					{
						NetworkCredential PC = new NetworkCredential(_proxyUser, _proxyPassword);
						proxy.Credentials = PC;
					}
				}
			}

			return proxy;
		}

		#endregion
	}
}
