/*
 * Lists WPVS genre terms as a category tree. Terms with posts become WPVSVideoList nodes, empty
 * terms become nested WPVSGroupList nodes, and both take the thumbnail image.
 */
using NordaLix.Utils;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.Wordpress.WPVS
{
    public class WPVSGroupList : WordpressCategories
    {
        public WPVSGroupList(Wordpress site, string id) : base(site, id)
        {
            // Runs after the base constructor's Init, so it replaces the "categories" suffix;
            // PostType makes LoadList request the genres route under wp/v2.
            this.Suffix = WPVSMain.GENRES;
            this.PostType = WPVSMain.GENRES;
        }

        public override WordpressCategories GetSame(string id)
        {
            return new WPVSGroupList(Site, id);
        }
        public override WordpressItemList GetDifferent(string id)
        {
            return new WPVSVideoList(Site, id);
        }

        public override void SetJSON(WordpressItemList item, JObject data)
        {
            base.SetJSON(item, data);

            item.Icon = GetImage(data, Wordpress.THUMBNAIL);
            item.Image = GetImage(data, Wordpress.THUMBNAIL);
        }
    }
}
