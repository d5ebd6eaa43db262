using System;
using System.Threading.Tasks;

namespace NordaLix.Api
{
    public class LogoutItem : Item
    {
        public LogoutItem() : base()
        {
        }

        /// <summary>
        /// Clicking logs the user out via NordaLix.Logout and returns its result.
        /// </summary>
        public override async Task<bool> Click(){
            return await NordaLix.Logout();
        }
    }
}
