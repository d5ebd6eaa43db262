/*
 * A switch row that also opens a sub-page. Tapping the row pushes a new page, built by GetView
 * from Children, onto Navigation, with the background taken from the Design saved when the row was
 * created. Nothing happens while Navigation is unset.
 */
using System;
using System.Collections.Generic;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class ParentBooleanOption : BooleanOption
    {
        public NavigationPage Navigation;
        public List<Option> Children = new List<Option>();

        public override void AddRow(StackLayout stack, UI.Theme.Design design)
        {
            // The base call runs CreateRow, which sets Row, so the tap recognizer can only be
            // attached after it.
            base.AddRow(stack, design);
         
            // handle labels pressed
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Tapped;
            Row.GestureRecognizers.Add(tapGestureRecognizer);
        }

       

        protected virtual async void Tapped(object sender, EventArgs e)
        {
            if (Navigation != null)
            {
                ContentPage contentPage = new ContentPage
                {
                    Title = Name,
                    Content = GetView(Children),
                    BackgroundColor = Design.NavBackgroundColor
                };

                Navigation.PushAsync(contentPage);
            }
        }
    }
}
