using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using NordaLix.Utils;
using VimeoDotNet;
using VimeoDotNet.Exceptions;
using VimeoDotNet.Models;
using VimeoDotNet.Net;
using VimeoDotNet.Parameters;
using Album = VimeoDotNet.Models.Album;
using Video = VimeoDotNet.Models.Video;

namespace NordaLix.Api.Vimeo
{
    public static class Vimeo
    {
        /// <summary>
        /// Shared by every list and loader below; null until one of the public Init overloads runs.
        /// </summary>
        public static VimeoClient Client;

        public const string URL = "https://vimeo.com";
        public const string API = "https://api.vimeo.com";
        public const string CDN = "https://i.vimeocdn.com";
        public const string EMBED = "https://player.vimeo.com/video/";

        public const string ME = "me";
        public const string VIMEO = "vimeo";
        public const string VIDEO = "video";
        public const string PROJECT = "project";
        public const string PROJECTS = "projects";
        public const string ALBUM = "album";
        public const string ALBUMS = "albums";
        public const string SEARCH = "search";

        public static string ClientId { get; set; }
        public static string Secret { get; set; }
        public static string AccessToken { get; set; }

        public const string PAD = "?r=pad";
        /// <summary>
        /// When true, GetPhotoUrl strips PAD from each picture link.
        /// </summary>
        public static bool RemovePadding { get; set; } = true;
        public const int MAXRESULTS = 50;
        /// <summary>
        /// Page size sent with every list request; MAXRESULTS is only its default.
        /// </summary>
        public static int PerPage { get; set; } = MAXRESULTS;

        public const string USER_PROJECTS = "/users/{userId}/projects";
        public const string USER_PROJECTS_VIDEOS = "/users/{userId}/projects/{projectId}/videos";
        public const string PHOTO640 = "640x360";
        public const string ASC = "asc";
        public const string DESC = "desc";
        public const string MANUAL = "manual";
        public const string DATE = "date";

        private static bool rawvideo = false;
        /// <summary>
        /// Reads true if either the app option or the local flag is set; the setter only changes
        /// the local flag, so setting false cannot hide raw files while Options.RawVideo is true.
        /// VimeoVideo.FileUrl and StreamUrl return null unless this reads true.
        /// </summary>
        public static bool RawVideo
        {
            get => Options.RawVideo || rawvideo;
            set => rawvideo = value;
        }

        /// <summary>
        /// Builds the raw requests for the project endpoints, which GenerateProjectRequest sends
        /// with AccessToken.
        /// </summary>
        private static ApiRequestFactory _apiRequestFactory = new ApiRequestFactory();

        public static void Init(string accesstoken)
        {
            AccessToken = accesstoken;
            Client = new VimeoClient(accesstoken);
            Init();
        }

        public static void Init(string clientid, string secret)
        {
            ClientId = clientid;
            Secret = secret;
            Client = new VimeoClient(ClientId, Secret);
            Init();
        }

        private static void Init()
        {
        }

        /// <summary>
        /// A 404 is turned into an empty page with Page and Total 0 instead of an error. Any other
        /// failure, including one while building the request, is rethrown as a VimeoApiException,
        /// while one that already is a VimeoApiException passes through unchanged.
        /// </summary>
        public static async Task<Paginated<Project>> GetProjectsAsync(UserId userId, int? page, int? perPage,
            string query = null,
            string[] fields = null)
        {
            try
            {
                var apiRequest = GenerateProjectRequest(userId, page: page, perPage: perPage, query: query, fields: fields);

                var response =
                    await apiRequest.ExecuteRequestAsync<Paginated<Project>>().ConfigureAwait(false);
                if (response.StatusCode == 404)
                {
                    return new Paginated<Project>()
                    {
                        Data = new List<Project>(),
                        Page = 0,
                        Total = 0
                    };
                }

                return response.Content;
            }
            catch (Exception ex)
            {
                if (ex is VimeoApiException)
                {
                    throw;
                }

                throw new VimeoApiException("Error retrieving user projects.", ex);
            }
        }

        /// <summary>
        /// Same 404 and exception handling as GetProjectsAsync, but for the videos of one project.
        /// </summary>
        public static async Task<Paginated<Video>> GetProjectVideosAsync(UserId userId, long projectId, int? page,
            int? perPage, string query = null,
            string[] fields = null)
        {
            try
            {
                var apiRequest = GenerateProjectRequest(userId, projectId, page, perPage, query, fields);

                var response =
                    await apiRequest.ExecuteRequestAsync<Paginated<Video>>().ConfigureAwait(false);
                if (response.StatusCode == 404)
                {
                    return new Paginated<Video>()
                    {
                        Data = new List<Video>(),
                        Page = 0,
                        Total = 0
                    };
                }

                return response.Content;
            }
            catch (Exception ex)
            {
                if (ex is VimeoApiException)
                {
                    throw;
                }

                throw new VimeoApiException("Error retrieving project videos.", ex);
            }
        }

        public static IApiRequest GenerateProjectRequest(UserId userId = null, long? projectId = null, int? page = null,
            int? perPage = null, string query = null,
            string[] fields = null)
        {
            var apiRequest = _apiRequestFactory.GetApiRequest(AccessToken);

            string endpoint;
            // For the current user the path comes from GetCurrentUserEndpoint, so no userId
            // segment is added below; a projectId picks the videos endpoint over the project list.
            if (userId == UserId.Me)
            {
                endpoint = projectId.HasValue ? GetCurrentUserEndpoint(USER_PROJECTS_VIDEOS) : GetCurrentUserEndpoint(USER_PROJECTS);
            }
            else
            {
                endpoint = projectId.HasValue ? USER_PROJECTS_VIDEOS : USER_PROJECTS;
            }
            apiRequest.Method = HttpMethod.Get;
            apiRequest.Path = endpoint;

            // Other users fill the {userId} placeholder; for Me it no longer exists in the path.
            if (userId != null && userId != UserId.Me)
            {
                apiRequest.UrlSegments.Add("userId", userId.ToString());
            }

            if (projectId != null)
            {
                apiRequest.UrlSegments.Add("projectId", projectId.ToString());
            }

            if (fields != null)
            {
                foreach (var field in fields)
                {
                    apiRequest.Fields.Add(field);
                }
            }

            // Each query parameter is only sent when given, leaving the API defaults for an
            // omitted page or page size.
            if (page.HasValue)
            {
                apiRequest.Query.Add("page", page.ToString());
            }

            if (perPage.HasValue)
            {
                apiRequest.Query.Add("per_page", perPage.ToString());
            }

            if (!string.IsNullOrEmpty(query))
            {
                apiRequest.Query.Add("query", query);
            }

            return apiRequest;
        }

        public static string GetCurrentUserEndpoint(string endpoint)
        {
            // The pattern has no leading slash, so the path's first slash is kept:
            // "/users/{userId}/projects/{projectId}/videos" becomes
            // "/me/projects/{projectId}/videos".
            return endpoint.Replace("users/{userId}", ME);
        }

        /// <summary>
        /// Uses 640 as the width limit, the size the list classes take for icons.
        /// </summary>
        public static string GetPhotoUrl(Pictures pictures)
        {
            return GetPhotoUrl(pictures, 640);
        }

        /// <summary>
        /// Picks the link of the widest size narrower than max, scanning Sizes in order; this
        /// assumes the sizes run from smallest to largest. When no size is narrower than max the
        /// first size is used, and an empty size list gives an empty string.
        /// </summary>
        public static string GetPhotoUrl(Pictures pictures, long max)
        {
            var last = "";
            if (pictures != null)
            {
                Size picked = null;
                foreach (var size in pictures.Sizes)
                {
                    if (size.Width < max || picked == null)
                    {
                        picked = size;
                    }
                    else
                    {
                        // The first size is always taken above, so picked is set here.
                        last = picked.Link;
                    }
                }

                // The final value is the last size narrower than max, or the first size if none is;
                // null pictures or no sizes give an empty string.
                last = picked?.Link ?? "";
            }

            // Runs even when pictures is null, where it leaves the empty result unchanged.
            if (RemovePadding)
            {
                last = last.Replace(PAD, "");
            }

            return last;
        }

        /// <summary>
        /// Takes the uri's last path segment as the numeric video id, e.g. "/videos/123" gives CDN
        /// + "/video/123_640x360.jpg"; a non-numeric segment makes long.Parse throw.
        /// </summary>
        public static string GetVideoPhotoUrl(string uri)
        {
            var pthParts = uri.Split(Convert.ToChar("/"));
            return GetVideoPhotoUrl(long.Parse(pthParts[pthParts.Length - 1]));
        }

        public static string GetVideoPhotoUrl(long id)
        {
            return GetVideoPhotoUrl(id.ToString(), PHOTO640);
        }

        /// <summary>
        /// Builds the thumbnail address directly from id and size without asking the API.
        /// </summary>
        public static string GetVideoPhotoUrl(string id, string size)
        {
            return CDN + "/video/" + id + "_" + size + ".jpg";
        }
    }

    /// <summary>
    /// Lists a user's albums, each as a VimeoAlbumVideos child, skipping album ids in Exclude.
    /// </summary>
    public class VimeoAlbumList : VimeoList
    {
        /// <summary>
        /// Album ids checked by Add; albums listed here never become children.
        /// </summary>
        public List<long> Exclude = new List<long>();
        
        public VimeoAlbumList() : base(null,Vimeo.ALBUMS)
        {
        }

        public VimeoAlbumList(List<Album> albums) : base(null, Vimeo.ALBUMS)
        {
            SetItems(albums);
        }

        public override async Task<object> GetItems(int page)
        {
            var options = new GetAlbumsParameters
            {
                Page = page,
                PerPage = Vimeo.PerPage,
                Sort = GetAlbumsSortOption.Alphabetical,
                Direction = GetAlbumsSortDirectionOption.Asc
            };
            // A null Id lists the current user's albums; otherwise Id must parse as a numeric user
            // id. Albums come sorted by name, ascending.
            var albums = await Vimeo.Client.GetAlbumsAsync(Id == null ? UserId.Me : Convert.ToInt64(Id), options);
            return albums.Data;
        }

        public override List<Item> CreateChildren(object items)
        {
            var albums = (List<Album>) items;
            var list = new List<Item>();
            if (albums != null)
                foreach (var album in albums)
                {
                    if (Add(album))
                    {
                        // The icon uses the 640-wide limit and the image the 1280-wide one, both
                        // chosen by GetPhotoUrl.
                        var item = new VimeoAlbumVideos(album.GetAlbumId().ToString());
                        item.Title = album.Name;
                        item.Body = album.Description;
                        item.Parent = this;
                        item.Icon = Vimeo.GetPhotoUrl(album.Pictures);
                        item.Image = Vimeo.GetPhotoUrl(album.Pictures, 1280);
                        list.Add(item);
                    }
                }

            return list;
        }

        public override bool Add(object item)
        {
            // If the album yields no id, .Value throws InvalidOperationException.
            return !Exclude.Contains(((Album) item).GetAlbumId().Value);
        }
    }

    public class VimeoAlbumVideos : VimeoVideoList
    {
        public VimeoAlbumVideos(string albumid) : base(albumid, Vimeo.ALBUM)
        {
        }

        /// <summary>
        /// Always reads albums of the current user, in the album's manual order, ascending; id must
        /// parse as a long.
        /// </summary>
        public override async Task<List<Video>> GetVideos(int page)
        {
            var videos =
                await Vimeo.Client.GetAlbumVideosAsync(UserId.Me, Convert.ToInt64(id), page, Vimeo.PerPage, Vimeo.MANUAL,
                    Vimeo.ASC);
            return videos.Data;
        }
    }

    public class VimeoImageLoader : ApiImageLoader
    {
        public override async Task<string> LoadImage(string url)
        {
            var parameters = NetUtils.DecodeParams(url);
            if (url.Contains(Vimeo.PROJECT))
            {
                var project = new VimeoProjectVideos(parameters["id"]);
                await project.LoadData();
                var children = project.Children;
                return children != null && children.Count > 0 ? children[0].Icon : "";
            }
            else if (url.Contains(Vimeo.ALBUM))
            {
                var album = new VimeoAlbumVideos(parameters["id"]);
                await album.LoadData();
                var children = album.Children;
                return children != null && children.Count > 0 ? children[0].Icon : "";
            }
            return "";
        }
    }
    
    /// <summary>
    /// Lists the current user's projects, or those of the user in Id, as VimeoProjectVideos
    /// children.
    /// </summary>
    public class VimeoProjectList : VimeoList
    {
        public VimeoProjectList() : base(null,Vimeo.PROJECTS)
        {
        }
        
        public VimeoProjectList(List<Project> projects) : base(null, Vimeo.PROJECTS)
        {
            SetItems(projects);
        }

        
        public override async Task<object> GetItems(int page)
        {
            var projects = await Vimeo.GetProjectsAsync(Id == null ? UserId.Me : Convert.ToInt64(Id), page, Vimeo.PerPage);
            return projects.Data;
        }

        public override List<Item> CreateChildren(object items)
        {
            var projects = (List<Project>) items;
            var list = new List<Item>();
            if (projects != null)
                foreach (var project in projects)
                {
                    if (Add(project))
                    {
                        var item = new VimeoProjectVideos(project.GetProjectId().ToString());
                        item.Title = project.Name;
                        item.Parent = this;
                        item.Icon = Vimeo.VIMEO + "://" + Vimeo.PROJECT + "?id=" + item.Id;
                        item.Image = item.Icon;
                        list.Add(item);
                    }
                }

            return list;
        }
    }

    public class VimeoProjectVideos : VimeoVideoList
    {
        public VimeoProjectVideos(string projectid) : base(projectid, Vimeo.PROJECT)
        {
        }
        
        /// <summary>
        /// Always reads the current user's projects, whatever user the parent list used.
        /// </summary>
        public override async Task<List<Video>> GetVideos(int page)
        {
            var videos =
                await Vimeo.GetProjectVideosAsync(UserId.Me, Convert.ToInt64(Id), page, Vimeo.PerPage);
            return videos.Data;
        }
    }

    /// <summary>
    /// One video, built either from an already fetched Video or from an id loaded later through
    /// LoadDataImplementation.
    /// </summary>
    public class VimeoVideo : DataItem
    {
        public VimeoVideo(string id) : base(Vimeo.VIMEO, Vimeo.VIDEO, id)
        {
        }

        public VimeoVideo(Video video) : base(Vimeo.VIMEO, Vimeo.VIDEO, null)
        {
            SetVideo(video);
        }


        public override async Task<bool> LoadDataImplementation()
        {
            SetVideo(await Vimeo.Client.GetVideoAsync(Convert.ToInt64(id)));
            return true;
        }

        /// <summary>
        /// Raw keeps the whole API object. Id is overwritten from the video and EmbedUrl is derived
        /// from it, e.g. id 123 gives EMBED + "123". FileUrl takes the first entry of Files, or
        /// null when there are none.
        /// </summary>
        public void SetVideo(Video video)
        {
            Raw = video;
            Id = video.Id.ToString();
            Title = video.Name;
            Body = video.Description;
            Icon = Vimeo.GetPhotoUrl(video.Pictures);
            Image = Icon;
            Updated = video.ModifiedTime;
            Created = video.CreatedTime;
            FileUrl = video.Files != null && video.Files.Count > 0 ? video.Files[0].Link : null;
            StreamUrl = video.StreamingVideoSecureLink;
            EmbedUrl = Vimeo.EMBED + Id;
        }

        /// <summary>
        /// The stored value is kept even while hidden; it only shows while Vimeo.RawVideo reads
        /// true.
        /// </summary>
        public override string FileUrl
        {
            get => Vimeo.RawVideo ? fileurl : null;
            set => fileurl = value;
        }

        public override string StreamUrl
        {
            get => Vimeo.RawVideo ? streamurl : null;
            set => streamurl = value;
        }
    }

    /// <summary>
    /// Base for lists whose items are videos: GetItems hands paging to GetVideos, and
    /// CreateChildren wraps each video that Add accepts in a VimeoVideo whose parent is this list.
    /// </summary>
    public abstract class VimeoVideoList : VimeoList
    {

        public VimeoVideoList(string id, string type) : base(id,type)
        {
        }

        public VimeoVideoList(List<Video> videos, string type) : base(null, type)
        {
            SetItems(videos);
        }

        public override List<Item> CreateChildren(object items)
        {
            var list = new List<Item>();
            // A null page gives an empty child list; the cast expects a List<Video>, as GetVideos
            // returns.
            if (items != null)
            {
                var videos = (List<Video>) items;
                foreach (var video in videos)
                {
                    if (Add(video))
                    {
                        var child = new VimeoVideo(video);
                        child.Parent = this;
                        list.Add(child);
                    }
                }
            }

            return list;
        }

        public override async Task<object> GetItems(int page)
        {
            return await GetVideos(page);
        }

        public abstract Task<List<Video>> GetVideos(int page);
    }

    public abstract class VimeoList : ListItem
    {
        public VimeoList(string id, string type) : base(id, Vimeo.VIMEO, type)
        {
        }

        /// <summary>
        /// Default filter that keeps every item; VimeoAlbumList overrides it to skip excluded
        /// albums.
        /// </summary>
        public virtual bool Add(object item)
        {
            return true;
        }
    }

    /// <summary>
    /// The current user's own videos, page by page.
    /// </summary>
    public class VimeoLatest : VimeoVideoList
    {
        public const string LATEST = "latest";
        
        public VimeoLatest() : base(Vimeo.ME, LATEST)
        {
        }

        public override async Task<List<Video>> GetVideos(int page)
        {
            var vids = await Vimeo.Client.GetVideosAsync(UserId.Me, page, Vimeo.PerPage);
            return vids.Data;
        }
    }

    /// <summary>
    /// Passes SearchTerm to the client's video query for the current user.
    /// </summary>
    public class VimeoSearch : VimeoVideoList
    {
        public VimeoSearch() : base(null,Vimeo.SEARCH)
        {
            IsSearch = true;
        }

        public VimeoSearch(List<Video> videos, string type) : this()
        {
            SetItems(videos);
        }


        public override async Task<List<Video>> GetVideos(int page)
        {
            var videos = await Vimeo.Client.GetVideosAsync(UserId.Me, page, Vimeo.PerPage, SearchTerm);
            return videos.Data;
        }
    }
}
