// Stand-in for the openHAB server: the two REST calls the game makes, on one sitemap named demo (demo.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

public class Server : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly JsonNode sitemap = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "demo.json")));
    public readonly Dictionary<string, JsonNode> items = new Dictionary<string, JsonNode>();

    public Server(int port)
    {
        foreach (JsonNode item in sitemap["homepage"]["widgets"].AsArray().SelectMany(frame => frame["widgets"].AsArray()).Select(w => w["item"]))
            items[(string)item["name"]] = item;
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
    }

    public static void Main(string[] args)
    {
        new Server(args.Length > 0 ? int.Parse(args[0]) : 8080).Run();
    }

    public void Run()
    {
        while (listener.IsListening)
            Answer(listener.GetContext());
    }

    public void Dispose() => listener.Close();

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string name = request.Url.AbsolutePath.Replace("/rest/items/", "");
        string answer = "";
        context.Response.StatusCode = 404;
        // Only the sitemap named demo is served and any other gets 404, whereas openHAB serves
        // each sitemap it has defined.
        if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/rest/sitemaps/demo")
        {
            context.Response.StatusCode = 200;
            answer = sitemap.ToJsonString();
        }
        else if (request.HttpMethod == "POST" && items.ContainsKey(name))
        {
            context.Response.StatusCode = 200;
            items[name]["state"] = new StreamReader(request.InputStream).ReadToEnd();
        }
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer));
        context.Response.Close();
    }
}
