/*
 * Builds a Facebook video embed URL by appending the encoded video address as the href parameter
 * of a fixed plugin URL.
 */
using NordaLix.UI;
using NordaLix.Utils;

namespace NordaLix.Api.Facebook
{
    public class Facebook
    {
        public const string EMBED_URL = "https://www.facebook.com/v2.10/plugins/video.php?allowfullscreen=true&mute=0&href=";

        public Facebook()
        {

        }

        public static string GetVideoEmbedUrl(string url)
        {
            return EMBED_URL + NetUtils.EncodeParam (url);
        }
    }
}
