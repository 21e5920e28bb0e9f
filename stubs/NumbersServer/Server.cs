// Stand-in for the Numbers leaderboard server (client.imnumbers.com/v1/), the game's server, not rebuilt:
// it serves the calls the game makes, in memory (score, user, leaderboard/friends, avatar and thumbnail PNGs),
// in the JSON that User.cs and myUser.cs read with JsonUtility. Any token of 2+ characters names a player;
// a player's own picture link, or none, can be set (SetPicture, or a line "picture TOKEN [LINK]").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace NumbersServer;

public class Server : IDisposable
{
    const string PublicBase = "https://client.imnumbers.com/v1/";

    class Player { public int Id, Score, UpdatedAt; public string Nickname, Picture; public bool Scored, OwnPicture; }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Player> byToken = new Dictionary<string, Player>();
    readonly List<Player> players = new List<Player>(); // index = id - 1; locked
    volatile bool stopped;

    public int Port { get; private set; }
    /// <summary>When set, every request answers 500 {"status":500}.</summary>
    public bool Refuse { get; set; }

    /// <summary>A player's own picture: the link that the profile gives for both pictures, none when null.</summary>
    public void SetPicture(string token, string link)
    {
        lock (players) { Player p = Get(token); p.OwnPicture = true; p.Picture = link; }
    }

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public static Server Start(int port)
    {
        var s = new Server { Port = port };
        s.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        s.listener.Start();
        new Thread(s.Loop) { IsBackground = true, Name = "NumbersServer" }.Start();
        return s;
    }

    void Loop()
    {
        while (!stopped)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch { continue; }
            Task.Run(() => Handle(ctx));
        }
    }

    public void Stop()
    {
        if (stopped) return;
        stopped = true;
        try { listener.Close(); } catch { }
    }

    public void Dispose() { Stop(); }

    void Handle(HttpListenerContext ctx)
    {
        try
        {
            int status = 500; string json = "{\"status\":500}"; byte[] png = null;
            if (!Refuse) status = Route(ctx.Request, out json, out png);
            byte[] body = png ?? Encoding.UTF8.GetBytes(json);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = png != null ? "image/png" : "application/json";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }
        catch { try { ctx.Response.StatusCode = 500; } catch { } }
        finally { try { ctx.Response.Close(); } catch { } }
    }

    int Route(HttpListenerRequest req, out string json, out byte[] png)
    {
        png = null;
        string path = req.Url.AbsolutePath, method = req.HttpMethod;
        var img = Regex.Match(path, "^/v1/(avatar|thumbnail)/(\\d{1,9})\\.png$");
        if (img.Success && method == "GET")
        {
            int id = int.Parse(img.Groups[2].Value, CultureInfo.InvariantCulture);
            lock (players) if (id < 1 || id > players.Count) { json = "{\"status\":404}"; return 404; }
            png = Png(img.Groups[1].Value == "avatar" ? 16 : 8, id);
            json = null;
            return 200;
        }
        bool isScore = path == "/v1/score" && method == "POST";
        bool isUser = path == "/v1/user" && method == "GET";
        bool isBoard = path == "/v1/leaderboard/friends" && method == "GET";
        if (!isScore && !isUser && !isBoard) { json = "{\"status\":404}"; return 404; }
        string token = req.QueryString["access_token"];
        if (token == null || token.Length < 2) { json = "{\"status\":401}"; return 401; }

        int score = 0;
        if (isScore)
        {
            string form;
            using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) form = r.ReadToEnd();
            if (!TryScore(form, out score)) { json = "{\"status\":400}"; return 400; }
        }
        var sb = new StringBuilder();
        lock (players)
        {
            var me = Get(token);
            if (isScore)
            {
                if (!me.Scored || score > me.Score)
                {
                    me.Score = score; me.Scored = true;
                    me.UpdatedAt = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                }
                sb.Append("{\"status\":200,\"data\":{\"score\":").Append(me.Score).Append("}}");
            }
            else
            {
                // Best score first; ties: earlier player first.
                var ranked = new List<Player>(players);
                ranked.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : a.Id.CompareTo(b.Id));
                if (isUser)
                {
                    Profile(sb.Append("{\"data\":"), me).Append(",\"data\":{\"rank\":").Append(ranked.IndexOf(me) + 1)
                      .Append(",\"score\":").Append(me.Score).Append(",\"updated_at\":").Append(me.UpdatedAt).Append("}},\"status\":200}");
                }
                else
                {
                    sb.Append("{\"status\":200,\"data\":[");
                    for (int i = 0; i < ranked.Count; i++)
                        Profile(sb.Append(i > 0 ? "," : ""), ranked[i]).Append(",\"score\":").Append(ranked[i].Score)
                          .Append(",\"updated_at\":").Append(ranked[i].UpdatedAt).Append('}');
                    sb.Append("]}");
                }
            }
        }
        json = sb.ToString();
        return 200;
    }

    // The opening brace and the id, nickname, avatar and thumbnail fields (no closing brace).
    static StringBuilder Profile(StringBuilder sb, Player p)
    {
        sb.Append("{\"id\":").Append(p.Id).Append(",\"nickname\":\"").Append(p.Nickname).Append('"');
        if (p.OwnPicture)
        {
            string own = System.Text.Json.JsonSerializer.Serialize(p.Picture);
            return sb.Append(",\"avatar\":").Append(own).Append(",\"thumbnail\":").Append(own);
        }
        return sb.Append(",\"avatar\":\"").Append(PublicBase).Append("avatar/").Append(p.Id).Append(".png\"")
          .Append(",\"thumbnail\":\"").Append(PublicBase).Append("thumbnail/").Append(p.Id).Append(".png\"");
    }

    // The urlencoded form field "score".
    static bool TryScore(string form, out int score)
    {
        score = 0;
        foreach (var pair in form.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == "score")
                return int.TryParse(WebUtility.UrlDecode(pair.Substring(eq + 1)).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out score);
        }
        return false;
    }

    Player Get(string token) // caller holds the lock
    {
        if (!byToken.TryGetValue(token, out Player p))
        {
            p = new Player { Id = players.Count + 1 };
            p.Nickname = "Player" + p.Id;
            byToken[token] = p;
            players.Add(p);
        }
        return p;
    }

    // A flat RGB PNG of size x size, its colour derived from the id.
    static byte[] Png(int size, int id)
    {
        uint h = (uint)id * 2654435761u;
        byte r = (byte)(64 + (h >> 8) % 192), g = (byte)(64 + (h >> 16) % 192), b = (byte)(64 + (h >> 24) % 192);
        var raw = new byte[size * (1 + size * 3)];
        for (int y = 0; y < size; y++) // each row: filter byte 0 (none), then the pixels
            for (int x = 0, k = y * (1 + size * 3) + 1; x < size; x++, k += 3) { raw[k] = r; raw[k + 1] = g; raw[k + 2] = b; }
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
        var ihdr = new byte[13];
        BE(ihdr, 0, (uint)size); BE(ihdr, 4, (uint)size);
        ihdr[8] = 8; ihdr[9] = 2; // 8-bit truecolour; compression, filter, interlace 0
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
        Chunk(png, "IHDR", ihdr);
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void BE(byte[] a, int o, uint v) { a[o] = (byte)(v >> 24); a[o + 1] = (byte)(v >> 16); a[o + 2] = (byte)(v >> 8); a[o + 3] = (byte)v; }

    // length, type, data, CRC32 of type + data
    static void Chunk(Stream s, string kind, byte[] data)
    {
        var buf = new byte[12 + data.Length];
        BE(buf, 0, (uint)data.Length);
        Encoding.ASCII.GetBytes(kind, 0, 4, buf, 4);
        Array.Copy(data, 0, buf, 8, data.Length);
        uint c = 0xFFFFFFFFu;
        for (int i = 4; i < 8 + data.Length; i++)
        {
            c ^= buf[i];
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
        }
        BE(buf, 8 + data.Length, ~c);
        s.Write(buf, 0, buf.Length);
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 5055;
        using (Server server = Server.Start(port))
        {
            Console.WriteLine("NumbersServer on http://127.0.0.1:" + port + "/ (point the game at it: UNITY_WWW_HOSTS=client.imnumbers.com=127.0.0.1:" + port + ")");
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            // A line "picture TOKEN [LINK]" sets that player's own picture link, none without LINK.
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = Console.In.ReadLine()) != null)
                    {
                        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (w.Length > 1 && w[0] == "picture") server.SetPicture(w[1], w.Length > 2 ? w[2] : null);
                    }
                }
                catch { }
                done.Set();
            }) { IsBackground = true }.Start();
            done.Wait();
        }
    }
}
