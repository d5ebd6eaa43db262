/*
 * Paged list item: a full load resets paging and builds Children from page 1, and each
 * next-children call appends the following page until a page yields no children or a fetch fails.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NordaLix.Api
{
	public abstract partial class ListItem : DataItem
	{
		public virtual int Page{ get; set; } = 1;

		public virtual bool LastPage{ get; set; }

		public ListItem() : base()
		{
			Init();
		}

		public ListItem(string id, string prefix, string suffix) : base(id, prefix, suffix)
		{
			Init();
		}

		protected virtual void Init()
		{
			IsSingle = false;
		}

		public override async Task<List<Item>> GetNextChildrenImplementation(){
			if(!LastPage){
				try{
					// Page advances before the fetch, so after a load the first call asks for page
					// 2, and Page stays advanced if that fetch throws.
					object children = await GetPage(++Page);
					return AddChildren(children);
				}catch(Exception e){
					// A failure ends paging, so later calls return an empty list without fetching.
					LastPage = true;
					throw e;
				}
			}
			return new List<Item>();
		}

		public virtual List<Item> AddChildren(object items){
			List<Item> children = CreateChildren(items);
			Children.AddRange(children);
			LastPage = children.Count == 0;
			return children;
		}

		/// <summary>
		/// A full load resets LastPage and Page, and fetches page 1.
		/// </summary>
		public override async Task<bool> LoadDataImplementation(){
			LastPage = false;
			Page = 1;
			SetItems(await GetPage(1));
			return true;
		}

		public virtual async Task<object> GetPage(int page){
			return await GetItems(page);
		}

		public abstract Task<object> GetItems(int page);

		public virtual void SetItems(object items){
			Raw = items;
			Children = CreateChildren(items);
		}

		public abstract List<Item> CreateChildren(object items);
	}
}
