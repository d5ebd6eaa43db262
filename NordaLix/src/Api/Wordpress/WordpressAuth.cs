/*
 * Signs users in and out against the site's custom API and keeps the session in secure settings.
 * Login and Signup post credentials, treat a non-blank reply as the user's JSON, and store it
 * verbatim under WORDPRESS_USER through SaveLogin. IsLoggedIn rebuilds the user from that stored
 * text, and Authenticate sends its cookie back to check that the session is still accepted. Logout
 * only clears the stored JSON.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Plugin.InAppBilling;
using NordaLix.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using NordaLix.Xamarin;

namespace NordaLix.Api.Wordpress
{
    public class WordpressAuth : Authentication
	{
        public const string EMAIL = "email";
        public const string PASSWORD = "password";
        public const string LOGIN = "login";
        public const string AUTHENTICATE = "authenticate";
        public const string SIGNUP = "signup";
        public const string COOKIE = "cookie";
        public const string USER_EXISTS = "user_exists";
        public const string WORDPRESS_USER = "wordpress.user";
        public Wordpress Site { get; set; }

        public WordpressAuth(Wordpress site)
		{
			Site = site;
		}

		public override async Task<bool> UserExists(string username)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add(Wordpress.USER_LOGIN, username);

            try
            {
                // Any failure, a thrown server error included, reports the user as not existing;
                // only a reply body of exactly "true" counts as existing.
                string result = await Wordpress.Api(Site, USER_EXISTS, fields);
                return "true".Equals(result);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                return false;
            }
         }

       

        public override async Task<User> IsLoggedIn()
        {
            string user = await Settings.GetSecure(WORDPRESS_USER);
            return StringUtils.Blank(user) ? null : new WordpressUser((JObject)JsonConvert.DeserializeObject(user));
        }

        public override async Task<bool> Logout()
        {
            await Settings.RemoveSecure(WORDPRESS_USER);
            return true;
         }

        public override async Task<User> Login(string username, string password)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add(Wordpress.USER_LOGIN, username);
            fields.Add(Wordpress.USER_PASSWORD, password);

            // Errors thrown by Wordpress.Api are not caught here and reach the caller; only a
            // blank reply yields null.
            string user = await Wordpress.Api(Site, LOGIN, fields);

            if (StringUtils.Blank(user))
            {
                return null;
            }

            return await SaveLogin(user);
        }

        /// <summary>
        /// Stores the raw reply first, then parses it; IsLoggedIn later parses this same text, so
        /// it must be a JSON object with the keys WordpressUser reads.
        /// </summary>
        public static async Task<User> SaveLogin(string user)
        {
            await Settings.SetSecure(WORDPRESS_USER, user);
            return new WordpressUser((JObject)JsonConvert.DeserializeObject(user));
        }

        public override async Task<User> Signup(string username, string password, InAppBillingPurchase purchase)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Without a purchase the form carries only the platform and the credentials.
            if (purchase != null)
            {
                fields.Add("id", purchase.Id);
                fields.Add("token", purchase.PurchaseToken);
                fields.Add("product", purchase.ProductId);
            }
            fields.Add("platform", (PlatformUtilsInterface.IsiOS()) ? "ios" : "android");
            fields.Add(Wordpress.USER_LOGIN, username);
            fields.Add(Wordpress.USER_PASSWORD, password);

            string user = await Wordpress.Api(Site, SIGNUP, fields);

            if (StringUtils.Blank(user))
            {
                return null;
            }

            User wpuser = await SaveLogin(user);
            return wpuser;
        }

        public override async Task<User> Authenticate()
        {
            
            // Only a user already stored by SaveLogin can be authenticated; the cast holds because
            // IsLoggedIn returns a WordpressUser or null.
            WordpressUser user = (WordpressUser)await IsLoggedIn();

             if (user == null)
            {
                return null;
            }

            try
            {

                 Dictionary<string, string> fields = new Dictionary<string, string>();
                fields.Add(COOKIE, user.Token);

                string id = await Wordpress.Api(Site, AUTHENTICATE, fields);

                // A blank reply returns null but, unlike a thrown error, leaves the stored login
                // in place.
                if (StringUtils.Blank(id))
                {
                    return null;
                }

                return user;
            }
            catch (Exception e)
            {
                // A failed check clears the stored user, so later IsLoggedIn calls return null
                // until the next login.
                await Logout();
                System.Console.WriteLine(e.Message);
                return null;
            }

        }
	}
}
