/*
 * Base for options that supply their own View, which AddRow adds unchanged, with no title row and
 * without using the design.
 */
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public abstract class CustomOption : Option
    {
        public override void AddRow(StackLayout stack, Design design)
        {
            stack.Children.Add(View);
        }

        public virtual View View { get; set; }
    }
}
