using System.Threading.Tasks;

namespace NordaLix.Api
{
	/// <summary>
	/// Turns an image address of a registered prefix (prefix://...) into a loadable URL.
	/// </summary>
	public abstract class ApiImageLoader
	{
		public abstract Task<string> LoadImage(string url);
	}
}
