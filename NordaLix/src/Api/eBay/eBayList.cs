/*
 * Lists of eBay items fetched from the Browse API search endpoint. eBayList.GetItems writes paging
 * and filter values into Query, calls eBay.Api with the list's site and returns the itemSummaries
 * array, which CreateChildren turns into eBayItem objects. The search, category and seller lists
 * differ only in the key they inject each time Query or Filters is read: the search term, the
 * category id or a seller filter.
 */
using System;
using System.Threading.Tasks;
using NordaLix.Utils;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace NordaLix.Api.eBay
{
    public class eBaySearch : eBayList
    {
        public override Dictionary<string, string> Query
        {
            // q is rewritten from SearchTerm on every read, so a changed term takes effect on the
            // next request.
            get { base.Query[eBay.Q] = SearchTerm; return base.Query; }
        }

        public eBaySearch () : base("", eBay.SUFFIX_SEARCH) { Init(); }
        public eBaySearch(JArray json) : base(json, eBay.SUFFIX_SEARCH) { Init();  }
        public virtual void Init() {
            IsSearch = true;
        }
    }

    public class eBayCategory : eBayList
    {
        public override Dictionary<string, string> Query
        { 
            get { base.Query[eBay.CATEGORY_IDS] = Id; return base.Query; }
        }
        public eBayCategory(string id) : base(id, eBay.SUFFIX_CATEGORY) { }
        public eBayCategory(JArray json) : base(json, eBay.SUFFIX_CATEGORY) { }
    }

    public abstract class eBayList : ListItem
    {
        /// <summary>
        /// One dictionary is reused across pages, and GetItems overwrites limit and offset on each
        /// request.
        /// </summary>
        protected Dictionary<string, string> query = new Dictionary<string, string>();
        public virtual Dictionary<string, string> Query { get { return query; } }

        protected Dictionary<string, string> filters = new Dictionary<string, string>();
        public virtual Dictionary<string, string> Filters
        {
            get { return filters; }
        }

        private eBaySite site;
        public virtual eBaySite Site
        {
            get { return site == null ? eBay.Site : site; }
            set { site = value; }
        }

        public eBayList(string id, string suffix) : base(eBay.EBAY, suffix, id) { }
        public eBayList(JArray json, string suffix) : base(eBay.EBAY, suffix, null)
        {
            AddChildren(json);
        }

        public override List<Item> CreateChildren(object items)
        {
            List<Item> children = new List<Item>();

            // A null input yields an empty list.
            if (items != null)
            {
                JArray array = (JArray)items;
                foreach (JObject jo in array)
                    children.Add(new eBayItem(jo));
            }
            return children;
        }

        public override async Task<object> GetItems(int page)
        {
            Query[eBay.LIMIT] = eBay.MaxResults.ToString();
            // The offset is the page times MaxResults, so page 0 gives 0 and page 2 with 200 gives
            // 400.
            Query[eBay.OFFSET] = (page * eBay.MaxResults).ToString();

            if(Filters.Count > 0)
            {
                // Filters are joined as key:value pairs separated by commas, so seller abc gives
                // "seller:abc". With no filters, any filter left over from an earlier request is
                // removed.
                var filter = "";
                foreach (var entry in Filters)
                    filter += (filter.Length > 0 ? "," : "") + entry.Key + ":" + entry.Value;
                Query[eBay.FILTER] = filter;
            }
            else if (Query.ContainsKey(eBay.FILTER)) Query.Remove(eBay.FILTER);

            // The request uses this list's Site, which falls back to eBay.Site when none is set.
            var json = await eBay.Api(eBay.SEARCH, Query, await eBay.GuaranteedAccessToken(), Site);
            return json.GetArray(eBay.JSON_ITEM_SUMMARIES);
        }
    }

    public class eBaySeller : eBayList
    {
        public override Dictionary<string, string> Filters
        {
            // The seller id is written into the seller filter on each read, so every GetItems call
            // sends a filter for this seller.
            get { base.Filters[eBay.FILTER_SELLER] = id; return base.Filters; }
        }

        public eBaySeller(string id) : base(id, eBay.SUFFIX_SELLER) { }
        public eBaySeller(JArray json) : base(json, eBay.SUFFIX_SELLER) { }
    }
}
