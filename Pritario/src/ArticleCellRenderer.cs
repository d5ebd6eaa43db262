/*
 * Thumbnail cell renderer that claims WordPress posts that are not reviews, returning 3, and
 * declines everything else with -1.
 */
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.UI;

namespace Pritario
{
    public class ArticleCellRenderer : ThumbnailCellRenderer
    {

        public override long CanRender(Item item, long index)
        {
            return (item is WordpressPost && !Pritario.IsReview((WordpressPost)item)) ? 3 : -1;
        }

    }
}
