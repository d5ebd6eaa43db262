using Xamarin.Forms;

namespace NordaLix.Utils
{
    /// <summary>
    /// Images embedded in the NordaLix assembly under the "NordaLix." resource prefix.
    /// </summary>
    public static class Resources
    {
        public static ImageSource GetPixel()
        {
            return GetImage("pixel.png");
        }

        public static ImageSource GetImage(string name)
        {
            return ImageSource.FromResource("NordaLix." + name, typeof(Resources).Assembly);
        }
    }
}
