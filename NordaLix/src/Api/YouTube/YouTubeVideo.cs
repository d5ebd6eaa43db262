namespace NordaLix.Api.YouTube
{
	/// <summary>
	/// A YouTube video given by its address or id; Embed plays it.
	/// </summary>
	public class YouTubeVideo : DataItem
	{
		public YouTubeVideo(string video) : base(YouTube.GetId(video), YouTube.YOUTUBE, YouTube.VIDEO)
		{
			EmbedUrl = YouTube.GetVideoEmbed(Id);
		}
	}
}
