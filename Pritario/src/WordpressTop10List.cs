/*
 * Represents one top-10 post whose own list is the posts it names. The JSON constructor copies the
 * post's fields, then collects ids from its meta. SetQuery joins those ids into the INCLUDE query,
 * and GetList wraps each returned object as a WordpressPost whose Parent is this list.
 */
using NordaLix;
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.Utils;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Pritario
{
public class WordpressTop10List: WordpressItemList 
{
	public WordpressTop10List(Wordpress site, JObject data):base(site, null, "top10")
	{
		// The numeric id and author are turned into strings.
		Id = JsonUtils.GetLong(data, Wordpress.ID)+"";
		Owner = new OwnerItem(""+JsonUtils.GetLong(data, Wordpress.AUTHOR));
		Icon = GetImage ( data, Wordpress.MEDIUM_LARGE);
		Image = GetImage ( data, Wordpress.LARGE);
		Title = GetRendered (data, Wordpress.TITLE);
		Excerpt = GetRendered (data, Wordpress.EXCERPT);
		Body = GetRendered(data, Wordpress.CONTENT);
		Link = JsonUtils.GetString(data, Wordpress.LINK);
		Suffix = JsonUtils.GetString(data, Wordpress.TYPE);
		HashMap<string, object> meta = JsonUtils.ToDictionary(JsonUtils.GetObject(data, Wordpress.META));
		List<string> ids = new List<string>();
		// Reads keys top10_movie_1 through top10_movie_12 in order. Missing or null entries are
		// skipped, so gaps do not break the order.
		for(int index = 1; index <= 12; index ++)
		{
			string key = "top10_movie_"+index;
			if(meta.ContainsKey(key) && meta[key] != null)
			{
				ids.Add(meta[key].ToString());
			}
		}
		SetQuery(ids);
	}
	/// <summary>
	/// Builds a list straight from known ids without reading post data; only the INCLUDE query is
	/// set.
	/// </summary>
	public WordpressTop10List(Wordpress site, List<string> ids):base(site, null, "top10")
	{
		SetQuery(ids);
	}
	public virtual void SetQuery(List<string> ids)
	{
		string queryIds = "";
		// Ids of "0" and blank ids are dropped. For example, ["12","0","","7"] gives "12,7".
		foreach(string id in ids)
			if(id != "0" && !StringUtils.Blank(id))
			{
				queryIds += (StringUtils.Blank(queryIds) ? "" : ",")+id;
			}
		// If no id survives, INCLUDE is still added, with an empty value.
		Query.Add(Wordpress.INCLUDE, queryIds);
	}
	public override List<Item> GetList(JArray list)
	{
		List<Item> items = new List<Item>();
		if(list != null)
		{
			foreach(JToken jToken in list)
			{
				JObject jObject = (JObject) jToken;
				Item entry = new WordpressPost(Site, jObject){ Parent = this};
				items.Add(entry);
			}
		}
		return items;
	}
}
}
