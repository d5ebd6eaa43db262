/*
 * Base for text-valued options: the shown value starts from Initial, trimming is on by default,
 * and subclasses save in Completed.
 */
using System;
using Xamarin.Forms;

namespace NordaLix.Xamarin
{
    public abstract class StringOption : Option
    {
        public virtual bool Trim { get; set; } = true;
        public virtual string Initial { get; set; }
        public virtual string Placeholder { get; set; }

        protected abstract void Completed(object sender, EventArgs e);
    }
}
