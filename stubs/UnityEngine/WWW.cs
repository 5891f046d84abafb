// Stand-in for UnityEngine's WWW (engine not rebuilt here): a real HTTP GET/POST (or file:// read) on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool _done;
        string _error;
        byte[] _bytes = new byte[0];

        readonly string url;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            Task.Run(() => Load(postData));
        }

        async Task Load(byte[] post)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    _bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                else
                {
                    HttpResponseMessage r;
                    if (post != null)
                    {
                        var c = new ByteArrayContent(post);
                        c.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        r = await _http.PostAsync(url, c);
                    }
                    else r = await _http.GetAsync(url);
                    _bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { _error = e.GetBaseException().Message; }
            _done = true;
        }

        // Nothing native to release here: the reply is read whole into memory.
        public void Dispose() { }

        public bool isDone => _done;
        public string error => _done ? _error : null;
        public byte[] bytes => _done ? _bytes : new byte[0];
        public string text => _done ? Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF') : "";

        public Texture2D texture
        {
            get
            {
                // Unlike Unity, which gives a texture of the image's real size, this yields a 2x2
                // texture holding the raw bytes undecoded.
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}
