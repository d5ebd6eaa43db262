// Stand-in for the film-review WordPress site and the app-list API: serves the posts of data/posts.json and the publisher's apps of data/apps.json on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class Program
{
    public static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : "5080";
        string site = "http://127.0.0.1:" + port;
        string dir = Path.Combine(AppContext.BaseDirectory, "data");
        JObject data = JObject.Parse(File.ReadAllText(Path.Combine(dir, "posts.json")).Replace("{site}", site));
        JArray apps = JArray.Parse(File.ReadAllText(Path.Combine(dir, "apps.json")).Replace("{site}", site));
        JObject names = (JObject)data["categories"];
        var posts = data["posts"].Cast<JObject>().OrderByDescending(p => (string)p["date"]).ToList();
        foreach (JObject p in posts)
        {
            // terms_details as the site's plugin adds it: each category's id and name.
            p["terms_details"] = new JObject { ["categories"] = new JArray(p["categories"].Select(c =>
                new JObject { ["term_id"] = (long)c, ["name"] = (string)names[(string)c] })) };
        }

        var listener = new HttpListener();
        listener.Prefixes.Add(site + "/");
        listener.Start();
        Console.WriteLine("listening on " + site + "/");

        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            var q = ctx.Request.QueryString;
            var res = ctx.Response;
            string path = Regex.Replace(ctx.Request.Url.AbsolutePath, "/+", "/").TrimEnd('/');
            int status = 200;
            string body;
            try
            {
                // Only the categories, search, page and per_page parameters are read. WordPress
                // also honors others, such as order, caps per_page at 100, and sends the
                // X-WP-Total and X-WP-TotalPages headers, which Send leaves out.
                if (path == "/wp-json/wp/v2/posts")
                {
                    var found = posts.AsEnumerable();
                    if (!string.IsNullOrWhiteSpace(q["categories"]))
                    {
                        var cats = q["categories"].Split(',').Select(c => long.Parse(c.Trim())).ToList();
                        found = found.Where(p => p["categories"].Any(c => cats.Contains((long)c)));
                    }
                    if (!string.IsNullOrWhiteSpace(q["search"]))
                    {
                        string s = q["search"].Trim();
                        // This matches the whole text in the title or content only, whereas
                        // WordPress splits a search into words and also searches excerpts.
                        found = found.Where(p => Has(p["title"], s) || Has(p["content"], s));
                    }
                    var list = found.ToList();
                    int perPage = q["per_page"] != null ? int.Parse(q["per_page"]) : 10;
                    int page = q["page"] != null ? int.Parse(q["page"]) : 1;
                    int pages = (list.Count + perPage - 1) / perPage;
                    if (page > pages && list.Count > 0)
                    {
                        status = 400;
                        body = new JObject { ["code"] = "rest_post_invalid_page_number",
                            ["message"] = "The page number requested is larger than the number of pages available.",
                            ["data"] = new JObject { ["status"] = 400 } }.ToString(Formatting.None);
                    }
                    else
                    {
                        body = new JArray(list.Skip((page - 1) * perPage).Take(perPage)).ToString(Formatting.None);
                    }
                }
                else if (path == "/api" && q["_method"] == "getAndroidApps")
                {
                    var mine = apps.Where(a => q["publisher"] == null || (string)a["publisher_id"] == q["publisher"]);
                    body = new JObject { ["results"] = new JArray(mine) }.ToString(Formatting.None);
                }
                else
                {
                    status = 404;
                    body = new JObject { ["code"] = "rest_no_route", ["message"] = "No route was found matching the URL.", ["data"] = new JObject { ["status"] = 404 } }.ToString(Formatting.None);
                }
            }
            catch (Exception e)
            {
                status = 400;
                body = new JObject { ["code"] = "rest_invalid_param", ["message"] = e.Message, ["data"] = new JObject { ["status"] = 400 } }.ToString(Formatting.None);
            }
            Send(res, status, Encoding.UTF8.GetBytes(body));
        }
    }

    static bool Has(JToken field, string text)
    {
        return ((string)field["rendered"]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    static void Send(HttpListenerResponse res, int status, byte[] bytes)
    {
        res.StatusCode = status;
        res.ContentType = "application/json; charset=UTF-8";
        res.ContentLength64 = bytes.Length;
        res.OutputStream.Write(bytes, 0, bytes.Length);
        res.Close();
    }
}
