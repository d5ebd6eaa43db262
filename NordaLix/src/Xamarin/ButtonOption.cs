/*
 * A settings entry shown as a full button instead of a labelled row. The button is created lazily
 * on first access, takes Name and the global design colors at that moment, and serves as View.
 * Assigning View has no effect.
 */
using Plugin.InAppBilling;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class ButtonOption : CustomOption
    {
        Button button;

        public virtual Button Button
        {
            get
            {
                if (button == null)
                {
                    button = new Button
                    {
                        Text = Name,
                        HeightRequest = 60,
                        TextColor = NordaLix.Design.ButtonTextColor,
                        BackgroundColor = NordaLix.Design.ButtonColor
                    };
                }
                return button;
            }
        }

        public override View View { get => Button; set
            {
            } }
    }
}
