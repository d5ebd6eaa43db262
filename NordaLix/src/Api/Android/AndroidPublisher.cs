/*
 * Represents an Android publisher whose children are its apps. Loading requests the publisher's
 * app list, optionally narrowed by a parent app, and each object in the response's results array
 * becomes an AndroidApp child.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NordaLix.UI;
using NordaLix.Utils;

namespace NordaLix.Api.Android
{
	/// <summary>
	/// Android publisher.
	/// </summary>
	public class AndroidPublisher : Item
	{
		public string ParentApp { get; set; }

		public AndroidPublisher (string id) : this (id, null) {}

		public AndroidPublisher (string id, string parentapp) : base (id, Android.ANDROID_PREFIX, Android.ANDROID_PUBLISHER) 
		{
			ParentApp = parentapp;
			// The id doubles as the title until something else sets it.
			Title = id;
		}

		public void SetJson(JArray json)
		{
			Raw = json;

			foreach ( JObject app in json )
			{
				AddChild (new AndroidApp (app));
			}
		}

		public async override Task<bool> LoadDataImplementation()
		{
			if ( ! DataLoaded )
			{
				// A blank ParentApp leaves out the parent parameter.
				string url = Android.Url + "&publisher=" + Uri.EscapeDataString (Id) + (StringUtils.Blank (ParentApp) ? "" : "&parent=" + ParentApp);  
				using HttpClient client = new HttpClient();
				string result = await client.GetStringAsync (url);

				JObject json = (JObject)JsonConvert.DeserializeObject (result);
				SetJson (JsonUtils.GetArray (json, "results"));
			}   

			return true;
		}
	}
}
