using System.Collections.Generic;

namespace NordaLix.Api.YouTube
{
	public static class YouTube
	{
		public const string YOUTUBE = "youtube";
		public const string VIDEO = "video";
		public const string EMBED = "https://www.youtube.com/embed/";

		/// <summary>
		/// The video id of a watch?v=ID, youtu.be/ID or embed/ID address (any other ?, &amp; or #
		/// part is ignored); a bare id comes back unchanged.
		/// </summary>
		public static string GetId(string url)
		{
			if (url == null)
				return null;
			url = url.Trim();
			int hash = url.IndexOf('#');
			if (hash >= 0)
				url = url.Substring(0, hash);

			int query = url.IndexOf('?');
			if (query >= 0)
			{
				Dictionary<string, string> parameters = HttpUtility.ParseQueryString(url.Substring(query));
				if (parameters.ContainsKey("v"))
					return parameters["v"];
				url = url.Substring(0, query);
			}

			// Otherwise the id is the last part of the path.
			url = url.TrimEnd('/');
			return url.Substring(url.LastIndexOf('/') + 1);
		}

		/// <summary>
		/// The embed player address of the video; like every EmbedUrl it is wrapped in an iframe
		/// by Item.Embed.
		/// </summary>
		public static string GetVideoEmbed(string id)
		{
			return EMBED + id;
		}
	}
}
