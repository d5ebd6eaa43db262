/*
 * Header item with fixed content: loading does no work, its data always reports as loaded, Clear
 * does nothing, and the header view is whatever was stored in headerview.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NordaLix.Api
{
	public class StaticHeaderItem : HeaderItem
	{
		public StaticHeaderItem() : base()
		{
			Init();
		}

		public StaticHeaderItem(string id, string prefix, string suffix) : base(id, prefix, suffix)
		{
			Init();
		}

		public void Init(){
			// Timestamps are pinned to zero ticks, the minimum DateTime.
			Created = new DateTime(0);
			Updated = Created;
		}

		public override async Task<bool> LoadDataImplementation(){
			return true;
		}

		public override bool DataLoaded
		{
			get{ return true; }
			set{ dataloaded = true; }
		}

		public override void Clear(){}

		public View headerview{ get; set; }

		public override View GetHeaderView()
		{
			return headerview;
		}
	}
}
