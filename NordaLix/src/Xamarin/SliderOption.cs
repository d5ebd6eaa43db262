/*
 * A whole-number setting edited with a slider between Minimum and Maximum, shown as a labelled row
 * with the slider beneath it. The label follows the slider while it moves, but the value is stored
 * only when a drag completes, cast to a long.
 */
using NordaLix.Utils;
using System;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class SliderOption : Option
    {
       

        public virtual Slider Slider { get; set; }
        public virtual Label Label { get; set; }
        public virtual long Initial { get; set; }

        public virtual long Maximum { get; set; } = 10;
        public virtual long Minimum { get; set; } = 0;

        public override void AddRow(StackLayout stack, UI.Theme.Design design)
        {
            long initial = Settings.Get(Id, Initial);
            // Maximum is assigned before Minimum because the slider rejects a Minimum that is not
            // below its current Maximum, which defaults to 1. Value is then coerced into the
            // range.
            Slider = new Slider
            {
                Maximum = Maximum,
                Minimum = Minimum,
                Value = initial,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Label = CreateLabel(initial.ToString(),design);
            Label.HorizontalTextAlignment = TextAlignment.End;

            Slider.ValueChanged += ValueChanged;
            Slider.DragCompleted += DragCompleted;

            stack.Children.Add(CreateRow(this,Label,design));
            stack.Children.Add(Slider);
        }

        protected virtual void DragCompleted(object sender,EventArgs e)
        {
            Settings.Set(Id, (long) Slider.Value);
        }

        protected virtual void ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The cast truncates toward zero, so 3.9 shows as 3, matching what DragCompleted
            // stores.
            Label.Text = ((long)e.NewValue).ToString();
        }
    }
}
