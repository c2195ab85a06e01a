// Stand-in for the game's rank server: keeps the endless results in memory and answers ranks and rewards over HTTP.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Web;

namespace RankServer
{
    /// <summary>
    /// GET /ranks?name=N: top entries by waves then kills, the asking player's own entry last.
    /// GET /rewards?name=N: code 0 with the reward for the player's place when a new best was
    /// uploaded since the last reward, code 1 otherwise.
    /// POST /upload (form name, waves, kills): keeps the player's best result.
    /// </summary>
    public class Server
    {
        const int TOP_COUNT = 20;
        const int TYPE_PROP = 1;

        class Entry
        {
            public string name;
            public int waves;
            public int kills;
            public bool rewardDue;
        }

        readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
        HttpListener listener;

        /// <summary>Binds 127.0.0.1 on the port (0 picks a free one) and returns the bound port.</summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Serve();
            return port;
        }

        public void Stop()
        {
            listener.Close();
        }

        async void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string reply = null;
                try
                {
                    reply = Handle(ctx.Request);
                    ctx.Response.StatusCode = reply == null ? 404 : 200;
                }
                catch (Exception)
                {
                    ctx.Response.StatusCode = 400;
                }
                byte[] body = Encoding.UTF8.GetBytes(reply ?? "");
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        string Handle(HttpListenerRequest req)
        {
            NameValueCollection query = HttpUtility.ParseQueryString(req.Url.Query);
            switch (req.Url.AbsolutePath)
            {
                case "/upload":
                    NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd());
                    return Upload(form["name"], int.Parse(form["waves"]), int.Parse(form["kills"]));
                case "/ranks":
                    return Ranks(query["name"]);
                case "/rewards":
                    return Rewards(query["name"]);
            }
            return null;
        }

        string Upload(string name, int waves, int kills)
        {
            Entry e;
            if (!entries.TryGetValue(name, out e))
            {
                e = new Entry { name = name, waves = -1 };
                entries.Add(name, e);
            }
            if (waves > e.waves || waves == e.waves && kills > e.kills)
            {
                e.waves = waves;
                e.kills = kills;
                e.rewardDue = true;
            }
            return JsonSerializer.Serialize(new { code = 0 });
        }

        List<Entry> Sorted()
        {
            return entries.Values.OrderByDescending(e => e.waves).ThenByDescending(e => e.kills).ToList();
        }

        static object Row(int rank, string name, int waves, int kills)
        {
            return new { rank = rank, nickname = name, counts = waves, hits = kills };
        }

        string Ranks(string name)
        {
            List<Entry> sorted = Sorted();
            List<object> data = sorted.Take(TOP_COUNT).Select((e, i) => Row(i + 1, e.name, e.waves, e.kills)).ToList();
            int mine = sorted.FindIndex(e => e.name == name);
            // A player without an upload stands after everyone with nothing.
            data.Add(mine >= 0 ? Row(mine + 1, name, sorted[mine].waves, sorted[mine].kills) : Row(sorted.Count + 1, name, 0, 0));
            return JsonSerializer.Serialize(new { code = 0, data = data });
        }

        string Rewards(string name)
        {
            Entry e;
            if (!entries.TryGetValue(name, out e) || !e.rewardDue)
            {
                return JsonSerializer.Serialize(new { code = 1, data = new object[0] });
            }
            e.rewardDue = false;
            int rank = Sorted().IndexOf(e) + 1;
            // Places 1-3: gems and grenades by place; any other place: coins and a blood pack.
            object[] data = rank <= 3
                ? new object[] { Item(25, 10 * (4 - rank)), Item(18, 4 - rank) }
                : new object[] { Item(24, 500), Item(19, 1) };
            return JsonSerializer.Serialize(new { code = 0, data = data });
        }

        static object Item(int itemid, int num)
        {
            return new { types = TYPE_PROP, itemid = itemid, num = num };
        }
    }
}
