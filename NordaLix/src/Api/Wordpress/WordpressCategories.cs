/*
 * Loads WordPress terms and shapes them into navigable items. By default each request returns one
 * level filtered by parent id, which GetChildren wraps as a flat list. With LoadAll set, one large
 * page of every term is fetched, and GetAll assembles it into a tree, takes this node's subtree,
 * prunes branches without posts and stops paging. GetItem decides per term whether it becomes
 * another category node or a post list.
 */
using System.Collections.Generic;
using NordaLix.Utils;
using Newtonsoft.Json.Linq;
using System;
using Newtonsoft.Json;

namespace NordaLix.Api.Wordpress
{
    public class WordpressCategories : WordpressItemList
    {
        protected bool loadall;
        protected bool RemoveEmpty = true;
        public bool LoadAll { 
            get
            {
                return loadall;
            }
            set
            {
                loadall = value;
                // Toggling also rewrites the shared Query: the full load drops the parent filter
                // so every term comes back, while the per-level load asks only for direct children
                // of Id.
                if (loadall)
                {
                    Query.Remove(Wordpress.PARENT);
                }
                else
                {
                    Query[Wordpress.PARENT] = Id;
                }
            }
        }

        public override int PerPage {
            get
            {
                if (LoadAll)
                {
                    // A full load must fit in one request, since GetAll marks paging as finished
                    // after the first page.
                    return 1000;
                }
                else if (perpage <= 0)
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

        public WordpressCategories(Wordpress site, string id) : base(site, id)
        {
            Init();
        }

        public virtual void SetJSON(WordpressItemList item, JObject data)
        {
            item.Id = JsonUtils.GetLong(data, "id")+"";
            item.Title = JsonUtils.GetString(data, "name");
            item.Body = JsonUtils.GetString(data, "description");
            item.Icon = GetImage(data, "medium_large");
            item.Image = GetImage(data, "large");
        }

        public void Init()
        {
            Suffix = "categories";
            // Tells AddHierarchy and RemoveEmptyChildren to recurse into this node.
            SameChildren = true;
        }

        public override List<Item> GetList(JArray list)
        {
            if (LoadAll)
            {
                return GetAll(list);
            } else
            {
                return GetChildren(list);
            }
        }

        public virtual List<Item> GetChildren(JArray list)
        {

            List<Item> items = new List<Item>();
            if (list != null)
            {
                foreach (JObject data in list)
                {
                    WordpressItemList item = GetItem(data);
                    item.Parent = this;
                    items.Add(item);
                }
            }
            return items;
        }

        public virtual List<Item> GetAll(JArray list)
        {
            // A synthetic root with id "0" collects the terms that have no parent, since WordPress
            // gives top-level terms parent 0; Id itself must parse as an integer.
            WordpressCategories top = GetSame(Wordpress.TOP);

            AddHierarchy(top, list);

            WordpressItemList cat = GetHierachy(top, int.Parse(Id));

            if (RemoveEmpty)
            {
                RemoveEmptyChildren(cat);
            }

            // Everything arrived in this one response, so paging stops; SetToken is skipped under
            // LoadAll, so this value survives.
            Page = NOMORE;
            return cat.Children;
        }

        public virtual WordpressItemList GetItem(JObject row)
        {

            long count = JsonUtils.GetLong(row, "count");
            string id = JsonUtils.GetLong(row, Wordpress.ID) + "";
            // Example: a term with count 3 becomes a post list from GetDifferent, while a term
            // with count 0 becomes a further category node from GetSame, flagged Empty for
            // pruning.
            WordpressItemList item = (count > 0) ? GetDifferent(id) : GetSame(id);

            item.Empty = count <= 0;
            SetJSON(item, row);
            return item;
        }

        public virtual WordpressCategories GetSame(string id)
        {
            return new WordpressCategories(Site, id);
        }

        public virtual WordpressItemList GetDifferent(string id)
        {
            return new WordpressPosts(Site, id);
        }

        public virtual bool RemoveEmptyChildren(WordpressItemList top)
        {
            // A category node is empty when no child survives pruning, and a leaf list reports its
            // Empty flag. Example: a node holding a post list with count 5 and a subcategory whose
            // only child has count 0 loses the subcategory and returns false.
            if (top.SameChildren)
            {

                int i = 0;
                bool empty = true;
                while (i < top.Children.Count)
                {
                    var item = (WordpressItemList)top.Children[i];
                    if (RemoveEmptyChildren(item))
                    {
                        // The index stays put after a removal, because the next child shifts into
                        // slot i.
                        top.Children.Remove(item);
                    } else
                    {
                        empty = false;
                        i++;
                    }
                }
                return empty;
            }
            else
            {
                return top.Empty;
            }
        }

        // hierarchy

        public virtual WordpressItemList GetHierachy(Item item, int id)
        {

            // Direct children are checked before descending; null means the id is nowhere below
            // item.
            foreach (Item child in item.Children)
            {
                if (int.Parse(child.Id) == id)
                {
                    return (WordpressItemList)child;
                }
            }

            foreach (WordpressItemList child in item.Children)
            {

                WordpressItemList result = GetHierachy(child, id);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        public virtual void AddHierarchy(WordpressItemList parent, JArray items)
        {
            if (items.Count > 0)
            {
                long id = long.Parse(parent.Id);

                int i = 0;
                while (i < items.Count)
                {
                    // Placed rows are removed from the caller's array, so later recursive passes
                    // scan fewer rows, and i advances only when nothing shifted.
                    JObject data = (JObject)items[i];
                    long parentid = JsonUtils.GetLong(data, Wordpress.PARENT);
                    if (parentid == id)
                    {
                        WordpressItemList child = GetItem(data);

                        if (child is WordpressCategories)
                        {
                            // Nested categories get their children from this same response. They
                            // are marked loaded, switched to full-load mode and given Page NOMORE,
                            // so GetNextChildrenImplementation returns nothing for them.
                            WordpressCategories group = (WordpressCategories)child;
                            group.Page = NOMORE;
                            group.DataLoaded = true;
                            group.LoadAll = true;

                            group.Page = NOMORE;

                        }
                        parent.AddChild(child);
                        items.Remove(data);

                    }
                    else
                    {
                        i++;
                    }
                }
            }

            // Recursion runs only after this level's scan, on the rows that remain; rows whose
            // parent never appears in the tree stay unplaced.
            foreach (Item item in parent.Children)
            {
                if (item is WordpressItemList childitem)
                {
                    if (childitem.SameChildren)
                    {
                        AddHierarchy(childitem, items);
                    }
                }
            }
        }

        protected override void SetToken(List<Item> items)
        {
            // In full-load mode GetAll has already set Page to NOMORE, and counting pages here
            // would overwrite it.
            if (!LoadAll)
            {
                base.SetToken(items);
            }
        }

    }
}
