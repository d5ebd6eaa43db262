/*
 * Searches site posts: each property setter copies its value into Query, so the next LoadList
 * request carries the search text, subtype and category filter.
 */
using System.Collections.Generic;
using NordaLix.Utils;

namespace NordaLix.Api.Wordpress
{
    public class WordpressSearch : WordpressPosts
    {
        protected List<long> categories;
        private string type = Wordpress.ANY;

        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                // The default ANY reaches Query only once this setter runs.
                type = value;
                Query[Wordpress.SUBTYPE] = type;
            }
        }

        public List<long> Categories
        {
            get
            {
                return categories;
            }
            set
            {
                categories = value;
                // Ids are joined with commas, so [3, 7] is sent as "3,7"; a null list throws from
                // string.Join.
                Query[Wordpress.CATEGORIES] = string.Join(",", categories);
            }
        }

        public override string SearchTerm
        {
            get
            {
                return searchterm;
            }
            set
            {
                searchterm = value;
                Query[Wordpress.SEARCH] = searchterm;
            }
        }


        public WordpressSearch(Wordpress site, List<long> categories) : this(site)
        {
            this.Categories = categories;
        }

        public WordpressSearch(Wordpress site) : base(site, "search")
        {
            IsSearch = true;
        }
    }
}
