/*
 * Models one Android app as a DataItem filled from an API JSON object. The object is either given
 * at construction or fetched by id on demand, and both paths end in SetJson, which copies the
 * name, description, publisher, icon and store link into the item.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using NordaLix.UI;
using NordaLix.Utils;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NordaLix.Xamarin;

namespace NordaLix.Api.Android
{
	/// <summary>
	/// Android app.
	/// </summary>
	public class AndroidApp : DataItem
	{
		public AndroidApp (JObject json)
		{
			Prefix = Android.ANDROID_PREFIX;
			Suffix = Android.ANDROID_APP;  
			SetJson (json);
		}

		/// <summary>
		/// Creates an empty item from an id alone. Its fields stay unset until
		/// LoadDataImplementation fetches them.
		/// </summary>
		public AndroidApp (string id) : base (id, Android.ANDROID_PREFIX, Android.ANDROID_APP)
		{

		}

		public void SetJson(JObject json)
		{
			Raw = json;  
			Id = JsonUtils.GetString (json, Android.ID);
			Title = JsonUtils.GetString (json, Android.APP_NAME);
			Body = JsonUtils.GetString (json, Android.DESCRIPTION);

			if ( ! StringUtils.Blank (Body) )
			{
				Body = HtmlUtils.RemoveBreaks (Body);
			}

			Owner = new OwnerItem (JsonUtils.GetString (json, Android.PUBLISHER_ID)){ Title = JsonUtils.GetString (json, Android.PUBLISHER_NAME), Link = JsonUtils.GetString (json, Android.PUBLISHER_LINK) }; 
			Icon = JsonUtils.GetString (json, Android.ICON_URL);

			Link = JsonUtils.GetString(json, Android.STORE_URL);   
		}

		public async override Task<bool> LoadDataImplementation()
		{
			// An already loaded item skips the request and still returns true. A failed request,
			// or a response that is not a JSON object, throws out of this method.
			if ( ! DataLoaded )
			{
				string url = Android.Url + "&app=" + Id;  
				using HttpClient client = new HttpClient();
				string result = await client.GetStringAsync (url);

				JObject json = (JObject)JsonConvert.DeserializeObject (result);
				SetJson (json);
			}   

			return true;
		}
	}
}
