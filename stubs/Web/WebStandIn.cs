// Stand-in for the game's web server (ranking script and forum avatars): a small HTTP server on
// loopback that answers from a plain players file and an avatar folder. Starting it points the
// engine stand-in's WWW_BASE_URL setting at it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class WebStandIn : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string dataFolder;
    public readonly string BaseUrl;

    public WebStandIn(string dataFolder)
    {
        this.dataFolder = dataFolder;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        Environment.SetEnvironmentVariable("WWW_BASE_URL", BaseUrl);
        Task.Run(Serve);
    }

    public static string DefaultDataFolder { get { return Path.Combine(AppContext.BaseDirectory, "webdata"); } }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { Reply(context, 500, Encoding.UTF8.GetBytes(e.Message)); }
        }
    }

    void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        if (path.EndsWith("bl_Ranking2.php"))
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            Dictionary<string, string> form = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=')).ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : ""));
            Reply(context, 200, Encoding.UTF8.GetBytes(Ranking(int.Parse(form["offset"]), form["search"], form["mode"])));
        }
        else if (path.EndsWith("file.php"))
        {
            string file = Path.Combine(dataFolder, Path.GetFileName(context.Request.QueryString["avatar"] ?? ""));
            if (File.Exists(file)) Reply(context, 200, File.ReadAllBytes(file));
            else Reply(context, 404, new byte[0]);
        }
        else Reply(context, 404, new byte[0]);
    }

    /// <summary>
    /// Rows "rank|avatar|role|clan|name|score/" ordered by score, 8 from offset. With a search, only
    /// players whose clan (mode "Clan") or name (any other mode) contains it.
    /// </summary>
    public string Ranking(int offset, string search, string mode)
    {
        var players = File.ReadAllLines(Path.Combine(dataFolder, "players.txt"))
            .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
            .Select(l => l.Split('|'))
            .OrderByDescending(f => int.Parse(f[4], CultureInfo.InvariantCulture))
            .Select((f, i) => new { rank = i + 1, avatar = f[0], role = f[1], clan = f[2], name = f[3], score = f[4] });
        if (!string.IsNullOrEmpty(search))
            players = players.Where(p => (mode == "Clan" ? p.clan : p.name).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0);
        return string.Concat(players.Skip(offset).Take(8).Select(p => p.rank + "|" + p.avatar + "|" + p.role + "|" + p.clan + "|" + p.name + "|" + p.score + "/"));
    }

    static void Reply(HttpListenerContext context, int status, byte[] body)
    {
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    public void Dispose()
    {
        if (!listener.IsListening) return;
        listener.Stop();
        listener.Close();
    }
}
