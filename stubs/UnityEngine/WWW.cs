// Part of the stand-in for the Unity engine: a download. file:// reads a local file, other urls go through HttpClient
// (POST of the body as application/octet-stream when postData is given). The request runs in the background;
// the frame loop publishes its result at the start of a frame (isDone, bytes, text, error), so it can be polled or yielded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private static readonly List<WWW> s_Running = new List<WWW>();

        private readonly string m_Url;
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private readonly Task<byte[]> m_Task;
        private bool m_Done;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private AssetBundle m_AssetBundle;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            m_Url = url;
            CancellationToken token = m_Cancel.Token;
            m_Task = Task.Run(() => Fetch(url, postData, token));
            s_Running.Add(this);
        }

        private static async Task<byte[]> Fetch(string url, byte[] postData, CancellationToken token)
        {
            if (url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                if (!File.Exists(path))
                {
                    throw new IOException("Couldn't open file " + path);
                }
                return File.ReadAllBytes(path);
            }
            HttpResponseMessage response;
            if (postData == null)
            {
                response = await s_Client.GetAsync(url, token);
            }
            else
            {
                ByteArrayContent content = new ByteArrayContent(postData);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                response = await s_Client.PostAsync(url, content, token);
            }
            using (response)
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new IOException((int)response.StatusCode + " " + response.ReasonPhrase);
                }
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        // Called by the frame loop at the start of each frame.
        internal static void CompleteFinished()
        {
            foreach (WWW www in s_Running.ToArray())
            {
                if (!www.m_Task.IsCompleted)
                {
                    continue;
                }
                s_Running.Remove(www);
                if (www.m_Task.IsCompletedSuccessfully)
                {
                    www.m_Bytes = www.m_Task.Result;
                }
                else
                {
                    Exception e = www.m_Task.Exception == null ? null : www.m_Task.Exception.GetBaseException();
                    www.m_Error = e == null ? "Request cancelled" : e.Message;
                }
                www.m_Done = true;
            }
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            get { return m_Done ? 1f : 0f; }
        }

        // Null while running and when the request succeeded.
        public string error
        {
            get { return m_Error; }
        }

        // Empty until done.
        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }

        // The downloaded bytes read as a bundle file (see ViewReader); the same bundle on every call.
        public AssetBundle assetBundle
        {
            get
            {
                if (ReferenceEquals(m_AssetBundle, null) && m_Done && m_Error == null)
                {
                    m_AssetBundle = ViewReader.ReadBundle(m_Bytes, m_Url);
                }
                return m_AssetBundle;
            }
        }

        public void Dispose()
        {
            m_Cancel.Cancel();
            s_Running.Remove(this);
        }
    }
}
