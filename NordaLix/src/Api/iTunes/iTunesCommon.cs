/*
 * Base for iTunes lookups, where Raw holds a response object whose results array is read through
 * GetArray and GetFirst. When FirstIsItem is set, SetJson copies the first result into this item's
 * own fields. It then wraps each remaining result as a one-element response and turns it into an
 * iTunesItem child. Subclasses supply the request address through GetUrl.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NordaLix.Utils;
using NordaLix.UI;

using Xamarin.Essentials;

namespace NordaLix.Api.iTunes
{
	public abstract class iTunesCommon : Item
	{
		public iTunesCommon (string id, string suffix) : base (id, "itunes", suffix)
		{

		}

		/// <summary>
		/// Once the flag is set, the item reports loaded. While the flag is clear, an item with a
		/// raw response that is not single also counts as loaded, but a single or raw-less item
		/// counts only if it already has a body.
		/// </summary>
		public override bool DataLoaded
		{
			get
			{
				if ( ! dataloaded )
				{
					if ( IsSingle || Raw == null )
					{
						return ! StringUtils.Blank (Body);
					}
				}

				return true;
			}
			set
			{
				dataloaded = value;
			}
		}

		public abstract string GetUrl();

		public virtual string Entity { get; set; }

		public virtual bool FirstIsItem { get; set; }

		/// <summary>
		/// Builds a response shaped like a lookup with one result, so a child can run the same
		/// SetJson path with FirstIsItem on.
		/// </summary>
		public JObject Wrap (JObject json)
		{
			JObject wrapper = new JObject ();
			wrapper.Add(iTunes.JSON_RESULTCOUNT, 1);
			JArray results = new JArray ();
			results.Add (json);
			wrapper.Add (iTunes.JSON_RESULTS, results);
			return wrapper;
		}

		public string GetKind()
		{
			return FirstIsItem ? JsonUtils.GetString(GetFirst (), iTunes.JSON_KIND) : "";
		}

		public string GetLink(JObject item, string param)
		{
			return GetLink (item, param, "");
		}

		/// <summary>
		/// The query string is stripped before the affiliate link is made, and a null result is
		/// passed through untouched.
		/// </summary>
		public string GetLink(JObject item, string param, string optional)
		{
			string link = JsonUtils.GetString (item, param, optional);

			if ( link != null )
			{
				link = iTunes.AffiliateLink (NetUtils.RemoveQuery(link));
			}

			return link;
		}

		public void SetPrice(JObject item)
		{
			Price = JsonUtils.GetDouble (item, iTunes.JSON_PRICE);
			FormattedPrice = JsonUtils.GetString (item, iTunes.JSON_FORMATTEDPRICE);
			// Currency falls back to USD when absent; it also keys the CURRENCIES symbol table
			// below.
			Currency = JsonUtils.GetString (item, iTunes.JSON_CURRENCY, "USD");

			// Without a formatted price, the alternative price fields are scanned: a zero Price
			// takes the next non-zero field's value, and a smaller non-zero value replaces a
			// non-zero one. An absent field reads as zero and is skipped.
			if ( StringUtils.Blank(FormattedPrice) )
			{
				foreach ( string price in iTunes.JSON_PRICES )
				{
					double amount = JsonUtils.GetDouble (item, price);

					// Example: Price 0 with alternative fields 3 then 2 ends at 2, because 3
					// replaces the zero and 2 is smaller.
					if ( amount != 0 && ( Price == 0 || amount < Price ) )
					{
						Price = amount;
					}
				}

				if ( Price != 0 )
				{
					// Amounts always get two decimals in the device culture: Price 2 gives the
					// currency symbol + "2.00", and 1.5 gives the symbol + "1.50".
					FormattedPrice = CurrencyUtils.CURRENCIES [Currency] + Price.ToString ("0.00");
				}
			}
		}

		public void SetJson(JObject json)
		{
			SetJson (json, Entity);
		}

		public void SetJson(JObject json, string entity)
		{
			Raw = json;

			if ( FirstIsItem )
			{
				JObject item = GetFirst();

				if ( item != null )
				{
					// An artist result fills only id, link, title and suffix; any other wrapper
					// type takes the full path below.
					string wrapper = JsonUtils.GetString (item, iTunes.JSON_WRAPPERTYPE);

					if ( wrapper == iTunes.VALUE_ARTIST )
					{
						Id = JsonUtils.GetString (item, iTunes.JSON_ARTISTID);
						Link = GetLink(item, iTunes.JSON_ARTISTLINKURL);
						Title = JsonUtils.GetString (item, iTunes.JSON_ARTISTNAME);
						Suffix = wrapper;
					}
					else
					{
						// Track fields take precedence, with the generic id, url and name fields
						// as fallbacks. A missing long description falls back to the tag-stripped
						// description.
						Id = JsonUtils.GetString (item, iTunes.JSON_TRACKID, JsonUtils.GetString (item, iTunes.JSON_ID));
						Link = GetLink(item, iTunes.JSON_TRACKVIEWURL, JsonUtils.GetString (item, iTunes.JSON_URL));
						Title = JsonUtils.GetString (item, iTunes.JSON_TRACKNAME, JsonUtils.GetString (item, iTunes.JSON_NAME));
						Body = JsonUtils.GetString (item, iTunes.JSON_LONGDESCRIPTION, HtmlUtils.RemoveTags (JsonUtils.GetString (item, iTunes.JSON_DESCRIPTION, "")));
						Excerpt = JsonUtils.GetString (item, iTunes.JSON_SHORTDESCRIPTION, Body);

						string owner_id = JsonUtils.GetString (item, iTunes.JSON_ARTISTID);
						string owner_name = JsonUtils.GetString (item, iTunes.JSON_ARTISTNAME);
						string kind = JsonUtils.GetString(item, iTunes.JSON_KIND, "");
						string key = wrapper + kind;

						// The owner becomes a lookup item only when there is an artist id, a kind,
						// and a WRAPPERS entry for wrapper plus kind. Otherwise it is a plain
						// owner named after the artist.
						if ( !StringUtils.Blank(owner_id) 
							&& !StringUtils.Blank(kind)       
							&& iTunes.WRAPPERS.ContainsKey(key) ) 
						{
							Owner = new iTunesLookup (owner_id, "id", iTunes.WRAPPERS[key]) { Title = owner_name };
						} 
						else
						{
							Owner = new OwnerItem (owner_name){ Title = owner_name };
						}

						string released = JsonUtils.GetString(item, iTunes.JSON_RELEASEDATE);

						if ( ! StringUtils.Blank (released) )
						{
							Created = DateUtils.Parse8601(released);
						}

						string updated = JsonUtils.GetString(item, iTunes.JSON_CURRENTVERSIONRELEASEDATE);

						if ( ! StringUtils.Blank (updated) )
						{
							Updated = DateUtils.Parse8601(updated);
						}

						SetPrice (item);

						Rating = JsonUtils.GetDouble (item, iTunes.JSON_AVERGAGEUSERRATING);
						Icon = JsonUtils.GetString(item, iTunes.JSON_ARTWORKURL512, JsonUtils.GetString(item, iTunes.JSON_ARTWORKURL100));
						Image = JsonUtils.GetString(item, iTunes.JSON_ARTWORKURL512);

						// Suffix comes from kind when no wrapper is given, from the collection
						// type for collections, and otherwise from the wrapper itself.
						if ( StringUtils.Blank(wrapper) )
						{
							Suffix = JsonUtils.GetString (item, iTunes.JSON_KIND);
						}
						else if ( iTunes.VALUE_COLLECTION == wrapper )
						{
							Suffix = JsonUtils.GetString (item, iTunes.JSON_COLLECTIONTYPE);
						}
						else
						{
							Suffix = wrapper;
						}

						JArray screenshots = JsonUtils.GetArray (item, iTunes.JSON_SCREENSHOTURLS);

						// Mac or iPad entities, and desktop or tablet devices, prefer iPad
						// screenshots when that array is non-empty.
						if ( entity == "macSoftware" ||
							  entity == "iPadSoftware" || 
						      DeviceInfo.Idiom == DeviceIdiom.Desktop ||
							  DeviceInfo.Idiom == DeviceIdiom.Tablet )
						{
							JArray ipadscreenshots = JsonUtils.GetArray (item, iTunes.JSON_IPADSCREENSHOTURLS);

							if ( ipadscreenshots != null && ipadscreenshots.Count > 0 )
							{
								screenshots = ipadscreenshots;
							}
						}

						if ( screenshots != null )
						{
							foreach ( string screenshot in screenshots )
							{
								Gallery.Add (screenshot);
							}
						}
					}
				}
			}

			// With FirstIsItem the first result has already become this item, so only later
			// results become children; without it, every result does.
			JArray results = GetArray ();
			bool first = true;

			foreach ( JObject result in results )
			{
				if ( ! FirstIsItem || ! first ) 
				{
					iTunesItem child = new iTunesItem () {
						FirstIsItem = true,
						IsSingle = true,
						Parent = this,
						Entity = Entity
					};
					child.SetJson (Wrap (result));  
					AddChild (child);
				}

				first = false;
			}
		}

		public JObject GetJson()
		{
			return (JObject) Raw;
		}

		public JArray GetArray()
		{
			JObject item = GetJson ();
			// A null Raw or a missing results key both give null.
			return item == null ? null : (JArray)item.GetValue (iTunes.JSON_RESULTS);
		}

		public JObject GetFirst()
		{
			JArray array = GetArray ();
			return array == null || array.Count == 0 ? null : (JObject) array.First;
		}

		public override object GetMeta(string key)
		{
			// Meta values come from the first result; without a raw response there is nothing to
			// read.
			if ( Raw != null )
			{
				JObject first = GetFirst ();
				return JsonUtils.GetValue (first, key);
			}

			return null;
		}
	}
}
