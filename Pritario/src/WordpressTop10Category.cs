/*
 * Lists top-10 posts from a WordPress site. The post type is set to Pritario.TOP10, and GetList
 * turns each JSON object into a WordpressTop10List child whose Parent is this category; a null
 * array gives an empty list.
 */
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Pritario
{
public class WordpressTop10Category: WordpressItemList 
{
	public WordpressTop10Category(Wordpress site, string id):base(site, id, "top10")
	{
		PostType = Pritario.TOP10;
	}
	public override List<Item> GetList(JArray list)
	{
		List<Item> items = new List<Item>();
		if(list != null)
		{
			foreach(JToken jToken in list)
			{
				JObject jObject = (JObject) jToken;
				Item entry = new WordpressTop10List(Site, jObject){ Parent = this};
				items.Add(entry);
			}
		}
		return items;
	}
}
}
