/*
 * Holds the string keys shared by the WPVS classes; GENRES, for instance, serves WPVSGroupList as
 * both its suffix and the wp/v2 route it requests. The class keeps no instance state.
 */
using NordaLix.Utils;
using Newtonsoft.Json.Linq;

namespace NordaLix.Api.Wordpress.WPVS
{
    public class WPVSMain
    {
        public const string VIDEOS = "wpvsvideos";
        public const string GENRES = "wpvsgenres";
        public const string VIDEOS_TYPE = "rvs_video";
        public const string VIDEOPARAM = "videos";
        public const string IMAGES = "images";
        public const string YOUTUBE = "youtube";
        public const string VIMEO = "vimeo";
        public const string ID = "id";
        public const string URL = "url";

        public WPVSMain()
        {
        }
    }
}
