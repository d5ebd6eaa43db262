/*
 * Models a piece of displayable content as an Item that carries text, price, rating and media
 * fields and sits in a parent/children tree. Subclasses fill in loading by overriding the hook
 * methods LoadDataImplementation, LoadNecessary, LoadOptional and GetNextChildrenImplementation.
 * The public LoadData, MaybeLoadData, ReLoadData and GetNextChildren wrap those hooks and share
 * the IsLoading flag as a guard against overlapping loads. LoadData, ReLoadData, LoadOptional,
 * LoadNecessary and GetNextChildren each also have two blocking variants, one using
 * GetAwaiter().GetResult() and one using AsyncHelpers.RunSync. StaticItem reports itself as always
 * loaded, and MasterItem, OwnerItem and User build on it with fixed suffixes.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using NordaLix;
using NordaLix.Api;
using NordaLix.Utils;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NordaLix.Api
{
    public class Item
    {
        /// <summary>
        /// These are plain long codes; HandleLinks and HandleChildren both default to 0, which
        /// equals OPEN_DEFAULT.
        /// </summary>
        public const long OPEN_DEFAULT = 0;
        public const long OPEN_WEBVIEW = 1;
        public const long OPEN_BROWSER = 2;
        public const long OPEN_MODAL = 3;
        public const long LOAD_WEBVIEW = 4;
        public const long LOAD_BROWSER = 5;

        /// <summary>
        /// MaxRating gets its own initial value of 5 through the maxrating field below, not through
        /// this constant.
        /// </summary>
        public const long DEFAULT_RATING = 5;

        public const string PREFIX_NORDALIX = "nordalix";

        protected string prefix;
        public virtual string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }
        protected string suffix;
        public virtual string Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }
        protected string id;
        public virtual string Id
        {
            get { return id; }
            set { id = value; }
        }
        protected string title;
        public virtual string Title
        {
            get { return title; }
            set { title = value; }
        }
        protected string body;
        public virtual string Body
        {
            get { return body; }
            set { body = value; }
        }
        /// <summary>
        /// Excerpt prefers an explicitly set excerpt, then falls back to Body passed through the
        /// LineFeeds extension, and is null only when both are null.
        /// </summary>
        public string excerpt=null;
        public virtual string Excerpt
        {
            get { if (excerpt != null) return excerpt; if (Body != null) return Body.LineFeeds(); return null; }
            set { excerpt = value; }
        }
        protected string link;
        public virtual string Link
        {
            get { return link; }
            set { link = value; }
        }
        protected string icon;
        public virtual string Icon
        {
            get { return icon; }
            set { icon = value; }
        }
        protected string emoji;
        public virtual string Emoji
        {
            get { return emoji; }
            set { emoji = value; }
        }
        protected string image;
        public virtual string Image
        {
            get { return image; }
            set { image = value; }
        }
        protected bool textonly;
        public virtual bool TextOnly
        {
            get { return textonly; }
            set { textonly = value; }
        }
        public List<string> gallery;
        public virtual List<string> Gallery
        {
            // The list is created on first read, so the getter never returns null; assigning null
            // just makes the next read create a fresh empty list.
            get { if (gallery != null) return gallery; return gallery = new List<string>(); }
            set { gallery = value; }
        }
        private double price;
        public virtual double Price
        {
            get { return this.price; }
            set { this.price = value; }
        }
        private string currency;
        public virtual string Currency
        {
            get { return this.currency; }
            set { this.currency = value; }
        }
        private string formattedprice;
        public virtual string FormattedPrice
        {
            // A blank explicit value falls back to currency concatenated with the price; with
            // currency "$" and price 1234.5 this gives "$1,234.50" under a culture using comma
            // grouping, and a null currency simply contributes nothing.
            get { if (!StringUtils.Blank(formattedprice)) return formattedprice; return currency + Price.ToString("#,##0.00"); }
            set { formattedprice = value; }
        }
        private double rating;
        public virtual double Rating
        {
            get { return rating; }
            set { rating = value; }
        }
        private double maxrating=5;
        public virtual double MaxRating
        {
            get { return maxrating; }
            set { maxrating = value; }
        }
        protected DateTime created;
        public virtual DateTime Created
        {
            get { return created; }
            set { created = value; }
        }
        protected DateTime updated;
        public virtual DateTime Updated
        {
            get { return updated; }
            set { updated = value; }
        }
        protected Item owner;
        public virtual Item Owner
        {
            get { return owner; }
            set { owner = value; }
        }
        protected object raw=null;
        public virtual object Raw
        {
            get { return raw; }
            set { raw = value; }
        }
        /// <summary>
        /// GetMeta reads through the Meta property rather than this field, so the map is created on
        /// demand and the lookup never runs on a null map.
        /// </summary>
        public HashMap<string, object> meta=null;
        public virtual object GetMeta(string key)
        {
            return Meta.Get(key);
        }
        public virtual HashMap<string, object> Meta
        {
            get { if (meta != null) return meta; return meta = new HashMap<string, object>(); }
            set { meta = value; }
        }
        public List<string> tags;
        public virtual List<string> Tags
        {
            get { if (tags != null) return tags; return tags = new List<string>(); }
            set { tags = value; }
        }
        /// <summary>
        /// DataLoaded records whether a full load has succeeded, and LoadData uses it to choose
        /// between a full load and LoadNecessary.
        /// </summary>
        protected bool dataloaded = false;
        public virtual bool DataLoaded
        {
            get { return dataloaded; }
            set { dataloaded = value; }
        }
        /// <summary>
        /// IsLoading is shared by MaybeLoadData and GetNextChildren, so a running page fetch makes
        /// a data load return false, and the reverse holds as well.
        /// </summary>
        protected bool isloading = false;
        public virtual bool IsLoading
        {
            get { return isloading; }
            set { isloading = value; }
        }

        /// <summary>
        /// This is the hook for subclasses; the base returns true, so a plain Item is marked loaded
        /// by its first MaybeLoadData.
        /// </summary>
        public virtual async Task<bool> LoadDataImplementation()
        {
            return true;
        }
        /// <summary>
        /// Runs MaybeLoadData whatever DataLoaded says and ignores its result, then returns
        /// LoadNecessary's result; if a load is already running, only LoadNecessary does any work.
        /// </summary>
        public virtual async Task<bool> ReLoadData()
        {
            await MaybeLoadData();

            return await LoadNecessary();
        }
        /// <summary>
        /// Blocks the calling thread until the async reload finishes; the Sync2 variant does the
        /// same through AsyncHelpers.RunSync.
        /// </summary>
        public bool ReLoadDataSync()
        {
            return ReLoadData().GetAwaiter().GetResult();
        }
        public bool ReLoadDataSync2()
        {
            return AsyncHelpers.RunSync<bool>(() => ReLoadData());
        }

        public virtual async Task<bool> LoadOptional()
        {
            return true;
        }
        public bool LoadOptionalSync()
        {
            return  LoadOptional().GetAwaiter().GetResult();
        }
        public bool LoadOptionalSync2()
        {
            return AsyncHelpers.RunSync<bool>(() => LoadOptional());
        }

        public virtual async Task<bool> LoadNecessary()
        {
            return true;
        }
        public bool LoadNecessarySync()
        {
            return LoadNecessary().GetAwaiter().GetResult();
        }
        public bool LoadNecessarySync2()
        {
            return AsyncHelpers.RunSync<bool>(() => LoadNecessary());
        }

        /// <summary>
        /// The first call, and any call after a failed or cleared load, does the full load; once
        /// DataLoaded is true, only LoadNecessary runs.
        /// </summary>
        public virtual async Task<bool> LoadData()
        {
            if (!DataLoaded)
                return await MaybeLoadData();

            return await LoadNecessary();
        }
        public virtual bool LoadDataSync()
        {
            return LoadData().GetAwaiter().GetResult();
        }
        public virtual bool LoadDataSync2()
        {
            return AsyncHelpers.RunSync<bool>(() => LoadData());
        }

        /// <summary>
        /// Returns false at once, without loading, when another load or page fetch holds IsLoading.
        /// </summary>
        public virtual async Task<bool> MaybeLoadData()
        {
            if (IsLoading)
                return false;
            IsLoading = true;
            try
            {
                // The flag takes the hook's result, so a false result leaves the item unloaded and
                // the next LoadData tries the full load again.
                DataLoaded = await LoadDataImplementation();

                IsLoading = false;

                return DataLoaded;
            }
            catch (Exception e)
            {
                IsLoading = false;
                throw e;
            }
        }

        public virtual async Task<bool> Click()
        {
            return false;
        }

        
        /// <summary>
        /// Both flags default to true; MasterItem turns IsSingle off.
        /// </summary>
        protected bool islist = true;
        public virtual bool IsList
        {
            get { return islist; }
            set { islist = value; }
        }
        protected bool issingle = true;
        public virtual bool IsSingle
        {
            get { return issingle; }
            set { issingle = value; }
        }



        protected Item parent;
        public virtual Item Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        protected Item linked;
        public virtual Item Linked
        {
            get { return linked; }
            set { linked = value; }
        }
        protected List<Item> children;
        public virtual List<Item> Children
        {
            get { if (children != null) return children; return children = new List<Item>(); }
            set { children = value; }
        }

        /// <summary>
        /// Parent is set before the item is added, and that link is what HandleLinks falls back on;
        /// adding the same item twice is allowed, and a null item throws when Parent is assigned.
        /// </summary>
        public virtual void AddChild(Item item)
        {
            item.Parent = this;
            Children.Add(item);
        }
        public virtual void AddChildren(List<Item> items)
        {
            foreach (Item item in items)
                AddChild(item);
        }

        /// <summary>
        /// The base returns null, so callers of GetNextChildren get the same null as when the fetch
        /// was skipped because a load was running.
        /// </summary>
        public virtual async Task<List<Item>> GetNextChildrenImplementation()
        {
            return null;
        }
        public virtual List<Item> GetNextChildrenSync()
        {
            return GetNextChildren().GetAwaiter().GetResult();
        }
        public virtual List<Item> GetNextChildrenSync2()
        {
            return AsyncHelpers.RunSync<List<Item>>(() => GetNextChildren());
        }
        /// <summary>
        /// The result is returned as it is and is not added to Children here.
        /// </summary>
        public virtual async Task<List<Item>> GetNextChildren()
        {
            if (IsLoading) return null;

            IsLoading = true;
            try
            {
                List<Item> res = await GetNextChildrenImplementation();

                IsLoading = false;

                return res;
            }
            catch (Exception e)
            {
                IsLoading = false;
                throw e;
            }
        }

        /// <summary>
        /// Nulling Children, Raw and Meta makes their lazy getters rebuild them as empty, and
        /// resetting DataLoaded forces the next LoadData into a full load; Tags and Gallery are
        /// kept.
        /// </summary>
        public virtual void Clear()
        {
            Children = null;
            Raw = null;
            Meta = null;

            IsLoading = false;
            DataLoaded = false;
        }

        protected bool issearch = false;
        public virtual bool IsSearch
        {
            get { return issearch; }
            set { issearch = value; }
        }
        protected string searchterm = null;
        public virtual string SearchTerm
        {
            get { return searchterm; }
            set { searchterm = value; }
        }

        /// <summary>
        /// Searching works only on IsSearch items with a non-blank term; Clear runs first so
        /// LoadData takes the full-load path with the new SearchTerm. On a StaticItem, Clear does
        /// nothing and DataLoaded stays true, so only LoadNecessary runs.
        /// </summary>
        public virtual async Task<bool> Search(string searchterm)
        {
            if (IsSearch && !searchterm.Blank())
            {
                Clear();
                SearchTerm = searchterm;
                return await LoadData();
            }
            return false;
        }
        protected long handlechildren = 0;
        public virtual long HandleChildren
        {
            get { return handlechildren; }
            set { handlechildren = value; }
        }
        protected long handlelinks = 0;
        public virtual long HandleLinks
        {
            // A nonzero own value wins; otherwise the value comes from the parent's
            // HandleChildren, and it is 0 when there is no parent. For example, a child left at 0
            // whose parent has HandleChildren = OPEN_BROWSER reports 2. This reads the parent
            // field directly, not the Parent property.
            get { if (handlelinks == 0) { if (parent == null) return handlelinks; return parent.HandleChildren; } return handlelinks; }
            set { handlelinks = value; }
        }
        public virtual bool HasRaw
        {
            // Any non-null URL counts here, including an empty string.
            get { return FileUrl != null || StreamUrl != null; }
        }

        protected string fileurl=null;
        public virtual string FileUrl
        {
            get { return fileurl; }
            set { fileurl = value; }
        }

        protected string streamurl=null;
        public virtual string StreamUrl
        {
            get { return streamurl; }
            set { streamurl = value; }
        }

        protected string embedurl=null;
        public virtual string EmbedUrl
        {
            get { return embedurl; }
            set { embedurl = value; }
        }
        protected string html=null;
        public virtual string Html
        {
            get { return html; }
            set { html = value; }
        }
        /// <summary>
        /// Builds iframe markup from EmbedUrl when it is not blank; the Html property is not
        /// consulted.
        /// </summary>
        public virtual string Embed
        {
            get
            {
                string url = EmbedUrl; if (!url.Blank())
                    return HtmlUtils.Iframe(url);

                return null;
            }
        }


        public Item() { }
        /// <summary>
        /// Values go through the virtual setters, so a subclass that overrides them sees these
        /// assignments.
        /// </summary>
        public Item(string id, string prefix, string suffix)
        {
            Id = id;
            Prefix = prefix;
            Suffix = suffix;
        }
        /// <summary>
        /// Titles are changed in place on the given items; a null list throws.
        /// </summary>
        public static void RemoveEmoji(List<Item> items)
        {
            foreach (Item item in items)
                item.Title = StringUtils.RemoveEmoij(item.Title);
        }
    };

    /// <summary>
    /// MasterItem() passes null to MasterItem(id), which adds PREFIX_NORDALIX and calls StaticItem
    /// with SUFFIX_MASTER, so every master item is a static item that has IsSingle set to false.
    /// </summary>
    public class MasterItem : StaticItem
    {
        public const string SUFFIX_MASTER = "master";

        public MasterItem() : this(null) { }
        public MasterItem(string id) : this(id, PREFIX_NORDALIX) { }
        public MasterItem(string id, string prefix) : base(id, prefix, SUFFIX_MASTER)
        {
            IsSingle = false;
        }
    };

    public class OwnerItem : StaticItem
    {
        public const string SUFFIX_OWNER = "owner";

        /// <summary>
        /// Both short constructors fill in PREFIX_NORDALIX and SUFFIX_OWNER, while the
        /// three-argument form lets callers pick any suffix.
        /// </summary>
        public OwnerItem() : this(null, PREFIX_NORDALIX, SUFFIX_OWNER) { }
        public OwnerItem(string id) : this(id, PREFIX_NORDALIX, SUFFIX_OWNER) { }
        public OwnerItem(string id, string prefix, string suffix) : base(id, prefix, suffix) { }
    };

    public class StaticItem : Item
    {
        public const string SUFFIX_STATIC = "static";

        public StaticItem() : this(null) { }
        public StaticItem(string id) : this(id, PREFIX_NORDALIX) { }
        public StaticItem(string id, string prefix) : this(id, prefix, SUFFIX_STATIC) { }
        /// <summary>
        /// new DateTime() is DateTime.MinValue, so static items share that fixed timestamp for both
        /// Created and Updated.
        /// </summary>
        public StaticItem(string id, string prefix, string suffix) : base(id, prefix, suffix)
        {
            Created = new DateTime();
            Updated = Created;
        }

        public override async Task<bool> LoadDataImplementation()
        {
            return true;
        }

        /// <summary>
        /// The getter always reports loaded and the setter stores true whatever it is given, so
        /// LoadData always goes straight to LoadNecessary, and MaybeLoadData returns true when it
        /// is not blocked by IsLoading.
        /// </summary>
        public override bool DataLoaded
        {
            get { return true; }
            set { dataloaded = true; }
        }

        /// <summary>
        /// Unlike the base Clear, Children, Raw, Meta and the loading flags all survive, so a
        /// search or reset keeps the existing tree.
        /// </summary>
        public override void Clear()
        {
            //No data to clear
        }
    }

    public class User : StaticItem
    {
        public const string USER = "user";

        public User(string id) : this(id, PREFIX_NORDALIX) { }
        public User(string id, string prefix) : this(id, prefix, null) { }
        /// <summary>
        /// The suffix is fixed to USER, and raw holds whatever source object the caller passes,
        /// null by default.
        /// </summary>
        public User(string id, string prefix, object raw) : base(id, prefix, USER)
        {
            Raw = raw;
        }

        protected string username;
        public virtual string Username
        {
            get { return username; }
            set { username = value; }
        }

        protected string password;
        public virtual string Password
        {
            get { return password; }
            set { password = value; }
        }
        protected string email;
        public virtual string Email
        {
            get { return email; }
            set { email = value; }
        }

        protected string token;
        public virtual string Token
        {
            get { return token; }
            set { token = value; }
        }
    }

    public class Parser
    {
        public Parser()
        {
            
        }
    }
}
