/*
 * Web-view page renderer for WordPress posts that have a link and are not reviews; every other
 * item gets -1.
 */
using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.UI;
using NordaLix.Utils;

namespace Pritario
{
    public class PritarioRenderer : WebViewRenderer
    {
        public override long CanRender(Item item, long index)
        {
            if (item is WordpressPost && !StringUtils.Blank(item.Link))
            {
                return !Pritario.IsReview((WordpressPost)item) ? 3 : -1;
            }
            return -1;
        }
    }

}
