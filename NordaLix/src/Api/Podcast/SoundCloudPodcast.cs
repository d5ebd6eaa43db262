/*
 * Points the podcast base at SoundCloud: the feed URL is built from a numeric user id, and each
 * episode plays through the SoundCloud widget, with the episode's page link passed as its url
 * parameter.
 */
using NordaLix.Utils;

namespace NordaLix.Api.Podcast
{
    public class SoundCloudPodcast : AtomPodcast
    {
        /// <summary>
        /// Static, so every instance shares it and the latest constructor call wins.
        /// </summary>
        public static string Username;
        
        public const string WEBSITE = "https://soundcloud.com/";
        public const string EMBED = "https://w.soundcloud.com/player/?visual=true&show_teaser=false&hide_related=true&show_user=false&show_reposts=false&url=";
        public const string RSSPREFIX = "https://feeds.soundcloud.com/users/soundcloud:users:";
        public const string RSSSUFFIX = "/sounds.rss";
        
        public SoundCloudPodcast(string id, string username) : base(id)
        {
            Username = username;
            Link = WEBSITE + username;
        }

        
        public override string ChannelRSS(string id)
        {
            return RSSPREFIX + id + RSSSUFFIX;
        }

        public override string GetEmbedUrl(AtomTrack track)
        {
            return GetEmbed(track.Link);
        }

        public static string GetEmbed(string url)
        {
            return EMBED + NetUtils.EncodeParam(url);
        }
    }
}
