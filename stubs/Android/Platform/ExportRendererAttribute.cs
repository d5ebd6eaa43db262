// Stand-in for Xamarin.Forms.Platform.Android: Xamarin.Forms.ExportRendererAttribute, found by Xamarin.Forms' own Registrar as a HandlerAttribute.
using System;

namespace Xamarin.Forms
{
	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute (Type handler, Type target) : base (handler, target)
		{
		}
	}
}
