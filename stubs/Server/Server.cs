// Stand-in for the game's PHP server: its six API calls, answered from memory over HTTP on 127.0.0.1
// at a free port. Played members are kept by the m value sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class GameServer
{
    readonly HttpListener listener = new HttpListener();
    readonly HashSet<string> played = new HashSet<string>();
    readonly int flag;

    public string url { get; }

    /// <param name="flag">what api_ghost_flag.php answers</param>
    public GameServer(int flag = 1)
    {
        this.flag = flag;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(Serve);
    }

    public void Stop() => listener.Close();

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            Dictionary<string, string> form = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "");
            string answer = Answer(context.Request.Url.AbsolutePath.TrimStart('/'), form);
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? "no such call"));
            context.Response.Close();
        }
    }

    string Answer(string call, Dictionary<string, string> form)
    {
        string Field(string name) => form.TryGetValue(name, out string value) ? value : "";
        lock (played)
        {
            switch (call)
            {
                case "api_ghost_init.php": return Guid.NewGuid().ToString("N");
                case "api_ghost_flag.php": return flag.ToString();
                case "api_ghost_time.php": return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                case "api_ghost_played.php": return played.Contains(Field("m")) ? "1" : "-1";
                case "api_ghost_user_played.php": played.Add(Field("m")); return "1";
                case "api_ghost_log.php": Console.WriteLine("[server] " + Field("p") + ": " + Field("l")); return "1";
                default: return null;
            }
        }
    }
}
