// Stand-in for the game's server: serves a data folder on 127.0.0.1 and keeps data transfer codes in memory.
// Usage: NoticeServer PORT DATA_FOLDER
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace NoticeServer
{
    public class Server
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;
        readonly ConcurrentDictionary<string, (string name, string date_text)> saved = new ConcurrentDictionary<string, (string, string)>();

        public Server(int port, string folder)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            var server = new Server(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine("NoticeServer on http://127.0.0.1:" + args[0] + "/ serving " + args[1]);
            Task.Delay(-1).Wait();
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    try { Answer(context); }
                    catch (Exception e) { Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
                }
            });
        }

        public void Stop() { listener.Close(); }

        void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            if (path == "dataTransfer_add" && query["name"] != null && query["date_text"] != null && query["user_id"] != null)
            {
                string code = Guid.NewGuid().ToString("N").Substring(0, 8);
                saved[code] = (query["name"], query["date_text"]);
                Json(context, new { title = "存档码", text = "您的存档码是：" + code + "\n在新手机上输入它就能恢复数据。", code });
            }
            else if (path == "dataTransfer_get" && query["code"] != null && saved.TryGetValue(query["code"], out var data))
            {
                Json(context, new { data.name, data.date_text });
            }
            else
            {
                string file = Path.Combine(folder, path == string.Empty ? "index.json" : Path.GetFileName(path));
                if (!File.Exists(file)) Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                else Reply(context, 200, file.EndsWith(".png") ? "image/png" : "application/json", File.ReadAllBytes(file));
            }
        }

        void Json(HttpListenerContext context, object value)
        {
            var options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            Reply(context, 200, "application/json", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value, options)));
        }

        static void Reply(HttpListenerContext context, int status, string type, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type + "; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
