/*
 * Shared contract for views that raise an event when scrolled near their end.
 */
using System;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    interface IAdvancedScroll
    {
        event EventHandler<ScrolledEventArgs> InfiniteScroll;
    }
}
