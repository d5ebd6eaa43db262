/*
 * JSON model for a Vimeo project as returned by the projects endpoints, with a helper that
 * recovers the numeric project id from its uri.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using VimeoDotNet.Models;

namespace NordaLix.Api.Vimeo
{
    public class Project
    {
        /// <summary>
        /// Matches digits right after /projects/ at the end of the uri, with an optional trailing
        /// slash: "/users/7/projects/42/" gives 42, while a uri with anything after the id gives no
        /// match and so null.
        /// </summary>
        private static readonly Regex RegexProjectUri = new Regex(@"/projects/(?<projectId>\d+)/?$");
        
        [JsonProperty("uri")]
        public string Uri { get; set; }

        [JsonProperty("user")]
        public User User { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("created_time")]
        public string CreatedTime { get; set; }

        [JsonProperty("privacy")]
        public Privacy Privacy { get; set; }

        [JsonProperty("stats")]
        public AlbumStats Stats { get; set; }

        [JsonProperty("metadata")]
        public AlbumMetadata Metadata { get; set; }

        public long? GetProjectId()
        {
            if (string.IsNullOrEmpty(Uri))
            {
                return null;
            }

            var match = RegexProjectUri.Match(Uri);
            if (match.Success)
            {
                return long.Parse(match.Groups["projectId"].Value);
            }

            return null;
        }
    }
}
