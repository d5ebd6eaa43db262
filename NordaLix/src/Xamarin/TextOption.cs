/*
 * A multi-line text setting: a name label above a bordered TextArea 200 units tall. The editor
 * starts from the stored value or Initial and saves when editing completes, trimmed first when
 * Trim is set.
 */
using NordaLix.Utils;
using System;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class TextOption : StringOption
    {
        public virtual TextArea TextArea { get; set; }

        public override void AddRow(StackLayout stack, UI.Theme.Design design)
        {
            stack.Children.Add(CreateLabel(Name,design));
            TextArea = new TextArea
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.Gray,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(5, 5, 5, 5),
                HasShadow = false,
                HeightRequest = 200
            };
            TextArea.Editor.Placeholder = Placeholder;
            TextArea.Editor.Text = Settings.Get(Id, Initial);
            TextArea.Editor.TextColor = design.BodyColor;
            TextArea.Editor.IsTextPredictionEnabled = false;
            TextArea.Editor.Completed += Completed;
            stack.Children.Add(TextArea);
           

        }

        protected override void Completed(object sender, EventArgs e)
        {
            // The null-conditional call keeps an empty editor from throwing when trimming; with
            // Trim off, a null text is stored as is.
            Settings.Set(Id, Trim ? TextArea.Editor.Text?.Trim() : TextArea.Editor.Text);
        }
    }
}
