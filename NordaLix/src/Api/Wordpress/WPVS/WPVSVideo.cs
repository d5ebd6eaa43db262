/*
 * Maps WordPress video posts and genre lists onto items. WPVSVideo reads the thumbnail, an embed
 * URL from the post's youtube or vimeo field, and the first genre, which becomes its Owner as a
 * WPVSVideoList. That list in turn fetches the video posts of one genre and wraps each as a
 * WPVSVideo.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;

namespace NordaLix.Api.Wordpress.WPVS
{
    public class WPVSVideo : WordpressPost
    {
        public WPVSVideo(Wordpress site, string postid) : base(site, postid)
        {
            Init();
        }

        public WPVSVideo(Wordpress site, JObject post) : base(site, post)
        {
            Init();
        }

        public void Init()
        {
            Suffix = "wpvsvideos";
        }

        /// <summary>
        /// YouTube wins when both are present: a non-blank youtube url is reduced to an id and
        /// turned into an embed URL; otherwise a non-blank vimeo id gives a player URL, and null
        /// means neither is usable.
        /// </summary>
        public string GetVideo(JObject post)
        {
            var youtube = JsonUtils.GetObject(post, "youtube");
            if (youtube != null)
            {
                var url = JsonUtils.GetString(youtube, "url");
                if (!StringUtils.Blank(url))
                {
                    var id = YouTube.YouTube.GetId(JsonUtils.GetString(youtube, "url"));
                    return YouTube.YouTube.GetVideoEmbed(id);
                }
            }

            var vimeo = JsonUtils.GetObject(post, "vimeo");
            if (vimeo != null)
            {
                var id = JsonUtils.GetString(vimeo, "id");
                if (!StringUtils.Blank(id))
                {
                    return "https://player.vimeo.com/video/" + id;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the first entry of terms_details.wpvsgenres becomes Owner, with its term_id as the
        /// list id and its name as the title. Without terms or genres, Owner is left as it was.
        /// </summary>
        public override void SetJson(JObject post)
        {
            base.SetJson(post);
            Icon = GetImage(post, "thumbnail");
            Image = GetImage(post, "thumbnail");
            EmbedUrl = GetVideo(post);
            var terms = JsonUtils.GetObject(post, "terms_details");
            if (terms != null)
            {
                var genres = JsonUtils.GetArray(terms, "wpvsgenres");
                if (genres != null && genres.Count > 0)
                {
                    var genre = (JObject) genres[0];
                    var gid = JsonUtils.GetString(genre, "term_id");
                    Owner = new WPVSVideoList(Site, gid)
                    {
                        Title = JsonUtils.GetString(genre, "name")
                    };
                }
            }
        }
    }

    public class WPVSVideoList : WordpressPosts
    {
        public WPVSVideoList(Wordpress site, string id) : base(site, id)
        {
            Suffix = "wpvsgenres";
            PostType = "wpvsvideos";

            // A non-numeric id adds no wpvsgenres query parameter.
            if (int.TryParse(id, out _))
            {
                Query.Add("wpvsgenres", id);
            }
        }

        public override List<Item> GetList(JArray list)
        {
            var items = new List<Item>();
            if (list != null)
                foreach (JObject post in list)
                {
                    var child = new WPVSVideo(Site, post)
                    {
                        Parent = this
                    };
                    items.Add(child);
                }

            return items;
        }
    }
}
