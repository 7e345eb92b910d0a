// Stand-in for the avatar image host: serves the placeholder images of stubs/avatars over HTTP
// on localhost, the port given by the icon list's addresses.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Stubs
{
    public static class AvatarHost
    {
        public const int m_port = 18573;
        private static HttpListener m_listener;

        /// <summary>
        /// Starts once a process; when the port is taken, another host already serves it.
        /// </summary>
        public static void Start()
        {
            __Start();
        }

        private static void __Start()
        {
            if (m_listener != null)
            {
                return;
            }
            m_listener = new HttpListener();
            m_listener.Prefixes.Add($"http://localhost:{m_port}/");
            try
            {
                m_listener.Start();
            }
            catch (HttpListenerException e)
            {
                Console.WriteLine("avatar host: " + e.Message);
                return;
            }
            new Thread(__Serve) { IsBackground = true }.Start();
        }

        private static void __Serve()
        {
            while (true)
            {
                var context = m_listener.GetContext();
                var file = Path.Combine(AppContext.BaseDirectory, "avatars", Path.GetFileName(context.Request.Url.AbsolutePath));
                if (File.Exists(file))
                {
                    var bytes = File.ReadAllBytes(file);
                    context.Response.ContentType = "image/png";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
