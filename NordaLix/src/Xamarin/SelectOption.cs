/*
 * A choice setting backed by Options, whose keys are the display texts and whose values are what
 * gets stored. The label starts from the stored setting passed through Options.ByValue. Tapping it
 * opens an action sheet of the keys, and a chosen key is shown in the label while its mapped value
 * is saved.
 */
using NordaLix.Utils;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class SelectOption : StringOption
    {
        public virtual Label Label { get; set; }
        public virtual Dictionary<string,string> Options { get; set; }

     
        public override void AddRow(StackLayout stack, UI.Theme.Design design)
        {
            string initial = Options.ByValue(Settings.Get(Id, Initial));
            Label = CreateLabel(initial, design);
            
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Tapped;
            Label.GestureRecognizers.Add(tapGestureRecognizer);

            stack.Children.Add(CreateRow(this, Label,design));
        }

       

        protected override void Completed(object sender, EventArgs e)
        {
            // Label.Text must be a key of Options; Tapped sets it only from those keys before
            // calling this.
            Settings.Set(Id, Options[Label.Text]);
        }

        protected virtual async void Tapped(object sender, EventArgs e)
        {
            string result = await Application.Current.MainPage.DisplayActionSheet(Name, "Cancel", null, Options.KeysToList().ToArray());

            // A null result or the cancel text leaves both the label and the setting unchanged.
            if (result != null && result != "Cancel")
            {
                Label.Text = result;
                Completed(Label, e);
            }
                
        }
    }
}
