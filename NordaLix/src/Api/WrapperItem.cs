/*
 * Makes one Item stand in for another: property reads and writes, loads, searches and paging are
 * passed straight to ChildItem, so all item state lives on the wrapped object and the wrapper
 * itself holds only ChildItem and SetChildrenParents. After LoadData, ReLoadData, LoadOptional,
 * GetNextChildren and GetNextChildrenSync, ChildrenParents can point each child's Parent back at
 * the wrapper. That keeps navigation from a child returning to the wrapper instead of the wrapped
 * item. Two wrappers around the same ChildItem share every value, because neither keeps its own
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NordaLix.Utils;

namespace NordaLix.Api
{
	/// <summary>
	/// Forwards nearly every member to ChildItem, so ChildItem must be set before any property or
	/// load call is used, or each access throws.
	/// </summary>
	public class WrapperItem : Item
	{
		/// <summary>
		/// Assigning a different item here switches every forwarded member at once, since nothing
		/// is cached on the wrapper.
		/// </summary>
		public Item ChildItem{ get; set; }

		/// <summary>
		/// When true, children returned by loads and paging get this wrapper as their Parent
		/// instead of the wrapped item.
		/// </summary>
		public bool SetChildrenParents{ get; set; }

		/// <summary>
		/// ChildItem is still null once this constructor returns, so the caller has to assign it
		/// next.
		/// </summary>
		public WrapperItem() : base()
		{
		}

		public override string Prefix{
			get{ return ChildItem.Prefix; }
			set{ ChildItem.Prefix = value; }
		}

		public override string Suffix{
			get{ return ChildItem.Suffix; }
			set{ ChildItem.Suffix = value; }
		}

		public override string Id{
			get{ return ChildItem.Id; }
			set{ ChildItem.Id = value; }
		}

		public override string Title{
			get{ return ChildItem.Title; }
			set{ ChildItem.Title = value; }
		}

		public override string Body{
			get{ return ChildItem.Body; }
			set{ ChildItem.Body = value; }
		}

		public override string Link{
			get{ return ChildItem.Link; }
			set{ ChildItem.Link = value; }
		}

		public override string Icon{
			get{ return ChildItem.Icon; }
			set{ ChildItem.Icon = value; }
		}

		public override string Emoji{
			get{ return ChildItem.Emoji; }
			set{ ChildItem.Emoji = value; }
		}

		public override string Image{
			get{ return ChildItem.Image; }
			set{ ChildItem.Image = value; }
		}

		public override DateTime Created{
			get{ return ChildItem.Created; }
			set{ ChildItem.Created = value; }
		}

		public override DateTime Updated{
			get{ return ChildItem.Updated; }
			set{ ChildItem.Updated = value; }
		}

		public override Item Owner{
			get{ return ChildItem.Owner; }
			set{ ChildItem.Owner = value; }
		}

		public override object Raw{
			get{ return ChildItem.Raw; }
			set{ ChildItem.Raw = value; }
		}

		/// <summary>
		/// Callers get whatever object ChildItem.Meta returns, and writes through it act on the
		/// wrapped item's data.
		/// </summary>
		public override HashMap<string, object> Meta{
			get{ return ChildItem.Meta; }
			set{ ChildItem.Meta = value; }
		}

		/// <summary>
		/// Lookups follow the wrapped item's own GetMeta rules, including whatever it does for an
		/// absent key.
		/// </summary>
		public override object GetMeta(string key){
			return ChildItem.GetMeta(key);
		}

		public override List<String> Tags{
			get{ return ChildItem.Tags; }
			set{ ChildItem.Tags = value; }
		}

		public override List<String> Gallery{
			get{ return ChildItem.Gallery; }
			set{ ChildItem.Gallery = value; }
		}

		public override double Price{
			get{ return ChildItem.Price; }
			set{ ChildItem.Price = value; }
		}

		public override string Currency{
			get{ return ChildItem.Currency; }
			set{ ChildItem.Currency = value; }
		}

		public override string FormattedPrice{
			get{ return ChildItem.FormattedPrice; }
			set{ ChildItem.FormattedPrice = value; }
		}

		public override double Rating{
			get{ return ChildItem.Rating; }
			set{ ChildItem.Rating = value; }
		}

		public override double MaxRating{
			get{ return ChildItem.MaxRating; }
			set{ ChildItem.MaxRating = value; }
		}

		/// <summary>
		/// Read-only here, so DataLoaded can only be changed on the wrapped item itself.
		/// </summary>
		public override Boolean DataLoaded{
			get{ return ChildItem.DataLoaded; }
		}

		public override bool IsLoading{
			get{ return ChildItem.IsLoading; }
			set{ ChildItem.IsLoading = value; }
		}

		public override async Task<bool> LoadDataImplementation(){
			return await ChildItem.LoadDataImplementation();
		}

		/// <summary>
		/// Parents are reassigned after each reload because the child item may have replaced its
		/// Children list.
		/// </summary>
		public override async Task<Boolean> ReLoadData(){
			bool success = await ChildItem.ReLoadData();
			// Children reads ChildItem.Children, so the whole current list is reparented, not only
			// the entries the reload produced.
			ChildrenParents(Children);
			return success;
		}

		public override async Task<Boolean> LoadData(){
			bool success = await ChildItem.LoadData();
			// As with ReLoadData, every child now in the list is passed in, including ones that
			// were already present before the load.
			ChildrenParents(Children);
			return success;
		}

		/// <summary>
		/// Unlike LoadData, this does not reparent children, so children loaded through it keep the
		/// wrapped item as Parent.
		/// </summary>
		public override async Task<Boolean> MaybeLoadData(){
			return await ChildItem.MaybeLoadData();
		}

		public override async Task<Boolean> LoadOptional(){
			bool success = await ChildItem.LoadOptional();
			// Optional loads are reparented the same way as full loads.
			ChildrenParents(Children);
			return success;
		}

		/// <summary>
		/// Because Parent is forwarded, the wrapper's Parent and the wrapped item's Parent are one
		/// value, so a reparented child reaches the same grandparent either way.
		/// </summary>
		public override Item Parent{
			get{ return ChildItem.Parent; }
			set{ ChildItem.Parent = value; }
		}

		public override Item Linked{
			get{ return ChildItem.Linked; }
			set{ ChildItem.Linked = value; }
		}

		/// <summary>
		/// A list assigned here replaces the wrapped item's list and is not reparented.
		/// </summary>
		public override List<Item> Children{
			get{ return ChildItem.Children; }
			set{ ChildItem.Children = value; }
		}

		/// <summary>
		/// Items added directly keep whatever Parent they already have; only the load and paging
		/// calls reparent.
		/// </summary>
		public override void AddChild(Item item){
			ChildItem.AddChild(item);
		}

		public override void AddChildren(List<Item> items){
			ChildItem.AddChildren(items);
		}

		public override bool IsList{
			get{ return ChildItem.IsList; }
			set{ ChildItem.IsList = value; }
		}

		public override bool IsSingle{
			get{ return ChildItem.IsSingle; }
			set{ ChildItem.IsSingle = value; }
		}

		public override bool TextOnly{
            get{ return ChildItem.TextOnly; }
            set{ ChildItem.TextOnly = value; }
		}

		/// <summary>
		/// The implementation call is forwarded without reparenting; only GetNextChildren and
		/// GetNextChildrenSync apply ChildrenParents.
		/// </summary>
		public override async Task<List<Item>> GetNextChildrenImplementation(){
			return await ChildItem.GetNextChildrenImplementation();
		}

		public override List<Item> GetNextChildrenSync(){
			// Only the newly fetched page is reparented, since earlier pages were handled when
			// they were returned.
			List<Item> children = ChildItem.GetNextChildrenSync();
			ChildrenParents(children);
			return children;
		}

		public override async Task<List<Item>> GetNextChildren(){
			List<Item> children = await ChildItem.GetNextChildren();
			ChildrenParents(children);
			return children;
		}

		/// <summary>
		/// Does nothing for a null list or when SetChildrenParents is false.
		/// </summary>
		public virtual void ChildrenParents(List<Item> children){
			if(SetChildrenParents && children != null){
				foreach(var child in children){
					// If a child is itself a WrapperItem, this assignment lands on that child's
					// own ChildItem.
					child.Parent = this;
				}
			}
		}

		public override long HandleChildren{
			get{ return ChildItem.HandleChildren; }
			set{ ChildItem.HandleChildren = value; }
		}

		public override long HandleLinks{
			get{ return ChildItem.HandleLinks; }
			set{ ChildItem.HandleLinks = value; }
		}

		/// <summary>
		/// Clearing acts on the wrapped item, so any other holder of ChildItem sees the cleared
		/// state too.
		/// </summary>
		public override void Clear(){
			ChildItem.Clear();
		}

		public override Boolean IsSearch{
			get{ return ChildItem.IsSearch; }
			set{ ChildItem.IsSearch = value; }
		}

		public override String SearchTerm{
			get{ return ChildItem.SearchTerm; }
			set{ ChildItem.SearchTerm = value; }
		}

		/// <summary>
		/// Search results are not passed through ChildrenParents, so they keep the wrapped item as
		/// Parent.
		/// </summary>
		public override async Task<Boolean> Search(String searchterm){
			return await ChildItem.Search(searchterm);
		}

		/// <summary>
		/// Read-only here, so it reports the wrapped item's value and cannot be set through the
		/// wrapper.
		/// </summary>
		public override bool HasRaw{
			get{ return ChildItem.HasRaw; }
		}

		public override string FileUrl{
			get{ return ChildItem.FileUrl; }
			set{ ChildItem.FileUrl = value; }
		}

		public override string StreamUrl{
			get{ return ChildItem.StreamUrl; }
			set{ ChildItem.StreamUrl = value; }
		}

		public override string EmbedUrl{
			get{ return ChildItem.EmbedUrl; }
			set{ ChildItem.EmbedUrl = value; }
		}

		public override string Html{
			get{ return ChildItem.Html; }
			set{ ChildItem.Html = value; }
		}

		/// <summary>
		/// Returns ChildItem.EmbedUrl, not ChildItem.Embed.
		/// </summary>
		public override string Embed{
			get{ return ChildItem.EmbedUrl; }
		}
	}
}
