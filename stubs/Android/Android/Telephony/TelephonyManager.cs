// Stand-in for Mono.Android: Android.Telephony.TelephonyManager and PhoneType; the stand-in device is a phone with a GSM radio.
using Android.Content;

namespace Android.Telephony
{
	public enum PhoneType
	{
		None = 0,
		Gsm = 1
	}

	public class TelephonyManager
	{
		public static TelephonyManager FromContext (Context context)
		{
			return new TelephonyManager ();
		}

		public virtual PhoneType PhoneType
		{
			get { return PhoneType.Gsm; }
		}
	}
}
