// Stand-in for the BELNENEX lookup server, which cannot be had here: it answers the app's lookups
// from the documents issued in documents.json beside it, on 127.0.0.1 at the port it is given.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrivaVia.Stubs
{
    public static class BelnenexServer
    {
        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine($"BELNENEX lookup server stand-in on http://127.0.0.1:{args[0]}/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Answers lookups until the listener it returns is stopped.
        /// </summary>
        public static HttpListener Start(int port)
        {
            var documents = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "documents.json")));
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            _ = Serve(listener, documents);
            return listener;
        }

        /// <summary>
        /// The body is the code as a JSON string. A generic document is answered as its fields
        /// joined by '|', JSON-quoted; a slip as a JSON object; an unknown code with 404 and a
        /// message.
        /// </summary>
        static async Task Serve(HttpListener listener, JObject documents)
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                var code = JsonConvert.DeserializeObject<string>(new StreamReader(context.Request.InputStream).ReadToEnd());
                var document = documents[code];
                var reply = document == null ? "No BELNENEX document was issued under this code"
                    : document is JArray fields ? JsonConvert.SerializeObject(string.Join("|", fields.Values<string>()))
                    : document.ToString(Formatting.None);
                context.Response.StatusCode = document == null ? 404 : 200;
                var body = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
