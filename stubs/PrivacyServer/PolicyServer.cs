// Stand-in for the privacy-policy server: keeps one policy text per app key (policies.json) and answers
// GET <any base path>/<key>/ with {"privacy": "<text>"}, as both of the game's URLs expect, and 404 for an
// unknown key. It listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace PrivacyServer
{
    /// <summary>
    /// The constructor parses the policies file and starts listening before a background thread
    /// serves requests one at a time; Dispose stops the listener, which ends that loop. Only the
    /// last path segment, unescaped, is looked up as the key.
    /// </summary>
    public sealed class PolicyServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> policies;
        readonly Thread thread;

        public int Port { get; }

        public PolicyServer(int port, string policiesFile)
        {
            Port = port;
            policies = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(policiesFile));
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        /// <summary>The policies file next to the server's assembly.</summary>
        public static string DefaultPoliciesFile => Path.Combine(AppContext.BaseDirectory, "policies.json");

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                Answer(context);
            }
        }

        void Answer(HttpListenerContext context)
        {
            string[] parts = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string key = parts.Length > 0 ? Uri.UnescapeDataString(parts[parts.Length - 1]) : "";
            byte[] body;
            if (context.Request.HttpMethod == "GET" && policies.TryGetValue(key, out string text))
            {
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/json; charset=utf-8";
                body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new Dictionary<string, string> { ["privacy"] = text }));
            }
            else
            {
                context.Response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes("{\"error\": \"unknown app key\"}");
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
