// Stand-in for Unity's web requests (UnityEngine.Networking): a real HTTP GET whose completed
// event is raised on the next frame with the answer in hand, since frames run faster than real
// time. Not Unity's code.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data;
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture;

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return ((DownloadHandlerTexture)www.downloadHandler).texture;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() };
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        private static readonly HttpClient m_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url;
        public DownloadHandler downloadHandler;
        public Result result;
        public string error;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return __SendWebRequest();
        }

        /// <summary>
        /// This does nothing here, while Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }

        private UnityWebRequestAsyncOperation __SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            var task = Task.Run(() => m_client.GetAsync(url));
            Engine.m_listNextFrame.Add(() =>
            {
                try
                {
                    // task.Result holds the frame until the answer or the 10-second timeout
                    // arrives, unlike Unity, which never blocks the main thread on a request.
                    var answer = task.Result;
                    downloadHandler.data = answer.Content.ReadAsByteArrayAsync().Result;
                    result = answer.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    error = answer.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)answer.StatusCode;
                }
                catch (Exception e)
                {
                    result = Result.ConnectionError;
                    error = e.GetBaseException().Message;
                }
                if (result == Result.Success && downloadHandler is DownloadHandlerTexture handler)
                {
                    handler.texture = Texture2D.__FromPng(url, downloadHandler.data);
                }
                op.__Complete();
            });
            return op;
        }
    }
}
