/*
 * Table-list page renderer chosen for WordPress reviews at the priority of 3 set in its
 * constructor; non-reviews get -1.
 */
using NordaLix.UI;
using NordaLix.Api;
using NordaLix.Api.Wordpress;

namespace Pritario
{
    public class ReviewPageRenderer : TableListRenderer
    {
        public ReviewPageRenderer() : base()
        {
            Priority = 3;
        }

        public override long CanRender(Item item, long index)
        {
            return (item is WordpressPost && Pritario.IsReview((WordpressPost)item)) ? Priority : -1;
        }
    }

}
