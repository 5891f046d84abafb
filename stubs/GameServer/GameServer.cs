// Stand-in for the game's server: answers NetWorkController's requests over HTTP on 127.0.0.1, state in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer : IDisposable
{
    public class Player
    {
        public int Id;
        public string Sid, Name = "", Fid = "", Image = "";
        public List<string> Friends = new List<string>();   // Facebook ids sent in USER_FRIEND_UPDATE
        public long Score;                                  // best survival time, 1/100000 s
    }

    public readonly List<Player> Users = new List<Player>(); // lock it while the server may be answering
    public string Url { get; }
    readonly HttpListener listener = new HttpListener();
    readonly Thread thread;

    public GameServer(int port = 0)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true };
        thread.Start();
    }

    public void Dispose()
    {
        try { listener.Close(); } catch (ObjectDisposedException) { }
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            try
            {
                string body;
                using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                string reply;
                try { reply = Answer(body); } catch (Exception e) { reply = "{\"userNum\":" + Users.Count + ",\"orderList\":[]}"; Console.Error.WriteLine("[GameServer] " + e.Message); }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }
    }

    // Body: raw text such as [{key:'USER_REG',order:{...}}] (unquoted keys, '…' strings).
    string Answer(string body)
    {
        JToken req = JToken.ReadFrom(new JsonTextReader(new StringReader(body)) { DateParseHandling = DateParseHandling.None });
        var cmd = ((req as JArray)?.FirstOrDefault() ?? req) as JObject ?? new JObject();
        string key = Str(cmd, "key");
        var order = cmd["order"] as JObject ?? new JObject();
        lock (Users)
        {
            object reply = Handle(key, order);
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            if (reply != null)
            {
                var entry = new JsonData();
                entry["key"] = key;
                entry["order"] = ToJson(reply);
                list.Add(entry);
            }
            var env = new JsonData();
            env["userNum"] = Users.Count;
            env["orderList"] = list;
            return env.ToJson();
        }
    }

    object Handle(string key, JObject order)
    {
        Player me = Users.FirstOrDefault(u => u.Sid == Str(order, "sid"));
        var succ = new Dictionary<string, object> { ["succ"] = me != null ? "true" : "false" };
        switch (key)
        {
            case "USER_REG":
            case "USER_LOGIN":
                if (me == null)
                {
                    string sid = key == "USER_LOGIN" ? Str(order, "sid") : "";
                    me = new Player { Id = Users.Count + 1, Sid = sid != "" ? sid : Guid.NewGuid().ToString("N") };
                    Users.Add(me);
                }
                if (key == "USER_REG") { me.Name = Str(order, "name"); me.Image = Str(order, "image"); me.Fid = Str(order, "fid"); }
                return new Dictionary<string, object> { ["sid"] = me.Sid, ["userid"] = me.Id.ToString() };
            case "SCORE_UPDATE":
                if (me != null && long.TryParse(Str(order, "score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long s) && s > me.Score) me.Score = s;
                return succ;
            case "USER_UPDATE":
                if (me != null) { me.Name = Str(order, "name"); me.Image = Str(order, "image"); me.Fid = Str(order, "fid"); }
                return succ;
            case "USER_FRIEND_UPDATE":
                if (me != null && order["friends"] is JArray fl)
                    me.Friends = fl.OfType<JObject>().Select(f => Str(f, "fid")).Where(f => f != "" && f != me.Fid).Distinct().ToList();
                return succ;
            case "SCORE_RANK":
            {
                int page = Math.Max(0, (int)Num(order, "pageid", 0)), size = Math.Max(0, (int)Num(order, "pagesize", 20));
                var board = Board();
                if ((order["isfriend"] as JValue)?.Value is true)
                    board = me == null ? new List<Player>() : board.Where(u => u == me || (u.Fid != "" && me.Friends.Contains(u.Fid))).ToList();
                return board.Skip(page * size).Take(size).Select(u => (object)new Dictionary<string, object>
                    { ["name"] = u.Name, ["score"] = u.Score.ToString(CultureInfo.InvariantCulture), ["imageurl"] = u.Image, ["facebookid"] = u.Fid }).ToList();
            }
            case "USER_RANK":
                if (me != null) succ["descr"] = Board().IndexOf(me).ToString();
                return succ;
            case "USER_SYNC":
                return new Dictionary<string, object>();
            case "USER_HIDDEN_CONTROL":
                return new Dictionary<string, object> { ["succ"] = "true", ["descr"] = "1" };   // "1": rating reward allowed
            default:
                return null;
        }
    }

    // Best (longest) time first; ties keep registration order.
    List<Player> Board() => Users.OrderByDescending(u => u.Score).ThenBy(u => u.Id).ToList();

    static string Str(JObject d, string k) =>
        d[k] is JValue v && v.Value != null ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : "";

    static double Num(JObject d, string k, double def) =>
        double.TryParse(Str(d, k), NumberStyles.Float, CultureInfo.InvariantCulture, out double n) ? n : def;

    static JsonData ToJson(object v)
    {
        if (v is string s) return new JsonData(s);
        var j = new JsonData();
        if (v is List<object> l) { j.SetJsonType(JsonType.Array); foreach (var e in l) j.Add(ToJson(e)); }
        else { j.SetJsonType(JsonType.Object); foreach (var p in (Dictionary<string, object>)v) j[p.Key] = ToJson(p.Value); }
        return j;
    }
}
