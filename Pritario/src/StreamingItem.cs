/*
 * A static, non-single item whose children are a fixed set of seven streaming services. Each child
 * is built by Pritario.Streaming from a display name, an image resource path and a numeric id, and
 * the children are added in the order written in the constructor.
 */
using NordaLix.UI;
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.Utils;
using Newtonsoft.Json.Linq;

namespace Pritario
{
public class StreamingItem:StaticItem
{
	public StreamingItem(): base()
	{
		IsSingle = false;
		AddChild(Pritario.Streaming("Disney+", "BelviLix.Images.rentals.disneysquare.png", 21015));
		AddChild(Pritario.Streaming("Netflix", "BelviLix.Images.rentals.netflixsquare.png", 957));
		AddChild(Pritario.Streaming("Prime", "BelviLix.Images.rentals.primesquare.png", 21017));
		AddChild(Pritario.Streaming("Hulu", "BelviLix.Images.rentals.hulusquare.png", 21039));
		AddChild(Pritario.Streaming("HBO Max", "BelviLix.Images.rentals.hbosquare.png", 21022));
		AddChild(Pritario.Streaming("Paramount+", "BelviLix.Images.rentals.paramountsquare.png", 21040));
		AddChild(Pritario.Streaming("Apple TV+", "BelviLix.Images.rentals.applesquare.png", 21016));
	}
}
}
