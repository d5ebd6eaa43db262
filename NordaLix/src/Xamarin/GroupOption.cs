/*
 * A heading row that shows Name in the design's title font and color and stores no setting.
 */
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class GroupOption : Option
    {
        public override void AddRow(StackLayout stack, Design design)
        {
            var label = CreateLabel(Name, design);
            label.Font = design.TitleFont;
            label.TextColor = design.TitleColor;
            stack.Children.Add(label);
        }
    }
}
