/*
 * Builds a User from the JSON stored by WordpressAuth. It takes the id and the display name, uses
 * the login name as both Email and Username, and keeps the session cookie as Token, which
 * Authenticate sends back.
 */
using NordaLix.Utils;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace NordaLix.Api.Wordpress
{
    public class WordpressUser : User
    {
        public WordpressUser(string id) : base(id, Wordpress.WORDPRESS, null)
        {
        }

        public WordpressUser(JObject json) : base(null, Wordpress.WORDPRESS, json)
        {
            Id = JsonUtils.GetString(json, Wordpress.ID);
            Title = JsonUtils.GetString(json, Wordpress.DISPLAY_NAME);
            Email = JsonUtils.GetString(json, Wordpress.USER_LOGIN);
            Username = JsonUtils.GetString(json, Wordpress.USER_LOGIN);
            Token = JsonUtils.GetString(json, Wordpress.COOKIE);
        }
    }
}
