/*
 * Pages through a WordPress REST collection. LoadDataImplementation resets to page 1 and replaces
 * the children, and GetNextChildrenImplementation appends the next page. Both let SetToken move
 * Page forward, or set it to NOMORE when a page comes back empty. Subclasses supply GetList to
 * turn the JSON array into items and add filters to Query, which LoadList sends with every
 * request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NordaLix.Utils;
using Newtonsoft.Json.Linq;
using System;
using Newtonsoft.Json;

namespace NordaLix.Api.Wordpress
{
    public abstract class WordpressItemList : WordpressItem
    {
        public const int NOMORE = -1;
        public int Page { get; set; } = 1;
        protected int perpage;
        public bool Empty;
        public string PostType { get; set; } = Wordpress.POSTS;

        private Dictionary<string, object> query;

        public bool SameChildren;


        public WordpressItemList(Wordpress site, string termid) : this(site, termid, Wordpress.CATEGORIES)
        {
            IsSingle = false;
        }

        public WordpressItemList(Wordpress site, string termid, string taxonomy) : base(site, termid, taxonomy)
        {
            IsSingle = false;
        }

        public override async Task<List<Item>> GetNextChildrenImplementation()
        {
            if (Page != NOMORE)
            {
                // Example: with Page 3 past the last page, the invalid-page error arrives as an
                // empty array, GetList yields nothing and SetToken sets NOMORE, so later calls
                // return an empty list without a request.
                JArray list = await LoadList(Page);
                List<Item> more = GetList(list);
                AddChildren(more);
                SetToken(more);
                return more;
            }
            return new List<Item>();
        }

        public override async Task<bool> LoadDataImplementation()
        {
            Page = 1;
            SetJson(await LoadList());
            return true;
        }

        protected async Task<JArray> LoadList()
        {
            return await LoadList(1);
        }

        public abstract List<Item> GetList(JArray list);

        public virtual void SetJson(JArray list)
        {
            Raw = list;
            Children = GetList(list);
            SetToken(Children);
        }

        public virtual int PerPage
        {
            get
            {
                if (perpage <= 0)
                {
                    return Site.PerPage;
                }
                return perpage;
            }
            set
            {
                perpage = value;
            }
        }

        

        public Dictionary<string, object> Query {
            get
            {
                // Created on first access, so constructors and property setters can write filters
                // into it before any request.
                query = (query == null) ? new Dictionary<string, object>() : query;
                return query;
            }
            set
            {
                query = value;
            }
        }

        protected virtual void SetToken(List<Item> items)
        {
            if (items.Count > 0)
            {
                Page++;
            }
            else
            {
                Page = NOMORE;
            }

        }

        protected virtual async Task<JArray> LoadList(int page)
        {

            // These two entries overwrite what the previous request left in the shared Query,
            // while every other filter persists.
            Query[Wordpress.PERPAGE] = PerPage;
            Query[Wordpress.PAGE] = page;

            string url = Site.Wpv2 + PostType + NetUtils.EncodeParams(Query);

            string result = await Wordpress.Request(url);

            // Request returns null only for the invalid-page code, which is mapped to an empty
            // array here.
            return result != null ? (JArray)JsonConvert.DeserializeObject(result) : new JArray();
        }
    }
}
