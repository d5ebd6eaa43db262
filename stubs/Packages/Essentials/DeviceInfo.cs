// Stand-in for Xamarin.Essentials: DeviceInfo.Idiom and DeviceIdiom; the idiom is the one the device gave Xamarin.Forms (Device.Idiom).
using Xamarin.Forms;

namespace Xamarin.Essentials
{
	public enum DeviceIdiom
	{
		Unknown,
		Phone,
		Tablet,
		Desktop,
		TV,
		Watch
	}

	public static class DeviceInfo
	{
		public static DeviceIdiom Idiom
		{
			get
			{
				switch (Device.Idiom)
				{
					case TargetIdiom.Phone: return DeviceIdiom.Phone;
					case TargetIdiom.Tablet: return DeviceIdiom.Tablet;
					case TargetIdiom.Desktop: return DeviceIdiom.Desktop;
					case TargetIdiom.TV: return DeviceIdiom.TV;
					case TargetIdiom.Watch: return DeviceIdiom.Watch;
					default: return DeviceIdiom.Unknown;
				}
			}
		}
	}
}
