/*
 * Wraps one WordPress REST post object. SetJson copies the raw JSON into item properties and
 * builds a parent post list from the post's first category. Categories, type, HTML and meta are
 * read back later from the stored raw object. Link handling is resolved in order from the global
 * Wordpress.PostOpen, then the post's own value, then its parent's HandleChildren.
 */
using System.Collections.Generic;
using NordaLix.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.Wordpress
{
    public class WordpressPost : WordpressItem
    {
        /// <summary>
        /// A nonzero global Wordpress.PostOpen overrides every post's own setting. Otherwise an
        /// unset (0) value is inherited from the parent's HandleChildren.
        /// </summary>
        public override long HandleLinks { 
            get
            {
                if (Wordpress.PostOpen == 0)
                {
                    if (handlelinks == 0)
                    {
                        // Example: with PostOpen 0, handlelinks 0 and a parent whose
                        // HandleChildren is 2, the result is 2. With no parent, the result is 0.
                        return (parent == null) ? handlelinks : parent.HandleChildren;
                    }
                    else
                    {
                        return handlelinks;
                    }
                } else
                {
                    return Wordpress.PostOpen;
                }
            }
            set
            {
                handlelinks = value;
            } 
        }
        public WordpressPost(Wordpress site, string postid) : this(site, postid, Wordpress.POST)
        {
        }

        public WordpressPost(Wordpress site, string postid, string posttype) : base(site, postid, posttype)
        {
        }

        /// <summary>
        /// The id and post type start as null, and SetJson fills them from the data. An object
        /// initializer that sets Suffix after this constructor, as WordpressPosts.GetList does,
        /// replaces the suffix taken from the post type.
        /// </summary>
        public WordpressPost(Wordpress site, JObject data) : base(site, null, null)
        {
            SetJson(data);
        }

        public virtual void SetJson(JObject data)
        {
            Raw = data;
            Id = JsonUtils.GetLong(data, Wordpress.ID) + "";
            // The owner carries only the author id, turned from a number into a string.
            Owner = new OwnerItem(JsonUtils.GetLong(data, Wordpress.AUTHOR) + "");
            // Icon and Image use the medium_large and large sizes, the same pair the category
            // lists use.
            Icon = GetImage(data, Wordpress.MEDIUM_LARGE);
            Image = GetImage(data, Wordpress.LARGE);
            Title = GetRendered(data, Wordpress.TITLE);
            Excerpt = GetRendered(data, Wordpress.EXCERPT);
            Body = GetRendered(data, Wordpress.CONTENT);
            Link = JsonUtils.GetString(data, Wordpress.LINK);
            // A suffix assigned before SetJson is kept; only a blank one is taken from the post
            // type.
            Suffix = (StringUtils.Blank(Suffix)) ? JsonUtils.GetString(data, Wordpress.TYPE) : Suffix;
            SetParent(data);
        }

        /// <summary>
        /// Only the first category in terms_details becomes the parent, as a post list filtered on
        /// that term.
        /// </summary>
        public virtual void SetParent(JObject data)
        {
            JObject terms = JsonUtils.GetObject(data, Wordpress.TERMDETAILS);
            if (terms != null)
            {
                JArray categories = JsonUtils.GetArray(terms, Wordpress.CATEGORIES);
                if (categories != null)
                {
                    if (categories.Count > 0)
                    {
                        var first = (JObject)categories[0];
                        var termid = JsonUtils.GetString(first, Wordpress.TERMID);
                        // The parent is a new, unloaded post list rather than the list the post
                        // came from. Its Query is replaced with a filter on the term id, so
                        // loading it fetches posts in that category.
                        this.Parent = new WordpressPosts(Site, termid)
                        {
                            Title = JsonUtils.GetString(first, Wordpress.NAME),
                            Query = new Dictionary<string, object>() { { Wordpress.CATEGORIES, termid } }
                        };
                    }
                }
            }
        }

        public List<long> GetCategories()
        {
            List<long> cats = new List<long>();
            // The ids come from the raw "categories" array, not from terms_details. With no raw
            // JSON or no such array, the list is empty.
            var json = GetJSON();
            if (json != null)
            {
                var catarray = JsonUtils.GetArray(json, Wordpress.CATEGORIES);
                if (catarray != null)
                {
                    foreach (JValue id in catarray)
                    {
                        // Casting a JValue to long assumes the stored value is a boxed long, as
                        // Json.NET produces for integers.
                        cats.Add((long)id.Value);
                    }
                }
            }
            return cats;
        }

        public bool IsCategory(long cat)
        {
            // Each call rebuilds the whole list from the raw JSON, so checking several categories
            // parses the array once per check.
            return GetCategories().Contains(cat);
        }

        public string PostType
        {
            get
            {
                var json = GetJSON();
                // A post without raw JSON reports an empty type instead of throwing.
                if (json == null)
                {
                    return "";
                }
                return JsonUtils.GetString(json, Wordpress.TYPE);
            }
        }

        public override string Html
        {
            get
            {
                // content.rendered is read from Raw on every access; nothing is cached here,
                // unlike Meta.
                JObject json = (JObject)Raw;
                var content = JsonUtils.GetObject(json, Wordpress.CONTENT);
                return JsonUtils.GetString(content, Wordpress.RENDERED);
            }
        }

        public JObject GetJSON()
        {
            return (JObject)Raw;
        }

        public override HashMap<string, object> Meta
        {
            get
            {
                // Meta is parsed once from the raw JSON and cached; setting it to null forces a
                // re-parse.
                if (meta == null)
                {
                    JObject json = GetJSON();
                    if (json != null)
                    {
                        // Only the "meta" object is converted. When the raw JSON exists but has no
                        // meta object, the result depends on how JsonUtils.ToDictionary handles
                        // that.
                        meta = JsonUtils.ToDictionary(JsonUtils.GetObject(json, Wordpress.META));
                    }
                    else
                    {
                        meta = new HashMap<string, object>();
                    }
                }
                return meta;
            }
            set
            {
                meta = value;
            }

        }

        /// <summary>
        /// Clear is empty here, so the loaded fields, the raw JSON and the cached meta all stay in
        /// place.
        /// </summary>
        public override void Clear()
        {
        }
    }
}
