/*
 * Turns Amazon product JSON into items and runs Amazon searches. AmazonSearch.GetItems fetches one
 * page of raw results, and CreateChildren wraps each entry of SearchResult.Items in an AmazonItem
 * that carries the search's site. AmazonItem.SetJson copies the identifier, affiliate link, title,
 * price and images out of that JSON. Both classes hold an optional site of their own and fall back
 * to the shared Amazon.Site when none is set.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;

namespace NordaLix.Api.Amazon
{
    public class AmazonItem : DataItem
    {
        /// <summary>
        /// Null means the object has no site of its own, and the getter then returns Amazon.Site as
        /// it stands at each read.
        /// </summary>
        private AmazonSite site;
        public virtual AmazonSite Site
        {
            get { return site == null ? Amazon.Site : site; }
            set { site = value; }
        }

        public AmazonItem(string id) : base("amazon", "item", id) { }
        public AmazonItem(JObject json) : this(json, null) { }
        public AmazonItem(JObject json, AmazonSite site) : base("amazon", "item", null)
        {
            // Site must be set before SetJson runs, because SetJson builds the affiliate link from
            // Site.
            Site = site;
            SetJson(json);
        }

        public string GetImage(JObject json, string size)
        {
            return json.GetObject(size).GetString("URL");
        }

        public void SetJson(JObject json)
        {
            Raw = json;

            Id = json.GetString("ASIN");
            Link = Amazon.AffiliateLink(json.GetString("DetailPageURL"), Site);

            var info = json.GetObject("ItemInfo");
            Title = info.GetObject("Title").GetString("DisplayValue");

            var offer = (JObject) json.GetObject("Offers").GetFirst("Listings");
            var deal = offer.GetObject("Price");
            Price = deal.GetDouble("Amount");
            Currency = deal.GetString("Currency");
            // For example, Price 1234.5 with Currency "USD" gives "USD1,234.50", and a zero price
            // shows "-". The separators follow the current culture.
            FormattedPrice = Price == 0 ? "-" : Currency + Price.ToString("#,##0.00");

            var images = json.GetObject("Images");
            var primary = images.GetObject("Primary");
            Image = GetImage(primary, "Large");
            Icon = Image;

            var variations = images.GetArray("Variants");
            if (variations != null)
            {
                // The primary image opens the gallery only when a Variants array exists; without
                // one the gallery is left as it was.
                Gallery.Add(Image);
                foreach (JObject variant in variations)
                    Gallery.Add(GetImage(variant, "Large"));
            }
        }
    }

    public class AmazonSearch : ListItem
    {
        private AmazonSite site;
        public virtual AmazonSite Site
        {
            get { return site == null ? Amazon.Site : site; }
            set { site = value; }
        }

        public AmazonSearch() 
        {
            IsSearch = true;
            IsSingle = false;
        }

        public override List<Item> CreateChildren(object items)
        {
            List<Item> children = new List<Item>();
            JObject json = (JObject) items;

            // The items argument must be a JObject holding SearchResult.Items, and each entry
            // becomes an AmazonItem with this search's Site.
            JArray array = json.GetObject("SearchResult").GetArray("Items");

            foreach (JObject jo in array)
                children.Add(new AmazonItem(jo, Site));

            return children;
        }

        /// <summary>
        /// When an access key is set, the main Amazon search runs first. Any exception it throws is
        /// logged, and the request then falls through to AmazonRapid with the same term, page and
        /// site. With a blank key, AmazonRapid is used directly.
        /// </summary>
        public override async Task<object> GetItems(int page)
        {
            try
            {
                if (!Site.AccessKey.Blank())
                {
                    return await Amazon.Search(SearchTerm, page, Site);
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }

            return await AmazonRapid.Search(SearchTerm, page, null, null, Site);
        }
    }
}
