/*
 * Base of the settings screen. Each option adds its own controls to a vertical stack through
 * AddRow, and GetView builds that stack from a list and wraps it in a padded ScrollView. CreateRow
 * pairs a title label with a control in a horizontal row. It stores the row, title and design on
 * the option so subclasses can use them after AddRow.
 */
using NordaLix.UI.Theme;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public abstract class Option
    {
        public View Row;
        public Design Design;

        public Label Title;
        
        public abstract void AddRow(StackLayout stack, Design design);

        public static View GetView(List<Option> options)
        {
            // Uses the global design from NordaLix.Design.
            return GetView(options, NordaLix.Design);
        }
        public static View GetView(List<Option> options, Design design)
        {
            StackLayout stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };


            // An exception in one AddRow is logged and ends the loop. Later options are left out,
            // while rows added before it stay on screen.
            try
            {
                foreach (Option option in options)
                {
                    option.AddRow(stack,design);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                Console.WriteLine(e.Message);
            }

            ScrollView scrollView = new ScrollView
            {
                Content = stack,
                Padding = new Thickness(10,10,10,10)
            };


            return scrollView;
        }

        /// <summary>
        /// Labels get 10 units of top and bottom margin and expand into leftover width, which
        /// pushes the control after them to the end of the row.
        /// </summary>
        public static Label CreateLabel(string text,Design design)
        {
            Label label = new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Font = design.BodyFont,
                TextColor = design.BodyColor,
                Margin = new Thickness(0, 10, 0, 10)
            };


            return label;
        }

        /// <summary>
        /// Sets Design, Title and Row as side effects and forces the control to align at the end.
        /// An option that calls it more than once keeps only the last row.
        /// </summary>
        public View CreateRow(Option option, View control,Design design)
        {
            Design = design;
            Title = CreateLabel(option.Name,design);
         
            control.HorizontalOptions = LayoutOptions.End;

            // stack around option
            Row = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = {Title, control}
            };

            return Row;
        }

        public virtual string Name { get; set; }
        public virtual string Id { get; set; }
    }
}
