/*
 * Searches WordPress posts of the rvs_video type and wraps every returned post as a WPVSVideo
 * child of the search.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.Wordpress.WPVS
{
    public class WPVSSearch : WordpressSearch
    {
        public WPVSSearch(Wordpress site, List<long> categories) : base(site, categories)
        {
            Type = "rvs_video";
        }

        public WPVSSearch(Wordpress site) : base(site)
        {
            Type = "rvs_video";
        }

        public override List<Item> GetList(JArray list)
        {
            var items = new List<Item>();
            // A null array yields an empty list; each element is cast to JObject, so a non-object
            // entry throws.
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
