/*
 * View item that renders its Settings option list, which is empty at construction, as a single
 * view built with the supplied design.
 */
using System.Collections.Generic;
using NordaLix.UI;
using NordaLix.UI.Theme;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.Api
{
	public class SettingsItem : AbstractViewItem
	{
        public List<Option> Settings = new List<Option>();

        public SettingsItem() : base()
		{
			// Repeats the base constructor's IsSingle setting.
			IsSingle = false;
		}

		public override bool RenderView(){ return true; }

        public override View GetView(Parent parent, Page page, Design design, long index)
        {
            return Option.GetView(Settings, design);
        }
    }
}
