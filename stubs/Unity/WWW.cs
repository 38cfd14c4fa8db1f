// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm do real HTTP with HttpClient to the
// address they are given. A reply is seen at the next frame: the frame loop waits for requests in
// flight, so game time and replies stay in step. Written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0) fields.Append('&');
            fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
    }

    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly List<WWW> pending = new List<WWW>();

        private readonly Task<string> task;
        private bool done;
        private string textValue = string.Empty;
        private string errorValue;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = form == null ? Send(new HttpRequestMessage(HttpMethod.Get, url)) : Send(Post(url, form.data));
            pending.Add(this);
        }

        private static HttpRequestMessage Post(string url, byte[] body)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new ByteArrayContent(body);
            request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        private static async Task<string> Send(HttpRequestMessage request)
        {
            using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
            {
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                return body;
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string text { get { return done ? textValue : string.Empty; } }
        /// <summary>
        /// These bytes re-encode the text as UTF-8; Unity returns the raw downloaded bytes.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
        public string error { get { return done ? errorValue : null; } }
        /// <summary>
        /// Unity reports fractional download progress; here it is only 0 or 1.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }

        public override bool keepWaiting { get { return !done; } }

        /// <summary>
        /// Unity's Dispose aborts a download in progress; here it does nothing.
        /// </summary>
        public void Dispose() { }

        /// <summary>Called by the frame loop at the start of a frame: waits for the requests in flight.</summary>
        internal static void WaitForPending()
        {
            foreach (WWW www in pending.ToArray())
            {
                try
                {
                    www.task.Wait(TimeSpan.FromSeconds(30));
                    www.textValue = www.task.IsCompleted ? www.task.Result : string.Empty;
                    if (!www.task.IsCompleted) www.errorValue = "Request timeout";
                }
                catch (AggregateException ex)
                {
                    Exception inner = ex.InnerException;
                    www.errorValue = inner is TaskCanceledException ? "Request timeout" : inner.Message;
                }
                www.done = true;
                pending.Remove(www);
            }
        }
    }
}
