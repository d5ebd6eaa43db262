/*
 * Base for items tied to a WordPress site, with helpers that read the nested JSON shapes the REST
 * API uses for rendered text and featured image URLs.
 */
using NordaLix.Utils;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.Wordpress
{
    public abstract class WordpressItem : DataItem
    {
        public Wordpress Site { get; set; }

        public WordpressItem(Wordpress site, string id, string suffix) : base(id, Wordpress.WORDPRESS, suffix)
        {
            Site = site;
        }

        public string GetRendered(JObject post, string prop)
        {
            // Reads post[prop].rendered and decodes its HTML entities.
            return HtmlUtils.DecodeHtml(JsonUtils.GetString(JsonUtils.GetObject(post, prop), Wordpress.RENDERED));
        }

        public virtual string GetImage(JObject data, string size)
        {
            JObject images = JsonUtils.GetObject(data, Wordpress.IMAGES);

            if (images != null)
            {
                // Example: asking for "medium_large" when only "thumbnail" is set skips
                // medium_large and medium and returns the thumbnail URL.
                int index = Wordpress.IMAGE_SIZES.IndexOf(size);
                if (index >= 0)
                {
                    for (int i = index; i < Wordpress.IMAGE_SIZES.Count; i++)
                    {
                        string image = Wordpress.IMAGE_SIZES[i];
                        string result = JsonUtils.GetString(images, image);
                        if (!StringUtils.Blank(result))
                        {
                            return result;
                        }
                    }

                    // If no listed size has a value, the first entry of the images object is
                    // returned, whatever it holds.
                    foreach (var pair in images)
                    {
                        return JsonUtils.GetString(images, pair.Key);
                    }
                }
            }
            return "";
        }
    }
}
