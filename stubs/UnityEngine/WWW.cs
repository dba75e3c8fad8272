// Stand-in for UnityEngine.WWW and WWWForm: real HTTP GET and form POST through HttpClient, pointed
// at the stand-in server (SNAKE_SERVER; path and query kept). A failed or empty URL gives an error,
// never a throw; a downloaded PNG gives a texture of its size. Requests go out in the order they are
// made, each after the one before has been answered, as over one connection.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StandIn;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        static readonly object gate = new object();
        static Task last = Task.CompletedTask;
        volatile bool done;
        byte[] bytes = new byte[0];
        string failure;
        Texture2D tex;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (string.IsNullOrEmpty(url))
            {
                failure = "Empty URL";
                done = true;
                return;
            }
            string target = Settings.Route(url);
            lock (gate) last = last.ContinueWith(_ => Fetch(target, form)).Unwrap();
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    int w = 8, h = 8;
                    // PNG: width and height are the first fields of the IHDR chunk.
                    if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
                    {
                        w = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                        h = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
                    }
                    tex = new Texture2D(w, h);
                    tex.name = url;
                }
                return tex;
            }
        }

        async Task Fetch(string target, WWWForm form)
        {
            try
            {
                HttpResponseMessage resp = form == null
                    ? await client.GetAsync(target)
                    : await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
                bytes = await resp.Content.ReadAsByteArrayAsync();
                if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            done = true;
        }

        public void Dispose() { }
    }
}
