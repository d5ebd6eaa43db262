/*
 * Parses RSS podcast feeds into a channel item whose children are episode items. AtomPodcast
 * either loads a feed from a given location in its constructor or, through LoadDataImplementation,
 * downloads the URL that a subclass builds with ChannelRSS. Both paths end in SetXML, which fills
 * the channel fields and turns each item element into a child through the overridable GetTrack.
 * Each AtomTrack keeps a reference to its channel, so its EmbedUrl comes from that channel's
 * provider-specific GetEmbedUrl.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Xml;

namespace NordaLix.Api.Podcast
{
    public class AtomTrack : StaticItem
    {
        public AtomPodcast Channel;
        public string Permalink;

        public AtomTrack(AtomPodcast channel, XmlNode xml, XmlNamespaceManager manager) : base(null, AtomPodcast.PODCAST,
            AtomPodcast.EPISODE)
        {
            Channel = channel;
            SetXML(xml, manager);
        }

        /// <summary>
        /// Each lookup assumes the node exists: a missing guid, title, link, itunes:summary or
        /// itunes:image element, or a missing href attribute, makes the dereference throw
        /// NullReferenceException. The itunes prefix only resolves through the manager built by
        /// AtomPodcast.SetXML.
        /// </summary>
        public void SetXML(XmlNode xml, XmlNamespaceManager manager)
        {
            Raw = xml;
            Permalink = xml.SelectSingleNode("guid").InnerText;
            Title = xml.SelectSingleNode("title").InnerText;
            Link = xml.SelectSingleNode("link").InnerText;
            Body = xml.SelectSingleNode("itunes:summary", manager).InnerText;
            Image = xml.SelectSingleNode("itunes:image", manager).Attributes.GetNamedItem("href").Value;
            Icon = Image;
        }

        public override string EmbedUrl => Channel.GetEmbedUrl(this);
    }

    public abstract class AtomPodcast : DataItem
    {
        public const string PODCAST = "podcast";
        public const string CHANNEL = "channel";
        public const string EPISODE = "episode";
        public const string TRACK = "track";
        public const string PLAYLIST = "playlist";
        public const string ITUNES = "itunes";
        public const string ITUNESURL = "http://www.itunes.com/dtds/podcast-1.0.dtd";
        public const string ATOM = "atom";
        public const string ATOMURL = "http://www.w3.org/2005/Atom";


        public abstract string ChannelRSS(string id);

        public abstract string GetEmbedUrl(AtomTrack track);

        public AtomPodcast(string id, string rss) : this(id)
        {
            XmlDocument xml = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the feed
            // refers to.
            xml.XmlResolver = null;
            xml.Load(rss);
            SetXML(xml);
        }
        
        public AtomPodcast(string id) : base(id, PODCAST, CHANNEL)
        {
            IsSingle = false;
        }

        public void SetXML(XmlDocument xml)
        {
            Raw = xml;
            var manager = new XmlNamespaceManager(xml.NameTable);
            // Prefixes are taken from the declarations on the root element, so the itunes: queries
            // in AtomTrack match whatever URI the feed binds that prefix to.
            manager.AddNamespace(ATOM, xml.DocumentElement.GetNamespaceOfPrefix(ATOM));
            manager.AddNamespace(ITUNES, xml.DocumentElement.GetNamespaceOfPrefix(ITUNES));
            var chan = xml.SelectSingleNode("rss/channel");
            Title = chan.SelectSingleNode("title").InnerText;
            Image = chan.SelectSingleNode("image/url").InnerText;
            // Body receives the description and Link receives the channel link.
            Body = chan.SelectSingleNode("description").InnerText;
            Link = chan.SelectSingleNode("link").InnerText;
            var nodes = chan.SelectNodes("item");
            foreach (XmlNode node in nodes)
            {
                AddChild(GetTrack(this, node, manager));
            }
        }

        /// <summary>
        /// Subclasses can override this to supply another Item type for each episode.
        /// </summary>
        public virtual Item GetTrack(AtomPodcast podcast, XmlNode xml, XmlNamespaceManager manager)
        {
            return new AtomTrack(podcast, xml, manager);
        }

        public override async Task<bool> LoadDataImplementation()
        {
            string rss = ChannelRSS(id);
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            WebRequest request = WebRequest.Create(rss);
            using var response = await request.GetResponseAsync();
            using var stream = response.GetResponseStream();
            xml.Load(stream);
            SetXML(xml);
            return true;
        }
    }
}
