using NordaLix.Utils;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace NordaLix.Api.Wordpress
{
    public class WordpressPosts : WordpressItemList
    {
        public string ChildSuffix;

        public WordpressPosts(Wordpress site, string id) : base(site, id, Wordpress.POSTS)
        {
        }

        public WordpressPosts(Wordpress site, string id, string suffix) : base(site, id, suffix)
        {
        }

        public WordpressPosts(Wordpress site, string id, string suffix, string childsuffix) : this(site, id, suffix)
        {
            this.ChildSuffix = childsuffix;
        }

        /// <summary>
        /// A null array yields an empty list. Each post gets ChildSuffix, set only by the
        /// four-argument constructor, or else its post type, as SetJson gives it.
        /// </summary>
        public override List<Item> GetList(JArray list)
        {
            List<Item> items = new List<Item>();
            if (list != null)
            {
                foreach (JObject data in list)
                {
                    WordpressPost post = new WordpressPost(Site, data)
                    {
                        Parent = this,
                        Suffix = StringUtils.Blank(ChildSuffix) ? JsonUtils.GetString(data, Wordpress.TYPE) : ChildSuffix
                    };
                    items.Add(post);
                }
            }
            return items;
        }
    }
}
