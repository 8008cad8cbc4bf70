// Stand-in for the update server: serves the files of one folder (the update list updates.xml and the update zips) over HTTP.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UpdateServer
{
    /// <summary>
    /// Answers GET &lt;prefix&gt;&lt;name&gt; with the file of that name in the folder (subfolders are not
    /// served), or 404.
    /// </summary>
    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;

        public Server(string prefix, string folder)
        {
            this.folder = Path.GetFullPath(folder);
            this.listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            this.listener.Start();
            Task.Run(this.Serve);
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private async Task Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception) when (!this.listener.IsListening)
                {
                    return;
                }

                _ = Task.Run(() => this.Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            using (var response = context.Response)
            {
                var file = Path.Combine(this.folder, Path.GetFileName(Uri.UnescapeDataString(context.Request.Url.AbsolutePath)));
                if (context.Request.HttpMethod != "GET" || !File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }

                using (var stream = File.OpenRead(file))
                {
                    response.ContentLength64 = stream.Length;
                    stream.CopyTo(response.OutputStream);
                }
            }
        }
    }
}
