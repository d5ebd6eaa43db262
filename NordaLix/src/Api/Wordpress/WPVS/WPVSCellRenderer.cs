/*
 * Marks WPVSVideo items as renderable by this thumbnail renderer. CanRender answers with its
 * Priority of 10 for those items and 0 for any other item.
 */
using Newtonsoft.Json.Linq;
using NordaLix.UI;
using NordaLix.Utils;
using Android.Content;
using Android.Views;
using Android.Widget;
using NordaLix.Api.Wordpress;

namespace NordaLix.Api.Wordpress.WPVS
{
    public class WPVSCellRenderer : ThumbnailCellRenderer
    {
        public string ParentId;

        public WPVSCellRenderer() : base()
        {
            Priority = 10;
        }

        public override long CanRender(Item item, long index)
        {
            if (item is WPVSVideo)
            {
                return Priority;
            }
            return 0;
        }


    }
}
