/*
 * Wraps a caller-supplied list of options as a view item whose view is built from that list.
 */
using System.Collections.Generic;
using NordaLix.UI;
using NordaLix.UI.Theme;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.Api
{
    public class OptionsItem : ViewItem
    {
        public List<Option> Options;

        public OptionsItem(List<Option> options)
        {
            this.Options = options;
        }

        public override View GetView(Parent parent, Page page, Design design, long index)
        {
            // The design argument is not passed on to Option.GetView.
            return Option.GetView(this.Options);
        }
    }
}
