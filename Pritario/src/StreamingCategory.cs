/*
 * WordpressPosts subtype whose distinct type lets Pritario register its own cell renderer.
 */
using NordaLix.Api.Wordpress;

namespace Pritario
{

    public class StreamingCategory : WordpressPosts
    {
        public StreamingCategory(Wordpress site, string id) : base(site, id)
        {
        }
    }

}
