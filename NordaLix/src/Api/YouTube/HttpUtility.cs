using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System;
using System.Collections.Generic;

namespace NordaLix.Api.YouTube
{
	/// <summary>
	///  Methods for parsing querystrings and getting file contents
	/// </summary>
	internal sealed class HttpUtility
	{
		/// <summary>
		///  Returns the string contents of a text file
		/// </summary>
		/// <param name="filePath">path to file or web URL</param>
		public static string GetFileContents(string filePath)
		{
			string sFileContents = string.Empty;
			string lowerPath = filePath.ToLower();

			try
			{
				// Non-web paths are read from disk, so only web URLs reach the HttpClient call.
				if (!(lowerPath.StartsWith("http:") || lowerPath.StartsWith("https:")))
				{
					sFileContents = File.ReadAllText(filePath);
				}
				else
				{
					using (HttpClient client = new HttpClient())
					// Blocks on the async request with Result.
					using (Stream stream = client.GetStreamAsync(filePath).Result)
					{
						using (StreamReader reader = new StreamReader(stream))
						{
							sFileContents = reader.ReadToEnd();
						}
					}
				}
			}
			catch (Exception)
			{
				// Eat the exception and return what you have (it's probably an empty string)
			}

			return sFileContents;
		}

		public static Dictionary<string, string> ParseQueryString(string query)
		{
			return ParseQueryString(query, Encoding.UTF8);
		}

		public static Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
		{
			if (query == null)
				throw new ArgumentNullException("query");
			if (encoding == null)
				throw new ArgumentNullException("encoding");
			// An empty query or a lone "?" gives an empty collection.
			if (query.Length == 0 || (query.Length == 1 && query[0] == '?'))
				return new HttpQSCollection();
			if (query[0] == '?')
				query = query.Substring(1);

			var result = new HttpQSCollection();
			ParseQueryString(query, encoding, result);
			return result;
		}

		internal static void ParseQueryString(string query, Encoding encoding, Dictionary<string, string> result)
		{
			if (query.Length == 0)
				return;

			// HTML entities are decoded first, so "&amp;" becomes a pair separator before
			// splitting.
			string decoded = WebUtility.HtmlDecode(query);
			int decodedLength = decoded.Length;
			int namePos = 0;
			bool first = true;
			while (namePos <= decodedLength)
			{
				int valuePos = -1, valueEnd = -1;
				// Only the first "=" in a pair splits name from value; later ones stay in the
				// value, so "a=b=c" gives a mapped to "b=c".
				for (int q = namePos; q < decodedLength; q++)
				{
					if (valuePos == -1 && decoded[q] == '=')
					{
						valuePos = q + 1;
					}
					else if (decoded[q] == '&')
					{
						valueEnd = q;
						break;
					}
				}

				if (first)
				{
					first = false;
					if (decoded[namePos] == '?')
						namePos++;
				}

				string name;
				// A pair without "=" has no name and is dropped, so "a&b=1" yields only b.
				if (valuePos == -1)
				{
					name = null;
					valuePos = namePos;
				}
				else
				{
					name = WebUtility.UrlDecode(decoded.Substring(namePos, valuePos - namePos - 1));
				}
				// No further "&" means this is the last pair; namePos -1 ends the loop.
				if (valueEnd < 0)
				{
					namePos = -1;
					valueEnd = decoded.Length;
				}
				else
				{
					namePos = valueEnd + 1;
				}
				string value = WebUtility.UrlDecode(decoded.Substring(valuePos, valueEnd - valuePos));

				if (name != null)
					result[name] = value;
				if (namePos == -1)
					break;
			}
		}

		internal sealed class HttpQSCollection : Dictionary<string, string>
		{
			/// <summary>
			/// Rebuilds "k=v&amp;k=v" without re-encoding; the trailing "&amp;" is cut off.
			/// </summary>
			public override string ToString()
			{
				if (this.Count == 0)
					return "";
				
				var sb = new StringBuilder();

				foreach (String key in this.Keys)
				{
					sb.AppendFormat("{0}={1}&", key, this[key]);
				}

				if (sb.Length > 0)
					sb.Length--;
				
				return sb.ToString();
			}
		}
	}
}
