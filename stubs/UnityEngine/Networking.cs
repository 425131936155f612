// Plain stand-in of the Unity engine: web requests (handed on to HttpClient) and the Android bridge
// (handed on to the platform stand-in in stubs/Platform).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Requests start fetching on a task as soon as SendWebRequest is called, and isDone polls that
    /// task; the Android classes ignore class and field names and pass only a call's first
    /// argument, if it is a string, to PlatformStandIn.
    /// </summary>
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture(bool readable)
        {
        }

        public Texture2D texture
        {
            get { return Texture2D.FromPng(data); }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        public override bool isDone
        {
            get { return task.IsCompleted; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;

        public DownloadHandler downloadHandler = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { task = Fetch() };
        }

        async Task Fetch()
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                isHttpError = !response.IsSuccessStatusCode;
                downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception)
            {
                isNetworkError = true;
            }
        }

        /// <summary>Lets go of the request's downloaded data, as the engine frees the request and its handler.</summary>
        public void Dispose()
        {
            downloadHandler.data = null;
        }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            PlatformStandIn.Call(methodName, args.Length > 0 ? args[0] as string : null);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            return new T();
        }
    }
}
