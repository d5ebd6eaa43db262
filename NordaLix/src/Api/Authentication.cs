/*
 * Abstract contract for account handling: subclasses supply async user-existence checks, login,
 * logout, session checks and signup, and the current user is held in User.
 */
using System;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using NordaLix;

namespace NordaLix.Api
{
    public abstract class Authentication
    {
        public User User{get; set;}

        public abstract Task<bool> UserExists(string username);

        public abstract Task<User> Login(string username, string password);

        public abstract Task<bool> Logout();

        /// <summary>
        /// Forwards with a null purchase, so subclasses implement only the three-argument overload.
        /// </summary>
        public virtual async Task<User> Signup(string username, string password){
            return await Signup(username, password, null);
        }

        public abstract Task<User> Signup(string username, string password, InAppBillingPurchase purchase);

        public abstract Task<User> IsLoggedIn();

        public abstract Task<User> Authenticate();
    }
}
