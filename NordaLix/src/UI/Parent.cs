/*
 * Base class for page hosts. Each Open overload fills in a default design and renderer. The item
 * then gets to handle its own click before the subclass's OpenImplementation runs.
 */
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public abstract class Parent
    {
        public abstract bool FirstOpen();
        public abstract INavigation Navigation { get; }

        public long HandleLinks { get; set; }
        public virtual Page Page { get; }

        public async Task<bool> Open(Item item)
        {
            return await Open(item, NordaLix.Design);
        }

        public async Task<bool> Open(Item item, Design design)
        {
            return await Open(item, design, null);
        }

        public async Task<bool> Open(Item item, Design design, Renderer renderer)
        {
            var handled = await item.Click();
            // A handled click returns false without calling OpenImplementation.
            if (!handled) return await OpenImplementation(item, design, renderer);
            return false;
        }

        /// <summary>
        /// These defaults report false for hosts that neither open nor refresh items.
        /// </summary>
        public virtual async Task<bool> OpenImplementation(Item item, Design design, Renderer renderer)
        {
            return false;
        }

        public virtual async Task<bool> Refresh(Item item, Design design)
        {
            return await Refresh(item, design, null);
        }

        public virtual async Task<bool> Refresh(Item item, Design design, Renderer renderer)
        {
            return false;
        }
    }
}
