// Stand-in for Unity's web requests (UnityWebRequest, WWWForm): form POSTs sent for real through
// .NET's HttpClient. A coroutine that yields the request's operation resumes the next frame,
// once the answer is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Unity's UnityWebRequest.Dispose releases the request's native resources; this stub's Dispose
    /// does nothing.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>
        /// Requests stop after 10 seconds and end as ConnectionError, whereas Unity's default
        /// timeout of 0 sets no limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        WWWForm form;
        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest { url = uri, form = form };

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation(Send());

        async Task Send()
        {
            try
            {
                using (HttpResponseMessage answer = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    downloadHandler.text = await answer.Content.ReadAsStringAsync();
                    result = answer.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    if (result != Result.Success) error = "HTTP/1.1 " + (int)answer.StatusCode;
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly Task sending;
        internal UnityWebRequestAsyncOperation(Task sending) => this.sending = sending;
        /// <summary>
        /// Blocks the frame loop until the answer is in, whereas in Unity the game keeps running
        /// while the coroutine waits.
        /// </summary>
        internal override void Finish() => sending.Wait();
    }
}
