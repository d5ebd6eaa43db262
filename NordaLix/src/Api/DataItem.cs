namespace NordaLix.Api
{
	/// <summary>
	/// Base of the items whose content is loaded from a source. An item that holds its source
	/// data (Raw) counts as loaded, as a post built from a list's JSON does.
	/// </summary>
	public class DataItem : Item
	{
		public DataItem() : base()
		{
		}

		public DataItem(string id, string prefix, string suffix) : base(id, prefix, suffix)
		{
		}

		public override bool DataLoaded
		{
			get { return dataloaded || Raw != null; }
			set { dataloaded = value; }
		}
	}
}
