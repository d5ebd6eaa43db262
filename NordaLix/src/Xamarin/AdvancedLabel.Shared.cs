/*
 * Renders text containing anchor tags as a Xamarin.Forms formatted string in which each link is a
 * coloured, tappable span. Setting HtmlText, LinkColor or Decorations rebuilds FormattedText
 * through ConvertString. ConvertString first runs RegexUtils.Autohyperlink over the text.
 * ProcessString then splits the result into plain and link sections, and CreateSpan turns each
 * section into a Span. Taps on an instance's links raise its LinkClicked event. The static
 * overloads that take no command use a shared command that opens the URL with Device.OpenUri.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using NordaLix.Utils;
using Xamarin.Forms;
using NordaLix.Xamarin;
using System.Text.RegularExpressions;

namespace NordaLix.Xamarin {
    public class AdvancedLabel : Label {
        public static Color LINK_COLOR = NordaLix.Design.LinkColor;

        public event EventHandler<ClickedEventArgs> LinkClicked;
        private Color linkcolor = LINK_COLOR;
        public Color LinkColor {
            get { return linkcolor; }
            set { linkcolor = value; UpdateFormattedText(); OnPropertyChanged("LinkColor"); }
        }

        TextDecorations decorations;
        public TextDecorations Decorations {
            get { return decorations; }
            set { decorations = value; UpdateFormattedText(); OnPropertyChanged("Decorations"); }
        }

        static ICommand OpenCommand = new Command<string>((string url) => {
            Device.OpenUri(new Uri(url));
        });

        private string htmltext;
        public string HtmlText {
            get { return htmltext; }
            set { htmltext = value; UpdateFormattedText(); OnPropertyChanged("HtmlText"); }
        }

        private void UpdateFormattedText() {
            // A null HtmlText clears FormattedText. Otherwise the spans are rebuilt with the
            // current colour, the current decorations and this label's own click command.
            FormattedText = htmltext == null ? null : ConvertString(htmltext, LinkColor, Decorations, ClickCommand);
        }

        private ICommand ClickCommand;

        public AdvancedLabel() {
            // Each label gets its own command, so a tap raises this instance's LinkClicked with
            // the link address taken from the span's CommandParameter.
            ClickCommand = new Command<string>((url) => {
                LinkClicked?.Invoke(this, new ClickedEventArgs(0, url));
            });
        }

        public static FormattedString ConvertString(string value) {
            return ConvertString(value, LINK_COLOR, TextDecorations.None, OpenCommand);
        }

        public static FormattedString ConvertString(string value, Color color, TextDecorations decorations, ICommand command) {
            return ConvertHtml(RegexUtils.Autohyperlink(value), color, decorations, command);
        }

        public static FormattedString ConvertHtml(string value) {
            return ConvertHtml(value, LINK_COLOR, TextDecorations.None, OpenCommand);
        }

        public static FormattedString ConvertHtml(string value, Color color, TextDecorations decoration, ICommand command) {
            var ret = new FormattedString();
            foreach (var section in ProcessString(value))
                ret.Spans.Add(CreateSpan(section, color, decoration, command));
            return ret;
        }

        public static Span CreateSpan(StringSection section) {
            return CreateSpan(section, LINK_COLOR, TextDecorations.None, OpenCommand);
        }

        public static Span CreateSpan(StringSection section, Color color, TextDecorations decoration, ICommand command) {
            var label = new Span { Text = section.Text };
            // Sections with a null or empty Link stay plain: they get no tap recognizer and keep
            // the default colour and decorations.
            if (!string.IsNullOrEmpty(section.Link))
            {
                label.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = command,
                    CommandParameter = section.Link
                });
                label.TextDecorations = decoration;
                label.TextColor = color;
            }
            return label;
        }

        public static IList<StringSection> ProcessString(string rawText) {
            // Non-greedy with Singleline, so an anchor that spans line breaks still matches, and
            // each match runs from "<a" only to the nearest following "</a>".
            MatchCollection matches = Regex.Matches(rawText, @"(<a.*?>.*?</a>)", RegexOptions.Singleline);
            var sections = new List<StringSection>();
            var previousEnd = 0;
            foreach (Match match in matches)
            {
                // Adds the text between the previous anchor and this one, which is empty when two
                // anchors touch; empty sections still become spans.
                sections.Add(new StringSection { Text = rawText.Substring(previousEnd, match.Index - previousEnd) });
                previousEnd = match.Index + match.Length;
                StringSection item = new StringSection
                {
                    Link = Regex.Match(match.Value, @"(?<=href\=\"")[\S]+(?=\"")").Value,
                    Text = Regex.Replace(match.Value, @"<.*?>", string.Empty)
                };
                sections.Add(item);
            }
            // The trailing text is always added, so n anchors give 2n+1 sections. Input with no
            // anchors gives one section holding the whole string.
            sections.Add(new StringSection { Text = rawText.Substring(previousEnd) });
            return sections;
        }

        public class StringSection
        {
            public string Text { get; set; }
            public string Link { get; set; }
        }
    }
}
