/*
 * Base for items that build their own Xamarin.Forms view; GetView is required, while RenderView
 * and RenderCellView default to false and GetCellView to null until a subclass overrides them.
 */
using NordaLix.UI;
using Xamarin.Forms;
using NordaLix.UI.Theme;

namespace NordaLix.Api
{
    public abstract class AbstractViewItem : StaticItem
    {
        public AbstractViewItem() : base()
        {
            IsSingle = false;
        }

        public virtual bool RenderView(){
            return false;
        }

        public virtual bool RenderCellView(){
            return false;
        }

        public abstract View GetView(Parent parent, Page page, Design design, long index);

        public virtual View GetCellView(Parent parent, Page page, Design design, long index){
            return null;
        }
    }
}
