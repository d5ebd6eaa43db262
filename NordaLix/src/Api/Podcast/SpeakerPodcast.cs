/*
 * Points the podcast base at Spreaker, building the show feed URL from the show id and an episode
 * player URL from the episode guid.
 */
using System;

namespace NordaLix.Api.Podcast
{
    public class SpeakerPodcast : AtomPodcast
    {
        public const string EMBED = "https://widget.spreaker.com/player?episode_id=";
        public const string RSSPREFIX = "https://www.spreaker.com/show/";
        public const string RSSSUFFIX = "/episodes/feed";

        public SpeakerPodcast(string id, string rss) : this(id)
        {
        }

        public SpeakerPodcast(string id) : base(id)
        {
            Link = RSSPREFIX + id;
        }

        
        public override string ChannelRSS(string id)
        {
            return RSSPREFIX + id + RSSSUFFIX;
        }

        public override string GetEmbedUrl(AtomTrack track)
        {
            // The guid's last path segment is taken as the episode id, e.g. a guid ending in
            // "/episodes/12345" gives EMBED + "12345".
            var pthParts = track.Permalink.Split(Convert.ToChar("/"));
            return GetEmbed(pthParts[pthParts.Length - 1]);
        }

        public static string GetEmbed(string id)
        {
            return EMBED + id;
        }
    }
}
