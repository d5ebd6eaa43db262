/*
 * A framed multi-line editor. The Frame supplies the border and padding, a transparent Editor
 * fills it, and Editor returns that content cast back.
 */
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class TextArea : Frame
    {
        public Editor Editor
        {
            get { return (Editor)Content; }
        }

        public TextArea()
        {
            Content = new Editor
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
        }
    }
}
