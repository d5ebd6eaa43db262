/*
 * A single-line text setting. The Entry is filled from the stored value or Initial and styled with
 * the design's body font and color. It is saved only when the user completes input, and trimmed
 * first when Trim is set.
 */
using NordaLix.Utils;
using System;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class EntryOption : StringOption
    {
        public virtual Entry Entry { get; set; }
        public override void AddRow(StackLayout stack, UI.Theme.Design design)
        {
            Entry = new Entry {
                Text = Settings.Get(Id, Initial),
                FontFamily = design.BodyFont.FontFamily,
                FontSize = design.BodyFont.FontSize,
                TextColor = design.BodyColor,
                HorizontalTextAlignment = TextAlignment.End,
                IsTextPredictionEnabled = false
            };
            Entry.Completed += Completed;

            stack.Children.Add(CreateRow(this,Entry, design));
        }

        protected override void Completed(object sender, EventArgs e)
        {
            // Edits that are never completed are not saved, because only this handler writes the
            // setting.
            Settings.Set(Id, Trim ? Entry.Text.Trim() : Entry.Text);
        }
    }
}
