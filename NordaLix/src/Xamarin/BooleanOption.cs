/*
 * An on/off setting row. Its Switch starts from the value stored under Id, falling back to
 * Initial, and every toggle writes straight back to settings.
 */
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class BooleanOption : Option
    {
        public virtual Switch Toggle { get; set; }
        public virtual bool Initial { get; set; }

        /// <summary>
        /// Each call builds a new Switch and replaces Toggle, so Toggled reads the latest one.
        /// </summary>
        public override void AddRow(StackLayout stack, UI.Theme.Design design)
        {
            Toggle = new Switch
            {
                IsToggled = Settings.Get(Id, Initial)
            };
            Toggle.Toggled += Toggled;
            
            stack.Children.Add(CreateRow(this,Toggle,design));
        }

        protected virtual void Toggled(object sender, ToggledEventArgs e)
        {
            Settings.Set(Id, Toggle.IsToggled);
        }

        
    }
}
