/*
 * Component that builds an AdvancedLabel styled with the design's body color, font and line
 * height. Its link clicks are passed to NordaLix.Open, with the click parameter as text and this
 * component's Parent and Design.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class LabelComponent:Component
    {
        public Parent Parent
        {
            get;set;
        }

        public LabelComponent(Renderer renderer, Design design) : base(renderer, design)
        {
        }

        public override View CreateView()
        {
            var label = new AdvancedLabel()
            {
                TextColor = Design.BodyColor,
                Font = Design.BodyFont,
                LineHeight = Design.LineHeight,
            };
            label.LinkClicked += NordaLixEvent;

            return label;
        }

        void NordaLixEvent(object sender, ClickedEventArgs e)
        {
            // If no Parent has been assigned, link clicks do nothing.
            if(Parent != null)
            {
                NordaLix.Open(e.Parameter.ToString(), Parent, Design);
            }            
        }

    }
}
