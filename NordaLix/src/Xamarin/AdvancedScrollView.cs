/*
 * A ScrollView that raises InfiniteScroll whenever a scroll ends within InfiniteThreshold of the
 * bottom of its content.
 */
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public class AdvancedScrollView : ScrollView, IAdvancedScroll
    {
        public AdvancedScrollView()
        {
            Scrolled += AdvancedScrollView_Scrolled;
        }

        public virtual int InfiniteThreshold { get; set; } = 300;
        public event System.EventHandler<ScrolledEventArgs> InfiniteScroll;

        private void AdvancedScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView scrollView = (ScrollView) sender;
            // Example: with content 2000 tall, a view 800 tall and a threshold of 300, the event
            // fires whenever ScrollY exceeds 900, and it fires on every such scroll, not once.
            if (e.ScrollY > scrollView.ContentSize.Height - scrollView.Height - InfiniteThreshold)
            {
                InfiniteScroll?.Invoke(sender, e);
            }
        }

        
    }
}
