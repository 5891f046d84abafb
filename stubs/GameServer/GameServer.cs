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

    // Body: raw text such as [{key:'USER_REG',order:{...}}]; a form-encoded body is decoded first.
    string Answer(string body)
    {
        body = body.Trim();
        if (body.Length > 0 && body[0] != '[' && body[0] != '{')
        {
            body = WebUtility.UrlDecode(body);
            int eq = body.IndexOf('=');
            if (eq >= 0 && body.IndexOf('[') > eq) body = body.Substring(eq + 1);
        }
        object req = new Parser(body).Value();
        var first = (req as List<object>)?.FirstOrDefault() ?? req;
        var cmd = first as Dictionary<string, object> ?? new Dictionary<string, object>();
        string key = Str(cmd, "key");
        var order = cmd.TryGetValue("order", out var o) ? o as Dictionary<string, object> : null;
        order ??= new Dictionary<string, object>();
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

    object Handle(string key, Dictionary<string, object> order)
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
                if (me != null && order.TryGetValue("friends", out var fr) && fr is List<object> fl)
                    me.Friends = fl.OfType<Dictionary<string, object>>().Select(f => Str(f, "fid")).Where(f => f != "" && f != me.Fid).Distinct().ToList();
                return succ;
            case "SCORE_RANK":
            {
                int page = Math.Max(0, (int)Num(order, "pageid", 0)), size = Math.Max(0, (int)Num(order, "pagesize", 20));
                var board = Board();
                if (order.TryGetValue("isfriend", out var isf) && isf is bool b && b)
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

    static string Str(Dictionary<string, object> d, string k) =>
        d.TryGetValue(k, out var v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : "";

    static double Num(Dictionary<string, object> d, string k, double def) =>
        d.TryGetValue(k, out var v) && double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double n) ? n : def;

    static JsonData ToJson(object v)
    {
        if (v is string s) return new JsonData(s);
        var j = new JsonData();
        if (v is List<object> l) { j.SetJsonType(JsonType.Array); foreach (var e in l) j.Add(ToJson(e)); }
        else { j.SetJsonType(JsonType.Object); foreach (var p in (Dictionary<string, object>)v) j[p.Key] = ToJson(p.Value); }
        return j;
    }

    // Tolerant reader for the JavaScript-style text: unquoted keys, '…' or "…" strings, numbers, true/false/null, arrays, objects.
    class Parser
    {
        readonly string s; int i;
        public Parser(string text) { s = text; }

        void Ws() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
        char Peek() { Ws(); return i < s.Length ? s[i] : '\0'; }

        public object Value()
        {
            char c = Peek();
            if (c == '{')
            {
                var d = new Dictionary<string, object>(); i++;
                while (Peek() != '}' && i < s.Length)
                {
                    string k = Peek() == '\'' || Peek() == '"' ? Quoted() : Word();
                    if (Peek() == ':') i++;
                    d[k] = Value();
                    if (Peek() == ',') i++;
                }
                i++;
                return d;
            }
            if (c == '[')
            {
                var l = new List<object>(); i++;
                while (Peek() != ']' && i < s.Length) { l.Add(Value()); if (Peek() == ',') i++; }
                i++;
                return l;
            }
            if (c == '\'' || c == '"') return Quoted();
            string w = Word();
            if (w == "true" || w == "false") return w == "true";
            if (w == "null" || w == "") { if (w == "") i++; return null; }
            return double.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out double n) ? n : w;
        }

        string Word()
        {
            int st = i;
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || "_$.+-".IndexOf(s[i]) >= 0)) i++;
            return s.Substring(st, i - st);
        }

        string Quoted()
        {
            char q = s[i++];
            var sb = new StringBuilder();
            while (i < s.Length && s[i] != q)
            {
                char c = s[i++];
                if (c == '\\' && i < s.Length)
                {
                    c = s[i++];
                    if (c == 'u' && i + 4 <= s.Length && int.TryParse(s.Substring(i, 4), NumberStyles.HexNumber, null, out int u)) { c = (char)u; i += 4; }
                    else c = c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c == 'b' ? '\b' : c == 'f' ? '\f' : c;
                }
                sb.Append(c);
            }
            i++;
            return sb.ToString();
        }
    }
}
