// Stand-in for the Unity engine: UnityEngine.Networking. The game names the namespace; UnityWebRequest does a real GET.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private Task m_Task;

        public string url { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler();

        public bool isDone
        {
            get { return m_Task != null && m_Task.IsCompleted; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        public AsyncOperation SendWebRequest()
        {
            Operation op = new Operation(this);
            // Calling this again on the same object starts another GET in this stub, unlike Unity,
            // which throws because a request can be sent only once.
            m_Task = Run();
            return op;
        }

        private async Task Run()
        {
            try
            {
                using (HttpResponseMessage r = await s_Client.GetAsync(url).ConfigureAwait(false))
                {
                    responseCode = (int)r.StatusCode;
                    downloadHandler.data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (responseCode >= 400)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + r.ReasonPhrase;
                    }
                }
            }
            catch (System.Exception e)
            {
                error = e.Message;
            }
        }

        private sealed class Operation : AsyncOperation
        {
            private readonly UnityWebRequest m_Request;

            public Operation(UnityWebRequest request)
            {
                m_Request = request;
            }

            public override bool isDone
            {
                get { return m_Request.isDone; }
            }
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(data); }
        }
    }
}
