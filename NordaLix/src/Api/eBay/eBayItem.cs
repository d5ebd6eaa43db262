/*
 * Maps one eBay Browse API item JSON, either a search summary or a full item response, onto a
 * DataItem. SetJson copies the id, title, price, images and affiliate link, and links the item to
 * an eBayCategory parent and an eBaySeller owner. LoadDataImplementation fetches the full item by
 * Id and runs the same SetJson over the response.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Collections.Generic;
using NordaLix.Utils;

namespace NordaLix.Api.eBay
{
    public class eBayItem : DataItem
    {
        public eBayItem(string id) : base(eBay.EBAY, eBay.SUFFIX_LISTING, id) { }
        public eBayItem(JObject json) : base(eBay.EBAY, eBay.SUFFIX_LISTING, null) { SetJson(json); }

        /// <summary>
        /// Returns the imageUrl inside the named wrapper object, or null when the wrapper is
        /// missing.
        /// </summary>
        public string GetImage(JObject json, string wrapper)
        {
            JObject image = json.GetObject(wrapper);
            if (image != null)
                return image.GetString(eBay.JSON_IMAGE_URL);
            return null;
        }

        public void SetJson(JObject json)
        {
            Id = json.GetString(eBay.JSON_ITEM_ID);

            Title = json.GetString(eBay.JSON_TITLE);

            JObject price = json.GetObject(eBay.JSON_PRICE);
            if (price != null)
            {
                // The price value arrives as a string and is parsed with the invariant culture, so
                // "12.50" reads as 12.5 whatever the machine's locale.
                Price = Double.Parse(price.GetString(eBay.JSON_VALUE), CultureInfo.InvariantCulture);
                Currency = price.GetString(eBay.JSON_CURRENCY);
            }
            Icon = GetImage(json, eBay.JSON_IMAGE);
            Image = GetImage(json, eBay.JSON_IMAGE);
            Link = eBay.AffiliateLink(json.GetString(eBay.JSON_ITEM_WEB_URL));

            string category = json.GetString(eBay.JSON_CATEGORY_ID);
            // categoryId is preferred. When it is blank, the first entry of leafCategoryIds
            // becomes the parent category.
            if(!category.Blank())
                Parent = new eBayCategory(category);
            else 
                Parent = new eBayCategory((string) ((JValue) json.GetFirst(eBay.JSON_LEAF_CATEGORY_IDS)).Value);

            Owner = new eBaySeller(json.GetObject(eBay.JSON_SELLER).GetString(eBay.JSON_USERNAME));

            JArray images = json.GetArray(eBay.JSON_ADDITIONAL_IMAGES);
            if (images != null)
                foreach (JObject entry in images)
                    Gallery.Add(entry.GetString(eBay.JSON_IMAGE_URL));

            Excerpt = json.GetString(eBay.JSON_SHORT_DESCRIPTION);
            Html = json.GetString(eBay.JSON_DESCRIPTION);
            // Raw is kept only when the JSON carries a description.
            if (!Html.Blank()) Raw = json;
        }

        public override async Task<bool> LoadDataImplementation()
        {
            var fields = new Dictionary<string, string>();

            // The request goes through the two-argument Api overload, so it uses the shared
            // eBay.Site rather than any list's own site.
            SetJson(await eBay.Api(eBay.ITEM + '/' + Id, fields));
            return true;
        }
    }
}
